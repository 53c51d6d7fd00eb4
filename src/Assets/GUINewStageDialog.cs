/*
 * A dialog that scales in and, once tweens end, closes on DialogButton or Escape. When the close
 * tween finishes, it sets m_closefinishflag, restores the previous game state and hides itself;
 * Scale clears the flag.
 */
using UnityEngine;

public class GUINewStageDialog : TweenMover {

	public bool m_closefinishflag;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(TweenMover.IsMoveEnd())
		{
			if(GUIManager.IsButtonPressed("DialogButton") || GUIManager.IsKeyEscape() )
			{
				Close();
			}
		}
	}

	public override void Scale()
	{
		m_closefinishflag = false;
		gameObject.SetActive(true);
		base.Scale ();
	}

	public override void OnFinishScale()
	{
		base.OnFinishScale ();
	}

	public override void Close()
	{
		base.Close ();
	}
	
	public override void OnFinishClose()
	{
		m_closefinishflag = true;
		GameManager.SetNextState( GameManager.GetStateOld() );
		base.OnFinishClose ();
		gameObject.SetActive(false);
	}
}
