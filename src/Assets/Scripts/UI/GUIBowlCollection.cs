/*
 * Runs the ball collection panel. Move builds a grid of ball entries from a prefab, labels each
 * entry with its name and stock, and loads the title textures; OnFinishBack tears all of that down
 * again. While the static TweenMover.IsMoveEnd() holds, Update polls buttons through ButtonInfo.
 * ButtonInfo walks a three-step flow keyed on the GameManager state: the grid, a detail dialog for
 * the chosen ball, and a purchase dialog. The chosen entry is kept in the static BowlNumber, which
 * DialogInfo and the purchase step read. Child objects are found by path strings, so the entry
 * names CreateList sets must match the paths looked up later.
 */
using UnityEngine;

public class GUIBowlCollection : TweenMover
{
    /// <summary>
    /// Prefab that CreateList clones once per grid cell.
    /// </summary>
    public BowlListObj p_BowlListObj = null;

    public TweenMover BowlDialog = null;
    public TweenMover PurchaseDialog = null;

    /// <summary>
    /// Top-left offset of the grid. Its y is negated, so rows grow downward.
    /// </summary>
    public Vector2 p_ListOffset = Vector2.zero;
    /// <summary>
    /// Size of one cell. Each column step adds x and each row step subtracts y.
    /// </summary>
    public Vector2 p_ListSize = Vector2.zero;
    /// <summary>
    /// Gap around a cell. It is added once as the leading margin and twice per column or row step.
    /// Its z is discarded, because CreateList fixes the depth at -2.
    /// </summary>
    public Vector3 p_ListBlank = Vector2.zero;
    /// <summary>
    /// Grid shape as columns (x) by rows (y), truncated to int. It also bounds the entry names
    /// DestroyList removes.
    /// </summary>
    public Vector2 p_ListElem = Vector2.zero;

    /// <summary>
    /// Cap on the number of entries created. It is checked against a running count across all rows.
    /// </summary>
    public int p_BowlListCount = 10;

    /// <summary>
    /// Index of the ball picked in the grid. It is static, so it stays set between openings of the
    /// panel.
    /// </summary>
    public static int BowlNumber = 0;
    private int m_BowlIndex = 0;
    private int m_nowballIndex = 0;
    
    public Material m_collectionMat;
    private Texture2D m_collectionTex;

    public Material m_ballMat;
    private Texture2D m_ballTex;

    public exSpriteFont MoneyText = null;
    public exSpriteFont CurveText = null;
    public exSpriteFont WeightText = null;
    public exSpriteFont PurchaseCancelText = null;
    public exSpriteFont PurchasePointText = null;
    public exSpriteFont PurchaseStoreText = null;

    //ballの購入数


    private int BallPurchaseNum = 20;

    /// <summary>
    /// Number of "BowlTex" buttons polled and stock labels refreshed. The grid must already hold
    /// entries obj00 up to this count minus one, since TextInfo reads a label under each of them.
    /// </summary>
    private int BowlMax = 10;

    void Start()
    {
        base.Start();
    }

