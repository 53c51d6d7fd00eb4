/*
 * Runs the options panel, where sound effects, music and sleep each show an On or Off sprite that
 * matches a Data flag. Each frame the mismatched sprite is hidden, and in the OPTION state a
 * pressed button flips its flag, swaps the sprites and plays a click. Moving the panel in loads
 * the stage texture, and finishing the back tween unloads it.
 */
using UnityEngine;

public class GUIOption : TweenMover {


	public GameObject SEObjOn;
	public GameObject SEObjOff;
	public GameObject BGMObjOn;
	public GameObject BGMObjOff;
	public GameObject SleepObjOn;
	public GameObject SleepObjOff;
	/// <summary>
	/// Cached texture for m_stageMat; null means not loaded, which lets TitleLoad skip repeated
	/// loads.
	/// </summary>
	private Texture2D m_stageTex = null;
	public Material m_stageMat;

	public GameObject Sleep;
	public Material m_TitleMat;
	public exSpriteFont BGMText;
	public exSpriteFont SEText;
	public exSpriteFont SleepText;

	void Start () {
		base.Start();

		if (Data.GetSEEnable()) {
			SEObjOff.renderer.enabled = false;
		} else {
			SEObjOn.renderer.enabled = false;
		}
		if (Data.GetBgmEnable()) {
			BGMObjOff.renderer.enabled = false;
		} else {
			BGMObjOn.renderer.enabled = false;
		}
		if (Data.GetScreenLockEnable()) {
			SleepObjOff.renderer.enabled = false;
		} else {
			SleepObjOn.renderer.enabled = false;
		}

		TextInfo();

	}
	
	// Update is called once per frame
	void Update () {
		// These checks only ever hide a renderer; showing the other sprite of a pair is left to
		// the button branches below.
		if (Data.GetSEEnable()) {
			SEObjOff.renderer.enabled = false;
		} else {
			SEObjOn.renderer.enabled = false;
		}
		if (Data.GetBgmEnable()) {
			BGMObjOff.renderer.enabled = false;
		} else {
			BGMObjOn.renderer.enabled = false;
		}
		if (Data.GetScreenLockEnable()) {
			SleepObjOff.renderer.enabled = false;
		} else {
			SleepObjOn.renderer.enabled = false;
		}

		// Because of the else-if chain, at most one button is handled per frame.
		if ( GameManager.GetState() == STATE.OPTION ){
			if( GUIManager.IsButtonPressed("SEButton" )){
				// When the flag reads enabled, SetSEEnable(1) is called and the Off sprite shown;
				// otherwise SetSEEnable(0) is called and the On sprite shown.
				if( Data.GetSEEnable() ){
					Data.SetSEEnable(1);
					SEObjOn.renderer.enabled = false;
					SEObjOff.renderer.enabled = true;
				}else{
					Data.SetSEEnable(0);
					SEObjOn.renderer.enabled = true;
					SEObjOff.renderer.enabled = false;
				}
				GameManager.Instance.onClickSound();
			}else if(GUIManager.IsButtonPressed("BGMButton" )){
				if( Data.GetBgmEnable() ){
					Data.SetBgmEnable(1);
					// Besides changing the stored flag, the music itself is stopped or resumed
					// here.
					SoundMan.StopBGM( 0 );
					BGMObjOn.renderer.enabled = false;
					BGMObjOff.renderer.enabled = true;
				}else{
					Data.SetBgmEnable(0);
					SoundMan.ResumeBGM();
					BGMObjOn.renderer.enabled = true;
					BGMObjOff.renderer.enabled = false;
				}
				GameManager.Instance.onClickSound();
			}else if(GUIManager.IsButtonPressed("SleepButton" )){
				if( Data.GetScreenLockEnable() ){
					Data.SetScreenLockEnable(1);
					SleepObjOn.renderer.enabled = false;
					SleepObjOff.renderer.enabled = true;
				}else{
					Data.SetScreenLockEnable(0);
					SleepObjOn.renderer.enabled = true;
					SleepObjOff.renderer.enabled = false;
				}
				GameManager.Instance.onClickSound();
			}
		}
	}

	public override void Move(){
		gameObject.SetActive(true);
		// The texture is loaded before base.Move starts the tween, so the panel has it while
		// moving in.
		TitleLoad();
		base.Move();
	}
	public override void OnFinishBack(){
		base.OnFinishBack();
		gameObject.SetActive(false);
		TitleRelease();
	}
	private void TitleLoad(){
		if( m_stageTex == null){
			m_stageTex = (Texture2D)Resources.Load("UI/Stage", typeof(Texture2D));
			if( m_stageTex != null) {
				m_stageMat.mainTexture = m_stageTex;
			}
		}
	}
	private void TitleRelease(){
		if( m_stageTex != null ) {
			Resources.UnloadAsset(m_stageTex);
			m_stageTex = null;
		}
		// Cleared even when nothing was loaded, so the material is left without a texture after
		// release.
		m_stageMat.mainTexture = null;
	}

	public void TextInfo(){
		BGMText.text = GameStrings.GetString("OptionBGM");
		SEText.text = GameStrings.GetString("OptionSE");
		SleepText.text = GameStrings.GetString("OptionSleep");
	}
}
