using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パネル[移動・拡大] : base of every screen and dialog.
/// Move/Back/Next slide the panel (localPosition), Scale/Close pop it (localScale), over the frames,
/// then call OnFinishMove/OnFinishBack/OnFinishScale/OnFinishClose.
/// </summary>
public class TweenMover : MonoBehaviour
{
	/// <summary>true: the panel stays active when the scene starts (GUIManager hides the others).</summary>
	public bool    m_screenstartFlag = false;
	/// <summary>localPosition of the panel when in (Move).</summary>
	public Vector3 m_InPosition = Vector3.zero;
	/// <summary>localPosition of the panel when out (Back); Next goes as far to the other side.</summary>
	public Vector3 m_OutPosition = Vector3.zero;
	/// <summary>Seconds that Move(), Back(), Scale() and Close() take.</summary>
	public float   m_TweenTime = 0.3f;

	private static List<TweenMover> m_MovingList = null;
	private int m_TweenNo = 0;

	/// <summary>
	/// Nothing to set up: each tween is a coroutine started by Move/Back/Next/Scale/Close.
	/// </summary>
	protected void Start()
	{
	}

	/// <summary>The panels that are moving.</summary>
	static List<TweenMover> MovingList
	{
		get
		{
			if (m_MovingList == null)
			{
				m_MovingList = new List<TweenMover>();
			}
			return m_MovingList;
		}
	}

	/// <summary>
	/// true while no panel is moving (a panel hidden or destroyed mid-move no longer counts).
	/// </summary>
	public static bool IsMoveEnd()
	{
		// A panel hidden or destroyed mid-tween stops its coroutine and never calls its finish.
		// Removing it here keeps it from blocking forever.
		MovingList.RemoveAll(m => m == null || !m.gameObject.activeInHierarchy);
		return m_MovingList.Count == 0;
	}

	public virtual void Move() { Move(m_TweenTime); }
	public virtual void Back() { Back(m_TweenTime); }

	/// <summary>Slides from where the panel is to the in position.</summary>
	public void Move(float time) { Begin(transform.localPosition, m_InPosition, time, false, OnFinishMove); }
	/// <summary>Slides from where the panel is to the out position.</summary>
	public void Back(float time) { Begin(transform.localPosition, m_OutPosition, time, false, OnFinishBack); }
	/// <summary>Slides from where the panel is out to the other side (the next page's side).</summary>
	public void Next(float time) { Begin(transform.localPosition, m_InPosition * 2f - m_OutPosition, time, false, OnFinishBack); }

	/// <summary>Pops the panel in from nothing to full size.</summary>
	public virtual void Scale() { Begin(Vector3.forward, Vector3.one, m_TweenTime, true, OnFinishScale); }
	/// <summary>Shrinks the panel to nothing (scale 0,0,1).</summary>
	public virtual void Close() { Begin(transform.localScale, Vector3.forward, m_TweenTime, true, OnFinishClose); }

	/// <summary>The end of a tween: the panel no longer counts as moving.</summary>
	public virtual void OnFinishMove() { MovingList.Remove(this); }
	public virtual void OnFinishBack() { MovingList.Remove(this); }
	public virtual void OnFinishScale() { MovingList.Remove(this); }
	public virtual void OnFinishClose() { MovingList.Remove(this); }

	void Begin(Vector3 from, Vector3 to, float time, bool scale, System.Action finish)
	{
		// Bumping the number makes an older coroutine of this panel stop at its next check without
		// calling its finish. The list holds each panel only once.
		m_TweenNo++;
		if (!MovingList.Contains(this))
		{
			MovingList.Add(this);
		}
		StartCoroutine(Tween(m_TweenNo, from, to, time, scale, finish));
	}

	/// <summary>One tween; a newer tween of the same panel ends it without a callback.</summary>
	IEnumerator Tween(int no, Vector3 from, Vector3 to, float time, bool scale, System.Action finish)
	{
		// If time is 0 or less, the loop is skipped. The panel jumps to the end value and finish
		// runs in the same frame.
		for (float t = 0.0f; t < time; t += Time.deltaTime)
		{
			Set(scale, Vector3.Lerp(from, to, t / time));
			yield return null;
			// The check comes after the yield, so a newer tween started during this frame takes
			// over from the next frame.
			if (no != m_TweenNo)
			{
				yield break;
			}
		}
		Set(scale, to);
		finish();
	}

	void Set(bool scale, Vector3 value)
	{
		if (scale)
		{
			transform.localScale = value;
		}
		else
		{
			transform.localPosition = value;
		}
	}
}
