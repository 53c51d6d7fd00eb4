using UnityEngine;

public class GUIShop : TweenMover {

    /// <summary>
    /// Each button's position in this array is the purchase index sent to Native.RequestPurchase,
    /// so reordering buttons changes what each one buys.
    /// </summary>
    public GameObject[] m_ButtonList;

	// Use this for initialization
	void Start () {
	    // Base setup runs first, then the labels are filled once from GameStrings.
	    base.Start();
        TextInfo();
	}
	
	// Update is called once per frame
	void Update () {
        // Checks for button presses every frame while the object is active.
        ButtonInfo();
	}

	public override void	Move()
	{
		// The panel is activated before the base tween starts, so it is visible while it moves in.
		gameObject.SetActive(true);
		Native.SetShopMenuButton( true );
		base.Move();
	}

    public override void OnFinishBack()
    {
        base.OnFinishBack();     
        // The panel is hidden only after the back tween finishes, so it stays visible while it
        // moves out.
        gameObject.SetActive(false);
		Native.SetShopMenuButton( false );
    }

    public void ButtonInfo()
    {
        for (int i = 0; i < m_ButtonList.Length; i++)
        {
            // Because of the break, at most one purchase is requested per frame, and the lowest
            // index wins if several buttons report pressed.
            if (GUIManager.IsButtonPressed(m_ButtonList[i].name))
            {
                GameManager.Instance.onClickSound();
                Native.RequestPurchase(i);
                break;
            }
        }
    }

    public void TextInfo()
    {
        Transform child = null;
        // Each path is looked up under this object and must exist with an exSpriteFont on it,
        // because the result is used without a check.
        child = transform.FindChild("ReplaceBg/ReplaceText");
        exSpriteFont replaceTitle = child.GetComponent<exSpriteFont>();
        replaceTitle.text = GameStrings.GetString("ShopReplace");

        child = null;
        child = transform.FindChild("ReplaceBg/ReplaceTextDescription");
        exSpriteFont replaceDescription = child.GetComponent<exSpriteFont>();
        replaceDescription.text = GameStrings.GetString("ShopReplacedescription");

        child = null;
        child = transform.FindChild("GutterBg/GutterText");
        exSpriteFont gutterTitle = child.GetComponent<exSpriteFont>();
        gutterTitle.text = GameStrings.GetString("Shopnogutter");

        child = null;
        child = transform.FindChild("GutterBg/GutterTextDescription");
        exSpriteFont gutterDescription = child.GetComponent<exSpriteFont>();
        gutterDescription.text = GameStrings.GetString("Shopnogutterdescription");

        child = null;
        child = transform.FindChild("AdBg/AdText");
        exSpriteFont adTitle = child.GetComponent<exSpriteFont>();
        adTitle.text = GameStrings.GetString("ShopAd");

        child = null;
        child = transform.FindChild("AdBg/AdTextDescription");
        exSpriteFont adDescription = child.GetComponent<exSpriteFont>();
        adDescription.text = GameStrings.GetString("ShopAddescription");
    }
}
