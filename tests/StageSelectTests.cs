/*
 * Walks the stage and game select screens. The first class takes the plain path from the start
 * menu into game 1-1. The second checks what the save locks and opens: locked stages and games
 * answer the second tap with se_cancel, and a stage's new icon clears once the stage is visited. A
 * save edited through Data and reloaded after Game.Restart opens stage 2 and game 1-2 and shows
 * the money, items and zombie marks. Finally, stage 2's unlock rule is changed in memory to a
 * whole zombie page, and IsUnlockStage(1) goes from false to true once every id below pageMaxId
 * has a kill.
 */
using UnityEngine;
using Xunit;

public class StageSelectTests
{
    [Fact]
    public void TheStartMenuLeadsThroughAStageAndAGameToThePlay()
    {
        Host host = Game.AtStartMenu();
        host.Do("tap SinglePlayButton");
        host.Do("wait 1");
        Assert.Equal(STATE.STAGE_SELECT, GameManager.GetState());
        Assert.Contains("ButtonText: Go", Host.Screen());
        host.Do("tap Button0");             // stage 1 is the current one: a tap enters it
        host.Do("wait 0.1");
        Assert.Equal(STATE.GAME_SELECT, GameManager.GetState());
        Assert.Contains("GameText: 1-10", Host.Screen());
        Assert.Empty(EngineHost.Exceptions);
        host.Do("tap Game_0");              // on a fresh save the tutorial marks game 1: a tap starts it
        host.Do("wait 0.1");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        // StageNum*100+GameNum packs stage and game into one number: 0 is game 1-1, and 1 is game
        // 1-2.
        Assert.Equal(0, GameManager.m_StageNum * 100 + GameManager.m_GameNum);
        host.Do("wait 0.5");
        // Half a second into the game, the stage select panel is no longer active.
        Assert.False(GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.activeSelf);
        // Only exceptions raised from GUIStageSelect fail this test.
        Assert.DoesNotContain(EngineHost.Exceptions, e => e.StackTrace.Contains("GUIStageSelect"));
    }
}

public class StageSelectRuleTests
{
    /// <summary>
    /// Path prefix of the stage select parts that Shown and Zombie look up by name.
    /// </summary>
    const string Parts = "GUIManager/StageSelect/LoadParts/";

    /// <summary>
    /// GameObject.Find returns only active objects, so Shown tells whether a part is active.
    /// </summary>
    static bool Shown(string path) { return GameObject.Find(Parts + path) != null; }
    static bool New(string path) { return GameObject.Find("GUIManager/StageSelect/" + path + "/NewIcon").GetComponent<exSprite>().enabled; }

    static exSprite Zombie(int i) { return GameObject.Find(Parts + "TVTex/CharacterText/Zombie" + i).GetComponent<exSprite>(); }

    /// <summary>
    /// The first tap selects the stage and the second enters it, unless the stage is locked; the
    /// waits let each tap take effect.
    /// </summary>
    static void Enter(Host host, int stage)
    {
        host.Do("tap Button" + stage);
        host.Do("wait 0.5");
        host.Do("tap Button" + stage);
        host.Do("wait 0.1");
    }

