/*
 * Spawns the bowling pins, picks each pin's kind by a weighted random draw from the stage's zombie
 * table, counts which pins still stand, and animates the lift that carries pins up and the cleaner
 * bar. CreatePin fills m_Pins, which GetPinCount, DestroyPin and lift states 1 and 20 then read,
 * so CreatePin must run before them. Update steps the lift state machine each frame once
 * SetMovePinLift has picked a phase. PlayerState keeps level, experience, money and per-kind kill
 * counts in static fields and syncs them with Data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pin マネージャ
/// </summary>
public class PinManager : EL_Singleton<PinManager> {
	public static string PIN_TAG = "zombie";
	//ゲームオブジェクト
	public Transform	PinBase;		//ピンのひな形
	public Transform	PinCoin;		//ピンから出るお金
	public Transform	BloodBase;		//血の元
	public Transform	EffCoinGet;		//お金取得エフェクト
	public Transform	Cleaner;		//Pin掃除オブジェクト/DUST/
	public Transform	PinLift;
	public Transform	PinCleaner;

	/// <summary>
	/// Its length sizes m_Pins and the id array, but the spawn positions come from locators
	/// starting at PIN_LOCPOS_START.
	/// </summary>
	public Transform[]	PinPos;			//Pinの生成初期位置
	public float		BreakToDestroyTime;
	public Transform	HitSound;		//ボールがぶつかった時のSE

	/// <summary>
	/// Pin配置以降に切り替えるコライダー
	/// </summary>
	public Mesh[]		PinColliders;	//ピンのコライダー

	// ピン位置のロケータ開始番号
	private const int PIN_LOCPOS_START = 3;

	/// <summary>
	/// プライベート変数
	/// </summary>
	private Transform[] m_Pins;
	private Transform[] m_OtherPins;
	/// <summary>
	/// Lift phases: 0 idle, 1 rise, then 10 open cover, then 0; 2 close cover, then 20 lower, then
	/// 0.
	/// </summary>
	private int m_LiftState;
	/// <summary>
	/// Lerp factor of the current lift phase; phases that start it at -1 hold their start pose for
	/// a while, giving a pause.
	/// </summary>
	private float m_LiftMoveTime;
	private Transform m_LiftTopBox;
	/// <summary>
	/// Set to 1 when the lowering wait begins and back to 0 once the setting sound is started, so
	/// it plays once per lowering.
	/// </summary>
	private int m_LiftSe;
	private int m_LiftSeHandle;
	private float m_TapBoost = 1.0f;
	private int m_CleanerState;
	private float m_CleanerMoveTime;

	/////////////////////////////////
	///// virtual methods
	protected override void Initialize()
	{
	}

	/////////////////////////////////
	///// MonoBehaviour methods
	void Start() {
		m_Pins = null;
		m_OtherPins = null;
	}
	void Update() {
		ExecMoveLift();
	}

	/////////////////////////////////
	///// static methods

	/// <summary>
	/// インスタンスを介してPinを生成する
	/// </summary>
	public static void sCreatePin(int pinCount) {
		EL_Singleton<PinManager>.Instance.CreatePin(pinCount);
	}
	/// <summary>
	/// Pins go first, then every child of Cleaner.
	/// </summary>
	public static void sDestroyPin() {
		EL_Singleton<PinManager>.Instance.DestroyPin();
		EL_Singleton<PinManager>.Instance.CleanDust();
	}

	/// <summary>
	/// Pin生成
	/// </summary>
	public void CreatePin(int pinCount) {
		// Without the template or slot list nothing spawns and m_Pins is left as it was.
		if (PinBase == null || PinPos == null) {
			return;
		}
		if (m_Pins == null) {
			m_Pins = new Transform[PinPos.Length];
		}

		StageParam stageParam = ParamManager.GetStageParamId(GameManager.StageGameNum);

		// Each id starts at 1, which is kept if GetPinId finds no stage parameters or makes no
		// pick.
		int[] pinIds = new int[PinPos.Length];
		for (int i = 0; i < pinIds.Length; i++) {
			pinIds[i] = 1;
			GetPinId(ref pinIds[i], null);
		}

		for (int i = 0; i < PinPos.Length; i++) {
			// A non-negative pinCount leaves that many slots empty at the end: with 10 slots and
			// pinCount 3 the loop breaks at i = 7, so slots 0 to 6 get pins; a negative pinCount
			// fills every slot.
			if (0 <= pinCount && PinPos.Length <= pinCount + i) {
				break;
			}

			CreatePinOnce(i,pinIds[i]);

		}
		// The template is active only while clones are made, so it is hidden again afterwards.
		ObjectUtil.SetActive(PinBase.gameObject,false);
	}

	public void CreatePinOnce(int pinNumber, int id ) {
		// Slot i uses locator PIN_LOCPOS_START + i, but the height comes from the lift so the pin
		// starts on it.
		Vector3 strPos = LocatorPosition.GetPosition((LOCPOS)(PIN_LOCPOS_START + pinNumber));
		strPos.y = PinLift.position.y;

		// ひな形の可視をON
		ObjectUtil.SetActive(PinBase.gameObject,true);

		Transform pin = (Transform)Instantiate(PinBase);
		pin.parent = transform;
		pin.position = strPos;
		pin.rotation = Quaternion.Euler(0f,180f,0f);

		string s = "Pin";
		// Zero-padded to three digits, so id 7 gives Pin007.
		s += string.Format("{0:D3}", id);
		pin.name = s;

		// ピンの番号の設定(0〜9)
		PinObj po = null;
		po = pin.GetComponent<PinObj>();
		if (po != null) {
			po.PinNumber = pinNumber;
		}
		m_Pins[pinNumber] = pin;

	}

	/// <summary>
	/// ピン確率
	/// </summary>
	public void GetPinId(ref int pinId, string enableId)
	{
		bool isActive;
		int id = 0;
		Dictionary<int, int> normaltbl = new Dictionary<int,int>();
		List<KeyValuePair<int, int>> orderbl = new List<KeyValuePair<int,int>>();

		normaltbl.Clear ();
		orderbl.Clear ();

		// int.Parse throws on any non-numeric enableId, an empty one included.
		if (enableId != null) {
			id = int.Parse(enableId);
		}

		// Only a positive id turns on the rule that lets that kind's nonzero weight count as its
		// absolute value.
		isActive = (enableId != null && enableId.Length > 0 && id > 0);

		int total = 0;
		StageParam stageParam = ParamManager.GetStageParamId(GameManager.StageGameNum);
		if (stageParam == null) {
			return;
		}

		ZombieParam[] zom = ParamManager.GetZombieList();

		// Negative entries are empty table slots; other kinds count only with a positive weight,
		// apart from the enabled id.
		for (int i = 0; i < stageParam.appearZombies.Length; i++) {
			if (stageParam.appearZombies[i] < 0) {
				continue;
			}
			int per = zom[stageParam.appearZombies[i]].appearPer;
			if (isActive && per != 0 && id == stageParam.appearZombies[i]) {
				total += Mathf.Abs(per);
				normaltbl.Add(stageParam.appearZombies[i], per);
			} else if (per > 0) {
				total += per;
				normaltbl.Add(stageParam.appearZombies[i], per);
			}
		}

		// Weighted draw: with weights 5 and 3 the total is 8 and seed is 0 to 7; seed 6 passes the
		// first kind (6 - 5 = 1) and picks the second because 1 < 3.
		int seed = Random.Range(0, total);

		for (int i = 0; i < stageParam.appearZombies.Length; i++) {
			if (stageParam.appearZombies[i] < 0) {
				continue;
			}
			int per = zom[stageParam.appearZombies[i]].appearPer;
			if (isActive && per != 0 && id == stageParam.appearZombies[i]) {
				per = Mathf.Abs(per);
			}

			if (seed < per) {
				pinId = zom[stageParam.appearZombies[i]].id;
				break;
			} else {
				seed -= per;
			}
		}
	}

	/// <summary>
	/// Pin消去
	/// </summary>
	public void DestroyPin() {
		if (m_Pins == null) {
			return;
		}
		for (int i = 0; i < m_Pins.Length; i++) {
			if (m_Pins[i] != null) {
				Destroy(m_Pins[i].gameObject);
			}
			// Slots are nulled rather than the array dropped, so CreatePin reuses it and readers
			// see empty slots.
			m_Pins[i] = null;
		}
	}

	/// <summary>
	/// 色々消す
	/// </summary>
	public void CleanDust() {
		if( Cleaner == null ) {
			return;
		}
		// Destroy takes effect at frame end, so removing children while iterating Cleaner does not
		// disturb the loop.
		foreach( Transform tr in Cleaner ) {
			Destroy(tr.gameObject);
		}
	}

	/// <summary>
	/// 削除するピンの取得
	/// </summary>
	public static int GetPinCount(ref int outPinPlace) {
		int remainPinCount = 0;
		outPinPlace = 0;

		for (int i = 0; i < EL_Singleton<PinManager>.Instance.m_Pins.Length; i++) {
			if (EL_Singleton<PinManager>.Instance.m_Pins[i] != null)
			{
				Vector3 angle = EL_Singleton<PinManager>.Instance.m_Pins[i].transform.localEulerAngles;
				// localEulerAngles run 0 to 360, so 60 to 300 on x or z means a lean past 60
				// degrees; such a pin is broken via BreakPin and not counted, but a leaning pin
				// without PinObj still counts as standing.
				if (angle.x > 60.0f && angle.x < 300.0f || angle.z > 60.0f && angle.z < 300.0f) {
					PinObj pinObj = EL_Singleton<PinManager>.Instance.m_Pins[i].GetComponent<PinObj>();
					if (pinObj != null) {
						pinObj.BreakPin(false);
						if (Property.release == false) {
							Debug.Log("Fource Break!");
						}
						continue;
					}
				}
				remainPinCount++;
				// Each standing slot i adds 10^i, so pins standing in slots 0 and 2 give 101.
				outPinPlace = outPinPlace + (int)Mathf.Pow(10, i);
			}
		}
		// Knocked-down count against ten slots: 3 standing returns 7.
		return (10 - remainPinCount);
	}

	/// <summary>
	/// 血の元の取得
	/// </summary>
	/// <returns></returns>
	public static Transform GetBloodBase() {
		return (EL_Singleton<PinManager>.Instance.BloodBase);
	}

	/// <summary>
	/// 有効なピンの取得
	/// </summary>
	/// <returns></returns>
	public static Transform[] GetPinEnable() {
		return (EL_Singleton<PinManager>.Instance.m_Pins);
	}

	/// <summary>
	/// 倒れたShape キー切り替え用のコライダー参照を返す
	/// </summary>
	/// <returns></returns>
	public static Mesh[] GetPinMesh() {
		return (EL_Singleton<PinManager>.Instance.PinColliders);
	}

	/// <summary>
	/// TAG切り替え
	/// </summary>
	public void SetTag(Transform iTrans, string iTag, bool isAll ) {
		// The root is tagged only when isAll is set, while every descendant is tagged because the
		// recursion passes true; an object named Fall keeps its tag but its children are still
		// visited.
		if( iTrans.name != "Fall" && isAll)	{
			iTrans.tag = iTag;
		}

		foreach (Transform tr in iTrans) {
			SetTag(tr,iTag,true);
		}
	}

	/// <summary>
	/// Collider ON/OFF切り替え
	/// </summary>
	public void SetEnableCollider(Transform iTrans, bool iState) {
		if( iTrans.name != "Fall" && iTrans.collider != null) {
			iTrans.collider.enabled = iState;
		}
		
		foreach (Transform tr in iTrans) {
			SetEnableCollider(tr,iState);
		}
	}

    /// <summary>
    /// ピン生成 その他処理
    /// </summary>
    public void CreatePinOther()
    {
	}

	/// <summary>
	/// ピン削除
	/// </summary>
	public void DestroyPinOther() {
		if (m_OtherPins == null) {
			return;
		}
		for (int i = 0; i < m_OtherPins.Length; i++) {
			if (m_OtherPins[i] == null || m_OtherPins[i].gameObject == null ) { 
				continue;
			}
			Destroy(m_OtherPins[i].gameObject);
		}
		m_OtherPins = null;
	}

	/// <summary>
	/// ロジック
	/// </summary>
	
	public void InitLiftPos() {
		// Returns the lift to its start locator and caches the cover child named Cube on the first
		// call.
		PinLift.position = LocatorPosition.GetPosition(LOCPOS.PINLIFT_START);
		m_LiftMoveTime = 0.0f;
		if (m_LiftTopBox == null) {
			m_LiftTopBox = PinLift.FindChild("Cube");
		}
	}

	public bool SetMovePinLift(int kind) {
		// A new phase is refused while one runs; a kind other than 1 or 2 falls back to idle on
		// the next Update.
		if (IsMovePinLift()) {
			return (false);
		}
		m_LiftState = kind;
		m_TapBoost = 1.0f;
		return (true);
	}

	public bool IsMovePinLift() {
		return(m_LiftState != 0);
	}


	public void ExecMoveLift() {
		if (m_LiftState != 0) {
			if (Input.GetButtonDown("Fire1")) {
				m_TapBoost = 2.0f;
			}
		
		}


		//高さの管理用
		float heightOfs = 0.025f;

		// States 1 and 20 need m_Pins allocated by CreatePin.
		switch ( m_LiftState ) {
		default:
			m_LiftState = 0;
			break;
		//==========================
		case 0:
			{
				m_LiftMoveTime = 0.0f;
				m_LiftSe = 0;
				break;
			}
		//==========================
		case 1:
			{
				// The rise takes one second, the factor gaining deltaTime per second.
				m_LiftMoveTime += Time.deltaTime/1f;
				if (m_LiftMoveTime > 1f) {
					m_LiftMoveTime = 1f;
					m_LiftState = 10;
					//SE停止
					if( m_LiftSeHandle != 0 ){ 
						SoundMan.StopSE( m_LiftSeHandle );
						m_LiftSeHandle = 0;
					}
				}
				PinLift.position = Vector3.Lerp(LocatorPosition.GetPosition(LOCPOS.PINLIFT_START),LocatorPosition.GetPosition(LOCPOS.PINLIFT_END),m_LiftMoveTime);
				for (int i = 0; i < m_Pins.Length; i++) {
					if (m_Pins[i] == null) {
						continue;
					}
					// Kinematic and frozen so physics does not fight the position writes below.
					m_Pins[i].rigidbody.isKinematic = true;
					m_Pins[i].rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					// Y軸だけ、リフトと同じにすることで、リフトにくっついて動いていることを演出する
					Vector3 trPos = m_Pins[i].transform.localPosition;
					trPos.y = PinLift.position.y-heightOfs;
					m_Pins[i].transform.localPosition = trPos;
					m_Pins[i].transform.localRotation = Quaternion.Euler(0f,180f,0f);
				}
				if( m_LiftState == 10 ){ 
					// Starting at -1 at 10 units per second gives a 0.1-second pause, since
					// Vector3.Lerp clamps the factor to 0 until it turns positive.
					m_LiftMoveTime = -1.0f;
				}
				break;
			}
		// 上カバー開く //
		case 10:{
			// Without a cover nothing opens and the pins stay kinematic.
			if( m_LiftTopBox == null ){ 
				m_LiftState = 0;
				break;
			}
			m_LiftMoveTime += Time.deltaTime/ 0.1f;
			if( m_LiftMoveTime > 1f ){ 
				m_LiftMoveTime = 1f;
				m_LiftState = 0;
				// Only this phase hands the pins back to physics; after lowering they stay frozen
				// until the next rise finishes.
				for (int i = 0; i < m_Pins.Length; i++) {
					if (m_Pins[i] == null) {
						continue;
					}
					// ちょっとの間だけ持ち上がってたピンたちを解放する
					m_Pins[i].rigidbody.isKinematic = false;
					m_Pins[i].rigidbody.constraints = RigidbodyConstraints.None;
				}
			}
			m_LiftTopBox.localPosition = Vector3.Lerp(
				new Vector3( 0f, 0.26f, 0.35f),
				new Vector3( 0f, 0.75f, 0.35f),
				m_LiftMoveTime
				);
			break;
		}
		//==========================
		case 2:
			// Without a cover the lowering starts with the factor at its idle 0, so it skips the
			// one-second pause.
			if( m_LiftTopBox == null ){ 
				m_LiftState = 20;
				break;
			}
			m_LiftMoveTime += Time.deltaTime/0.1f;
			if( m_LiftMoveTime > 1f) {
				m_LiftMoveTime = 1f;
				m_LiftState = 20;
			}
			m_LiftTopBox.localPosition = Vector3.Lerp(
				new Vector3( 0f, 0.75f, 0.35f),
				new Vector3( 0f, 0.26f, 0.35f),
				m_LiftMoveTime
				);
			if( m_LiftState == 20 ){ 
				// Starting at -1 at one unit per second keeps the lift at the top for one second
				// before it moves down.
				m_LiftMoveTime = -1.0f;
			}
			break;
		//==========================
		case 20:
			{
				if ( m_LiftSe==0  && m_LiftMoveTime <= 0.0f ){ 
					m_LiftSe = 1;
				}
				m_LiftMoveTime += Time.deltaTime ;
				// The sound starts on the first frame the factor turns positive, when the lift
				// begins moving, at a third of the SE volume.
				if ( m_LiftSe==1 && m_LiftMoveTime > 0.0f ){ 
					m_LiftSe = 0;
					m_LiftSeHandle = SoundMan.PlaySE(SE_KIND.PIN_SETTING, 0f, EL_Singleton<SoundMan>.Instance.g_VolumeSE/3.0f, false);
				}

				if (m_LiftMoveTime > 1.0f){
					m_LiftMoveTime = 1.0f;
					m_LiftState = 0;
				}
				// Pins follow the lift height here but keep their current rotation.
				PinLift.position = Vector3.Lerp(LocatorPosition.GetPosition(LOCPOS.PINLIFT_END),LocatorPosition.GetPosition(LOCPOS.PINLIFT_START),m_LiftMoveTime);
				for (int i = 0; i < m_Pins.Length; i++) {
					if (m_Pins[i] == null) {
						continue;
					}
					m_Pins[i].rigidbody.isKinematic = true;
					m_Pins[i].rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					// Y軸だけ、リフトと同じにすることで、リフトにくっついて動いていることを演出する
					Vector3 trPos = m_Pins[i].transform.localPosition;
					trPos.y = PinLift.position.y-heightOfs;
					m_Pins[i].transform.localPosition = trPos;
				}
				break;
			  }
		}
	}

	public void InitCleanePos() {
		PinCleaner.position = LocatorPosition.GetPosition(LOCPOS.PINLIFT_START);
		m_CleanerMoveTime = 0.0f;
	}

	public bool SetMovePinCleane(int kind) {
		if (IsMovePinCleane()) {
			return (false);
		}
		m_CleanerState = kind;
		return (true);
	}

	public bool IsMovePinCleane() {
		return(m_CleanerState != 0);
	}

	public void ExecMoveCleane() {
		// Update does not call this, so the cleaner moves only while it is called each frame;
		// state 1 runs start to end and state 2 back, each over one second.
		switch ( m_CleanerState ) {
		default:
			m_CleanerState = 0;
			break;
		//==========================
		case 0:
			m_CleanerMoveTime = 0.0f;
			break;
		//==========================
		case 1:
			m_CleanerMoveTime += Time.deltaTime/1f;
			if (m_CleanerMoveTime > 1f) {
				m_CleanerMoveTime = 1f;
				m_CleanerState = 0;
			}
			
			PinCleaner.position = Vector3.Lerp(LocatorPosition.GetPosition(LOCPOS.PINLIFT_START),LocatorPosition.GetPosition(LOCPOS.PINLIFT_END),m_CleanerMoveTime);
			break;
		//==========================
		case 2:
			m_CleanerMoveTime += Time.deltaTime;
			if (m_CleanerMoveTime > 1.0f) {
				m_CleanerMoveTime = 1.0f;
				m_CleanerState = 0;
			}
			
			PinCleaner.position = Vector3.Lerp(LocatorPosition.GetPosition(LOCPOS.PINLIFT_END),LocatorPosition.GetPosition(LOCPOS.PINLIFT_START),m_CleanerMoveTime);
			break;
		}
	}

	private static List<KeyValuePair<int, int>> sortByValue(Dictionary<int, int>dict)
	{
		List<KeyValuePair<int, int>> list = 
			new List<KeyValuePair<int, int>> (dict);
		
		list.Sort(Compare);
		
		return list;
	}

	private static int Compare(KeyValuePair<int,int> key1, KeyValuePair<int,int> key2) {
		// Descending by value: for 5 and 3 it returns -2, so 5 comes first.
		return key2.Value - key1.Value;
	}



	///////////////////////////////////////////////////////////////////////////
	/// for DEBUG

	public void PinOnGUI() {
		// Debug buttons show only in non-release builds with drawOnGui set, and only in the main
		// game state.
		if( Property.release || !Property.drawOnGui ){
			return;
		}
		if( GameManager.GetState() != STATE.GAME_MAIN ) {
			return;
		}
		if( GUI.Button(new Rect(10, 180, 140, 40), "Create Pin"))	{
			// 消した後、作る
			DestroyPin();
			CreatePin(-1);
		}
		if( GUI.Button(new Rect(10, 222, 140, 40), "Destroy Pin"))	{
			DestroyPin();
		}
	}
};

/// <summary>
/// PLAYER STATE
/// </summary>
public static class PlayerState {
	public static int Exp { get { return (m_exp); } }
	public static void AddExp(int add) {
		if (isLvMax()) { return; }
		m_exp += add;
		m_expAll += add;

		int nextExp = ParamManager.GetLevelParamId (Level);
		// At most one level per call, surplus kept: needing 100 with 90 stored, adding 30 leaves
		// 20 and raises the level once, however large the gain.
		if (m_exp >= nextExp) {
			m_exp -= nextExp;
			if( !isLvMax(Level)){ 
				Level++;
			}
		}
	}
	private static int m_exp;
	private static int m_expAll;
	public static int Level { get { return (m_level); }
		private set { m_level = value; }
	}
	public static bool isLvMax() {
		return isLvMax(PlayerState.Level);
	}
	public static bool isLvMax(int level) {
		return (level >= 998);
	}
	private static int m_level;
	public static int Money { get { return (m_money); }
		set {
			m_money = value;
			if (m_money < 0) {
				m_money = 0;
			}
			if (m_money > 9999999) {
				m_money = 9999999;
			}
		}
	}
	/// <summary>
	/// Returns false when the sum was clamped to either bound; the money is still set to that
	/// bound.
	/// </summary>
	public static bool AddMoney(int value) {
		int money = m_money + value;
		Money = money;
		if (money < 0) {
			Money = 0;
			return (false);
		}
		if (money > 9999999) {
			Money = 9999999;
			return (false);
		}
		return (true);
	}
	private static int m_money;
	public static int BallId { get { return (m_ballId); }
		set { m_ballId = value; }
	}
	private static int m_ballId;
	/// <summary>
	/// Per-kind kill counts for this session, indexed like the zombie list; null until Init or
	/// ClearZombieCount allocates them.
	/// </summary>
	static int[] m_zombie;
	public static void AddZombieCount(int id, int add) {
		if ((id < 0) || (id > m_zombie.Length - 1)) {
			return;
		}
		m_zombie[id] += add;
	}
	public static int GetZombieCount(int id) {
		return (m_zombie[id]);
	}
	public static void ClearZombieCount() {
		if (m_zombie == null) {
			m_zombie = new int[ParamManager.GetZombieList().Length];
		}
		for (int i = 0; i < m_zombie.Length; i++) {
			m_zombie[i] = 0;
		}
	}

	static string userName;
	static int rankingScore;
	/// <summary>
	/// ユーザ名取得
	/// </summary>
	public static string GetUserName () {
		return (userName);
	}
	/// <summary>
	/// ユーザ名設定
	/// </summary>
	/// <param name="val">Value.</param>
	public static void SetUserName (string val) {
		userName = val;
		// Name and ranking score go to Data at once, while level, money and ball id wait for Save.
		Data.SetUserName (val);
	}
	/// <summary>
	/// ランキングポイント獲得
	/// </summary>
	public static int GetRankingScore () {
		return (rankingScore);
	}
	/// <summary>
	/// ランキングポイント設定
	/// </summary>
	/// <param name="val">Value.</param>
	public static void SetRankingScore (int val) {
		rankingScore = val;
		Data.SetRankingPoint (val);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init() {
		Level = 0;
		Money = 0;
		BallId = 0;
		m_zombie = null;
		m_zombie = new int[ParamManager.GetZombieList().Length];
		ClearZombieCount();

		userName = string.Empty;
		rankingScore = 0;
	}

	/// <summary>
	/// ロード
	/// </summary>
	public static void Load() {
		Level = Data.GetPlayerLevel();
		Money = Data.GetMoneyCount();
		BallId = Data.GetLastBallId();
		// Kill counts start at zero here; stored totals are only added to, in SaveZombieCount.
		ClearZombieCount();

		userName = Data.GetUserName ();
		rankingScore = Data.GetRankingPoint ();
	}

	/// <summary>
	/// セーブ
	/// </summary>
	public static void Save() {
		Data.SetPlayerLevel(Level);
		Data.SetMoneyCount(Money);
		Data.SetLastBallId(BallId);
		// Session counts are added onto stored totals, so clearing them afterwards keeps a later
		// Save from adding them twice.
		SaveZombieCount();
		ClearZombieCount();
		
	}

	/// <summary>
	/// ゾンビをカウントの保存
	/// </summary>
	public static void SaveZombieCount() {
		if (m_zombie == null) {
			return;
		}
		for (int i = 0; i < m_zombie.Length; i++) {
			int count = Data.GetZombieCount(i);
			count += m_zombie[i];
			Data.SetZombieCount(i, count);
		}
	}
};
