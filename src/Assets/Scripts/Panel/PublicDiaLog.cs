/*
 * Dialog panel on TweenMover. Scale activates the object before opening. Once the tween ends,
 * "DialogButton" or escape closes the dialog, restoring GameManager's previous state; the object
 * is deactivated after the close tween.
 */
using UnityEngine;

/// <summary>
/// パネル[動き付き]
/// </summary>
public class PublicDiaLog : TweenMover
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if( TweenMover.IsMoveEnd() )
		{
			if( GUIManager.IsButtonPressed( "DialogButton" ) ||
                GUIManager.IsKeyEscape() )
			{
				Close();
			}
		}

	}

	public override void Scale()
	{
		this.gameObject.SetActive( true );
		base.Scale();
	}

	public override void OnFinishScale()
	{
		base.OnFinishScale();
	}


	public override void Close()
	{
		GameManager.SetNextState( GameManager.GetStateOld() );
		base.Close();
	}

	public override void OnFinishClose()
	{
		base.OnFinishClose();
		this.gameObject.SetActive( false );
	}
}
