/*
 * Plays a strike game with the music off, quits at the result, and restarts twice to check what
 * the save keeps. The first restart must show the same money, kills, best score, point, ranking
 * score, unlocks, tutorial flags and music option. The second restart follows a quit at the title
 * with nothing played, and the kill count must be unchanged, so the kills are not counted a second
 * time.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
    static int Kills() { return Data.GetZombieCount(0) + Data.GetZombieCount(1); }

    [Fact]
    public void AQuitKeepsTheProgressAndAQuitAtTheTitleCountsTheKillsOnce()
    {
        Host host = Game.AtStartMenu();
        Game.Run(host, "tap OptionButton", "wait 1", "tap BGMButton", "tap OptionBackButton", "wait 1",
            "tap SinglePlayButton", "wait 1", "tap Button0", "wait 0.5", "tap Game_0", "wait 4",
            "tap TapToContinue", "wait 0.5", "tap TapToContinue", "wait 0.5");
        // Twelve strikes make 300, which becomes game 1's saved best score.
        Game.Play(host, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10, 1, 10);
        int money = PlayerState.Money, kills = PlayerState.GetZombieCount(0) + PlayerState.GetZombieCount(1);
        int point = Data.GetGamePoint(0);
        Assert.True(money > 0 && kills == 120 && point > 0 && Data.IsUnlockStage(1));
        host.Do("quit");                                    // at the result: the application quits and saves

        Game.Restart();
        host = new Host();
        Assert.Equal(money, PlayerState.Money);
        Assert.Equal(kills, Kills());
        Assert.True(Data.IsUnlockStage(1) && !Data.IsUnlockStage(2));
        Assert.Equal(300, Data.GetGameScore(0));
        Assert.Equal(point, Data.GetGamePoint(0));
        // One game was played, so the ranking score equals that game's point.
        Assert.Equal(point, PlayerState.GetRankingScore());
        Assert.True(Data.GetTutorialEnd(1) && !Data.GetTutorialEnd(3));
        Assert.False(Data.GetBgmEnable());
        Assert.Equal("", Host.Sound());                     // no title music: the option holds
        host.Do("quit");                                    // at the title, nothing played

        Game.Restart();
        host = new Host();
        Assert.Equal(kills, Kills());
        Assert.Equal(money, PlayerState.Money);
        host.Do("tap TapToStart");
        host.Do("tap TapToStart");
        host.Do("wait 1");
        host.Do("tap SinglePlayButton");
        host.Do("wait 1");
        // The stage select shows the same money after both restarts.
        Assert.Contains("MoneyText: " + money, Host.Screen());
        Assert.Empty(EngineHost.Exceptions);
    }
}
