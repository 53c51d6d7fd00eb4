/*
 * Drives a two-player game through Host command strings: the player count is set on the multi-play
 * menu, each player bowls ten frames in turn through Ball, and then the result screen, the save
 * and a restart are checked. Ball asserts whose turn it is before each throw, so every ball also
 * checks that StateGameMain.PlayerNum alternates. The multi game writes no game score, point,
 * ranking point or unlock, but the money and kill counts outlast a quit and Game.Restart.
 */
using UnityEngine;
using Xunit;

public class MultiTests
{
    /// <summary>One ball of the player up: the swipe, the pins first..last, then on to the next throw.</summary>
    static void Ball(Host host, int player, int first, int last)
    {
        Assert.Equal(player, StateGameMain.PlayerNum);
        Game.Throw(host, first, last);
        host.Do("wait 6");
    }

    [Fact]
    public void TwoPlayersBowlAFrameEachKeepTheirOwnScoresAndTheResultListsBothWithNothingSavedAsBest()
    {
        Host host = Game.AtStartMenu();
        // The count reads 4 after PlayerOff3, and 2 after PlayerClose2 and the steps that follow
        // it.
        Game.Run(host, "tap MultiPlayButton", "wait 1", "tap PlayerOff3", "wait 0.5");
        Assert.Equal(4, GameManager.GetMultiNum());
        Game.Run(host, "tap PlayerClose2", "wait 0.5", "tap MultiNextButton", "wait 1", "tap Button0", "wait 4",
            "tap TapToContinue", "wait 0.5", "tap TapToContinue", "wait 0.5");
        Assert.Equal(2, GameManager.GetMultiNum());
        string player = GameStrings.GetString("PLAYER");
        // player 1 strikes every ball, player 2 knocks 4 then 1 in each frame, on a fresh rack
        for (int frame = 0; frame < 10; frame++)
        {
            // Frames 0 to 8 take one strike ball for player 1; frame 9 takes three, because a
            // tenth-frame strike earns two bonus balls.
            for (int b = 0; b < (frame < 9 ? 1 : 3); b++) Ball(host, 0, 1, 10);
            Ball(host, 1, 1, 4);
            Ball(host, 1, 5, 5);
            // After frame index 2, player 1's first frame is complete at 10+10+10 = 30 while the
            // next two strikes wait for bonuses, and player 2 has three open frames of 5 = 15. The
            // turn has come back to player 1.
            if (frame == 2)
            {
                string hud = Host.Screen();
                Assert.Contains("PlayerNumText: " + player + " 1", hud);
                Assert.Contains("PlayerScore0: 30\nPlayerScore1: 15\n", hud.Replace("\r", ""));
            }
        }
        for (int i = 0; i < 300 && GameManager.GetState() != STATE.MULTIRESULT; i++) Host.Step();
        host.Do("wait 1");
        // Index 9 is the tenth frame's running total: twelve strikes give 300, and ten open frames
        // of 5 give 50.
        Assert.Equal(300, GameManager.GetSocrePlayer(0)[9]);
        Assert.Equal(50, GameManager.GetSocrePlayer(1)[9]);
        Assert.Equal(new[] { 120, 50 }, new[] { StateGameMain.BreakPointPlayer[0], StateGameMain.BreakPointPlayer[1] });
        string result = Host.Screen();
        int one = result.IndexOf("PlayerNumber: " + player + " 1"), two = result.IndexOf("PlayerNumber: " + player + " 2");
        // Player 1 is listed before player 2, each followed by its own score; the screen is the
        // failure message.
        Assert.True(one >= 0 && one < result.IndexOf("BowlingScore: 300") && result.IndexOf("BowlingScore: 300") < two
            && two < result.IndexOf("BowlingScore: 50"), result);
        Assert.DoesNotContain(player + " 3", result);
        Assert.Equal(0, Data.GetGameScore(0));
        Assert.Equal(0, Data.GetGamePoint(0));
        Assert.Equal(0, Data.GetRankingPoint());
        Assert.False(Data.IsUnlockStage(1));

        host.Do("tap GoStartButton");
        host.Do("wait 1");
        Assert.Equal(STATE.START, GameManager.GetState());
        Assert.Contains("MultiPlayButton", Host.Screen());
        Assert.DoesNotContain("First: W", Host.Screen());
        int money = PlayerState.Money;
        host.Do("quit");
        Game.Restart();
        new Host().Do("wait 1");
        Assert.True(money > 0);
        Assert.Equal(money, PlayerState.Money);
        Assert.Equal(170, Data.GetZombieCount(0) + Data.GetZombieCount(1));
        Assert.Empty(EngineHost.Exceptions);
    }
}
