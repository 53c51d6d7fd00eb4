using UnityEngine;

public class ResolutionSupport : MonoBehaviour
{

	private float correction_width;
	private float correction_height;
	private Vector3 scaleinfo;

	// Use this for initialization
	void Start()
	{
		//比率を求める
		correction_width = Screen.width/480.0f;
		// Scales against a 480x800 reference, once at Start. Example: 1080x1920 gives 2.25 by 2.4,
		// so other aspect ratios stretch unevenly.
		correction_height = Screen.height/800.0f;
		//最初に拡大率を取得しておく
		scaleinfo = this.transform.localScale;
		this.transform.localScale = new Vector3( scaleinfo.x * correction_width, scaleinfo.y * correction_height, scaleinfo.z);
		
	}
	
	// Update is called once per frame
	void Update()
	{

	}
}
