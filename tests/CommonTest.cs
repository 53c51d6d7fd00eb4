using UnityEngine;
using Xunit;

public class CommonTest
{
    static GameObject Box(string tag, int layer, float z, Transform parent)
    {
        GameObject go = new GameObject(tag + z);
        go.tag = tag;
        go.layer = layer;
        go.transform.parent = parent;
        go.transform.position = new Vector3(0f, 0f, z);
        go.AddComponent<BoxCollider>();
        return go;
    }

    [Fact]
    public void RaycastNearObjectPicksTheNearestTaggedObjectOnTheMask()
    {
        Game.Fresh();
        Camera cam = new GameObject("UICamera").AddComponent<Camera>();
        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
        int ui = 1 << (int)Common.Layer.UI;
        Box("Untagged", 9, 5f, null);
        GameObject far = Box("ListView", 9, 10f, null);
        Box("ListView", 9, 20f, null);
        GameObject panel = new GameObject("Panel");
        GameObject near = Box("ListView", 0, 8f, panel.transform);

        Assert.Same(far, Common.RaycastNearObject(cam, centre, 1000f, "ListView", ui));
        Assert.Null(Common.RaycastNearObject(cam, centre, 9f, "ListView", ui));
        Assert.Null(Common.RaycastNearObject(cam, centre, 1000f, "ListViewScroll", ui));
        Assert.Null(Common.RaycastNearObject(cam, Vector3.zero, 1000f, "ListView", ui));

        // SetLayer puts the panel and its children on the UI layer, where the ray sees them
        Common.SetLayer(panel, Common.Layer.UI);
        Assert.Same(near, Common.RaycastNearObject(cam, centre, 1000f, "ListView", ui));
    }

    [Fact]
    public void RateMoveValueApproachesTheTargetAndSnapsWithinTheThreshold()
    {
        Assert.Equal(5f, Common.RateMoveValue(0f, 10f, 0.5f, 0f));
        Assert.Equal(7.5f, Common.RateMoveValue(5f, 10f, 0.5f, 0f));
        Assert.Equal(5f, Common.RateMoveValue(10f, 0f, 0.5f, 0f));
        Assert.Equal(10f, Common.RateMoveValue(9.8f, 10f, 0.5f, 0.2f));
        Assert.Equal(10f, Common.RateMoveValue(10f, 10f, 0.5f, 0f));
    }

    class Probe : EL_Singleton<Probe>
    {
        public int m_Inits;
        protected override void Initialize() { m_Inits++; }
    }

    [Fact]
    public void SingletonIsReadyAfterAwakeAndInitialisesOnce()
    {
        Game.Fresh();
        GameObject go = new GameObject("Sound");
        Probe first = go.AddComponent<Probe>();
        Assert.Same(first, EL_Singleton<Probe>.Instance);
        Assert.Equal(1, first.m_Inits);

        Probe second = new GameObject("Sound2").AddComponent<Probe>();
        Assert.Same(second, Probe.GetInstance());
        Assert.Equal(1, second.m_Inits);
    }
}
