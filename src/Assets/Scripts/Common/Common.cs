/*
 * Shared input, raycast and object helpers. GetTouch turns the first finger, or the left mouse
 * button when no finger is down, into one CustomTouch. On the mouse path it keeps the last
 * position in a static field, so each delta is measured from the previous call that saw the button
 * down or released. RaycastNearObject picks the nearest hit with a given tag, and RateMoveValue
 * eases a value toward a target a fraction at a time.
 */
using UnityEngine;

public static class Common
{
	/// <summary>
	/// レイヤー番号
	/// </summary>
	public enum Layer
	{
		UI = 9,
	}

	/// <summary>
	/// タッチとマウスをまとめた入力
	/// </summary>
	public struct CustomTouch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	private static Vector2 m_MousePos = Vector2.zero;	// 前回のマウス位置

	/// <summary>
	/// 一本目のタッチ (無ければマウス) を返す. 何も触れていなければ false
	/// </summary>
	public static bool GetTouch(out CustomTouch touch)
	{
		touch = new CustomTouch();
		if (Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);
			touch.phase = t.phase;
			touch.deltaPosition = t.deltaPosition;
			return true;
		}
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			// On a press the delta stays zero and only the position is saved below, so the first
			// Moved delta is measured from the press point.
			touch.phase = TouchPhase.Began;
		}
		else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			touch.phase = Input.GetMouseButtonUp(0) ? TouchPhase.Ended : TouchPhase.Moved;
			touch.deltaPosition = pos - m_MousePos;
		}
		else
		{
			return false;
		}
		m_MousePos = pos;
		return true;
	}

	/// <summary>
	/// カメラからスクリーン座標へ飛ばしたレイに当たった、タグが一致する一番近いオブジェクト
	/// </summary>
	public static GameObject RaycastNearObject(Camera camera, Vector3 screenPos, float distance, string tag, int layerMask)
	{
		GameObject near = null;
		// The best distance starts at the ray length and is compared with <=, so a later hit at
		// the same distance replaces an earlier one; the result is null when no tagged collider is
		// hit.
		float nearDistance = distance;
		foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(screenPos), distance, layerMask))
		{
			if (hit.collider.tag == tag && hit.distance <= nearDistance)
			{
				near = hit.collider.gameObject;
				nearDistance = hit.distance;
			}
		}
		return near;
	}

	/// <summary>
	/// current を target へ rate の割合だけ近づける. 差が threshold 以下なら target
	/// </summary>
	public static float RateMoveValue(float current, float target, float rate, float threshold)
	{
		// Repeated calls with current 0, target 10, rate 0.5 and threshold 0.1 give 5, 7.5, 8.75
		// and so on; at 9.921875 the gap is under 0.1, so that call returns exactly 10.
		float value = current + (target - current) * rate;
		if (Mathf.Abs(target - value) <= threshold)
		{
			return target;
		}
		return value;
	}

	/// <summary>
	/// 使っていないアセットとメモリを解放する
	/// </summary>
	public static void GarbageCollection()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// 子も含めてレイヤーを設定する
	/// </summary>
	public static void SetLayer(GameObject obj, Layer layer)
	{
		obj.layer = (int)layer;
		foreach (Transform child in obj.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}
}
