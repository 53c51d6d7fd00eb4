using UnityEngine;

[AddComponentMenu("Scripts/AnimationEndDeactive")]
public class AnimationEndDeactive : MonoBehaviour {

    Animation		mAnimation;
	public bool		RunGC;
	
    //! Use this for initialization
    void Start () {
        mAnimation = animation;
    }

    //! Update is called once per frame
    void Update () {
        if( mAnimation.isPlaying ) {
            return;
        }

		if( RunGC ) {
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		
        // Once inactive, Update stops, so the asset unload and collection above run once per
        // animation end.
        gameObject.SetActive ( false );
    }
}
