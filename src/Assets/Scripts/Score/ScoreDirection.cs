/*
 * Finds four child effect objects by name, hides them on Start, and later shows one and plays its
 * animation when the matching method is called. The show methods index ShowObjects, so Start must
 * run before any of them.
 */
using UnityEngine;

/// <summary>
/// class ScoreDirection.
/// </summary>
public class ScoreDirection : MonoBehaviour {

	/// <summary>
	/// MAX is not a kind; it sets the size of ShowObjects, so any new kind must go before it.
	/// </summary>
	private enum SHOW_KIND
	{
		STRIKE,
		SPARE,
		DOUBLE,
		TURKEY,
		MAX
	};

	private Transform[] ShowObjects;

	// Use this for initialization
	void Start ()
	{
		ShowObjects = new Transform[(int)SHOW_KIND.MAX];
		ShowObjects[(int)SHOW_KIND.STRIKE] = transform.FindChild("Strike");
		ShowObjects[(int)SHOW_KIND.SPARE] = transform.FindChild("Spare");
		ShowObjects[(int)SHOW_KIND.DOUBLE] = transform.FindChild("Double");
		ShowObjects[(int)SHOW_KIND.TURKEY] = transform.FindChild("Turkey");

		// 最初は消しておく
		for(int i = 0; i < ShowObjects.Length; ++i)
		{
			// This loop has no null check, so every child found above must exist when Start runs.
			ObjectUtil.SetActive(ShowObjects[i].gameObject,false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// ストライクの表示.
	/// </summary>
	public void StrikeDirection()
	{
		// A child that was not found leaves its slot null, and the call then does nothing.
		if (ShowObjects[(int)SHOW_KIND.STRIKE] != null)
		{
			ObjectUtil.SetActive(ShowObjects[(int)SHOW_KIND.STRIKE].gameObject,true);
			ShowObjects[(int)SHOW_KIND.STRIKE].animation.Play ("Strike");
		}
	}
	
	/// <summary>
	/// スペアの表示.
	/// </summary>
	public void SpareDirection()
	{
		if (ShowObjects[(int)SHOW_KIND.SPARE] != null)
		{
			ObjectUtil.SetActive(ShowObjects[(int)SHOW_KIND.SPARE].gameObject,true);
			// Every kind plays the clip named "Strike", each on its own object's animation.
			ShowObjects[(int)SHOW_KIND.SPARE].animation.Play ("Strike");
		}
	}
	
	/// <summary>
	/// ダブルの表示.
	/// </summary>
	public void DoubleDirection()
	{
		if (ShowObjects[(int)SHOW_KIND.DOUBLE] != null)
		{
			ObjectUtil.SetActive(ShowObjects[(int)SHOW_KIND.DOUBLE].gameObject,true);
			ShowObjects[(int)SHOW_KIND.DOUBLE].animation.Play ("Strike");
		}
	}
	
	/// <summary>
	/// ターキーの表示.
	/// </summary>
	public void TurkeyDirection()
	{
		if (ShowObjects[(int)SHOW_KIND.TURKEY] != null)
		{
			ObjectUtil.SetActive(ShowObjects[(int)SHOW_KIND.TURKEY].gameObject,true);
			ShowObjects[(int)SHOW_KIND.TURKEY].animation.Play ("Strike");
		}
	}
}
