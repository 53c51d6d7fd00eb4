using UnityEngine;

/// <summary>
/// FlickScroll のスクロール (OnScroll) を受けて縦に動く. 動ける範囲は MinY..MaxY (localPosition.y).
/// </summary>
public class ScrollPosition : MonoBehaviour
{
	public float MinY;
	public float MaxY;

	void OnScroll( float delta )
	{
		Vector3 pos = transform.localPosition;
		pos.y = Mathf.Clamp( pos.y - delta, MinY, MaxY );
		transform.localPosition = pos;
	}
}
