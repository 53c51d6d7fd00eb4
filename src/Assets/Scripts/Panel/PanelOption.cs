using UnityEngine;

public class PanelOption : PanelBase
{
	public bool isDeactiveStart = false;


	// Use this for initialization
	void Start()
	{
		this.gameObject.SetActive( !this.isDeactiveStart );
	}
	
	// Update is called once per frame
	void Update()
	{

	}
}
