/*
 * Runs a ranking dialog that scales in and closes on the cancel button or Escape once its tween
 * has ended. Closing restores the previous game state and sets m_closefinishdialog when the close
 * tween finishes.
 */
using UnityEngine;

public class GUIRankingDialog : TweenMover {
	/// <summary>
	/// True only from the end of the close tween until the next Scale call.
	/// </summary>
	public bool m_closefinishdialog;

	void Start () {
	}
	
	void Update () {
		if ( IsMoveEnd()){
			ButtonInfo();
		}
	}

	public override void Scale(){
		m_closefinishdialog = false;
		gameObject.SetActive(true);
		base.Scale();
	}
	
	public override void OnFinishScale(){
		base.OnFinishScale();
	}

	public override void Close(){
		GameManager.SetNextState( GameManager.GetStateOld() );
		base.Close();
	}
	
	public override void OnFinishClose(){
		m_closefinishdialog = true;
		base.OnFinishClose();
		gameObject.SetActive(false);
	}
	
	public void ButtonInfo(){
		if ( GUIManager.IsButtonPressed("CancelButton") || GUIManager.IsKeyEscape() ) {
			Close();
			GameManager.Instance.onCancelSound();
		}
	}
}
