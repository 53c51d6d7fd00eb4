/*
 * Drives the title screen intro. GoTitleLogo starts the logo animation at the moment it is called.
 * GoTapToStart makes the tap-to-start prompt visible and tappable, then animates it.
 */
using UnityEngine;
using Dbg = UnityEngine.Debug;

[AddComponentMenu("Scripts/AnimTitleLogo")]
public class AnimTitleLogo : MonoBehaviour {

	public GameObject m_Bg;
	public GameObject m_Logo;
	public GameObject m_TapToStart;
	
	void Start () {
	}

	void Update () {
		
	}

	/**
	 * タイトルロゴをアニメ表示に切り替える
	 */
	public void GoTitleLogo() {
		m_Logo.animation.Play("TitleLogo");		// コールしたタイミングでアニメ開始する
	}

	/**
	 * タップトゥスタートをアニメ表示に切り替える
	 */
	public void GoTapToStart() {
		// m_TapToStart needs both an exSpriteFont and a BoxCollider, because GetComponent returns
		// null when one is absent. Enabling both before the animation plays lets the prompt appear
		// and accept taps together.
		exSpriteFont sFont = m_TapToStart.GetComponent<exSpriteFont>();
		sFont.enabled = true;
		BoxCollider collider = m_TapToStart.GetComponent<BoxCollider>();
		collider.enabled = true;
		m_TapToStart.animation.Play("TapToStart");
	}
}
