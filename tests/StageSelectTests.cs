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
        Assert.Equal(0, GameManager.m_StageNum * 100 + GameManager.m_GameNum);
        host.Do("wait 0.5");
        Assert.False(GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.activeSelf);
        Assert.DoesNotContain(EngineHost.Exceptions, e => e.StackTrace.Contains("GUIStageSelect"));
    }
}
