/*
 * Starts stage 1's first game from a save holding given counts of item 0, the guard, and item 1,
 * replace. It then drives the item dialog with taps, checking what each item does to the game
 * state, the pins and the saved counts. The guard test uses the guard, tries it again while it is
 * still up, and watches it drop at the next lane. The replace test re-racks the standing pins and
 * then finds the shop when none are left. Standing counts the entries of PinManager.GetPinEnable
 * that are not null, because a knocked pin leaves null in its slot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>A new save holding the items, then stage 1's first game at its first throw.</summary>
    static Host AtFirstThrow(int guards, int replaces)
    {
        // The counts are written inside the save action, so Game.AtStartMenu puts them in the
        // fresh save before the game boots and reads them.
        return Game.AtFirstThrow(() => { Data.SetItemCount(0, guards); Data.SetItemCount(1, replaces); });
    }

    static int Standing()
    {
        return PinManager.GetPinEnable().Count(p => p != null);
    }

    [Fact]
    public void TheGuardRisesForOneThrowAndIsNotTakenTwice()
    {
        Host host = AtFirstThrow(1, 1);
        Assert.Contains("GutterText: × 1", Host.Screen());
        host.Do("tap Item0SelectButton");
        host.Do("wait 0.5");
        Assert.Contains("GutterNum: × 1", Host.Screen());
        host.Do("tap GutterButton");
        host.Do("wait 0.5");
        host.Do("tap UseButton");
        // NO_GUTTER lasts less than a second; by then the throw state is back, the guard is up and
        // the saved count has gone from 1 to 0.
        Assert.Equal(GAME_STATE.NO_GUTTER, GameManager.GetGameState());
        host.Do("wait 1");
        Assert.Equal(GAME_STATE.THROW, GameManager.GetGameState());
        Assert.True(GameManager.Instance.StageMan.IsUpGuard());
        Assert.Equal(0, Data.GetItemCount(0));
        Assert.Contains("GutterText: × 0", Host.Screen());
        host.Do("tap Item0SelectButton");                      // the guard is up already: refused
        host.Do("wait 0.5");
        host.Do("tap GutterButton");
        // The refusal leaves the item dialog open and plays the cancel sound.
        Assert.Equal(STATE.ITEMDIALOG, GameManager.GetState());
        Assert.Contains("se_cancel", Host.Sound());
        host.Do("tap CancelButton");                           // cancel: back to the throw, nothing spent
        host.Do("wait 0.5");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        // The replace item, which was never used, still reads 1.
        Assert.Equal(1, Data.GetItemCount(1));
        // Knocks pins 1..3; the 6 seconds that follow let the next lane set-up run.
        Game.Throw(host, 1, 3);
        host.Do("wait 6");
        Assert.False(GameManager.Instance.StageMan.IsUpGuard()); // down at the next lane set-up
        Assert.Equal(GAME_STATE.THROW, GameManager.GetGameState());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ReplaceSetsTheStandingPinsUpAgainAndWithNoneLeftTheShopOpens()
    {
        Host host = AtFirstThrow(0, 1);
        Game.Throw(host, 1, 3);
        host.Do("wait 6");
        // Ten pins less pins 1..3 leaves 7 standing.
        Assert.Equal(7, Standing());
        Assert.True(PinManager.GetPinEnable()[0] == null);      // pins 1..3 knocked
        host.Do("tap Item0SelectButton");
        host.Do("wait 0.5");
        host.Do("tap ReplaceButton");
        host.Do("wait 0.5");
        host.Do("tap UseButton");
        // The rebuild state begins the moment Use is tapped; 6 seconds of frames bring the game
        // back to THROW.
        Assert.Equal(GAME_STATE.REBUILD_ST, GameManager.GetGameState());
        host.Do("wait 6");
        Assert.Equal(GAME_STATE.THROW, GameManager.GetGameState());
        Assert.Equal(7, Standing());                            // a new rack of the 7 left, in slots 0..6
        Assert.True(PinManager.GetPinEnable().Take(7).All(p => p != null));
        // The only replace was spent, which is why the next tap on ReplaceButton opens the shop
        // instead of the dialog.
        Assert.Equal(0, Data.GetItemCount(1));
        host.Do("tap Item0SelectButton");
        host.Do("wait 0.5");
        host.Do("tap ReplaceButton");                          // none left: the shop
        host.Do("wait 1");
        Assert.Equal(STATE.SHOP, GameManager.GetState());
        Assert.Empty(EngineHost.Exceptions);
    }
}
