/*
 * Runs the game select panel for the current stage, a row of gameSelectNumMax tiles. Each tile is
 * labelled stage-game, tinted by its lock state and given up to three stars from saved results.
 * Update redraws every tile each frame and handles taps: a first tap highlights a tile and shows
 * its border score, and a second tap on the same unlocked tile sets GameManager.m_GameNum.
 * ButtonInfo switches to the ball, store or zombie collection panels. OnFinishMove hides the stage
 * select panel and the pin display, and OnFinishBack restores the pins in GAME_MAIN.
 */
using UnityEngine;

public class GUIGameSelect : TweenMover
{
    public int index;
    public GameObject pin_display;

    /// <summary>
    /// Move sets this so the next Update hides every frame. It is cleared at the end of that
    /// Update.
    /// </summary>
    private bool frameCheck;
    /// <summary>
    /// Per tile, true once that tile has been tapped and is the current selection. A tap on another
    /// tile clears it.
    /// </summary>
    private bool[] clickcheck;
    
    public int gameSelectNumMax = 10;

    void Start()
    {
        base.Start();
        clickcheck = new bool[gameSelectNumMax];

        Transform parent = transform;
        Transform trans = null;
        trans = parent.FindChild("Game_0");
        exSprite sp = trans.GetComponent<exSprite>();
        // Sprite index of the first tile. It is the base for every tile's sprite, which shows
        // index + m_StageNum.
        index = sp.index;


        Transform frameTrans = null;

        for (int i = 0; i < gameSelectNumMax; ++i)
        {
            frameTrans = parent.FindChild("Game_" + i + "/Frame");
            frameTrans.gameObject.SetActive(false);
        }
		Transform trBorder = null;
		Transform trCharacter = null;
	
		trBorder = transform.FindChild("ScoreBorderText");
		trCharacter = transform.FindChild("CharacterText");

		exSpriteFont borderText = trBorder.GetComponent<exSpriteFont>();
		//ボーダー表示
		borderText.text = "BorderLine:";
		exSpriteFont characterText = trCharacter.GetComponent<exSpriteFont>();
		//キャラクター表示
		characterText.text = "Character:";
    }

    void Update()
    {
        if (TweenMover.IsMoveEnd())
        {
            ButtonInfo();
        }

        for (int i = 0; i < gameSelectNumMax; ++i)
        {
            Transform parent = transform;
            Transform frame = null;
            Transform sprite = null;
            frame = parent.FindChild("Game_" + i + "/Frame");
            sprite = parent.FindChild("Game_" + i);

            Transform trGameText = null;
            if (frameCheck)
            {
                frame.gameObject.SetActive(false);
            }
            trGameText = parent.FindChild("Game_" + i + "/GameText");
            exSpriteFont gameText = trGameText.GetComponent<exSpriteFont>();
            // The label shows stage and game, both counted from 1. For example, m_StageNum 1 and
            // tile 4 give "2-5".
            gameText.text = (GameManager.m_StageNum + 1) + "-" + (i + 1);

            exSprite spr = sprite.GetComponent<exSprite>();
            // Every tile gets the same sprite, offset from the base by the stage number.
            spr.SetSprite(spr.atlas, index + GameManager.m_StageNum);

            if (GUIManager.IsButtonPressed("Game_" + i))
            {
                Transform otherFrame = null;
                // Stage ids are the stage times 100 plus the tile, so stage 2, tile 3 is 203. Its
                // clearNorma is shown as the border score.
                StageParam Stage = ParamManager.GetStageParamId(GameManager.m_StageNum * 100 + i);
                Transform trBorder = null;
                trBorder = transform.FindChild("ScoreBorderText");

                exSpriteFont borderText = trBorder.GetComponent<exSpriteFont>();
                borderText.text = "BorderLine:" + Stage.clearNorma;

                // Only a second tap on the already selected tile picks the game, and only if it is
                // unlocked; a locked tile plays the cancel sound instead. A first tap just plays
                // the click.
                if (clickcheck[i])
                {
                    if (Data.IsUnlockStage(GameManager.m_StageNum * 100 + i))
                    {
                        GameManager.m_GameNum = i;
                        GameManager.Instance.onClickSound();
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

                // All frames are hidden and the other selections cleared before the tapped tile's
                // frame is shown and animated.
                for (int j = 0; j < gameSelectNumMax; ++j)
                {
                    otherFrame = parent.FindChild("Game_" + j + "/Frame");
                    otherFrame.gameObject.SetActive(false);

                    if (i != j)
                    {
                        clickcheck[j] = false;
                    }
                }

                clickcheck[i] = true;
                frame.gameObject.SetActive(true);

                frame.transform.animation.Play("StageSelectFrame");
            }
        }
        frameCheck = false;
    }

    /*--------------------------------------------*/
    //				メインからの移動
    //--------------------------------------------

    public override void Move()
    {
        gameObject.SetActive(true);
        frameCheck = true;
        if (clickcheck == null)
        {
            // Also allocated here, so the array exists even if Move runs before Start.
            clickcheck = new bool[gameSelectNumMax];
        }
        CheckUnlockedGame();
        //フレーム初期化
        base.Move();
    }

    public override void OnFinishMove()
    {
        base.OnFinishMove();
        GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.STAGESELECT].TargetObj.gameObject.SetActive(false);
        pin_display.SetActive(false);
    }

    /*--------------------------------------------*/
    //				メインへの移動
    //--------------------------------------------

    public override void OnFinishBack()
    {
        base.OnFinishBack();
		
		Reset ();
		
        gameObject.SetActive(false);

        // The pins reappear only when returning to GAME_MAIN.
        if (GameManager.GetState() == STATE.GAME_MAIN)
        {
            pin_display.SetActive(true);
        }
    }
	/// <summary>
	/// Clears the border score left by the last tap.
	/// </summary>
	public void Reset(){
		Transform trBorder = null;	
		trBorder = transform.FindChild("ScoreBorderText");

		exSpriteFont borderText = trBorder.GetComponent<exSpriteFont>();
		borderText.text = "BorderLine:";
				
	}

    public void ButtonInfo()
    {
        // Each button switches panel and state and then returns, so at most one button is handled
        // per call.
        if (GUIManager.IsButtonPressed("BallButton"))
        {
            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.BOWLCOLLECTION);
            GameManager.SetNextState(STATE.BOWLCOLLECTION);
            GameManager.Instance.onClickSound();
            return;
        }

        if (GUIManager.IsButtonPressed("StoreButton"))
        {
            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.SHOP);
            GameManager.SetNextState(STATE.SHOP);
            GameManager.Instance.onClickSound();
            return;
        }

