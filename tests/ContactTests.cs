using UnityEngine;
using Xunit;

public class ContactTests
{
    [Fact]
    public void ACoinCountsOnceTheGutterMakesAGutterBallAndThePitEndsTheThrow()
    {
        Host host = Game.AtFirstThrow();
        Game.Run(host, Game.Swipe);
        GameObject coin = GameObject.Find("Coin");
        host.Do("hit Coin");                            // a Coin10 of game 1-1's coin pattern
        Assert.Equal(10, PlayerState.Money);
        Assert.Contains("se_coin1", Host.Sound());
        // A destroyed object compares equal to null through UnityEngine.Object's ==, which
        // Assert.Null would not use.
        Assert.True(coin == null);                      // taken: it cannot count again
        host.Do("hit Gutter");
        Assert.True(GameManager.m_IsGutter);
        Assert.Contains("zb_se_gutterball volume 1.00 loop", Host.Sound());
        // The gutter stops the rolling sound and loops its own.
        Assert.DoesNotContain("zb_se_ballroll", Host.Sound());
        host.Do("hit RemoveBall");                      // at once, not after the stopped ball's second
        Assert.Equal(GAME_STATE.SCORE, GameManager.GetGameState());
        host.Do("wait 3");
        // "G" as the first mark is the gutter ball.
        Assert.StartsWith("G ", Game.ReadBoard());
        Assert.Equal(10, PlayerState.Money);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OnceTheThrowHasEndedTheBallTouchesNothing()
    {
        Host host = Game.AtFirstThrow();
        Game.Run(host, Game.Swipe);
        Game.Run(host, "wait 1", "hit Coin", "hit RemoveBall", "wait 8");   // the ball stopped by itself and is gone
        // After RemoveBall the coin's hit is ignored, so the money stays 0.
        Assert.Equal(0, PlayerState.Money);
        Game.Run(host, Game.Swipe);
        host.Do("wait 0.3");
        Assert.Equal(GAME_STATE.ATTACK, GameManager.GetGameState());        // the next throw is not cut short
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AFlameBallBreaksThePinItTouchesOnceAndAPinInThePitIsDownWithNoPoints()
    {
        Host host = Game.AtFirstThrow(() => Data.AddBallCount(3, 1));   // a Fire Ball
        Game.Run(host, "tap BallSelectButton", "wait 1", "tap TapToContinue", "tap BowlTex3", "wait 0.5", "tap UesdButton", "wait 1");
        Game.Run(host, Game.Swipe);
        host.Do("hit 1");
        // The second hit on the same pin must not set it on fire again.
        host.Do("hit 1");
        host.Do("wait 0.5");
        Assert.NotNull(PinManager.GetPinEnable()[0]);   // on fire: it breaks a second after the touch
        // Pin 2 falls into the pit: it counts as down but adds no break point, so BreakPoint stays
        // 1.
        host.Do("hit RemoveBall 2");
        host.Do("hit RemoveBall");
        host.Do("wait 3");
        // Unity's == again: a destroyed pin reads as null.
        Assert.True(PinManager.GetPinEnable()[0] == null && PinManager.GetPinEnable()[1] == null);
        Assert.StartsWith("2 ", Game.ReadBoard());
        Assert.Equal(1, StateGameMain.BreakPoint);      // stage 1's zombies give 1 point, 10 or 20 coins
        Assert.Equal(1, PlayerState.GetZombieCount(0) + PlayerState.GetZombieCount(1));
        Assert.InRange(PlayerState.Money, 10, 20);
        Assert.Empty(EngineHost.Exceptions);
    }
}
