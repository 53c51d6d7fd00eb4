using UnityEngine;

/// <summary>
/// PinchZoom の寄せ・引き (OnZoom) を受ける. ズーム値は見る距離: 距離 1 で等倍、遠いほど小さく見せる.
/// </summary>
public class ZoomScale : MonoBehaviour
{
	void OnZoom( float zoom )
	{
		transform.localScale = Vector3.one / zoom;
	}
}
