using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void FirstRunDefaultsThenEverythingSurvivesARestart()
    {
        Game.Fresh();
        Data.InitData();
        Assert.Equal(-1, Data.GetBallCount(0));
        Assert.Equal(0, Data.GetBallCount(1));
        Assert.True(Data.IsUnlockStage(0));
        Assert.False(Data.IsUnlockStage(1));
        Assert.True(Data.GetSEEnable() && Data.GetBgmEnable() && Data.GetScreenLockEnable());
        Assert.False(Data.GetTutorialEnd(0));
        Assert.Equal(0, Data.GetItemCount(0));

        Data.SetSEEnable(1);
        Assert.Equal(1, PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0));
        Data.SetBgmEnable(1);
        Data.AddBallCount(0, -1);
        Data.AddBallCount(3, 10);
        Data.SetUnlockStage(101);
        Data.SetGameScore(203, 180);
        Data.SetGamePoint(203, 950);
        Data.SetZombieCount(40, 7);
        Data.SetNewZombie(40);
        Data.SetZombieCollectionIncentive(4);
        Data.SetItemCount(1, 2);
        Data.SetTutorialEnd(6);
        Data.SetReView();
        Data.SetTempInvitedFlag(true);
        Data.SetInviteOwnCount(2);
        Data.SetUserName("zed");
        Data.SetMoneyCount(1234);
        Data.AddRankingPoint(30);
        Data.AddRankingPoint(12);
        Data.Save();

        Game.Restart();
        Data.InitData();
        Assert.False(Data.GetSEEnable());
        Assert.False(Data.GetBgmEnable());
        Assert.True(Data.GetScreenLockEnable());
        Assert.Equal(-1, Data.GetBallCount(0));
        Assert.Equal(10, Data.GetBallCount(3));
        Assert.True(Data.IsUnlockStage(0) && Data.IsUnlockStage(101));
        Assert.False(Data.IsUnlockStage(102));
        Assert.Equal(180, Data.GetGameScore(203));
        Assert.Equal(950, Data.GetGamePoint(203));
        Assert.Equal(0, Data.GetGameScore(204));
        Assert.Equal(7, Data.GetZombieCount(40));
        Assert.True(Data.GetNewZombie(40) && Data.GetZombieCollectionIncentive(4));
        Assert.False(Data.GetZombieCollectionIncentive(3));
        Assert.Equal(2, Data.GetItemCount(1));
        Assert.True(Data.GetTutorialEnd(6) && Data.GetReView() && Data.GetTempInvitedFlag());
        Assert.False(Data.GetAlreadyInvitedFlag());
        Assert.Equal("zed", Data.GetUserName());
        Assert.Equal(1234, Data.GetMoneyCount());
        Assert.Equal(42, Data.GetRankingPoint());
        Assert.Equal(3, ItemShop.GetLastInviteOwnCount());
    }

    [Fact]
    public void BallCountsStopAtNoneAndInviteRewardsRunOut()
    {
        Game.Fresh();
        Data.InitData();
        Data.AddBallCount(5, 20);
        Data.AddBallCount(5, -25);
        Assert.Equal(0, Data.GetBallCount(5));
        Assert.Equal(ItemShop.INVITE_OWN_MAX, ItemShop.GetLastInviteOwnCount());
        Data.SetInviteOwnCount(ItemShop.INVITE_OWN_MAX + 1);
        Assert.Equal(0, ItemShop.GetLastInviteOwnCount());
    }

    [Fact]
    public void GameStringsFollowTheLanguageAndKeepFormats()
    {
        Game.Fresh();
        Assert.Equal("ステージセレクト", GameStrings.GetString("STAGE_SELECT"));
        Property.LanguageIndex = 0;
        Assert.Equal("Stage Select", GameStrings.GetString("STAGE_SELECT"));
        Assert.Equal("Stage 3 is now open!", string.Format(GameStrings.GetString("NewStage"), 3));
        Assert.Equal("I scored 180 points in Stage 2 of Zombie Bowling!", string.Format(GameStrings.GetString("FacebookPostMessage"), "Stage 2", 180));
        Assert.Equal("Your invite code was accepted!\nYour present:", GameStrings.GetString("InviteText"));
        Property.LanguageIndex = 3;
        Assert.Equal("Stage Select", GameStrings.GetString("STAGE_SELECT"));
        Assert.Equal("NoSuchKey", GameStrings.GetString("NoSuchKey"));
    }
}
