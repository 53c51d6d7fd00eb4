/*
 * Runs a swipeable help screen of HelpMax pages, found as children named Page0 to Page5. Each
 * frame Update tracks the Fire1 press, drag and release, slides the current page with the pointer
 * and puts its neighbour alongside, then on release or a Left/Right button press snaps back or
 * switches pages through the pages' TweenMover calls. Move and Back reset the pages and indices,
 * and the help textures are loaded on show and unloaded after OnFinishBack.
 */
using UnityEngine;

public class GUIHelp : TweenMover {
	public int 			IndexPage;
	public int			NowIndex;
	public int 			NextIndex;
	
	public GameObject	m_GUIHelp;
	public GUIController m_GUIController;
	
	public Vector3		downpos;
	public Vector3		uppos;
	public Vector3		nowpos;
	
	public GameObject	isLeftButton;
	public GameObject	isRightButton;
	
	private Transform now;
	private Transform next;
	private float 		m_nowmove;
	private float 		m_rmove;
	private float 		m_lmove;
	
	private TweenMover nowPage;
	private TweenMover nextPage;
	
	private float time_down;
	private float time_up;
	
	public Material 	m_help_1Mat;
	private Texture2D	m_help_1Tex;
	public Material 	m_help_3Mat;
	private Texture2D	m_help_3Tex;
	public Material 	m_help_4Mat;
	private Texture2D	m_help_4Tex;
	public Material 	m_help_5Mat;
	private Texture2D	m_help_5Tex;
	
