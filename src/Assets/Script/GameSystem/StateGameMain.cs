/*
 * Runs one bowling game as a state machine that advances once per tick. Update dispatches on
 * m_State, and each Exec step either returns early to keep polling a camera, pin lift, timer or
 * ball flag, or moves on through SetNextState. A game passes through INIT, LOAD, SETUP_STAGE and
 * START once. It then loops SETUP_LANE, WAIT_LANE, NEXT_ZOMBIE, SETTING_CAM, THROW, ATTACK, SCORE
 * and SETTING_ZOMBIE for each throw, until GOTO_RESULT hands control back to GameManager.
 * ExecGameScore records each throw into per-player arrays indexed by throw slot, and RatingScore
 * turns those into running frame totals. The current player index and the break points are static,
 * so every instance shares them.
 */
using UnityEngine;

public class StateGameMain
{
	#region member
	/// <summary>
	/// State that Update dispatches on. m_StateOld holds the state before the latest SetNextState,
	/// and ExecGameSetupLane reads it to detect a return from REBUILD_WAITLIFT.
	/// </summary>
	private GAME_STATE				m_State;
	private GAME_STATE				m_StateOld;

	private int						m_score 			= 0;
	/// <summary>
	/// m_frameCount is the frame being played (0 to 9). m_throwCount is the throw slot: frame f
	/// uses slots f*2 and f*2+1, and the tenth frame also uses slot 20.
	/// </summary>
	private int 					m_frameCount 		= 0;
	private int 					m_throwCount 		= 0;
	/// <summary>
	/// Single-array copies of pin counts, frame values and pin places. The per-player arrays below
	/// carry the same data, indexed by player first.
	/// </summary>
	private int []					m_framePinCount		= null;
	private int []					m_frameScore		= null;
	private int []					m_framePinPlace		= null;
	
	/// <summary>
	/// Per-player throw slots, 21 each, starting at -4 for a slot not yet thrown. After
	/// ExecGameScore subtracts the first throw, the second slot of a frame holds only the pins of
	/// that throw.
	/// </summary>
	private int [][] 				m_framePinCounts	= null;
	/// <summary>
	/// Per-player frame values. A frame holds -2 for a strike or -1 for a spare until RatingScore
	/// can add its bonus, and the running total after that. Only the first ten entries are read.
	/// </summary>
	private int [][] 				m_frameScores		= null;
	private int [][] 				m_framePinPlaces	= null;
	
	/// <summary>
	/// Totals copied for display by RatingScore and LogScoreForView.
	/// </summary>
	private int[][] 				m_frameScoresForView	= null;
	
	private bool []					m_gutter			= null;
	/// <summary>
	/// Static, and reallocated by every constructor, so all instances share the most recently
	/// created array.
	/// </summary>
	private static int []			m_breakPoint; /** ブレークポイント */
	private static int				m_getMoney			= 0;

		
	/// <summary>
	/// Static index of the player throwing now. m_throwPlayerNumOld starts at -100, so the first
	/// camera setup always counts as a player change.
	/// </summary>
	private static int				m_throwPlayerNum		= 0;
	private static int				m_throwPlayerNumOld		= -100;
	public static bool				m_scoreDirectionFlag 	= false;
	private bool					m_isBallRemove			= false;
	private bool					m_isDestroyPin			= false;
	private bool					m_isEndGame				= false;
	private float					m_waitTime;
	private float					m_waitTimeForPin;
	
	/// <summary>
	/// Stage whose BGM is playing. A value of -1 forces playback to restart at the next
	/// SETUP_STAGE.
	/// </summary>
	private int						m_oldStageNum			= -1;
	
	/// <summary>
	/// Pin count captured by a rebuild and passed to sCreatePin at the next lane setup; -1 when no
	/// rebuild is pending.
	/// </summary>
	private int						m_RebuildPinCount 		= -1;
	#endregion

	/// <summary>
	/// FLAME_MAX*FLAME_THROW-1 gives the 21 throw slots, and FLAME_MAX-1 gives the ten frames.
	/// </summary>
	private int FLAME_MAX 		= 11;
	private int FLAME_THROW 	= 2;
	private int m_PlayerMax		= 4;

	#region プロパティー
	public GAME_STATE State{get{ return m_State;}}
	public int FrameCount{ get{ return m_frameCount;}}
	public int ThrowCount{ get{ return m_throwCount;}}

	/// <summary>
	/// Reads and writes the slot of the current player only, so the result depends on
	/// m_throwPlayerNum at the time of the call.
	/// </summary>
	public static int BreakPoint{ get{ return m_breakPoint[m_throwPlayerNum];} set{ m_breakPoint[m_throwPlayerNum] = value;}}
	public static int[] BreakPointPlayer{ get{ return m_breakPoint;}}
	public static int  PlayerNum{ get{ return m_throwPlayerNum;}}
	#endregion
	
