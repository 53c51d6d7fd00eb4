/*
 * Checks that the pause, how-to, option, help and retire screens suspend a game in progress and
 * hand it back unchanged. BallOn reads whether the ball controller's object is active: it is off
 * while a menu covers the lane and on again once play resumes. The first test pauses after seven
 * pins and later converts the spare. The second retires from the pause menu and expects no saved
 * score, with game 0 starting again at frame 0.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
    static bool BallOn() { return GameManager.Instance.BallCtrl.gameObject.activeSelf; }

    [Fact]
    public void PauseAndHowToStopTheBallAndTheGameGoesOnWithTheSameFrame()
    {
        Host host = Game.AtFirstThrow();
        // Pins 1 to 7 fall on the first ball, which leaves pins 8 to 10 for the spare at the end.
        Game.Throw(host, 1, 7);
        Game.Run(host, "wait 6", "tap MenuButton", "wait 1");
        Assert.Equal(STATE.PAUSE_MENU, GameManager.GetState());
        Assert.Contains("ResumeButton: RESUME", Host.Screen());
        Assert.False(BallOn());
        Game.Run(host, Game.Swipe);
        host.Do("wait 1");
        Assert.Equal(GAME_STATE.THROW, GameManager.GetGameState());     // the swipe threw nothing
        Game.Run(host, "tap ResumeButton", "wait 1");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.DoesNotContain("RESUME", Host.Screen());
        Assert.True(BallOn());
        Game.Run(host, "key Escape", "wait 1");                              // Escape while aiming pauses, PoseBackButton resumes
        Assert.Equal(STATE.PAUSE_MENU, GameManager.GetState());
        Game.Run(host, "tap PoseBackButton", "wait 1", "tap HowToButton", "wait 1");
        Assert.Equal(STATE.HOWTO, GameManager.GetState());
        Assert.Contains("HowToText: HOW TO PLAY", Host.Screen());
        Assert.False(BallOn());
        // HowToBackButton goes straight back to GAME_MAIN rather than to the pause menu.
        Game.Run(host, "tap HowToBackButton", "wait 1");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.True(BallOn());
        Assert.Contains("Spare: SPARE!", Game.Throw(host, 8, 10));    // the second ball of the first frame
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ThePauseMenuOpensOptionsAndHelpAndRetiringSavesNoScoreAndReselectsTheGame()
    {
        Host host = Game.AtFirstThrow();
        // A strike on the first ball, so the retire below has a score it could have saved.
        Game.Throw(host, 1, 10);
        Game.Run(host, "wait 6", "tap MenuButton", "wait 1", "tap PoseOptionButton", "wait 1");
        Assert.Equal(STATE.OPTION, GameManager.GetState());
        Game.Run(host, "tap OptionBackButton", "wait 1");
        Assert.Equal(STATE.PAUSE_MENU, GameManager.GetState());
        Game.Run(host, "tap PoseHelpButton", "wait 1");
        Assert.Equal(STATE.HELP, GameManager.GetState());
        // Escape leaves the help screen so that RetireButton can be tapped.
        Game.Run(host, "key Escape", "wait 1", "tap RetireButton", "wait 1");
        Assert.Equal(STATE.RETIREDIALG, GameManager.GetState());
        Assert.Contains("Text: " + GameStrings.GetString("Retire"), Host.Screen());
        // Answering No returns to the pause menu, and the dialog's text is gone.
        Game.Run(host, "tap No", "wait 1");
        Assert.Equal(STATE.PAUSE_MENU, GameManager.GetState());
        Assert.DoesNotContain(GameStrings.GetString("Retire"), Host.Screen());
        Game.Run(host, "tap RetireButton", "wait 1", "tap Yes", "wait 3");
        Assert.Equal(STATE.GAME_SELECT, GameManager.GetState());
        Assert.DoesNotContain("RESUME", Host.Screen());
        Assert.DoesNotContain("First: W", Host.Screen());                    // nor the HUD's board
        // The strike thrown before retiring leaves no game score, point or ranking point in the
        // save.
        Assert.Equal(0, Data.GetGameScore(0));
        Assert.Equal(0, Data.GetGamePoint(0));
        Assert.Equal(0, Data.GetRankingPoint());
        Game.Run(host, "tap Game_0", "wait 4");                              // the retired game is selected: one tap starts it
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.Equal(GAME_STATE.THROW, GameManager.GetGameState());
        Assert.Equal(0, GameManager.GetFrameCount());
        Assert.Empty(EngineHost.Exceptions);
    }
}
