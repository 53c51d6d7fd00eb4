using UnityEngine;

public class GUIShop : TweenMover {

    public GameObject[] m_ButtonList;

	// Use this for initialization
	void Start () {
	    base.Start();
        TextInfo();
	}
	
	// Update is called once per frame
	void Update () {
        ButtonInfo();
	}

	public override void	Move()
	{
		gameObject.SetActive(true);
		Native.SetShopMenuButton( true );
		base.Move();
	}

    public override void OnFinishBack()
    {
        base.OnFinishBack();     
        gameObject.SetActive(false);
		Native.SetShopMenuButton( false );
    }

    public void ButtonInfo()
    {
        for (int i = 0; i < m_ButtonList.Length; i++)
        {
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
        Transform tTitle_Object = null;
        tTitle_Object = transform.FindChild("ReplaceBg/ReplaceText");
        exSpriteFont tTextTitle = tTitle_Object.GetComponent<exSpriteFont>();
        tTextTitle.text = GameStrings.GetString("ShopReplace");

        tTitle_Object = null;
        tTitle_Object = transform.FindChild("ReplaceBg/ReplaceTextDescription");
        exSpriteFont tTextDescription = tTitle_Object.GetComponent<exSpriteFont>();
        tTextDescription.text = GameStrings.GetString("ShopReplacedescription");

        tTitle_Object = null;
        tTitle_Object = transform.FindChild("GutterBg/GutterText");
        exSpriteFont tTextTitle1 = tTitle_Object.GetComponent<exSpriteFont>();
        tTextTitle1.text = GameStrings.GetString("Shopnogutter");

        tTitle_Object = null;
        tTitle_Object = transform.FindChild("GutterBg/GutterTextDescription");
        exSpriteFont tTextDescription1 = tTitle_Object.GetComponent<exSpriteFont>();
        tTextDescription1.text = GameStrings.GetString("Shopnogutterdescription");

        tTitle_Object = null;
        tTitle_Object = transform.FindChild("AdBg/AdText");
        exSpriteFont tTextTitle2 = tTitle_Object.GetComponent<exSpriteFont>();
        tTextTitle2.text = GameStrings.GetString("ShopAd");

        tTitle_Object = null;
        tTitle_Object = transform.FindChild("AdBg/AdTextDescription");
        exSpriteFont tTextDescription2 = tTitle_Object.GetComponent<exSpriteFont>();
        tTextDescription2.text = GameStrings.GetString("ShopAddescription");
    }
}