	#region public
	/// <summary>
	/// Sizes every array for four players. The starting values are filled in by ExecGameStart, not
	/// here.
	/// </summary>
	public StateGameMain()
	{
		m_State = GAME_STATE.INIT;		
		m_PlayerMax = 4;
		m_gutter = new bool[FLAME_MAX*FLAME_THROW-1];
		m_framePinCount = new int[FLAME_MAX*FLAME_THROW-1];		
		m_frameScore = new int[FLAME_MAX - 1];
		m_framePinPlace = new int[FLAME_MAX - 1];
		
		m_framePinCounts = new int[m_PlayerMax][];
		for( int i=0; i<m_framePinCounts.Length; ++i)
		{
			m_framePinCounts[i] = new int[FLAME_MAX*FLAME_THROW-1];
		}
		
		m_frameScores = new int[m_PlayerMax][];
		m_frameScoresForView = new int[m_PlayerMax][];
		for( int i=0; i<m_frameScores.Length; ++i)
		{
			m_frameScores[i] = new int[FLAME_MAX*FLAME_THROW-1];
			m_frameScoresForView[i] = new int[FLAME_MAX*FLAME_THROW-1];
		}

		m_framePinPlaces = new int[m_PlayerMax][];
		for( int i=0; i<m_framePinPlaces.Length; ++i)
		{
			m_framePinPlaces[i] = new int[FLAME_MAX - 1];
		}
		m_breakPoint = new int[m_PlayerMax];
		
	}
	
	/// <summary>
	/// Records the previous state before switching. The new state's handler runs on the next
	/// Update, not during this call.
	/// </summary>
	public void SetNextState( GAME_STATE state)
	{
		if( !Property.release)
		{
			Debug.Log( "GameState : " + m_State + " -> " + state);
		}
		m_StateOld = m_State;
		m_State = state;
	}
	
	public void SetIsBallRemove( bool state)
	{
		m_isBallRemove = state;
	}
	public bool IsBallRemove()
	{
		return m_isBallRemove;
	}
	
	/// <summary>
	/// Writes at the current throw slot, so it must be called before m_throwCount advances.
	/// </summary>
	public void SetFrameGutter( bool state)
	{
		m_gutter[m_throwCount] = state;
	}
	
	public void SetFramePin( int count)
	{
		SetFramePin( m_throwCount, count);
	}

	/// <summary>
	/// Despite its name, frame is a throw slot index, as the one-argument overload shows by passing
	/// m_throwCount.
	/// </summary>
	public void SetFramePin( int frame, int count)
	{		
		SetFramePinPlayer( frame, count, m_throwPlayerNum);
	}
	
	public int GetFramePin( int frame)
	{
		return GetFramePinPlayer( frame, m_throwPlayerNum);
	}
	
	public int[] GetFramePinAll()
	{
		return GetFramePinAllPlayer( m_throwPlayerNum);
	}
	
	/// <summary>
	/// A player or slot out of range is ignored without error. GetFramePinPlayer returns -1 for the
	/// same cases.
	/// </summary>
	public void SetFramePinPlayer( int frame, int count, int player)
	{
		if( player < 0 || player >= m_PlayerMax)
		{
			return;
		}
		if( frame < 0 || frame >= m_framePinCounts[player].Length)
		{
			return;
		}
		m_framePinCounts[player][frame] = count;
	}

	public int GetFramePinPlayer( int frame, int player)
	{
		if( player < 0 || player >= m_PlayerMax)
		{
			return -1;
		}
		if( frame < 0 || frame >= m_framePinCounts[player].Length)
		{
			return -1;
		}
		return m_framePinCounts[player][frame];
	}
	
	/// <summary>
	/// Unlike the single-slot accessors, these return the live arrays without range checks, so
	/// callers see every later change.
	/// </summary>
	public int[] GetFramePinAllPlayer( int player)
	{
		return m_framePinCounts[player];
	}
	
	public int[] GetScoreForViewPlayer( int player)
	{
		return m_frameScoresForView[player];
	}	
	
	public int[] GetScore()
	{
		return GetScorePlayer( m_throwPlayerNum);
	}
	
	public int[] GetPinPlace()
	{
		return GetPinPlacePlayer( m_throwPlayerNum);
	}
	
	public int[] GetScorePlayer( int player)
	{
		return m_frameScores[player];
	}
	
	public int[] GetPinPlacePlayer( int player)
	{
		return m_framePinPlaces[player];
	}
	
	
	/// <summary>
	/// Zombie counts are kept in PlayerState. These static wrappers clear them, add one per call
	/// for the given id, or read them back.
	/// </summary>
	public static void InitGetZombie()
	{
		PlayerState.ClearZombieCount();
	}
	
