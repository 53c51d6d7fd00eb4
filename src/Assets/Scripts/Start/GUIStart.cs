/*
 * Drives the start menu panel. When shown, it loads the title background and picks which buttons
 * appear based on the language. When its tween finishes, it hides and resets the multiplayer
 * select and result panels and destroys the title object. While no tween is running, Update steps
 * through two states: it shows the own-invite dialog and adds balls, then closes the dialog on a
 * button press or escape and returns to START. Going back releases the textures and deactivates
 * the panel.
 */
using UnityEngine;

//-----------------------------------
//  Startメニュー
//-----------------------------------
public class GUIStart : TweenMover
{
	public TweenMover	ResultPanel;
	public TweenMover    StageSelectPanel;
	public GameObject    pin_display;
	public TweenMover    invite_own_dialog;
	
	public bool          pin_display_Flag;
	public GameObject    Title;
	public GameObject    Ranking;
	public GameObject    Friend;
	public GameObject    KtB;
	public GameObject    HelpBtn;

	private void Start()
	{
		pin_display_Flag = true;
	}
	
	// Update is called once per frame
	private void Update()
	{
		// The state flow only advances while no tween is moving, so dialog handling waits for
		// panel animations to finish.
		if(TweenMover.IsMoveEnd())
		{
			// 現在ステートで分岐
			STATE state = GameManager.GetState();
			switch( state ){
			
			case STATE.INVITE_OWN_BONUS: //自分のURLからの新規プレイヤーに対して招待ダイアログ表示
				Debug.LogError(" Invite_Own_Bonus ");
                invite_own_dialog.Scale();  //自分の招待コードが入力されました
                Data.AddBallCount(3,10);
				
				// Switching state at once means the dialog opens and the reward is added on a
				// single frame, not every frame.
				GameManager.SetNextState(STATE.INVITE_OWN_BONUS_FINISH);
				break;

			case STATE.INVITE_OWN_BONUS_FINISH:
                if(GUIManager.IsButtonPressed("OwnInviteClose") || GUIManager.IsKeyEscape()){
					Debug.LogError(" Invite_Own_Bonus_Finish ");
					
					invite_own_dialog.Close();					
			        GameManager.SetNextState(STATE.START);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// 移動を開始します.
	/// </summary>
	public override void Move()
	{
        GUIManager.Instance.LoadTitleBgTexture();

        gameObject.SetActive(true);
	    
        // Language index 0 or 1 moves the help button, and any other index hides Friend instead.
        // KtB stays only for index 0 or 2. So index 0 keeps both, index 1 loses KtB and index 2
        // loses Friend.
        if (Property.LanguageIndex == 0 || Property.LanguageIndex == 1)
        {
            HelpBtn.transform.localPosition = new Vector3(-65, -310, -1);
        }
        else
        {
            Friend.SetActive(false);
        }

        if (Property.LanguageIndex != 0 && Property.LanguageIndex != 2)
        {
            KtB.SetActive(false);
        }
		
		base.Move();
	}
	
	/// <summary>
	/// 移動が完了したときに呼ばれます.
	/// </summary>
	public override void OnFinishMove()
	{
	    // reset result panel
		if(GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTIRESULT].TargetObj != null)
		{
			GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTIRESULT].TargetObj.gameObject.SetActive(false);
			GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTIRESULT].TargetObj.transform.localScale = new Vector3(1, 1, 1);
		}

        
		GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTISELECT].TargetObj.gameObject.SetActive(false);
		GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTISELECT].TargetObj.transform.localPosition = new Vector3(0, 0, -20);

		GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTIRESULT].TargetObj.gameObject.SetActive(false);
		GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTIRESULT].TargetObj.transform.localScale = new Vector3(0, 0, 1);
		
		// Player objects left on the result panel are destroyed if it carries a GUIMultiResult
		// component.
		GUIMultiResult multiResult = GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTIRESULT].TargetObj.GetComponent<GUIMultiResult>();
		if(multiResult != null){
			multiResult.DestroyPlayerObjects();
		}
		
		// Nulling after destroying makes a later finish skip this step.
		if(Title!=null){
			Destroy(Title);
			Title=null;
		}
		
		base.OnFinishMove();
	}
	
	/// <summary>
	/// 戻りが完了したときに呼び出されます.
	/// </summary>
	public override void OnFinishBack()
	{
		// Releases the logo and the title background loaded in Move. The object is deactivated
		// only after the base handler runs.
		GUIManager.Instance.ReleaseLogoTexture();
		GUIManager.Instance.ReleaseTitleBgTexture();
		base.OnFinishBack();
		gameObject.SetActive(false);
	}
}