    //ListBoxを生成
    void CreateList()
    {
        //offset座標+始めのスペース
        Vector3 Pos = Vector3.zero;

        // Grid dimensions. With p_ListElem (2,5), the loops visit 10 cells, row by row.
        int elemWidth = (int)p_ListElem.x;
        int elemHeight = (int)p_ListElem.y;

        //生成数のカウント
        int Count = 0;
        //生成したオブジェクト
        BowlListObj CreateObj = null;
        for (int i = 0; i < elemHeight; ++i)
        {
            for (int j = 0; j < elemWidth; ++j)
            {
                // Without a prefab nothing can be cloned, so the cell is skipped after logging.
                if (p_BowlListObj == null)
                {
                    Debug.Log("ListObj is Null !");
                    break;
                }

                //カウント
                ++Count;
                // Count runs across rows. Once it exceeds p_BowlListCount, the remaining cells of
                // this row are skipped, and every later row hits the same check on its first cell.
                if (Count > p_BowlListCount)
                {
                    CreateObj = null;
                    break;
                }

                CreateObj = (BowlListObj)Instantiate(p_BowlListObj);
                if (CreateObj != null)
                {
                    //基本座標
                    Pos.x = p_ListOffset.x;
                    // Starts from the offset with y negated, then adds the leading margin. The
                    // lines below add the per-column and per-row steps.
                    Pos.y = -p_ListOffset.y;
                    //最初の余白
                    Pos = Pos + p_ListBlank;

                    //生成座標
                    Pos.x += (p_ListSize.x * j) + ((j * p_ListBlank.x) * 2);
                    // Example: offset (10,20), blank (5,5) and size (100,80) at column 1, row 1
                    // give x = 10+5+100+10 = 125 and y = -20+5-(80+10) = -105.
                    Pos.y -= ((p_ListSize.y * i) + ((i * p_ListBlank.y) * 2));

                    // Every entry gets a fixed depth of -2, replacing the z taken from
                    // p_ListBlank.
                    Pos.z = -2;

                    //親
                    CreateObj.transform.parent = this.transform;
                    // The parent is set before the name and the lookups below, because FindChild
                    // searches from this transform.
                    CreateObj.transform.localPosition = Pos;

                    //リスト名
                    CreateObj.name = string.Format("obj{0:D2}", j + (i * elemWidth));
                    // Row-major index: row 4, column 1 in a two-column grid gives 9, and the entry
                    // is named "obj09". The index also selects the entry's sprite frame, ball data
                    // and button name.
                    CreateObj.Index = j + (i * elemWidth);

                    Transform bowlTex = null;
                    // The inner sprite is renamed "BowlTex" plus the index, so each entry gets a
                    // distinct button name. ButtonInfo polls exactly these names.
                    bowlTex = transform.FindChild(string.Format("obj{0:D2}", CreateObj.Index) + "/BowlTex/BowlTex");
                    bowlTex.name = "BowlTex" + CreateObj.Index;

					

                    // Entry 9 is placed at a fixed position instead of its grid slot. Its border
                    // is widened to 250 and its collider resized to 250 by 160. The collider
                    // lookup relies on the rename to BowlTex9 just above.
                    if (CreateObj.Index == 9)
                    {
                        CreateObj.transform.localPosition = new Vector3(232,-226,-2);

                        bowlTex = null;
                        bowlTex = transform.FindChild("obj09/BowlTex");
                        exSpriteBorder ess = bowlTex.GetComponent<exSpriteBorder>();
                        ess.width = 250;
                        bowlTex = null;

						
						
                        bowlTex = transform.FindChild("obj09/BowlTex/BowlTex9");
                        BoxCollider bs = bowlTex.GetComponent<BoxCollider>();
                        bs.size = new Vector3(250,160,0.2f);
						
						
                    }

                    Transform SetSp = null;
                    SetSp = transform.FindChild(string.Format("obj{0:D2}", CreateObj.Index) + "/BowlTex/BowlTex" + CreateObj.Index);
                    if (SetSp != null)
                    {
                        exSprite Sp = SetSp.GetComponent<exSprite>();
                        // The atlas frame is the entry index, so the atlas order must follow the
                        // ball ids.
                        Sp.SetSprite(Sp.atlas, CreateObj.Index, false);
						
						
                    }
					
					
                    Transform SetFt = null;
                    SetFt = transform.FindChild(string.Format("obj{0:D2}", CreateObj.Index) + "/BowlTex/BallNum");
                    exSpriteFont Ft = SetFt.GetComponent<exSpriteFont>();
                    // Stock label. A count of -1 is shown with the infinity string instead of the
                    // number.
                    Ft.text = GameStrings.GetString("asta") + " " + Data.GetBallCount(CreateObj.Index);
					
                    if (Data.GetBallCount(CreateObj.Index) == -1)
                    {
                    	 Ft.text = GameStrings.GetString("asta") + " " + GameStrings.GetString("infinity");
                    }
                    // Fills the entry's name label from its ball data.
                    TextInfo(CreateObj);
                }
            }
        }
    }

    void DestroyList()
    {
        // Removes only children named obj00 onward, up to the grid's cell count, and leaves the
        // dialogs and other children in place. Unity's Destroy takes effect at the end of the
        // frame, so iterating the children here is not disturbed.
        foreach (Transform TransObj in transform)
        {
            int elemWidth = (int)p_ListElem.x;
            int elemHeight = (int)p_ListElem.y;

            for (int i = 0; i < elemHeight; ++i)
            {
                for (int j = 0; j < elemWidth; ++j)
                {
                    if (TransObj.name == string.Format("obj{0:D2}", j + (i * elemWidth)))
                    {
                        Destroy(TransObj.gameObject);
                    }
                }
            }
        }
    }

