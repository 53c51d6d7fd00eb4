/*
 * Invite dialog shown by Scale and hidden once the close tween finishes; at Start it fills its two
 * labels. TitleLoad and TitleRelease load or unload one ball texture for m_ballMat.
 */
using UnityEngine;

public class GUIInviteDialog : TweenMover {
	public exSpriteFont text;
	public exSpriteFont textNum;
	private Texture2D	m_ballTex;
	public Material 	m_ballMat;
	
	// Use this for initialization
	void Start () {
		
		TextInfo();
	}
	// Update is called once per frame
	void Update () {
	}
	public override void Scale()
	{
		this.gameObject.SetActive(true);
		base.Scale();
	}
	
	public override void OnFinishScale()
	{
		base.OnFinishScale();
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	public override void OnFinishClose()
	{
		this.gameObject.SetActive(false);
		base.OnFinishClose();
	}
	
	public override void OnFinishBack()
	{
		base.OnFinishBack();
	}
	
	public void TextInfo()
	{
		text.text = GameStrings.GetString("InviteText");
		
		BallParam param = ParamManager.GetBallParamId(3);
		
		// Ball 3's name in the current language with line breaks turned into spaces, so "A\r\nB"
		// becomes "A B", then the "asta" string and 10.
		textNum.text = param.viewName[Property.LanguageIndex].Replace("\r\n"," ").Replace("\r"," ").Replace("\n"," ") + GameStrings.GetString("asta") + "10";
	}

	void	TitleLoad()
	{
		
		if (m_ballTex == null)
		{
			m_ballTex = (Texture2D)Resources.Load( "UI/BallCollection", typeof(Texture2D) ) ;
			if (m_ballTex != null) {
				m_ballMat.mainTexture = m_ballTex;
			} 
		}
	}
	
	void	TitleRelease()
	{
		if (m_ballTex != null) {
			Resources.UnloadAsset(m_ballTex);
			m_ballTex = null;
		}
		m_ballMat.mainTexture = null;
	}
}
