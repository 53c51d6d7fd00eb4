using UnityEngine;
using Dbg = UnityEngine.Debug;

[AddComponentMenu("Scripts/BowlListObj")]
public class BowlListObj : ListObjBase {

    int bIndex;
    int objIndex;

    // Use this for initialization
    void Start () {
        bIndex = -1;
    }

    // Update is called once per frame
    void Update () {
        Transform trans = null;

        trans = gameObject.transform.FindChild( "BowlTexobj00" );
        // bIndex stays -1 after Start, so objIndex is re-read from the child sprite every frame.
        if( bIndex==-1 && trans!=null ) {
            objIndex = trans.GetComponent<exSprite>().index;
        }
    }
}
