/*
 * Plays whole single games from pin lists and steps the result screen through its tutorials,
 * ranking dialog and buttons. Run steps the host until a condition holds on two frames in a row,
 * taps each tutorial that opens, and returns the tutorials in order; RankingDialogUp and AtButtons
 * are the conditions the tests wait on. The first test checks a failed game, a cleared one and
 * then a worse retry against the saved best and the opening of game 2. The second checks the
 * Facebook button's login request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>20 balls, none knocking a pin: 0 points, under game 1's border line (100).</summary>
    internal static readonly int[] Gutters = new int[40];
    /// <summary>9 pins and a miss each frame: score 90 + 90 zombie points = 180 points, over the border line (100), under the second norma (200).</summary>
    internal static readonly int[] Nines = Enumerable.Repeat(new[] { 1, 9, 0, 0 }, 10).SelectMany(k => k).ToArray();

    internal static bool RankingDialogUp() { return GameManager.GetState() == STATE.RANKINGDIALOG && TweenMover.IsMoveEnd(); }
    internal static bool AtButtons() { return GUIResult.GetState() == RESULTSTATE.END && TweenMover.IsMoveEnd(); }

    /// <summary>Lets the result run until done holds two frames running (a tutorial opens the frame after its step),
    /// tapping through the tutorials that open; returns them.</summary>
    internal static List<TUT_STATE> Run(Host host, Func<bool> done)
    {
        List<TUT_STATE> tutorials = new List<TUT_STATE>();
        // held counts consecutive frames on which done() holds; a tutorial tap resets it to 0, and
        // 600 iterations bound the whole wait.
        for (int i = 0, held = 0; i < 600 && held < 2; i++)
        {
            if (TutorialManager.m_state != TUT_STATE.NONE)
            {
                tutorials.Add(TutorialManager.m_state);
                host.Do("tap TapToContinue");
                held = 0;
            }
            else
            {
                Host.Step();
                held = done() ? held + 1 : 0;
            }
        }
        // The test fails here if 600 iterations pass without two held frames.
        Assert.True(done());
        return tutorials;
    }

    static bool[] LitStars()
    {
        // A star counts as lit when its exSprite colour equals Color.red; the array is in star
        // order 0 to 2.
        return Enumerable.Range(0, 3).Select(i => GameObject.Find("Result_Star" + i).GetComponent<exSprite>().color.Equals(Color.red)).ToArray();
    }

    [Fact]
    public void AFailedGameRetriesItselfAClearedOneLightsItsStarsAndOpensTheNextAndAWorseOneKeepsTheBest()
    {
        Host host = Game.AtFirstThrow();
        Game.Play(host, Gutters);
        // The first result coaches the border line and then the total points; the later results in
        // this test open none of these.
        Assert.Equal(new[] { TUT_STATE.RESULTBORDER, TUT_STATE.RESULTTOTALPOINT }, Run(host, RankingDialogUp));
        host.Do("tap CancelButton");
        Assert.Empty(Run(host, AtButtons));
        string screen = Host.Screen();
        Assert.Contains("FaildStamp: FAILED", screen);
        Assert.DoesNotContain("SuccessStamp", screen);
        Assert.DoesNotContain("NextButton", screen);            // not cleared, and game 2 is not open
        Assert.Equal(new[] { false, false, false }, LitStars());
        host.Do("tap RetryButton");
        host.Do("wait 4");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.Equal(0, GameManager.StageGameNum);

        Game.Play(host, Nines);
        Assert.Empty(Run(host, RankingDialogUp));
        host.Do("tap CancelButton");
        // With this first clear, the tutorial for the next game opens as well.
        Assert.Equal(new[] { TUT_STATE.RESULTTOTALNEXT }, Run(host, AtButtons));
        screen = Host.Screen();
        Assert.Contains("SuccessStamp: CLEAR!", screen);
        Assert.Contains("Point: 180", screen);
        // CheckStageNorma for game 0 with score 90 and point 180 gives 1, which matches the single
        // lit star.
        Assert.Equal(1, ParamManager.CheckStageNorma(0, 90, 180));
        Assert.Equal(new[] { true, false, false }, LitStars());
        Assert.True(Data.IsUnlockStage(1));

        host.Do("tap RetryButton");
        host.Do("wait 4");
        Game.Play(host, Gutters);
        Run(host, RankingDialogUp);
        host.Do("tap CancelButton");
        Assert.Empty(Run(host, AtButtons));
        screen = Host.Screen();
        Assert.Contains("FaildStamp: FAILED", screen);
        Assert.Contains("NextButton: NEXT", screen);            // game 2 is open already
        // After the gutter retry, the saved best is still the Nines game's 90 and 180.
        Assert.Equal(90, Data.GetGameScore(0));
        Assert.Equal(180, Data.GetGamePoint(0));
        host.Do("tap NextButton");
        host.Do("wait 4");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.Equal(1, GameManager.StageGameNum);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FaceBookButtonAsksForALoginWithThePublishPermissionsAndPostsNothing()
    {
        Host host = Game.AtFirstThrow();
        Game.Play(host, Gutters);
        Run(host, RankingDialogUp);
        host.Do("tap CancelButton");
        Run(host, AtButtons);
        host.Do("tap FaceBookButton");
        // The single request is the login with both publish permissions, and no FbPost call
        // reaches Native.
        Assert.Equal(new[] { "login publish_stream,photo_upload" }, FacebookAndroid.Requests);
        Assert.DoesNotContain(Native.Calls, c => c.Contains("FbPost"));
        Assert.Empty(EngineHost.Exceptions);
    }
}
