using System.Text;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>From the start menu (a fresh save) to the first throw of stage 1's first game, past its two
    /// tutorials (a tap each).</summary>
    static Host AtFirstThrow()
    {
        Host host = Game.AtStartMenu();
        foreach (string line in new[] { "tap SinglePlayButton", "wait 1", "tap Button0", "wait 0.5", "tap Game_0", "wait 4",
            "tap TapToContinue", "wait 0.5", "tap TapToContinue", "wait 0.5" })
            host.Do(line);
        return host;
    }

    /// <summary>One ball: the swipe (touch, pull down, flick up, follow through, let go), then the standing pins
    /// first..last knocked over (none if 0). Returns the screen just after the score is taken (the direction shows).</summary>
    static string Throw(Host host, int first, int last)
    {
        StringBuilder knock = new StringBuilder("knock");
        for (int i = first; i > 0 && i <= last; i++) knock.Append(" " + i);
        foreach (string line in new[] { "touch 240 600", "move 240 400", "move 240 500", "move 240 600", "move 240 700", "release", knock.ToString(), "wait 3" })
            host.Do(line);
        return Host.Screen();
    }

    /// <summary>Plays the balls, then lets the last one be scored and runs to the result.</summary>
    static string[] Play(Host host, params int[] knocks)
    {
        string[] screens = new string[knocks.Length / 2];
        for (int b = 0; b < screens.Length; b++)
        {
            screens[b] = Throw(host, knocks[2 * b], knocks[2 * b + 1]);
            if (b + 1 < screens.Length) host.Do("wait 6");
        }
        for (int i = 0; i < 300 && GameManager.GetState() != STATE.RESULT; i++)
        {
            Host.Step();
            if (GameManager.GetGameState() == GAME_STATE.GOTO_RESULT_WAIT) Board = ReadBoard();
        }
        return screens;
    }

    static string Board;

    /// <summary>The score board: each frame's marks and total.</summary>
    static string ReadBoard()
    {
        StringBuilder sb = new StringBuilder();
        Transform score = GameManager.Instance.GameMainScore.transform;
        for (int i = 0; i < 10; i++)
            foreach (string part in new[] { "First", "Second", "Third", "Sum" })
                sb.Append(score.FindChild("Frame" + i + "/" + part).GetComponent<exSpriteFont>().text + (part == "Sum" ? "|" : " "));
        return sb.ToString();
    }

    [Fact]
    public void AGameFromTheStartMenuMarksTheBoardAndSavesTheBestScorePointsAndUnlock()
    {
        Host host = AtFirstThrow();
        string[] screens = Play(host, 1, 10, 1, 10, 1, 10, 1, 7, 8, 10, 1, 9, 0, 0, 0, 0, 1, 8, 1, 5, 6, 9,
            1, 10, 1, 6, 7, 8, 1, 10, 1, 3, 4, 7);
        Assert.Contains("Strike: STRIKE!", screens[0]);
        Assert.Contains("Double: DOUBLE!", screens[1]);
        Assert.Contains("Turkey: TURKEY!", screens[2]);
        Assert.Contains("Spare: SPARE!", screens[4]);
        Assert.Equal("W   30|W   57|W   77|7 M  96|9 P  105|G 8  113|5 4  122|W   140|6 2  148|W 3 4 165|", Board);
        Assert.Equal(STATE.RESULT, GameManager.GetState());
        // each of the 101 zombies knocked over is broken once: 1 point each (stage 1's zombies), one kill, 10 or 20 coins
        Assert.Equal(101, StateGameMain.BreakPoint);
        Assert.Equal(101, PlayerState.GetZombieCount(0) + PlayerState.GetZombieCount(1));
        Assert.InRange(PlayerState.Money, 1010, 2020);
        Assert.Equal(165, Data.GetGameScore(0));
        Assert.Equal(399, Data.GetGamePoint(0));        // (101 + 165) x 1.5
        Assert.Equal(399, Data.GetRankingPoint());
        Assert.True(Data.IsUnlockStage(1));             // the norma, 100, is met
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GuttersAndATenthFrameOfStrikeThenSpareScoreBelowTheNorma()
    {
        Host host = AtFirstThrow();
        int[] knocks = new int[42];
        knocks[36] = 1; knocks[37] = 10; knocks[38] = 1; knocks[39] = 3; knocks[40] = 4; knocks[41] = 10;
        string[] screens = Play(host, knocks);
        Assert.Contains("Spare: SPARE!", screens[20]);
        Assert.Equal("G P  0|G P  0|G P  0|G P  0|G P  0|G P  0|G P  0|G P  0|G P  0|W 3 M 20|", Board);
        Assert.Equal(20, StateGameMain.BreakPoint);
        Assert.Equal(20, Data.GetGameScore(0));
        Assert.Equal(40, Data.GetGamePoint(0));
        Assert.False(Data.IsUnlockStage(1));
        Assert.Empty(EngineHost.Exceptions);
    }
}