    void Update()
    {
        // Buttons are read only while TweenMover.IsMoveEnd() reports true. The money label is
        // refreshed every frame regardless.
        if (TweenMover.IsMoveEnd())
        {
            ButtonInfo();
        }
        MoneyText.text = PlayerState.Money.ToString();
    }

    public void ButtonInfo()
    {

        //ボウリング玉選択画面=========================================
        if (GameManager.GetState() == STATE.BOWLCOLLECTION)
        {
            // Polls each "BowlTex" + i button that CreateList created. A press records the ball in
            // BowlNumber and moves to the dialog state.
            for (int i = 0; i < BowlMax; ++i)
            {
                if (GUIManager.IsButtonPressed("BowlTex" + i))
                {
                    BowlNumber = i;
                    // The dialog is filled before it scales open, so it opens showing the chosen
                    // ball.
                    DialogInfo();
                    GameManager.SetNextState(STATE.BALLCOLLECTIONDIALOG);
                    GameManager.Instance.onClickSound();
                    BowlDialog.Scale();
                }
            }
        }

        //ボウリング玉選択画面からダイアログ画面=========================================
        if (GameManager.GetState() == STATE.BALLCOLLECTIONDIALOG)
        {
            // Back or Escape returns to the grid. The stock labels and the current-ball sprite are
            // refreshed, since a purchase may have changed them.
            if (GUIManager.IsButtonPressed("BowlDialogBack")
                || GUIManager.IsKeyEscape())
            {
                GameManager.SetNextState(STATE.BOWLCOLLECTION);
                GameManager.Instance.onCancelSound();
                TextInfo();
                TexInfo();
                BowlDialog.Close();
                return;
            } 
            else if(GUIManager.IsButtonPressed("UesdButton"))
            {
				//ゲーム画面でボールを使う場合のみゲーム画面に移行
                if (GameManager.GetGameState() == GAME_STATE.THROW)
                {
                    // In the throw phase the panel closes and play resumes with the chosen ball.
                    // The return skips the purchase check below for this frame.
                    Back();
                    GameManager.Instance.BallCtrl.SetActive(true, (BallController.State != BallController.STATE_BALL_MOVE));
                    GameManager.SetNextState(STATE.GAME_MAIN);
                    GameManager.Instance.BallCtrl.SetBallNumber(BowlNumber);
                    GameManager.Instance.onCancelSound();
                    return;
                }
                else
                {
                    // Outside the throw phase the ball is still selected, but only the dialog
                    // closes and the grid stays open.
                    GameManager.SetNextState(STATE.BOWLCOLLECTION);
                    GameManager.Instance.BallCtrl.SetBallNumber(BowlNumber);
                    TextInfo();
                    TexInfo();
                    BowlDialog.Close();
                    GameManager.Instance.onClickSound();
                }
            }
            
            // BowlDialog is left open, so cancelling the purchase returns to it after a refresh.
            if (GUIManager.IsButtonPressed("PurchaseButton"))
            {
                PurchaseDialog.Scale();
                GameManager.SetNextState(STATE.PURCHASEDIALOG);
                GameManager.Instance.onClickSound();
            }
        }


        //ダイアログ画面から購入ダイアログ画面=========================================
        if (GameManager.GetState() == STATE.PURCHASEDIALOG)
        {
            // Price data for the selected ball, used both to gate the purchase and to charge it.
            BallParam ball = ParamManager.GetBallParamId(BowlNumber);
            if (GUIManager.IsButtonPressed("PurchaseCancel")
                || GUIManager.IsKeyEscape())
            {
                // Cancel returns to the detail dialog and refills it from BowlNumber.
                PurchaseDialog.Close();
                GameManager.SetNextState(STATE.BALLCOLLECTIONDIALOG);
                GameManager.Instance.onCancelSound();
                ButtonInfo();
                DialogInfo();
            }

            Transform NotPrice = null;
            NotPrice = transform.FindChild("BallDialog/PurchaseDialog/PurchasePoint");
            // Each frame, the in-game purchase button is shown only while PlayerState.Money covers
            // the price. For example, money 250 against a price of 300 hides it.
            if (NotPrice != null)
            {
                NotPrice.gameObject.SetActive(true);
                if (PlayerState.Money < ball.amountMoney)
                {
                    NotPrice.gameObject.SetActive(false);
                }
            }
            // Buying adds BallPurchaseNum balls and deducts the price: money 500 and a price of
            // 300 leave 200. DialogInfo then shows the new stock.
            if (GUIManager.IsButtonPressed("PurchasePoint"))
            {
                PurchaseDialog.Close();
                GameManager.SetNextState(STATE.BALLCOLLECTIONDIALOG);
                GameManager.Instance.onClickSound();
                //ボウリング玉数を20増やす
                Data.AddBallCount(BowlNumber, BallPurchaseNum);
                //プレイヤーストックを減らす
                PlayerState.Money -= ball.amountMoney;
                DialogInfo();
                ButtonInfo();
            }

            if (GUIManager.IsButtonPressed("PurchaseStore"))
            {
                GameManager.Instance.onClickSound();
                // The store request id is the ball index plus 8, so ball 2 requests 10.
                Native.RequestPurchase(BowlNumber + 8);
                if (!Property.release)
                {
                    Debug.Log("RequestPurchase:" + (BowlNumber + 8));
                }
            }
        }
    }

