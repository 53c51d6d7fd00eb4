/*
 * Turns the three option switches off from the start menu, checking each saved Data flag, its
 * label and the sound log, then restarts and turns them back on. After the restart the title plays
 * no music before any tap, so the BGM setting came back from the save. Turning the settings back
 * on resumes the menu music, and the clicks sound again.
 */
using UnityEngine;
using Xunit;

public class OptionTests
{
    [Fact]
    public void EachSwitchFlipsItsSavedValueAndDisplayAndSurvivesARestart()
    {
        Host host = Game.AtStartMenu();
        host.Do("tap OptionButton");
        host.Do("wait 1");
        Assert.Equal(STATE.OPTION, GameManager.GetState());
        Assert.Contains("BGMOn: ON", Host.Screen());
        host.Do("tap BGMButton");
        Assert.False(Data.GetBgmEnable());
        Assert.Contains("BGMOff: OFF", Host.Screen());
        Assert.Equal("se_ok volume 1.00", Host.Sound().Trim());    // the music stopped, the click sounds
        host.Do("wait 1.5");
        host.Do("tap SEButton");
        host.Do("tap SleepButton");
        Assert.False(Data.GetSEEnable());
        Assert.False(Data.GetScreenLockEnable());
        Assert.Contains("SEOff: OFF", Host.Screen());
        Assert.Contains("SleepOff: OFF", Host.Screen());
        // No switch label still reads ON.
        Assert.DoesNotContain("On: ON", Host.Screen());
        Assert.Equal("", Host.Sound());                            // clicks are silent
        host.Do("tap OptionBackButton");
        host.Do("wait 1");
        Assert.Equal(STATE.START, GameManager.GetState());
        host.Do("quit");

        Game.Restart();
        host = new Host();
        Assert.Equal("", Host.Sound());                            // no title music
        // The first TapToStart skips the intro and the second leaves the title.
        host.Do("tap TapToStart");
        host.Do("tap TapToStart");
        host.Do("wait 1");
        host.Do("tap OptionButton");
        host.Do("wait 1");
        Assert.DoesNotContain("On: ON", Host.Screen());
        host.Do("tap BGMButton");
        host.Do("tap SEButton");
        host.Do("tap SleepButton");
        Assert.True(Data.GetBgmEnable() && Data.GetSEEnable() && Data.GetScreenLockEnable());
        Assert.DoesNotContain("Off: OFF", Host.Screen());
        Assert.Contains("Menu volume 1.00 loop", Host.Sound());    // the music resumed
        Assert.Contains("se_ok", Host.Sound());
        Assert.Empty(EngineHost.Exceptions);
    }
}
