using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Builds the expected screen line; the text's own line breaks show as " / ".
    /// </summary>
    static string Text(string key) { return "Text: " + GameStrings.GetString(key).Replace("\n", " / "); }

    /// <summary>Runs frames until a tutorial shows (or a while passes); the screen then.</summary>
    static string NextTutorial(int frames)
    {
        // Stops early once a tutorial starts. Otherwise it gives up after the frame budget, so a
        // missing tutorial fails the assertion instead of hanging.
        for (int i = 0; i < frames && TutorialManager.m_state == TUT_STATE.NONE; i++) Host.Step();
        return Host.Screen();
    }

    [Fact]
    public void AFreshSaveCoachesTheFirstGameOnceEachTapReturnsToWhereItWasAndNothingShowsAgain()
    {
        Host host = Game.AtStartMenu();
        Game.Run(host, "tap SinglePlayButton", "wait 1", "tap Button0", "wait 0.5", "tap Game_0", "wait 4");
        // Order matters: slide, then throw, each dismissed by one tap.
        foreach (string key in new[] { "TutBallSlide", "TutBallThrow" })
        {
            Assert.Equal(STATE.TUTORIAL, GameManager.GetState());
            Assert.Contains(Text(key), Host.Screen());
            Game.Run(host, "tap TapToContinue", "wait 0.5");
        }
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.Equal(GAME_STATE.THROW, GameManager.GetGameState());
        Assert.DoesNotContain("TapToContinue", Host.Screen());

        // the first ball rolls past z 5: the curve tutorial holds it where it is; a tap lets it roll on
        Game.Run(host, Game.Swipe);
        host.Do("roll 3");
        Transform ball = GameManager.Instance.BallCtrl.BallObj.transform;
        float z = ball.position.z;
        Assert.True(z > 5f);
        Assert.Contains(Text("TutBallCurve"), Host.Screen());
        // An unchanged z after another second proves the tutorial holds the ball.
        host.Do("roll 1");
        Assert.Equal(z, ball.position.z);
        Game.Run(host, "tap TapToContinue", "roll 0.5");
        // Dismissing releases the ball and records tutorial 2 as done.
        Assert.True(ball.position.z > z && Data.GetTutorialEnd(2));
        Game.Run(host, "knock 1 2 3 4 5 6 7 8 9 10", "wait 9");
        Game.Play(host, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10);

        // the result: the border line, then the total points, each back to the stamp; the next game once cleared
        foreach (string key in new[] { "ResultBorder", "ResultTotalPoint" })
        {
            Assert.Contains(Text(key), NextTutorial(600));
            Assert.Equal(RESULTSTATE.TUTORIAL, GUIResult.GetState());
            host.Do("tap TapToContinue");
        }
        Assert.Equal(RESULTSTATE.STAMP, GUIResult.GetState());
        // Both result tutorials are recorded as soon as they are dismissed.
        Assert.True(Data.GetTutorialEnd(3) && Data.GetTutorialEnd(4));
        // Steps until the ranking dialog appears, capped at 600 frames, and cancels it so the last
        // tutorial can show.
        for (int i = 0; i < 600 && GameManager.GetState() != STATE.RANKINGDIALOG; i++) Host.Step();
        Game.Run(host, "wait 1", "tap CancelButton");
        Assert.Contains(Text("ResultNext"), NextTutorial(300));
        host.Do("tap TapToContinue");
        Assert.Equal(RESULTSTATE.END, GUIResult.GetState());
        Assert.Equal(STATE.RESULT, GameManager.GetState());

        // the next game and, after a restart, the first game again: no tutorial, also with the ball past z 5
        Game.Run(host, "wait 1", "tap NextButton", "wait 4");
        Assert.Equal(1, GameManager.StageGameNum);
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        // Restarting proves the tutorial flags come from the save.
        host.Do("quit");
        Game.Restart();
        host = new Host();
        // Game_0 now needs two taps; only the fresh save's tutorial mark lets one tap start it.
        Game.Run(host, "tap TapToStart", "tap TapToStart", "wait 1", "tap SinglePlayButton", "wait 1", "tap Button0", "wait 0.5", "tap Game_0", "wait 0.5", "tap Game_0", "wait 4");
        Assert.Equal(GAME_STATE.THROW, GameManager.GetGameState());
        Game.Run(host, Game.Swipe);
        host.Do("roll 3");
        Assert.True(GameManager.Instance.BallCtrl.BallObj.transform.position.z > 5f);
        Assert.Equal(TUT_STATE.NONE, TutorialManager.m_state);
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.Empty(EngineHost.Exceptions);
    }
}
