/*
 * Drives a two-level selection panel: a row of five stage buttons with a TV that shows each
 * stage's picture and description, and a second TV with ten game icons for the chosen stage.
 * Update refreshes the item and money counters only when they change, and rebuilds the stage
 * screen whenever StageStartFlag is set. It then handles input according to GameManager's state:
 * stage buttons in STAGE_SELECT and game icons in GAME_SELECT, where a first tap selects a game
 * and a second tap on the same icon starts it. A game is identified as stage*100+game, so stage 2,
 * game 5 is 205. Static flags pass requests to and from other code, and the instantiated prefab
 * must be loaded by LoadPanelParts before any of its fields are used; OnFinishClose releases it
 * again.
 */
using UnityEngine;

/// <summary>
/// Inherits the tween panel behaviour and overrides its Scale, OnFinishScale and OnFinishClose
/// hooks to load and release this panel's textures and prefab parts.
/// </summary>
public class GUIStageSelect : TweenMover
{
    /// <summary>
    /// Base sprite index of the stage buttons, read from Button0 on the first load: m_index is the
    /// plain sprite and m_index+1 the highlighted one. -1 means it has not been read yet.
    /// </summary>
    private int     m_index;
    private int     m_stageselect;

    /// <summary>
    /// Stage picture that is closing (now) and the one that is opening (next) after a Button call;
    /// Update hides now and sets it to null once its animation stops.
    /// </summary>
    private Transform   now;
    private Transform   next;
    /// <summary>
    /// Stays true until any game icon is pressed; while tutorial 1 is not finished, this keeps
    /// Game_0 forced as the selection on every frame.
    /// </summary>
    private bool        tutFlag;

    /// <summary>
    /// Stage currently highlighted on the stage screen (0 to StageMax-1); Button sets it to the new
    /// stage.
    /// </summary>
    public int      IndexPage;
    public int      StageCheck;
    public GameObject m_GUIStageSelect;
    public GameObject m_Stage0;
    public GameObject m_Stage1;
    public GameObject m_Stage2;
    public GameObject m_Stage3;
    public GameObject m_Stage4;
    public GameObject m_Sandstorm;
    public GameObject m_TV;
    public GameObject m_TVGameSelect;
    public GameObject m_Button;
    public GameObject m_GameSelectBackButton;
    public GameObject m_CharacterText;      // 添加要落地僵尸的字符串
    public GameObject m_ClearedText;        // 已经落地僵尸的字符串
    public GameObject m_ScoreBorderText;    // 过关分数线的字符串
    public GameObject m_StageText;          // 选择ステージ的字符串
    public GameObject m_HightScoreText;
    public GameObject m_Description;
    public exSpriteFont	m_StageNameText;
    public exSpriteFont m_DescriptionText;
    public exSpriteFont m_MoneyText;
    public exSpriteFont m_NoGutterText;
    public exSpriteFont m_ReplaceText;
    public bool         m_tvFlag;
    public bool         m_grayFlag;

    /// <summary>
    /// Matches the five stage objects m_Stage0..m_Stage4 and the children Button0..Button4.
    /// </summary>
    private int StageMax = 5;
    public static	int	    StageNum;
	/// <summary>
	/// Set when a game start is requested; Update consumes it in GAME_SELECT by calling GameSelect
	/// and clearing it.
	/// </summary>
	public static	bool	NextStateFlag;
    public static   bool    StageSelectFlag;
	/// <summary>
	/// While true, the next Update rebuilds the whole stage screen and then clears the flag.
	/// </summary>
	public static	bool	StageStartFlag;	
    /// <summary>
    /// When set by other code, the GAME_SELECT pass restores the game-select TV for the current
    /// stage and re-selects GameManager.m_GameNum.
    /// </summary>
    public static   bool    RetireFlag;

    public TweenMover   ResultPanel;
    /// <summary>
    /// Base sprite index of the game icons, so stage s uses sprite index+s. It stays -1 until it is
    /// read from Game_0 in Start or looked up by name in Update.
    /// </summary>
    public int          index;
    public GameObject   pin_display;
	public static bool		m_gameSelectFlag;

	/// <summary>
	/// Set on entering a stage so that the next GAME_SELECT pass hides every Frame and GoTex once;
	/// it is cleared at the end of that pass.
	/// </summary>
	private bool		frameCheck;

	/// <summary>
	/// Number of games per stage. It sizes clickcheck and the Game_0..Game_9 lookups; the cleared
	/// counter text writes "/10" as a literal.
	/// </summary>
	public int				gameSelectNumMax = 10;
	/// <summary>
	/// Per-game mark for "tapped once": a tap on an unmarked icon selects it, and a tap on a marked
	/// one tries to start it. GameSelect and ScreenReset replace it with an all-false array.
	/// </summary>
	private bool[]			clickcheck;

    /// <summary>
    /// The last counts written to the item and money texts. They start at -1 so that Update writes
    /// the texts on its first frame, unless the data itself returns -1.
    /// </summary>
    private int m_noGutterCount;
    private int m_replaceZombieCount;
    private int m_moneyCount;
    
    // 动态载入的UI内容
    private static string m_LoadPartsName = "LoadParts";
    /// <summary>
    /// Root of the instantiated prefab, or null when it is not loaded; LoadPanelParts and
    /// ReleasePanelParts both use this as their guard.
    /// </summary>
    private GameObject m_LoadParts;

    /// <summary>
    /// Static copy of this panel's transform, set in Awake, so that the static NewCheck can search
    /// its children.
    /// </summary>
    public static Transform parent;

    // 添加遮罩material
    public Material m_stageMat;
    private Texture2D m_stageTex;

