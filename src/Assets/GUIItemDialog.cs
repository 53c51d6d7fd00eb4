/*
 * Item dialog steered by GameManager states: in ITEMDIALOG the player picks the gutter item (0) or
 * the replace item (1). With stock the state moves to ITEMDIALOGOK, which shows a description and
 * a Use button, while with none the shop panel opens instead. Use spends the item through
 * ItemState.UseItem and returns to GAME_MAIN, and cancel steps back one state. Update also redraws
 * the stock labels whenever Data reports a purchase.
 */
using UnityEngine;

public class GUIItemDialog : TweenMover
{
	public GameObject	Replace;
	public GameObject	Gutter;
	public GameObject	CancelButton;
	public GameObject	OKButton;
	exSpriteFont		GutterNumText;
	exSpriteFont 		ReplaceNumText;
	public exSpriteFont ItemDescription;
	
	/// <summary>
	/// Static selection kept across frames and states: 0 gutter, 1 replace, -1 none.
	/// </summary>
	public static int 	itemNum = -1;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IsMoveEnd())
		{
			ButtonInfo();
		}
		
		// Button and description visibility is reapplied from the current state every frame.
		if(GameManager.GetState() == STATE.ITEMDIALOG)
		{
			OKButton.SetActive(false);
			ItemDescription.gameObject.SetActive(false);
		}
		
		if (GameManager.GetState() == STATE.ITEMDIALOGOK)
		{
			OKButton.SetActive(true);
			ItemDescription.gameObject.SetActive(true);
			Replace.SetActive(false);
			Gutter.SetActive(false);
		}
		
		// A positive purchased count means new stock arrived; the label is redrawn and the count
		// zeroed so this happens once per purchase.
		if (Data.GetPurchasedItemCount(0) > 0)
		{
			GutterNumTextInfo();
			Data.SetPurchasedItemCount(0, 0);
		}
		if (Data.GetPurchasedItemCount(1) > 0)
		{
			ReplaceNumTextInfo();
			Data.SetPurchasedItemCount(1, 0);
		}
	}
	
	public override void Move()
	{
		base.Move();
	}
	
	public override void OnFinishMove()
	{
		base.OnFinishMove();
	}
	
	public override void Back()
	{
		base.Back();
	}
	
	public override void OnFinishBack()
	{
		base.OnFinishBack();
	}
	
	public override void Scale()
	{
		this.gameObject.SetActive(true);
		Replace.SetActive(true);
		Gutter.SetActive(true);
		
		TextInfo();
		
		base.Scale();
	}
	
	public override void OnFinishScale()
	{
		base.OnFinishScale();
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	public override void OnFinishClose()
	{
		base.OnFinishClose();
		
		this.gameObject.SetActive(false);
	}
	
	public void ButtonInfo()
	{
		if(GameManager.GetState() == STATE.ITEMDIALOG)
		{
			if(GUIManager.IsButtonPressed("CancelButton") || GUIManager.IsKeyEscape())
			{
				Close();
				// The second argument is true only when the ball isn't in STATE_BALL_MOVE.
				GameManager.Instance.BallCtrl.SetActive( true, (BallController.State != BallController.STATE_BALL_MOVE) );
				GameManager.SetNextState(STATE.GAME_MAIN);
				GameManager.Instance.onCancelSound();
			}
			if(GUIManager.IsButtonPressed("GutterButton"))
			{
				// While IsUpGuard is true the gutter item is refused with the cancel sound.
				if (GameManager.Instance.StageMan.IsUpGuard())
				{
					GameManager.Instance.onCancelSound();
					return;
				}
				
				itemNum = 0;
				GameManager.Instance.onClickSound();
				// No stock: open the shop panel instead and clear the selection.
				if (Data.GetItemCount(itemNum) == 0)
				{
					GameManager.SetNextState(STATE.SHOP);
					(GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.SHOP].TargetObj).gameObject.SetActive(true);
					GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.SHOP);
					itemNum = -1;
					return;
				}
				else {
					GameManager.SetNextState(STATE.ITEMDIALOGOK);
					GameManager.Instance.onClickSound();
					ItemDescription.text = GameStrings.GetString("Itemnogutterdescription");
					itemNum = 0;
				}
			}
			
			if(GUIManager.IsButtonPressed("ReplaceButton"))
			{
				itemNum = 1;
				GameManager.Instance.onClickSound();
				if (Data.GetItemCount(itemNum) == 0)
				{
					GameManager.SetNextState(STATE.SHOP);
					(GUIManager.Instance.Panels[(int)GUIManager.PANEL_KIND.SHOP].TargetObj).gameObject.SetActive(true);
					GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.SHOP);
					itemNum = -1;
					return;
				}
				else {
					GameManager.SetNextState(STATE.ITEMDIALOGOK);
					GameManager.Instance.onClickSound();
					ItemDescription.text = GameStrings.GetString("ItemReplacedescription");
				}
			}
		}
		if (GameManager.GetState() == STATE.ITEMDIALOGOK)
		{
			if(GUIManager.IsButtonPressed("UseButton"))
			{
				Close();
				if (itemNum == 0)
				{
					ItemState.UseItem(0);
				}
				else if (itemNum == 1)
				{
					ItemState.UseItem(1);
					// Using the replace item also shrinks this dialog to zero scale on x and y.
					this.transform.localScale = new Vector3(0f,0f,1f);
				}
				itemNum = -1;
				GameManager.Instance.BallCtrl.SetActive( true, (BallController.State != BallController.STATE_BALL_MOVE) );
				GameManager.SetNextState(STATE.GAME_MAIN);
				GameManager.Instance.onClickSound();
				return;
			}
			// Cancel here returns to the choice state and shows both item buttons again.
			if(GUIManager.IsButtonPressed("CancelButton") || GUIManager.IsKeyEscape())
			{
				GameManager.SetNextState(STATE.ITEMDIALOG);
				OKButton.SetActive(false);
				Replace.SetActive(true);
				Gutter.SetActive(true);
				GameManager.Instance.onCancelSound();
			}
		}
	}
	
	/// <summary>
	/// Fills each label, found by child path, from GameStrings; the stock labels are redrawn and
	/// their purchased counts zeroed so Update doesn't redraw them again.
	/// </summary>
	public void TextInfo()
	{
		Transform child;
		
		child = this.transform.FindChild("CancelButton/CancelText");
		exSpriteFont message = child.GetComponent<exSpriteFont>();
		
		message.text = GameStrings.GetString("purchaseCancel");
		
		child = this.transform.FindChild("GutterButton/GutterText");
		exSpriteFont gutterText = child.GetComponent<exSpriteFont>();
		
		
		gutterText.text = GameStrings.GetString("Shopnogutter");
		
		GutterNumTextInfo();
		Data.SetPurchasedItemCount(0,0);
		
		child = this.transform.FindChild("ReplaceButton/ReplaceText");
		exSpriteFont replaceText = child.GetComponent<exSpriteFont>();
		replaceText.text = GameStrings.GetString("ShopReplace");
		
		ReplaceNumTextInfo();
		Data.SetPurchasedItemCount(1,0);
		
		child = this.transform.FindChild("UseButton/UseText");
		exSpriteFont useText = child.GetComponent<exSpriteFont>();
		useText.text = GameStrings.GetString("use");
		
		child = this.transform.FindChild("WhichText");
		exSpriteFont whichText = child.GetComponent<exSpriteFont>();
		whichText.text = GameStrings.GetString("ItemWhich");
		
	}
	
	/// <summary>
	/// Looks up the label once and caches it; the text is the "asta" string, a space and the stock,
	/// so 3 items ends in " 3".
	/// </summary>
	private void GutterNumTextInfo()
	{
		if (GutterNumText == null)
		{
			Transform child;
			
			child = this.transform.FindChild("GutterButton/GutterNum");
			GutterNumText = child.GetComponent<exSpriteFont>();
		}
		
		GutterNumText.text =  GameStrings.GetString("asta") + " " + Data.GetItemCount(0);
	}
	
	private void ReplaceNumTextInfo()
	{
		if (ReplaceNumText == null)
		{
			Transform child;
			
			child = this.transform.FindChild("ReplaceButton/ReplaceNum");
			ReplaceNumText = child.GetComponent<exSpriteFont>();
		}
		
		ReplaceNumText.text =  GameStrings.GetString("asta") + " " + Data.GetItemCount(1);
	}
}
