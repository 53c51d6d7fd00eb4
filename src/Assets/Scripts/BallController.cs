/*
 * Runs the player's ball in a bowling-style throw as a state machine that BallUpdate advances once
 * per call: reset, placement, throw input, a post-release phase, physics rolling, a gutter slide
 * and a tutorial freeze. ShootType picks one of three input checks (SwipeCheck, SwipeCheck1,
 * SwipeCheck2) and the matching post-release method. These pass results through shared fields such
 * as m_StPos, m_EdPos, m_ShootPowTime, m_ShootTime, m_ofsy and the static m_ShootLength and
 * m_CurveDir, which BallMove turns into rigidbody velocity, spin and camera motion. State, shoot
 * type, ball parameters and sound handles are static, and static helpers reach the instance
 * through GameManager.Instance.BallCtrl. BallUpdate does nothing until SetBallNumber has loaded a
 * ball.
 */
using UnityEngine;
using ex2D.math;

/// <summary>
/// 玉コントローラ
/// </summary>
public class BallController : MonoBehaviour {

    //デフォルトのショットタイプ
    private const int DEF_SHOOT_TYPE = 1;

    //デフォルトのボールID
    private const int DEF_BALL_ID = 0;

    //--- 状態
    public const int STATE_ATTACK = 0;
    /// <summary>
    /// Only STATE_ATTACK, STATE_BALL_MOVE and STATE_BALL_GUTTER_MOVE are public, so these are the
    /// values other classes can compare against or assign through State.
    /// </summary>
    private const int STATE_ATTACK_POS = 1;
    private const int STATE_ATTACK_CHECK = 2;
    private const int STATE_ATTACK_BALL = 3;
    public const int STATE_BALL_MOVE = 4;
    public const int STATE_BALL_GUTTER_MOVE = 5;
    private const int STATE_TUTORIAL = 6;

    /// <summary>
    /// The physical ball: every state moves its transform or rigidbody, and the ball model, hand
    /// and effect objects are parented under it.
    /// </summary>
    public GameObject BallObj;
    /// <summary>
    /// The instantiated ball model under BallObj; SetBallNumber destroys the previous model when it
    /// installs a new one.
    /// </summary>
    public GameObject BallChild = null;
    /// <summary>
    /// Optional power arrow: every use checks for null. SwipeCheck scales and turns it, and it is
    /// hidden once AfterRelease12 commits a throw.
    /// </summary>
    public Transform PowArrow;
    public GameObject StrokePrefab;
    public Transform StrokeParent;
    /// <summary>
    /// Template that SetBallNumber instantiates once into m_HandTrans.
    /// </summary>
    public GameObject HandObj;
    /// <summary>
    /// Its alpha fades as the ball is pulled back; it is only touched while a hand instance exists.
    /// </summary>
    public Material HandMat;
    /// <summary>
    /// Swipe distance threshold in reference-resolution pixels; code reads it through
    /// BallThrowLength, never directly.
    /// </summary>
    public float m_BallThrowLength = 15.0f;
    /// <summary>
    /// Multiplier on the per-frame tilt and swipe curve that BallMove adds to m_CurveDir.
    /// </summary>
    public float BaseTiltPow = 1.0f;
    /// <summary>
    /// Chooses the sign of shootDir in Start, which flips the sign of every swipeLength computed in
    /// the swipe checks.
    /// </summary>
    public bool isThrowDown = true;
    /// <summary>
    /// Indexed by the integer value of BALL_EFF in InvocateEffect; null entries and out-of-range
    /// kinds create no effect.
    /// </summary>
    public Transform[] EffPrefabs;
    public bool Pause { get { return m_Pause; } set { m_Pause = value; } }
    public bool IsShoot { get { return m_Shoot; } }
    public Vector3 CurveDir { get { return m_CurveDir; } set { m_CurveDir = value; } }
    public bool EnableEffOption { get { return m_EffOptionEnable; } }
    public int CurrentBallId { get { return m_ballNum; } }
    /// <summary>
    /// Goes through the GameManager singleton, so it works only after GameManager.Instance.BallCtrl
    /// has been set.
    /// </summary>
    public static int sCurrentBallId { get { return GameManager.Instance.BallCtrl.CurrentBallId; } }
    /// <summary>
    /// Throw strength in screen-pixel units, written by the swipe checks and post-release methods
    /// and scaled by 0.0001 in BallMove.
    /// </summary>
    public static Vector3 ShootLength { get { return m_ShootLength; } }
    public static bool PutBall { get { return m_Put; } set { m_Put = value; } }
    public static int State { get { return m_State; } set { m_State = value; } }
    public static int ShootType { get { return m_ShootType; } set { m_ShootType = value; } }
    public static BallParam CrntBallParam { get { return m_CurrentBallParam; } }
    public static int HitObs { get { return m_hitObs; } set { m_hitObs = value; } }

    public float BallThrowLength
    {
        // Scales the threshold with the screen height: with m_BallThrowLength 15 and a screen
        // twice the reference height in Property.screen.y, the threshold becomes 30 pixels.
        get { return m_BallThrowLength * Screen.height / Property.screen.y; }
    }

    /// <summary>
    /// Names given to the effect object so it can tell a visible effect (FLAME or THUNDER) from a
    /// hidden option.
    /// </summary>
    static public string BallEffName = "BallEff";
    static public string BallOptionName = "BallOption";

    bool m_Pause = false;
    bool m_Shoot = false;
    /// <summary>
    /// Timer shared by the post-release methods and BallMove. Each of them resets it or gives it
    /// its own meaning, such as time since release or the camera interpolation parameter.
    /// </summary>
    float m_ShootTime = 0;
    float m_ShootWaitTime = 0;
    int m_ballNum = -1;
    int m_NextBallId = -1;

    /// <summary>
    /// Press timer. Negative values stop it counting: -1 means idle, and SwipeCheck1 sets -10,
    /// which also stops the counter in AfterRelease.
    /// </summary>
    float m_ShootPowTime = 0;
    /// <summary>
    /// Sound handles: 0 means nothing is tracked, and the Play methods return early while a handle
    /// is nonzero.
    /// </summary>
    static int m_SERollHandle = 0;
    static int m_SEHitHandle = 0;

    Vector3 m_StPos = Vector3.zero;
    Vector3 m_EdPos = Vector3.zero;
    /// <summary>
    /// The touch phase as this class interprets it; the code sets it to Ended itself for long
    /// presses, flicks and back-swipes.
    /// </summary>
    TouchPhase m_Phase = TouchPhase.Canceled;

    static int m_State;
    /// <summary>
    /// State saved by SetTutorialState and restored by SetTutToOldState.
    /// </summary>
    static int m_StateOld;

    /// <summary>
    /// Sideways curve added each frame in BallMove to the ball's x velocity; the post-release
    /// methods set its starting value.
    /// </summary>
    Vector3 m_CurveDir;
    /// <summary>
    /// Screen-space offset between the touch point and the ball when the press began.
    /// </summary>
    Vector3 m_diffPos;

    static Vector3 m_ShootLength;
    static bool m_Put = false;
    static int m_ShootType = DEF_SHOOT_TYPE;

    static BallParam m_CurrentBallParam = null;
    Vector3 m_BallVelocityOld;
    /// <summary>
    /// When true, BallMove stops overwriting the rigidbody velocity each frame; STATE_ATTACK_POS
    /// clears it.
    /// </summary>
    public bool m_ballMove=false;
    /// <summary>
    /// Obstacle hit count. In BallMove it divides forward speed and curve gain and multiplies
    /// sideways speed, all by (m_hitObs+1).
    /// </summary>
    static int m_hitObs = 0;

