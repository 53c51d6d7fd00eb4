/*
 * Scales this object once from the screen's aspect ratio, moves it vertically by an amount derived
 * from the root camera, then removes this component so it runs only at Awake.
 */
using UnityEngine;

public class PanelResizer : MonoBehaviour
{
	public float AdjustMentSize = 0.05f;

	void Awake()
	{
		//比率を算出。
		float rate = ( float )UnityEngine.Screen.width / ( float )UnityEngine.Screen.height;

		//オブジェクトの縦サイズを変更。
		rate += 0.4f;
		Vector3 objectScale = this.gameObject.transform.localScale;
		// For example, 1920x1080 gives 1.78 + 0.4 ≈ 2.18, which multiplies x and y, while z is
		// always set to 1.
		Vector3 changeObjectScale = new Vector3( rate * objectScale.x, rate * objectScale.y, 1.0f );
		this.gameObject.transform.localScale = changeObjectScale;

		//カメラの設定を変更。
		float cameraPosY = this.transform.root.camera.orthographicSize * ( rate - 1.0f ) * -1f;
		transform.Translate( 0, cameraPosY, 0 );

		Destroy (this);
	}
}
