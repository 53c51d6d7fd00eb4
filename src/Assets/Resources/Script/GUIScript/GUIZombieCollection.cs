/*
 * Runs a paged zombie collection screen: it builds a grid of entries across six page objects,
 * shades each entry by whether that zombie has a kill count, slides pages by drag, flick or arrow
 * button, and opens a detail dialog with a 3D model when an entry is pressed. Move builds the
 * list, loads the title textures and counts collected zombies per page. OnFinishMove shows the
 * pages, refreshes shading and new icons, and may grant one completion bonus. Back and
 * OnFinishBack hide the pages, zero the counters, unload the textures and destroy the entries, so
 * each opening starts from scratch. The other methods find entries by name ("Page"+n, "objNN"), so
 * they rely on the global names that CreateList assigns.
 */
using UnityEngine;

public class GUIZombieCollection : TweenMover
{
    public ZombieListObj p_ZombieListObj;
    public Vector2 p_ListOffset = Vector2.zero;
    public Vector2 p_ListSize = Vector2.zero;
    public Vector3 p_ListBlank = Vector2.zero;
    public Vector2 p_ListElem = Vector2.zero;

    /// <summary>
    /// Entries per page. Every grid position, per-page count and incentive check in this class is
    /// built on this value.
    /// </summary>
    private int p_PageZombieListCount = 8;
    /// <summary>
    /// Total number of entries. With 8 per page, pages 0–4 hold indices 0–39 and page 5 holds only
    /// index 40.
    /// </summary>
    private int p_ZombieListCount = 41;

    private int ZombieMax = 6; //ゾンビページ

    private Transform now;
    private Transform next;
    /// <summary>
    /// Horizontal drag in pixels, taken as current pointer x minus the x where the press started;
    /// positive means the pointer moved right.
    /// </summary>
    private float m_nowmove;
    /// <summary>
    /// Target x for a neighbouring page that follows the drag from the right (m_rmove) or from the
    /// left (m_lmove), so it stays one screen width from the current page.
    /// </summary>
    private float m_rmove;
    private float m_lmove;
    private TweenMover nowPage;
    private TweenMover nextPage;

    /// <summary>
    /// Fixed-time stamps of the last press and release; CheckTime compares them to tell a quick
    /// flick from a slow drag.
    /// </summary>
    private float time_down;
    private float time_up;

    private exSpriteFont indextext;
    private GameObject zombieModel;

    /// <summary>
    /// 0 waits for a press to play "provoke"; 1 counts up zombieAnimTime and returns to "idle0"
    /// after one second.
    /// </summary>
    private int zombieAnimState;
    private float zombieAnimTime;

    private int IndexPage;
    /// <summary>
    /// Page currently shown (0..ZombieMax-1). NextIndex may go to -1 or ZombieMax, where no page
    /// object exists, so next stays null.
    /// </summary>
    private int NowIndex;
    private int NextIndex;
    public GameObject m_GUIZombieCollection;
    public GUIController m_GUIController;
	public Vector3 downpos;
	public Vector3 uppos;
	public Vector3 nowpos;

    public GameObject isLeftButton;
    public GameObject isRightButton;

    public TweenMover ZombieDialog;
    private int ZombieDialogIndex;

    /// <summary>
    /// Per-page counts of zombies with a nonzero kill count, filled by TextInfo. Values add up
    /// across calls until OnFinishBack zeroes them.
    /// </summary>
    private int GetZombieNum0;
    private int GetZombieNum1;
    private int GetZombieNum2;
    private int GetZombieNum3;
    private int GetZombieNum4;
    private int GetZombieNum5;

    public exSpriteFont DenominatorText;//分母
    public exSpriteFont NumeratorText;//分子

    public exSpriteFont VinculumText;

    public TweenMover IncentiveDiaLog;

    public Material m_collectionMat;
    private Texture2D m_collectionTex;
    public Material m_zombieMat;
    private Texture2D m_zombieTex;
    public Material m_ballMat;
    private Texture2D m_ballTex;

	// Use this for initialization
	void Start ()
    {
        NowIndex = 0;
        zombieAnimState = 0;

        // The controller found on this same GameObject replaces whatever reference was set on the
        // public field.
        m_GUIController = this.gameObject.GetComponent<GUIController>();

        base.Start();
	}