	/// <summary>
	/// Page count: NowIndex stays in 0..HelpMax-1, while NextIndex may be -1 or HelpMax to mean
	/// there is no page beyond either end.
	/// </summary>
	int 			HelpMax = 6;
	// Use this for initialization
	void Start () {
		NowIndex=0;
		m_GUIController = gameObject.GetComponent<GUIController>();
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		if (NowIndex == 0)
		{
			isLeftButton.SetActive(false);
			isRightButton.SetActive(true);
		}
		else if (NowIndex == (HelpMax - 1))
		{
			isRightButton.SetActive(false);
		}
		else
		{
			isLeftButton.SetActive(true);
			isRightButton.SetActive(true);
		}
		if (Input.GetButtonDown("Fire1"))
		{
			downpos = Input.mousePosition;
			
			time_down = Time.fixedTime;
		}
		if (Input.GetButton("Fire1"))
		{
			nowpos =	Input.mousePosition;
		}
		if (Input.GetButtonUp("Fire1"))
		{
			uppos =	Input.mousePosition;
			time_up = Time.fixedTime;
		}
		
		// Horizontal drag offset, positive when the pointer moved right: a press at x=300 now at
		// x=260 gives -40, a leftward drag. Offsets under 10 pixels count as zero, and zero takes
		// the forward branch below.
		m_nowmove = -(downpos.x - nowpos.x);
		
		if (Mathf.Abs(m_nowmove) < 10) m_nowmove = 0;
		
		// A rightward drag targets the previous page and any other drag the following one; -1 or
		// HelpMax match no child, so the lookup below yields null.
		if (m_nowmove > 0)
		{
			NextIndex = NowIndex - 1;
			if (NextIndex < 0)
			{
				NextIndex = -1;
			}
		}
		else
		{
			NextIndex = NowIndex + 1;
			if (NextIndex > (HelpMax -1))
			{
				NextIndex = HelpMax;
			}
		}
		
		if (GUIManager.IsButtonPressed("RightButton"))
		{
			NextIndex = NowIndex + 1;

		}
		if (GUIManager.IsButtonPressed("LeftButton") )
		{
			NextIndex = NowIndex - 1;
		}
		
		// At either end the current page can be pulled at most 50 pixels outward, toward the side
		// with no page.
		if(NowIndex == (HelpMax -1))
		{
			if (m_nowmove < -50)
			{
				m_nowmove = -50;
			}
		}
		else if (NowIndex == 0)
		{
			if (m_nowmove > 50)
			{
				m_nowmove = 50;
			}
		}
		
		// Where the neighbour goes, one screen width plus 50 away on its side, shifted by the
		// drag: with Screen.width 800 and a 40-pixel left drag, m_rmove is 800+50-40=810; a
		// 40-pixel right drag gives m_lmove=-850+40=-810.
		m_rmove = Screen.width + 50 - (downpos.x - nowpos.x);
		m_lmove = -(Screen.width + 50) - (downpos.x - nowpos.x);
		
		now = m_GUIHelp.transform.FindChild("Page" + NowIndex);
		next = m_GUIHelp.transform.FindChild("Page" + NextIndex);
		
		if(Input.GetButton("Fire1") && IsMoveEnd())
		{
			
			if (now != null)
			{
				now.transform.localPosition = new Vector3(m_nowmove, 0f, -1f);
			}
			if (downpos.x > nowpos.x)
			{
				if (next != null)
				{
					next.transform.localPosition = new Vector3(m_rmove, 0f, -1f);
				}
			}
			else if (downpos.x < nowpos.x)
			{
				if (next != null)
				{
					next.transform.localPosition = new Vector3(m_lmove, 0f, -1f);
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
		// Checks run in order: a slow release less than half a screen out snaps back, then button
		// presses, then a release past half the screen or a quick flick in the drag direction.
		// Each branch resets the times and returns, which skips the mark colouring for that frame.
		if(now != null && IsMoveEnd())
		{
			if ((now.transform.localPosition.x > -(Screen.width / 2f))&&( now.transform.localPosition.x < 0 )&&(Input.GetButtonUp("Fire1") && !CheckTime()))
			{
				nowPage.Move(0.2f);
				if (NowIndex != (HelpMax - 1))
				{
					nextPage.Back(0.2f);
				}
				
				ResetTime();
				return;
			}
			else if ((now.transform.localPosition.x > 0)&&( now.transform.localPosition.x < Screen.width / 2f ) && (Input.GetButtonUp("Fire1") && !CheckTime()))
			{
				nowPage.Move(0.2f);
				if (NowIndex != 0)
				{
					nextPage.Next(0.2f);
				}
				
				ResetTime();
				return;
			}
			else if(GUIManager.IsButtonPressed("RightButton"))
			{
				nextPage.Move(0.2f);
				nowPage.Next(0.2f);
				NowIndex = NextIndex;
				ResetTime();
				GameManager.Instance.onClickSound();
				return;
			}
			else if(GUIManager.IsButtonPressed("LeftButton"))
			{
				nextPage.Move(0.2f);
				nowPage.Back(0.2f);
				NowIndex = NextIndex;
				ResetTime();
				GameManager.Instance.onClickSound();
				return;
			}
			else if(((now.transform.localPosition.x <= -(Screen.width / 2f)) && Input.GetButtonUp("Fire1")) || (CheckTime() && m_nowmove < 0))
			{
				if(NowIndex == (HelpMax - 1)&& NextIndex == HelpMax)
				{
					nowPage.Move(0.2f);
					ResetTime();
					return;
				}
				else
				{
					nextPage.Move(0.2f);
					nowPage.Next(0.2f);
					NowIndex = NextIndex;
				}
				
				ResetTime();
				return;
			}
			else if(((now.transform.localPosition.x >= Screen.width / 2f) && Input.GetButtonUp("Fire1")) || 
					(CheckTime() && m_nowmove > 0))
			{
				if(NowIndex == 0 && NextIndex == -1)
				{
					nowPage.Move(0.2f);
					ResetTime();
					return;
				}
				else
				{
					nextPage.Move(0.2f);
					nowPage.Back(0.2f);
					NowIndex = NextIndex;
				}
				
				ResetTime();
				return;
			}
		}
		
		for (int page = 0; page < HelpMax ; page++)
		{
			Transform	find_mark = null;
			find_mark = this.transform.FindChild("Mark" + page);
			exSprite	mark = find_mark.GetComponent<exSprite>();
			mark.color = Color.gray;
			if(page == NowIndex)
			{
				mark.color = new Color(0.3f,1.0f,0.0f,1f);
			}
		}
		
		
	}
	
	
	/// <summary>
	/// True only when press-to-release time is strictly between 0 and 0.15 seconds; reset stamps,
	/// or a release older than the latest press, give zero or a negative span and so false.
	/// </summary>
	public bool CheckTime()
	{
		float time;
		time = time_up - time_down;
		if (time <= 0)
		{
			time = 0;
		}
		if (time < 0.15f && time != 0) 
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Zeroing both stamps keeps CheckTime false until the next full press and release, so one
	/// flick is acted on once.
	/// </summary>
	public void ResetTime()
	{
		time_down = 0;
		time_up = 0;
	}
	
	
	/// <summary>
	/// Loads textures, hides every page and puts Page0 back at the origin before the base Move;
	/// OnFinishMove turns the pages on again.
	/// </summary>
	public override void Move()
	{
		this.gameObject.SetActive(true);
		TitleLoad();
		
		Transform parent = this.transform;
		Transform find_page;
		for (int page = 0; page < HelpMax; page++)
		{
			find_page = parent.FindChild("Page" + page);
			find_page.gameObject.SetActive(false);
			if (page == 0)
			{
				find_page.localPosition = new Vector3(0f, 0f, -1f);
			}
		}
		
		base.Move();
	}
	
	public override void OnFinishMove()
	{
		
		Transform parent = this.transform;
		Transform find_page;
		for (int page = 0; page < HelpMax; page++)
		{
			find_page = parent.FindChild("Page" + page);
			find_page.gameObject.SetActive(true);
		}
		base.OnFinishMove();
	}
	
	/// <summary>
	/// Parks each page one screen width to the right, hides it and returns to the first page.
	/// </summary>
	public override void Back()
	{
		Transform parent = this.transform;
		Transform find_page;
		for (int page = 0; page < HelpMax; page++)
		{
			find_page = parent.FindChild("Page" + page);
			find_page.localPosition = new Vector3(Screen.width, 0f, 0f);
			find_page.gameObject.SetActive(false);
		}
		NowIndex = 0;
		NextIndex = 0;
		
		IndexPage = 0;
		base.Back();
	}
	
	public override void OnFinishBack()
	{
		base.OnFinishBack();
		
		TitleRelease();
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each texture is loaded at most once while its field is null, and is set on its material only
	/// if the load succeeded.
	/// </summary>
	void	TitleLoad()
	{
		if (m_help_1Tex == null)
		{
			m_help_1Tex = (Texture2D)Resources.Load( "UI/help_01", typeof(Texture2D) ) ;
			if (m_help_1Tex != null) {
				m_help_1Mat.mainTexture = m_help_1Tex;
			} 
		}
		if (m_help_3Tex == null)
		{
			m_help_3Tex = (Texture2D)Resources.Load( "UI/help_03", typeof(Texture2D) ) ;
			if (m_help_3Tex != null) {
				m_help_3Mat.mainTexture = m_help_3Tex;
			} 
		}
		if (m_help_4Tex == null)
		{
			m_help_4Tex = (Texture2D)Resources.Load( "UI/help_04", typeof(Texture2D) ) ;
			if (m_help_4Tex != null) {
				m_help_4Mat.mainTexture = m_help_4Tex;
			} 
		}
		if (m_help_5Tex == null)
		{
			m_help_5Tex = (Texture2D)Resources.Load( "UI/help_05", typeof(Texture2D) ) ;
			if (m_help_5Tex != null) {
				m_help_5Mat.mainTexture = m_help_5Tex;
			} 
		}
	}

	void	TitleRelease()
	{
		if (m_help_1Tex != null) {
			Resources.UnloadAsset(m_help_1Tex);
			m_help_1Tex = null;
		}
		m_help_1Mat.mainTexture = null;
		if (m_help_3Tex != null) {
			Resources.UnloadAsset(m_help_3Tex);
			m_help_3Tex = null;
		}
		m_help_3Mat.mainTexture = null;
		if (m_help_4Tex != null) {
			Resources.UnloadAsset(m_help_4Tex);
			m_help_4Tex = null;
		}
		m_help_4Mat.mainTexture = null;
		if (m_help_5Tex != null) {
			Resources.UnloadAsset(m_help_5Tex);
			m_help_5Tex = null;
		}
		m_help_5Mat.mainTexture = null;
	}
}
