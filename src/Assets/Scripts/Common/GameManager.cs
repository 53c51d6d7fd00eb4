/*
 * Runs the app's screen flow from one scene component: Update dispatches on a static STATE value
 * to one Exec method per screen. Each Exec method usually waits for TweenMover to report that
 * panel motion has finished, then polls GUIManager buttons, moves panels, plays sounds and calls
 * SetNextState. While a game is being played, the in-game substate and score tables live in a
 * StateGameMain instance, which static helpers expose through Instance. When a game ends, the
 * result branch derives a point total, compares it with the stage's clear norm, unlocks the next
 * game and stores best values. Per-player running totals and strike streaks serve multiplayer and
 * the strike, double, turkey and spare effects, and Data and PlayerState are saved on pause or
 * quit.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Awake publishes the component through the static Instance, so every static helper below that
/// reads Instance needs Awake to have run first.
/// </summary>
public class GameManager: MonoBehaviour
{
    public BallController BallCtrl;
    public GameObject pin_display;
    public StageManager StageMan;
    public Score GameMainScore;

    public GameObject ClickSound;
    public FPS FPSObj;
    public GameObject FaceUI;
    public GameObject TopLeftUI;
    public GameObject TopRightUI;
    public exSpriteFont StageNameText;
    public exSpriteFont PlayerNumText;
    public ScoreDirection ScoreDirection;
    public TweenMover Ranking_Dialog;

    /// <summary>
    /// Assigned in Awake and read by Instance, so static helpers such as GetGameState, GetSocre and
    /// GetFpsRate throw a null reference if they are called before any GameManager has woken.
    /// </summary>
    private static GameManager m_Instance = null;
    /// <summary>
    /// Flipped by the "Debug" button in OnGUI, and gates the rest of the debug overlay.
    /// </summary>
    public static bool m_IsOnGuiDbg = false;
    /// <summary>
    /// Holds the in-game substate, pin counts and scores; the static score and frame accessors
    /// below all read through it.
    /// </summary>
    StateGameMain m_GameMain = new StateGameMain();

    /// <summary>
    /// Static, so GetState and SetNextState work without a reference. Awake resets it to INIT, but
    /// m_StateOld and the return-target fields keep whatever value they already had.
    /// </summary>
    static STATE m_State = STATE.INIT;
    static STATE m_StateOld = STATE.INIT;
    /// <summary>
    /// Screen that closing the ball collection returns to; SetNextState records it when the ball
    /// collection is opened.
    /// </summary>
    public static STATE m_StateBall = STATE.NONE;
    /// <summary>
    /// Screen that closing the zombie collection returns to; SetNextState writes it when the zombie
    /// collection is opened, and also when the shop is opened.
    /// </summary>
    public static STATE m_StateZombie = STATE.NONE;
    public static STATE m_StateShop = STATE.NONE;

    /// <summary>
    /// Selected stage and game; StageGameNum packs them as stage*100+game.
    /// </summary>
    public static int m_StageNum = 0;
    public static int m_GameNum = 0;
    /// <summary>
    /// Packed stage and game that the result screen's "next" button starts; computed in
    /// ExecGameMain when a game reaches RESULT.
    /// </summary>
    public static int m_NextGameNum = 0;
    public static bool m_IsGutter = false;
    /// <summary>
    /// Set to true when the pause menu opens from the game, and cleared on resume or when the ball
    /// collection returns to the game.
    /// </summary>
    public static bool m_PoseMenuFlag = false;

    Camera m_MainCamera = null;
    MotionBlur m_MainCamBlur = null;
    Camera m_UICamera = null;
    /// <summary>
    /// One-shot guard so the result panel's scale animation starts once per visit; every exit from
    /// ExecResult sets it back to true.
    /// </summary>
    bool m_ResultFlag = true;
    /// <summary>
    /// Same one-shot guard for the multiplayer result panel.
    /// </summary>
    bool m_MultiResultFlag = true;

    //マルチ対応********************
    public static int m_player1nowscore = 0;
    /// <summary>
    /// Running totals shown during a multiplayer game. PlayerScoreSet only raises them and
    /// PlayerScoreReset zeroes them.
    /// </summary>
    public static int m_player2nowscore = 0;
    public static int m_player3nowscore = 0;
    public static int m_player4nowscore = 0;
    /// <summary>
    /// Labels that ExecGameMain rewrites every frame: totals in multiplayer, blank otherwise.
    /// </summary>
    public exSpriteFont m_player1score;
    public exSpriteFont m_player2score;
    public exSpriteFont m_player3score;
    public exSpriteFont m_player4score;
    public exSpriteFont m_playerchange;

    //**カメラ移動**
    float m_MoveCamTime = 0f;
    /// <summary>
    /// Length in seconds of the current camera move. A value above zero means a move is running; 0
    /// (the initial value) and -1 (after a move ends) both mean idle.
    /// </summary>
    float m_MoveCamTimeLength = 0f;

    //ピン状態をチェックする間隔
    public float PinCheckSecond = 5f;
    //指定時間内にピンが移動した量
    public float PinCheckMagnitude = 1f;

    // ストライク連続カウント
    public int[] strike_continuation_count;

    /// <summary>
    /// Lets ScoreCheck start at most one score effect; ScoreCheck clears it when it plays one, and
    /// Awake sets it back to true.
    /// </summary>
    public bool scorecheckFlag = true;

    public static GameManager Instance
    {
        get{ return m_Instance; }
    }

    public static int StageGameNum
    {
        get
        {
            // Example: stage 3, game 7 gives 307. ExecResult splits the value back with /100 and
            // %100, so the game number has to stay below 100.
            return m_StageNum * 100 + m_GameNum;
        }
    }

    public static int NextGameNum
    {
       get{ return m_NextGameNum; }
    }

    public Camera MainCamera
    {
        get{ return m_MainCamera; }
    }
    
    public Camera UICamera
    {
        get{ return m_UICamera; }
    }

    /// <summary>
    /// Caches the two cameras by object name, turns motion blur off and sets INIT, so the first
    /// Update runs ExecInit.
    /// </summary>
    void Awake ()
    {
        m_Instance = this;

        m_IsOnGuiDbg = false;
        scorecheckFlag = true;
        m_ResultFlag = true;
        m_MultiResultFlag = true;

        m_State = STATE.INIT;
        
        GameObject objfind = null;
        
        m_MainCamera = null;
        // ExecInit dereferences MainCamera on the first frame, so the scene needs an object with
        // this exact name carrying a Camera.
        objfind = GameObject.Find("Main Camera");
        if (objfind != null)
        {
            // camera is Unity's legacy shortcut for the object's Camera component.
            m_MainCamera = objfind.camera;
            
            MotionBlur mblur = m_MainCamera.gameObject.GetComponent<MotionBlur>();
            if (mblur != null)
            {
                m_MainCamBlur = mblur;
                // Motion blur starts disabled, and nothing in this class turns it back on.
                m_MainCamBlur.enabled = false;
            }
        }

        m_UICamera = null;
        objfind = GameObject.Find("UICamera");
        if (objfind != null)
        {
            m_UICamera = objfind.camera;
        }

        FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");

    }


    /// <summary>
    /// Runs exactly one Exec method per frame. States without a case here, such as TUTORIAL,
    /// ITEMDIALOG or the invite bonus states, do nothing in this switch, so something outside it
    /// has to move the game out of them.
    /// </summary>
    void Update ()
    {
        switch (m_State)
        {
            // A state change made inside an Exec method takes effect on the next frame, because
            // the case for this frame has already been chosen.
            case STATE.INIT:            ExecInit        (); break;
            case STATE.TITLE:           ExecTitle       (); break;
            case STATE.INVITE_CHECK:    ExecInviteCheck (); break;
            case STATE.START:           ExecStart       (); break;
            case STATE.MENU:            ExecMenu        (); break;
            case STATE.ZOMBIECOLLECTION:ExecZombieCollection (); break;
            case STATE.BOWLCOLLECTION:  ExecBowlCollection   (); break;
            case STATE.PAUSE_MENU:      ExecPauseMenu   (); break;
            case STATE.STAGE_SELECT:    ExecStageSelect (); break;
            case STATE.GAME_SELECT:     ExecGameSelect  (); break;
            case STATE.PLAYER_SELECT:   ExecPlayerSelect(); break;
            case STATE.GAME_MAIN:       ExecGameMain    (); break;
            case STATE.BALLSELECT:      ExecBallSelect  (); break;
            case STATE.RESULT:          ExecResult      (); break;
            case STATE.RANKINGDIALOG:   ExecRankingDialog   (); break;
            case STATE.OPTION:          ExecOption      (); break;
            case STATE.SHOP:            ExecShop        (); break;
            case STATE.HELP:            ExecHelp        (); break;
            case STATE.FRIEND:          ExecFriend      (); break;
            case STATE.HOWTO:           ExecHowTo       (); break;
            case STATE.RANKING:         ExecRanking     (); break;
            case STATE.MULTISELECT:     ExecMultiSelect     (); break;
            case STATE.MULTIRESULT:     ExecMultiResult     (); break;
            //-- no action
            default:                                    break;
        }

        // CheckTutorial runs after the Exec method, so it already sees a state set this frame. The
        // camera timer advances every frame in every state.
        CheckTutorial();
        ExecMoveMainCamera();
    }

    void OnGUI ()
    {
        // The debug overlay is drawn only in non-release builds that also have drawOnGui set.
        if (Property.release || !Property.drawOnGui) return;

        if (GUI.Button(new Rect(10, 130, 100, 40), "Debug"))
        {
            m_IsOnGuiDbg = !m_IsOnGuiDbg;
        }

        if (!m_IsOnGuiDbg) return;

        EL_Singleton<PinManager>.Instance.PinOnGUI();

        //-- GameManagerが管理しているGUI系処理
        m_GameMain.SGM_OnGUI();

        if (GetState() == STATE.GAME_MAIN)
        {
            if (GUI.Button(new Rect(130, 130, 100, 40), "Ball[" + BallCtrl.CurrentBallId + "]"))
            {
                // Cycles the ball id 0 → 1 → 2 → 0.
                BallCtrl.SetBallNumber(BallCtrl.CurrentBallId < 2 ? BallCtrl.CurrentBallId + 1 : 0);
            }
        }
    }

    public static STATE GetState()
    {
        return m_State;
    }

    public static STATE GetStateOld()
    {
        return m_StateOld;
    }

    /// <summary>
    /// Records the return targets before the equality check, so even a request for the current
    /// state can update them. Example: GAME_MAIN → BOWLCOLLECTION stores GAME_MAIN in m_StateBall.
    /// Returning to BOWLCOLLECTION from BALLCOLLECTIONDIALOG or TUTORIAL keeps that value, so
    /// "back" still leads to the game. Returns false and leaves m_State and m_StateOld unchanged
    /// when the requested state is already current.
    /// </summary>
    public static bool SetNextState(STATE state)
    {
        //メニュー画面をつなげるための
        if (state == STATE.BOWLCOLLECTION && m_State != STATE.BALLCOLLECTIONDIALOG && m_State != STATE.TUTORIAL)
        {
            m_StateBall = m_State;
        }

        //メニュー画面をつなげるための
        if (state == STATE.ZOMBIECOLLECTION && m_State != STATE.ZOMBIECOLLECTIONDIALOG && m_State != STATE.INCENTIVEDIALOG)
        {
            m_StateZombie = m_State;
        }
        if (state == STATE.SHOP && m_State != STATE.ZOMBIECOLLECTIONDIALOG)
        {
            m_StateZombie = m_State;
        }

        if (state == m_State) return false;

        // m_StateOld is only one step deep. Option, Shop and Help use it for "back", so after
        // PAUSE_MENU → OPTION, "back" returns to PAUSE_MENU.
        m_StateOld = m_State;
        m_State = state;
        
        if (!Property.release) Debug.Log("State : " + m_StateOld + " => " + m_State);
        return true;
    }

    public static GAME_STATE GetGameState()
    {
        return Instance.m_GameMain.State;
    }

    public static void SetNextGameState(GAME_STATE state)
    {
        Instance.m_GameMain.SetNextState (state);
    }

    /// <summary>
    /// Saving on pause as well as on quit stores progress whenever the app goes to the background.
    /// </summary>
    void OnApplicationPause(bool iPause)
    {
        if (iPause)
        {
            OnApplicationQuit();
        }
    }

    void OnApplicationQuit()
    {
        PlayerState.Save();
        Data.Save();
    }

    // FPSレートを取得
    public static float GetFpsRate()
    {
        // Reads the current speed rate from the FPS component wired in the inspector.
        return Instance.FPSObj.speedRate;
    }
    // FPSレートを設定
    public static void SetFpsRate(float rate)
    {
    }
    // FPSレートを遅延実行で設定
    public static void SetFpsRateDelay(float rate, float delay)
    {
        // The coroutine runs on Instance because a static method has no MonoBehaviour to host it;
        // Unity stops it if that object is disabled or destroyed.
        Instance.StartCoroutine(SetFpsRateDelayIE(rate, delay));
    }
    public static IEnumerator SetFpsRateDelayIE(float rate, float delay)
    {
        yield return new WaitForSeconds(delay);
        SetFpsRate(rate);
    }

    /// <summary>
    /// Runs for a single frame: it loads saved data, hides the 3D view and the ball, starts the
    /// title music, prepares the title textures, then moves to TITLE.
    /// </summary>
    void ExecInit ()
    {
        // The main camera stays off through the menus; ExecPlayerSelect turns it on when a game
        // starts.
        MainCamera.enabled = false;
        
        Data.InitData();
        PlayerState.Init();
        PlayerState.Load();
        ItemState.Load();

        SetActiveBallCtrl(false);

        //BGM再生
        SoundMan.PlayBGM("Title", 0.0f, EL_Singleton<SoundMan>.Instance.g_VolumeBGM);

        //ゾンビ図鑑をONにする
        GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.ZOMBIECOLLECTION].TargetObj.gameObject.SetActive(true);

        //ロゴロード
        GUIManager.Instance.LoadLogoTexture();

        //タイトル背景ロード
        GUIManager.Instance.LoadTitleBgTexture();

        // TITLE is entered on the next frame.
        SetNextState(STATE.TITLE);
    }

    void ExecTitle ()
    {
        // Input is ignored until tweens finish, so a tap during a panel animation is lost rather
        // than queued.
        if (TweenMover.IsMoveEnd() && GUIManager.IsButtonPressed("TapToStart"))
        {
            SoundMan.StopBGM(0.0f);
            SoundMan.PlayBGM("Menu", 2.0f, EL_Singleton<SoundMan>.Instance.g_VolumeBGM);

            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.START);
            
            GUIManager.Instance.LoadCommonBgTexture();

            // INVITE_CHECK lasts one frame and then hands over to START.
            SetNextState(STATE.INVITE_CHECK);
            onClickSound();
        }
    }
    
    void ExecInviteCheck()
    {
        // Only sends the request and moves on without waiting; ExecStart later reads the outcome
        // through checkInviteOwnSucceed.
        Native.RequestInviteCheck();
        SetNextState(STATE.START);
    }

    /// <summary>
    /// The else-if chain handles at most one action per frame, and a pending invite bonus takes
    /// priority over every button.
    /// </summary>
    void ExecStart()
    {
        if (TweenMover.IsMoveEnd())
        {
            if (checkInviteOwnSucceed())
            {
                getInviteOwnBonus();
                SetNextState(STATE.INVITE_OWN_BONUS);
            }
            else if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.START))
            {
                // The stage select panel is activated before PanelBack, so it is there when the
                // transition starts.
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.SetActive(true);
                GUIStageSelect.StageStartFlag = true;
                
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.START);
                
                // A negative id means no ball is chosen, so ball 0 is selected before any game can
                // start.
                if(BallCtrl.CurrentBallId < 0) BallCtrl.SetBallNumber(0);
                SetActiveBallCtrl(false);

                GUIManager.Instance.LoadCommonBgTexture();
                
                SetNextState(STATE.STAGE_SELECT);
                onClickSound();
            }
            else if (GUIManager.IsButtonPressed("MultiPlayButton"))
            {
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MULTISELECT].TargetObj.gameObject.SetActive(true);
                
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.START);
                
                if(BallCtrl.CurrentBallId < 0) BallCtrl.SetBallNumber(0);
                SetActiveBallCtrl(false);

                GUIManager.Instance.LoadCommonBgTexture();
                
                GUIMulutiSelect.m_multi_start_flag = true;
                // Multiplayer starts with 2 players selected; GetMultiNum reads this value.
                GUIMulutiSelect.m_select_player_num = 2;
                
                SetNextState(STATE.MULTISELECT);
                onClickSound();
            }
            else if (GUIManager.Instance.IsPressMoveButton(GUIManager.PANEL_KIND.OPTION))
            {
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.OPTION].TargetObj.gameObject.SetActive(true);
                
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.OPTION);
                SetNextState(STATE.OPTION);
                onClickSound();
            }
            else if (GUIManager.Instance.IsPressMoveButton(GUIManager.PANEL_KIND.HELP))
            {
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.HELP].TargetObj.gameObject.SetActive(true);

                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.HELP);
                SetNextState(STATE.HELP);
                onClickSound();
            }
            else if (GUIManager.Instance.IsPressMoveButton(GUIManager.PANEL_KIND.FRIEND))
            {
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.FRIEND].TargetObj.gameObject.SetActive(true);
                
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.FRIEND);
                SetNextState(STATE.FRIEND);
                onClickSound();
            }
            else if (GUIManager.Instance.IsPressMoveButton(GUIManager.PANEL_KIND.RANKING))
            {
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.RANKING);

                SetNextState(STATE.RANKING);
                onClickSound();
            }
            else if (GUIManager.IsButtonPressed("ValneTixButton"))
            {
                Native.goDeveloperSite();
                onClickSound();
            }
            else if (GUIManager.IsKeyEscape())
            {
                // Escape on the start screen quits the app.
                Native.applicationQuit();
            }

        }
    }
    
    void ExecMenu ()
    {

    }

    void ExecZombieCollection ()
    {
        // Returns to whichever screen SetNextState recorded in m_StateZombie when the collection
        // opened.
        if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.ZOMBIECOLLECTION) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.ZOMBIECOLLECTION);

                SetNextState(m_StateZombie);
                onCancelSound();
            }
        }
    }

    void ExecBowlCollection ()
    {
        if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.BOWLCOLLECTION) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.BOWLCOLLECTION);

                // When the collection was opened from the game, the ball is shown again and the
                // pause flag cleared; the second argument is true unless the ball is in its moving
                // state.
                if (m_StateBall == STATE.GAME_MAIN)
                {
                    BallCtrl.SetActive (true, BallController.State != BallController.STATE_BALL_MOVE);
                    m_PoseMenuFlag = false;
                }

                SetNextState(m_StateBall);
                onCancelSound();
            }
        }
    }
    
    void ExecPauseMenu ()
    {
        // Option and Help opened from here record PAUSE_MENU in m_StateOld, so their "back"
        // returns to this menu.
        if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.IsButtonPressed("PoseOptionButton"))
            {
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.OPTION);
                
                SetNextState(STATE.OPTION);
                onClickSound();
            }
            else if (GUIManager.IsButtonPressed("PoseHelpButton"))
            {
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.HELP);
                
                SetNextState(STATE.HELP);
                onClickSound();
            }
            else if (GUIManager.IsButtonPressed("PoseBackButton") || GUIManager.IsButtonPressed("ResumeButton") || GUIManager.IsKeyEscape())
            {
                // Resuming restores the ball the same way ExecBowlCollection does, then closes the
                // menu panel.
                BallCtrl.SetActive (true, BallController.State != BallController.STATE_BALL_MOVE);
                GUIManager.Instance.PanelClose(GUIManager.PANEL_KIND.MENU);

                SetNextState(STATE.GAME_MAIN);
                m_PoseMenuFlag = false;
                onCancelSound();
            }
        }
    }

    void ExecStageSelect ()
    {
        // The flag is raised outside this class together with m_StageNum; here it is consumed and
        // cleared, so the stage is loaded only once.
        if (GUIStageSelect.StageSelectFlag)
        {
            //-- 選択した番号で更新する
            Instance.StageMan.ClearStage();
            Instance.StageMan.SetStageNumber(m_StageNum);
            GUIStageSelect.StageSelectFlag = false;
            SetNextState (STATE.GAME_SELECT);
        }
        else if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.Instance.IsPressMoveButton(GUIManager.PANEL_KIND.START) || GUIManager.IsKeyEscape())
            {
                // "Back" from stage select goes to the multiplayer setup if the game flow came
                // from there, and clears the multi flag on the way.
                if (!GUIMulutiSelect.m_multi_select_flag)
                {
                    GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.START);
                    SetNextState(STATE.START);
                }
                else
                {
                    GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.MULTISELECT);
                    SetNextState(STATE.MULTISELECT);
                    GUIMulutiSelect.m_multi_select_flag = false;
                }
                onCancelSound();
            }
        }
        
    }
    
    void ExecGameSelect ()
    {
        if (TweenMover.IsMoveEnd())
        {
        }
        
        // Waits for the external game-select flag, then hands over to PLAYER_SELECT and closes the
        // stage panel.
        if (GUIStageSelect.m_gameSelectFlag)
        {
            SetNextState(STATE.PLAYER_SELECT);
            GUIManager.Instance.PanelClose(GUIManager.PANEL_KIND.STAGESELECT);
            GUIStageSelect.m_gameSelectFlag = false;
        }
    }
    
    void ExecPlayerSelect()
    {
        // The streak array is reallocated on every frame of this state, so every game, including a
        // retry, starts with zero streaks for up to four players, indexed by
        // StateGameMain.PlayerNum.
        strike_continuation_count = new int[4];
        if (GUIStageSelect.NextStateFlag)
        {
            // Switches to GAME_MAIN, resets the in-game substate to INIT and clears the score, in
            // that order, before the game's first frame.
            SetNextState(STATE.GAME_MAIN);
            //-- メインに遷移する
            SetNextGameState (GAME_STATE.INIT);
            GameMainScore.ScoreReset();
            GUIStageSelect.NextStateFlag = false; 

            MainCamera.enabled = true;
            
            //タイトル表示
            StageParam stagepram = ParamManager.GetStageParamId(m_StageNum * 100 + m_GameNum);
            StageNameText.gameObject.SetActive(true);
            // The stage parameter for the packed stage/game id has to exist, and viewName is
            // indexed by the current language.
            StageNameText.text = stagepram.viewName[Property.LanguageIndex];
            
            PlayerNumText.gameObject.SetActive(true);
            PlayerNumText.text = "";
            
            // Totals are zeroed before the labels are rebuilt, so a new multiplayer game never
            // starts with the previous game's numbers.
            PlayerScoreReset();
            PlayerTextSet();
            
            Common.GarbageCollection();
        }
    }
    
    void ExecGameMain ()
    {
        // The in-game substate updates first; a switch to RESULT made during this call is picked
        // up by the check further down in the same frame.
        m_GameMain.Update ();

        // Once the ball-select close animation has finished while m_StateOld is still BALLSELECT,
        // the pin display and stage title are shown again. This repeats every frame until
        // m_StateOld changes.
        if (!GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.BALLSELECT].TargetObj.gameObject.animation.IsPlaying("BallSelectClose") 
            && m_StateOld == STATE.BALLSELECT)
        {
            StageParam stagepram = ParamManager.GetStageParamId(m_StageNum * 100 + m_GameNum);
            
            //タイトル表示
            pin_display.SetActive(true);
            StageNameText.gameObject.SetActive(true);
            StageNameText.text = stagepram.viewName[Property.LanguageIndex];
        }

        // These are separate ifs, not else-ifs, so each button pressed in the same frame runs its
        // own branch.
        if (TweenMover.IsMoveEnd())
        {
            //メニュー
            if (GUIManager.IsButtonPressed("MenuButton"))
            {
                BallCtrl.SetActive (false, false);
                pin_display.SetActive(false);
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.MENU].TargetObj.gameObject.SetActive(true);
                GUIManager.Instance.PanelScale(GUIManager.PANEL_KIND.MENU);
                
                m_PoseMenuFlag = true;
                SetNextState(STATE.PAUSE_MENU);
                onClickSound();
            }
            //ボール選択
            if (GUIManager.IsButtonPressed("BallSelectButton"))
            {
                BallCtrl.SetActive (false, false);
                pin_display.SetActive(false);
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.BOWLCOLLECTION);
                
                SetNextState(STATE.BOWLCOLLECTION);
                onClickSound();
            }
            //アイテム
            if (GUIManager.IsButtonPressed("Item0SelectButton"))
            {
                BallCtrl.SetActive (false, false);
                pin_display.SetActive(false);
                GUIManager.Instance.PanelScale(GUIManager.PANEL_KIND.ITEMDIALOG);
                
                SetNextState(STATE.ITEMDIALOG);
                onClickSound();
            }
            //遊びかた
            if (GUIManager.IsButtonPressed("HowToButton"))
            {
                BallCtrl.SetActive (false, false);
                pin_display.SetActive(false);
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.HOWTO);
                
                SetNextState(STATE.HOWTO);
                onClickSound();
            }
        }

        // ExecGameMain runs only while the state is GAME_MAIN, so this block runs only on the
        // frame on which something in this call switched to RESULT, which is once per finished
        // game.
        if (m_State == STATE.RESULT)
        {
            //クリアクリアチェック
            StageParam stageParam = ParamManager.GetStageParamId(StageGameNum);

            if (stageParam != null)
            {
                if (!Property.release)
                {
                    Debug.Log("isNorma : " + StateGameMain.BreakPoint + " >= " + stageParam.clearNorma);
                }

                // Next game example: 307 → 308. From 309 the result is 310, whose last two digits
                // are 10, so it becomes (3+1)*100 = 400, the first game of stage 4. Each stage
                // therefore holds games 0–9.
                GameManager.m_NextGameNum = StageGameNum + 1;
                if (GameManager.m_NextGameNum % 100 == 10)
                {
                    GameManager.m_NextGameNum = ((GameManager.m_NextGameNum / 100) + 1) * 100;
                }

                // Points are (break points + final total) times the bonus for the final total,
                // truncated to int. Example: 50 break points and a total of 180 give (50+180)*1.5
                // = 345.
                int PlayerBreakPoint = (int)((StateGameMain.BreakPoint + GetSocre()[9]) * GetScoreBonus(GetSocre()[9]));

                if (PlayerBreakPoint >= stageParam.clearNorma)
                {
                    // Reaching the norm records the clear and unlocks the next packed id computed
                    // above.
                    Native.TrackClearGame(StageGameNum);

                    //次のステージをアンロック
                    Data.SetUnlockStage(GameManager.m_NextGameNum);
                }

                // ハイスコア保存
                if (GetSocre()[9] > Data.GetGameScore(StageGameNum))
                {
                    // Best score and best points are each stored only when they beat the saved
                    // value for this stage and game.
                    Data.SetGameScore(StageGameNum, GetSocre()[9]);
                }
                // ハイポイント保存
                if (PlayerBreakPoint > Data.GetGamePoint(StageGameNum))
                {
                    Data.SetGamePoint(StageGameNum, PlayerBreakPoint);
                }
                
                // Ranking points are added after every finished game, whether or not the stage was
                // cleared.
                Data.AddRankingPoint(PlayerBreakPoint);
            }
            
        }
        
        
        if(GUIMulutiSelect.m_multi_select_flag)
        {
            // PlayerNum is zero-based, so the label shows PLAYER 1–4.
            PlayerNumText.text = GameStrings.GetString("PLAYER") + " " + (StateGameMain.PlayerNum + 1);
            
            // 現在のスコア表示
            m_player1score.text = "" + m_player1nowscore + "";
            m_player2score.text = "" + m_player2nowscore + "";
            m_player3score.text = "" + m_player3nowscore + "";
            m_player4score.text = "" + m_player4nowscore + "";
            
            // With 2 or 3 players, the labels of the absent players are blanked after being
            // written.
            if (GetMultiNum() == 2)
            {
                m_player3score.text = "";
                m_player4score.text = "";
            }
            else if(GetMultiNum() == 3)
            {
                m_player4score.text = "";
            }
        }
        else
        {
            m_player1score.text = "";
            m_player2score.text = "";
            m_player3score.text = "";
            m_player4score.text = "";
        }
        
        
    }
    
    void ExecBallSelect ()
    {
        if (TweenMover.IsMoveEnd())
        {
            // Closing replays the "BallSelectClose" animation, which ExecGameMain watches to bring
            // back the title and pin display.
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.BALLSELECT) || GUIManager.IsKeyEscape())
            {
                BallCtrl.SetActive (true, BallController.State != BallController.STATE_BALL_MOVE);
                
                SetNextState(STATE.GAME_MAIN);
                
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.BALLSELECT].TargetObj.gameObject.animation.Play("BallSelectClose");
                onCancelSound();
            }
        }
    }

    /// <summary>
    /// Scales in the result panel once, then polls three exit flags raised by the result GUI. The
    /// score reset and pin display hide at the end run on every frame of this state, even while
    /// tweens are still moving.
    /// </summary>
    void ExecResult ()
    {
        if (TweenMover.IsMoveEnd())
        {
            if (m_ResultFlag)
            {
                GUIManager.Instance.PanelScale(GUIManager.PANEL_KIND.RESULT);
                m_ResultFlag = false;
            }
            
            if (GUIResult.StartFlag)
            {
                //メイン表示なし
                Instance.MainCamera.enabled = false;
                
                SoundMan.StopBGM(0.0f);
                SoundMan.PlayBGM("Menu", 2.0f, EL_Singleton<SoundMan>.Instance.g_VolumeBGM);
                
                SetNextState(STATE.STAGE_SELECT);
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.SetActive(true);
                GUIManager.Instance.PanelScale(GUIManager.PANEL_KIND.STAGESELECT);
                m_ResultFlag = true;
                GUIStageSelect.StageStartFlag = true;
                PlayerState.Save ();
                Common.GarbageCollection();
                
                GUIResult.StartFlag = false;
            }

            if (GUIResult.RetryFlag)
            {
                // Retry raises NextStateFlag, so ExecPlayerSelect starts the same game again on
                // its first frame.
                SetNextState(STATE.PLAYER_SELECT);
                GUIManager.Instance.PanelClose(GUIManager.PANEL_KIND.RESULT);
                m_ResultFlag = true;
                GUIStageSelect.NextStateFlag= true;
                GUIResult.RetryFlag = false;
                PlayerState.Save ();
                Common.GarbageCollection();
            }
            
            if (GUIResult.NextFlag)
            {
                SetNextState(STATE.PLAYER_SELECT);
                GUIManager.Instance.PanelClose(GUIManager.PANEL_KIND.RESULT);
                m_ResultFlag = true;
                GUIStageSelect.NextStateFlag= true;
                GUIResult.NextFlag = false;
                
                // Unpacks the id computed at the end of the game. Example: 400 gives stage 4, game
                // 0.
                int newstage = NextGameNum / 100;
                int newgame = NextGameNum % 100;
                
                m_StageNum = newstage;
                m_GameNum = newgame;
                StageMan.SetStageNumber(m_StageNum);
                
                PlayerState.Save ();
                Common.GarbageCollection();
            }
            
        }
        
        GameMainScore.ScoreReset();
        pin_display.SetActive(false);
    }
    
    void ExecRankingDialog ()
    {
        // Sends the ranking and stays in this state; SuccessPostRanking closes the dialog
        // afterwards.
        if (TweenMover.IsMoveEnd() && GUIManager.IsButtonPressed("SendButton"))
        {
            // クリック音
            onClickSound();
            
            EL_Singleton<RankingController>.Instance.postRanking();
            
            if (!Property.release) Debug.Log ("send");
        }
    }
    
    void ExecOption ()
    {
        if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.OPTION) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.OPTION);
                
                // Returns to whatever screen was current before OPTION, such as START or
                // PAUSE_MENU.
                SetNextState(m_StateOld);
                onCancelSound();
            }
        }
    }

    void ExecShop ()
    {
        if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.SHOP) || GUIManager.IsKeyEscape())
            { 
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.SHOP);
                // Leaving the shop also switches off its native menu button.
                Native.SetShopMenuButton(false);

                SetNextState(m_StateOld);
                onCancelSound();
            }
        }
    }

    void ExecHelp ()
    {
        if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.HELP) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.HELP);
                
                SetNextState(m_StateOld);
                onCancelSound();
            }
        }
    }

    void ExecFriend ()
    {
        if(TweenMover.IsMoveEnd())
        {
            // A pending invited bonus is granted before the back button is looked at.
            if (checkInvitedSucceed())
            {
                getInvitedBonus();
                SetNextState(STATE.INVITE_BONUS);
            }
            else if(GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.FRIEND) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.FRIEND);
                
                SetNextState(STATE.START);
                onCancelSound();
            }
        }
        
    }

    void ExecHowTo()
    {
        if(TweenMover.IsMoveEnd())
        {
            if(GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.HOWTO) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.HOWTO);

                //-- ゲームモードに戻る
                BallCtrl.SetActive (true, BallController.State != BallController.STATE_BALL_MOVE);

                SetNextState(STATE.GAME_MAIN);
                onCancelSound();
            }
        }
    }
    
    void ExecRanking()
    {
        if (TweenMover.IsMoveEnd())
        {
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.RANKING) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.RANKING);
                
                onCancelSound();
            }
        }
    }
    
    void ExecMultiSelect()
    {
        if (TweenMover.IsMoveEnd())
        {
            // The back and "MultiNextButton" checks are separate ifs; the next button marks the
            // flow as multiplayer, which changes where stage select's "back" goes.
            if (GUIManager.Instance.IsPressBackButton(GUIManager.PANEL_KIND.MULTISELECT) || GUIManager.IsKeyEscape())
            {
                GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.START);
                
                SetNextState(STATE.START);
                onCancelSound();
            }
            //さんせいボタンがおされた場合ステージ選択画面へ
            if (GUIManager.IsButtonPressed("MultiNextButton"))
            {
                GUIMulutiSelect.m_multi_select_flag = true;
                
                GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.SetActive(true);
                GUIStageSelect.StageStartFlag = true;
                
                GUIManager.Instance.PanelBack(GUIManager.PANEL_KIND.MULTISELECT);
                
                SetNextState(STATE.STAGE_SELECT);
                
                onClickSound();
            }
        }
    }
    
    void ExecMultiResult()
    {
        // Unlike most screens, this one does not wait for TweenMover before reading input.
        if (m_MultiResultFlag)
        {
            GUIManager.Instance.PanelScale(GUIManager.PANEL_KIND.MULTIRESULT);
            m_MultiResultFlag = false;
        }
        if (GUIManager.IsButtonPressed("GoStartButton") || GUIManager.IsKeyEscape())
        {
            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.START);
            Instance.MainCamera.enabled = false;
            
            SoundMan.StopBGM(0.0f);
            SoundMan.PlayBGM("Menu", 2.0f, EL_Singleton<SoundMan>.Instance.g_VolumeBGM);
            
            PlayerState.Save ();
            Common.GarbageCollection();
            
            SetNextState(STATE.START);
            onClickSound();
            // Clearing the multi flag puts the next game into single-player labelling.
            GUIMulutiSelect.m_multi_select_flag=false;
            m_MultiResultFlag = true;
        }
    }
    
    /// <summary>
    /// Starts tutorial steps, indexed by the saved completion flags, once each. In each pair, the
    /// second step needs the first to be finished; example: with neither 0 nor 1 done, only
    /// BALLSLIDE plays.
    /// </summary>
    void CheckTutorial ()
    {
        switch (m_State)
        {
        case STATE.GAME_MAIN:
            switch (GetGameState())
            {
            case GAME_STATE.THROW:
                if (!Data.GetTutorialEnd(0))
                {
                    TutorialManager.PlayTutorial(TUT_STATE.BALLSLIDE);
                    SetNextState(STATE.TUTORIAL);
                }
                if (!Data.GetTutorialEnd(1) && Data.GetTutorialEnd(0))
                {
                    TutorialManager.PlayTutorial(TUT_STATE.BALLTHROW);
                    SetNextState(STATE.TUTORIAL);
                }
                break;
            case GAME_STATE.ATTACK:
                if (!Data.GetTutorialEnd(2))
                {
                    // The curve tutorial waits until the ball has passed local z 5.0. It does not
                    // switch to TUTORIAL; the ball controller is put into its tutorial state
                    // instead.
                    if(BallCtrl.BallObj.transform.localPosition.z > 5.0f)
                    {
                        TutorialManager.PlayTutorial(TUT_STATE.BALLCURVE);
                        BallController.sSetTutorialState();
                    }
                }
                break;
            default: break;
            }
            break;
        case STATE.RESULT:
            switch (GUIResult.GetState())
            {
            case RESULTSTATE.STAMP:
                if (!Data.GetTutorialEnd(3))
                {
                    TutorialManager.PlayTutorial(TUT_STATE.RESULTBORDER);
                    GUIResult.SetNextState(RESULTSTATE.TUTORIAL);
                }
                if (!Data.GetTutorialEnd(4) && Data.GetTutorialEnd(3))
                {
                    TutorialManager.PlayTutorial(TUT_STATE.RESULTTOTALPOINT);
                    GUIResult.SetNextState(RESULTSTATE.TUTORIAL);
                }
                break;
            case RESULTSTATE.END:
                // The "next" tutorial at the end of the result is shown only when the stage was
                // cleared.
                if (!Data.GetTutorialEnd(5) && StageClearJudgement())
                {
                    TutorialManager.PlayTutorial(TUT_STATE.RESULTTOTALNEXT);
                    GUIResult.SetNextState(RESULTSTATE.TUTORIAL);
                }
                break;
            default: break;
            }
            break;
        case STATE.BOWLCOLLECTION:
            if (!Data.GetTutorialEnd(6))
            {
                TutorialManager.PlayTutorial(TUT_STATE.BALLCOLLECTION);
                SetNextState(STATE.TUTORIAL);
            }
            break;
        default: break;
        }
    }

    public void onClickSound ()
    {
        // Clicks and OK share the same sound effect.
        onOkSound ();
    }

    public void onOkSound ()
    {
        SoundMan.PlaySE (SE_KIND.OK, 0.0f, 1.0f, false);
    }

    public void onCancelSound ()
    {
        SoundMan.PlaySE (SE_KIND.CANSEL, 0.0f, 1.0f, false);
    }

    public void SetActiveBallCtrl(bool isActive)
    {
        if (BallCtrl != null)
        {
            // Visibility and the second flag are set to the same value here.
            BallCtrl.SetActive (isActive, isActive);
            //ballctrlがnull非空参照の問題に対しての処理
        }
    }

    public void SetIsBallRemove(bool state)
    {
        m_GameMain.SetIsBallRemove(state);
    }

    //-- カメラセット
    public void InitMainCameraPos()
    {
        // Places the main camera exactly at the MCAM_END locator, in both position and rotation.
        var pos = LocatorPosition.GetTransform (LOCPOS.MCAM_END);

        m_MainCamera.transform.position = pos.position;
        m_MainCamera.transform.rotation = pos.rotation;
    }
    
    /// <summary>
    /// Refuses to start a new move while one is running and returns false. Position is eased with a
    /// cubic in-out curve and rotation linearly, both over the same time.
    /// </summary>
    public bool SetMoveMainCamera (Transform st, Transform ed, float time)
    {
        if (m_MoveCamTimeLength > 0.0f)
        {
            return false;
        }
        
        m_MoveCamTime = 0.0f;
        m_MoveCamTimeLength = time;
        
        iTween.MoveTo(m_MainCamera.gameObject, iTween.Hash("x",ed.position.x,"y",ed.position.y,"z",ed.position.z, "time", time, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "FinishMoveMainCamera"));
        iTween.RotateTo(m_MainCamera.gameObject, iTween.Hash("x",ed.eulerAngles.x,"y",ed.eulerAngles.y,"z",ed.eulerAngles.z, "time", time, "easetype", iTween.EaseType.linear));
        
        return true;
    }

    public void ExecMoveMainCamera ()
    {
        if (m_MoveCamTimeLength <= 0.0f)
        {
            return;
        }

        // Progress is normalised to 0–1. Example: a 2 s move at 60 fps adds about 0.0083 per frame
        // and ends after roughly 120 frames, when the length is set to -1.
        m_MoveCamTime += Time.deltaTime / m_MoveCamTimeLength;
        
        if (m_MoveCamTime > 1.0f)
        {
            m_MoveCamTimeLength = -1.0f;
        }
    }

    public bool IsMoveMainCamera ()
    {
        // Only a positive length counts as moving, so both 0 and -1 read as idle.
        if (m_MoveCamTimeLength > 0.0f) return true;
        return false;
    }

    public void FinishMoveMainCamera()
    {
        // Ends the move early when the tween's completion arrives before the timer.
        m_MoveCamTimeLength = -1.0f;
    }
    
    public void SetFramePin (int count)
    {
        m_GameMain.SetFramePin(count);
    }

    /// <summary>
    /// フレームの結果
    /// </summary>
    public static int[] GetScoreFrame()
    {
        // Two entries per frame: frame f uses indices 2f and 2f+1, and the tenth frame also uses
        // 20, as StrikeContinuation reads them.
        return Instance.m_GameMain.GetFramePinAll();
    }

    /// <summary>
    /// 現在までの計算された結果
    /// </summary>
    public static int[] GetSocre()
    {
        // Running total per frame; index 9 is the final total used for the clear check and high
        // score.
        return Instance.m_GameMain.GetScore();
    }

    /// <summary>
    /// // フレームカウント取得
    /// </summary>
    public static int GetFrameCount()
    {
        return Instance.m_GameMain.FrameCount;
    }

    public static int[] GetPinPlaces()
    {
        return Instance.m_GameMain.GetPinPlace();
    }
    
    //マルチ用
    public static int[] GetScoreFramePlayer(int player)
    {
        return Instance.m_GameMain.GetFramePinAllPlayer(player);
    }
    public static int[] GetScoreForViewPlayer(int player)
    {
        return Instance.m_GameMain.GetScoreForViewPlayer(player);
    }
    
    public static int[] GetSocrePlayer(int player)
    {
        return Instance.m_GameMain.GetScorePlayer(player);
    }
    
    public static int[] GetPinPlacesPlayer(int player)
    {
        return Instance.m_GameMain.GetPinPlacePlayer(player);
    }

    public static void LogScoreForView()
    {
        Instance.m_GameMain.LogScoreForView();
    }

    /// <summary>
    /// それぞれのフレームにピンがあるかどうか
    /// </summary>
    public static bool IsPinPlace(int frame, int elem)
    {
        // Out-of-range frame or pin index returns false rather than throwing.
        if (frame < 0 || frame >= 10) return false;
        if (elem < 0 || elem >= 10) return false;

        // Each frame's pin state is a decimal number with one digit per pin. Example: 1010 with
        // elem 1 gives 1010/10 = 101, 101 % 10 = 1, so true; elem 0 gives 0, so false.
        return (GetPinPlaces()[frame] / (int)Mathf.Pow(10, elem) % 10 == 1);
    }

    public static bool IsPinPlacePlayer(int player,int frame, int elem)
    {
        if (frame < 0 || frame >= 10) return false;
        if (elem < 0 || elem >= 10) return false;
        
        return (GetPinPlacesPlayer(player)[frame] / (int)Mathf.Pow(10, elem) % 10 == 1);
    }

    public static bool StageClearJudgement ()
    {
        StageParam stageParam = ParamManager.GetStageParamId(GameManager.m_StageNum * 100 + GameManager.m_GameNum);
        
        // Same formula as the result branch in ExecGameMain, but the product is compared as a
        // float without truncation.
        if (((GameManager.GetSocre()[9] + StateGameMain.BreakPoint) * GameManager.GetScoreBonus(GameManager.GetSocre()[9]) >= stageParam.clearNorma))
        {
            return true;
        }
        return false;
        
    }

    public static float GetScoreBonus (int score)
    {
        // Bonus tiers checked from the top down. Example: 210 fails the 300 and 250 tests and gets
        // 2.0; 99 falls through to 1.0.
        if (score == 300) return 5f;
        else if (score >= 250) return 2.5f;
        else if (score >= 200) return 2.0f;
        else if (score >= 150) return 1.5f;
        else if (score >= 100) return 1.2f;
        else if (score == -4) return 10000f;

        return 1.0f;
    }

    public void FaceUIChange(bool check)
    {
        ObjectUtil.SetActiveAll(FaceUI, check, true);

        //pindisplayを再描画する
        if (check)
        {
            // When the face UI is turned on, the pin display is asked to redraw.
            PinDisplay.SetRefresh();

        }
    }

    //ストライク連続カウント
    public void StrikeContinuation ()
    {
        // Frame count 9 is the tenth frame, which uses indices 18–20, and ThrowCount tells which
        // of its throws just happened. Any other frame f looks only at its first throw, index 2f:
        // 10 means strike and extends the current player's streak, anything else resets it.
        if (GetFrameCount() == 9)
        {
            // A strike on the tenth frame's third throw extends the streak only if the first two
            // throws were a spare or two strikes.
            if (GetScoreFrame()[20] == 10 && m_GameMain.ThrowCount == 20) //latt1
            {
                if ((GetScoreFrame()[18] + GetScoreFrame()[19] == 10 && GetScoreFrame()[18] != 10)
                    || (GetScoreFrame()[18] == 10 && GetScoreFrame()[19] == 10))
                {
                    strike_continuation_count[StateGameMain.PlayerNum] += 1;
                }
                else
                {
                    strike_continuation_count[StateGameMain.PlayerNum] = 0;
                }
            }
            else if (GetScoreFrame()[19] == 10 && m_GameMain.ThrowCount == 19 && GetScoreFrame()[18] == 10) //latt2
            {
                strike_continuation_count[StateGameMain.PlayerNum] += 1;
            }
            else if (GetScoreFrame()[18] == 10 && m_GameMain.ThrowCount == 18) //latt3
            {
                strike_continuation_count[StateGameMain.PlayerNum] += 1;
            }
            else
            {
                strike_continuation_count[StateGameMain.PlayerNum] = 0;
            }
        }
        else    //9フレーム目以外
        {
            if (GetScoreFrame()[GetFrameCount() * 2] == 10)
            {
                strike_continuation_count[StateGameMain.PlayerNum]++;
            }
            else if (GetScoreFrame()[GetFrameCount() * 2] != 10)
            {
                strike_continuation_count[StateGameMain.PlayerNum] = 0;
            }
        }
    }

    public void ScoreCheck ()
    {
        if (scorecheckFlag)
        {
            // The effect follows the streak: 3, 6, 9 or 12 gives turkey, 2, 5, 8 or 11 double, and
            // 1, 4, 7 or 10 a single strike. Example: the fifth strike in a row shows the double
            // effect.
            if (strike_continuation_count[StateGameMain.PlayerNum] == 3 || strike_continuation_count[StateGameMain.PlayerNum] == 6 || strike_continuation_count[StateGameMain.PlayerNum] == 9 || strike_continuation_count[StateGameMain.PlayerNum] == 12) //ターキー
            {
                ScoreDirection.TurkeyDirection(); //ターキー演出
                scorecheckFlag = false;
            }
            else if (strike_continuation_count[StateGameMain.PlayerNum] == 2 || strike_continuation_count[StateGameMain.PlayerNum] == 5 || strike_continuation_count[StateGameMain.PlayerNum] == 8 || strike_continuation_count[StateGameMain.PlayerNum] == 11) //ダブル
            {
                ScoreDirection.DoubleDirection(); //ダブル演出
                scorecheckFlag = false;
            }
            else if (strike_continuation_count[StateGameMain.PlayerNum] == 1 || strike_continuation_count[StateGameMain.PlayerNum] == 4 || strike_continuation_count[StateGameMain.PlayerNum] == 7 || strike_continuation_count[StateGameMain.PlayerNum] == 10) //単発
            {
                ScoreDirection.StrikeDirection(); //単発演出
                scorecheckFlag = false;
            }
            else if ((GetScoreFrame()[GetFrameCount() * 2] + GetScoreFrame()[GetFrameCount() * 2 + 1] == 10 
                      && GetScoreFrame()[GetFrameCount() * 2] != 10 && GetScoreFrame()[GetFrameCount() * 2 + 1] != 0 && m_GameMain.ThrowCount != 20)
                     || (GetScoreFrame()[18] == 10 && GetScoreFrame()[19] + GetScoreFrame()[20] == 10 && GetScoreFrame()[20] > 0)) //スペア
            {
                ScoreDirection.SpareDirection(); //スペア演出
                scorecheckFlag = false;
            }
            else
            {
                // When no effect applies, this flag is raised on StateGameMain instead.
                StateGameMain.m_scoreDirectionFlag = true;
            }
        }
    }
    
    bool checkInviteOwnSucceed()
    {
        int tempInviteOwnCount = Data.GetTempInviteOwnCount();
        
        // A pending count above zero means invites made by this player have succeeded since the
        // last bonus.
        if(tempInviteOwnCount > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    void getInviteOwnBonus()
    {
        int tempInviteOwnCount = Data.GetTempInviteOwnCount();
        
        if(tempInviteOwnCount > 0)
        {
            // Moves the pending count into the total and zeroes it, so the same invites are never
            // credited twice.
            Data.SetInviteOwnCount(Data.GetInviteOwnCount() + tempInviteOwnCount);
            Data.SetTempInviteOwnCount(0);
        }
    }
    
    bool checkInvitedSucceed()
    {
        return Data.GetTempInvitedFlag();
    }
    
    void getInvitedBonus()
    {
        bool tempInvitedFlag = Data.GetTempInvitedFlag();
        
        if(tempInvitedFlag == true)
        {
            // Marks the invited bonus as taken and clears the pending flag, so checkInvitedSucceed
            // turns false.
            Data.SetAlreadyInvitedFlag(true);
            Data.SetTempInvitedFlag(false);
        }
    }
    
    
    public static int GetMultiNum()
    {
        return GUIMulutiSelect.m_select_player_num;
    }
    
    public static bool IsSingleMode()
    {
        // Counts of 0 or 1 both count as single-player.
        return GetMultiNum() <= 1;
    }
    
    /// <summary>
    /// Rewrites the four player labels under FaceUI's "CenterRight" child, which has to exist. In
    /// multiplayer they read PLAYER1–4 and the labels beyond the player count are blanked; in
    /// single-player all four are blanked. Missing label children are skipped.
    /// </summary>
    public void PlayerTextSet()
    {
        if(GUIMulutiSelect.m_multi_select_flag)
        {
            Transform righttrans = null;
            Transform player1 = null;
            Transform player2 = null;
            Transform player3 = null;
            Transform player4 = null;
            
            
            righttrans = FaceUI.transform.FindChild("CenterRight");
            
            player1 = righttrans.FindChild("PlayerText0");
            if (player1 != null)
            {
                exSpriteFont textcomp = player1.GetComponent<exSpriteFont>();
                textcomp.text = GameStrings.GetString("PLAYER") + "1";
            }
            
            player2 = righttrans.FindChild("PlayerText1");
            if (player2 != null)
            {
                exSpriteFont textcomp = player2.GetComponent<exSpriteFont>();
                textcomp.text = GameStrings.GetString("PLAYER") + "2";
            }
            
            player3 = righttrans.FindChild("PlayerText2");
            if (player3 != null)
            {
                exSpriteFont textcomp = player3.GetComponent<exSpriteFont>();
                textcomp.text = GameStrings.GetString("PLAYER") + "3";
            }
            
            player4 = righttrans.FindChild("PlayerText3");
            if (player4 != null)
            {
                exSpriteFont textcomp = player4.GetComponent<exSpriteFont>();
                textcomp.text = GameStrings.GetString("PLAYER") + "4";
            }
            if(GetMultiNum() == 2)
            {
                
                player3 = righttrans.FindChild("PlayerText2");
                if (player3 != null)
                {
                    exSpriteFont textcomp = player3.GetComponent<exSpriteFont>();
                    textcomp.text = "";
                }
                
                player4 = righttrans.FindChild("PlayerText3");
                if (player4 != null)
                {
                    exSpriteFont textcomp = player4.GetComponent<exSpriteFont>();
                    textcomp.text = "";
                }
                
            }
            else if(GetMultiNum() == 3)
            {
                player4 = righttrans.FindChild("PlayerText3");
                if (player4 != null)
                {
                    exSpriteFont textcomp = player4.GetComponent<exSpriteFont>();
                    textcomp.text = "";
                }
            }
        }
        else
        {
            Transform righttrans = null;
            Transform player1 = null;
            Transform player2 = null;
            Transform player3 = null;
            Transform player4 = null;
            
            righttrans = FaceUI.transform.FindChild("CenterRight");
            player1 = righttrans.FindChild("PlayerText0");
            if (player1 != null)
            {
                exSpriteFont textcomp = player1.GetComponent<exSpriteFont>();
                textcomp.text = "";
            }
            
            player2 = righttrans.FindChild("PlayerText1");
            if (player2 != null)
            {
                exSpriteFont textcomp = player2.GetComponent<exSpriteFont>();
                textcomp.text = "";
            }
            
            player3 = righttrans.FindChild("PlayerText2");
            if (player3 != null)
            {
                exSpriteFont textcomp = player3.GetComponent<exSpriteFont>();
                textcomp.text = "";
            }
            
            player4 = righttrans.FindChild("PlayerText3");
            if (player4 != null)
            {
                exSpriteFont textcomp = player4.GetComponent<exSpriteFont>();
                textcomp.text = "";
            }  
        }
    }
    
    /// <summary>
    /// For each player, finds the highest view score among the frames that are settled enough to
    /// show, and raises that player's running total to it.
    /// </summary>
    public static void PlayerScoreSet()
    {
        for(int j=0;j<GetMultiNum();j++)
        {
            int[] scoreflames = GetScoreForViewPlayer(j);
            int[] sumpoint = GetSocrePlayer(j);
            int[] scoreset = GetScoreFramePlayer(j);
            
            for (int i = 0; i < 10; i++)
            {
                // A frame is skipped when the previous frame's view score, this frame's total, or
                // an open frame's second throw is still negative. Example: a first throw of 7 with
                // the second at -1 is skipped.
                if (i > 0 && scoreflames[i-1] < 0) continue;
                if (sumpoint[i] < 0) continue;
                if ((scoreset[i*2] < 10 && scoreset[i*2+1] < 0)) continue;
                
                // Totals only ever rise here; PlayerScoreReset is what lowers them back to zero.
                switch(j)
                {
                    case 0:
                        if (m_player1nowscore < scoreflames[i])
                        {
                            m_player1nowscore = scoreflames[i];
                        }
                        break;
                    case 1:
                        if (m_player2nowscore < scoreflames[i])
                        {
                            m_player2nowscore = scoreflames[i];
                        }
                        break;
                    case 2:
                        if (m_player3nowscore < scoreflames[i])
                        {
                            m_player3nowscore = scoreflames[i];
                        }
                        break;
                    case 3:
                        if (m_player4nowscore < scoreflames[i])
                        {
                            m_player4nowscore = scoreflames[i];
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
    
    public static void PlayerScoreReset()
    {
        m_player1nowscore = 0;
        m_player2nowscore = 0;
        m_player3nowscore = 0;
        m_player4nowscore = 0;
    }
    
    public void SuccessPostRanking()
    {
        // Called after a ranking post succeeds: closes the dialog and records the page view.
        Ranking_Dialog.Close();
        
        Native.TrackPageView("/RankingPost");
    }
}
