/*
 * Runs the friend invite panel. It shows localized invite texts and lets the player start an
 * invite or enter an invite id through Native calls. When GameManager is in INVITE_BONUS,
 * ButtonInfo opens the bonus dialog, grants balls and advances to INVITE_BONUS_FINISH; there,
 * Close or Escape returns to FRIEND.
 */
using UnityEngine;

public class GUIFriend : TweenMover {
	
	private Texture2D m_ballTex;
    public Material m_ballMat;
	
	public exSpriteFont m_descripution;
	public exSpriteFont m_inviteNum;
	public exSpriteFont m_invite;
	public exSpriteFont m_id;
	
	public TweenMover invite_dialog;
	public GameObject idButton;
	// Use this for initialization
	void Start () 
	{
		base.Start ();
		TextInfo();
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if(TweenMover.IsMoveEnd()){
			ButtonInfo();
		}
	}
	
	public void TextInfo()
	{
		m_descripution.text = GameStrings.GetString("FriendShareTitle");
		m_invite.text = GameStrings.GetString("FriendInvite");
		m_id.text = GameStrings.GetString("FriendID");
	}
	
	public void ButtonInfo(){
		STATE nowstate = GameManager.GetState();
		
		//投げようのボールを貰えるのを認証したダイアログ
		if( nowstate == STATE.INVITE_BONUS ){
			// Adds 10 balls to ball index 3, then sets the next state to INVITE_BONUS_FINISH, so
			// the grant is not repeated once that state is in effect.
			invite_dialog.Scale();
			Data.AddBallCount (3, 10);
			GameManager.SetNextState(STATE.INVITE_BONUS_FINISH);
			return;
		}
		
		//認証ダイアログのクローズ
		if( nowstate == STATE.INVITE_BONUS_FINISH ){
			if( GUIManager.IsButtonPressed( "InviteClose" ) ||
				GUIManager.IsKeyEscape() ){
				invite_dialog.Close();
				GameManager.SetNextState(STATE.FRIEND);
			}
			// Returns even without a press, so the invite and id buttons are ignored while the
			// bonus dialog is up.
			return;
		}

		//招待(アプリ内メール画面に飛ぶ)
        if (GUIManager.IsButtonPressed("InviteButton"))
        {
			if (!Property.release) {
				Debug.Log("InviteButton");
			}
			// An invite is requested only while GetLastInviteOwnCount is above zero. The click
			// sound plays either way.
			if (ItemShop.GetLastInviteOwnCount () > 0) {
            	Native.RequestInviteCreate();
			}
            GameManager.Instance.onClickSound();
        }
		
		//認証テキスト入力画面
		if (GUIManager.IsButtonPressed("IDButton"))
        {
			if (!Property.release) {
				Debug.Log("IDButton");
			}
			if(!Data.GetAlreadyInvitedFlag()){
	            Native.ShowInviteInput();
			}
            GameManager.Instance.onClickSound();
        }
	}
	
	public override void Move() 
	{
		gameObject.SetActive( true );
		
		//招待確認が済んでいるなら認証アイコンは出さない
		if(Data.GetAlreadyInvitedFlag()){
			// Once the player has been invited, the id button is hidden. ButtonInfo also skips
			// ShowInviteInput in that case.
			idButton.SetActive(false);
		}

		
		TitleLoad();//タイトル画像読み込み
		m_inviteNum.text = string.Format(GameStrings.GetString("FriendShareExplain"), ItemShop.GetLastInviteOwnCount());

		base.Move();
	}
	
	public override void OnFinishBack()
	{
		base.OnFinishBack();
        gameObject.SetActive(false);
        TitleRelease();
	}
	
	// ボールタイトル読み込み
	private void TitleLoad()
	{
		if(m_ballTex == null){
			m_ballTex =(Texture2D)Resources.Load("UI/BallCollection",typeof(Texture2D));
			if(m_ballTex != null){
				m_ballMat.mainTexture = m_ballTex;
			}
		}
	}
	
	// ボールタイトル開放
	private void TitleRelease(){
		if(m_ballTex != null){
			Resources.UnloadAsset( m_ballTex );
			m_ballTex = null;
		}
		m_ballMat.mainTexture = null;
	}
}
