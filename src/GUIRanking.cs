/*
 * Shows the daily ranking screen. The top-three rows start numbered 1, 2 and 3 with blank names
 * and points, and once the slide-in tween ends the RankingController singleton is asked for daily
 * data. Going back restores the previous game state, and the ranking texture is loaded on show and
 * unloaded after the back tween.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable so RankingText entries can be filled in from the Unity inspector as array elements.
/// </summary>
[Serializable]
public class RankingText
{
	public string Name;
	public exSpriteFont RankFont;
	public exSpriteFont NameFont;
	public exSpriteFont PointFont;

	public void SetText(string rank, string name, string point)
	{
		// Each font is optional; a null one is skipped instead of throwing.
		if( RankFont != null )
		{
			RankFont.text = rank;
		}
		if( NameFont != null )
		{
			NameFont.text = name;
		}
		if( PointFont != null )
		{
			PointFont.text = point;
		}
	}
}

public class GUIRanking : TweenMover {

	public RankingText[] TopThree;
	public RankingText[] AroundRank;

	public exSpriteFont[] No1Text = new exSpriteFont[2];
	public exSpriteFont[] No2Text = new exSpriteFont[2];
	public exSpriteFont[] No3Text = new exSpriteFont[2];

	public exSpriteFont[] Text0 = new exSpriteFont[3];
	public exSpriteFont[] Text1 = new exSpriteFont[3];
	public exSpriteFont[] Text2 = new exSpriteFont[3];
	public exSpriteFont[] Text3 = new exSpriteFont[3];
	public exSpriteFont[] Text4 = new exSpriteFont[3];
	public exSpriteFont[] Text5 = new exSpriteFont[3];
	public exSpriteFont[] Text6 = new exSpriteFont[3];

	public exSpriteFont TitleText;

	public Material m_rankingMat;
	private Texture2D m_rankingTex = null;
	
	// Use this for initialization
	void Start () {
		for( int i=0; i<TopThree.Length; i++ )
		{
			// Row i gets rank i+1, so index 0 shows "1".
			TopThree[i].SetText( (i+1).ToString(), string.Empty, string.Empty );
		}

		TextInfo();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public override void Move(){
		gameObject.SetActive(true);
		TitleLoad();
		base.Move();
	}
	
	public override void OnFinishMove(){
		base.OnFinishMove();
		// The fetch starts only after the move tween completes, not when Move is called.
		EL_Singleton<RankingController>.Instance.getDataDaily();
	}

	public override void Back(){
		// The next state is set to the one held before this screen, and this happens before the
		// back tween starts.
		GameManager.SetNextState( GameManager.GetStateOld() );
		base.Back();
	}
	
	public override void OnFinishBack(){
		base.OnFinishBack();
		gameObject.SetActive(false);
		TitleRelease();
	}

	public void TextInfo(){
		No1Text[0].text = "";
		TitleText.text = GameStrings.GetString("DAILY_RANKING");
	}

	private void TitleLoad(){
		if( m_rankingTex == null){
			m_rankingTex = (Texture2D)Resources.Load("UI/Ranking", typeof(Texture2D));
			if( m_rankingTex != null) {
				m_rankingMat.mainTexture = m_rankingTex;
			}
		}
	}
	private void TitleRelease(){
		if( m_rankingTex != null ) {
			Resources.UnloadAsset(m_rankingTex);
			m_rankingTex = null;
		}
		m_rankingMat.mainTexture = null;
	}
}