	public static void AddGetZombie( int id)
	{
		 PlayerState.AddZombieCount( id, 1);
	}
	public static int GetZombie( int id)
	{
		return PlayerState.GetZombieCount( id);
	}
	
	
	/// <summary>
	/// Called once per tick. A handler that returns early keeps the current state and is simply run
	/// again on the next tick.
	/// </summary>
	public void Update()
	{

		switch( m_State){
		case GAME_STATE.INIT:
			ExecGameInit();
			break;
		case GAME_STATE.LOAD:
			ExecGameLoad();
			break;
		case GAME_STATE.SETUP_STAGE:
			ExecGameSetupStage();
			break;
		case GAME_STATE.START:
			ExecGameStart();
			break;
		case GAME_STATE.SETUP_LANE:
			ExecGameSetupLane();
			break;
		case GAME_STATE.WAIT_LANE:
			ExecWaitLane();
			break;			
		case GAME_STATE.THROW:
			ExecGameThrow();
			break;
		case GAME_STATE.ATTACK:
			ExecGameAttack();
			break;
		case GAME_STATE.SCORE:
			ExecGameScore();
			break;
		case GAME_STATE.SETTING_ZOMBIE:
			ExecSettingZombie();
			break;
		case GAME_STATE.NEXT_ZOMBIE:
			ExecNextZombie();
			break;
		case GAME_STATE.SETTING_CAM:
			ExecSettingCam();
			break;
		case GAME_STATE.GOTO_RESULT:
			ExexGotoResult();
			break;
		case GAME_STATE.GOTO_RESULT_WAIT:
			ExexGotoResultWait();
			break;
		case GAME_STATE.REBUILD_ST:
			ExecRebuildSt();
			break;
		case GAME_STATE.REBUILD_WAITLIFT:
			ExecRebuildWaitLift();
			break;
		case GAME_STATE.NO_GUTTER:
			ExecNoGutter();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Debug-only buttons, hidden in release builds, when GUI drawing is off, or when GameManager
	/// is not in GAME_MAIN.
	/// </summary>
	public void SGM_OnGUI()
	{
		if( Property.release)
		{
			return;
		}
		if( !Property.drawOnGui)
		{
			return;
		}
		if( GameManager.GetState() != STATE.GAME_MAIN)
		{
			return;
		}
		if( GUI.Button( new Rect( 10, 264, 100, 40), "End Game"))
		{
			SetNextState( GAME_STATE.GOTO_RESULT);
		}
		if( GUI.Button( new Rect( 10, 306, 100, 40), "ShootType:" + BallController.ShootType))
		{
			// Each press cycles ShootType through 0, 1, 2 and back to 0.
			++BallController.ShootType;
			if( BallController.ShootType > 2)
			{
				BallController.ShootType = 0;
			}
		}
	}
	#endregion
	
	#region State
	/// <summary>
	/// Resets the counters and sets m_isDestroyPin to true, so the first SETUP_LANE builds a fresh
	/// set of pins.
	/// </summary>
	private void ExecGameInit()
	{
		GameManager.Instance.FaceUIChange( false);
		
		m_score 			= 0;
		m_frameCount 		= 0;
		m_throwCount 		= 0;
		m_throwPlayerNum	= 0;
		m_throwPlayerNumOld	= -100;
		
		m_oldStageNum		= -1;
		
		m_RebuildPinCount	= -1;

		GameManager.Instance.InitMainCameraPos();
		
		m_isBallRemove 		= false;
		m_isDestroyPin		= true;

		SetNextState( GAME_STATE.LOAD);
	}
	
	private void ExecGameLoad()
	{
		SetNextState( GAME_STATE.SETUP_STAGE);
	}

	private void ExecGameSetupStage()
	{
		// BGM is stopped when the stage changed. If PlayBGM fails, m_oldStageNum stays -1 and
		// playback is tried again at the next stage setup. Stage 3 gives the name "BGM_03".
		if(m_oldStageNum != GameManager.m_StageNum)
		{
			SoundMan.StopBGM(0.0f);
			m_oldStageNum = -1;
		}
		if(m_oldStageNum == -1)
		{
			if(SoundMan.PlayBGM("BGM_"+string.Format("{0:D2}",GameManager.m_StageNum), 0.0f, SoundMan.Instance.g_VolumeBGM))
			{
				m_oldStageNum = GameManager.m_StageNum;
			}
		}
		
		SetNextState( GAME_STATE.START);
	}
	
	private void ExecGameStart()
	{

		// Fills the throw slots and frame values with -4 so RatingScore stops at the first
		// unplayed frame, and clears the pin places to 0.
		m_frameCount 	= 0;
		m_throwCount 	= 0;

		for( int i=0; i<m_breakPoint.Length; ++i)
		{
			m_breakPoint[i] = 0;
		}
		
		m_isEndGame = false;
		for( int i=0; i<m_framePinCount.Length; ++i)
		{
			m_gutter[i]			= false;
			m_framePinCount[i] 	= -4;
		}
		for( int i=0; i<m_frameScore.Length; ++i)
		{
			m_frameScore[i] 	= -4;
			m_framePinPlace[i]	= 0;
		}
		for( int i=0; i<m_framePinCounts.Length; ++i)
		{
			for( int j=0; j<m_framePinCounts[i].Length; ++j)
			{
				m_framePinCounts[i][j] 	= -4;
				m_frameScores[i][j]		= -4;
				m_frameScoresForView[i][j] = -4;
			}
		}
		
		for( int i=0; i<m_framePinPlaces.Length; ++i)
		{
			for( int j=0; j<m_framePinPlaces[i].Length; ++j)
			{
				m_framePinPlaces[i][j] = 0;
			}
		}
		
		InitGetZombie();

		PinManager.Instance.InitLiftPos();
		GameManager.Instance.BallCtrl.BallInit();
		
		SetNextState( GAME_STATE.SETUP_LANE);
	}
	
	private void ExecGameSetupLane()
	{
		
		GameManager.Instance.SetActiveBallCtrl( true);
		GameManager.Instance.BallCtrl.PowArrow.gameObject.SetActive( false);
		
		GameManager.m_IsGutter = false;
		
		// ピンセット完了待ち
		if ( m_isDestroyPin || m_StateOld == GAME_STATE.REBUILD_WAITLIFT) {
			PinManager.sDestroyPin();
			PinManager.sCreatePin( m_RebuildPinCount);
			m_RebuildPinCount = -1;
			
			GameManager.Instance.StageMan.DestroyObstacles();
			GameManager.Instance.StageMan.CreateObstacles( GameManager.StageGameNum);
			
			PinManager.Instance.SetMovePinLift(1);
		}
		
		
		// After a rebuild the guard is left as it is; otherwise a raised guard is lowered.
		if( m_StateOld != GAME_STATE.REBUILD_WAITLIFT && GameManager.Instance.StageMan.IsUpGuard())
		{
			GameManager.Instance.StageMan.GuardDown();
		}
		
		SetNextState( GAME_STATE.WAIT_LANE);
	}
	
	private void ExecWaitLane()
	{
		// Polls the lift started in SETUP_LANE, then restores the normal FPS rate.
		if ( PinManager.Instance.IsMovePinLift()) {
			return;
		}
		
		GameManager.SetFpsRate( 1.0f);
		SetNextState( GAME_STATE.NEXT_ZOMBIE);
	}
	
	private void ExecGameThrow()
	{

		GameManager.Instance.BallCtrl.BallUpdate();		
		// A shot moves to ATTACK on the next tick, but the pause check below still runs during
		// this tick.
		if( GameManager.Instance.BallCtrl.IsShoot)
		{
			SetNextState(GAME_STATE.ATTACK);	
		}
		// Escape opens the pause menu only when no tween is moving.
		if(TweenMover.IsMoveEnd())
		{	
			if(GUIManager.IsKeyEscape())
			{	//ポーズメニューへ
				GameManager.Instance.BallCtrl.SetActive(false, false);
				GameManager.Instance.pin_display.SetActive(false);
				GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MENU].TargetObj.gameObject.SetActive(true);
				GUIManager.Instance.PanelScale( GUIManager.PANEL_KIND.MENU);
				GameManager.m_PoseMenuFlag = true;
				GameManager.SetNextState( STATE.PAUSE_MENU);
				GameManager.Instance.onClickSound();
			}
		}
	}
	
	private void ExecGameAttack()
	{
		// Runs every tick until the ball-removed flag set through SetIsBallRemove appears. It then
		// clears the flag and zeroes both timers that SCORE counts up.
		GameManager.Instance.m_playerchange.enabled = false;
		
		GameManager.Instance.FaceUIChange( false);
		GameManager.Instance.TopLeftUI.SetActive( true);
		GameManager.Instance.TopRightUI.SetActive( true);
		
		GameManager.Instance.BallCtrl.BallUpdate();
	
		// ボールが消えていたらスコア表示
		if ( !IsBallRemove()) 
		{
			return;
		}
		
		SetIsBallRemove( false);
		m_waitTime = 0.0f;
		m_waitTimeForPin = 0.0f;
		GameManager.Instance.SetActiveBallCtrl( false);
		SetNextState( GAME_STATE.SCORE);
	}
	
	private void ExecGameScore()
	{
		// Waits 1.5 seconds first. After that it waits until the linear and angular speed of every
		// enabled pin is at or below PinCheckMagnitude, or until PinCheckSecond seconds have
		// passed, and only then records the throw.
		m_waitTime += Time.deltaTime; 
		if ( m_waitTime < 1.5f) {
			return;
		}

		int pinCount = 0;
		PinManager.GetPinCount( ref pinCount);
		
		Transform[] pins = PinManager.GetPinEnable();
		m_waitTimeForPin += Time.deltaTime;
		if( m_waitTimeForPin < GameManager.Instance.PinCheckSecond && pins != null)
		{
			for( int i=0; i<pins.Length; ++i)
			{
				if( pins[i] == null || pins[i].rigidbody == null)
				{
					continue;
				}
				Vector3 velo = pins[i].rigidbody.velocity;
				if( velo.magnitude > GameManager.Instance.PinCheckMagnitude)
				{
					return;
				}
				
				Vector3 vangle =  pins[i].rigidbody.angularVelocity;
				if( vangle.magnitude > GameManager.Instance.PinCheckMagnitude)
				{
					return;
				}
			}
		}
		// Plays a random idle or provoke animation on each pin that has an animated child, with a
		// cross-fade of 1 to 3 seconds.
		if( pins != null)
		{
			for( int i=0; i<pins.Length; ++i)
			{
				if( pins[i] == null)
				{
					continue;
				}
				Transform pose = null;
				foreach( Transform t in pins[i])
				{
					if( t.animation != null)
					{
						pose = t;
						break;
					}
				}
				if( pose == null || pose.animation == null)
				{
					continue;
				}
				string motion = string.Empty;
	            switch (Random.Range(0, 4))
	            {
	                case 0:
	                    motion = "idle0";
	                    break;
	                case 1:
	                    motion = "idle1";
	                    break;
	                case 2:
	                    motion = "idle2";
	                    break;
	                case 3:
	                    motion = "provoke";
	                    break;
	                default:
	                    continue;
	            }
	            
	            pose.animation.CrossFade( motion, Random.value * 2 + 1);
			}
		}
		
		bool isScoreUp = false;
		
		
		// GetPinCount counts the pins down on the current rack, so on a second throw the value
		// includes the first throw, which is subtracted below. Example: a first throw of 7 then a
		// total of 9 stores 9, later reduced to 2.
		m_framePinCount[m_throwCount] 	= PinManager.GetPinCount( ref m_framePinPlace[m_frameCount]);
		m_framePinCounts[m_throwPlayerNum] [m_throwCount] 	= PinManager.GetPinCount( ref m_framePinPlaces[m_throwPlayerNum] [m_frameCount]);
		
		
		m_isDestroyPin 					= false;
		
		SetFrameGutter( GameManager.m_IsGutter);
		// A gutter ball that knocks down no pins plays booing about 70% of the time.
		if( m_framePinCounts[m_throwPlayerNum] [m_throwCount] == 0 && GameManager.m_IsGutter) {
			if( Random.Range( 0.0f, 1.0f) > 0.3f) {
				SoundMan.PlaySE( SE_KIND.BOOING, 0.0f, SoundMan.Instance.g_VolumeSE, false);
			}
		}
		// Booing also plays when a first throw of 8 or more is followed by no further pins, for
		// example 8 and then a running count that is still 8.
		if( m_throwCount%2==1 && m_framePinCounts[m_throwPlayerNum] [m_throwCount-1] >= 8 && m_framePinCounts[m_throwPlayerNum] [m_throwCount] == m_framePinCounts[m_throwPlayerNum] [m_throwCount-1] % 10) {
			SoundMan.PlaySE( SE_KIND.BOOING, 0.0f, SoundMan.Instance.g_VolumeSE, false);
		}
		
		if( !Property.release)
		{
			Debug.Log( "m_framePinPlace : " + string.Format("{0:D10}",m_framePinPlace[m_frameCount]));
		}
		
		if( m_frameCount >= 9)
		{// last
			// Slot 19 is reduced by slot 18 unless slot 18 was a strike. Slot 20 is reduced by
			// slot 19 when slot 18 was a strike and slot 19 was not. Example: a strike, 6, then a
			// count of 9 stores 3 in slot 20.
			if( m_throwCount%2==1 && m_framePinCounts[m_throwPlayerNum] [m_throwCount-1] < 10 || m_throwCount == 20 && m_framePinCounts[m_throwPlayerNum] [18] >= 10 && m_framePinCounts[m_throwPlayerNum] [19] < 10) 
			{// メインのFlame

				m_framePinCounts[m_throwPlayerNum] [m_throwCount] -= m_framePinCounts[m_throwPlayerNum] [m_throwCount-1];
			}
			
			// In the tenth frame the rack is reset after any 10 and after a spare. A second throw
			// that makes no mark ends the game instead.
			if( m_framePinCounts[m_throwPlayerNum] [m_throwCount] >= 10) 
			{	

				m_isDestroyPin = true;
			}
			
			if( m_throwCount%2==1)
			{// メインのFlame

				//2nd投げ終わりの計算 
				if(	m_framePinCounts[m_throwPlayerNum] [m_throwCount-1] >= 10 || // strike
					m_framePinCounts[m_throwPlayerNum] [m_throwCount] >= 10 ||	// 2nd-strike
					 m_framePinCounts[m_throwPlayerNum] [m_throwCount-1]+m_framePinCounts[m_throwPlayerNum] [m_throwCount] >= 10	// spare
				)
				{// ストライク1投目

					if( m_framePinCounts[m_throwPlayerNum] [m_throwCount-1]+m_framePinCounts[m_throwPlayerNum] [m_throwCount] >= 10 && m_framePinCounts[m_throwPlayerNum] [m_throwCount-1] < 10)
					{// スペア
						m_isDestroyPin	= true;
					}
				}
				else
				{

					m_isEndGame = true;
				}
			}

		}
		else
		{
			// On the second throw of frames 1 to 9, the frame value becomes -1 for a spare or the
			// two-throw pin total otherwise. The slot is then cut down to only this throw's pins,
			// and the rack is always reset.
			if( m_throwCount%2==1)
			{
			
				m_isDestroyPin	= true;
				if( m_framePinCounts[m_throwPlayerNum] [m_throwCount] >= 10)
				{// スペア
					m_frameScore[m_frameCount] = -1;
					m_frameScores[m_throwPlayerNum] [m_frameCount] = -1;
				}
				else
				{

					m_frameScore[m_frameCount] = m_framePinCounts[m_throwPlayerNum] [m_throwCount];
					m_frameScores[m_throwPlayerNum] [m_frameCount] = m_framePinCounts[m_throwPlayerNum] [m_throwCount];
				}
				// 通常時2nd投球
				m_framePinCounts[m_throwPlayerNum] [m_throwCount] -= m_framePinCounts[m_throwPlayerNum] [m_throwCount-1];
				isScoreUp 		= true;
			}
			else
			{// 通常時1st投球
				// A strike marks the frame -2 and takes an extra step so its second slot is
				// skipped and stays -4. Any other first throw leaves isScoreUp false, so the same
				// player throws again.
				if( m_frameScore.Length <= m_frameCount)
				{
					++m_throwCount;
					isScoreUp = true;
				}
				else if( m_framePinCounts[m_throwPlayerNum] [m_throwCount] >= 10)
				{// ストライク

					m_frameScore[m_frameCount] = -2;
					m_frameScores[m_throwPlayerNum] [m_frameCount] = -2;

				++m_throwCount;
				isScoreUp = true;
				m_isDestroyPin	= true;
				}
			}
			
		}
		
		if( !Property.release)
		{
			string frm = "FRM : ";
			for( int i=0; i<m_framePinCounts[m_throwPlayerNum].Length; ++i)
			{
				frm += m_framePinCounts[m_throwPlayerNum][i] + ", ";
				if( i%2==1)
				{
					frm += "/";
				}
			}
			Debug.Log( "Player[" + m_throwPlayerNum + "] Frame [" + m_throwCount + "] : " + frm);
		}
		
		GameManager.Instance.GameMainScore.GameMainScore( m_throwPlayerNum);
		
		if( m_isDestroyPin)
		{
			PinManager.Instance.SetMovePinLift(2);
		}
		GameManager.Instance.StrikeContinuation();
		GameManager.Instance.ScoreCheck();

		// In multi-player mode, m_throwCount is set to frameCount*2-1 so that the increment in
		// SETTING_ZOMBIE lands on the next player's first slot: frame 3 gives 5, then 6. After the
		// last player, the frame advances and the slot simply keeps counting.
		if( isScoreUp)
		{
			if( !GameManager.IsSingleMode())
			{
				++m_throwPlayerNum;
				if( m_throwPlayerNum >= GameManager.GetMultiNum())
				{
					m_throwPlayerNum = 0;
					++m_frameCount;
				}
				else
				{
					m_throwCount = m_frameCount * 2 - 1;
				}
				GameManager.Instance.GameMainScore.GameMainScore( m_throwPlayerNum);
			}
			else
			{
				++m_frameCount;
			}
		}
		RatingScore();
		
		// When the last slot is reached or the game ends in multi-player mode, play passes to the
		// next player at the same frame with a fresh rack. After the last player the index wraps
		// to 0 and the end stands.
		if( m_throwCount+1 >= (FLAME_MAX*FLAME_THROW)-1 || m_isEndGame)
		{
			if( !GameManager.IsSingleMode())
			{
				++m_throwPlayerNum;
				if( m_throwPlayerNum >= GameManager.GetMultiNum())
				{
					GameManager.Instance.GameMainScore.GameMainScore( m_throwPlayerNum-1);
					m_throwPlayerNum = 0;
				}
				else
				{
					m_isEndGame 	= false;
					m_throwCount = m_frameCount * 2 - 1;
					m_isDestroyPin 	= true;
					PinManager.Instance.SetMovePinLift(2);
					GameManager.Instance.GameMainScore.GameMainScore( m_throwPlayerNum);
				}
			}
		}

		
		SetNextState( GAME_STATE.SETTING_ZOMBIE);	
	}
	
	private void ExecSettingZombie()
	{
		// Waits for the lift. It then removes every pin or only the fallen debris, advances the
		// throw slot, rescores and refreshes the score UI. The game ends at the end flag or once
		// the slot reaches 21.
		if ( PinManager.Instance.IsMovePinLift()) {
			return;
		}
		
		GameManager.Instance.scorecheckFlag = true; 
		
		if( m_isDestroyPin)
		{
			PinManager.sDestroyPin();
		}
		else
		{
			PinManager.Instance.CleanDust();
		}
		
		++m_throwCount;

		RatingScore();

		GameManager.Instance.GameMainScore.ScoreReset();
		GameManager.Instance.GameMainScore.GameMainScore( PlayerNum);
		GameManager.Instance.GameMainScore.GameMainSum( PlayerNum);
		
		GameManager.PlayerScoreSet();
			
		if( m_isEndGame || m_throwCount >= (FLAME_MAX*FLAME_THROW)-1)
		{
			if( !Property.release)
			{
				Debug.Log( "LastScore : " + m_frameScore[9]);
			}
			SetNextState( GAME_STATE.GOTO_RESULT);
			return;
		}
		
		SetNextState( GAME_STATE.SETUP_LANE);
	}
	
	private void ExecNextZombie()
	{
		// Run again each tick until SetMoveMainCamera reports true.
		if( GameManager.Instance.SetMoveMainCamera( GameManager.Instance.MainCamera.transform, LocatorPosition.GetTransform( LOCPOS.MCAM_START), 2.0f)){
			SetNextState( GAME_STATE.SETTING_CAM);
		}
	}

	private void ExecSettingCam()
	{
		if (GameManager.Instance.IsMoveMainCamera())
		{
			return;
		}

        GameManager.PlayerScoreSet();
		GameManager.Instance.FaceUIChange( true);		
		// The player-change banner plays only in multi-select mode, and only when the player
		// differs from the last one announced.
		if(GUIMulutiSelect.m_multi_select_flag && PlayerNum != m_throwPlayerNumOld){
			m_throwPlayerNumOld = m_throwPlayerNum;
			
			
			GameManager.Instance.m_playerchange.gameObject.SetActive(true);	
			GameManager.Instance.m_playerchange.enabled = true;	
			GameManager.Instance.m_playerchange.text = GameStrings.GetString("PLAYER") + (PlayerNum + 1 );
			GameManager.Instance.m_playerchange.animation.Play("PlayaerChange");
			
		}else{
			GameManager.Instance.m_playerchange.gameObject.SetActive(false);	
		}
		//PlayerText
		if(GUIMulutiSelect.m_multi_select_flag)
		{
			Transform sel = null;
			for(int i=GameManager.GetMultiNum();i<4;i++){
				sel =  GameManager.Instance.FaceUI.transform.FindChild("CenterRight/PlayerText" + i); 
				if(sel != null)
				{
					sel.gameObject.SetActive(false);
				}
			}
		}else{
			Transform sel = null;
			for(int i=0;i<4;i++){
				sel =  GameManager.Instance.FaceUI.transform.FindChild("CenterRight/PlayerText" + i); 
				if(sel != null)
				{
					sel.gameObject.SetActive(false);
				}
			}
			GameManager.Instance.m_playerchange.gameObject.SetActive(false);
		}
		
		GameManager.Instance.SetActiveBallCtrl( true);
		GameManager.Instance.BallCtrl.PowArrow.gameObject.SetActive( false);
		SetNextState( GAME_STATE.THROW);
	}
	
	
	private void ExexGotoResult()
	{

		GameManager.Instance.SetMoveMainCamera( GameManager.Instance.MainCamera.transform, LocatorPosition.GetTransform( LOCPOS.MCAM_START), 2.0f);
		GameManager.Instance.SetActiveBallCtrl( false);
		SetNextState( GAME_STATE.GOTO_RESULT_WAIT);
	}
	
	private void ExexGotoResultWait()
	{
		if( GameManager.Instance.IsMoveMainCamera())
		{
			return;
		}
		// The state is reset to INIT before GameManager switches to a result screen, so the next
		// GAME_MAIN starts a new game.
		m_isDestroyPin = true;
		PinManager.sDestroyPin();
		SetNextState( GAME_STATE.INIT);

		
		if (GUIMulutiSelect.m_multi_select_flag) {
			GameManager.SetNextState( STATE.MULTIRESULT);
		}
		else {		
			GameManager.SetNextState( STATE.RESULT);
		}
	}
	
	private void ExecRebuildSt()
	{
		// This class never selects REBUILD_ST itself; it is reached through SetNextState. It moves
		// the camera to the end locator and lowers the lift, and REBUILD_WAITLIFT then records the
		// pin count once both have stopped, so SETUP_LANE can rebuild with it.
		GameManager.Instance.FaceUIChange( false);
		GameManager.Instance.TopLeftUI.SetActive( true);
		GameManager.Instance.TopRightUI.SetActive( true);
		foreach( Transform u in GameManager.Instance.TopLeftUI.transform)
		{
			u.gameObject.SetActive( true);
		}
		
		GameManager.Instance.SetMoveMainCamera( GameManager.Instance.MainCamera.transform, LocatorPosition.GetTransform( LOCPOS.MCAM_END), 2.0f);		
		GameManager.Instance.SetActiveBallCtrl( false);
		
		// 下げとく
		PinManager.Instance.SetMovePinLift(2);
		
		SetNextState( GAME_STATE.REBUILD_WAITLIFT);
	}
	
	private void ExecRebuildWaitLift()
	{
		if( GameManager.Instance.IsMoveMainCamera()) {
			return;
		}
		if ( PinManager.Instance.IsMovePinLift()) {
			return;
		}
		int pinCount = 0;
		m_RebuildPinCount = PinManager.GetPinCount( ref pinCount);

		SetNextState( GAME_STATE.SETUP_LANE);
	}	
	private void ExecNoGutter()
	{
		// Also reached only through SetNextState. It waits for the guard to stop moving, then
		// returns to THROW.
		if( GameManager.Instance.StageMan.IsMoveGuard()) {
			return;
		}
		
		SetNextState( GAME_STATE.THROW);
	}
	#endregion
	
	#region カスタムスコア
	/// <summary>
	/// 表示されるスコアを表示されるように書き換え
	/// </summary>
	private void RatingScore()
	{
		// For each player, recomputes the frame totals from the throw slots: a frame scores its
		// own pins plus its bonus, then adds the previous frame's total. Frames still waiting for
		// bonus throws keep -2 or -1. Example: a strike followed by 3 and 4 gives totals of 17 and
		// 24. m_frameScore receives each player's values in turn.
		for(int p=0; p < GameManager.GetMultiNum(); ++p)
		{
			string debugLog = "[" + p + "] : SC : ";
			for(int i=0; i < m_frameScore.Length; ++i){
				
				//通常の場合
				if(m_frameScores[p][i] > 0){
					
					
					//倒したピンの数が前回より多い場合になるとラグが発生
					//ラグを抑える
					if(i > 0){
						// The display copy is updated only when the value is not below the
						// previous frame's value.
						if(m_frameScores[p][i] >= m_frameScores[p][i-1]){
							m_frameScoresForView[p][i] = m_frameScores[p][i];
						}
					}else{
							m_frameScoresForView[p][i] = m_frameScores[p][i];
					}
					
					debugLog +=  m_frameScoresForView[p][i] + ",";
				}
				int result = 0;
				//最後のターンに到達したら
				if(i >= 9)
				{
					
					int frame1P = 0; //最初の投球
					int frame2P = 0; //2回目の投球
					int frame3P = 0; //３回目の投球
					
					frame1P = m_framePinCounts[p][i*2];
					frame2P = m_framePinCounts[p][i*2+1];
					frame3P = m_framePinCounts[p][i*2+2];
					
					
					if(frame1P == -4 || frame2P == -4){
						break;
					}
					
					// A slot holding -3 counts as zero pins.
					if(frame1P == -3){
						frame1P = 0;
					}
					if(frame2P == -3){
						frame2P = 0;
					}
					
					if(frame1P < 10 && frame2P < 10 && frame1P + frame2P < 10){
						frame3P = 0;
					}
					//終了チェック
					if(frame3P < 0){
						break;
					}
					
					//10 flame目の計算
					 result = frame1P + frame2P + frame3P;
					if(!Property.release)
					{
						Debug.Log( result + " = " + frame1P + " + " + frame2P+ " + " + frame3P);
					}
					
					m_frameScore[i]  = result;
					m_frameScore[i] += m_frameScore[i -1];
					
					m_frameScores[p][i] = result;
					m_frameScores[p][i] += m_frameScores[p][i -1];
					
					if(p+1 >= GameManager.GetMultiNum())
					{
						m_isEndGame = true;
					}
					break;
				}
				
				// A value above 10 is already a running total and is skipped. Smaller values are
				// recomputed on each pass, which gives the same result again.
				if(m_frameScores[p][i] > 10)
				{
					continue;
				}
				
				else if(m_frameScores[p][i] == -2)
				{
					//ストライク
					int fram1P = 0;
					int fram2P = 0;
					int fram3P = 0;
					fram1P = m_framePinCounts[p][(i+1)*2];
					fram2P = m_framePinCounts[p][(i+1)*2+1];
					fram3P = m_framePinCounts[p][(i+1)*2+2];
					// The bonus for a strike in frame 8 comes from slots 18 and 19, because the
					// tenth frame stores each throw separately. After a strike in the next frame,
					// the bonus is that 10 plus the first slot of the frame after it. Otherwise it
					// is the next frame's two throws. The frame is skipped while any of these is
					// still pending.
					if(i == 8){
						if(fram1P < 0 || fram2P < 0)
						{
							continue;
						}
						result  += fram1P + fram2P;
					}else if(fram1P >= 10){
						if(fram1P < 0 || fram3P < 0)
						{
							continue;
						}
						result += fram1P + fram3P;
					}else{
						if(fram2P < 0)
						{
							continue;
						}
						result += fram1P + fram2P;
					}
					
					
					if(!Property.release)
					{
						Debug.Log("StrikeTmp : " + fram1P + "/" + fram2P +  "/" + fram3P);
					}
				}
				else if(m_frameScores[p][i] == -1){
					//スペア
					int fram1P = 0;
					fram1P = m_framePinCounts[p][(i+1)*2];
					
					// The spare bonus is the next frame's first throw; the frame is skipped while
					// that throw is pending.
					if(fram1P < 0){
						continue;
					}
					
					result  += fram1P;
					
				}else if(m_framePinCounts[p][i*2] < 0 && m_framePinCounts[p][i*2+1] < 0)
				{
					break;
				}

					
				// Adds the frame's own slots, skipping negatives, so a strike counts 10 from its
				// first slot because its second slot stays -4.
				if(m_framePinCounts[p][i*2+1] >= 0)
				{
					result 					+= m_framePinCounts[p][i*2+1];
				}
				
				
			
				if(m_framePinCounts[p][i*2] >= 0)
				{
					result 					+= m_framePinCounts[p][i*2];
				}
					
				
				
				// A total is written only for frames already reached, and it is made cumulative by
				// adding the previous frame's total.
				if(i <= m_frameCount && result >= 0)
				{
					m_frameScore[i]  = result;
					m_frameScores[p][i] = result;
					
					if(i > 0)
					{
						m_frameScore[i]  += m_frameScore[i -1];
						m_frameScores[p][i] += m_frameScores[p][i -1];
					}
				}
				
				
				if(!Property.release)
				{
					Debug.Log("[" + i + "] : " + m_frameScore[i] + "/" + m_frameScores[p][i]);
				}
			}
		}
		LogScoreForView();
	}
	
	public void LogScoreForView()
	{
		// For each of four players, copies GameManager's totals into the display arrays frame by
		// frame. It stops at the first frame whose total is negative, or whose two throws are not
		// both positive and which is not a strike.
		for(int p=0; p < m_PlayerMax; ++p){
			int [] scores = GameManager.GetSocrePlayer( p);
			int [] hit = GameManager.GetScoreFramePlayer( p);
			
			string debugLog = string.Empty;
			for(int i=0; i<10; ++i)
			{
				if(scores[i] >= 0 && ((hit[i*2] > 0 && hit[i*2+1] > 0) || hit[i*2] == 10))
				{
					debugLog +=	scores[i] + ",";
					
					m_frameScoresForView[p][i] = scores[i];
				}else
				{
					break;
				}
				
			}
			
			if(!Property.release)
			{
				Debug.Log("Player[" + p + "] : " + debugLog);
			}
		}
		
		
	}
	#endregion
}