    Transform m_MainCameraTrans = null;
    Vector3 m_MainCameraFirstPos;
    Vector3 m_MainCameraLastPos;

    Vector3 m_BasePosition;
    Vector3 m_ReleasePosition;

    /// <summary>
    /// Position samples taken about once a second in BallMove to detect that the ball has stopped.
    /// </summary>
    Vector3 m_checkBallPos;
    Vector3 m_checkBallPosOld;
    float m_ballPosCheckTime;

    /// <summary>
    /// Pull-back amount from the swipe, used to lift and draw back the ball and later replayed by
    /// the post-release methods.
    /// </summary>
    private float m_ofsy=0;
    /// <summary>
    /// Random jitter applied in SwipeCheck1 only while the pull is at its 0.1 cap.
    /// </summary>
    private Vector3 maxvibe;
    private Vector3 maxballpos;

    GameObject m_StrokeObj = null;
    Transform[] arrowobj = new Transform[10];
    /// <summary>
    /// Ball local position when a SwipeCheck1 press began; horizontal dragging is measured from its
    /// screen position.
    /// </summary>
    Vector3 baseBallPos = Vector3.zero;

    Transform m_HandTrans = null;
    GameObject m_EffOption = null;
    bool m_EffOptionEnable = false;
    /// <summary>
    /// Previous touch position in SwipeCheck1. Its z holds a phase marker: -5 means no press, -4 a
    /// press that just began, -3 tracking.
    /// </summary>
    Vector3 lastNowPos = Vector3.zero;

    /// <summary>
    /// Direction (+1 or -1) of the ping-pong timers in SwipeCheck2 and AfterRelease2.
    /// </summary>
    float m_PlusMinus = 1.0f;

    /// <summary>
    /// +1 when throwing downward and -1 otherwise; swipeLength is negated and then multiplied by
    /// it.
    /// </summary>
    float shootDir = 1.0f;

    /// <summary>
    /// Stroke graphics whose texture offset scrolls with swipe length in SwipeCheck.
    /// </summary>
    public GameObject StrokeA;
    public GameObject StrokeB;

    /// <summary>
    /// Target time in AfterRelease between release and the timed second swipe. The window is
    /// ReleaseToThrowSeconds times (1 ± RTTS_LROffs), and the timeout is ReleaseToThrowSeconds
    /// times RTTS_MaxOffs.
    /// </summary>
    public float ReleaseToThrowSeconds = 1.0f;
    public float RTTS_MaxOffs = 1.5f;
    public float RTTS_LROffs = 0.2f;

    /// <summary>
    /// ofsy from the previous AfterRelease12 frame; a drop signals that the finger moved back down.
    /// </summary>
    float m_LastOfsY;

    // Use this for initialization
    void Start() {
        // Static fields keep values left by any earlier instance, so Start resets the shared
        // statics along with the instance fields.
        this.m_Pause = false;
        m_Put = false;
        m_Shoot = false;
        this.m_ShootTime = 0;
        this.m_ShootWaitTime = 0;
        this.m_ShootPowTime = 0;
        this.m_StPos = Vector3.zero;
        this.m_EdPos = Vector3.zero;
        this.m_Phase = TouchPhase.Canceled;
        this.m_CurveDir = Vector3.zero;
        this.m_diffPos = Vector3.zero;
        // The ball starts non-kinematic here; BallInit and STATE_ATTACK_POS switch it to kinematic
        // before any throw input.
        BallObj.rigidbody.isKinematic = false;

        shootDir = isThrowDown ? 1.0f : -1.0f;

        this.m_ballNum = -1;
        this.m_NextBallId = -1;
        m_ShootType = DEF_SHOOT_TYPE;
        m_MainCameraTrans = null;
        m_SERollHandle = 0;
        m_SEHitHandle = 0;
        m_CurrentBallParam = null;
        m_EffOption = null;
        // Begins the state machine at the reset step; nothing runs until a ball is loaded.
        State = STATE_ATTACK;
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Puts the ball back at the spawn locator as a kinematic body and restarts the state machine,
    /// keeping the loaded ball and its parameters.
    /// </summary>
    public void BallInit() {
        BallObj.rigidbody.useGravity = true;
        BallObj.rigidbody.isKinematic = true;
        BallObj.transform.position = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);

        this.m_ShootTime = 0;
        this.m_ShootWaitTime = 0;
        this.m_ShootPowTime = 0;
        this.m_StPos = Vector3.zero;
        this.m_EdPos = Vector3.zero;
        this.m_Phase = TouchPhase.Canceled;
        this.m_CurveDir = Vector3.zero;
        this.m_diffPos = Vector3.zero;
        StopSeRoll();
        State = STATE_ATTACK;
    }

    //--- 玉の状態更新
    public void BallUpdate() {
        //--- 玉の設定
        if (m_ballNum < 0) {
            return;
        }

        //--- 状態
        switch (State) {
        //--- 初期化
        case STATE_ATTACK:
            // Reset step: runs for one call, then moves to STATE_ATTACK_POS on the next.
            BallObj.rigidbody.useGravity = false;
            this.m_StPos = Vector3.zero;
            this.m_EdPos = Vector3.zero;
            this.m_Phase = TouchPhase.Canceled;
            StopSeRoll();
            // If the player owns none of the current ball, switch to the default ball. State is
            // not BALL_MOVE here, so SetBallNumber swaps at once instead of deferring.
            if (Data.GetBallCount(CrntBallParam.id) == 0) {
                //--- 所持数が０だったら与える
                SetBallNumber(DEF_BALL_ID);
            }
            // Rebuilds the ball effect every round from the ball parameters, which may have just
            // changed.
            InvocateEffect(m_CurrentBallParam.effKind);

            GameManager.SetFpsRateDelay(1.0f, 0.2f);

            State = STATE_ATTACK_POS;
            break;
        //--- 初期位置を決める
        case STATE_ATTACK_POS:
            BallObj.rigidbody.useGravity = true;
            BallObj.rigidbody.isKinematic = true;
            // -1 keeps the press timers from counting until a touch begins.
            this.m_ShootPowTime = -1;
            // Sets all components to -5, so SwipeCheck1 sees z = -5 and ignores touches until a
            // new Began.
            this.lastNowPos = Vector3.one * -5;
            m_ballMove = false;
            // Clears the obstacle hit count so the next roll starts with full curve and speed.
            m_hitObs = 0;
            StopSeRoll();
            State = STATE_ATTACK_CHECK;
            break;
        //--- 玉を投げる判定
        case STATE_ATTACK_CHECK:
            // Throw input is ignored unless the game is in THROW or ATTACK.
            if (GameManager.GetGameState() != GAME_STATE.THROW && GameManager.GetGameState() != GAME_STATE.ATTACK) {
                break;
            }

            // SwipeCheck and SwipeCheck1 set m_Shoot on a valid release and return true on the
            // next call. SwipeCheck2 returns true on the second Fire1 press.
            switch (ShootType) {
                //--- 右から左
                case 0:
                    if (SwipeCheck()) {
                        this.m_ShootTime = 0;
                        // Start point of the Bezier move in AfterRelease.
                        m_ReleasePosition = BallObj.transform.position;
                        State = STATE_ATTACK_BALL;
                    }
                    break;
                //--- 下から上
                case 1:
                    if (SwipeCheck1()) {
                        this.m_ShootTime = 0;
                        m_ReleasePosition = BallObj.transform.position;
                        State = STATE_ATTACK_BALL;
                    }
                    break;
                //--- 左上
                case 2:
                    if (SwipeCheck2()) {
                        this.m_ShootTime = 0;
                        m_ReleasePosition = BallObj.transform.position;
                        State = STATE_ATTACK_BALL;
                    }
                    break;
            }
            break;
        //--- 玉を投げた後
        case STATE_ATTACK_BALL:
            // Each post-release method returns true once the throw is committed and m_ShootLength
            // and m_CurveDir hold their final values.
            switch (ShootType) {
                //--- 右から左
                case 0:
                    if (AfterRelease()) {
                        PlaySeRoll();
                        State = STATE_BALL_MOVE;
                    }
                    break;
                //--- 下から上
                case 1:
                    if (AfterRelease12()) {
                        PlaySeRoll();
                        if (PowArrow != null) {
                            PowArrow.gameObject.SetActive(false);
                        }
                        State = STATE_BALL_MOVE;
                    }
                    break;
                //--- 左上
                case 2:
                    if (AfterRelease2()) {
                        PlaySeRoll();
                        State = STATE_BALL_MOVE;
                    }
                    break;
            }

            // Runs only on the frame the state first becomes BALL_MOVE, so the ball count drops by
            // exactly one per throw and the stop-detection baseline starts at the release
            // position.
            if (State == STATE_BALL_MOVE) {
                //--- Ball数減らす
                Data.AddBallCount(CrntBallParam.id, -1);
                this.m_checkBallPos = BallObj.transform.position;
                this.m_checkBallPosOld = Vector3.zero;
                this.m_ballPosCheckTime = 0;
            }

            break;
        //--- 玉を投げた
        case STATE_BALL_MOVE:
            BallMove();
            break;
        //--- ガター投げた後処理
        case STATE_BALL_GUTTER_MOVE:
            // Moves the ball by a fixed rate in this state: (0, -1, 1.6) times 10 per second, or
            // 16.5 forward per second while the gutter flag is set.
            Vector3 gtpos = new Vector3(0, -1 , 1.6f + (GameManager.m_IsGutter?0.05f:0) ) * Time.deltaTime * 10;
            BallObj.transform.position += gtpos;
            break;
        //--- チュートリアル中
        case STATE_TUTORIAL:
            break;
        }

        //--- ボールの交換
        if (m_NextBallId != -1) {
            SetBallNumber(m_NextBallId);
        }
    }