    /// <summary>
    /// Shows BallController.sCurrentBallId on the arm sprite. This can differ from the ball browsed
    /// in BowlNumber.
    /// </summary>
    public void TexInfo()
    {
        Transform Sp = null;
        Sp = transform.FindChild("Arm/NowBallTex");
        if (Sp != null)
        {
            exSprite Ex = Sp.GetComponent<exSprite>();
            Ex.SetSprite(Ex.atlas, BallController.sCurrentBallId);
        }
    }

    /// <summary>
    /// Sets one entry's name label in the language picked by Property.LanguageIndex. It also writes
    /// the shared dialog captions, which are the same for every entry and so are rewritten on each
    /// call.
    /// </summary>
    public void TextInfo(BowlListObj obj)
    {
        Transform Trans = null;
        BallParam ball = ParamManager.GetBallParamId(obj.Index);
        Trans = transform.FindChild(string.Format("obj{0:D2}", obj.Index) + "/BowlTex/BallName");

        exSpriteFont ExFont = Trans.GetComponent<exSpriteFont>();
        ExFont.text = ball.viewName[Property.LanguageIndex];

        CurveText.text = GameStrings.GetString("Curve");
        WeightText.text = GameStrings.GetString("Weight");
        PurchaseCancelText.text = GameStrings.GetString("purchaseCancel");
        PurchasePointText.text = GameStrings.GetString("purchasePoint");
        PurchaseStoreText.text = GameStrings.GetString("purchaseStore");
    }