    /// <summary>
    /// Makes one entry per zombie on every page and then renames each one to its global index.
    /// ButtonInfo, ZombieCheck and Newcheck all look entries up by these names, so Move must call
    /// this before either of the last two.
    /// </summary>
    void CreateList()
    {
        Vector3 elemVec = Vector3.zero;
        // Grid width and height in cells, read from p_ListElem and truncated to int.
        int elemWidth = (int)this.p_ListElem.x;
        int elemHeight = (int)this.p_ListElem.y;

        //リスト項目追加
        int count = 0;
        ZombieListObj listObj = null;

        for (int k = 0; k < ZombieMax; k++)
        {
            for (int i = 0; i < elemHeight; i++)
            {
                for (int j = 0; j < elemWidth; j++)
                {
                    if (p_ZombieListObj == null)
                    {
                        Debug.Log("ListObj is Null !");
                        break;
                    }
                    // count runs across all pages rather than per page, so both the skip test and
                    // the stop test act on the running total.
                    count++;
                    // Stops after p_ZombieListCount entries. Each page skips one cell, so the
                    // limit adds ZombieMax. Only the column loop breaks, but count keeps rising,
                    // so every later cell breaks too. With a 3×3 grid, page 5 gets a single entry,
                    // at count 46.
                    if (count >= p_ZombieListCount + ZombieMax)
                    {
                        listObj = null;
                        break;
                    }
                    // Skips every ninth cell of the running count. With a 3×3 grid, that is the
                    // last cell of each page, which leaves 8 entries per page.
                    if (count % (p_PageZombieListCount + 1) == 0)
                    {//ifめくり
                        continue;
                    }
                    //ゾンビ項目を生成。
                    listObj = (ZombieListObj)Instantiate(p_ZombieListObj);
                    if (listObj != null)
                    {
                        // elemVec is reset from the offset on every pass and z is overwritten, so
                        // nothing from the previous cell carries over. Example: offset (10,20),
                        // blank (5,5), size (100,100) and cell j=1, i=1 give x=10+5+100+10=125 and
                        // y=-20+5-100-10=-125.
                        elemVec.x = this.p_ListOffset.x;
                        elemVec.y = -this.p_ListOffset.y;

                        elemVec += p_ListBlank;
                        elemVec.x += p_ListSize.x * j + j * p_ListBlank.x * 2;
                        elemVec.y -= p_ListSize.y * i + i * p_ListBlank.y * 2;
                        elemVec.z = -2.0f;
                        Transform page = null;

                        //新たな生成
                        if (!Property.release)
                        {
                            Debug.Log("l:" + k);
                        }
                        // The entry is put under the page for the outer index k, whichever row and
                        // column it came from.
                        page = transform.FindChild("Page" + k);

                        listObj.transform.parent = page;
                        listObj.transform.localPosition = elemVec;
                        // The name and Index use the position inside the page (obj00..), not the
                        // global index; the second loop below replaces the name.
                        listObj.name = string.Format("obj{0:D2}", j + i * elemWidth);
                        listObj.Index = j + i * elemWidth;
                    }
                }//j
            }//i
        }//k
    
        Transform mePage = null;
        Transform meChild = null;
        Transform TexChild = null;
        Transform TextChild = null;
        for (int l = 0; l < ZombieMax; l++)
        {
            mePage = transform.FindChild("Page" + l);

            for (int j = 0; j < p_PageZombieListCount; j++)
            {
                // Returns once the global index reaches the total, so page 5 handles only index
                // 40.
                if (l * p_PageZombieListCount + j >= p_ZombieListCount)
                {//ゾンビの数まで
                    return;
                }

                if (mePage != null)
                {
                    meChild = mePage.FindChild(string.Format("obj{0:D2}", j));
                    // Changes the local name objNN into the global one. Example: page 2, slot 3
                    // becomes obj19.
                    meChild.name = string.Format("obj{0:D2}", l * p_PageZombieListCount + j);
                    // The only entry on the last page is moved to the page's origin rather than
                    // staying in the first grid cell.
                    if (l * p_PageZombieListCount+j == 40)
                    {
                        meChild.localPosition = Vector3.zero;
                    }

                    TexChild = meChild.FindChild("ZombieTex");
                    exSprite tex = TexChild.GetComponent<exSprite>();
                    // The atlas frame index is the 0-based global zombie index; the number label
                    // below shows it 1-based (index 19 shows "20").
                    tex.SetSprite(tex.atlas, l * p_PageZombieListCount + j, false);

                    TextChild = meChild.FindChild("ZombieNumberText");
                    exSpriteFont text = TextChild.GetComponent<exSpriteFont>();
                    text.text = string.Format("{0:D2}", l * p_PageZombieListCount + j + 1);
                }
            }
        }
    }

