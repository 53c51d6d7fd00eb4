/*
 * Plays whole ten-frame games of stage 1 through Game.Play, whose arguments pair up per ball as
 * first..last pins knocked (0, 0 is a gutter). Each test then checks the banners on each ball's
 * screen, the HUD board captured just before the result, and what was saved.
 */
using System.Text;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void AGameFromTheStartMenuMarksTheBoardAndSavesTheBestScorePointsAndUnlock()
    {
        Host host = Game.AtFirstThrow();
        // The 34 numbers make 17 balls: three strikes, then 7 and pins 8..10 for a spare, down to
        // a tenth frame of a strike, then 3 and 4.
        string[] screens = Game.Play(host, 1, 10, 1, 10, 1, 10, 1, 7, 8, 10, 1, 9, 0, 0, 0, 0, 1, 8, 1, 5, 6, 9,
            1, 10, 1, 6, 7, 8, 1, 10, 1, 3, 4, 7);
        Assert.Contains("Strike: STRIKE!", screens[0]);
        Assert.Contains("Double: DOUBLE!", screens[1]);
        Assert.Contains("Turkey: TURKEY!", screens[2]);
        Assert.Contains("Spare: SPARE!", screens[4]);
        // Frame 4 is a spare scored 10 plus the next ball's 9, so 77 + 19 = 96; frame 10 adds 10 +
        // 3 + 4 = 17 to reach 165.
        Assert.Equal("W 30|W 57|W 77|7 M 96|9 P 105|G 8 113|5 4 122|W 140|6 2 148|W 3 4 165|", Game.Board);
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
        Host host = Game.AtFirstThrow();
        // There are 42 entries, or 21 balls, and the zeros are gutters through frame 9; frame 10
        // is then a strike, 3, and pins 4..10 for a spare.
        int[] knocks = new int[42];
        knocks[36] = 1; knocks[37] = 10; knocks[38] = 1; knocks[39] = 3; knocks[40] = 4; knocks[41] = 10;
        // Frame 10 scores 10 + 3 + 7 = 20; the spare is the 21st ball, screens[20].
        string[] screens = Game.Play(host, knocks);
        Assert.Contains("Spare: SPARE!", screens[20]);
        Assert.Equal("G P 0|G P 0|G P 0|G P 0|G P 0|G P 0|G P 0|G P 0|G P 0|W 3 M 20|", Game.Board);
        Assert.Equal(20, StateGameMain.BreakPoint);
        Assert.Equal(20, Data.GetGameScore(0));
        Assert.Equal(40, Data.GetGamePoint(0));
        // 20 is below the norma of 100, so stage 1 stays locked.
        Assert.False(Data.IsUnlockStage(1));
        Assert.Empty(EngineHost.Exceptions);
    }
}