    public Material m_zombieMat;
    /// <summary>
    /// Zombie icon texture that TitleLoad loads on demand and TitleRelease unloads; null means it
    /// is not loaded.
    /// </summary>
    private	Texture2D	m_zombieTex;
    
    /// <summary>
    /// Sets the sentinels (-1 counters and indices, null references) before Start or any Update
    /// runs, and publishes parent so that NewCheck can be called.
    /// </summary>
    private void Awake()
    {
        now = null;
        next = null;
        parent = this.transform;
        m_GUIStageSelect = gameObject;
        m_LoadParts = null;
        m_noGutterCount = -1;
        m_replaceZombieCount = -1;
        m_moneyCount = -1;

        m_index = -1;
        index = -1;
    }

    void Start()
    {
		// Allocated here because the GAME_SELECT pass indexes it by game number.
		clickcheck = new bool[gameSelectNumMax];
        // Makes the first Update build the stage screen.
        StageStartFlag	=	true;
		tutFlag = true;
        now = null;

        Transform bt = null;
        bt = transform.FindChild("Button0");
        if(bt != null)
        {
        }

        Transform tf = null;
        // Reads the game icon base index from an inspector-assigned game TV, if there is one;
        // otherwise Update looks it up by sprite name later.
        if( m_TVGameSelect != null )
        {
            tf = m_TVGameSelect.transform.FindChild("Game_0");
            if(tf != null)
            {
                exSprite sprite = tf.GetComponent<exSprite>();
                index = sprite.index;
            }
        }

        // Counters are reset once more, so the texts are written on the first Update after Start.
        m_noGutterCount = -1;
        m_replaceZombieCount = -1;
        m_moneyCount = -1;
    }

