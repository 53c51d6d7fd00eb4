/*
 * Reads the sound log from Host.Sound, one line per clip with its name, volume and an optional
 * loop flag, to follow music and effects across screens. Volume parses the third field of a clip's
 * first line with the invariant culture, so a comma-decimal locale cannot misread 0.50; Count
 * counts a clip's lines. The first test covers the title and menu music, the fade-in, a hold while
 * Native.SoundResume is 1, the game music, the rolling loop and pin hits. The second checks that
 * nothing plays with both options off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
    static float Volume(string clip)
    {
        // The trailing space keeps a clip name from matching a longer name that starts with it.
        string line = Host.Sound().Split('\n').First(l => l.StartsWith(clip + " "));
        return float.Parse(line.Split(' ')[2], System.Globalization.CultureInfo.InvariantCulture);
    }

    static int Count(string clip) { return Host.Sound().Split('\n').Count(l => l.StartsWith(clip + " ")); }


    [Fact]
    public void MusicFollowsTheScreensAndEffectsPlayStopMergeAndPause()
    {
        Game.Fresh();
        Host host = new Host();
        Assert.Equal("Title volume 1.00 loop", Host.Sound().Trim());
        Game.Run(host, "tap TapToStart", "tap TapToStart", "wait 0.5");
        Assert.Equal(1, Count("se_ok"));                         // the click
        float v = Volume("Menu");
        Game.Run(host, "wait 1");
        Assert.True(v > 0f && Volume("Menu") > v && Volume("Menu") < 1f);   // the 2 s fade-in
        Assert.Equal(0, Count("Title"));

        Native.SoundResume = 1;                                  // another app takes the audio: everything holds
        Game.Run(host, "tap OptionButton", "wait 2");
        Assert.True(AudioListener.pause);
        Assert.Equal(1, Count("se_ok"));
        Native.SoundResume = 0;
        // Once SoundResume is back at 0, the menu music plays at full volume and no click is left
        // in the log.
        Game.Run(host, "wait 1.1");
        Assert.Equal("Menu volume 1.00 loop", Host.Sound().Trim());

        Game.Run(host, "tap OptionBackButton", "wait 1", "tap SinglePlayButton", "wait 1", "tap Button0", "wait 0.5", "tap Game_0", "wait 4",
            "tap TapToContinue", "wait 0.5", "tap TapToContinue", "wait 1.5");
        Assert.Equal("BGM_00 volume 1.00 loop", Host.Sound().Trim());
        Game.Run(host, Game.Swipe);
        host.Do("roll 1.5");
        Assert.Contains("zb_se_ballroll volume 1.00 loop", Host.Sound());  // a 1 s clip, looping
        Game.Run(host, "hit Pin001", "hit Pin001");                    // the roll stops; two hits a frame apart
        Assert.Equal(0, Count("zb_se_ballroll"));
        Assert.Equal(3, Count("zb_se_ballhitpin"));              // a HitSound each, SoundMan's merged into one
        Game.Run(host, "wait 1");
        // The HitSound clones are removed within a second, and only the game music remains.
        Assert.Null(GameObject.Find("HitSound(Clone)"));
        Assert.Equal("BGM_00 volume 1.00 loop", Host.Sound().Trim());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WithTheOptionsOffNothingPlays()
    {
        Host host = Game.AtStartMenu();
        Game.Run(host, "tap OptionButton", "wait 1", "tap BGMButton", "tap SEButton", "tap OptionBackButton", "wait 1",
            "tap SinglePlayButton", "wait 1", "tap Button0", "wait 0.5", "tap Game_0", "wait 4", "tap TapToContinue", "wait 0.5",
            "tap TapToContinue", "wait 0.5");
        Game.Run(host, Game.Swipe);
        Assert.Equal("", Host.Sound());
        Game.Run(host, "hit Pin001");
        Assert.Equal("", Host.Sound());
        Assert.Null(GameObject.Find("HitSound(Clone)"));         // the Sound removes itself at once
        Assert.Empty(EngineHost.Exceptions);
    }
}
