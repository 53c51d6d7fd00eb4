/*
 * Runs the in-game pause menu. It clears and fills a ten-frame score sheet under PoseScore, and it
 * shows a retire confirmation dialog. When the player confirms, it tears down the current game and
 * returns to stage or game selection. Ball marks come from GameManager.GetScoreFrame (two entries
 * per frame), and running totals come from GameManager.GetSocre. Move or Scale shows the menu, and
 * it is hidden again only when the back or close tween finishes.
 */
using UnityEngine;

public class GUIMenu : TweenMover {

	public GameObject m_ZombieCollection;
	public GameObject m_BallCollection;
	/// <summary>
	/// Hidden on retire; shown again when the menu finishes closing while the game is in GAME_MAIN.
	/// </summary>
	public GameObject pin_display;
	public TweenMover retire_dialog;
	public GameObject FaceUI;

	// Use this for initialization
	void Start () {
		// Blanks every mark and total in frames 0 to 9 so the sheet starts empty before PoseScore
		// fills it.
		base.Start ();
		for (int i = 0;i < 10;i++) {
			Transform trFirst = null;
			Transform trSecond = null;
			Transform trThird = null;
			Transform trSum = null;


			trFirst = transform.FindChild( "PoseScore/Frame" + i + "/First" );
			trSecond = transform.FindChild( "PoseScore/Frame" + i + "/Second" );
			trThird = transform.FindChild( "PoseScore/Frame" + i + "/Third" );
			trSum = transform.FindChild ("PoseScore/Frame" + i + "/Sum");

			if( trFirst != null )
			{
				exSpriteFont Frame = trFirst.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
			if( trSecond != null )
			{
				exSpriteFont Frame = trSecond.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
			if( trThird != null )
			{
				exSpriteFont Frame = trThird.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
			if( trSum != null )
			{
				exSpriteFont Frame = trSum.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Buttons are polled only once TweenMover.IsMoveEnd() returns true.
		if(TweenMover.IsMoveEnd())
		{
			ButtonInfo();
		}
	}

	public override void Move()
	{
		// Activated before the tween begins and deactivated only in OnFinishBack or OnFinishClose,
		// so the menu stays shown for the whole animation.
		gameObject.SetActive(true);
		base.Move ();
	}
	
	public override void OnFinishMove()
	{
		base.OnFinishMove ();
	}

	public override void Back()
	{
		base.Back ();
	}

	public override void OnFinishBack()
	{
		base.OnFinishBack();
		// The pin display comes back only if the game is in GAME_MAIN when the tween ends; the
		// retire path hides it itself before calling Close.
		if( GameManager.GetState() == STATE.GAME_MAIN )
		{
			pin_display.SetActive(true);
		}
		gameObject.SetActive(false);
	}

	public override void Scale()
	{
		gameObject.SetActive(true);
		// Retire dialog labels are refreshed from GameStrings every time the menu scales in.
		TextInfo();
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
		base.OnFinishClose ();
		if( GameManager.GetState() == STATE.GAME_MAIN )
		{
			pin_display.SetActive(true);
		}
		gameObject.SetActive(false);
	}



	/// <summary>
	/// Fills the current frame's labels. Ball scores sit two per frame, so frame 3 reads entries 6
	/// and 7, and its Third label reads entry 8. First ball: a positive count is shown, then 10
	/// becomes W and 0 becomes G. Second ball: a pair adding to 10 with a non-zero second becomes
	/// M, and a second of 0 becomes P. For example, 7 and 3 give M, while 10 and 0 give P. A
	/// negative entry matches none of these and leaves the label unchanged.
	/// </summary>
	public void PoseScore(){
		Transform trFirst = null;
		Transform trSecond = null;
		Transform trThird = null;

		trFirst = transform.FindChild( "PoseScore/Frame" + GameManager.GetFrameCount() + "/First" );
		trSecond = transform.FindChild( "PoseScore/Frame" + GameManager.GetFrameCount() + "/Second" );
		trThird = transform.FindChild( "PoseScore/Frame" + GameManager.GetFrameCount() + "/Third" );
		
		if( trFirst != null )
		{
			exSpriteFont Frame0 = trFirst.GetComponent<exSpriteFont>();
			if(GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2] > 0)
			{
				Frame0.text = GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2] + "";
			}
			
			if(GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2] == 10)
			{
				Frame0.text = "W";
			}
			else if(GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2] == 0)
			{
				Frame0.text = "G";
			}
		}
		
		if( trSecond != null )
		{
			exSpriteFont Frame1 = trSecond.GetComponent<exSpriteFont>();
			if(GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2 + 1] > 0)
			{
				Frame1.text = GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2 + 1] + "";
			}
			
			if(GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2] + GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2 + 1] == 10 && GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2 + 1] != 0)
			{
				Frame1.text = "M";
			}
			else if(GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2 + 1] == 0)
			{
				Frame1.text = "P";
			}	



		}
		
		if( trThird != null )
		{
			exSpriteFont Frame2 = trThird.GetComponent<exSpriteFont>();
			// The third slot shows only a positive count, with no letter marks.
			if(GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2 + 2] > 0)
			{
				Frame2.text = GameManager.GetScoreFrame()[GameManager.GetFrameCount() * 2 + 2] + "";
			}
		}
	}
	
	/// <summary>
	/// Writes each frame's running total only when it is above 0 and the frame looks finished on
	/// screen. For example, a frame showing 7 and P with a total of 27 gets 27, while a frame with
	/// only its first ball shown stays blank.
	/// </summary>
	public void PoseScoreSum(){
		Transform trSum = null;
		Transform trFrame1 = null;
		Transform trFrame2 = null;

		exSpriteFont FrameFirst = null;
		exSpriteFont FrameSecond = null;
		

		for (int i = 0;i < 10;i++) {
			trSum = transform.FindChild( "PoseScore/Frame" + i + "/Sum" );
			trFrame1 = transform.FindChild( "PoseScore/Frame" + i + "/First" );
			trFrame2 = transform.FindChild( "PoseScore/Frame" + i + "/Second" );

			if( trFrame1 != null )
			{
				FrameFirst = trFrame1.GetComponent<exSpriteFont>();
			}		
			if( trFrame2 != null )
			{
				FrameSecond = trFrame2.GetComponent<exSpriteFont>();
			}

			if( FrameFirst == null || FrameSecond == null )
			{
				continue;
			}

			if( trSum != null )
			{
				exSpriteFont Sum = trSum.GetComponent<exSpriteFont>();
				if(GameManager.GetSocre()[i] > 0)
				{
					// && binds tighter than ||, so this reads: First and Second both non-empty, or
					// First is W.
					if(FrameFirst.text != "" && FrameSecond.text != "" || FrameFirst.text == "W")
					{
						Sum.text = GameManager.GetSocre()[i] + "";
					}
				}
			}
		}
	}

	/// <summary>
	/// Same clearing as Start, so a new game begins with an empty sheet.
	/// </summary>
	public void ScoreReset()
	{
		for (int i = 0;i < 10;i++) {
			Transform trFirst = null;
			Transform trSecond = null;
			Transform trThird = null;
			Transform trSum = null;
			
			trFirst = transform.FindChild( "PoseScore/Frame" + i + "/First" );
			trSecond = transform.FindChild( "PoseScore/Frame" + i + "/Second" );
			trThird = transform.FindChild( "PoseScore/Frame" + i + "/Third" );
			trSum = transform.FindChild ("PoseScore/Frame" + i + "/Sum");
			
			if( trFirst != null )
			{
				exSpriteFont Frame = trFirst.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
			if( trSecond != null )
			{
				exSpriteFont Frame = trSecond.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
			if( trThird != null )
			{
				exSpriteFont Frame = trThird.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
			if( trSum != null )
			{
				exSpriteFont Frame = trSum.GetComponent<exSpriteFont>();
				Frame.text = "";
			}
		}
	}

	/// <summary>
	/// RetireButton opens the dialog and moves to RETIREDIALG; Yes and No are acted on only while
	/// the state is RETIREDIALG.
	/// </summary>
	public void ButtonInfo()
	{
		//RetireDialog
		if(GUIManager.IsButtonPressed("RetireButton"))
		{
			retire_dialog.Scale();
			GameManager.Instance.onClickSound();
			GameManager.SetNextState(STATE.RETIREDIALG);
		}

		if( GameManager.GetState() == STATE.RETIREDIALG )
		{
			if(GUIManager.IsButtonPressed("Yes"))
			{
				// Both Yes branches end play the same way: they scale in the stage-select panel,
				// reset the ball, disable ball control, set the game state to INIT, turn off the
				// main camera, switch BGM to Menu and close this menu. The multiplayer branch goes
				// to STAGE_SELECT with StageStartFlag; the normal branch goes to GAME_SELECT with
				// RetireFlag.
				if(GUIMulutiSelect.m_multi_select_flag)
				{
					GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.SetActive(true);
					GUIManager.Instance.PanelScale( GUIManager.PANEL_KIND.STAGESELECT );
					GameManager.Instance.onClickSound();
					GameManager.SetNextState( STATE.STAGE_SELECT );
					GUIStageSelect.StageStartFlag = true;
					retire_dialog.Close();
					FaceUI.SetActive(false);
					pin_display.SetActive(false);

					GUIStageSelect.NextStateFlag = true;
					GameManager.Instance.BallCtrl.BallInit();
					GameManager.Instance.SetActiveBallCtrl(false);
					GameManager.SetNextGameState( GAME_STATE.INIT );
					GameManager.Instance.MainCamera.enabled = false;
					SoundMan.StopBGM(0);
					SoundMan.PlayBGM("Menu",2f,EL_Singleton<SoundMan>.Instance.g_VolumeBGM);
					Close();
				}
				//通常モード
				else
				{
					GameManager.Instance.onClickSound();
					GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.SetActive(true);
					GUIManager.Instance.PanelScale( GUIManager.PANEL_KIND.STAGESELECT );
					GameManager.SetNextState( STATE.GAME_SELECT );
					FaceUI.SetActive(false);
					retire_dialog.Close();
					GUIStageSelect.NextStateFlag = true;
					GUIStageSelect.RetireFlag = true;
					GameManager.Instance.BallCtrl.BallInit();
					GameManager.Instance.SetActiveBallCtrl(false);
					GameManager.SetNextGameState( GAME_STATE.INIT );
					pin_display.SetActive(false);
					GameManager.Instance.MainCamera.enabled = false;
					SoundMan.StopBGM(0);
					SoundMan.PlayBGM("Menu",2f,EL_Singleton<SoundMan>.Instance.g_VolumeBGM);
					Close();
				}
			}
			// No or Escape only closes the dialog and returns to PAUSE_MENU; the menu itself stays
			// open.
			if(GUIManager.IsButtonPressed("No") || GUIManager.IsKeyEscape())
			{
				retire_dialog.Close();
				GameManager.Instance.onCancelSound();
				GameManager.SetNextState(STATE.PAUSE_MENU);
			}
		}
	}

	/// <summary>
	/// The Yes and No labels are set only when those children exist.
	/// </summary>
	public void TextInfo()
	{
		Transform trRetireText = null;
		trRetireText = transform.FindChild("RetireDialog/Text");
		exSpriteFont retireText = trRetireText.GetComponent<exSpriteFont>();
		retireText.text = GameStrings.GetString("Retire");

		Transform trYesText = null;
		trYesText = transform.FindChild( "RetireDialog/Yes/YesText" );
		if( trYesText )
		{
			exSpriteFont ysText = trYesText.GetComponent<exSpriteFont>();
			ysText.text = GameStrings.GetString("YES");
		}
		Transform trNoText = null;
		trNoText = transform.FindChild( "RetireDialog/No/NoText" );
		if( trNoText )
		{
			exSpriteFont noText = trNoText.GetComponent<exSpriteFont>();
			noText.text = GameStrings.GetString("NO");
		}
	}
}
