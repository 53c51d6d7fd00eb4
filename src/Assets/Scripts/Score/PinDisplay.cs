/*
 * Shows or hides ten child pin markers to match PinManager's pin array, but only after SetRefresh
 * raises a flag.
 */
using UnityEngine;

public class PinDisplay : MonoBehaviour
{
	private Transform[] Pin;

	private static bool isRefresh = false;

	void Start ()
	{
		Pin = new Transform[10];
		for(int i = 0; i < 10; ++i)
		{
			Pin[i] = gameObject.transform.FindChild("Pin"+i);
		}		
		isRefresh = false;
	}
	
	void Update ()
	{
	    GetPinInfo();
	}

	/// <summary>
	/// PL1~10のピンの状態を取得.
	/// </summary>
	public void GetPinInfo()
	{
		Transform[] pinEnable = PinManager.GetPinEnable();

		// This return comes before the flag check, so a pending refresh waits until PinManager
		// returns an array.
		if(pinEnable == null){ return; }
		
		// The flag is static, so the first PinDisplay to reach this point after SetRefresh
		// consumes it.
		if(isRefresh == false){ return; }
		isRefresh= false;
		for(int i = 0; i < pinEnable.Length; ++i)
		{
			// A null entry hides the marker at the same index, so pinEnable needs ten or fewer
			// entries to fit Pin.
			if(pinEnable[i] != null)
			{
				Pin[i].gameObject.SetActive(true);
			}
			else
			{
				Pin[i].gameObject.SetActive(false);
			}
		}

	}
	/// <summary>
	/// ピンを復帰.スコアのリセットのタイミングで呼ばれる
	/// </summary>
	public static void SetRefresh()
	{
		isRefresh = true;
	}


}
