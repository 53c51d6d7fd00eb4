/*
 * Tests StageManager and SoundMan on their own, outside the menus. Each test starts from
 * Game.Fresh, builds the objects a component expects by name, and advances the engine with Steps.
 * The stage test puts obstacle patterns under ObstaclePosition and five scenery children under
 * Stage. The sound test gives SoundMan its clips and source prefab while its object is inactive,
 * and then activates it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagerTests
{
    /// <summary>
    /// Each step advances dt seconds, so Steps(5) runs 0.5 s and Steps(6) runs 0.6 s.
    /// </summary>
    static void Steps(int n, float dt = 0.1f) { for (int i = 0; i < n; i++) EngineHost.Step(dt); }

    static Transform Child(Transform parent, string name, Vector3 pos)
    {
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        t.localPosition = pos;
        return t;
    }

    [Fact]
    public void StageShowsOneSceneryAndPlacesTheObstaclesOfAPattern()
    {
        Game.Fresh();
        Object.Instantiate(Resources.Load("Scenes/Main/Parameter")).name = "Parameter";
        // Three patterns of one to three obstacles; each obstacle sits at x equal to its index and
        // z 10, so a placed set can be matched by name and x.
        Dictionary<string, string[]> patterns = new Dictionary<string, string[]> {
            { "ptn00", new[] { "obs001" } }, { "ptn01", new[] { "obs001", "obs002" } }, { "ptn02", new[] { "obs003", "obs002", "obs001" } } };
        Transform positions = new GameObject("ObstaclePosition").transform;
        List<string> placements = new List<string>();
        foreach (var p in patterns)
        {
            Transform ptn = Child(positions, p.Key, Vector3.zero);
            for (int i = 0; i < p.Value.Length; i++) Child(ptn, p.Value[i], new Vector3(i, 0, 10));
            // Gives one string per pattern, such as "obs001@0 obs002@1" for ptn01.
            placements.Add(string.Join(" ", p.Value.Select((n, i) => n + "@" + i)));
        }
        positions.gameObject.AddComponent<ObstaclePosition>();
        StageManager stage = new GameObject("Stage").AddComponent<StageManager>();
        for (int i = 0; i < 5; i++) Child(stage.transform, "Stage" + i, Vector3.zero);
        Steps(1);

        stage.SetStageNumber(3);
        // Only the chosen index, Stage3, is active.
        Assert.Equal(new[] { false, false, false, true, false }, Enumerable.Range(0, 5).Select(i => stage.transform.FindChild("Stage" + i).gameObject.activeSelf));
        stage.ClearStage();
        Assert.DoesNotContain(Enumerable.Range(0, 5), i => stage.transform.FindChild("Stage" + i).gameObject.activeSelf);

        stage.CreateObstacles(400);                                   // Secret Lab 1: always obstacles
        Transform[] placed = stage.GetComponentsInChildren<Transform>().Where(t => t.tag == "obstacle").ToArray();
        // Whatever is placed must match one whole pattern. Instantiate appends "(Clone)" to a
        // copy's name, which is stripped here.
        Assert.Contains(string.Join(" ", placed.Select(t => t.name.Replace("(Clone)", "") + "@" + t.position.x)), placements);
        Assert.All(placed, t => Assert.Equal(10f, t.position.z));
        stage.DestroyObstacles();
        Steps(1);
        // Unity destroys objects at the end of a frame, so the placed obstacles compare equal to
        // null only after the stepped frame.
        Assert.All(placed, t => Assert.True(t == null));

        // With stage 400's empty chance at 100 percent, the same call places no obstacles.
        ParamManager.GetStageParamId(400).obstacleEmptyPer = 100;
        stage.CreateObstacles(400);
        Assert.DoesNotContain(stage.GetComponentsInChildren<Transform>(), t => t.tag == "obstacle");
    }

    static List<AudioSource> Playing()
    {
        return EngineHost.AllObjects().Select(g => g.audio).Where(a => a != null && a.isPlaying).ToList();
    }

    [Fact]
    public void SoundSlotsFadeReplaceAndFree()
    {
        Game.Fresh();
        GameObject go = new GameObject("SoundMan");
        // Unity runs Awake only when the object becomes active, so the fields set below are in
        // place before SoundMan first reads them.
        go.SetActive(false);
        SoundMan man = go.AddComponent<SoundMan>();
        man.g_BGMSource = man.g_SESource = (GameObject)Resources.Load("Sound/Source");
        man.g_BGM = man.g_ENV = new AudioClip[0];
        man.g_SE = new[] { new AudioClip { name = "se", length = 0.5f } };
        go.SetActive(true);

        Assert.True(SoundMan.PlayBGM("Title", 1f, 0.8f));
        Steps(5);
        AudioSource bgm = Assert.Single(Playing());
        Assert.True(bgm.clip.name == "Title" && bgm.loop);
        // The fade-in targets 0.8 over 1 s, so after 0.5 s the volume is halfway, at 0.4, and
        // after 1.1 s it is at 0.8.
        Assert.Equal(0.4f, bgm.volume, 3);
        Steps(6);
        Assert.Equal(0.8f, bgm.volume, 3);
        // Asking for the track already playing returns false.
        Assert.False(SoundMan.PlayBGM("Title", 1f, 0.8f));

        Assert.True(SoundMan.FadeBGM("Menu", 0.5f, 0.6f));             // Title fades out, then Menu fades in
        Steps(3);
        Assert.Equal("Title", Assert.Single(Playing()).clip.name);
        Steps(8);
        Assert.Equal("Menu", Assert.Single(Playing()).clip.name);
        // The same source now plays Menu, at its new volume of 0.6.
        Assert.Equal(0.6f, bgm.volume, 3);
        SoundMan.StopBGM(0.5f);
        // A 0.5 s stop followed by 0.6 s of frames leaves nothing playing.
        Steps(6);
        Assert.Empty(Playing());

        List<int> handles = new List<int> { SoundMan.PlaySE("se", 0f, 1f, false) };
        // One one-shot and 63 loops fill every slot with a distinct non-zero handle.
        for (int i = 1; i < 64; i++) handles.Add(SoundMan.PlaySE("se", 0f, 1f, true));
        Assert.Equal(64, handles.Distinct().Count(h => h != 0));    // the BGM's slot was freed
        // A 65th request finds no free slot and gets handle 0.
        Assert.Equal(0, SoundMan.PlaySE("se", 0f, 1f, true));
        Steps(6);                                                     // the one-shot ended: its slot is free
        int again = SoundMan.PlaySE("se", 0f, 1f, true);
        // The one-shot's 0.5 s clip has ended, and the slot it freed returns a handle not seen
        // before.
        Assert.DoesNotContain(again, handles.Append(0));
        Assert.Equal(0, SoundMan.PlaySE("se", 0f, 1f, true));
        Assert.True(SoundMan.StopSE(handles[5]));
        // Stopping one loop frees its slot at once, so the next request succeeds and 64 sources
        // play again.
        Assert.NotEqual(0, SoundMan.PlaySE("se", 0f, 1f, true));
        Assert.Equal(64, Playing().Count);
    }
}
