using UnityEngine;
using Dbg = UnityEngine.Debug;

/*!
 * @brief ボール選択画面
 */
[AddComponentMenu("Scripts/GUIBallSelect")]
public class GUIBallSelect: TweenMover {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
