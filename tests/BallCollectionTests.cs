/*
 * Two tests drive the game by Host commands (tap, wait, swipe) from a prepared starting point,
 * Game.AtStartMenu or Game.AtFirstThrow, then check the game state, the ball counts in Data,
 * PlayerState.Money, Native.Calls and the screen text. The first buys balls with coins and through
 * the store; the second throws a chosen ball until none is left.
 */
using UnityEngine;
using Xunit;

public class BallCollectionTests
{
    [Fact]
    public void CoinsBuyTwentyThrowsOnlyWhenTheyReachThePriceAndTheStoreGrantsNothing()
    {
        Host host = Game.AtStartMenu();
        // 600 coins cover the Light Ball's 500 but not the Iron Ball's 800, so one test walks both
        // the affordable and the too-dear path.
        PlayerState.Money = 600;
        host.Do("tap SinglePlayButton");
        host.Do("wait 1");
        host.Do("tap BallButton");
        host.Do("wait 1");
        Assert.Equal(STATE.TUTORIAL, GameManager.GetState());   // the first visit: tutorial 6, a tap continues
        host.Do("tap TapToContinue");
        Assert.Equal(STATE.BOWLCOLLECTION, GameManager.GetState());
        Assert.Contains("BallNum: × ∞", Host.Screen());
        host.Do("tap BowlTex1");                                // Light Ball, 500 for 20
        host.Do("wait 0.5");
        Assert.Null(GameObject.Find("UesdButton"));             // none to use yet
        host.Do("tap PurchaseButton");
        host.Do("wait 0.5");
        // The store path only reaches Native.RequestPurchase, which records the call and grants
        // nothing, so the count and money are unchanged.
        host.Do("tap PurchaseStore");
        Assert.Equal(0, Data.GetBallCount(1));
        Assert.Equal(600, PlayerState.Money);
        Assert.Contains("RequestPurchase 9", Native.Calls);
        host.Do("tap PurchasePoint");
        host.Do("wait 0.5");
        Assert.Equal(STATE.BALLCOLLECTIONDIALOG, GameManager.GetState());
        Assert.Equal(20, Data.GetBallCount(1));
        // 600 - 500 = 100 coins left after buying 20 Light Balls.
        Assert.Equal(100, PlayerState.Money);
        Assert.Contains("BallNum: × 20", Host.Screen());
        host.Do("tap BowlDialogBack");
        host.Do("wait 0.5");
        host.Do("tap BowlTex2");                                // Iron Ball, 800: too dear
        host.Do("wait 0.5");
        host.Do("tap PurchaseButton");
        host.Do("wait 0.5");
        // With 100 coins against a price of 800, only the store button is offered.
        Assert.Null(GameObject.Find("PurchasePoint"));
        Assert.NotNull(GameObject.Find("PurchaseStore"));
        host.Do("tap PurchaseCancel");
        host.Do("wait 0.5");
        host.Do("tap BowlDialogBack");
        host.Do("wait 0.5");
        host.Do("tap BallBackButton");
        host.Do("wait 1");
        Assert.Equal(STATE.STAGE_SELECT, GameManager.GetState());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheBallChosenInAGameIsThrownAndSpentAndWithNoneLeftBallZeroComesBack()
    {
        // Gives one Light Ball before the first throw, so a single throw uses it up.
        Host host = Game.AtFirstThrow(() => Data.AddBallCount(1, 1));
        Game.Run(host, "tap BallSelectButton", "wait 1", "tap TapToContinue", "tap BowlTex1", "wait 0.5", "tap UesdButton", "wait 1");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.Equal(1, BallController.sCurrentBallId);
        Game.Run(host, Game.Swipe);
        Assert.Equal(1, BallController.sCurrentBallId);         // the throw rolls ball 1 and spends one
        Assert.Equal(0, Data.GetBallCount(1));
        // Waits out the throw so the next one is set up.
        host.Do("wait 9");
        Assert.Equal(0, BallController.sCurrentBallId);         // none left: the next throw has ball 0
        Assert.Equal(-1, Data.GetBallCount(0));
        Assert.Empty(EngineHost.Exceptions);
    }
}