    /// <summary>
    /// Static entry point that forwards to the instance registered in GameManager.
    /// </summary>
    static public void sSetTutorialState() {
        GameManager.Instance.BallCtrl.SetTutorialState();
    }

    static public void sSetTutToOldState() {
        GameManager.Instance.BallCtrl.SetTutToOldState();
    }

    /// <summary>
    /// Entering twice does not overwrite the saved state, because the second call returns early.
    /// </summary>
    public void SetTutorialState() {
        if (State == STATE_TUTORIAL) {
            return;
        }
        m_StateOld = State;
        State = STATE_TUTORIAL;
        BallObj.rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Restores the saved state and makes the rigidbody non-kinematic, whatever it was before the
    /// tutorial.
    /// </summary>
    public void SetTutToOldState() {
        if (State != STATE_TUTORIAL) {
            return;
        }
        State = m_StateOld;
        BallObj.rigidbody.isKinematic = false;
    }

    /// <summary>
    /// A nonzero handle means a rolling sound is already tracked, so no second one is started.
    /// </summary>
    public static void PlaySeRoll() {
        if (m_SERollHandle != 0) {
            return;
        }
        m_SERollHandle = SoundMan.PlaySE("zb_se_ballroll", 0.0f, EL_Singleton<SoundMan>.Instance.g_VolumeSE, true);
    }

    public static void StopSeRoll() {
        if (m_SERollHandle == 0) {
            return;
        }
        SoundMan.StopSE(m_SERollHandle);
        m_SERollHandle = 0;
    }

    /// <summary>
    /// The handle returned here is stored in m_SERollHandle, so StopSeRoll stops this sound, and
    /// PlaySeRoll's guard sees it as playing.
    /// </summary>
    public static void PlaySeGutter() {
        if (m_SEHitHandle != 0) {
            return;
        }
        m_SERollHandle = SoundMan.PlaySE("zb_se_gutterball", 0.0f, EL_Singleton<SoundMan>.Instance.g_VolumeSE, true);
    }

    /// <summary>
    /// Stops the rolling sound on a hit.
    /// </summary>
    public static void PlayHit(int num) {
        StopSeRoll();
    }

    void OnGUI() {
    }

    /// <summary>
    /// クリック時のドラッグチェック
    /// </summary>
    bool SwipeCheck() {
        // Second call after a valid release: clears the input fields, releases the ball to physics
        // and records the camera start position that BallMove interpolates from.
        if (m_Shoot) {//玉投げ終わり
            m_Shoot = false;
            m_Put = false;
            this.m_Pause = true;
            this.m_Phase = TouchPhase.Canceled;
            this.m_StPos = Vector3.zero;
            this.m_EdPos = Vector3.zero;
            this.m_ShootTime = 0;
            this.m_ShootWaitTime = 0;
            BallObj.rigidbody.isKinematic = false;
            if (m_MainCameraTrans == null) {
                m_MainCameraTrans = GameManager.Instance.MainCamera.transform;
            }
            m_MainCameraFirstPos = m_MainCameraTrans.position;
            return true;
        }
        Vector3 nowPos = Vector3.zero;
        // The press timer counts only while non-negative: a Began touch sets it to 0, and Ended or
        // a failed release sets it to -1.
        if (m_ShootPowTime >= 0) {
            m_ShootPowTime += Time.deltaTime;
        }
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            m_Phase = touch.phase;
            // Holding for more than 0.5 s counts as a release at the current finger position.
            if (m_ShootPowTime > 0.5f) { // ちょっと長めに押していたら準備モード
                m_EdPos = touch.position;
                nowPos = touch.position;
                m_Phase = TouchPhase.Ended;
            } else if (touch.phase == TouchPhase.Began) {//-- クリックしたとき
                m_StPos = touch.position;
                nowPos = touch.position;
                m_ShootPowTime = 0;
                // Keeps the gap between the finger and the ball's screen position so the ball does
                // not jump to the finger.
                m_diffPos = m_StPos - GameManager.Instance.MainCamera.WorldToScreenPoint(BallObj.transform.position);
            } else if (touch.phase == TouchPhase.Ended) { // 押し終わり
                m_EdPos = touch.position;
                nowPos = touch.position;
                m_ShootPowTime = -1.0f;
                m_diffPos = Vector3.zero;
            } else {
                nowPos = touch.position;
            }
        }
        // Negated and multiplied by shootDir: with shootDir 1, dragging from y 800 down to 500
        // gives (500-800)*-1 = 300.
        Vector3 swipeLength = (nowPos - m_StPos) * -1.0f * shootDir;
        if (PowArrow != null) {
            Vector3 arrow_scl = this.PowArrow.localScale;
            // The clamp and the divide by 20 only affect the sign: the arrow's z scale ends up 0
            // for a negative swipe and 1 otherwise.
            if (swipeLength.y > 500) {
                swipeLength.y = 500;
            }
            arrow_scl.z = swipeLength.y / 20;
            if (!float.IsInfinity(arrow_scl.z)) {
                if (arrow_scl.z < 0.0f) { arrow_scl.z = 0; } else { arrow_scl.z = 1; }
                this.PowArrow.localScale = arrow_scl;
            }
            this.PowArrow.localRotation = Quaternion.Euler(0, swipeLength.x / 90, 0);
        }
        // While dragging, ofsy is the downward drag over 3000: a 300-pixel pull gives 0.1. It
        // lifts and draws back the ball and tilts it by ofsy*3*-90 degrees (-27 here).
        if (m_Phase == TouchPhase.Moved) {
            float ofsy = 0;
            if (this.m_StPos.y > nowPos.y) {
                ofsy = (this.m_StPos.y - nowPos.y) / 3000;
            }
            Vector3 spos = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
            Vector3 newpos = GameManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(nowPos.x, nowPos.y, 10.0f));
            // Below a third of the threshold the ball follows the finger's x, scaled down. The
            // press timer is also held at 0, so the long-press release can only fire after the
            // swipe passes that third.
            if (swipeLength.y < BallThrowLength / 3) {
                newpos.x /= 10;
                newpos.x -= m_diffPos.x / Screen.width / 2;
                m_ShootPowTime = 0;
            } else {
                newpos.x = BallObj.transform.position.x;
            }
            newpos.y = spos.y + ofsy;
            newpos.z = spos.z - ofsy;
            BallObj.transform.position = newpos;
            BallObj.transform.localRotation = Quaternion.Euler(ofsy * 3 * -90, 180, 0);
            if (PowArrow!=null) {
                Vector3 pa = PowArrow.position;
                pa.x = newpos.x;
                PowArrow.position = pa;
            }
            // Scrolls the stroke textures by half the swipe over 500: a 500-pixel swipe shifts the
            // offset by 0.5.
            if (StrokeA!=null) {
                Material mat = StrokeA.renderer.material;
                mat.SetTextureOffset("_MainTex", new Vector2(0, swipeLength.y / 500 * 0.5f));
            }
            if (StrokeB!=null) {
                Material mat = StrokeB.renderer.material;
                mat.SetTextureOffset("_MainTex", new Vector2(0, swipeLength.y / 500 * 0.5f));
            }
            this.m_ofsy = ofsy;
            return false;
        }
        // A release commits only if the swipe passes BallThrowLength; otherwise all input fields
        // reset and the player can try again.
        if (m_Phase == TouchPhase.Ended) {//押し終わり
            if (swipeLength.y > BallThrowLength) {
                m_Shoot = true;
                m_Put = false;
                m_ShootLength = swipeLength * 1f;
                m_CurveDir = Vector3.zero;
                // Makes the release point the new start so AfterRelease can measure its second
                // swipe from there.
                this.m_StPos = m_EdPos;
                this.m_ShootPowTime = 0;
            } else {
                m_ShootPowTime = -1.0f;
                this.m_StPos = Vector3.zero;
                this.m_EdPos = Vector3.zero;
                this.m_Phase = TouchPhase.Canceled;
            }
        }
        return false;
    }

    bool SwipeCheck1() {
        // Cleared every call, so the jitter appears only on frames where the pull is at its cap.
        maxvibe = new Vector3(0,0,0);
        if (m_Shoot) {//玉投げ終わり
            m_Shoot = false;
            m_Put = false;
            this.m_Pause = true;
            this.m_Phase = TouchPhase.Canceled;
            this.m_StPos = Vector3.zero;
            this.m_EdPos = Vector3.zero;
            this.m_ShootTime = 0;
            this.m_ShootWaitTime = 0;
            BallObj.rigidbody.isKinematic = false;
            if (m_MainCameraTrans == null) {
                m_MainCameraTrans = GameManager.Instance.MainCamera.transform;
            }
            m_MainCameraFirstPos = m_MainCameraTrans.position;
            return true;
        }
        Vector3 nowPos = Vector3.zero;

        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            m_Phase = touch.phase;
            if (touch.phase == TouchPhase.Began) {//-- クリックしたとき
                m_StPos = touch.position;
                nowPos = touch.position;
                m_ShootPowTime = 0;
                // Marks a fresh press so the flick test below waits for one tracked frame before
                // comparing positions.
                lastNowPos.z = -4;
                baseBallPos = BallObj.transform.localPosition;
                m_diffPos = m_StPos - GameManager.Instance.MainCamera.WorldToScreenPoint(BallObj.transform.position);
            } else if (touch.phase == TouchPhase.Ended) {
                m_StPos = Vector3.zero;
                nowPos = Vector3.zero;
                m_Phase = TouchPhase.Canceled;
                lastNowPos.z = -5;
                State = STATE_ATTACK_POS;
                return(false);
                // 押し終わり
            } else if (lastNowPos.z > -5) {
                nowPos = touch.position;
                // Once one frame is tracked (z = -3), a rise of more than BallThrowLength since
                // the previous frame counts as a flick. With a threshold of 15, moving from y 400
                // to 420 triggers it.
                if ( lastNowPos.z > -4 && lastNowPos.y < nowPos.y - BallThrowLength) {
                    m_EdPos = Input.mousePosition;
                    nowPos = Input.mousePosition;
                    m_Phase = TouchPhase.Ended;
                    // -10 stops both this method's press timer and AfterRelease's counter.
                    m_ShootPowTime = -10.0f;
                    m_diffPos = Vector3.zero;
                } else {
                    lastNowPos = nowPos;
                    lastNowPos.z = -3;
                }
            }
        }
        Vector3 swipeLength = (nowPos - m_StPos) * -1.0f * shootDir;
        // The press timer runs only while the pull is past half the threshold; once positive, it
        // stops the ball following the finger sideways.
        if (m_ShootPowTime >= 0 && swipeLength.y > BallThrowLength / 2) {
            m_ShootPowTime += Time.deltaTime;
        }
        if (swipeLength.y > 300) {
            swipeLength.y = 300;
        }
        if (m_Phase == TouchPhase.Moved || m_Phase == TouchPhase.Stationary) {
            float ofsy = 0;
            if (this.m_StPos.y > nowPos.y) {
                // Pull over 1500, capped at 0.1 (a 150-pixel pull); at the cap the ball jitters
                // slightly.
                ofsy = (this.m_StPos.y - nowPos.y) / 1500;
            }
            if (ofsy >= 0.1f) {
                ofsy = 0.1f;
                maxvibe = new Vector3( UnityEngine.Random.Range(-0.0001f,0.0001f), UnityEngine.Random.Range(-0.002f, 0.002f), UnityEngine.Random.Range(-0.002f, 0.002f) ) / 2;
            }
            m_ofsy = ofsy;
            Vector3 spos = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
            Vector3 newpos = GameManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(nowPos.x, nowPos.y, 10.0f));
            // For a short pull, the ball's x follows 4/10 of the finger's horizontal movement from
            // the screen position of baseBallPos.
            if (swipeLength.y < BallThrowLength / 2 && m_ShootPowTime <= 0f) {
                Vector3 bpos = GameManager.Instance.MainCamera.WorldToScreenPoint(this.baseBallPos);
                bpos.x += (nowPos.x - m_StPos.x) / 10 * 4;
                newpos.x = GameManager.Instance.MainCamera.ScreenToWorldPoint(bpos).x;
            } else {
                newpos.x = BallObj.transform.localPosition.x;
            }
            // Rises with the square of the pull and draws back linearly: at the 0.1 cap the ball
            // sits 0.4 higher and 0.8 further back than the spawn point.
            newpos.y = spos.y + Mathf.Pow(ofsy, 2) * 40;
            newpos.z = spos.z - ofsy * 8;
            newpos += maxvibe;
            // Keeps the ball within ±0.3 sideways, and the camera follows at half that offset.
            if (newpos.x >= 0.3f) { newpos.x = 0.3f;}
            else if (newpos.x <= -0.3f) { newpos.x = -0.3f;}
            Vector3 camera_pos = GameManager.Instance.MainCamera.transform.position;
            camera_pos.x = newpos.x / 2;
            GameManager.Instance.MainCamera.transform.position = camera_pos;
            BallObj.transform.localPosition = newpos;
            // Subtracts the parent's local y and z offset so coordinates built from the spawn
            // locator land at the same height and depth inside the parent.
            BallObj.transform.localPosition -= new Vector3( 0, BallObj.transform.parent.localPosition.y, BallObj.transform.parent.localPosition.z );
            this.m_ofsy = ofsy;
            if (PowArrow != null) {
                Vector3 pa = PowArrow.position;
                pa.x = newpos.x;
                PowArrow.position = pa;
            }
            // Fades the hand as the pull grows: ofsy 0.1 gives alpha 1 - 0.1/0.1/1.25 = 0.2, with
            // a floor of 0.1.
            if (m_HandTrans!=null) {
                BallObj.transform.localRotation = Quaternion.Euler(ofsy * 10 * -90, 180, 0);
                Color c = HandMat.color;
                c.a = 1.0f - ofsy / 0.1f / 1.25f;
                if (c.a<0.1f) { c.a = 0.1f; }
                HandMat.color = c;
            }

            return false;
        }
        // Reached on the frame the flick test set Ended; it commits if the capped swipe passes the
        // threshold and resets otherwise.
        if (m_Phase == TouchPhase.Ended) {//押し終わり
            if (swipeLength.y > BallThrowLength) {
                m_Shoot = true;
                m_Put = false;
                m_ShootLength = (swipeLength) * 1f;
                m_CurveDir = Vector3.zero;
                this.m_StPos = m_EdPos;
                this.m_ShootPowTime = 0;
            } else {
                m_ShootPowTime = -1.0f;
                this.m_StPos = Vector3.zero;
                this.m_EdPos = Vector3.zero;
                this.m_Phase = TouchPhase.Canceled;
            }
        }
        return false;
    }

    bool SwipeCheck2() {
        //--- シュート判定
        if (!m_Shoot) {
            if (Input.GetButtonDown("Fire1")) {
    			m_Shoot = true;
    			this.m_StPos = Vector3.zero;
    			this.m_EdPos = Vector3.zero;
    			this.m_ShootPowTime = 0;
                if (Input.touchCount > 0) {
                    Touch touch = Input.GetTouch(0);
                    m_StPos = touch.position;
                }
    			return false;
            }
        } else {
            // Power ping-pongs between 0 and 1 over time, reversing direction at each end.
            this.m_ShootPowTime += Time.deltaTime * m_PlusMinus;
            if (m_ShootPowTime > 1.0f) {
                m_ShootPowTime = 1.0f;
                m_PlusMinus *= -1;
            } else if (m_ShootPowTime < 0.0f) {
                m_ShootPowTime = 0.0f;
                m_PlusMinus *= -1;
            }
            // The second press commits immediately, returning true on the same call, unlike the
            // touch checks.
            if (Input.GetButtonDown("Fire1")) {
                m_Shoot = false;
                m_Put = false;
                this.m_Pause = true;
                this.m_Phase = TouchPhase.Canceled;
                this.m_StPos = Vector3.zero;
                this.m_EdPos = Vector3.zero;
                this.m_PlusMinus = 1.0f;
                this.m_ShootWaitTime = 0;
                BallObj.rigidbody.isKinematic = false;
                if (m_MainCameraTrans == null) {
                    m_MainCameraTrans = GameManager.Instance.MainCamera.transform;
                }
                m_MainCameraFirstPos = m_MainCameraTrans.position;
                return true;
            }
            Vector3 newpos = m_StPos;
            newpos.y = m_ShootPowTime * 10;
            Vector3 spos = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
            Vector3 newposw = GameManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(newpos.x, newpos.y, 10.0f));
            // The arrow grows with the square of power: at power 1 it is 0.8, lifting the ball 0.4
            // and drawing it back 0.8.
            Vector2 arrow = Vector2.up * 0.8f * m_ShootPowTime * m_ShootPowTime;
            if (arrow.y < BallThrowLength/3) {
                newposw.x /= 10;
            } else {
                newposw.x = BallObj.transform.position.x;
            }
            newposw.y = spos.y + arrow.y * 0.5f * m_ShootPowTime * m_ShootPowTime;
            newposw.z = spos.z - arrow.y * m_ShootPowTime;
            // Holds the raw arrow; AfterRelease2 multiplies it by 400 when the throw commits.
            m_ShootLength = arrow;
            BallObj.transform.position = newposw;
            BallObj.transform.localRotation = Quaternion.Euler(Mathf.Pow(m_ShootPowTime,3) * -90, 180, 0);
        }
        return false;
    }

    /// <summary>
    /// 玉を投げた後の処理
    /// </summary>
    /// <returns>シュートしたら、それいかない</returns>
    bool AfterRelease() {
        bool isEndSwipe = false;

        // Time since the release, which drives the ball back along a Bezier from the release point
        // to the spawn point at the same x.
        this.m_ShootTime += Time.deltaTime;

        Vector3 endPos = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
        endPos.x = m_ReleasePosition.x;
        BallObj.transform.position = Curve.Bezier(new Vector3[]{m_ReleasePosition, endPos} , this.m_ShootTime);
        // The tilt from the pull unwinds as m_ShootTime approaches 1.
        BallObj.transform.localRotation = Quaternion.Euler(m_ofsy*3 * Mathf.Pow(1 - m_ShootTime, 1) * -90, 180, 0);

        Vector3 nowPos = Vector3.zero;
        // Counts unless SwipeCheck1 set -10.
        if (m_ShootPowTime > -10.0f) {
            m_ShootPowTime += Time.deltaTime;
        }

        //--- Touch check
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            m_Phase = touch.phase;
            // As in SwipeCheck, a hold longer than 0.5 s ends the second swipe.
            if (m_ShootPowTime > 0.5f) { // ちょっと長めに押していたら準備モード
                m_EdPos = touch.position;
                nowPos = touch.position;
                m_Phase = TouchPhase.Ended;
            } else if (touch.phase == TouchPhase.Began) {//-- クリックしたとき
                m_StPos = touch.position;
                nowPos = touch.position;
                m_ShootPowTime = 0;
            } else if (m_ShootPowTime >= 0f) { // 押し終わり判定の終了
                if (touch.phase == TouchPhase.Ended) {
                    m_EdPos = touch.position;
                    nowPos = touch.position;
                } else {
                    nowPos = touch.position;
                }
            }
        }
        // A second swipe longer than sqrt(240000), about 490 pixels, snaps the timer to the ideal
        // time. A shorter one sets the timer to the timeout, which lands outside the success
        // window.
        if (m_Phase == TouchPhase.Ended) {
            if (!Property.release) {
                Debug.Log("sqrMagnitude : "+(this.m_EdPos - this.m_StPos).sqrMagnitude);
            }
            if ((this.m_EdPos - this.m_StPos).sqrMagnitude > 240000f) {
                isEndSwipe = true;
                this.m_ShootTime = ReleaseToThrowSeconds;
            } else {
                this.m_ShootTime = ReleaseToThrowSeconds * RTTS_MaxOffs;
            }
        }
        // 押し終わりタイミング判定
        if (m_ShootTime >= ReleaseToThrowSeconds * RTTS_MaxOffs) {
            isEndSwipe = true;
        }
        if (isEndSwipe) {
            float ofs = RTTS_LROffs;
            float max = 1f + ofs;
            float min = 1f - ofs;
            Debug.Log(this.m_ShootTime + " < " + ReleaseToThrowSeconds * max + " && " + m_ShootTime + " > " + ReleaseToThrowSeconds * min);
            // Default window is 0.8 < t < 1.2. On success the curve comes from the horizontal
            // swipe: on a 1000-pixel-wide screen, dx 300 gives (300-500)/1000/400 = -0.0005, and
            // any dx under a tenth of the width gives 0.
            if (m_ShootTime < ReleaseToThrowSeconds * max && m_ShootTime > ReleaseToThrowSeconds * min) {
                m_CurveDir.x = (m_EdPos.x - m_StPos.x - Screen.width / 2) / Screen.width / 400;
                if ( Mathf.Abs(m_EdPos.x - m_StPos.x)<Screen.width/10 ) {
                    m_CurveDir.x = 0;
                }
                if (!Property.release) {
                    Debug.Log("Success");
                }
            } else {
                // On a miss the error e = 1.2 - t shapes the throw. For t = 1.5, e = -0.3: every
                // curve component is -0.00075, x length gains -0.3 and y length is multiplied by
                // 0.3.
                this.m_CurveDir = Vector3.one * 1 * (ReleaseToThrowSeconds * max - this.m_ShootTime) / 400;
                m_ShootLength.x += ReleaseToThrowSeconds * max - this.m_ShootTime;
                m_ShootLength.y *= Mathf.Abs(ReleaseToThrowSeconds * max - this.m_ShootTime);
                if (!Property.release) {
                    Debug.Log("Failed : "+this.m_CurveDir);
                }
            }
            // The throw length never drops below 100, so a missed timing still rolls the ball
            // forward.
            if (m_ShootLength.y < 100) { m_ShootLength.y = 100; }
            m_ShootTime = 0;
            m_ShootPowTime = -1;
            if (m_HandTrans != null) { ObjectUtil.SetActive(m_HandTrans.gameObject, false); }
            return true;
        }

        return false;
    }

    bool AfterRelease12() {
        Vector3 nowPos = Vector3.zero;

        this.m_ShootTime += Time.deltaTime;

        // 投げた後の待機状態
        if (this.m_ShootTime <= Time.deltaTime) {
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch(0);
                m_StPos = touch.position;
                nowPos = touch.position;
            } else {
                this.m_ShootTime = 0;
            }
            return false;
        }

        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            m_Phase = touch.phase;
            if (touch.phase == TouchPhase.Ended) { // 押し終わり
                m_EdPos = touch.position;
                nowPos = touch.position;
            } else {
                nowPos = touch.position;
            }
        }

        Vector3 swipeLength = nowPos - m_StPos;
        float tSpeed = this.m_ShootTime;
        float ofsy = 0;
        // An upward move of 150 pixels gives ofsy 1; downward moves clamp to 0.
        ofsy = swipeLength.y / 150;
        if (ofsy < 0) { ofsy = 0; }
        // If the finger moves back down (ofsy smaller than last frame), it counts as the release.
        if (m_LastOfsY > ofsy && Input.touchCount>0) {
            Touch touch = Input.GetTouch(0);
            m_Phase = TouchPhase.Ended;
            this.m_EdPos = touch.position;
            nowPos = touch.position;
        }
        m_LastOfsY = ofsy;
        if (m_Phase == TouchPhase.Ended) {
            ofsy = 1f;
        }
        // The timer advances a second time in the same call; tSpeed keeps the value from the first
        // increment.
        this.m_ShootTime += Time.deltaTime;
        // t = 1 - ofsy³ replays the pull from SwipeCheck1 back toward the spawn point: ofsy 0.5
        // gives t 0.875, and a release (ofsy 1) gives t 0.
        float t = 1 - ofsy * ofsy * ofsy;
        if (t <= 0) { t = 0; }
        Vector3 pos = Vector3.zero;
        Vector3 spawnPos = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
        Vector3 ballLocalPos = BallObj.transform.localPosition;
        pos.x = ballLocalPos.x;
        pos.y = spawnPos.y + Mathf.Pow(m_ofsy, 2) * 40 * Mathf.Pow(t,2);
        pos.z = spawnPos.z - m_ofsy * 8 * t;
        BallObj.transform.localPosition = pos;
        BallObj.transform.localPosition -= new Vector3( 0, BallObj.transform.parent.localPosition.y, BallObj.transform.parent.localPosition.z );

        if (m_HandTrans != null) {
            BallObj.transform.localRotation = Quaternion.Euler(m_ofsy * t * 10 * -90, 180,0);
            Color c = HandMat.color;
            c.a = 1f - (m_ofsy * t) / 0.1f / 1.5f;
            if (c.a < 0.1f) { c.a = 0.1f; }
            HandMat.color = c;
        }

        // Commits on release or once the upward swipe reaches the current m_ShootLength.y.
        if (this.m_Phase == TouchPhase.Ended || (m_ShootLength.y - swipeLength.y) <= 0f) {
            // Flooring tSpeed at 0.7 caps the speed bonus for very quick swipes.
            if (tSpeed<0.7f) {
                tSpeed = 0.7f;
            }
            // New length = 0.6*old + 0.6*swipe/tSpeed. For old y 200, swipe y 300 and tSpeed 0.7:
            // 120 + 180/0.7 ≈ 377.
            m_ShootLength = m_ShootLength / 5 * 3 + swipeLength / 5 * 3 / tSpeed;
            if (m_ShootLength.y < 100) { m_ShootLength.x *= 5; }
            // 画面の解像度により力の補正
            m_ShootLength *= Property.screen.y / Screen.height;
            m_ShootTime = 0;
            this.m_ShootPowTime = -1;
            this.m_LastOfsY = 0;
            Vector3 ballPos = BallObj.transform.position;
            // Snaps the ball back to spawn height before physics takes over.
            ballPos.y = spawnPos.y;
            BallObj.transform.position = ballPos;
            if (m_HandTrans != null) { ObjectUtil.SetActive(m_HandTrans.gameObject,false); }
            return true;
        }
        return false;
    }

    bool AfterRelease1() {
        this.m_ShootTime += Time.deltaTime;
        float t = 1 - this.m_ShootTime*this.m_ShootTime*this.m_ShootTime;
        if (t <= 0) { t = 0; }
        Vector3 pos = Vector3.zero;
        Vector3 spawnPos = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
        Vector3 ballLocalPos = BallObj.transform.localPosition;
        pos.x = ballLocalPos.x;
        pos.y = spawnPos.y + Mathf.Pow(m_ofsy, 2) * 40 * Mathf.Pow(t, 2);
        pos.z = spawnPos.z - m_ofsy * 8 * t;
        BallObj.transform.localPosition = pos;
        BallObj.transform.localPosition -= new Vector3(0, BallObj.transform.parent.localPosition.y, BallObj.transform.parent.localPosition.z);

        if (m_HandTrans != null) {
            BallObj.transform.localRotation = Quaternion.Euler(m_ofsy * t * 10 * -90, 180, 0);
            Color c = HandMat.color;
            c.a = 1f - (m_ofsy * t) / 0.1f / 1.5f;
            if (c.a < 0.1f) { c.a = 0.1f; }
            HandMat.color = c;
        }

        if (pos.y <= spawnPos.y) {
            m_ShootTime = 0;
            if (m_HandTrans != null) { ObjectUtil.SetActive(m_HandTrans.gameObject, false); }
            return true;
        }
        return false;
    }

    bool AfterRelease2() {
        bool isSet = false;
        // The timer bounces back at 0, but past 1.3 the throw commits automatically.
        this.m_ShootTime += Time.deltaTime * m_PlusMinus;
        if (this.m_ShootTime > 1.3f) {
            isSet = true;
        }
        else if (this.m_ShootTime < 0.0f) {
            this.m_ShootTime = 0.0f;
            m_PlusMinus *= -1;
        }
        // t = 1 - time sweeps the ball from the pulled pose set by SwipeCheck2, using its frozen
        // m_ShootPowTime, toward the spawn point, reached at time 1.
        float t = 1 - this.m_ShootTime;
        Vector3 pos = Vector3.zero;
        Vector3 spawnPos = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
        Vector3 ballPos = BallObj.transform.position;
        Vector3 shootLength = m_ShootLength;
        pos.x = ballPos.x;
        pos.y = spawnPos.y + shootLength.y * 0.5f * Mathf.Pow(m_ShootPowTime, 2) * Mathf.Pow(t, 2);
        pos.z = spawnPos.z - shootLength.y * m_ShootPowTime * t;
        BallObj.transform.position = pos;
        BallObj.transform.localRotation = Quaternion.Euler(Mathf.Pow(m_ShootPowTime, 3) * t*t * -90, 180, 0);

        if (Input.GetButtonDown("Fire1")) {
            isSet = true;
        }
        if (isSet) {
            // Scales the raw arrow to throw strength: the 0.8 maximum becomes 320. A y of zero or
            // less becomes 100, and a smaller positive y is scaled up so y reaches 100: y 50
            // doubles the whole vector.
            m_ShootLength *= 400f;
            if (m_ShootLength.y <= 0) { m_ShootLength.y = 100; }
            if (m_ShootLength.y < 100) { m_ShootLength *= 100 / m_ShootLength.y; }
            m_CurveDir = Vector3.zero;
            // Committing between 0.8 and 1.2 throws straight; otherwise the curve is (1 -
            // time)/100, for example -0.003 at time 1.3.
            if (this.m_ShootTime < 1.2f && this.m_ShootTime > 0.8f) {
                m_CurveDir.x = 0;
            } else {
                m_CurveDir.x = (1 - this.m_ShootTime) / 100;
            }
            m_ShootTime = 0;
            if (this.m_HandTrans != null) { ObjectUtil.SetActive(this.m_HandTrans.gameObject, false); }
            return true;
        }
        return false;
    }

    //--- 玉の移動処理
    void BallMove() {
        //--- 玉が止まってるか
        this.m_ballPosCheckTime += Time.deltaTime;
        if (this.m_ballPosCheckTime > 1.0f) {
            this.m_ballPosCheckTime = 0;
            this.m_checkBallPosOld = this.m_checkBallPos;
            this.m_checkBallPos = BallObj.transform.position;
            if ((this.m_checkBallPosOld - this.m_checkBallPos).magnitude < 0.01f) {
                State = STATE_ATTACK;
                BallObj.transform.position = LocatorPosition.GetPosition(LOCPOS.BALL_SPAWN);
                BallObj.rigidbody.isKinematic = true;
                GameManager.Instance.SetIsBallRemove(true);
                return;
            }
        }
        if (Input.GetButtonDown("Fire1")) {
            Util.Log("Bomb!");
        }
        //--- 玉移動の設定
        if (!BallObj.rigidbody.isKinematic) {
            // Also the camera interpolation parameter; it stops increasing at 1 but can pass it by
            // one frame's delta.
            if (this.m_ShootTime < 1.0f) {
                this.m_ShootTime += Time.deltaTime;
            }
            // Converts pixel-scale throw length to world velocity units: 300 becomes 0.03.
            Vector3 shootLength = m_ShootLength * 0.0001f;
            Vector3 accel = Vector3.zero;
            float weight;
            float curvepow;
            if (CrntBallParam != null) {
                curvepow = CrntBallParam.curvePowRate;
                weight = 1.0f;
                // A negative curve rate is replaced by 0.1, so curve never reverses direction.
                if (curvepow < 0) { curvepow = 0.1f; }
                if (weight < 0) { weight = 0.1f; }
            } else {
                curvepow = 1.0f;
                weight = 1.0f;
            }
            // Maps device tilt to sideways and forward nudges, normalises it if longer than 1, and
            // scales it per frame and by 1/100.
            accel.x = -Input.acceleration.y;
            accel.z = Input.acceleration.x;
            if (accel.sqrMagnitude > 1) {
                accel.Normalize();
            }
            accel *= Time.deltaTime;
            accel /= 100.0f;

            // Swipe gestures reported by GUIManager add a fixed ±0.005 push on top of the tilt.
            Vector3 accel_right = Vector3.right * 0.005f;
            if (GUIManager.IsLeftToRightSwipe()) {
                accel -= accel_right;
            }
            if (GUIManager.IsRightToLeftSwipe()) {
                accel += accel_right;
            }

            // Accumulates the curve, weakened by BaseTiltPow/40 and divided by (hits+1), so each
            // obstacle hit reduces steering.
            m_CurveDir += accel/weight * BaseTiltPow / 40 /(m_hitObs+1);
            
            //--- Put中はカーブボールも減少
            if (m_Put) {
                m_CurveDir = Vector3.zero;
                shootLength.x = 0;
            }

            // Forward speed from length: y 300 gives z = 0.03*1.6/0.1/10 = 0.048 before the
            // deltaTime*100 factor. Sideways speed is length x/10 plus the curve times its rate.
            Vector3 movel = (
                new Vector3(
                    shootLength.x / 10 * (m_hitObs+1) + m_CurveDir.x * curvepow,
                    0,
                    (shootLength.y * 1.6f) / 0.1f / 10 / (m_hitObs + 1) +(GameManager.m_IsGutter?0.05f:0) )) * Time.deltaTime * 100;
            // Outside the gutter, a throw too weak to move forward gets a fixed small forward and
            // sideways speed so it still rolls.
            if (!GameManager.m_IsGutter && movel.z < 0.001f) {
                movel.x = 0.01f * (movel.x > 0 ? 1 : -1);
                movel.z = 0.005f;
            }
            // Heavier balls go slower: weight 20 scales the velocity by 0.8.
            if (!m_ballMove) {
                BallObj.rigidbody.velocity = movel * 60 * (1.0f - m_CurrentBallParam.weight / 100);
            }

            // The camera rotation interpolates between the start and end locators, and its height
            // moves linearly from the recorded start, both driven by m_ShootTime.
            Transform camera_strpos = LocatorPosition.GetTransform( LOCPOS.MCAM_START );
            Transform camera_endpos = LocatorPosition.GetTransform( LOCPOS.MCAM_END );
            m_MainCameraTrans.rotation = Quaternion.Euler(
                Curve.Bezier(new Vector3[] { camera_strpos.eulerAngles, camera_endpos.eulerAngles }, this.m_ShootTime)
                );
            Vector3 cp = m_MainCameraTrans.position;
            cp.y = ( camera_endpos.transform.position.y - this.m_MainCameraFirstPos.y ) * this.m_ShootTime + this.m_MainCameraFirstPos.y;
            // The camera sits 1.5 behind the ball plus a term growing with time^5, stops at the
            // end locator's z, and until then closes a third of its x gap to the ball each frame.
            cp.z = BallObj.transform.position.z - 1.5f + Mathf.Pow(this.m_ShootTime,5)*shootLength.y*10;
            if( cp.z >= camera_endpos.transform.position.z) {
                cp.z = camera_endpos.transform.position.z;
            } else {
                cp.x -= (m_MainCameraTrans.position.x - BallObj.transform.position.x)/3;
            }
            m_MainCameraTrans.position = cp;
            // Visual spin only: roll from throw length, and sideways spin from curve rate and
            // curve.
            BallObj.transform.RotateAround(Vector3.right, m_ShootLength.y / 360f);
            BallObj.transform.RotateAround(Vector3.forward, CrntBallParam.curvePowRate * m_CurveDir.x * 90.0f * -1 * 10);
        }
        else {
            // While kinematic, after 3 s of waiting the shoot and pause flags are cleared.
            if (this.m_ShootWaitTime <= 0) {
            } else if (this.m_ShootWaitTime > 3) {//3秒待機
                this.m_Pause = false;
                this.m_Shoot = false;
                m_Put = false;
                this.m_Phase = TouchPhase.Canceled;
                m_ShootTime = 0;
            }
            this.m_ShootWaitTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Replaces any existing effect. Kinds that are out of range, NONE, or that have no prefab
    /// leave the ball without one.
    /// </summary>
    void InvocateEffect(BALL_EFF effNum) {
        if (m_EffOption != null) {
            Destroy(m_EffOption);
            m_EffOption = null;
        }
        if (this.EffPrefabs == null) {
            return;
        }
        if ((int)effNum < 0 || (int)effNum >= (this.EffPrefabs.Length)) {
            return;
        }
        if (effNum == BALL_EFF.NONE || this.EffPrefabs[(int)effNum] == null) {
            return;
        }
        GameObject eff_Object = (GameObject)Instantiate(this.EffPrefabs[(int)effNum].gameObject);
        eff_Object.transform.parent = this.BallObj.transform;
        eff_Object.transform.localPosition = Vector3.zero;
        eff_Object.transform.localRotation = Quaternion.identity;
        eff_Object.transform.localScale = Vector3.one;
        // Tags the instance with its effect kind for other components.
        BallEffOption effop = eff_Object.AddComponent<BallEffOption>();
        effop.EffType = effNum;
        m_EffOption = eff_Object;

        // Only FLAME and THUNDER stay visible, named BallEffName; other kinds are hidden and named
        // BallOptionName.
        m_EffOptionEnable = IsEffType(effNum);
        if (m_EffOptionEnable) {
            eff_Object.name = BallEffName;
        } else {
            eff_Object.name = BallOptionName;
            SetActiveEffOption(false);
        }
    }

    /// <summary>
    /// Shows or hides the current effect object and records the new visibility.
    /// </summary>
    public void SetActiveEffOption(bool state) {
        if (m_EffOption == null) {
            return;
        }
        ObjectUtil.SetActive(m_EffOption, state);
        m_EffOptionEnable = state;
    }

    static public bool IsEffType(BALL_EFF type) {
        if (type == BALL_EFF.FLAME) {
            return true;
        } else if (type == BALL_EFF.THUNDER) {
            return true;
        }
        return false;
    }

    //--- BallControllerの有効設定
    //-- param: bool 有効設定
    public void SetActive(bool isActive, bool isHandActive) {
        ObjectUtil.SetActive(gameObject, isActive);
        this.BallObj.transform.rotation = Quaternion.Euler(0, 180, 0);
        if (m_HandTrans!=null) {
            m_HandTrans.rotation = Quaternion.Euler(0, 180, 0);
            ObjectUtil.SetActive(m_HandTrans.gameObject, isHandActive);
        }
        if (m_EffOption != null) {
            m_EffOptionEnable = IsEffType(m_CurrentBallParam.effKind);
            ObjectUtil.SetActive(m_EffOption, m_EffOptionEnable);
        }
    }

    //--- ボールの番号
    //-- param: 00から始まる番号
    //-- return: bool 読み込み結果
    public bool SetBallNumber(int ballId) {
        // While rolling, the change is deferred: only the first pending request is kept, later
        // ones return false, and BallUpdate applies it after rolling ends.
        if (State == STATE_BALL_MOVE) {
            if (m_NextBallId != -1) {
                return false;
            }
            m_NextBallId = ballId;
            return true;
        }
        m_NextBallId = -1;
        GameObject hand_obj = null;
        GameObject ball_obj = null;
        //また腕はめんどうなので
        if (m_HandTrans == null) {
            if (HandObj!=null) {
                hand_obj = (GameObject)Instantiate(HandObj);
            }
            if (hand_obj!=null) {
                hand_obj.transform.parent = BallObj.transform;
                hand_obj.transform.localPosition = Vector3.zero;
                hand_obj.transform.localScale = Vector3.one;
                hand_obj.transform.rotation = Quaternion.Euler(0,90,0);
                m_HandTrans = hand_obj.transform;
            }
        }
        hand_obj = null;
        //--- ボールのパラメータ設定
        m_CurrentBallParam = ParamManager.GetBallParamId(ballId);
        // Loads the ball model by id padded to three digits: id 7 loads Obj/Ball/ball007.
        ball_obj = (GameObject)Resources.Load("Obj/Ball/ball" + string.Format("{0:D3}", ballId));
        if (ball_obj == null) {
            Util.Log("Failed Resources.Load !");
            return false;
        }
        ball_obj = (GameObject)Instantiate(ball_obj);
        if (ball_obj==null) {
            Util.Log("Failed Resources.Load !");
            return false;
        }
        // Set only after the model is instantiated; it is what lets BallUpdate start running
        // states.
        m_ballNum = ballId;
        ball_obj.transform.parent = BallObj.transform;
        ball_obj.transform.localPosition = Vector3.zero;
        ball_obj.transform.localScale = Vector3.one;
        ball_obj.transform.localRotation = Quaternion.identity;
        // The old model is destroyed only after the new one is parented, so the ball always has a
        // model.
        if (BallChild != null) {
            Destroy(BallChild);
            BallChild = null;
        }
        this.BallChild = ball_obj;

        // Sphere and capsule colliders are enabled exclusively according to the ball parameters,
        // and mass is weight*10.
        if (m_CurrentBallParam != null) {
            SphereCollider col = BallObj.GetComponent<SphereCollider>();
            if (col != null) {
                col.enabled = ! m_CurrentBallParam.isCupsule;
            }
            CapsuleCollider capsule = BallObj.GetComponent<CapsuleCollider>();
            if (capsule != null) {
                capsule.enabled = m_CurrentBallParam.isCupsule;
                capsule.height = m_CurrentBallParam.capsuleHeight;
                capsule.radius = m_CurrentBallParam.capsuleRadius;
            }
            if (BallObj.rigidbody != null) {
                BallObj.rigidbody.mass = m_CurrentBallParam.weight * 10.0f;
            }
            InvocateEffect(m_CurrentBallParam.effKind);
        }
        return true;
    }
}
