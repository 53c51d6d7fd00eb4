using UnityEngine;

public class ZombieListObj : ListObjBase {

	private int		zIndex;
	private int		objIndex;
	private int		zMax = 30;

	// Use this for initialization
	void Start () {

		zIndex = -1;
    }

	// Update is called once per frame
	void Update () {
		Transform child = null;

		// A ZombieTex child with an exSprite is required; objIndex is re-read every frame while
		// zIndex is -1.
		child = gameObject.transform.FindChild("ZombieTex");
		if( zIndex == -1 ) {
			objIndex = child.GetComponent<exSprite>().index;
		}
	}
}