    void Update()
    {
        // NumberUI.
        if (m_noGutterCount != Data.GetItemCount(0))
        {
            m_noGutterCount = Data.GetItemCount(0);
            m_NoGutterText.text = GameStrings.GetString("asta") + " " + Data.GetItemCount(0);
        }
        if (m_replaceZombieCount != Data.GetItemCount(1))
        {
            m_replaceZombieCount = Data.GetItemCount(1);
            m_ReplaceText.text = GameStrings.GetString("asta") + " " + Data.GetItemCount(1);
        }
        if (m_moneyCount != Data.GetMoneyCount())
        {
            m_moneyCount = Data.GetMoneyCount();
            m_MoneyText.text = Data.GetMoneyCount() + string.Empty;
        }
        

        // The top-right buttons are handled only while TweenMover reports that its movement has
        // finished, so they do nothing during panel motion.
        if(TweenMover.IsMoveEnd())
        {
            // 按下了左上角的三个按键
            ButtonInfo();
        }

        // Panelフラグによる処理:ステージ選択画面へ
		if( StageStartFlag )
		{
            // The prefab must exist before the FindChild paths below, which all start with
            // m_LoadPartsName.
            LoadPanelParts();

            TitleLoad();

            // Every rebuild starts with stage 0 highlighted and its picture at the fixed local
            // position.
            IndexPage = 0;
            Vector3 pos = new Vector3(2, -90, -0.2f);
            m_Stage0.transform.localPosition = pos;

            Description(0);

			// For each stage, only stage 0's picture stays active. Each button gets the plain
			// sprite, its number (i+1) and a cyan text if the stage is unlocked. Button 0 then
			// gets the highlighted sprite, "Go", yellow text, the TapToStart animation and a
			// visible frame.
			for(int i = 0; i < StageMax; i++ )
		    {
				//Texture表示
                Transform canvas = transform;
                Transform stageTex = null;
                stageTex = canvas.FindChild(m_LoadPartsName + "/TVTex/Stage" + i);
                stageTex.gameObject.SetActive(false);
                if(i == 0)
                {
                    stageTex.gameObject.SetActive(true);
                }

				//ステージボタン更新
                Transform button = null;
                Transform frame = null;
                button = transform.FindChild(m_LoadPartsName + "/Button" + i);
                frame = button.FindChild("Frame");
                frame.gameObject.SetActive(false);
                if (button != null)
                {
					exSprite s = button.GetComponent<exSprite>();
					s.SetSprite(s.atlas, m_index, false);

					Transform ft = button.FindChild("ButtonText");
					exSpriteFont sf = ft.GetComponent<exSpriteFont>();
					sf.text = (i + 1) + string.Empty;

					ft.localPosition = new Vector3(0, -3, -1);
					if( ParamManager.GetStageParameter().IsUnlockStage(i) )
					{
						sf.botColor = new Color(0.5f, 1.0f, 1.0f, 1.0f);
						sf.topColor = new Color(0.5f, 1.0f, 1.0f, 1.0f);
					    // An unlocked stage also marks its first game as unlocked; for example,
					    // stage 2 unlocks game id 200.
					    Data.SetUnlockStage( i*100 );
					}
					if( i == 0 )
					{
						s.SetSprite(s.atlas, m_index+1, false);
						sf.text = "Go";
						button.animation.Play("TapToStart");
						ft.localPosition = new Vector3(0, 5, -1);
						sf.botColor = new Color( 1.0f,  1.0f,  0.322f, 1.0f);
						sf.topColor = new Color( 1.0f,  1.0f,  0.322f, 1.0f);
                        frame.gameObject.SetActive(true);
					}
				}
		    }

			Transform RobbyParts;
			// Game icons stay hidden until a stage is entered, which activates them again.
			for(int i = 0; i < gameSelectNumMax; i++ )
			{
				RobbyParts = m_TVGameSelect.transform.FindChild("Game_"+i);
				RobbyParts.gameObject.SetActive(false);
			}
			// ScreenReset sets StageStartFlag back to true, so the flag has to be cleared after
			// it; in the other order the screen would be rebuilt every frame. NewCheck then
			// refreshes the "new" marks on the rebuilt buttons.
			ScreenReset();
            StageStartFlag = false;
			NewCheck();
		}
        // Once the old stage picture has finished its close animation, it is hidden and now is
        // cleared, which lets the stage input below run again.
        if( now != null )
		{
            if (!now.animation.isPlaying)
			{
                now.gameObject.SetActive(false);
                now = null;
			}
		}
		//ステージ遊び選択画面へ
        if (GameManager.GetState() == STATE.STAGE_SELECT
        && now == null)
        {
            m_CharacterText.SetActive(false);
            m_ScoreBorderText.SetActive(false);
            m_HightScoreText.SetActive(false);
            m_StageText.SetActive(false);

            for (int i = 0; i < StageMax; i++)
            {

                Transform button = null;
                button = transform.FindChild(m_LoadPartsName + "/Button" + i);

                // A press on a different stage moves the highlight; a press on the highlighted,
                // unlocked stage after its animations have ended enters it; the last branch plays
                // the cancel sound when game id i*100 is not unlocked.
                if (GUIManager.IsButtonPressed("Button" + i) && i != IndexPage)
                {
                    UpdateStageData(IndexPage, i, button);
                    GameManager.Instance.onClickSound();
                }
                else if (GUIManager.IsButtonPressed("Button" + i) && i == IndexPage 
                    && ParamManager.GetStageParameter().IsUnlockStage(i) && IsAnimEnd()
                    )
                {
					// In multi-select mode, the game-select TV is skipped and game 0 of stage i
					// starts at once; the return ends this frame's processing.
					if(GUIMulutiSelect.m_multi_select_flag)
					{
						GameManager.m_StageNum = i;
                        GameManager.m_GameNum = 0;
                        NextStateFlag = true;	
						m_gameSelectFlag = true;						
                        StageSelectFlag = true;
                        Data.SetNewStage(i);
                        GameManager.Instance.onClickSound();
						return;
					}
					else
					{
                        // The TVs swap, with the stage TV rising and the game TV dropping in, and
                        // the cleared-game count is computed for the header.
                        m_TV.animation.Play("TVup");
                        m_TVGameSelect.animation.Play("TVdown");
						GameManager.m_StageNum = i;

						//ステージ制覇数カウント
						Transform RobbyParts;
						int clearedCount = 0;
						// A game counts as cleared when CheckStageNorma returns a non-zero stamp.
						// Stage 1 checks ids 100..109, and 3 cleared games give "3/10  " followed
						// by the Clear string.
						for(int j = 0; j < gameSelectNumMax; j++ )
						{
							RobbyParts = m_TVGameSelect.transform.FindChild("Game_"+j);
							RobbyParts.gameObject.SetActive(true);
						
							int GameNum = i*100+j;
							int Score = Data.GetGameScore( GameNum );
							int Point = Data.GetGamePoint( GameNum );
							int stamp = ParamManager.CheckStageNorma( GameNum, Score, Point );
							if( stamp != 0 )				// ゲームが制覇されたか
							{
								clearedCount += 1;
							}
						}
						exSpriteFont clearedFont = m_ClearedText.GetComponent<exSpriteFont>();
						clearedFont.text = clearedCount + "/10  " + GameStrings.GetString("Clear");

		                // CheckUnlockedGame reads IndexPage, which equals i here because this
		                // branch requires i == IndexPage. frameCheck makes the next GAME_SELECT
		                // pass clear every frame.
		                GameSelect();
		                CheckUnlockedGame();
		                StageSelectFlag = true;	
						frameCheck=true;
						Data.SetNewStage(i);
						// The stage pictures, sandstorm and description are hidden, and the game
						// info texts are shown in their place.
						m_Stage0.gameObject.SetActive(false);
						m_Stage1.gameObject.SetActive(false);
						m_Stage2.gameObject.SetActive(false);
						m_Stage3.gameObject.SetActive(false);
						m_Stage4.gameObject.SetActive(false);
						m_Sandstorm.SetActive(false);
						m_Description.SetActive(false);

						m_CharacterText.SetActive(true);;
						m_ScoreBorderText.SetActive(true);
						m_HightScoreText.SetActive(true);
						m_StageText.SetActive(true);

						GameManager.Instance.onClickSound();
						// Returning stops the GAME_SELECT block from handling the same press in
						// this frame.
						return;
					}
                }
                else if (GUIManager.IsButtonPressed("Button" + i) && i == IndexPage && !Data.IsUnlockStage(i * 100))
                {
                    GameManager.Instance.onCancelSound();
                }
            }

        }
		//ステージ遊び選択画面
        if( GameManager.GetState() == STATE.GAME_SELECT)
		{					
			// In multi-select mode, the game-select screen takes no input here.
			if(GUIMulutiSelect.m_multi_select_flag)
			{
				return;
			}
            // Ensures the prefab exists, which matters if the state is entered without the stage
            // screen having been built.
            LoadPanelParts();
			
			// During tutorial 1, Game_0 is re-highlighted with its info every frame until an icon
			// is pressed. Setting clickcheck[0] makes a single tap on Game_0 start it.
			if( !Data.GetTutorialEnd(1) && tutFlag)
			{
                Transform goTex = null;
                goTex = transform.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_0/GoTex");
                goTex.gameObject.SetActive(true);
                goTex.animation.Play("StageSelectFrame");
                Transform frame = null;
                frame = parent.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_0/Frame");
                frame.gameObject.SetActive(true);
		        StageParam	param = ParamManager.GetStageParamId(0);
		        exSpriteFont borderFont = m_ScoreBorderText.GetComponent<exSpriteFont>();
				borderFont.text = GameStrings.GetString("BorderLine") + ":" + param.clearNorma;
				exSpriteFont stageFont = m_StageText.GetComponent<exSpriteFont>();
				stageFont.text = param.viewName[ Property.LanguageIndex ];
				exSpriteFont highScoreFont = m_HightScoreText.GetComponent<exSpriteFont>();
				highScoreFont.text = GameStrings.GetString("HightScore") + ":" + Data.GetGamePoint(GameManager.m_StageNum*100);
				ZombieTex( GameManager.m_StageNum*100 );
			    clickcheck[0] = true;
			}
            // Each frame, every icon gets its label and stage sprite refreshed, and presses are
            // checked.
            for (int i = 0; i < gameSelectNumMax; i++)
            {
                Transform canvas = transform;
                Transform FrameUI = null;
                Transform GameUI = null;
                Transform GoTexUI = null;
                FrameUI = canvas.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + i + "/Frame");
                GameUI = canvas.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + i);
                GoTexUI = canvas.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + i + "/GoTex");
                
