using UnityEngine;

/// <summary>
/// class ScpreDirectionSE.
/// </summary>
public class ScpreDirectionSE : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	public void DesableObject()
	{
		ObjectUtil.SetActive(gameObject,false);
	}
	public void ScoreDirectionSE()
	{
		if (transform.name == "Spare")
		{
			SoundMan.PlaySE( SE_KIND.VOX_SPARE, 0.0f, 1.0f, false );
		}
		else if (transform.name == "Strike")
		{
			SoundMan.PlaySE( SE_KIND.VOX_STRIKE, 0.0f, 1.0f, false );
		}
	}
    
	/// <summary>
	/// ターキーのエフェクトによる歓声.
	/// </summary>
	public void TurekeySE()
	{
		if (transform.name == "Turkey")
		{
			SoundMan.PlaySE( SE_KIND.CHEERING, 0.0f, 1.0f, false );
		}
	}
	
	/// <summary>
	/// ターキーのボイス再生.
	/// </summary>
	public void TurekeyVoxSE()
	{
		if (transform.name == "Turkey")
		{
			SoundMan.PlaySE( SE_KIND.VOX_TURKEY, 0.0f, 1.0f, false );
		}
	}
	
	/// <summary>
	/// ダブルのエフェクトによる歓声.
	/// </summary>
	public void DoubleSE()
	{
		if (transform.name == "Turkey" || transform.name == "Double")
		{
			SoundMan.PlaySE( SE_KIND.TURKEY, 0.0f, 0.9f, false );
		}
	}
	
	/// <summary>
	/// ダブルのボイス再生.
	/// </summary>
	public void DoubleVoxSE()
	{
		if(transform.name == "Double")
		{
			SoundMan.PlaySE( SE_KIND.VOX_DOUBLE, 0.0f, 1.0f, false );
		}
	}
}
