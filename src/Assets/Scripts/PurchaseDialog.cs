using UnityEngine;

public class PurchaseDialog : TweenMover
{
    public exSpriteFont text;

    public PurchaseDialog()
    {

    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Scale()
    {
        // Activates the GameObject before the base scale starts, so a dialog hidden by
        // OnFinishClose is visible again while it scales.
        this.gameObject.SetActive(true);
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
        // Hides the dialog only after the base close handling has run; the next Scale call
        // reactivates it.
        this.gameObject.SetActive(false);
    }

    public override void OnFinishBack()
    {
        base.OnFinishBack();
    }
}
