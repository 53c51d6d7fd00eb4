/*
 * Runs the result panel shown after a game. While GameManager is in RESULT, Update steps a static
 * RESULTSTATE machine through these phases in order: count-ups of score, score bonus, zombie
 * points and total; a success or failure stamp; new-stage, stage-complete, zombie-complete and
 * ranking dialogs; and finally the buttons. Scale prepares the panel by loading the ResultParts
 * prefab, the textures, the labels and the collected-zombie slots, and OnFinishScale starts the
 * machine at INIT. OnFinishClose resets the counters and destroys the loaded parts. Each count-up
 * keeps its own 0-to-1 progress value and a done flag.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Overrides TweenMover's Scale, OnFinishScale and OnFinishClose to prepare, start and tear down
/// the result sequence around the panel's open and close tweens.
/// </summary>
public class GUIResult : TweenMover
{
	/// <summary>
	/// ButtonInfo sets this and the next two static flags when their button is pressed; nothing in
	/// this class clears them.
	/// </summary>
	public static bool StartFlag;

	public static bool RetryFlag;

	public static bool NextFlag;

	public GUINewStageDialog NewStageDiaLog;

	public GUICompStageDialog CompleteStage;

	public GUICompZombieDialog CompleteZombie;

	public GUIRankingDialog RankingDialog;

	public GameObject pin_display;

	public GameObject m_success_stamp;

	public GameObject m_faild_stamp;

	public GameObject FaceUI;

	public exSpriteFont Score;

	public exSpriteFont ScoreBonus;

	public exSpriteFont ZombiePoint;

	public exSpriteFont Point;

	public Transform GetZombieTrans;

	/// <summary>
	/// Progress of each count-up, from 0 to 1. Each Exec method advances its own value, and Reset
	/// returns all four to 0.
	/// </summary>
	private float score_deltatime;

	private float scorebonus_deltatime;

	private float zombiepoint_deltatime;

	private float point_deltatime;

	/// <summary>
	/// Set once a count-up reaches its end or is skipped with Fire1; ExecScore, ExecZombiePoint and
	/// ExecPoint advance the state only after their flag is set.
	/// </summary>
	private bool m_score_numcounter;

	private bool m_scorebonus_numcounter;

	private bool m_zombiepoint_numcounter;

	private bool m_point_numcounter;

	/// <summary>
	/// m_successFlag and m_faildFlag let ExecStamp start the matching stamp only once; ExecPoint
	/// arms both.
	/// </summary>
	private bool m_successFlag;

	private bool m_faildFlag;

	/// <summary>
	/// Records which stamp was played, so ExecStamp and ExecEnd can wait for that animation to
	/// stop.
	/// </summary>
	private bool m_success_nextstateFlag;

	private bool m_faild_nextstateFlag;

	/// <summary>
	/// Makes ExecRanking open the ranking dialog only once per showing; Scale rearms it.
	/// </summary>
	private bool m_rankingflag;

	private bool m_dialogcheckflag;

	private bool m_newstageflag;

	private bool m_newzombieflag;

	/// <summary>
	/// True when NewStageCheck finds no new-stage dialog to show, which lets ExecNewstageCheck move
	/// on.
	/// </summary>
	private bool m_dialogcheckendflag;

	/// <summary>
	/// Number of zombie indices held either in saved data or in this game; ExecCompZombieCheck
	/// zeroes it before each CompZombieCheck call.
	/// </summary>
	private int m_zombiecompcount;

	private int m_compcount;

	/// <summary>
	/// Set when CompStageCheck or CompZombieCheck decides that no completion dialog is needed.
	/// </summary>
	private bool m_compstagecheck;

	private bool m_compzombiecheck;

	/// <summary>
	/// Set only by the first NewStageCheck branch; ExecEnd then opens the review prompt once if
	/// Data has no record of one.
	/// </summary>
	private bool m_goreviewflag;

	/// <summary>
	/// Static, so the current result phase is shared by every instance and can be read through
	/// GetState; Start and Reset put it back to NONE.
	/// </summary>
	public static RESULTSTATE m_State;

	public static RESULTSTATE m_StateOld;

	public Material m_resultMat;

	private Texture2D m_resultTex;

	public Material m_zombieMat;

	private Texture2D m_zombieTex;

	private const string FACEBOOK_SITE_URL = "https://social.example/studio";

	private const string FACEBOOK_ICON_URL = "http://img.example/resource/zbowl.png";

	/// <summary>
	/// Name given to the instantiated prefab; the "LoadParts/..." paths in LoadPanelParts depend on
	/// it.
	/// </summary>
	private const string m_LoadPartsName = "LoadParts";

	public GameObject Ranking;

	/// <summary>
	/// The float_* fields hold the current animated amount and the int_* fields the last whole
	/// number. A frame whose whole part grows by at least one plays a count tick.
	/// </summary>
	private float float_score;

	private int int_score;

	private float float_scorebonus;

	private int int_scorebonus;

	private float float_zombiepoint;

	private int int_zombiepoint;

	private float float_point;

	private int int_point;

	/// <summary>
	/// Final total computed in ExecPoint; ButtonInfo inserts it into the social post message.
	/// </summary>
	public int totalScore;

	private float stardeltatime;

	/// <summary>
	/// Index in the zombie table where GetZombie resumes scanning for the next slot; Scale resets
	/// it to 0.
	/// </summary>
	private int endnum;

	/// <summary>
	/// Size of the zombie table scanned by GetZombie and CompZombieCheck, covering indices 0 to 39.
	/// </summary>
	private int m_zombieMax = 40;

	/// <summary>
	/// Instance of the UI/ResultParts prefab, which exists from Scale until OnFinishClose.
	/// </summary>
	private GameObject m_LoadParts;

	private void Start()
	{
		// Starts idle; the machine only begins when OnFinishScale sets INIT.
		GUIResult.m_State = RESULTSTATE.NONE;
		this.Score.text = "0";
		this.ScoreBonus.text = "0";
		this.ZombiePoint.text = "0";
		this.Point.text = "0";
	}

	private void Update()
	{
		// While GameManager is in any other state, such as the dialog states set below, no phase
		// runs, so the sequence pauses.
		if (GameManager.GetState() == STATE.RESULT)
		{
			switch (GUIResult.m_State)
			{
			case RESULTSTATE.INIT:
				this.ExecInit();
				break;
			case RESULTSTATE.SCORE:
				this.ExecScore();
				break;
			case RESULTSTATE.SCOREBONUS:
				this.ExecScoreBonus();
				break;
			case RESULTSTATE.ZOMBIEPOINT:
				this.ExecZombiePoint();
				break;
			case RESULTSTATE.POINT:
				this.ExecPoint();
				break;
			case RESULTSTATE.STAMP:
				this.ExecStamp();
				break;
			case RESULTSTATE.NEWSTAGECHECK:
				this.ExecNewstageCheck();
				break;
			case RESULTSTATE.COMPSTAGECHECK:
				this.ExecCompStageCheck();
				break;
			case RESULTSTATE.COMPZOMBIECHECK:
				this.ExecCompZombieCheck();
				break;
			case RESULTSTATE.RANKINGCHEC:
				this.ExecRanking();
				break;
			case RESULTSTATE.END:
				this.ExecEnd();
				break;
			}
		}
	}

	public void ButtonInfo()
	{
		// Escape counts the same as the start button.
		if (GUIManager.IsButtonPressed("GoStartButton") || GUIManager.IsKeyEscape())
		{
			GUIResult.StartFlag = true;
			GameManager.Instance.onClickSound();
		}
		if (GUIManager.IsButtonPressed("RetryButton"))
		{
			GUIResult.RetryFlag = true;
			GameManager.Instance.onClickSound();
		}
		if (GUIManager.IsButtonPressed("NextButton"))
		{
			GUIResult.NextFlag = true;
			GameManager.Instance.onClickSound();
		}
		if (GUIManager.IsButtonPressed("FaceBookButton"))
		{
			if (!Property.release)
			{
				UnityEngine.Debug.LogError(" FaceBookButton ");
			}
			GameManager.Instance.onClickSound();
			// Without a valid session this only asks for login with publish permissions; the post
			// dialog appears on a later press.
			if (!FacebookAndroid.isSessionValid())
			{
				FacebookAndroid.loginWithRequestedPermissions(new string[]
				{
					"publish_stream",
					"photo_upload"
				});
			}
			else
			{
				// The message is filled with the stage's localized view name and totalScore.
				string text = string.Format(GameStrings.GetString("FacebookPostMessage"), ParamManager.GetStageParamId(GameManager.StageGameNum).viewName[Property.LanguageIndex], this.totalScore);
				FacebookAndroid.showPostMessageDialogWithOptions(FACEBOOK_SITE_URL, GameStrings.GetString("GAME_TITLE"), FACEBOOK_ICON_URL, text);
				// The page-view tracking path includes the stage number.
				Native.TrackPageView("/FbPost/" + GameManager.StageGameNum);
			}
		}
		if (GUIManager.IsButtonPressed("RankingButton"))
		{
			GUIManager.Instance.PanelMove(GUIManager.PANEL_KIND.RANKING);
			// Leaving RESULT here also stops the phase machine in Update.
			GameManager.SetNextState(STATE.RANKING);
			GameManager.Instance.onClickSound();
			if (!Property.release)
			{
				UnityEngine.Debug.Log("Ranking");
			}
		}
	}

	public override void Scale()
	{
		// Parts must be loaded first, because TextInfo, GetZombie and the star loop below look up
		// children under m_LoadParts.
		this.LoadPanelParts();
		// Rearms the one-shot dialog checks for this showing.
		this.m_newstageflag = true;
		this.m_newzombieflag = true;
		this.m_rankingflag = true;
		this.m_dialogcheckflag = true;
		this.m_dialogcheckendflag = false;
		this.m_compstagecheck = false;
		this.m_compzombiecheck = false;
		this.m_compcount = 0;
		// Releasing and then loading gives fresh result and zombie-icon textures on each open.
		this.TitleRelease();
		this.TitleLoad();
		base.gameObject.SetActive(true);
		this.CompleteStage.gameObject.SetActive(false);
		this.CompleteZombie.gameObject.SetActive(false);
		this.NewStageDiaLog.gameObject.SetActive(false);
		this.RankingDialog.gameObject.SetActive(false);
		this.FaceUI.SetActive(false);
		// Makes GetZombie scan from index 0.
		this.endnum = 0;
		this.TextInfo();
		this.GetZombie();
		this.m_success_stamp.SetActive(false);
		this.m_faild_stamp.SetActive(false);
		// All three stars start gray; StampStar colours them after a successful stamp.
		for (int i = 0; i < 3; i++)
		{
			Transform star = null;
			star = this.m_LoadParts.transform.FindChild("Result_Star" + i);
			exSprite starSprite = star.GetComponent<exSprite>();
			starSprite.color = Color.gray;
		}
		bool unlocked = Data.IsUnlockStage(GameManager.NextGameNum);
		// The next button is hidden when the stage is neither cleared nor has its next game
		// unlocked, or when stage 4 game 9 is shown. In that case the session's zombie counts are
		// cleared after GetZombie has already filled the slots, so later checks in this showing no
		// longer see them.
		if ((!GameManager.StageClearJudgement() && !unlocked) || (GameManager.m_StageNum == 4 && GameManager.m_GameNum == 9))
		{
			Transform nextButton = null;
			nextButton = this.m_LoadParts.transform.FindChild("NextButton");
			if (nextButton != null)
			{
				nextButton.gameObject.SetActive(false);
			}
			PlayerState.ClearZombieCount();
		}
		// The base tween starts last, after the panel is fully prepared; its completion calls
		// OnFinishScale.
		base.Scale();
	}

	public override void OnFinishScale()
	{
		base.OnFinishScale();
		// Starting point of the state machine that Update drives.
		GUIResult.m_State = RESULTSTATE.INIT;
	}

	public override void OnFinishClose()
	{
		base.OnFinishClose();
		// pin_display ends up visible unless the game has moved to STAGE_SELECT.
		this.pin_display.SetActive(true);
		if (GameManager.GetState() == STATE.STAGE_SELECT)
		{
			this.pin_display.SetActive(false);
		}
		// Reset clears the counters before the parts are destroyed; ReleasePanelParts then drops
		// the child references.
		this.Reset();
		this.ReleasePanelParts();
		base.gameObject.SetActive(false);
	}

	public void TextInfo()
	{
		// The stage id is m_StageNum * 100 + m_GameNum; for example, stage 2 game 3 gives 203.
		StageParam stageParamId = ParamManager.GetStageParamId(GameManager.m_StageNum * 100 + GameManager.m_GameNum);
		Transform borderLineNum = null;
		// Most labels are searched for under the panel itself, while StageText lives in the loaded
		// parts. A missing label is skipped.
		borderLineNum = base.transform.FindChild("BorderLineText/BorderLineNum");
		if (borderLineNum != null)
		{
			exSpriteFont borderLineNumFont = borderLineNum.GetComponent<exSpriteFont>();
			// clearNorma is shown as the border line number.
			borderLineNumFont.text = stageParamId.clearNorma + string.Empty;
		}
		Transform stageText = null;
		stageText = this.m_LoadParts.transform.FindChild("StageText");
		if (stageText != null)
		{
			exSpriteFont stageTextFont = stageText.GetComponent<exSpriteFont>();
			stageTextFont.text = stageParamId.viewName[Property.LanguageIndex];
		}
		Transform borderLineText = null;
		borderLineText = base.transform.FindChild("BorderLineText");
		if (borderLineText != null)
		{
			exSpriteFont borderLineFont = borderLineText.GetComponent<exSpriteFont>();
			borderLineFont.text = GameStrings.GetString("BorderLine");
		}
		Transform scoreText = null;
		scoreText = base.transform.FindChild("ScoreText");
		if (scoreText != null)
		{
			exSpriteFont scoreFont = scoreText.GetComponent<exSpriteFont>();
			scoreFont.text = GameStrings.GetString("BowlingScore");
		}
		Transform zombiePointText = null;
		zombiePointText = base.transform.FindChild("ZombiePointText");
		if (zombiePointText != null)
		{
			exSpriteFont zombiePointFont = zombiePointText.GetComponent<exSpriteFont>();
			zombiePointFont.text = GameStrings.GetString("ZombiePoint");
		}
		Transform scoreBonusText = null;
		scoreBonusText = base.transform.FindChild("ScoreBonusText");
		if (scoreBonusText != null)
		{
			exSpriteFont scoreBonusFont = scoreBonusText.GetComponent<exSpriteFont>();
			scoreBonusFont.text = GameStrings.GetString("ScoreBonus");
		}
		Transform sumZombiePointText = null;
		sumZombiePointText = base.transform.FindChild("SumZombiePointText");
		if (sumZombiePointText != null)
		{
			exSpriteFont sumZombiePointFont = sumZombiePointText.GetComponent<exSpriteFont>();
			sumZombiePointFont.text = GameStrings.GetString("TotalPoint");
		}
		Transform pickedZombiesText = null;
		// This label sits under the GetZombie part rather than the panel.
		pickedZombiesText = this.GetZombieTrans.FindChild("Zombie_Bg/ZombiePointText");
		if (pickedZombiesText != null)
		{
			exSpriteFont pickedZombiesFont = pickedZombiesText.GetComponent<exSpriteFont>();
			pickedZombiesFont.text = GameStrings.GetString("PickedZombies");
		}
		Transform newStageText = null;
		newStageText = base.transform.FindChild("NewStageDiaLog/Text");
		if (newStageText != null)
		{
			exSpriteFont newStageFont = newStageText.GetComponent<exSpriteFont>();
			newStageFont.text = GameStrings.GetString("NewStage");
		}
		Transform rankingText = null;
		rankingText = base.transform.FindChild("RankingDialog/Text");
		if (rankingText != null)
		{
			exSpriteFont rankingFont = rankingText.GetComponent<exSpriteFont>();
			rankingFont.text = GameStrings.GetString("RESULT_RANKING");
		}
		Transform sumPointText = null;
		sumPointText = base.transform.FindChild("RankingDialog/SumPoint");
		if (sumPointText != null)
		{
			exSpriteFont sumPointFont = sumPointText.GetComponent<exSpriteFont>();
			// The sum-point label is formatted with the stored ranking point.
			sumPointFont.text = string.Format(GameStrings.GetString("RESULT_SUMPOINT"), Data.GetRankingPoint());
		}
		Transform transmissionText = null;
		transmissionText = base.transform.FindChild("RankingDialog/TransmissionText");
		if (transmissionText != null)
		{
			exSpriteFont transmissionFont = transmissionText.GetComponent<exSpriteFont>();
			transmissionFont.text = GameStrings.GetString("TRANSMISSION_STATES");
		}
	}

	private void ExecInit()
	{
		// INIT only forwards to SCORE.
		SetNextState(RESULTSTATE.SCORE);
	}

	private void ExecScore()
	{
		// The shown value is element 9 of GetSocre() scaled by progress; for example, a value of
		// 150 at progress 0.4 shows 60.
		this.float_score = (float)GameManager.GetSocre()[9] * this.score_deltatime;
		if (Mathf.Abs((int)this.float_score) - Mathf.Abs(this.int_score) >= 1)
		{
			// Plays a tick when the whole part has risen by at least one since the last frame.
			SoundMan.PlaySE(SE_KIND.COUNT, 0f, 1f, false);
		}
		this.int_score = (int)((float)GameManager.GetSocre()[9] * this.score_deltatime);
		// Reaching the end or pressing Fire1 snaps progress to exactly 1, so this frame shows the
		// full value and the increment below stops.
		if (this.score_deltatime >= 1f || Input.GetButtonDown("Fire1"))
		{
			this.score_deltatime = 1f;
			this.m_score_numcounter = true;
		}
		this.Score.text = (int)((float)GameManager.GetSocre()[9] * this.score_deltatime) + string.Empty;
		if (this.score_deltatime != 1f)
		{
			// Dividing by 0.5 makes the count take about half a second.
			this.score_deltatime += Time.deltaTime / 0.5f;
		}
		if (this.m_score_numcounter)
		{
			SetNextState(RESULTSTATE.SCOREBONUS);
		}
	}

	private void ExecScoreBonus()
	{
		// The bonus part is (multiplier - 1) times the score; with a multiplier of 1.2 and a score
		// of 150 it ends at 30.
		this.float_scorebonus = (GameManager.GetScoreBonus(GameManager.GetSocre()[9]) - 1f) * (float)GameManager.GetSocre()[9] * this.scorebonus_deltatime;
		if (Mathf.Abs((int)this.float_scorebonus) - Mathf.Abs(this.int_scorebonus) >= 1)
		{
			SoundMan.PlaySE(SE_KIND.COUNT, 0f, 1f, false);
		}
		this.int_scorebonus = (int)((GameManager.GetScoreBonus(GameManager.GetSocre()[9]) - 1f) * (float)GameManager.GetSocre()[9] * this.scorebonus_deltatime);
		if (this.scorebonus_deltatime >= 1f || Input.GetButtonDown("Fire1"))
		{
			this.scorebonus_deltatime = 1f;
			this.m_scorebonus_numcounter = true;
		}
		// The label shows the multiplier itself after the "asta" string, not the counted amount.
		this.ScoreBonus.text = GameStrings.GetString("asta") + GameManager.GetScoreBonus(GameManager.GetSocre()[9]) + string.Empty;
		if (this.scorebonus_deltatime != 1f)
		{
			this.scorebonus_deltatime += Time.deltaTime / 1f;
		}
		SetNextState(RESULTSTATE.ZOMBIEPOINT);
	}

	private void ExecZombiePoint()
	{
		// Counts up StateGameMain.BreakPoint over about half a second; the tick is suppressed when
		// BreakPoint is 0.
		this.float_zombiepoint = (float)StateGameMain.BreakPoint * this.zombiepoint_deltatime;
		if (Mathf.Abs((int)this.float_zombiepoint) - Mathf.Abs(this.int_zombiepoint) >= 1 && StateGameMain.BreakPoint != 0)
		{
			SoundMan.PlaySE(SE_KIND.COUNT, 0f, 1f, false);
		}
		this.int_zombiepoint = (int)((float)StateGameMain.BreakPoint * this.zombiepoint_deltatime);
		if (this.zombiepoint_deltatime >= 1f || Input.GetButtonDown("Fire1"))
		{
			this.zombiepoint_deltatime = 1f;
			this.m_zombiepoint_numcounter = true;
		}
		// Shown with a leading "+ ".
		this.ZombiePoint.text = "+ " + (int)((float)StateGameMain.BreakPoint * this.zombiepoint_deltatime);
		if (this.zombiepoint_deltatime != 1f)
		{
			this.zombiepoint_deltatime += Time.deltaTime / 0.5f;
		}
		if (this.m_zombiepoint_numcounter)
		{
			SetNextState(RESULTSTATE.POINT);
		}
	}

	private void ExecPoint()
	{
		// The total is (BreakPoint + score) times the multiplier; for example, 30 + 150 at 1.2
		// gives 216, counted up over about 1.5 seconds.
		this.float_point = ((float)StateGameMain.BreakPoint + (float)GameManager.GetSocre()[9]) * GameManager.GetScoreBonus(GameManager.GetSocre()[9]) * this.point_deltatime;
		if (Mathf.Abs((int)this.float_point) - Mathf.Abs(this.int_point) >= 1)
		{
			SoundMan.PlaySE(SE_KIND.COUNT, 0f, 1f, false);
		}
		// totalScore holds the full value every frame, whatever the progress.
		this.totalScore = (int)(((float)StateGameMain.BreakPoint + (float)GameManager.GetSocre()[9]) * GameManager.GetScoreBonus(GameManager.GetSocre()[9]));
		this.int_point = (int)((float)this.totalScore * this.point_deltatime);
		if (this.point_deltatime >= 1f || Input.GetButtonDown("Fire1"))
		{
			this.point_deltatime = 1f;
			this.m_point_numcounter = true;
		}
		this.Point.text = (int)(((float)StateGameMain.BreakPoint + (float)GameManager.GetSocre()[9]) * GameManager.GetScoreBonus(GameManager.GetSocre()[9]) * this.point_deltatime) + string.Empty;
		if (this.point_deltatime != 1f)
		{
			this.point_deltatime += Time.deltaTime / 1.5f;
		}
		if (this.m_point_numcounter)
		{
			// Arms both one-shot stamp flags and stops any running stamp animation before entering
			// STAMP.
			this.m_successFlag = true;
			this.m_faildFlag = true;
			this.m_success_stamp.animation.Stop();
			this.m_faild_stamp.animation.Stop();
			SetNextState(RESULTSTATE.STAMP);
		}
	}

	private void ExecStamp()
	{
		// Only the branch that matches StageClearJudgement runs, and its flag lets it run once.
		if (GameManager.StageClearJudgement() && this.m_successFlag)
		{
			this.m_success_stamp.SetActive(true);
			this.m_success_stamp.animation.Play("StampSccess");
			this.m_successFlag = false;
			this.m_success_nextstateFlag = true;
			SoundMan.PlaySE(SE_KIND.RESULT_SUCCESS, 0f, 1f, false);
		}
		else if (!GameManager.StageClearJudgement() && this.m_faildFlag)
		{
			this.m_faild_stamp.SetActive(true);
			this.m_faild_stamp.animation.Play("StampFaild");
			this.m_faildFlag = false;
			this.m_faild_nextstateFlag = true;
			SoundMan.PlaySE(SE_KIND.RESULT_FAILED, 0f, 1f, false);
		}
		// Leaves STAMP once the played stamp animation has stopped; stars are lit only after a
		// success.
		if ((this.m_success_nextstateFlag && !this.m_success_stamp.animation.IsPlaying("StampSccess")) || (this.m_faild_nextstateFlag && !this.m_faild_stamp.animation.IsPlaying("StampFaild")))
		{
			if (this.m_success_nextstateFlag)
			{
				this.StartStampStars();
			}
			SoundMan.PlaySE(SE_KIND.RESULT_STAMP, 0f, 1f, false);
			SetNextState(RESULTSTATE.NEWSTAGECHECK);
		}
	}

	private void ExecNewstageCheck()
	{
		// Moves on when no dialog was needed or the new-stage dialog reports it has closed;
		// otherwise it checks again once tweens have stopped.
		if (this.m_dialogcheckendflag || this.NewStageDiaLog.m_closefinishflag)
		{
			SetNextState(RESULTSTATE.COMPSTAGECHECK);
		}
		if (TweenMover.IsMoveEnd() && !this.m_dialogcheckendflag && !this.NewStageDiaLog.m_closefinishflag)
		{
			this.NewStageCheck();
		}
	}

	/// <summary>
	/// Follows the same pattern as ExecNewstageCheck, for the stage-complete dialog.
	/// </summary>
	private void ExecCompStageCheck()
	{
		if (this.m_compstagecheck || this.CompleteStage.m_stage_closefinish)
		{
			SetNextState(RESULTSTATE.COMPZOMBIECHECK);
		}
		if (TweenMover.IsMoveEnd() && !this.m_compstagecheck && !this.CompleteStage.m_stage_closefinish)
		{
			this.CompStageCheck();
		}
	}

	/// <summary>
	/// Follows the same pattern for the zombie-complete dialog; the counter is zeroed before each
	/// call because CompZombieCheck only adds to it.
	/// </summary>
	private void ExecCompZombieCheck()
	{
		if (this.m_compzombiecheck || this.CompleteZombie.m_zombie_closefinish)
		{
			SetNextState(RESULTSTATE.RANKINGCHEC);
		}
		if (TweenMover.IsMoveEnd() && !this.m_compzombiecheck && !this.CompleteZombie.m_zombie_closefinish)
		{
			this.m_zombiecompcount = 0;
			this.CompZombieCheck();
		}
	}

	private void ExecRanking()
	{
		// Opens the ranking dialog at most once; END follows when the dialog reports it has
		// closed.
		if (TweenMover.IsMoveEnd() && this.m_rankingflag)
		{
			this.RankingCheck();
			this.m_rankingflag = false;
		}
		if (this.RankingDialog.m_closefinishdialog)
		{
			SetNextState(RESULTSTATE.END);
		}
	}

	private void ExecEnd()
	{
		// Clears the stamp flags once the played stamp animation has stopped.
		if (((!this.m_success_stamp.animation.IsPlaying("StampSccess") && this.m_success_nextstateFlag) || (!this.m_faild_stamp.animation.IsPlaying("StampFaild") && this.m_faild_nextstateFlag)) && (this.m_success_nextstateFlag || this.m_faild_nextstateFlag))
		{
			this.m_success_nextstateFlag = false;
			this.m_faild_nextstateFlag = false;
		}
		// The review prompt opens once, only if NewStageCheck set m_goreviewflag and Data has no
		// record of an earlier prompt; the prompt is then recorded.
		if (this.m_goreviewflag && !Data.GetReView())
		{
			Native.goReview();
			Data.SetReView();
			if (!Property.release)
			{
				UnityEngine.Debug.Log("goreview");
			}
			this.m_goreviewflag = false;
		}
		// Buttons respond only while no tween is moving.
		if (TweenMover.IsMoveEnd())
		{
			this.ButtonInfo();
		}
	}

	/// <summary>
	/// Returns false and logs nothing when asked for the current state; otherwise it keeps the
	/// previous state in m_StateOld.
	/// </summary>
	public static bool SetNextState(RESULTSTATE state)
	{
		if (state == GUIResult.m_State)
		{
			return false;
		}
		GUIResult.m_StateOld = GUIResult.m_State;
		GUIResult.m_State = state;
		if (!Property.release)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"ResultState : ",
				GUIResult.m_StateOld,
				" => ",
				GUIResult.m_State
			}));
		}
		return true;
	}

	/// <summary>
	/// Returns the machine to NONE and zeroes the four count-ups so the next showing starts from 0.
	/// </summary>
	public void Reset()
	{
		GUIResult.m_State = RESULTSTATE.NONE;
		GUIResult.m_StateOld = RESULTSTATE.NONE;
		this.m_score_numcounter = false;
		this.m_scorebonus_numcounter = false;
		this.m_zombiepoint_numcounter = false;
		this.m_point_numcounter = false;
		this.score_deltatime = 0f;
		this.scorebonus_deltatime = 0f;
		this.zombiepoint_deltatime = 0f;
		this.point_deltatime = 0f;
		this.Score.text = "0";
		this.ScoreBonus.text = "0";
		this.ZombiePoint.text = "0";
		this.Point.text = "0";
		// Also clears the first four entries of GameManager's strike_continuation_count.
		for (int i = 0; i < 4; i++)
		{
			GameManager.Instance.strike_continuation_count[i] = 0;
		}
	}

	public static RESULTSTATE GetState()
	{
		return GUIResult.m_State;
	}

	/// <summary>
	/// Waits "second" seconds, then colours star index second * 10 red when that index is below the
	/// star count from CheckStageNorma, and gray otherwise.
	/// </summary>
	private IEnumerator StampStar(float second)
	{
		exSprite sprite = null;
		Transform Star = null;
		Color aGray = new Color(0.5019608f, 0.5019608f, 0.5019608f, 255f);
		Color aRed = Color.red;
		int nowScore = GameManager.GetSocre()[9];
		// nowPoint truncates score times multiplier before adding BreakPoint; for example, 30 +
		// (int)(150 * 1.2) = 210.
		int nowPoint = StateGameMain.BreakPoint + (int)((float)GameManager.GetSocre()[9] * GameManager.GetScoreBonus(GameManager.GetSocre()[9]));
		// For example, a starCount of 2 makes stars 0 and 1 red and star 2 gray.
		int starCount = ParamManager.CheckStageNorma(GameManager.m_StageNum * 100 + GameManager.m_GameNum, nowScore, nowPoint);
		yield return new WaitForSeconds(second);
		Star = this.m_LoadParts.transform.FindChild("Result_Star" + second * 10f);
		if (Star != null)
		{
			sprite = Star.GetComponent<exSprite>();
			if (sprite != null)
			{
				sprite.color = aGray;
				if (second * 10f < (float)starCount)
				{
					sprite.color = aRed;
				}
				else
				{
					sprite.color = aGray;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Delays of 0, 0.1 and 0.2 seconds light stars 0, 1 and 2 in sequence.
	/// </summary>
	private void StartStampStars()
	{
		for (int i = 0; i < 3; i++)
		{
			base.StartCoroutine(this.StampStar((float)i * 0.1f));
		}
	}

	/// <summary>
	/// Fills the ten slots GetZombieBg0 to GetZombieBg9 with the next zombie indices whose
	/// PlayerState count is positive, scanning forward from endnum. For example, with counts only
	/// at 3 and 7, slot 0 shows sprite 3, slot 1 shows sprite 7 and the rest stay hidden.
	/// </summary>
	public void GetZombie()
	{
		for (int i = 0; i < 10; i++)
		{
			Transform zombieBg = this.GetZombieTrans.FindChild("GetZombieBg" + i);
			Transform zombieTex = null;
			zombieTex = zombieBg.FindChild("GetZombieTex0");
			Transform newMark = null;
			newMark = zombieBg.FindChild("NewGetZombie0");
			// Each slot starts hidden, with no new mark.
			newMark.gameObject.SetActive(false);
			exSprite zombieSprite = zombieTex.GetComponent<exSprite>();
			zombieSprite.enabled = false;
			for (int j = this.endnum; j < this.m_zombieMax; j++)
			{
				int zombieCount = PlayerState.GetZombieCount(j);
				if (zombieCount > 0)
				{
					if (zombieTex != null)
					{
						zombieSprite.enabled = true;
						zombieSprite.SetSprite(zombieSprite.atlas, j, false);
						// An index absent from saved Data is marked new and reported to tracking,
						// along with its page if that page is now complete.
						if (Data.GetZombieCount(j) == 0)
						{
							newMark.gameObject.SetActive(true);
							Native.TrackGetZombieID(j + 1);
							// The page is the index divided by ZombieParameter.pageMaxId.
							int page = j / ZombieParameter.pageMaxId;
							if (ParamManager.GetZombieParameter().IsCompletePage(page, j))
							{
								Native.TrackCompletePage(page);
							}
						}
					}
					// The next slot resumes after this index, and break moves on to that slot.
					this.endnum = j + 1;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Checks indices 2, 11, 20 and 29 in that order. The first one collected this game but not yet
	/// saved opens the new-stage dialog with 2, 3, 4 or 5 filled into its text; non-release builds
	/// always take the first branch.
	/// </summary>
	public void NewStageCheck()
	{
		if ((Data.GetZombieCount(2) == 0 && PlayerState.GetZombieCount(2) > 0) || !Property.release)
		{
			this.NewStageDiaLog.Scale();
			GameManager.SetNextState(STATE.NEWSTAGEDIALOG);
			Transform dialogText = null;
			dialogText = base.transform.FindChild("NewStageDiaLog/Text");
			if (dialogText != null)
			{
				exSpriteFont dialogFont = dialogText.GetComponent<exSpriteFont>();
				dialogFont.text = string.Format(GameStrings.GetString("NewStage"), 2);
			}
			// Only this branch arms the review prompt shown in ExecEnd.
			this.m_goreviewflag = true;
		}
		else if (Data.GetZombieCount(11) == 0 && PlayerState.GetZombieCount(11) > 0)
		{
			this.NewStageDiaLog.Scale();
			GameManager.SetNextState(STATE.NEWSTAGEDIALOG);
			Transform dialogText = null;
			dialogText = base.transform.FindChild("NewStageDiaLog/Text");
			if (dialogText != null)
			{
				exSpriteFont dialogFont = dialogText.GetComponent<exSpriteFont>();
				dialogFont.text = string.Format(GameStrings.GetString("NewStage"), 3);
			}
		}
		else if (Data.GetZombieCount(20) == 0 && PlayerState.GetZombieCount(20) > 0)
		{
			this.NewStageDiaLog.Scale();
			GameManager.SetNextState(STATE.NEWSTAGEDIALOG);
			Transform dialogText = null;
			dialogText = base.transform.FindChild("NewStageDiaLog/Text");
			if (dialogText != null)
			{
				exSpriteFont dialogFont = dialogText.GetComponent<exSpriteFont>();
				dialogFont.text = string.Format(GameStrings.GetString("NewStage"), 4);
			}
		}
		else if (Data.GetZombieCount(29) == 0 && PlayerState.GetZombieCount(29) > 0)
		{
			this.NewStageDiaLog.Scale();
			GameManager.SetNextState(STATE.NEWSTAGEDIALOG);
			Transform dialogText = null;
			dialogText = base.transform.FindChild("NewStageDiaLog/Text");
			if (dialogText != null)
			{
				exSpriteFont dialogFont = dialogText.GetComponent<exSpriteFont>();
				dialogFont.text = string.Format(GameStrings.GetString("NewStage"), 5);
			}
		}
		else
		{
			// No dialog is needed, so ExecNewstageCheck can move on.
			this.m_dialogcheckendflag = true;
		}
	}

	public void CompStageCheck()
	{
		// Shows the stage-complete dialog only for stage 4 game 9 when it is cleared, not yet
		// recorded, in RESULT, and not already shown this time; Data.SetCompStage records it so it
		// appears only once.
		if (GameManager.m_StageNum == 4 && GameManager.m_GameNum == 9 && GameManager.StageClearJudgement() && !Data.GetCompStage() && GameManager.GetState() == STATE.RESULT && this.m_newstageflag)
		{
			this.CompleteStage.Scale();
			GameManager.SetNextState(STATE.STAGECOMPLETE);
			Data.SetCompStage();
			this.m_newstageflag = false;
			this.m_compcount++;
		}
		else
		{
			this.m_compstagecheck = true;
		}
	}

	public void CompZombieCheck()
	{
		// An index counts once if either saved data or this game holds it.
		for (int i = 0; i < this.m_zombieMax; i++)
		{
			if (Data.GetZombieCount(i) > 0)
			{
				this.m_zombiecompcount++;
			}
			else if (PlayerState.GetZombieCount(i) > 0)
			{
				this.m_zombiecompcount++;
			}
		}
		// When all 40 indices are held and completion is not yet recorded, the zombie-complete
		// dialog opens once.
		if (this.m_zombiecompcount == this.m_zombieMax && !Data.GetCompZombie() && GameManager.GetState() == STATE.RESULT && this.m_newzombieflag)
		{
			this.CompleteZombie.Scale();
			GameManager.SetNextState(STATE.ZOMBIECOMPLETE);
			Data.SetCompZombie();
			this.m_newzombieflag = false;
			this.m_compcount++;
		}
		else
		{
			this.m_compzombiecheck = true;
		}
	}

	/// <summary>
	/// Switching GameManager to RANKINGDIALOG pauses the phases in Update until it returns to
	/// RESULT.
	/// </summary>
	public void RankingCheck()
	{
		this.RankingDialog.Scale();
		GameManager.SetNextState(STATE.RANKINGDIALOG);
	}

	/// <summary>
	/// Loads each texture only when it is not already held, and binds it to its material.
	/// </summary>
	private void TitleLoad()
	{
		if (this.m_resultTex == null)
		{
			this.m_resultTex = (Texture2D)Resources.Load("UI/Result", typeof(Texture2D));
			if (this.m_resultTex != null)
			{
				this.m_resultMat.mainTexture = this.m_resultTex;
			}
		}
		if (this.m_zombieTex == null)
		{
			this.m_zombieTex = (Texture2D)Resources.Load("UI/ZombieIcon", typeof(Texture2D));
			if (this.m_zombieTex != null)
			{
				this.m_zombieMat.mainTexture = this.m_zombieTex;
			}
		}
	}

	/// <summary>
	/// Unloads any held textures and clears both materials' textures even if nothing was loaded.
	/// </summary>
	private void TitleRelease()
	{
		if (this.m_resultTex != null)
		{
			Resources.UnloadAsset(this.m_resultTex);
			this.m_resultTex = null;
		}
		this.m_resultMat.mainTexture = null;
		if (this.m_zombieTex != null)
		{
			Resources.UnloadAsset(this.m_zombieTex);
			this.m_zombieTex = null;
		}
		this.m_zombieMat.mainTexture = null;
	}

	/// <summary>
	/// Does nothing if the parts already exist.
	/// </summary>
	private void LoadPanelParts()
	{
		if (this.m_LoadParts != null)
		{
			return;
		}
		GameObject prefab = Resources.Load("UI/ResultParts") as GameObject;
		GameObject parts = UnityEngine.Object.Instantiate(prefab) as GameObject;
		parts.transform.name = m_LoadPartsName;
		// Parented under the panel with zero local position and unit scale so it lines up with the
		// panel.
		parts.transform.parent = base.transform;
		parts.transform.localPosition = Vector3.zero;
		parts.transform.localScale = Vector3.one;
		this.m_LoadParts = parts;
		Transform child = null;
		// GetZombieTrans and Ranking are taken from the new instance, replacing any values set in
		// the inspector.
		child = base.transform.FindChild("LoadParts/GetZombie");
		this.GetZombieTrans = child;
		child = base.transform.FindChild("LoadParts/RankingButton");
		this.Ranking = child.gameObject;
	}

	private void ReleasePanelParts()
	{
		if (this.m_LoadParts == null)
		{
			return;
		}
		// Clears the references to the children before the instance is destroyed.
		this.GetZombieTrans = null;
		this.Ranking = null;
		UnityEngine.Object.Destroy(this.m_LoadParts);
		this.m_LoadParts = null;
	}
}