        if (GUIManager.IsButtonPressed("CollectionButton"))
        {
            GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.ZOMBIECOLLECTION);
            GameManager.SetNextState(STATE.ZOMBIECOLLECTION);
            GameManager.Instance.onClickSound();
            return;
        }
    }

    //ゲームクリアでアンロックされているゲームを表示
    public void CheckUnlockedGame()
    {
        Transform trans = transform;
        Transform lockTrans = null;
        Transform starTrans = null;
        exSprite exSp = null;
        // The stage is read from GUIStageSelect.StageNum. The ids follow the same stage times 100
        // plus tile rule as Update.
        int stageNum = GUIStageSelect.StageNum;
        // Grey is used for locked tiles and unearned stars, white for earned stars.
        Color LockColor = new Color(0.19607843f, 0.19607843f, 0.19607843f, 255f);
        Color StarColor = new Color(1f, 1f, 1f, 1f);

        for (int i = 0; i < gameSelectNumMax; ++i)
        {
            int game_id = stageNum * 100 + i;
            bool unlockflg = Data.IsUnlockStage(game_id);

            int score = Data.GetGameScore(game_id);
            int point = Data.GetGamePoint(game_id);
            // Stars with an index below norma are lit: norma 2 lights Star_0 and Star_1 and leaves
            // Star_2 grey. A locked game shows all three stars grey, and its Lock overlay is
            // active.
            int norma = ParamManager.CheckStageNorma(game_id, score, point);

            lockTrans = trans.FindChild("Game_" + i + "/Lock");
            if (lockTrans != null) ObjectUtil.SetActive(lockTrans.gameObject, !unlockflg);
            for (int j = 0; j < 3; ++j) // 3 = ボーダー星配置数
            {
                starTrans = trans.FindChild("Game_" + i + "/Star_" + j);
                if (starTrans != null)
                {
                    exSp = starTrans.GetComponent<exSprite>();
                    if (exSp != null)
                    {
                        if (!unlockflg)
                        {
                            exSp.color = LockColor;
                        }
                        else if (j < norma)
                        {
                            exSp.color = StarColor;
                        }
                        else
                        {
                            exSp.color = LockColor;
                        }
                    }
                }
            }
        }
    }
}
