/*
 * Lets the player pick the multiplayer player count. Each of four slots toggles between a PlayerOn
 * child and a PlayerOffN button, and the chosen count is kept in the static m_select_player_num,
 * which the result screen reads. Static flags let other screens ask for a reset
 * (m_multi_start_flag) or check multiplayer mode (m_multi_select_flag). Buttons are polled only
 * after TweenMover.IsMoveEnd() returns true.
 */
using UnityEngine;

public class GUIMulutiSelect : TweenMover {

	public exSpriteFont MultiNextButton;

	private int m_player_max;
	public static int m_select_player_num;
	public static bool m_multi_start_flag;
	public static bool m_multi_select_flag;

	// Use this for initialization
	void Start () {
		m_player_max = 4;

		ScreenReset();
		TextInfo();
	}
	
	// Update is called once per frame
	void Update () {

		// Set from outside and consumed once: the slots are reset, then the flag is cleared.
		if(m_multi_start_flag)
		{
			ScreenReset();
			m_multi_start_flag = false;
		}

		if(TweenMover.IsMoveEnd())
		{
			ButtonInfo();
		}
	}

	/// <summary>
	/// Turns on slots 0 through playernum; pressing PlayerOff2 enables slots 0, 1 and 2.
	/// </summary>
	public void PlayerButtonInfo(int playernum)
	{
		Transform trButtonOn = null;
		Transform trButtonOff = null;

		for(int i = 0;i < playernum + 1;i++)
		{
			trButtonOn = transform.FindChild( "Player" + i + "/PlayerOn" );
			trButtonOff = transform.FindChild( "Player" + i + "/PlayerOff" + i);
		
			if( trButtonOn != null )
			{
				trButtonOn.gameObject.SetActive(true);
			}
			if( trButtonOff != null )
			{
				trButtonOff.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Turns off slots playernum through 3; closing slot 2 disables slots 2 and 3.
	/// </summary>
	public void CloseButtonInfo(int playernum)
	{
		Transform trButtonOn = null;
		Transform trButtonOff = null;

		for(int i = playernum;i < m_player_max;i++)
		{
			trButtonOn = transform.FindChild( "Player" + i + "/PlayerOn" );
			trButtonOff = transform.FindChild( "Player" + i + "/PlayerOff" + i);
		
			if( trButtonOn != null )
			{
				trButtonOn.gameObject.SetActive(false);
			}
			if( trButtonOff != null )
			{
				trButtonOff.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// First shows slots 0 and 1 as on with every Off button shown, then switches on slots 1 up to
	/// m_select_player_num - 1; a count of 3 turns on slots 1 and 2. Slot 0's Off button is never
	/// hidden here.
	/// </summary>
	public void ScreenReset()
	{
		Transform trButtonOn = null;
		Transform trButtonOff = null;

		for(int i = 0;i < m_player_max;i++)
		{
			trButtonOn = transform.FindChild( "Player" + i + "/PlayerOn" );
			trButtonOff = transform.FindChild( "Player" + i + "/PlayerOff" + i);

			if( trButtonOn != null )
			{
				trButtonOn.gameObject.SetActive(false);
				if(i == 0 || i == 1)
				{
					trButtonOn.gameObject.SetActive(true);
				}
			}
			if( trButtonOff != null )
			{
				trButtonOff.gameObject.SetActive(true);
			}
		}

		for(int i = m_select_player_num - 1;i > 0;i--)
		{
			trButtonOn = transform.FindChild( "Player" + i + "/PlayerOn" );
			trButtonOff = transform.FindChild( "Player" + i + "/PlayerOff" + i);
			
			if( trButtonOn != null )
			{
				trButtonOn.gameObject.SetActive(true);
			}
			if( trButtonOff != null )
			{
				trButtonOff.gameObject.SetActive(false);
			}
		}
	}

	public void TextInfo()
	{
		Transform trText = null;

		for( int i = 0;i < m_player_max;i++ )
		{
			trText = transform.FindChild( "Player" + i + "/PlayerOn/PlayerText" );
		
			if( trText != null )
			{
				exSpriteFont text = trText.GetComponent<exSpriteFont>();
				text.text = GameStrings.GetString("PLAYER") + " " + (i + 1);
			}
			
		}

		for( int i = 0;i < m_player_max;i++ )
		{
			trText = transform.FindChild( "Player" + i + "/PlayerOff" + i + "/PlayerText" );
			
			if( trText != null )
			{
				exSpriteFont text = trText.GetComponent<exSpriteFont>();
				text.text = GameStrings.GetString("PLAYER") + (i + 1);
			}
			
		}

		MultiNextButton.text = GameStrings.GetString("STAGE_SELECT");
	}
	

	public void ButtonInfo()
	{
		//おされたら
		for( int i = 0;i < m_player_max;i++ )
		{
			// Pressing slot i's Off button sets the count to i + 1, and its Close button sets it
			// to i, so closing slot 2 leaves 2 players.
			if(GUIManager.IsButtonPressed("PlayerOff" + i))
			{
				m_select_player_num = i + 1;
				GameManager.Instance.onClickSound();
				PlayerButtonInfo(i);
			}
		}

		//やめるとき
		for( int i = 0;i < m_player_max;i++ )
		{
			if(GUIManager.IsButtonPressed("PlayerClose" + i))
			{
				m_select_player_num = i;
				GameManager.Instance.onCancelSound();
				CloseButtonInfo(i);
			}
		}

	}

	public override void Move()
	{
		gameObject.SetActive(true);
		ScreenReset();
		base.Move ();
	}
	
	public override void OnFinishMove()
	{
		// The stage-select panel is hidden only once this panel has fully moved in.
		GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.SetActive(false);
		base.OnFinishMove ();
	}

	public override void Back()
	{
		// The previous state is restored before the back tween starts.
		GameManager.SetNextState( GameManager.GetStateOld() );
		base.Back ();
	}
	
	public override void OnFinishBack()
	{
		base.OnFinishBack();
		gameObject.SetActive(false);
	}

}
