/*
 * Places this object once at Start on a screen edge, corner or centre, plus a pixel offset.
 * RelativeTo holds the chosen horizontal and vertical anchor.
 */
using UnityEngine;

public class ScreenPlacement : MonoBehaviour {
	public enum SCREEN_WIDTH{
		NONE,
		SCREEN_LEFT,
		SCREEN_RIGHT,
		SCREEN_CENTER
	};
	
	public enum SCREEN_HIGHT 
	{
		NONE,
		SCREEN_TOP, 
		SCREEN_BOTTOM,
		SCREEN_CENTER
	};

    [System.Serializable]
    public class RelativeTo{
		protected EZScreenPlacement script = null;
		public SCREEN_WIDTH 		wideth = SCREEN_WIDTH.SCREEN_LEFT;
		public SCREEN_HIGHT 		height = SCREEN_HIGHT.SCREEN_TOP;
		//
		public RelativeTo(EZScreenPlacement sp,RelativeTo rt){
			script = sp;
			Copy(rt);
		}
		public RelativeTo(EZScreenPlacement sp){
			script = sp;
		}
		//
		public EZScreenPlacement Script
		{
			set{ script = value; }
			get{ return script;}
		}
		//
		public bool Equals(RelativeTo rt)
		{
			if( rt == null ){ return false; }
			if( wideth != rt.wideth ){ return false; }
			if( height != rt.height ){ return false; }
			return true;
		}
		
		public void Copy( RelativeTo rt )
		{
			if( rt == null ){ return ; }
			wideth = rt.wideth;
			height = rt.height;
		}
	}
	
	public RelativeTo relativeTo;
	
	public Vector3 screenPos = Vector3.zero;
	
	private Vector3 relativePos = Vector3.zero;
	// Use this for initialization
	void Start () {
		// NONE matches no case and leaves that axis at 0, the same as centre.
		switch(relativeTo.wideth){
			case SCREEN_WIDTH.SCREEN_CENTER:relativePos.x = 0;							break;
			case SCREEN_WIDTH.SCREEN_LEFT:	relativePos.x = -Screen.width/2f;	break;
			case SCREEN_WIDTH.SCREEN_RIGHT:	relativePos.x = Screen.width/2f;	break;
		}
		
		switch(relativeTo.height){
			case SCREEN_HIGHT.SCREEN_CENTER:relativePos.y = 0;						break;
			case SCREEN_HIGHT.SCREEN_TOP:	relativePos.y = Screen.height/2f;	break;
			case SCREEN_HIGHT.SCREEN_BOTTOM:relativePos.y = -Screen.height/2f;	break;
		}
		
		// Example: on a 1280x720 screen with LEFT and TOP and screenPos (50,-30,0), relativePos is
		// (-640,360) and the local position becomes (-590,330,0). This lines up with the screen
		// only if the parent's origin is the screen centre and one unit is one pixel.
		this.transform.localPosition = new Vector3(
			relativePos.x + screenPos.x,
			relativePos.y + screenPos.y,
			screenPos.z
		);
		
	}

	// Update is called once per frame
	void Update () {
	}
}