    /// <summary>
    /// Fills the detail dialog for BowlNumber: sprite, name, stock, price, weight and curve stars,
    /// and description.
    /// </summary>
    public void DialogInfo()
    {
        Transform parent = BowlDialog.transform;

        BallParam ball = ParamManager.GetBallParamId(BowlNumber);
        Transform Trans = null;

        Trans = gameObject.transform.FindChild("BallDialog/BgBowlTex/BowlTex");
        exSprite Sp = Trans.GetComponent<exSprite>();
        if (Trans != null)
        {
            Sp.SetSprite(Sp.atlas, BowlNumber);
        }

        Trans = parent.FindChild("BallName");
        exSpriteFont ExFont = Trans.GetComponent<exSpriteFont>();
        ExFont.text = ball.viewName[Property.LanguageIndex];

        Transform TransT = null;
        Transform TransN = null;

        TransT = parent.FindChild("UesdButton/UsedText");
        exSpriteFont ExFontT = TransT.GetComponent<exSpriteFont>();
        ExFontT.text = GameStrings.GetString("BallCollectionDialogUsed");

        TransN = parent.FindChild("UesdButton/BallNum");
        exSpriteFont ExFontN = TransN.GetComponent<exSpriteFont>();
        ExFontN.text = GameStrings.GetString("asta") + " " + Data.GetBallCount(BowlNumber);

        if (Data.GetBallCount(BowlNumber) == -1)
        {
            ExFontN.text = GameStrings.GetString("asta") + " " + GameStrings.GetString("infinity");
        }

        Transform NotUsed = null;

        NotUsed = parent.FindChild("UesdButton");
        // The Used button is hidden only when the stock is exactly 0. A stock of -1, shown as
        // infinity, keeps it visible.
        if (NotUsed != null)
        {
            NotUsed.gameObject.SetActive(true);
            if (Data.GetBallCount(BowlNumber) == 0)
            {
                NotUsed.gameObject.SetActive(false);
            }
        }

        Transform TransP = null;
        Transform TransPr = null;

        TransP = parent.FindChild("PurchaseButton/PurchaseText");
        exSpriteFont ExFontP = TransP.GetComponent<exSpriteFont>();
        ExFontP.text = GameStrings.GetString("BallCollectionDialogPurchase");

        TransPr = parent.FindChild("PurchaseButton/Price");
        exSpriteFont ExFontPr = TransPr.GetComponent<exSpriteFont>();

        ExFontPr.text = "$ " + ball.amountMoney;

        Transform NotPur = null;
        NotPur = parent.FindChild("PurchaseButton");
        // A price of -1 hides the purchase button, so the purchase dialog cannot be reached for
        // that ball.
        if (NotPur != null)
        {
            NotPur.gameObject.SetActive(true);

            if (ball.amountMoney == -1)
            {
                NotPur.gameObject.SetActive(false);
            }
        }

        Transform TransDescri = null;
        Transform TransW = null;
        Transform TransC = null;

        // All five weight stars are hidden first, so stars from the previously shown ball do not
        // linger.
        for (int i = 0; i < 5; ++i)
        {
            TransW = parent.FindChild("StateBg/WeightText/WeightStar" + i);
            TransW.gameObject.SetActive(false);
        }

        // Weight maps to stars as follows: above 0 and below 3 gives one star, exactly 3 gives
        // two, above 3 up to 6 gives three, exactly 9 gives four and above 10 gives five. Other
        // values, such as 7 or 10, leave all stars hidden.
        if ((ball.weight > 0) && (ball.weight < 3))
        {
            TransW = parent.FindChild("StateBg/WeightText/WeightStar0");
            if (TransW.gameObject != null)
            {
                TransW.gameObject.SetActive(true);
            }
        }

        else if (ball.weight == 3)
        {
            for (int i = 0; i < 2; ++i)
            {
                TransW = parent.FindChild("StateBg/WeightText/WeightStar" + i);
                if (TransW.gameObject != null)
                {
                    TransW.gameObject.SetActive(true);
                }
            }
        }
        else if ((ball.weight > 3) && (ball.weight <= 6))
        {
            for (int i = 0; i < 3; ++i)
            {
                TransW = parent.FindChild("StateBg/WeightText/WeightStar" + i);
                if (TransW.gameObject != null)
                {
                    TransW.gameObject.SetActive(true);
                }
            }
        }

        else if (ball.weight == 9)
        {
            for (int i = 0; i < 4; ++i)
            {
                TransW = parent.FindChild("StateBg/WeightText/WeightStar" + i);
                if (TransW.gameObject != null)
                {
                    TransW.gameObject.SetActive(true);
                }
            }
        }
        else if (ball.weight > 10)
        {
            for (int i = 0; i < 5; ++i)
            {
                TransW = parent.FindChild("StateBg/WeightText/WeightStar" + i);
                if (TransW.gameObject != null) 
                {
                    TransW.gameObject.SetActive(true);
                }
            }
        }

        // The curve stars are reset the same way before being lit.
        for (int i = 0; i < 5; ++i)
        {
            TransC = parent.FindChild("StateBg/CurveText/CurveStar" + i);
            TransC.gameObject.SetActive(false);
        }

        // A curvePowRate of 1 to 4 lights that many stars and a rate of 6 lights five. Any other
        // rate, such as 5, lights none.
        if (ball.curvePowRate == 1)
        {
            TransC = parent.FindChild("StateBg/CurveText/CurveStar0");
            if (TransC.gameObject != null)
            {
                TransC.gameObject.SetActive(true);
            }
        }
        else if (ball.curvePowRate == 2)
        {
            for (int i =0; i < 2; ++i)
            {
                TransC = parent.FindChild("StateBg/CurveText/CurveStar" + i);
                if (TransC.gameObject != null)
                {
                    TransC.gameObject.SetActive(true);
                }
            }
        }
        else if (ball.curvePowRate == 3)
        {
            for (int i = 0; i < 3; ++i)
            {
                TransC = parent.FindChild("StateBg/CurveText/CurveStar" + i);
                if (TransC.gameObject != null)
                {
                    TransC.gameObject.SetActive(true);
                }
            }
        }
        else if (ball.curvePowRate == 4)
        {
            for (int i = 0; i < 4; ++i)
            {
                TransC = parent.FindChild("StateBg/CurveText/CurveStar" + i);
                if (TransC.gameObject != null)
                {
                    TransC.gameObject.SetActive(true);
                }
            }
        }
        else if (ball.curvePowRate == 6)
        {
            for (int i = 0; i < 5; ++i)
            {
                TransC = parent.FindChild("StateBg/CurveText/CurveStar" + i);
                if (TransC.gameObject != null)
                {
                    TransC.gameObject.SetActive(true);
                }
            }
        }

        TransDescri = parent.FindChild("Description");
        exSpriteFont Desc = TransDescri.GetComponent<exSpriteFont>();
        // Description text in the current language.
        Desc.text = ball.description[Property.LanguageIndex];
    }

