using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A panel that records which tweens ended.</summary>
public class RecordingPanel : TweenMover
{
    public List<string> Finished = new List<string>();
    public override void OnFinishMove() { Finished.Add("Move"); base.OnFinishMove(); }
    public override void OnFinishBack() { Finished.Add("Back"); base.OnFinishBack(); }
    public override void OnFinishScale() { Finished.Add("Scale"); base.OnFinishScale(); }
    public override void OnFinishClose() { Finished.Add("Close"); base.OnFinishClose(); }
}

public class GuiTests
{
    static void Steps(int n) { for (int i = 0; i < n; i++) EngineHost.Step(0.05f); }

    [Fact]
    public void PanelTweensEndInTheirCallbacksAndHoldTheMoveCounter()
    {
        Game.Fresh();
        RecordingPanel p = new GameObject("Panel").AddComponent<RecordingPanel>();
        p.m_InPosition = new Vector3(0, 0, -1);
        p.m_OutPosition = new Vector3(500, 0, -1);
        p.m_TweenTime = 0.2f;
        p.transform.localPosition = p.m_OutPosition;

        p.Move();
        Steps(2);
        Assert.False(TweenMover.getMoveCounter());
        Assert.Equal(250f, p.transform.localPosition.x, 1);
        Steps(3);
        Assert.True(TweenMover.getMoveCounter());
        Assert.Equal(p.m_InPosition, p.transform.localPosition);

        p.Back();
        Steps(5);
        Assert.Equal(500f, p.transform.localPosition.x);
        p.transform.localPosition = new Vector3(100, 0, -1);   // dragged by the finger, then paged
        p.Next(0.1f);
        Steps(3);
        Assert.Equal(-500f, p.transform.localPosition.x);

        p.Scale();
        Assert.False(TweenMover.getMoveCounter());
        Assert.Equal(Vector3.forward, p.transform.localScale);
        Steps(5);
        Assert.Equal(Vector3.one, p.transform.localScale);
        p.Close();
        p.Move(0.1f);                                         // a newer tween replaces the close: no OnFinishClose
        Steps(3);
        Assert.True(TweenMover.getMoveCounter());
        Assert.Equal(new[] { "Move", "Back", "Back", "Scale", "Move" }, p.Finished);

        p.Back();                                             // hidden mid-move: no longer counts as moving
        p.gameObject.SetActive(false);
        Assert.True(TweenMover.getMoveCounter());
    }

    static GUIController Scene()
    {
        Game.Fresh();
        EngineHost.SetScreenSize(480, 800);
        GameObject cam = new GameObject("UICamera");
        cam.AddComponent<Camera>().orthographic = true;
        cam.camera.orthographicSize = Screen.height / 2f;     // one unit a pixel, screen centre at (0,0)
        cam.transform.position = new Vector3(0, 0, -100);
        foreach (var b in new[] { ("OKButton", 0f), ("Other", 200f) })
        {
            GameObject go = new GameObject(b.Item1);
            go.transform.position = new Vector3(0, b.Item2, 0);
            go.AddComponent<BoxCollider>().size = new Vector3(100, 50, 1);
        }
        return new GameObject("GUIManager").AddComponent<GUIController>();
    }

    static void Finger(float x, float y) { EngineHost.SetFinger(0, new Vector2(x, y)); EngineHost.Step(0.05f); }
    static void Lift() { EngineHost.SetFinger(0, null); EngineHost.Step(0.05f); }

    [Fact]
    public void TapOnAButtonIsPressedAndATapSlidingOffIsNot()
    {
        GUIController c = Scene();
        Finger(240, 400);
        Assert.True(c.IsButtonPush("OKButton") && c.IsButtonPress("OKButton"));
        Finger(250, 410);
        Assert.False(c.IsButtonPush("OKButton"));
        Assert.True(c.IsButtonPress("OKButton"));
        Lift();
        Assert.True(c.IsButtonRelease("OKButton") && c.IsButtonPressed("OKButton"));
        Assert.False(c.IsButtonPressed("Other"));
        EngineHost.Step(0.05f);
        Assert.False(c.IsButtonPressed("OKButton"));

        Finger(240, 400);
        Finger(240, 600);                                     // slides onto "Other"
        Lift();
        Assert.True(c.IsButtonRelease("Other"));
        Assert.False(c.IsButtonPressed("OKButton") || c.IsButtonPressed("Other"));

        c.SetActive(false);
        Finger(240, 400);
        Lift();
        Assert.False(c.IsButtonPressed("OKButton"));
    }

    [Fact]
    public void SwipeXIsTheTravelFromWhereTheTouchWentDown()
    {
        GUIController c = Scene();
        Finger(100, 300);
        Finger(130, 300);
        Assert.Equal(-30f, c.GetSwipeX());
        Finger(400, 350);
        Assert.Equal(-300f, c.GetSwipeX());                   // left to right: below -50
        Lift();
        EngineHost.Step(0.05f);
        Assert.Equal(0f, c.GetSwipeX());
        Finger(400, 300);
        Finger(300, 300);
        Assert.Equal(100f, c.GetSwipeX());                    // right to left: above 50
    }
}
