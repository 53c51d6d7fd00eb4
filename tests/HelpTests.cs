/*
 * Walks the six-page help screen from the start menu, moving by taps on the arrow buttons and by
 * horizontal drags. After each move it calls At, which checks three things. Only the current
 * page's "HELP n/6" label shows. Only that page's mark has a green channel of exactly 1. Each
 * arrow shows only when there is a page in its direction. It also checks that both Escape and the
 * back button return to the start state.
 */
using UnityEngine;
using Xunit;

public class HelpTests
{
    /// <summary>
    /// A drag from x 400 to x 100 moves to the next page; SwipeRight goes the other way, back a
    /// page.
    /// </summary>
    static readonly string[] SwipeLeft = { "touch 400 400", "move 300 400", "move 100 400", "release", "wait 0.3" };
    static readonly string[] SwipeRight = { "touch 100 400", "move 300 400", "move 400 400", "release", "wait 0.3" };


    /// <summary>Page i shows alone, with its mark green and the arrows that lead somewhere.</summary>
    static void At(int i)
    {
        string s = Host.Screen();
        for (int n = 0; n < 6; n++)
        {
            Assert.Equal(n == i, s.Contains("HELP " + (n + 1) + "/6"));
            // The marks are found by path under GUIManager/Help; the current one is told apart by
            // its green channel alone.
            Assert.Equal(n == i, GameObject.Find("GUIManager/Help/Mark" + n).GetComponent<exSprite>().color.g == 1f);
        }
        Assert.Equal(i > 0, s.Contains("LeftButton: <"));
        Assert.Equal(i < 5, s.Contains("RightButton: >"));
    }

    [Fact]
    public void PagingRightAndLeftVisitsEveryPageAndClosingReturns()
    {
        Host host = Game.AtStartMenu();
        Game.Run(host, "tap HelpButton", "wait 1");
        Assert.Equal(STATE.HELP, GameManager.GetState());
        At(0);
        for (int i = 1; i < 6; i++)
        {
            // Page 2 is reached by a drag rather than a tap, so both ways of paging forward are
            // covered.
            Game.Run(host, i == 2 ? SwipeLeft : new[] { "tap RightButton", "wait 0.3" });
            At(i);
        }
        Game.Run(host, SwipeLeft);                                       // nothing past the last page
        At(5);
        Game.Run(host, "key Escape", "wait 1");
        Assert.Equal(STATE.START, GameManager.GetState());
        Game.Run(host, "tap HelpButton", "wait 1");
        At(0);
        // Five taps from page 0 reach page 5, so the descending loop starts its checks at page 4.
        for (int i = 1; i < 6; i++) Game.Run(host, "tap RightButton", "wait 0.3");
        for (int i = 4; i >= 0; i--)
        {
            // Going from page 3 to page 2 uses the right drag, the backward counterpart of the
            // left drag at 347.
            Game.Run(host, i == 2 ? SwipeRight : new[] { "tap LeftButton", "wait 0.3" });
            At(i);
        }
        Game.Run(host, "tap HelpBackButton", "wait 1");
        Assert.Equal(STATE.START, GameManager.GetState());
        Assert.DoesNotContain("HELP ", Host.Screen());
        Assert.Contains("HelpButton: HELP", Host.Screen());
        Assert.Empty(EngineHost.Exceptions);
    }
}
