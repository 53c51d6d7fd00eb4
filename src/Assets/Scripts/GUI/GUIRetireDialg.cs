/*
 * Shows a localized retire label, switches its object on before the inherited scale tween and off
 * once closing finishes.
 */
using UnityEngine;

public class GUIRetireDialg : TweenMover
{
	public exSpriteFont text;

	private void Start()
	{
		this.text.text = GameStrings.GetString("Retire");
	}

	private void Update()
	{
	}

	public override void Scale()
	{
		// Activate first so the dialog is visible while the scale tween runs.
		base.gameObject.SetActive(true);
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
		base.gameObject.SetActive(false);
		base.OnFinishClose();
	}

	public override void OnFinishBack()
	{
		base.OnFinishBack();
	}
}
