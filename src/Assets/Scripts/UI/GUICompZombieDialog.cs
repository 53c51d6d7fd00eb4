/*
 * Runs the zombie-complete dialog. After the static tween check passes in ZOMBIECOMPLETE, its
 * button or Escape moves the game to RESULT and closes ZombieCompDialog.
 */
using UnityEngine;

public class GUICompZombieDialog : TweenMover {
	
	public TweenMover ZombieCompDialog;
	public bool m_zombie_closefinish;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(TweenMover.IsMoveEnd()){
			if(GameManager.GetState() == STATE.ZOMBIECOMPLETE){
				if (GUIManager.IsButtonPressed ("ZombieCompDialogButton") ||
				    GUIManager.IsKeyEscape())
				{
					GameManager.SetNextState (STATE.RESULT);
					ZombieCompDialog.Close ();
				}
			}
		}
	}
	
	public override void Scale() 
	{
		m_zombie_closefinish = false;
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
		m_zombie_closefinish = true;
		base.OnFinishClose ();
		gameObject.SetActive( false );
	}
}