    [Fact]
    public void StagesAndGamesOpenAsTheSaveAllows()
    {
        Host host = Game.AtStartMenu();
        host.Do("tap SinglePlayButton");
        host.Do("wait 1");
        Assert.True(New("LoadParts/Button0"));
        Assert.False(New("LoadParts/Button1"));
        Enter(host, 1);                     // locked: its condition shows, the second tap is refused
        Assert.Contains("LockObj: LOCKED", Host.Screen());
        Assert.Contains("StageNameText: " + GameStrings.GetString("StageUnlockTitle"), Host.Screen());
        Assert.Contains("se_cancel", Host.Sound());
        Assert.Equal(STATE.STAGE_SELECT, GameManager.GetState());
        Enter(host, 0);
        Assert.Equal(STATE.GAME_SELECT, GameManager.GetState());
        Assert.False(Shown("TVTexGameselect/Game_0/Lock"));
        Assert.True(Shown("TVTexGameselect/Game_1/Lock"));
        host.Do("wait 1");                  // the stage's refusal has sounded
        // The wait lets the stage's se_cancel leave the log, so the game's refusal below is heard
        // on its own.
        Assert.DoesNotContain("se_cancel", Host.Sound());
        // Game_1 is locked, so both taps leave the game select open.
        host.Do("tap Game_1");
        host.Do("tap Game_1");
        host.Do("wait 0.1");
        Assert.Contains("se_cancel", Host.Sound());
        Assert.Equal(STATE.GAME_SELECT, GameManager.GetState());
        host.Do("tap GameSelectBuckButton");
        host.Do("wait 0.1");
        Assert.Equal(STATE.STAGE_SELECT, GameManager.GetState());
        // Visiting stage 1 cleared its new icon.
        Assert.False(New("LoadParts/Button0"));
        host.Do("tap StageBackButton");
        host.Do("wait 0.1");
        Assert.Equal(STATE.START, GameManager.GetState());
        Assert.Empty(EngineHost.Exceptions);

        // the save now holds game 1-1 cleared (and 1-2 opened), the zombie that stage 2 asks for, money and items
        Data.SetGamePoint(0, 150);
        Data.SetUnlockStage(1);
        Data.SetZombieCount(2, 1);
        Data.SetMoneyCount(1234);
        Data.SetItemCount(0, 3);
        Data.SetItemCount(1, 5);
        // Save writes the edited values, so the restart loads them.
        Data.Save();
        Game.Restart();
        host = new Host();
        host.Do("tap TapToStart");
        host.Do("tap TapToStart");
        host.Do("wait 1");
        host.Do("tap SinglePlayButton");
        host.Do("wait 1");
        string asta = GameStrings.GetString("asta");
        Assert.Contains("MoneyText: 1234\nNoGutterText: " + asta + " 3\nReplaceText: " + asta + " 5", Host.Screen().Replace("\r", ""));
        Assert.True(New("LoadParts/Button1"));
        Assert.True(New("Button/CollectionButton"));
        Enter(host, 1);
        Assert.Equal(STATE.GAME_SELECT, GameManager.GetState());
        Assert.Equal(1, GameManager.m_StageNum);
        Assert.Contains("GameText: 2-10", Host.Screen());
        Assert.False(Shown("TVTexGameselect/Game_0/Lock"));
        host.Do("tap GameSelectBuckButton");
        // Game 1-1, cleared with 150 points, opens game 1-2 and leaves game 1-3 locked.
        Enter(host, 0);
        Assert.Contains("ClearedText: 1/10", Host.Screen());
        Assert.False(Shown("TVTexGameselect/Game_1/Lock"));
        Assert.True(Shown("TVTexGameselect/Game_2/Lock"));
        host.Do("tap Game_1");              // its border line and zombies (1 and 2 not yet killed, 3 killed)
        // Tapping Game_1 once selects it and shows its border line of 115 without starting it.
        Assert.Contains("ScoreBorderText: " + GameStrings.GetString("BorderLine") + ":115", Host.Screen());
        Assert.True(Zombie(0).color.r < 0.5f && Zombie(2).color.r == 1f && !Zombie(3).enabled);
        Assert.Empty(EngineHost.Exceptions);
        host.Do("tap Game_1");
        host.Do("wait 0.1");
        Assert.Equal(STATE.GAME_MAIN, GameManager.GetState());
        Assert.Equal(1, GameManager.m_StageNum * 100 + GameManager.m_GameNum);    // game 1-2

        StageParentParam school = ParamManager.GetStageParameter().GetParentParam(1);    // asked for zombie page 1 (1-based, as the zombie id)
        // With the rule moved from a single zombie to page 1, the one recorded kill no longer
        // unlocks stage 2.
        school.forUnlockZombieId = 0;
        school.forUnlockZombiePage = 1;
        Assert.False(ParamManager.GetStageParameter().IsUnlockStage(1));
        // Every zombie id from 0 up to pageMaxId gets one kill, which completes the page.
        for (int i = 0; i < ZombieParameter.pageMaxId; i++) Data.SetZombieCount(i, 1);
        Assert.True(ParamManager.GetStageParameter().IsUnlockStage(1));
    }
}