                // Fallback when Start found no Game_0: the base index is taken from the atlas
                // entry with that sprite name.
                if (index < 0)
                {
                    exSprite gs = GameUI.GetComponent<exSprite>();
                    index = gs.atlas.GetIndexByName("icon_gameselect00_open");
                }

                Transform GameTextUI = null;
                exSpriteFont gameTextFont;
                StageParam param = ParamManager.GetStageParamId(GameManager.m_StageNum*100+i);
                if (frameCheck)
                {
                    FrameUI.gameObject.SetActive(false);
                    GoTexUI.gameObject.SetActive(false);
                }

                GameTextUI = canvas.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + i + "/GameText");
                gameTextFont = GameTextUI.GetComponent<exSpriteFont>();
                // The label is "stage-game", numbered from 1; stage 1, game 3 shows "2-4".
                gameTextFont.text = (GameManager.m_StageNum + 1) + "-" + (i + 1);
                exSprite s = GameUI.GetComponent<exSprite>();
                // Each stage uses the atlas entry that follows the base by its stage number, so
                // stage 0 shows the base sprite itself.
                s.SetSprite(s.atlas, index + GameManager.m_StageNum, false);

                //ゲーム選択処理
                if (GUIManager.IsButtonPressed("Game_" + i ))
                {
					tutFlag = false;
                    Transform eachFrameUI = null;
                    Transform eachGoTexUI = null;
                    exSpriteFont borderFont = m_ScoreBorderText.GetComponent<exSpriteFont>();
                    borderFont.text = GameStrings.GetString("BorderLine") + ":" + param.clearNorma;
                    exSpriteFont stageFont = m_StageText.GetComponent<exSpriteFont>();
                    stageFont.text = param.viewName[Property.LanguageIndex];
                    exSpriteFont highScoreFont = m_HightScoreText.GetComponent<exSpriteFont>();
                    highScoreFont.text = GameStrings.GetString("HightScore") + ":" + Data.GetGamePoint(GameManager.m_StageNum * 100 + i);
                    ZombieTex(GameManager.m_StageNum * 100 + i);
					if( clickcheck[i] )
					{
	                    if (TweenMover.IsMoveEnd())
	                    {
	                            if (Data.IsUnlockStage(GameManager.m_StageNum * 100 + i))
	                            {
	                                GameManager.m_GameNum = i;
	                                //ステージスタートスタート
	                                m_gameSelectFlag = true;
	                                NextStateFlag = true;
	                                GameManager.Instance.onClickSound();
	                                // A single-player game is started from this screen.
	                                GUIMulutiSelect.m_select_player_num = 1;
	                                return;
	                            }
	                            GameManager.Instance.onCancelSound();
	                    }
					}
					else
					{
                        GameManager.Instance.onClickSound();
					}
				
				    // Clears the frames and GoTex markers of all icons, resetting the scale the
				    // animation may have changed, and removes every other icon's tap mark, so only
				    // one game is marked at a time.
				    for(int j = 0; j < gameSelectNumMax; j++ )
			        {
                        eachFrameUI = canvas.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_"+j+"/Frame");
                        eachFrameUI.gameObject.SetActive(false);

                        eachGoTexUI = transform.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_"+j+"/GoTex");
                        eachGoTexUI.gameObject.SetActive(false);
                        eachGoTexUI.animation.Stop("StageSelectFrame");
                        eachGoTexUI.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
                        if (i != j)
                        {
                            clickcheck[j] = false;
                        }
			        }
					clickcheck[i] = true;
                    // The frame is shown for any selected game, but the pulsing GoTex marker only
                    // for an unlocked one.
                    FrameUI.gameObject.SetActive(true);
                    if (Data.IsUnlockStage(GameManager.m_StageNum * 100 + i))
                    {
                        GoTexUI.gameObject.SetActive(true);
                        GoTexUI.animation.Play("StageSelectFrame");
                    }

                }
            }    
			// The one-pass frame clearing is over once every icon has been visited.
			frameCheck=false;
            // After a start request, the selection view is reset so that it is clean when the
            // panel is shown again.
            if (NextStateFlag)
            {
                GameSelect();
                NextStateFlag = false;
            }
            // Order matters here. GameSelect replaces clickcheck with all false, so Retire takes
            // its first-tap path and only re-marks m_GameNum without starting it.
            // CheckUnlockedGame redraws the locks and stars, and UpdateStageData is passed -1 as
            // the previous page.
            if (RetireFlag)		// リタイア
            {
                GameSelect();
                Retire();
                CheckUnlockedGame();
                Transform button = null;
                button = transform.FindChild( m_LoadPartsName + "/Button" + IndexPage );
                UpdateStageData( -1, IndexPage, button );
                m_Stage0.gameObject.SetActive(false);
                m_Stage1.gameObject.SetActive(false);
                m_Stage2.gameObject.SetActive(false);
                m_Stage3.gameObject.SetActive(false);
                m_Stage4.gameObject.SetActive(false);
                m_TV.animation.Play("TVup");
                m_TVGameSelect.animation.Play("TVdown");
                RetireFlag = false;            
        }
    }

    
    }

    /// <summary>
    /// Fills the name and description texts in the current language; a locked stage shows the
    /// unlock title and a text formatted with the zombie id that unlocks it.
    /// </summary>
    public void Description(int stagenum)
    {
        StageParentParam param = ParamManager.GetStageParentParamId(stagenum);
		m_StageNameText.text = param.viewName[Property.LanguageIndex];
		m_DescriptionText.text = param.description[Property.LanguageIndex];
        
        if ( !ParamManager.GetStageParameter().IsUnlockStage(stagenum) )
        {
            m_StageNameText.text = GameStrings.GetString("StageUnlockTitle");
            m_DescriptionText.text = string.Format(GameStrings.GetString("StageUnlock"), param.forUnlockZombieId);
        }
    }
    
    //画面切替
    public void Button(int nowIndex, int nextIndex)
    {
        now = m_GUIStageSelect.transform.FindChild(m_LoadPartsName + "/TVTex/Stage" + nowIndex);
        Transform Now_Lock = null;
        Now_Lock = m_GUIStageSelect.transform.FindChild(m_LoadPartsName + "/TVTex/Stage" + nowIndex + "/LockObj");
        next = m_GUIStageSelect.transform.FindChild(m_LoadPartsName + "/TVTex/Stage" + nextIndex);
        Transform Next_Lock = null;
        Next_Lock = m_GUIStageSelect.transform.FindChild(m_LoadPartsName + "/TVTex/Stage" + nextIndex + "/LockObj");

        if (now != null)
        {
            now.gameObject.SetActive(true);
            if( ParamManager.GetStageParameter().IsUnlockStage(nowIndex) && Now_Lock != null )
            {
                Now_Lock.gameObject.SetActive(false);
            }
            now.animation.Play("HelpMoveClose1");
        }
        if (next != null)
        {
            next.gameObject.SetActive(true);
            if (ParamManager.GetStageParameter().IsUnlockStage(nextIndex) && Next_Lock != null)
            {
                Next_Lock.gameObject.SetActive(false);
            }
            next.animation.Play("HelpMoveOpen1");
        }
        IndexPage = nextIndex;
    }
    
    //アニメ中もボタンスルーできるように
    public bool IsAnimEnd()
    {
        //初期化
        if (now == null)
        {
            return true;
        }
        if (!now.animation.IsPlaying("HelpMoveClose1") && !next.animation.IsPlaying("HelpMoveOpen1"))
        {
            return true;
        }
        return false;
    }

    // 按下右上角任意按键
    public void ButtonInfo()
    {
        // Bowlボタン
        if(GUIManager.IsButtonPressed("BallButton"))
        {
            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.BOWLCOLLECTION);
            GameManager.SetNextState(STATE.BOWLCOLLECTION);
            GameManager.Instance.onClickSound();
            return;
        }
        //MASTER店の取得処理
        if(GUIManager.IsButtonPressed("StoreButton"))
        {
            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.SHOP);
            GameManager.SetNextState(STATE.SHOP);
            GameManager.Instance.onClickSound();
            return;
        }
        //ゾンビボタン
        if(GUIManager.IsButtonPressed("CollectionButton"))
        {
            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.ZOMBIECOLLECTION);
            GameManager.SetNextState(STATE.ZOMBIECOLLECTION);
            GameManager.Instance.onClickSound();
            return;
        }
        //ステージ選択画面へ
        if (GameManager.GetState() == STATE.GAME_SELECT)
        {
            // The back button or Escape returns from game select to stage select. The TVs play
            // their closing animations, and the description and sandstorm come back.
            if (GUIManager.IsButtonPressed("GameSelectBuckButton") || GUIManager.IsKeyEscape())
            {
                NewCheck();
                m_TV.animation.Play("TVupClose");
                m_TVGameSelect.animation.Play("TVdownClose");
                m_Description.SetActive(true);
                GameManager.Instance.onCancelSound();
                
                //includeで全ターンオフしてるので,ステージ選択のターンオン
                Transform stage = null;
                // The stage picture is chosen by m_StageNum while its lock is checked by
                // IndexPage; entering a stage requires the two to be equal.
                stage = m_TV.transform.FindChild("Stage" + GameManager.m_StageNum);
                stage.localScale = new Vector3(1f, 1f, 1f);
                stage.gameObject.SetActive(true);
                m_Sandstorm.SetActive(true);


                Transform LockUI = null;
                LockUI = stage.FindChild("LockObj");
                if (ParamManager.GetStageParameter().IsUnlockStage(IndexPage) && LockUI != null)
                {
                    LockUI.gameObject.SetActive(false);
                }

                //画面更新処理
                GameSelect();
         
                //ステージ遊び選択画面へ
                GameManager.SetNextState( STATE.STAGE_SELECT );
		    }
        }
    }       //ButtonInfo()


    //ステージ表示初期化
    public void  CheckUnlockedGame()
    {
        Transform canvas = transform;

        // ゲームのアイコーン制御
        Transform lockUI = null;
        Transform star = null;
        exSprite sp = null;
        Color starOffColor = new Color( 50f/255f, 50f/255f, 50f/255f, 255f );    //UNLOCK時にSTARが暗くなるのでColorを変えた
        Color starOnColor = Color.white;     //黒くなったSTARの色を戻す
        // A locked game shows all stars dark; an unlocked one lights the first starCount stars.
        // With starCount 2, Star_0 and Star_1 are white and Star_2 is dark; a count of 3 or more
        // lights all three.
        const int StarNum = 3;   //ゲーム制覇のマス数

        for (int i = 0; i < gameSelectNumMax; i++)
        {
            int GameNum = IndexPage * 100 + i;
            bool unlocked = Data.IsUnlockStage(GameNum);
            int Score = Data.GetGameScore(GameNum);
			int Point = Data.GetGamePoint( GameNum );
			int starCount = ParamManager.CheckStageNorma( GameNum, Score, Point );
            lockUI = canvas.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + i + "/Lock");
            if (lockUI != null)			// ステージのロック
            {
				ObjectUtil.SetActive( lockUI.gameObject, !unlocked );
            }
            for (int j = 0; j < StarNum; j++)		// ゲーム制覇したマス数
            {
                star = canvas.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + i + "/Star_" + j);
                if (star != null)
                {
                    if ((sp = star.GetComponent<exSprite>()) != null)
                    {
                        if (!unlocked)
                        {
                            sp.color = starOffColor;
                        }
                        else
                        {
                            if (j < starCount)
                            {
                                sp.color = starOnColor;
                            }
                            else
                            {
                                sp.color = starOffColor;
                            }
                        }
                    }
                }

            }
  
        }   //for

    }


    
    
    //ボタンを初期ポジションに
    public void  GameSelect()
    {
		// ゲームボダンのステート初期化
		clickcheck =  new bool[gameSelectNumMax];
        Transform FrameUI = null;
        Transform GoTexUI = null;
        for (int i = 0; i < gameSelectNumMax; i++)
        {
            FrameUI = m_TVGameSelect.transform.FindChild("Game_" + i + "/Frame");
            FrameUI.gameObject.SetActive(false);
            GoTexUI = m_TVGameSelect.transform.FindChild("Game_" + i + "/GoTex");
            GoTexUI.gameObject.SetActive(false);
            GoTexUI.animation.Stop("StageSelectFrame");
            GoTexUI.transform.localScale = new Vector3(1f, 1f, 1f);
        }
		exSpriteFont borderFont  = m_ScoreBorderText.GetComponent<exSpriteFont>();
        borderFont.text = GameStrings.GetString("BorderLine") + ":";
        exSpriteFont characterFont  = m_CharacterText.GetComponent<exSpriteFont>();
        characterFont.text = string.Empty;
        exSpriteFont stageFont  = m_StageText.GetComponent<exSpriteFont>();
        stageFont.text = string.Empty;
        exSpriteFont highScoreFont  = m_HightScoreText.GetComponent<exSpriteFont>();
        highScoreFont.text = GameStrings.GetString("HightScore") + ":";

		//ゾンビテクスチャ非表示
		Transform tf = null;
		// The zombie slot sprites Zombie0..Zombie7 under the character text are disabled until
		// ZombieTex fills them.
		for( int i = 0; i < 8; i++ )
		{
	        tf = m_CharacterText.transform.FindChild("Zombie"+i);
			exSprite ex = tf.GetComponent<exSprite>();
			ex.enabled = false;
		}
    }

	//0にリセットしたいときに
    public void  ScreenReset()
	{
		clickcheck =  new bool[gameSelectNumMax];

        m_CharacterText.SetActive(false);
        m_ScoreBorderText.SetActive(false);
        m_StageText.SetActive(false);
        m_HightScoreText.SetActive(false);
        m_Description.SetActive(true);
		StageStartFlag = true;
        m_TV.transform.localPosition = new Vector3(0f, 185f, -10f);
        m_TVGameSelect.transform.localPosition = new Vector3(0f, 185f, -5f);
	}

    //ゲーム終了リザルド後をリセットしたいときに
    public void Retire()
    {
     m_Stage0.gameObject.SetActive(false);
     m_Stage1.gameObject.SetActive(false);
     m_Stage2.gameObject.SetActive(false);
     m_Stage3.gameObject.SetActive(false);
     m_Stage4.gameObject.SetActive(false);
     m_Description.SetActive(false);
     m_Sandstorm.SetActive(false);

     Transform button = null;
     Transform FrameUI = null;
     for (int i = 0; i < StageMax; i++)
     {
       button = transform.FindChild("Button" + i); 
       FrameUI = transform.FindChild("Button" + i + "/Frame");
       if ( FrameUI != null )
       {
         FrameUI.gameObject.SetActive(false);
           if (i == GameManager.m_StageNum)
           {
             FrameUI.gameObject.SetActive(true);
           }
       }

       if (button != null && i == GameManager.m_StageNum)
       {
          button.animation.Play("TapToStart");
       }
       
       
     }
     Transform gameFrame = null;
     Transform goTex = null;
     StageParam	param = ParamManager.GetStageParamId(GameManager.m_StageNum*100+GameManager.m_GameNum);
     exSpriteFont borderFont = m_ScoreBorderText.GetComponent<exSpriteFont>();
	 borderFont.text = GameStrings.GetString("BorderLine") + ":"+param.clearNorma;
	 exSpriteFont stageFont = m_StageText.GetComponent<exSpriteFont>();
	 stageFont.text = param.viewName[ Property.LanguageIndex ];
	 exSpriteFont highScoreFont = m_HightScoreText.GetComponent<exSpriteFont>();
	 highScoreFont.text = GameStrings.GetString("HightScore") + ":"+Data.GetGamePoint(GameManager.m_StageNum*100+GameManager.m_GameNum);
	 ZombieTex( GameManager.m_StageNum*100+GameManager.m_GameNum );

	 // Mirrors the second-tap logic in Update: a marked, unlocked game requests a start. Otherwise
	 // the selection markers are redrawn for m_GameNum.
	 if( clickcheck[GameManager.m_GameNum] )
	 {
		if( Data.IsUnlockStage(GameManager.m_StageNum*100+GameManager.m_GameNum))
		{
			//ステージスタートスタート
			m_gameSelectFlag = true;
			NextStateFlag = true;
	        GameManager.Instance.onClickSound();
			return;
		}
		else
		{
	        GameManager.Instance.onCancelSound();
		}

	 }
     else
     {
         GameManager.Instance.onClickSound();
     }
     // All markers and the other tap marks are cleared first, then m_GameNum gets its mark, its
     // frame and a pulsing GoTex.
     for (int j = 0; j < gameSelectNumMax; j++)
     {
       FrameUI = transform.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + j + "/Frame");
       FrameUI.gameObject.SetActive(false);

       goTex = transform.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + j + "/GoTex");
       goTex.gameObject.SetActive(false);
       goTex.animation.Stop("StageSelectFrame");
       goTex.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
       if (GameManager.m_GameNum != j)
       {
           clickcheck[j] = false;
       }
     }
	 clickcheck[GameManager.m_GameNum] =  true;

     gameFrame = transform.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + GameManager.m_GameNum + "/Frame");
     gameFrame.gameObject.SetActive(true);
     goTex = transform.FindChild(m_LoadPartsName + "/TVTexGameselect/Game_" + GameManager.m_GameNum + "/GoTex");
     goTex.gameObject.SetActive(true);
     goTex.animation.Play("StageSelectFrame");
    }

    // 縮小
	public override void Scale()
	{
        TitleLoad();
		base.Scale();
	}

    // 縮小終わり
    public override void OnFinishScale()
    {
		if( GameManager.GetStateOld() == STATE.RESULT )
		{
	        GUIManager.Instance.PanelClose(GUIManager.PANEL_KIND.RESULT);			
		}

        base.OnFinishScale();
    }

    // PanelCloseコール
    public override void OnFinishClose()
    {
        base.OnFinishClose();
        if (GameManager.GetState() == STATE.GAME_MAIN)
        {
            pin_display.SetActive(true);
        }
        TitleRelease();
        ReleasePanelParts();
        gameObject.SetActive(false);
    }
    
    //ゾンビテクスチャ表示
    public void  ZombieTex(int targetnum)
    {
		StageParam param = ParamManager.GetStageParamId( targetnum );
        Transform tf = null;
		for( int i = 0; i < param.appearZombies.Length; i++)
		{
			int zombieId = param.appearZombies[i];
	        tf = transform.FindChild(m_LoadPartsName + "/TVTex/CharacterText/Zombie"+i);
			if( tf != null )
			{
				exSprite ex = tf.GetComponent<exSprite>();
				ex.enabled = false;
				if( zombieId != -1 )
				{
				    ex.enabled = true;
					ex.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					ex.SetSprite (ex.atlas, zombieId-1, false);
					if ( Data.GetZombieCount( zombieId - 1 ) == 0 )
					{
						// 未解禁時にシェーダーエフェクト
						ex.color = new Color(0.15f, 0.0f, 0.0f, 0.8f);
					}
				}
			}
		}
    }
    
    // ステージ選択画面に遷移して、未鑑賞的ステージアイコーンを光らせること
    public static void NewCheck()
    {
        // ステージの新・未紹介ゾンビ付きMARK
        Transform newIcon = null;
		for(int i=0;i<StageParameter.StageMax;i++)
		{
            newIcon = parent.FindChild(m_LoadPartsName + "/Button" + i + "/NewIcon");
	        if ( newIcon != null )			// ステージのロック
	        {
	            exSprite ex = newIcon.GetComponent<exSprite>();
	            ex.enabled = false;
			    if( !Data.GetNewStage(i) && ParamManager.GetStageParameter().IsUnlockStage(i) )
			    {
			        ex.enabled = true;
			    }
	        }
		}

        // 解説ボタンにも新・未紹介ゾンビ付きMARK
        Transform tf = null;
        tf = parent.FindChild("Button/CollectionButton/NewIcon");
        if (tf != null)			// ステージのロック
        {
            exSprite ex = tf.GetComponent<exSprite>();
            ex.enabled = false;
			
			// The collection button's mark is shown if any of the first 40 zombie indices has a
			// non-zero count and has not been flagged as seen.
			for( int i=0;i<40;i++ )
			{
				if ( !Data.GetNewZombie(i) && Data.GetZombieCount(i) != 0 )
				{
					if( tf != null )
						ex.enabled = true;
				}
			}
        }
    }
    
    /// <summary>
    /// Loads the icon texture from Resources only when it is not already held, and assigns it to
    /// the zombie material.
    /// </summary>
    private void TitleLoad()
    {
        if( m_zombieTex == null )
        {
            m_zombieTex = Resources.Load("UI/ZombieIcon",typeof(Texture2D)) as Texture2D;
            if( m_zombieTex != null )
            {
            	m_zombieMat.mainTexture = m_zombieTex;
            }
        }
	}
    
    /// <summary>
    /// Unloads the texture and removes it from the material; after this, TitleLoad loads it again
    /// on the next Scale.
    /// </summary>
    private void TitleRelease()
    {
        if( m_zombieTex != null )
        {
            Resources.UnloadAsset( m_zombieTex );
            m_zombieTex = null;
        }
        
        m_zombieMat.mainTexture = null;
	}
    
    // 点击某个按钮时更新界面图像
    private void UpdateStageData(int indexPage, int i, Transform buttonobj)
    {
        Button(indexPage, i);
        Description(i);

        for (int j = 0; j < StageMax; j++)
        {
            // Frame
            Transform frameobj = null;
            frameobj = transform.FindChild(m_LoadPartsName + "/Button" + j + "/Frame");
            if (frameobj != null)
            {
                frameobj.gameObject.SetActive(false);
            }

            // Button
            Transform button = null;
            button = transform.FindChild(m_LoadPartsName + "/Button" + j);
            button.animation.Stop("TapToStart");
            button.transform.localScale = new Vector3(1f, 1f, 1f);
            if (buttonobj != null && j != IndexPage)
            {
                exSprite s = button.GetComponent<exSprite>();
                s.SetSprite(s.atlas, m_index, false);

                Transform ft = button.FindChild("ButtonText");
                exSpriteFont sf = ft.GetComponent<exSpriteFont>();
                sf.text = (j + 1) + string.Empty;

                ft.localPosition = new Vector3(0, -3, -1);
                if (ParamManager.GetStageParameter().IsUnlockStage(j))
                {
                    sf.botColor = new Color(0.5f, 1.0f, 1.0f, 1.0f);
                    sf.topColor = new Color(0.5f, 1.0f, 1.0f, 1.0f);
                }
            }

            Transform selectedFrame = null;
            selectedFrame = buttonobj.FindChild("Frame");
            if (selectedFrame != null)
            {
                selectedFrame.gameObject.SetActive(true);
            }
        }

        if (buttonobj != null)
        {
            exSprite s = buttonobj.GetComponent<exSprite>();
            s.SetSprite(s.atlas, m_index + 1, false);

            if (ParamManager.GetStageParameter().IsUnlockStage(i))
            {
                buttonobj.animation.Play("TapToStart");

                Transform ft = buttonobj.FindChild("ButtonText");
                exSpriteFont sf = ft.GetComponent<exSpriteFont>();
                sf.text = "Go";

                ft.localPosition = new Vector3(0, 5, -1);
                sf.botColor = new Color(1.0f, 1.0f, 0.322f, 1.0f);
                sf.topColor = new Color(1.0f, 1.0f, 0.322f, 1.0f);
            }
        }
    }

    // 再表示時重新读取面板资源
    private void LoadPanelParts()
    {
        Transform ft = null;
        exSpriteFont sf = null;
        if(m_LoadParts != null)
        {
            return;
        }

        // 再表示時重新读取面板资源
        GameObject source = Resources.Load("UI/StageSelectParts") as GameObject;
        GameObject obj = GameObject.Instantiate(source) as GameObject;
        // The name must equal m_LoadPartsName, because every child path in this class starts with
        // it.
        obj.transform.name = m_LoadPartsName;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        m_LoadParts = obj;

        // 相当于Include重新读取资源进行设置
        // TVTex
        { 
            ft = transform.FindChild(m_LoadPartsName + "/TVTex");
            m_TV = ft.gameObject;

            ft = m_TV.transform.FindChild("Stage0");
            m_Stage0 = ft.gameObject;

            ft = m_TV.transform.FindChild("Stage1");
            m_Stage1 = ft.gameObject;

            ft = m_TV.transform.FindChild("Stage2");
            m_Stage2 = ft.gameObject;

            ft = m_TV.transform.FindChild("Stage3");
            m_Stage3 = ft.gameObject;

            ft = m_TV.transform.FindChild("Stage4");
            m_Stage4 = ft.gameObject;

            ft = m_TV.transform.FindChild("Sandstorm");
            m_Sandstorm = ft.gameObject;

            ft = m_TV.transform.FindChild("CharacterText");
            m_CharacterText = ft.gameObject;

            ft = m_TV.transform.FindChild("ScoreBorderText");
            m_ScoreBorderText = ft.gameObject;

            ft = m_TV.transform.FindChild("StageText");
            m_StageText = ft.gameObject;

            ft = m_TV.transform.FindChild("HightScoreText");
            m_HightScoreText = ft.gameObject;

            ft = m_TV.transform.FindChild("DescriptionBg");
            m_Description = ft.gameObject;

            ft = m_Description.transform.FindChild("StageNameText");
            sf = ft.GetComponent<exSpriteFont>();
            m_StageNameText = sf;

            ft = m_Description.transform.FindChild("DescriptionText");
            sf = ft.GetComponent<exSpriteFont>();
            m_DescriptionText = sf;
        }

        // GameSelect
        {
            ft = transform.FindChild(m_LoadPartsName + "/TVTexGameselect");
            m_TVGameSelect = ft.gameObject;

            ft = m_TVGameSelect.transform.FindChild("GameSelectBuckButton");
            m_GameSelectBackButton = ft.gameObject;

            ft = m_TVGameSelect.transform.FindChild("CleardFrame/ClearedText");
            m_ClearedText = ft.gameObject;

            // StageSelectIndex
            ft = transform.FindChild(m_LoadPartsName + "/Button0");
            // The button base index is read only once: m_index is kept after a release, so later
            // loads skip this block, and Update's rebuild sets Button0's sprite itself.
            if(ft != null && m_index < 0)
            {
                exSprite param = ft.GetComponent<exSprite>();
                m_index = param.index;

                param.SetSprite(param.atlas, m_index + 1, false);
            }
        }
    }

    /// <summary>
    /// Clears every field that pointed into the prefab before destroying it, and nulls m_LoadParts
    /// so that LoadPanelParts will instantiate it again.
    /// </summary>
    private void ReleasePanelParts()
    {
        if(m_LoadParts == null)
        {
            return;
        }

        // m_TV.
        m_TV = null;
        m_Stage0 = null;
        m_Stage1 = null;
        m_Stage2 = null;
        m_Stage3 = null;
        m_Stage4 = null;
        m_Sandstorm = null;
        m_CharacterText = null;
        m_ScoreBorderText = null;
        m_StageText = null;
        m_HightScoreText = null;
        m_Description = null;
        m_StageNameText = null;
        m_DescriptionText = null;

        // m_TVGameSelect.
        m_TVGameSelect = null;
        m_GameSelectBackButton = null;
        m_ClearedText = null;

        // Release
        GameObject.Destroy(m_LoadParts);
        m_LoadParts = null;

    }
}
