using UnityEngine;

//-----------------------------------
//  Title
//-----------------------------------
public class GUITitle : TweenMover
{
    public TweenMover ResultPanel;
    public GameObject m_Bg;
    public GameObject m_Logo;
    public GameObject m_TapToStart; 

    private bool titleFlag = true;

	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (titleFlag)
        {
            m_Bg.GetComponent<Animation>().Play("TitleBg");
            exSpriteFont spriteFont = m_TapToStart.GetComponent<exSpriteFont>();
            BoxCollider boxCollider = m_TapToStart.GetComponent<BoxCollider>();
            
            spriteFont.enabled = false;
            boxCollider.enabled = false;
            titleFlag = false;
        }

        var input = Input.GetButtonDown("Fire1");
        if(input)
        {
            m_Bg.transform.localPosition = new Vector3(0, -20, 0);
            m_Logo.transform.localRotation = Quaternion.identity;
            m_Logo.transform.localScale = new Vector3(1, 1, 1);
            exSpriteFont spriteFont = m_TapToStart.GetComponent<exSpriteFont>();
            spriteFont.enabled = true;
            BoxCollider boxCollider = m_TapToStart.GetComponent<BoxCollider>();
            boxCollider.enabled = true;

            m_Bg.GetComponent<Animation>().Stop("TitleBg");
            m_Logo.GetComponent<Animation>().Stop("TitleLogo");
            m_TapToStart.GetComponent<Animation>().Play("TapToStart");
        }

        if (GUIManager.IsButtonPressed("TapToStart"))
        {
            m_Logo.SetActive(false);
            m_TapToStart.SetActive(false);
        }
	}

    /// <summary>
    /// 拡大を開始します.
    /// </summary>
    public override void Scale()
    {
        base.Scale();
    }

    /// <summary>
    /// 拡大が完了したときに呼び出されます.
    /// </summary>
    public override void OnFinishScale()
    {
        base.OnFinishScale();
        GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.TITLE].TargetObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 閉じることを開始します.
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 閉じることが完了したときに呼ばれます.
    /// </summary>
    public override void OnFinishClose()
    {
        gameObject.SetActive(false);
        base.OnFinishClose();
    }

    /// <summary>
    /// 戻りが完了したときに呼び出されます.
    /// </summary>
    public override void OnFinishBack()
    {
        gameObject.SetActive(false);
        base.OnFinishBack();
    }
}
