/*
 * Goes from the title to the start menu: the title music plays, two TapToStart taps and 2.5
 * seconds reach START, and then the menu music loops at full volume with the single-play button
 * shown.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheTitleLeadsToTheStartMenuWithItsMusic()
    {
        Game.Fresh();
        Host host = new Host();
        Assert.Contains("Title volume", Host.Sound());
        host.Do("tap TapToStart");      // the first tap skips the intro and shows TapToStart
        Assert.Equal(STATE.TITLE, GameManager.GetState());
        host.Do("tap TapToStart");
        host.Do("wait 2.5");
        Assert.Equal(STATE.START, GameManager.GetState());
        Assert.Equal("Menu volume 1.00 loop", Host.Sound().Trim());
        Assert.Contains("SinglePlayButton: SINGLE PLAY", Host.Screen());
        Assert.Empty(EngineHost.Exceptions);
    }
}
