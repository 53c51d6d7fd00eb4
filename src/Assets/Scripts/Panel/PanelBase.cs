using UnityEngine;

/// <summary>
/// パネル[ベース]
/// </summary>
public class PanelBase : TweenMover
{
    // Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
