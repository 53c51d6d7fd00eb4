/*
 * Runs the stage-complete dialog. After the static tween check passes in STAGECOMPLETE, its button
 * or Escape moves the game to RESULT and closes StageCompDialog.
 */
using UnityEngine;

public class GUICompStageDialog : TweenMover {
	
	public TweenMover StageCompDialog;
	public bool m_stage_closefinish;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if(TweenMover.IsMoveEnd()){
			if(GameManager.GetState() == STATE.STAGECOMPLETE){
				if( GUIManager.IsButtonPressed ( "StageCompDialogButton" ) ||
				    GUIManager.IsKeyEscape() ) {
					GameManager.SetNextState(STATE.RESULT);
					StageCompDialog.Close();
				}
			}
		}
	}
		
	public override void Scale() 
	{
		m_stage_closefinish = false;
		gameObject.SetActive( true );	
		base.Scale();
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
		// The flag stays false from Scale until this point and is set just before the object is
		// deactivated.
		m_stage_closefinish = true;
		base.OnFinishClose ();
		gameObject.SetActive( false );
	}
}
