/*
 * Shows and hides tutorial overlay pieces (hole, dark panels, hand, arrows, text box). Awake finds
 * these children by name and keeps them in static fields, so the static PlayTutorial works without
 * an instance but only after Awake has run. PlayTutorial stores the requested TUT_STATE in
 * m_state, activates and positions the pieces for that step and sets its localized text. Update
 * then waits for a "Fire1" press in that state. On the press it hides everything through TutClose,
 * records the step's number with Data.SetTutorialEnd, sets m_state back to NONE and passes control
 * to the game, ball or result state.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	private static Transform	BallHole;
	private static Transform	BlackBg0;
	private static Transform	BlackBg1;
	private static Transform	BlackBg2;
	private static Transform	Hand0;
	private static Transform	Arrow0;
	private static Transform	Arrow1;
	private static Transform	TextBg;
	private static exSpriteFont	Text;
	private static exSpriteFont	TapToContinue;

	/// <summary>
	/// Public and static so other code can read which tutorial step is showing; NONE makes Update
	/// do nothing.
	/// </summary>
	public static TUT_STATE		m_state = TUT_STATE.NONE;

	private static GameObject	s_this;

	// Use this for initialization
	void Awake ()
	{
		s_this = gameObject;
		Transform child = null;

		child = transform.FindChild("BallHole");
		if (child != null)
		{
			BallHole = child;
		}

		child = transform.FindChild("BlackBg0");
		if (child != null)
		{
			BlackBg0 = child;
		}

		child = transform.FindChild("BlackBg1");
		if (child != null)
		{
			BlackBg1 = child;
		}
		
		child = transform.FindChild("BlackBg2");
		if (child != null)
		{
			BlackBg2 = child;
		}
		
		child = transform.FindChild("Hand0");
		if (child != null)
		{
			Hand0 = child;
		}
		
		child = transform.FindChild("Arrow0");
		if (child != null)
		{
			Arrow0 = child;
		}
		
		child = transform.FindChild("Arrow1");
		if (child != null)
		{
			Arrow1 = child;
		}

		child = transform.FindChild("TextBg");
		if (child != null)
		{
			TextBg = child;
		}
		
		child = transform.FindChild("TextBg/Text");
		if (child != null)
		{
			Text = child.GetComponent<exSpriteFont>();
		}

		child = transform.FindChild("TextBg/TapToContinue");
		if (child != null)
		{
			TapToContinue = child.GetComponent<exSpriteFont>();
		}

		// Every piece starts hidden, and each child listed here must exist, since a field stays
		// null when its child is not found.
		s_this.SetActive(true);
		BallHole.gameObject.SetActive( false );
		BlackBg0.gameObject.SetActive( false );
		BlackBg1.gameObject.SetActive( false );
		BlackBg2.gameObject.SetActive( false );
		Hand0.gameObject.SetActive( false );
		Arrow0.gameObject.SetActive( false );
		Arrow1.gameObject.SetActive( false );
		TextBg.gameObject.SetActive( false );
		// The tap prompt text is set once here, while the main Text is set per step in
		// PlayTutorial.
		TapToContinue.text = GameStrings.GetString( "ResultTapToContinue" );
	}
	
	void Start () {
	
	}

	void Update ()
	{
		// Each case links one step to its tutorial-end number, 0 to 6, and to the next state; the
		// press only registers on the frame Fire1 goes down.
		switch( m_state ) {
		case TUT_STATE.BALLSLIDE:
			if( Input.GetButtonDown("Fire1") ) {
				TutClose();
				Data.SetTutorialEnd(0);
				m_state = TUT_STATE.NONE;
				GameManager.SetNextState(STATE.GAME_MAIN);
			}
			break;
		case TUT_STATE.BALLTHROW:
			if( Input.GetButtonDown("Fire1") ) {
				TutClose();
				Data.SetTutorialEnd(1);
				m_state = TUT_STATE.NONE;
				GameManager.SetNextState(STATE.GAME_MAIN);
			}
			break;
		case TUT_STATE.BALLCURVE:
			if( Input.GetButtonDown("Fire1") ) {
				TutClose();
				Data.SetTutorialEnd(2);
				m_state = TUT_STATE.NONE;
				// Instead of changing the GameManager state, this step calls
				// BallController.sSetTutToOldState.
				BallController.sSetTutToOldState();
			}
			break;
		case TUT_STATE.RESULTBORDER:
			if( Input.GetButtonDown("Fire1") ) {
				TutClose();
				Data.SetTutorialEnd(3);
				m_state = TUT_STATE.NONE;
				// RESULTBORDER and RESULTTOTALPOINT both move the result screen on to STAMP, while
				// RESULTTOTALNEXT moves it to END.
				GUIResult.SetNextState(RESULTSTATE.STAMP);
			}
			break;
		case TUT_STATE.RESULTTOTALPOINT:
			if( Input.GetButtonDown("Fire1") ) {
				TutClose();
				Data.SetTutorialEnd(4);
				m_state = TUT_STATE.NONE;
				GUIResult.SetNextState(RESULTSTATE.STAMP);
			}
			break;
		case TUT_STATE.RESULTTOTALNEXT:
			if( Input.GetButtonDown("Fire1") ) {
				TutClose();
				Data.SetTutorialEnd(5);
				m_state = TUT_STATE.NONE;
				GUIResult.SetNextState(RESULTSTATE.END);
			}
			break;
		case TUT_STATE.BALLCOLLECTION:
			if( Input.GetButtonDown("Fire1") ) {
				TutClose();
				Data.SetTutorialEnd(6);
				m_state = TUT_STATE.NONE;
				GameManager.SetNextState( STATE.BOWLCOLLECTION );
			}
			break;
		default:
			break;
		}
	}

	public static void PlayTutorial( TUT_STATE state ) {
		// m_state is set before the switch, so Update listens for the closing press even for a
		// state the switch shows nothing for.
		m_state = state;

		switch( state ) {
		case TUT_STATE.BALLSLIDE:
			// Steps set positions only for some pieces, so BallHole and Hand0 keep whatever
			// position an earlier step gave them, such as the BALLCURVE offsets.
			BallHole.gameObject.SetActive( true );
			Hand0.gameObject.SetActive( true );
			TextBg.gameObject.SetActive( true );
			TextBg.transform.localPosition = new Vector3(0,0,-1);
			Text.text = GameStrings.GetString( "TutBallSlide" );

			Hand0.animation.Play( "TutBallSlide" );
			break;
		case TUT_STATE.BALLTHROW:
			BallHole.gameObject.SetActive( true );
			Hand0.gameObject.SetActive( true );
			TextBg.gameObject.SetActive( true );
			TextBg.transform.localPosition = new Vector3(0,200,-1);
			Text.text = GameStrings.GetString( "TutBallThrow" );

			Hand0.animation.Play( "TutBallThrow" );
			break;
		case TUT_STATE.BALLCURVE:
			BallHole.gameObject.SetActive( true );
			BallHole.transform.localPosition = new Vector3(0,-90,0);
			Arrow0.gameObject.SetActive( true );
			Arrow1.gameObject.SetActive( true );
			Hand0.gameObject.SetActive( true );
			Hand0.transform.localPosition = new Vector3(80,-240,-1);
			TextBg.gameObject.SetActive( true );
			TextBg.transform.localPosition = new Vector3(0,200,-1);
			Text.text = GameStrings.GetString( "TutBallCurve" );

			Hand0.animation.Play( "TutCurve" );
			break;
		case TUT_STATE.RESULTBORDER:
			BlackBg0.gameObject.SetActive( true );
			BlackBg0.transform.localPosition = new Vector3(0,650,0);
			BlackBg1.gameObject.SetActive( true );
			BlackBg1.transform.localPosition = new Vector3(0,-320,0);
			Hand0.gameObject.SetActive( true );
			Hand0.transform.localPosition = new Vector3(100,85,-1);
			TextBg.gameObject.SetActive( true );
			TextBg.transform.localPosition = new Vector3(0,-100,-1);
			Text.text = GameStrings.GetString( "ResultBorder" );

			break;
		case TUT_STATE.RESULTTOTALPOINT:
			BlackBg1.gameObject.SetActive( true );
			BlackBg1.transform.localPosition = new Vector3(0,-570,0);
			Hand0.gameObject.SetActive( true );
			Hand0.transform.localPosition = new Vector3(100,-110,-2);
			TextBg.gameObject.SetActive( true );
			TextBg.transform.localPosition = new Vector3(0,-260,-1);
			Text.text = GameStrings.GetString( "ResultTotalPoint" );

			break;
		case TUT_STATE.RESULTTOTALNEXT:
			BlackBg0.gameObject.SetActive( true );
			BlackBg0.transform.localPosition = new Vector3(0,154.5f,0);
			BlackBg1.gameObject.SetActive( true );
			BlackBg1.transform.localPosition = new Vector3(-758,-775,0);
			BlackBg2.gameObject.SetActive( true );
			BlackBg2.transform.localPosition = new Vector3(708,-775,0);
			Hand0.gameObject.SetActive( true );
			Hand0.transform.localPosition = new Vector3(80,-240,-1);
			// The hand sprite is mirrored with a y scale of -1, and nothing in this class sets it
			// back.
			exSprite handSprite = Hand0.GetComponent<exSprite>();
			handSprite.scale = new Vector2(1,-1);
			TextBg.gameObject.SetActive( true );
			TextBg.transform.localPosition = new Vector3(0,0,-1);
			Text.text = GameStrings.GetString( "ResultNext" );

			break;
		case TUT_STATE.BALLCOLLECTION:
			BlackBg0.gameObject.SetActive( true );
			BlackBg0.transform.localPosition = new Vector3(0,0,0);
			TextBg.gameObject.SetActive( true );
			TextBg.transform.localPosition = new Vector3(0,0,-1);
			Text.text = GameStrings.GetString( "TutBallBallCollection" );
			break;
		}
	}

	/// <summary>
	/// Only deactivates the pieces: positions, texts and the hand's scale stay as they were, so
	/// each PlayTutorial step must set whatever it relies on.
	/// </summary>
	private void TutClose() {
		BallHole.gameObject.SetActive( false );
		BlackBg0.gameObject.SetActive( false );
		BlackBg1.gameObject.SetActive( false );
		BlackBg2.gameObject.SetActive( false );
		Hand0.gameObject.SetActive( false );
		Arrow0.gameObject.SetActive( false );
		Arrow1.gameObject.SetActive( false );
		TextBg.gameObject.SetActive( false );
	}
}
