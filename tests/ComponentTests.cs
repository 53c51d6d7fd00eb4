using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The components that nothing in the code creates: the layout attaches them, the engine starts them.
/// Events inside animation clips come from the layout's clips, as the engine sends them.
/// </summary>
public class ComponentTests
{
    /// <summary>A scene object by path from its root, active or not.</summary>
    static Transform Find(string path)
    {
        // "A/B/C" splits into the root name "A" and "B/C", which FindChild takes as a path.
        string[] p = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in EngineHost.Roots())
            if (root.name == p[0]) return p.Length > 1 ? root.transform.FindChild(p[1]) : root.transform;
        return null;
    }

    static Vector2 ScreenPoint(Transform t) { return GameManager.Instance.UICamera.WorldToScreenPoint(t.position); }

    /// <summary>Finger 0 down at a screen point, moved by (dx, dy) in steps, then lifted.</summary>
    static void Drag(Vector2 from, float dx, float dy, int steps)
    {
        // This gives steps + 1 positions, both ends included. A 60 px drag in 3 steps lands at 0,
        // 20, 40 and 60: 20 px a frame.
        for (int i = 0; i <= steps; i++)
        {
            EngineHost.SetFinger(0, from + new Vector2(dx, dy) * i / steps);
            Host.Step();
        }
        // The lift comes in a frame of its own, after the last move has been seen.
        EngineHost.SetFinger(0, null);
        Host.Step();
    }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

    [Fact]
    public void TheTitleIntroShowsTapToStartThroughItsAnimationEvents()
    {
        Game.Fresh();
        Host host = new Host();
        Assert.DoesNotContain("TAP TO START", Host.Screen());
        host.Do("wait 2");                      // the "TitleBg" clip's events (AnimTitleLogo): GoTitleLogo at 1.5 s
        Assert.True(Find("GUIManager/Title/Logo").animation.IsPlaying("TitleLogo"));
        Assert.DoesNotContain("TAP TO START", Host.Screen());
        host.Do("wait 1");                      // GoTapToStart at 2.5 s
        Assert.True(Find("GUIManager/Title/TapToStart").animation.IsPlaying("TapToStart"));
        Assert.Contains("TapToStart: TAP TO START", Host.Screen());
        host.Do("tap TapToStart");              // no skip needed: the first tap starts
        host.Do("wait 2.5");
        Assert.Equal(STATE.START, GameManager.GetState());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheUiPlacesAndScalesItselfForTheScreenSize()
    {
        Game.Fresh();
        // 600 wide against the layout's 480 gives the 1.25 below, and 600/800 gives the aspect
        // 0.75.
        EngineHost.SetScreenSize(600, 800);
        new Host();
        Near(new Vector3(1.25f, 1f, 1f), Find("GUIManager/Title/Bg").localScale);      // ResolutionSupport
        Transform back = Find("UICamera/Background");                                   // PanelResizer: aspect 0.75 + 0.4
        Near(new Vector3(1.15f, 1.15f, 1f), back.localScale);
        Near(new Vector3(0f, -60f, 600f), back.localPosition);
        // The resizer is gone once it has done its one pass.
        Assert.Null(back.GetComponent<PanelResizer>());
        GameManager.Instance.FaceUIChange(true);                                        // ScreenPlacement, when the HUD shows
        Host.Step();
        Near(new Vector3(-60f, 0f, 0f), Find("FaceUI/TopLeftUI").localPosition);
        Near(new Vector3(60f, 0f, 0f), Find("FaceUI/TopRightUI").localPosition);
        Near(new Vector3(60f, 0f, 0f), Find("FaceUI/CenterRight").localPosition);
        ResolutionAdjustment.CalculateScreenRate();                                     // no caller: its calls are its job
        Assert.True(ResolutionAdjustment.GetScreenRate() == Vector2.one);               // 600/480 is capped at 1
        Assert.True(ResolutionAdjustment.GetAspectRate() == new Vector2(1f, 0.75f));
        Assert.True(ResolutionAdjustment.Reverse(new Vector2(100f, 100f)) == new Vector2(80f, 100f));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheScoreDirectionSpeaksFromItsClipAndHidesWhenTheClipEnds()
    {
        Host host = Game.AtStartMenu();
        ScoreDirection dir = GameManager.Instance.ScoreDirection;
        GameObject strike = Find("ScoreDirection/Strike").gameObject, turkey = Find("ScoreDirection/Turkey").gameObject;
        dir.StrikeDirection();                  // as GameManager.ScoreCheck
        dir.TurkeyDirection();
        host.Do("wait 0.5");                    // the "Strike" clip's events (ScpreDirectionSE), each object's own
        string sound = Host.Sound();
        foreach (string clip in new[] { "vox_strike", "vox_turkey", "se_cheering", "se_turkey" }) Assert.Contains(clip, sound);
        // Only Strike and Turkey were started, so no other voice plays.
        Assert.DoesNotContain("vox_double", sound);
        Assert.DoesNotContain("vox_spare", sound);
        host.Do("wait 0.5");
        Assert.True(strike.activeSelf);
        // 0.5 + 0.5 + 0.6 = 1.6 s, just past the clip's 1.5 s.
        host.Do("wait 0.6");                    // the 1.5 s clip has ended (AnimationEndDeactive)
        Assert.False(strike.activeSelf);
        Assert.False(turkey.activeSelf);
        dir.SpareDirection();
        // The message name must match the game's method exactly, spelling included.
        Find("ScoreDirection/Spare").gameObject.SendMessage("DesableObject", null);
        Assert.False(Find("ScoreDirection/Spare").gameObject.activeSelf);

        GameManager.Instance.FaceUIChange(true);                // the "PLAYER n" banner, as StateGameMain shows it
        exSpriteFont banner = GameManager.Instance.m_playerchange;
        banner.gameObject.SetActive(true);
        banner.animation.Play("PlayaerChange");
        host.Do("wait 1");
        Assert.True(banner.gameObject.activeSelf);
        // 1 + 0.6 = 1.6 s after Play.
        host.Do("wait 0.6");                    // AnimationEndDestroy
        Assert.False(banner.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ThePinDisplayShowsExactlyTheStandingPins()
    {
        Game.AtStartMenu();
        PinManager pins = PinManager.Instance;                  // the lane's pin prefab is not in this layout: a bare pin
        pins.PinBase = new GameObject("PinBase").transform;
        pins.PinPos = new Transform[10];
        pins.CreatePin(-1);                                     // as StateGameMain sets the lane up
        GameManager.Instance.FaceUIChange(true);
        Host.Step();
        Transform[] standing = PinManager.GetPinEnable();
        // Object.Destroy takes effect at the end of the frame, so a step comes before the display
        // is refreshed.
        Object.Destroy(standing[0].gameObject);                 // two pins broken (PinObj.BreakPin destroys its pin)
        Object.Destroy(standing[4].gameObject);
        Host.Step();
        GameManager.Instance.FaceUIChange(true);                // as StateGameMain before the next throw
        Host.Step();
        for (int i = 0; i < 10; i++)
            Assert.Equal(i != 0 && i != 4, Find("FaceUI/PinDisplay/Pin" + i).gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheZombieModelTurnsWithAFlickAndZoomsWithAPinchBetweenItsLimits()
    {
        Game.AtStartMenu();
        Transform model = Find("GUIManager/ZombieCollection/ZombieDialog/ZombieLocator");
        Drag(new Vector2(420f, 400f), 30f, 0f, 3);              // FlickRotation
        // f0 and f1 lie one frame apart just after the flick, and f2 and f3 one frame apart 30
        // frames later. The spin still turns there, but by under half as much.
        Vector3 f0 = model.localRotation * Vector3.forward;
        Host.Step();
        Vector3 f1 = model.localRotation * Vector3.forward;
        for (int i = 0; i < 30; i++) Host.Step();
        Vector3 f2 = model.localRotation * Vector3.forward;
        Host.Step();
        Vector3 f3 = model.localRotation * Vector3.forward;
        Assert.True((f1 - f0).magnitude > 0.05f);
        Assert.True((f3 - f2).magnitude < (f1 - f0).magnitude / 2f && (f3 - f2).magnitude > 0f);

        FlickRotation flick = model.GetComponent<FlickRotation>();  // PinchZoom: fingers apart zoom in, together out
        // The fingers move from 80 px apart to 380 px apart. The scale is the inverse of the
        // distance's limit: 1 / 0.5 = 2, and later 1 / 2 = 0.5.
        for (int i = 0; i <= 10; i++)
        {
            EngineHost.SetFinger(0, new Vector2(200f - i * 15f, 400f));
            EngineHost.SetFinger(1, new Vector2(280f + i * 15f, 400f));
            Host.Step();
        }
        // The flick rotation is off while two fingers pinch, and comes back once both are lifted.
        Assert.False(flick.enabled);
        for (int i = 0; i < 30; i++) Host.Step();
        Assert.Equal(2f, model.localScale.x, 2);                 // distance ZoomMin 0.5
        for (int i = 0; i <= 10; i++)
        {
            // The second pinch brings the fingers from 380 px apart to 20 px apart.
            EngineHost.SetFinger(0, new Vector2(50f + i * 18f, 400f));
            EngineHost.SetFinger(1, new Vector2(430f - i * 18f, 400f));
            Host.Step();
        }
        EngineHost.SetFinger(0, null);
        EngineHost.SetFinger(1, null);
        for (int i = 0; i < 30; i++) Host.Step();
        Assert.Equal(0.5f, model.localScale.x, 2);               // distance ZoomMax 2
        Assert.True(flick.enabled);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheHowToPageScrollsWithAFlickAndStopsAtItsEnds()
    {
        Host host = Game.AtStartMenu();
        GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.HOWTO);  // as GameManager on HowToButton
        host.Do("wait 0.5");
        Transform page = Find("GUIManager/HowTo/Page");
        Drag(new Vector2(420f, 300f), 0f, 60f, 3);              // FlickScroll: up 20 px a frame
        float y0 = page.localPosition.y;
        Host.Step();
        float step0 = page.localPosition.y - y0;
        for (int i = 0; i < 20; i++) Host.Step();
        float y1 = page.localPosition.y;
        Host.Step();
        // The page moves over 10 px in the first frame after the flick, and 21 frames later still
        // moves, but by less than half of that.
        Assert.True(step0 > 10f && page.localPosition.y - y1 > 0f && page.localPosition.y - y1 < step0 / 2f);
        Drag(new Vector2(420f, 500f), 0f, -300f, 3);            // a hard flick down stops at the top
        host.Do("wait 3");
        // The value is exactly 0, clamped at the end rather than eased toward it.
        Assert.Equal(0f, page.localPosition.y);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheListViewsBuildTheirGridScrollWithADragAndReportTheTappedItem()
    {
        Host host = Game.AtStartMenu();
        Find("GUIManager/ZombieCollection").gameObject.SetActive(false);  // its "objNN" buttons answer in any state
        GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.COLLECTION);  // nothing in the game opens this panel
        host.Do("wait 0.5");
        ZombieListView zombies = Find("GUIManager/Collection/ZombieListView").GetComponent<ZombieListView>();
        Transform list = zombies.transform.FindChild("clip/list");
        // 30 entries, obj00 to obj29, each showing the sprite of its own number.
        Assert.Equal(30, list.Cast<Transform>().Count());
        Assert.Equal(29, list.FindChild("obj29/ZombieTex").GetComponent<exSprite>().index);
        Vector2 p = ScreenPoint(list.FindChild("obj04"));
        // Down and up at the same point, in separate frames, is a tap.
        EngineHost.SetFinger(0, p);
        Host.Step();
        EngineHost.SetFinger(0, null);
        Host.Step();
        Assert.Equal(4, zombies.GetPushIndex());
        Drag(p, 0f, 10f, 2);                                    // a finger that slips 10 px still taps
        Assert.Equal(4, zombies.GetPushIndex());
        host.Do("wait 1");
        Drag(p, 0f, 200f, 4);                                   // a drag scrolls and is no tap
        Assert.Equal(-1, zombies.GetPushIndex());
        Assert.True(list.localPosition.y > 150f);
        Drag(p, 0f, -400f, 4);                                  // past the top: pulled back
        host.Do("wait 1");
        Assert.True(Mathf.Abs(list.localPosition.y) < 1f);

        TestListView tests = Find("GUIManager/Collection/TestListView").GetComponent<TestListView>();
        Assert.Contains("Text: 14", Host.Screen());             // 10 columns by 2 rows, 4 columns shown
        Assert.DoesNotContain("Text: 15", Host.Screen());
        Drag(ScreenPoint(tests.transform), -330f, 0f, 6);
        Assert.Contains("Text: 17", Host.Screen());
        host.Do("wait 1");                                      // the list settles
        EngineHost.SetFinger(0, ScreenPoint(tests.transform.FindChild("clip/list/obj16")));
        Host.Step();
        EngineHost.SetFinger(0, null);
        Host.Step();
        Assert.Equal(17, tests.GetPushIndex());

        Find("GUIManager/Collection").gameObject.SetActive(false);
        GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.BALLSELECT);  // nor this one (both run, parked off screen)
        host.Do("wait 0.5");
        BowlListView bowls = Find("GUIManager/BallSelect/BowlListView").GetComponent<BowlListView>();
        Transform row = bowls.transform.FindChild("clip/list/obj02");
        Assert.Equal(8, row.FindChild("BowlTexobj08").GetComponent<exSprite>().index);
        EngineHost.SetFinger(0, ScreenPoint(row));
        Host.Step();
        EngineHost.SetFinger(0, null);
        Host.Step();
        Assert.Equal(2, bowls.GetPushIndex());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void StandAlonePartsDoTheirJobInTheScene()
    {
        Game.Fresh();
        new Host();
        Transform scenery = Find("Lane/Stage/Stage2/stage02");  // ObjectLinker: each stage links its scenery
        Assert.Equal("background", scenery.tag);
        GameManager.Instance.StageMan.SetStageNumber(2);
        // Only the chosen stage's linked scenery is active.
        Assert.True(scenery.gameObject.activeInHierarchy);
        Assert.False(Find("Lane/Stage/Stage0/stage00").gameObject.activeInHierarchy);
        Assert.Empty(EngineHost.Exceptions);
    }
}
