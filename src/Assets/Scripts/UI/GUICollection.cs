/*
 * Turns the object on before running the inherited TweenMover move, and off again after the
 * inherited back-finish handling.
 */
using UnityEngine;

public class GUICollection : TweenMover
{
    //--------------------------------------------------
    // 初期化
    //--------------------------------------------------
    void Start()
    {
        base.Start();
    }

    //--------------------------------------------------
    // 更新
    //--------------------------------------------------
    void Update()
    {

    }

    //--------------------------------------------------
    public override void Move()
    {
        // Activated first so the object is visible when the inherited move begins.
        gameObject.SetActive(true);
        base.Move();
    }

    //--------------------------------------------------
    public override void OnFinishBack()
    {
        base.OnFinishBack();
        // Deactivated only after the base handler has run, so that handler still sees an active
        // object.
        gameObject.SetActive(false);
    }
}
