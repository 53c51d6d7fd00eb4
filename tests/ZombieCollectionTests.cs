/*
 * Drives the game through Host commands from a fresh save to the zombie collection screen, and
 * checks what seeded kill counts produce there. ToCollection is the shared route from the title
 * screen. The test walks it twice, before and after a restart, so the second pass shows which
 * effects were kept in Data. Obj resolves paths under GUIManager/ZombieCollection, and Listed
 * counts an entry as shown only when its collider is enabled and its sprite is white.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZombieCollectionTests
{
    static GameObject Obj(string path) { return GameObject.Find("GUIManager/ZombieCollection").transform.FindChild(path).gameObject; }
    static bool Listed(string path) { return Obj(path).GetComponent<BoxCollider>().enabled && Obj(path + "/ZombieTex").GetComponent<exSprite>().color == Color.white; }

    static Host ToCollection()
    {
        Host host = new Host();
        host.Do("tap TapToStart");
        host.Do("tap TapToStart");
        host.Do("wait 1");
        host.Do("tap SinglePlayButton");
        host.Do("wait 1");
        host.Do("tap CollectionButton");
        host.Do("wait 1");
        return host;
    }

    [Fact]
    public void KilledZombiesAreListedAPageBonusComesOnceAndTheDialogClearsNew()
    {
        Game.Fresh();
        for (int i = 0; i < 8; i++) Data.SetZombieCount(i, 1);   // page 1 complete
        // Zombie 9 gets 5 kills so its dialog later reads 5, while zombie 8 stays at zero and must
        // stay unlisted.
        Data.SetZombieCount(9, 5);
        Host host = ToCollection();
        Assert.Equal(STATE.INCENTIVEDIALOG, GameManager.GetState());
        // Entering the collection opens the incentive dialog at once, and ball slot 4 is expected
        // at 10 alongside it.
        Assert.Equal(10, Data.GetBallCount(4));
        host.Do("key Escape");
        host.Do("wait 0.5");
        Assert.Equal(STATE.ZOMBIECOLLECTION, GameManager.GetState());
        Assert.False(Obj("IncentiveDiaLog").activeSelf);
        Assert.Contains("NumeratorText: 8", Host.Screen());
        Assert.True(Listed("Page0/obj07") && Listed("Page1/obj09"));
        Assert.False(Listed("Page1/obj08") || Listed("Page5/obj40"));

        Game.Run(host, "touch 100 400", "move 200 400", "move 300 400", "move 400 400", "release", "wait 1");  // past the first page: back
        host.Do("tap RightButton");
        host.Do("wait 0.5");
        Assert.Contains("PageIndexText: stage2", Host.Screen());
        Assert.Contains("NumeratorText: 1", Host.Screen());
        Assert.True(Obj("Page1/obj09/NewIcon").activeSelf);
        host.Do("tap obj09");
        host.Do("wait 0.5");
        Assert.Equal(STATE.ZOMBIECOLLECTIONDIALOG, GameManager.GetState());
        Assert.Contains("KillNum: " + GameStrings.GetString("ZombieCollectionTitlekill") + "5", Host.Screen());
        Transform model = Obj("ZombieDialog/ZombieLocator/ZombieTex").transform;
        Assert.Single(model.Cast<Transform>());                          // pin010
        host.Do("tap ZombieDialogBack");
        host.Do("wait 0.5");
        // Closing the dialog must remove the model spawned under ZombieTex.
        Assert.Empty(model.Cast<Transform>());
        // Opening a zombie's dialog is what clears its NewIcon, so obj00, never opened, keeps its
        // icon.
        Assert.False(Obj("Page1/obj09/NewIcon").activeSelf);
        Assert.True(Obj("Page0/obj00/NewIcon").activeSelf);

        host.Do("tap ZombieBackButton");
        host.Do("wait 1");
        Assert.Equal(STATE.STAGE_SELECT, GameManager.GetState());
        Assert.Empty(EngineHost.Exceptions);
        host.Do("quit");
        // After the restart, the kill count and the cleared icon must match the first pass.
        Game.Restart();
        ToCollection();
        Assert.Equal(STATE.ZOMBIECOLLECTION, GameManager.GetState());   // no second bonus
        Assert.Equal(10, Data.GetBallCount(4));
        Assert.Equal(5, Data.GetZombieCount(9));
        Assert.False(Obj("Page1/obj09/NewIcon").activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }
}
