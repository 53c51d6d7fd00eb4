using UnityEngine;
using Dbg = UnityEngine.Debug;

[AddComponentMenu("Scripts/AnimationEndDestroy")]
public class AnimationEndDestroy : MonoBehaviour {

    Animation		mAnimation;
    
    // Use this for initialization
    void Start () {
        mAnimation = animation;
    }

    // Update is called once per frame
    void Update () {
        if( mAnimation.isPlaying ) {
            return;
        }
        // The object is only deactivated, not destroyed, and can be reactivated later.
        gameObject.SetActive ( false );
    }
}
