using UnityEngine;

public class GUIHowTo : TweenMover {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public override void Move()
	{
		this.gameObject.SetActive(true);
		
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
		
		this.gameObject.SetActive(false);
		
	}
}