    /// <summary>
    /// Destroys every child of each page, which takes away all entries that CreateList made.
    /// OnFinishBack calls it after the close animation.
    /// </summary>
    void DestroyList()
    {
        for (int i = 0; i < ZombieMax; i++)
        {
            Transform page = transform.FindChild("Page" + i);
            if (page == null)
            {
                continue;
            }
            foreach (Transform childPage in page)
            {
                Destroy(childPage.gameObject);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // In the dialog state, only the model animation runs here. Dialog buttons are polled by
        // ButtonInfo at the end of Update.
        if (GameManager.GetState() == STATE.ZOMBIECOLLECTIONDIALOG)
        {//ゾンビ図鑑ダイアログ
            if (zombieModel != null)
            {//アニメーション
                switch (zombieAnimState)
                {
                    case 0:
                        if (Input.GetButtonDown("Fire1"))
                        {
                            zombieModel.animation.CrossFade("provoke", 0.5f);
                            zombieAnimState = 1;
                        }
                        break;
                    // The one-second window counts from the first frame after the press, and
                    // zombieAnimTime returns to 0 for the next cycle.
                    case 1:
                        zombieAnimTime += Time.deltaTime;
                        if (zombieAnimTime > 1f)
                        {
                            zombieModel.animation.CrossFade("idle0", 0.5f);
                            zombieAnimTime = 0f;
                            zombieAnimState = 0;
                        }
                        break;
                }
            }
        }
        else if (GameManager.GetState() == STATE.ZOMBIECOLLECTION)
        {//本体ページ移動
            //左ボタン、右ボタン
            if (NowIndex == 0)
            {
                isLeftButton.SetActive(false);
                isRightButton.SetActive(true);
            }
            else if (NowIndex == ZombieMax - 1)
            {
                // On the last page only the right arrow is turned off; the left arrow keeps the
                // state set on the earlier pages.
                isRightButton.SetActive(false);
            }
            else
            {
                isLeftButton.SetActive(true);
                isRightButton.SetActive(true);
            }


            #region ページ数
            Transform indexText = null;

            indexText = base.transform.FindChild("PageIndexText");
           
            if (indexText != null)
            {
                indextext = indexText.GetComponent<exSpriteFont>();

                // The label is 1-based ("stage1" for page 0); page 5 shows a localized string
                // instead.
                indextext.text = "stage"+(NowIndex+1);

                //クエスチョン
                if (NowIndex==5)
                {
                    indextext.text = GameStrings.GetString("3QUESTION");
                }
            }
            #endregion
            #region ゾンビウカウント
            // The denominator is written as a fixed string: 8 for the full pages and 1 for page 5,
            // which holds only zombie 40.
            if (NowIndex == 0)
            {
                NumeratorText.text = GetZombieNum0 + "";
                DenominatorText.text = "8";
            }
            else if (NowIndex == 1)
            {
                NumeratorText.text = GetZombieNum1 + "";
                DenominatorText.text = "8";
            }
            else if (NowIndex == 2)
            {
                NumeratorText.text = GetZombieNum2 + "";
                DenominatorText.text = "8";
            }
            else if (NowIndex == 3)
            {
                NumeratorText.text = GetZombieNum3 + "";
                DenominatorText.text = "8";
            }
            else if (NowIndex == 4)
            {
                NumeratorText.text = GetZombieNum4 + "";
                DenominatorText.text = "8";
            }
            else if (NowIndex == 5)
            {
                NumeratorText.text = GetZombieNum5 + "";
                DenominatorText.text = "1";
            }
            #endregion

            //スクロール
			if(Input.GetButtonDown("Fire1"))
			{
				// downpos and nowpos keep their values after release, so m_nowmove still holds the
				// last drag on the frames that follow.
				downpos = Input.mousePosition;
				time_down = Time.fixedTime;
            }
            if(Input.GetButton("Fire1"))
            {
                nowpos = Input.mousePosition;
            }
			if(Input.GetButtonUp("Fire1"))
			{
				uppos = Input.mousePosition;
				time_up = Time.fixedTime;
			}
            m_nowmove = -(downpos.x -nowpos.x);
            float moveAmount;
            moveAmount = Mathf.Abs(m_nowmove);
            // Movement under 10 pixels counts as no drag, so a tap does not shift the page.
            if (moveAmount < 10.0f)
            {
                m_nowmove = 0.0f;
            }
            // A drag to the right aims at the previous page and anything else aims at the next.
            // The results -1 and ZombieMax name pages that do not exist, and the branches below
            // treat them as a bounce at the ends.
            if (m_nowmove > 0)
            {//左
                NextIndex = NowIndex - 1;
                if (NextIndex < 0)
                {
                    NextIndex = -1;
                }
            }
            else
            {
                NextIndex = NowIndex + 1;
                if (NextIndex > ZombieMax - 1)
                {
                    NextIndex = ZombieMax;
                }
            }

            // Arrow buttons override the target the drag chose.
            if (GUIManager.IsButtonPressed("RightButton"))
            {
                NextIndex = NowIndex + 1;

            }
            if (GUIManager.IsButtonPressed("LeftButton"))
            {
                NextIndex = NowIndex - 1;
            }
            

            // At the first and last pages the drag toward the missing page is capped at 50 pixels,
            // so the page only nudges.
            if (NowIndex == ZombieMax - 1 && m_nowmove < -50)
            {
                m_nowmove = -50;
            }
            else if (NowIndex == 0 && m_nowmove>50)
            {
                m_nowmove = 50;
            }
            // Example: screen width 800 and a drag from x=500 to x=300 give m_nowmove -200,
            // m_rmove 600 and m_lmove -1000. The next page sits just past the right edge, exactly
            // one width from the current page.
            m_rmove = Screen.width - (downpos.x - nowpos.x);
            m_lmove = -Screen.width - (downpos.x - nowpos.x);
			now = m_GUIZombieCollection.transform.FindChild("Page"+NowIndex);
			next = m_GUIZombieCollection.transform.FindChild("Page"+NextIndex);
			// Pages follow the pointer only while it is held and no tween is running, so a drag
			// cannot fight an animation already in progress.
			if(Input.GetButton("Fire1") && TweenMover.IsMoveEnd())//移動
            {               
    			if(now != null)
    			{
    				now.transform.localPosition = new Vector3(m_nowmove,0,-1);
    			}
    			if(downpos.x > nowpos.x)
    			{
    				if(next != null)
    				{
    					next.transform.localPosition = new Vector3(m_rmove,0,-1);
    				}
    			}
    			else if(downpos.x < nowpos.x)
    			{
    				if(next != null)
    				{
    					next.transform.localPosition= new Vector3(m_lmove,0,-1);
    				}
    			}
            }
            if (now != null)
            {
                nowPage = now.GetComponent<TweenMover>();
            }

            if (next != null)
            {
                nextPage = next.GetComponent<TweenMover>();
            }

			if(now!=null && TweenMover.IsMoveEnd())
			{//ページに反映
				// Snap-back case: the page was dragged less than half a screen, and it was a slow
				// drag rather than a flick. The current page tweens home and the neighbour tweens
				// back off screen. The neighbour is left alone at the page where it does not
				// exist.
				if(now.transform.localPosition.x >-Screen.width/2)
				{
					if(now.transform.localPosition.x  <0 && Input.GetButtonUp("Fire1"))
                    {
                        // A quick release is left to the flick branch further down, which turns
                        // the page even for a short drag.
                        if (!CheckTime())
                        {
                            nowPage.Move(0.2f);
                            if (NowIndex != ZombieMax - 1)
                            {
                                nextPage.Back(0.2f);
                            }
                            ResetTime();
                            return;
                        }
                    }
				}
				if(now.transform.localPosition.x  > 0)
				{
					if(now.transform.localPosition.x  <Screen.width/2 && Input.GetButtonUp("Fire1"))
                    {
                        if (!CheckTime())
                        {
                            nowPage.Move(0.2f);
                            if (NowIndex != 0)
                            {
                                nextPage.Next(0.2f);
                            }
                            ResetTime();
                            return;
                        }
                    }
				}
               
                
                // Arrow presses turn the page at once. Update already set NextIndex to NowIndex±1,
                // and the arrows are hidden at the ends.
                if (GUIManager.IsButtonPressed("RightButton"))
                {
                    nextPage.Move(0.2f);
                    nowPage.Next(0.2f);
                    NowIndex = NextIndex;
                    ResetTime();
                    GameManager.Instance.onClickSound();
                    return;
                }
                if (GUIManager.IsButtonPressed("LeftButton"))
                {
                    nextPage.Move(0.2f);
                    nowPage.Back(0.2f);
                    NowIndex = NextIndex;
                    ResetTime();
                    GameManager.Instance.onClickSound();
                    return;
                }
				// Page forward when the page was dragged past half the screen to the left, or when
				// the press was a flick of more than 10 pixels to the left.
				if((now.transform.localPosition.x  <= -Screen.width/2 && Input.GetButtonUp("Fire1"))||(CheckTime() && m_nowmove < -10))
				{
					// On the last page there is no next page, so the current page only springs
					// back.
					if(NowIndex == ZombieMax-1 && NextIndex == ZombieMax)
					{
						nowPage.Move(0.2f); 
						ResetTime();
						return;
					}
					nextPage.Move(0.2f);
					nowPage.Next(0.2f);
					NowIndex = NextIndex;
                    ResetTime();
					return;
				}
				else if((now.transform.localPosition.x >= Screen.width/2 && Input.GetButtonUp("Fire1"))||(CheckTime() && m_nowmove > 10))
				{
					// On the first page there is no previous page, so the current page only
					// springs back.
					if(NowIndex == 0 && NextIndex == -1)
					{
						nowPage.Move(0.2f);
						ResetTime();
						return;
					}
					nextPage.Move(0.2f);
					nowPage.Back(0.2f);
					NowIndex = NextIndex;
                    ResetTime();
					return;
				}
			

			
	    	}
    

            #region ページ数
                // The page marker matching NowIndex turns green and the others turn gray; this
                // runs every frame in the collection state.
                for (int j = 0; j < ZombieMax; j++)
				{
                    Transform meparent = this.transform;
                    Transform meChild = null;

					meChild = meparent.FindChild("Mark"+j);
					exSprite markSprite = meChild.GetComponent<exSprite>();
					markSprite.color = Color.gray;
					if(j == NowIndex)
					{    
						markSprite.color = new Color(0.3f, 1.0f, 0.0f, 1.0f);
					}
				}
            #endregion
        }

        // Buttons are polled only when no tween is moving, so presses during page or dialog
        // animations are ignored.
        if(TweenMover.IsMoveEnd())
        {
            ButtonInfo();
        }
	}

    ///<summary>
    ///スクロール時長押しか
    ///</summary>
    public bool CheckTime()
    {
        // A release older than the current press gives a negative value, clamped to 0. So this is
        // false while the button is held, and also after ResetTime.
        float pressTime = time_up - time_down;
        if(pressTime <= 0)
        {
            pressTime = 0;
        }
        
        // True only for a completed press held briefly (for example 0.3 s); 0 and anything from
        // 0.5 s up give false.
        if(pressTime < 0.5f && pressTime != 0)
        {
            return true;
        }

        return false;
    }
    public void ResetTime()
    {
        time_down = 0;
        time_up = 0;
    }

    /// <summary>
    /// The order matters. The list must exist before ZombieCheck can find the renamed entries, and
    /// pages are hidden while the screen animates in and are shown in OnFinishMove.
    /// </summary>
    public override void Move()
    {
        gameObject.SetActive(true);

        //ボーナスダイアログオフ
        IncentiveDiaLog.gameObject.SetActive(false);

        //リスト作成
        CreateList();
        TitleLoad();

        //リスト作成後移動前に各ページ非表示
        Transform me = transform;
        for (int i = 0; i < ZombieMax; i++)
        {
            Transform child = me.FindChild("Page" + i);
            child.gameObject.SetActive(false);
            if (i == 0)
            {
                child.localPosition = new Vector3(0, 0, -1);
            }
        }
        // TextInfo adds to the per-page counters, which are only zeroed in OnFinishBack.
        TextInfo();
        ZombieCheck();
        

        base.Move();
    }

    /// <summary>
    /// Shading is refreshed again once pages are visible. Incentive then uses the counters from
    /// Move to grant at most one page bonus.
    /// </summary>
    public override void OnFinishMove()
    {
        //リスト作成後移動後に各ページ表示
        Transform me = transform;
        for (int i = 0; i < ZombieMax; i++)
        {
            Transform child = me.FindChild("Page" + i);
            child.gameObject.SetActive(true);
        }
        ZombieCheck();
        //ボーナス
        Incentive();

        Newcheck();
        
        base.OnFinishMove();
    }

    /// <summary>
    /// Pages are put one screen width to the right and hidden, and the page indices return to 0, so
    /// the next opening starts on page 0.
    /// </summary>
    public override void Back()
    {
        Transform me = transform;
        for (int i = 0; i < ZombieMax; i++)
        {
            Transform child = me.FindChild("Page" + i);
            child.localPosition = new Vector3(Screen.width, 0, 0);
            child.gameObject.SetActive(false);
        }

    	NowIndex = 0;
		NextIndex = 0;
        IndexPage = 0;

        GUIStageSelect.NewCheck();

        base.Back();
    }

    public override void OnFinishBack()
    {
        base.OnFinishBack();

        // Zeroing here keeps TextInfo's counts from adding up across openings. Textures are
        // unloaded and entries destroyed last, after the close animation has finished.
        GetZombieNum0 = 0;
        GetZombieNum1 = 0;
        GetZombieNum2 = 0;
        GetZombieNum3 = 0;
        GetZombieNum4 = 0;
        GetZombieNum5 = 0;

        TitleRelease();

        DestroyList();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks the 41 entry buttons by their global names. A press opens the dialog for that zombie
    /// and marks it as seen, which hides its new icon at the next Newcheck.
    /// </summary>
    public void ButtonInfo()
    {
        // Returns after the first pressed entry, so only one dialog opens per frame.
        for (int i = 0; i < p_ZombieListCount; i++)
        {
            if (GUIManager.IsButtonPressed(string.Format("obj{0:D2}", i)))
            {
                GameManager.Instance.onClickSound();
                GameManager.SetNextState(STATE.ZOMBIECOLLECTIONDIALOG);
                //ゾンビ図鑑ダイアログ表示
                ZombieDialog.Scale();

                ZombieDialogIndex = i;

                DialogInfo();

                Data.SetNewZombie(i);
                
                return;
            }              
        }
        // Closing destroys the model made by DialogInfo and then collects garbage. New icons are
        // refreshed because opening the dialog changed the seen flag.
        if (GameManager.GetState() == STATE.ZOMBIECOLLECTIONDIALOG && (GUIManager.IsButtonPressed("ZombieDialogBack") || GUIManager.IsKeyEscape()))
        {//ゾンビ図鑑ダイアログ
            if (zombieModel != null)
            {
                Destroy(zombieModel);
                zombieModel = null;
            }

            Common.GarbageCollection();

            ZombieDialog.Close();
            Newcheck();

            GameManager.Instance.onCancelSound();
            GameManager.SetNextState(STATE.ZOMBIECOLLECTION);
        }
    }

    /// <summary>
    /// Fills the dialog for ZombieDialogIndex. Parameters, the number label and the model asset use
    /// the 1-based id, while the kill count uses the 0-based index.
    /// </summary>
    public void DialogInfo()
    {
        Transform dialog = transform.FindChild("ZombieDialog");
        ZombieParam param = ParamManager.GetZombieParamId(ZombieDialogIndex + 1);

        #region ゾンビ名表示
        Transform nameText = null;
        nameText = dialog.FindChild("NameBg/NameText");

        exSpriteFont nameFont = nameText.GetComponent<exSpriteFont>();
        nameFont.text = param.viewName[Property.LanguageIndex];
        #endregion

        #region ゾンビNo.表示
        Transform numberText = null;
        numberText = dialog.FindChild("ZombieNum");

        exSpriteFont numberFont = numberText.GetComponent<exSpriteFont>();
        numberFont.text = string.Format("No.{0:D2}", (ZombieDialogIndex + 1));
        #endregion
        #region ゾンビのキル数
        Transform kill = null;
        kill = dialog.FindChild("KillNum");

        exSpriteFont killNum = kill.GetComponent<exSpriteFont>();

        killNum.text = GameStrings.GetString("ZombieCollectionTitlekill") + Data.GetZombieCount(ZombieDialogIndex);
        #endregion

        #region ゾンビの情報
        Transform description = null;
        description = dialog.FindChild("Description");

        exSpriteFont info = description.GetComponent<exSpriteFont>();
        info.text = param.description[Property.LanguageIndex];
        #endregion

        #region ゾンビモデルの表示
        // Any model left from an earlier open is destroyed first, so at most one model exists. The
        // locator pose is reset each time.
        Transform model = dialog.FindChild("ZombieLocator/ZombieTex");
        if (model != null)
        {
            if (zombieModel != null)
            {
                Destroy(zombieModel);
                zombieModel = null;
            }

            model.parent.localPosition = new Vector3(-60f, 0f, -250f);
            model.parent.localRotation = Quaternion.identity;

            exSprite exModel = model.GetComponent<exSprite>();
            if (exModel != null)
            {
                exModel.enabled = false;
            }

            // The asset name uses the 3-digit 1-based id: index 0 loads "Obj/Pin/pin001".
            GameObject zombie = Resources.Load("Obj/Pin/pin" + string.Format("{0:D3}", ZombieDialogIndex + 1)) as GameObject;
            GameObject obj = Instantiate(zombie) as GameObject;
            obj.transform.parent = model;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            obj.transform.localScale = new Vector3(100f, 100f, 100f);
            obj.layer = (int)Common.Layer.UI;//Layer番号は9番
            Common.SetLayer(obj, Common.Layer.UI);

            zombieModel = obj;
        }
        #endregion
    }

    /// <summary>
    /// Each entry starts white with its collider on. A zombie with no kills is then drawn dark and
    /// translucent and its BoxCollider is turned off. Pages are searched under the global names set
    /// by CreateList.
    /// </summary>
    public void ZombieCheck()
    {
        Transform page = null;
        Transform parent = null;
        Transform child = null;


        #region ゾンビ図鑑取得状態確認
        for (int i = 0; i < ZombieMax; i++)
        {
            page = transform.FindChild("Page"+i);

            for (int j = 0; j < p_PageZombieListCount; j++)
            {
                if (page != null)
                {
                    parent = page.FindChild(string.Format("obj{0:D2}", (i * p_PageZombieListCount + j)));
                    if (parent != null)
                    {
                        child = parent.FindChild("ZombieTex");
                        exSprite sp = child.GetComponent<exSprite>();
                        BoxCollider col = parent.GetComponent<BoxCollider>();
                        col.enabled = true;

                        sp.color = new Color(1f, 1f, 1f, 1f);

                        if (Data.GetZombieCount(i * p_PageZombieListCount + j) == 0)
                        {
                            sp.color = new Color(0f, 0f, 0f, 0.8f);
                            col.enabled = false;
                        }

                    }
                }
            }
        }
        #endregion
    }

    public void PageCheck() 
    {
    }

    /// <summary>
    /// Counts, per page, how many zombies have a nonzero kill count. The loop stops at index 41, so
    /// page 5 looks only at index 40 and GetZombieNum5 is 0 or 1.
    /// </summary>
    public void TextInfo()
    {
        // Update overwrites the denominator every frame in the collection state.
        DenominatorText.text = p_PageZombieListCount+"";//分母分子
        if (NowIndex == 4)
        {
            DenominatorText.text = "1";
        }
        VinculumText.text = "/";
        for (int i = 0; i < ZombieMax; i++)//ステージ数測る
        {
            for (int j = 0; j < p_PageZombieListCount; j++)
            {
                if (i * p_PageZombieListCount + j >= p_ZombieListCount)
                {//ゾンビの数まで
                    return;
                }
                if (i == 0)
                {
                    if (Data.GetZombieCount(i * p_PageZombieListCount + j) != 0)
                    {//キル数に応じてカウント
                        GetZombieNum0 += 1;
                    }
                }

                if (i == 1)
                {
                    if (Data.GetZombieCount(i * p_PageZombieListCount + j) != 0)
                    {//キル数に応じてカウント
                        GetZombieNum1 += 1;
                    }
                }

                if (i == 2)
                {
                    if (Data.GetZombieCount(i * p_PageZombieListCount + j) != 0)
                    {//キル数に応じてカウント
                        GetZombieNum2 += 1;
                    }
                }

                if (i == 3)
                {
                    if (Data.GetZombieCount(i * p_PageZombieListCount + j) != 0)
                    {//キル数に応じてカウント
                        GetZombieNum3 += 1;
                    }
                }

                if (i == 4)
                {
                    if (Data.GetZombieCount(i * p_PageZombieListCount + j) != 0)
                    {//キル数に応じてカウント
                        GetZombieNum4 += 1;
                    }
                }

                if (i == 5)
                {
                    // With j limited to 0 by the return above, this reads zombie 40 once.
                    if (Data.GetZombieCount(40) != 0)
                    {//キル数に応じてカウント
                        GetZombieNum5 += 1;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Turns off all five reward icons, then goes through pages 0–4 in order. The first page whose
    /// counter equals the page size and whose bonus is not yet recorded opens the dialog, grants
    /// its reward and records the bonus. The chain is else-if, so one call grants at most one
    /// bonus; page 5 has none.
    /// </summary>
    public void Incentive()
    {
        #region bonussettext
        Transform incentiveText = transform.FindChild("IncentiveDiaLog/Text");
        if(incentiveText!=null)
        {
            exSpriteFont incentiveFont=incentiveText.GetComponent<exSpriteFont>();
            incentiveFont.text = GameStrings.GetString("ZombieCompletionBonus");
        }
        #endregion

        #region bonusoff
        for (int i = 0; i < 5; i++)
        {//まずはオフ
            Transform incentiveTex = null;
            incentiveTex = transform.FindChild("IncentiveDiaLog/IncentiveTex" + i);
            if (incentiveTex != null)
            {
                exSprite sp = incentiveTex.GetComponent<exSprite>();
                sp.enabled = false;
            }
        }
        #endregion
        //ボーナス

        if(GetZombieNum0 == p_PageZombieListCount && !Data.GetZombieCollectionIncentive(0))
        {
            IncentiveDiaLog.Scale();

            IncentiveTexCheck(0);
            IncentiveTextCheck(0);
            // Each page grants a different reward. IncentiveTextCheck shows the same amounts, so a
            // change here needs the matching change there.
            Data.AddBallCount(4, 10);

            GameManager.SetNextState(STATE.INCENTIVEDIALOG);

            Data.SetZombieCollectionIncentive(0);
        }
        else if (GetZombieNum1 == p_PageZombieListCount && !Data.GetZombieCollectionIncentive(1))
        {
            IncentiveDiaLog.Scale();

            IncentiveTexCheck(1);
            IncentiveTextCheck(1);
            Data.AddBallCount(5, 10);

            GameManager.SetNextState(STATE.INCENTIVEDIALOG);

            Data.SetZombieCollectionIncentive(1);
        }
        else if (GetZombieNum2 == p_PageZombieListCount && !Data.GetZombieCollectionIncentive(2))
        {
            IncentiveDiaLog.Scale();

            IncentiveTexCheck(2);
            IncentiveTextCheck(2);
            Data.SetItemCount(0, Data.GetItemCount(0) + 3);

            GameManager.SetNextState(STATE.INCENTIVEDIALOG);

            Data.SetZombieCollectionIncentive(2);
        }
        else if (GetZombieNum3 == p_PageZombieListCount && !Data.GetZombieCollectionIncentive(3))
        {
            IncentiveDiaLog.Scale();

            IncentiveTexCheck(3);
            IncentiveTextCheck(3);
            Data.SetItemCount(1, Data.GetItemCount(1) + 10);

            GameManager.SetNextState(STATE.INCENTIVEDIALOG);

            Data.SetZombieCollectionIncentive(3);
        }
        else if (GetZombieNum4 == p_PageZombieListCount && !Data.GetZombieCollectionIncentive(4))
        {
            IncentiveDiaLog.Scale();

            IncentiveTexCheck(4);
            IncentiveTextCheck(4);
            Data.AddBallCount(8, 10);

            GameManager.SetNextState(STATE.INCENTIVEDIALOG);

            Data.SetZombieCollectionIncentive(4);
        }
        

    }

    /// <summary>
    /// Shows a new icon for a zombie with kills that has not been marked seen. Every icon is turned
    /// off first, so seen or unkilled entries end up hidden.
    /// </summary>
    public void Newcheck()
    {
        Transform newIcon = null;
        for (int i = 0; i < ZombieMax; i++)
        {
            for (int j = 0; j < p_PageZombieListCount; j++)
            {
                newIcon = transform.FindChild("Page" + i + "/" + string.Format("obj{0:D2}", (i * p_PageZombieListCount + j)) + "/NewIcon");
                if (newIcon != null)
                {
                    newIcon.gameObject.SetActive(false);

                    #region 新規ゾンビ
                    if (!Data.GetNewZombie(i * p_PageZombieListCount + j))
                    {
                       
                        if (Data.GetZombieCount(i * p_PageZombieListCount + j) != 0)
                        {
                            newIcon.gameObject.SetActive(true);
                        }                   
                    }
                    #endregion
                }
            }
        }
    }

    /// <summary>
    /// Shows the reward icon for bonus i. Incentive first turns them all off, so only this one
    /// stays visible.
    /// </summary>
    public void IncentiveTexCheck(int i)
    {
        Transform incentiveTex = null;
        incentiveTex = transform.FindChild("IncentiveDiaLog/IncentiveTex" + i);
        if (incentiveTex != null)
        {
            exSprite tex = incentiveTex.GetComponent<exSprite>();
            tex.enabled = true;

        }
    }

    /// <summary>
    /// Writes the reward name and amount for bonus i. The amounts must match those granted in
    /// Incentive.
    /// </summary>
    public void IncentiveTextCheck(int i)
    {
        Transform numText = transform.FindChild("IncentiveDiaLog/NumText");
        if (numText != null)
        {
            exSpriteFont numFont = numText.GetComponent<exSpriteFont>();

            switch (i)
            {
                case 0:
                    var bp = ParamManager.GetBallParamId(4);
                    // CR and LF are each replaced by a space in turn, so a CRLF pair becomes two
                    // spaces.
                    numFont.text = bp.viewName[Property.LanguageIndex].Replace("\r", " ").Replace("\n", " ").Replace("\r\n", " ") + GameStrings.GetString("asta") + "10";
                    break;
                case 1:
                    bp = ParamManager.GetBallParamId(5);
                    numFont.text = bp.viewName[Property.LanguageIndex].Replace("\r", " ").Replace("\n", " ").Replace("\r\n", " ") + GameStrings.GetString("asta") + "10";
                    break;
                case 2:
                    numFont.text = GameStrings.GetString("Shopnogutter") + GameStrings.GetString("asta") + "3";
                    break;
                case 3:
                    numFont.text = GameStrings.GetString("ShopReplace") + GameStrings.GetString("asta") + "10";
                    break;
                case 4:
                    bp = ParamManager.GetBallParamId(8);
                    numFont.text = bp.viewName[Property.LanguageIndex].Replace("\r", " ").Replace("\n", " ").Replace("\r\n", " ") + GameStrings.GetString("asta") + "10";
                    break;
            }
        }
    }

    /// <summary>
    /// Each texture is loaded only while its field is null, so calling this again does not load it
    /// twice. TitleRelease is the counterpart run at close.
    /// </summary>
    void TitleLoad()
    {
        if (m_collectionTex == null)
        {
            m_collectionTex = (Texture2D)Resources.Load("UI/Collection", typeof(Texture2D));
            if (m_collectionTex != null)
            {
                m_collectionMat.mainTexture = m_collectionTex;
            }
        }
        
        if (m_zombieTex == null)
        {
            m_zombieTex = (Texture2D)Resources.Load("UI/ZombieIcon", typeof(Texture2D));
            if (m_zombieTex != null)
            {
                m_zombieMat.mainTexture = m_zombieTex;
            }
        }

        if (m_ballTex == null)
        {
            m_ballTex = (Texture2D)Resources.Load("UI/BallCollection", typeof(Texture2D));
            if (m_ballTex != null)
            {
                m_ballMat.mainTexture = m_ballTex;
            }
        }
        
    }
    /// <summary>
    /// Unloads each loaded texture and clears the materials' textures, even when nothing was
    /// loaded, so the materials hold no texture while the screen is closed.
    /// </summary>
    void TitleRelease()
    {
        if (m_collectionTex != null)
        {
            Resources.UnloadAsset(m_collectionTex);
            m_collectionTex = null;
        }
        m_collectionMat.mainTexture = null;

        if (m_zombieTex != null)
        {
            Resources.UnloadAsset(m_zombieTex);
            m_zombieTex = null;
        }
        m_zombieMat.mainTexture = null;

        if (m_ballTex != null)
        {
            Resources.UnloadAsset(m_ballTex);
            m_ballTex = null;
        }
        m_ballMat.mainTexture = null;
    }
}
