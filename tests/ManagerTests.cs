using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class ManagerTests
{
    static void Steps(int n, float dt = 0.1f) { for (int i = 0; i < n; i++) EngineHost.Step(dt); }

    static void RunUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++) { EngineHost.Step(0.02f); Thread.Sleep(5); }
        Assert.True(done());
    }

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
        Dictionary<string, string[]> patterns = new Dictionary<string, string[]> {
            { "ptn00", new[] { "obs001" } }, { "ptn01", new[] { "obs001", "obs002" } }, { "ptn02", new[] { "obs003", "obs002", "obs001" } } };
        Transform positions = new GameObject("ObstaclePosition").transform;
        List<string> placements = new List<string>();
        foreach (var p in patterns)
        {
            Transform ptn = Child(positions, p.Key, Vector3.zero);
            for (int i = 0; i < p.Value.Length; i++) Child(ptn, p.Value[i], new Vector3(i, 0, 10));
            placements.Add(string.Join(" ", p.Value.Select((n, i) => n + "@" + i)));
        }
        positions.gameObject.AddComponent<ObstaclePosition>();
        StageManager stage = new GameObject("Stage").AddComponent<StageManager>();
        for (int i = 0; i < 5; i++) Child(stage.transform, "Stage" + i, Vector3.zero);
        Steps(1);

        stage.SetStageNumber(3);
        Assert.Equal(new[] { false, false, false, true, false }, Enumerable.Range(0, 5).Select(i => stage.transform.FindChild("Stage" + i).gameObject.activeSelf));
        stage.ClearStage();
        Assert.DoesNotContain(Enumerable.Range(0, 5), i => stage.transform.FindChild("Stage" + i).gameObject.activeSelf);

        stage.CreateObstacles(400);                                   // Secret Lab 1: always obstacles
        Transform[] placed = stage.GetComponentsInChildren<Transform>().Where(t => t.tag == "obstacle").ToArray();
        Assert.Contains(string.Join(" ", placed.Select(t => t.name.Replace("(Clone)", "") + "@" + t.position.x)), placements);
        Assert.All(placed, t => Assert.Equal(10f, t.position.z));
        stage.DestroyObstacles();
        Steps(1);
        Assert.All(placed, t => Assert.True(t == null));

        ParamManager.GetStageParamId(400).obstacleEmptyPer = 100;
        stage.CreateObstacles(400);
        Assert.DoesNotContain(stage.GetComponentsInChildren<Transform>(), t => t.tag == "obstacle");
    }

    [Fact]
    public void GuardMovesUpAndDownOverItsTime()
    {
        Game.Fresh();
        StageManager stage = new GameObject("Stage").AddComponent<StageManager>();
        stage.Guard = Child(stage.transform, "Guard", new Vector3(0, -1, 0));
        stage.GuardDownPosition = new Vector3(0, -1, 0);
        stage.GuardUpPosition = new Vector3(0, 1, 0);
        Assert.False(stage.IsUpGuard() || stage.IsMoveGuard());

        stage.GuardUp();
        Assert.True(stage.IsUpGuard() && stage.IsMoveGuard());
        Steps(2);
        Assert.Equal(-0.2f, stage.Guard.localPosition.y, 3);
        Steps(3);
        Assert.False(stage.IsMoveGuard());
        Assert.Equal(1f, stage.Guard.localPosition.y);

        stage.GuardDown();
        Assert.True(!stage.IsUpGuard() && stage.IsMoveGuard());
        Steps(5);
        Assert.False(stage.IsMoveGuard());
        Assert.Equal(-1f, stage.Guard.localPosition.y);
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
        Assert.Equal(0.4f, bgm.volume, 3);
        Steps(6);
        Assert.Equal(0.8f, bgm.volume, 3);
        Assert.False(SoundMan.PlayBGM("Title", 1f, 0.8f));

        Assert.True(SoundMan.FadeBGM("Menu", 0.5f, 0.6f));             // Title fades out, then Menu fades in
        Steps(3);
        Assert.Equal("Title", Assert.Single(Playing()).clip.name);
        Steps(8);
        Assert.Equal("Menu", Assert.Single(Playing()).clip.name);
        Assert.Equal(0.6f, bgm.volume, 3);
        SoundMan.StopBGM(0.5f);
        Steps(6);
        Assert.Empty(Playing());

        List<int> handles = new List<int> { SoundMan.PlaySE("se", 0f, 1f, false) };
        for (int i = 1; i < 64; i++) handles.Add(SoundMan.PlaySE("se", 0f, 1f, true));
        Assert.Equal(64, handles.Distinct().Count(h => h != 0));    // the BGM's slot was freed
        Assert.Equal(0, SoundMan.PlaySE("se", 0f, 1f, true));
        Steps(6);                                                     // the one-shot ended: its slot is free
        int again = SoundMan.PlaySE("se", 0f, 1f, true);
        Assert.DoesNotContain(again, handles.Append(0));
        Assert.Equal(0, SoundMan.PlaySE("se", 0f, 1f, true));
        Assert.True(SoundMan.StopSE(handles[5]));
        Assert.NotEqual(0, SoundMan.PlaySE("se", 0f, 1f, true));
        Assert.Equal(64, Playing().Count);
    }

    static RankingText Row()
    {
        return new RankingText { RankFont = new GameObject().AddComponent<exSpriteFont>(), NameFont = new GameObject().AddComponent<exSpriteFont>(), PointFont = new GameObject().AddComponent<exSpriteFont>() };
    }

    static string Text(RankingText[] rows)
    {
        return string.Join("|", rows.Select(r => r.RankFont.text + " " + r.NameFont.text + " " + r.PointFont.text));
    }

    [Fact]
    public void DailyRankingListsThePostsAndAFailedRequestShowsNothing()
    {
        Game.Fresh();
        Property.ApiUrl = RankingServer.Start();
        GameObject gmObj = new GameObject("GameManager");
        gmObj.SetActive(false);
        GameManager gm = gmObj.AddComponent<GameManager>();
        gm.enabled = false;
        gm.Ranking_Dialog = new GameObject("RankingDialog").AddComponent<TweenMover>();
        gmObj.SetActive(true);
        GameObject view = new GameObject("Ranking");
        view.SetActive(false);
        RankingController ranking = new GameObject("RankingController").AddComponent<RankingController>();
        ranking.Ranking = view.AddComponent<GUIRanking>();
        ranking.Ranking.TopThree = new[] { Row(), Row(), Row() };
        ranking.Ranking.AroundRank = new[] { Row(), Row(), Row() };
        System.Func<int> successes = () => Native.Calls.Count(c => c == "TrackPageView /RankingPost");

        foreach (var player in new[] { ("Ann", 120), ("Bob", 300) })
        {
            Data.SetUserName(player.Item1);
            Data.SetRankingPoint(player.Item2);
            int before = successes();
            ranking.showRankingDialog();
            RunUntil(() => successes() == before + 1);
        }
        Data.SetUserName("Ann");
        ranking.getDataDaily();
        RunUntil(() => ranking.Ranking.TopThree[0].NameFont.text != "");
        Assert.Equal("1 Bob 300|2 Ann 120|3  ", Text(ranking.Ranking.TopThree));
        Assert.Equal("1 Bob 300|2 Ann 120|  ", Text(ranking.Ranking.AroundRank));

        RankingServer.Stop();
        ranking.getDataDaily();
        ranking.showRankingDialog();
        RunUntil(() => Game.Log.Any(l => l.Contains("Ranking post:")) && Game.Log.Any(l => l.Contains("Ranking:")));
        Assert.Equal("1  |2  |3  ", Text(ranking.Ranking.TopThree));
        Assert.Equal("  |  |  ", Text(ranking.Ranking.AroundRank));
        Assert.Equal(2, successes());
    }
}