    /// <summary>
    /// The grid is built first, because TextInfo reads labels under the obj entries it creates.
    /// Textures and labels are set up before control passes to base.Move.
    /// </summary>
    public override void Move()
    {
        gameObject.SetActive(true);

        CreateList();
        TitleLoad();
        TextInfo();
        TexInfo();

        base.Move();
    }

    /// <summary>
    /// Undoes Move: it deactivates the panel, unloads the title textures and destroys the grid. It
    /// then sets both dialogs' scale to Vector3.forward, which is zero on x and y, so neither
    /// dialog shows when the panel next opens.
    /// </summary>
    public override void OnFinishBack()
    {
        base.OnFinishBack();
        gameObject.SetActive(false);
        TitleRelease();
        DestroyList();
        BowlDialog.transform.localScale = Vector3.forward;
        PurchaseDialog.transform.localScale = Vector3.forward;
    }

    /// <summary>
    /// Refreshes the stock labels of entries 0 to BowlMax-1, using the same infinity rule as
    /// CreateList. It needs the grid that CreateList builds.
    /// </summary>
    public void TextInfo()
    {
        Transform Trans = null;
                
        
        for (int i = 0; i < BowlMax; ++i)
        {
            Trans = transform.FindChild(string.Format("obj{0:D2}", i) + "/BowlTex/BallNum");
            exSpriteFont ExFont = Trans.GetComponent<exSpriteFont>();
           
            ExFont.text = GameStrings.GetString("asta") + " " + Data.GetBallCount(i);

   			if (Data.GetBallCount(i) == -1)
            {
            	ExFont.text = GameStrings.GetString("asta") + " " + GameStrings.GetString("infinity");
            }
        }

    }
	
    /// <summary>
    /// Loads each title texture only if it is not already held. It assigns a texture to its
    /// material only when the load succeeded.
    /// </summary>
    private void TitleLoad()
    {
        if (m_collectionTex == null)
        {
            m_collectionTex = (Texture2D)Resources.Load("UI/Collection", typeof(Texture2D));
            if (m_collectionTex != null)
            {
                m_collectionMat.mainTexture = m_collectionTex;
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
    /// Unloads the textures held since TitleLoad and clears both materials even if nothing was
    /// loaded, so the next TitleLoad loads the textures again.
    /// </summary>
    private void TitleRelease()
    {
        if (m_collectionTex != null)
        {
            Resources.UnloadAsset(m_collectionTex);
            m_collectionTex = null;
        }
        m_collectionMat.mainTexture = null;
        if (m_ballTex != null)
        {
            Resources.UnloadAsset(m_ballTex);
            m_ballTex = null;
        }
        m_ballMat.mainTexture = null;
    }
}
