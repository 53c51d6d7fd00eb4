/*
 * Shows a ten-frame bowling score sheet. Start caches each "FrameN" child's position, its First,
 * Second, Third and Sum fonts and its PinDisplay, and blanks the text. Update recolours everything
 * when GameManager.m_StageNum changes, and lays the frames out again when ScoreScaleFlag is set.
 * GameMainScore writes per-ball text from a flat array with two entries per frame, GameMainSum
 * writes the totals, and SetActivePins places the frames and sets pin visibility. Start must run
 * first, because the other methods index the cached arrays and nowpos.
 */
using UnityEngine;

/// <summary>
/// class Score.
/// </summary>
public class Score : MonoBehaviour
{
	/// <summary>
	/// Number of frames; it sizes the arrays and the "Frame0" to "Frame9" lookups.
	/// </summary>
	private const int FRAME_COUNT = 10;

	/// <summary>
	/// When true, the next Update calls SetActivePins for StateGameMain.PlayerNum and then clears
	/// the flag; GameMainSum sets it again.
	/// </summary>
	public bool ScoreScaleFlag = false;

	public Vector4 stagecolor;
	public Vector4 stageFramecolor;
	
	private Transform[] frame;
	private Transform[] pin_display;
	private exSpriteFont[] first;
	private exSpriteFont[] second;       
	private exSpriteFont[] sum;
	private exSpriteFont[] third;
	/// <summary>
	/// Positions captured in Start. Layout offsets are always measured from these, so repeated
	/// calls do not drift.
	/// </summary>
	public Vector3[] nowpos = new Vector3[FRAME_COUNT];
	/// <summary>
	/// Starts at -1 so that the first Update sees a stage change and applies colours.
	/// </summary>
	private int m_lastStageNum = -1;

	void Start()
	{
		ScoreScaleFlag = true;

		frame = new Transform[FRAME_COUNT];
		pin_display = new Transform[FRAME_COUNT];
		first = new exSpriteFont[FRAME_COUNT];
		second = new exSpriteFont[FRAME_COUNT];
		sum = new exSpriteFont[FRAME_COUNT];
		third = new exSpriteFont[FRAME_COUNT];
		
		for (int i = 0; i < FRAME_COUNT; ++i)
		{
			Transform firstobj = null;
			Transform secondobj = null;
			Transform thirdobj = null;
			Transform sumobj = null;
			Transform frameobj = null;
			// A missing FrameN leaves null entries, but Update's colour loop expects all ten
			// frames.
			frameobj = transform.FindChild("Frame" + i);
			if (frameobj != null)
			{
				nowpos[i] = frameobj.localPosition;

				firstobj = frameobj.FindChild("First");
				secondobj = frameobj.FindChild("Second");
				thirdobj = frameobj.FindChild("Third");
				sumobj = frameobj.FindChild("Sum");

				frame[i] = frameobj;
				pin_display[i] = frameobj.FindChild("PinDisplay");

				if (firstobj != null)
				{
					first[i] = firstobj.GetComponent<exSpriteFont>();
					first[i].text = string.Empty;
				}
				if (secondobj != null)
				{
					second[i] = secondobj.GetComponent<exSpriteFont>();       
					second[i].text = string.Empty;
				}
				if (thirdobj != null)
				{
					third[i] = thirdobj.GetComponent<exSpriteFont>();
					third[i].text = string.Empty;
				}
				else
				{
					// A null entry marks a frame with no third-ball font; Update checks for it.
					third[i] = null;
				}
				if (sumobj != null)
				{
					sum[i] = sumobj.GetComponent<exSpriteFont>();
					sum[i].text = string.Empty;
				}
				
			}
		}

		m_lastStageNum = -1;
	}
	void Update()
	{
		// Colours are applied only when the stage changes, so the per-pin lookups do not run every
		// frame.
		if (m_lastStageNum != GameManager.m_StageNum)
		{
			m_lastStageNum = GameManager.m_StageNum;
			// A stage number outside 0 to 4 keeps the previous colours.
			if (GameManager.m_StageNum == 0)
			{
				stagecolor = new Vector4(1.0f, 0.47f, 0.13f, 1f);
				stageFramecolor = new Vector4(0.96f, 0.22f, 0f, 1f);
			}
			else if (GameManager.m_StageNum == 1)
			{
				stagecolor = new Vector4(0.46f, 0.796f, 0.5255f, 1f);
				stageFramecolor = new Vector4(0.235f, 0.47f, 0.31f, 1f);
			}
			else if (GameManager.m_StageNum == 2)
			{
				stagecolor = new Vector4(0.4f, 0.75f, 0.97f, 1f);
				stageFramecolor = new Vector4(0.18f, 0.39f, 0.51f, 1f);
			}
			else if (GameManager.m_StageNum == 3)
			{
				stagecolor = new Vector4(0.66f, 0.34f, 1f, 1f);
				stageFramecolor = new Vector4(0.31f, 0.16f, 0.47f, 1f);
			} 
			else if (GameManager.m_StageNum == 4)
			{
				stagecolor = new Vector4(0.2f, 0.97f, 0.282f, 1f);
				stageFramecolor = new Vector4(0.14f, 0.44f, 0.14f, 1f);
			}

			for (int i = 0; i < FRAME_COUNT; ++i)
			{
				frame[i].GetComponent<exSprite>().color = stageFramecolor;

				pin_display[i].GetComponent<exSprite>().color = stageFramecolor;

				for (int j = 0; j < 10; j++)
				{
					Transform pintrans = pin_display[i].FindChild("Pin" + j);
					if (null != pintrans)
					{
						pintrans.GetComponent<exSprite>().color = stageFramecolor;
					}
				}


				first[i].topColor = stagecolor;
				first[i].botColor = stagecolor;

				second[i].topColor = stagecolor;
				second[i].botColor = stagecolor;

				sum[i].topColor = stagecolor;
				sum[i].botColor = stagecolor;

				if (third[i] != null)
				{
					third[i].topColor = stagecolor;
					third[i].botColor = stagecolor;
				}
			}
		}

		if(ScoreScaleFlag)
		{
			SetActivePins(StateGameMain.PlayerNum);
			ScoreScaleFlag = false;
		}
	}

	/// <summary>
	/// ゲーム終了時のスコア情報を取得
	/// 各フレーム情報を取得し1P,2Pの情報を取得
	/// exSpriteFontに代入するテキストを決定しているところ
	/// </summary>
	public void GameMainScore(int player)
	{
		// Ball i*2 and ball i*2+1 belong to frame i, and index 20 holds a third ball. A negative
		// value leaves the text unchanged.
		int[] Socreboard = GameManager.GetScoreFramePlayer(player);		
		int Framecount = GameManager.GetFrameCount();

		for (int i = 0; i < FRAME_COUNT; ++i)
		{
			// Writes frames up to Framecount + 1; for example, Framecount 3 writes frames 0 to 4.
			if(i > Framecount + 1){ break; }

			if (this.first != null)
			{
				exSpriteFont first = this.first[i];
				// A positive count is written as digits, then 10 and 0 are replaced by letters.
				if (Socreboard[i * 2] > 0)
				{									
					first.text = Socreboard[i * 2] + "";
				}
				
				if (Socreboard[i * 2] == 10)
				{
					first.text = "W";
				}
				else if(Socreboard[i * 2] == 0)
				{
					first.text = "G";
				}
			}

			if (this.second != null)
			{
				exSpriteFont second = this.second[i];

				if (Socreboard[i * 2 + 1] > 0)
				{
					second.text = Socreboard[i * 2 + 1] + "";
				}

				// Tests the sum of both balls, so 3 then 7 shows "M" instead of 7.
				if (Socreboard[i * 2] + Socreboard[i * 2 + 1] == 10)
				{
					second.text = "M";
				}
				else if (Socreboard[i * 2 + 1] == 0)
				{
					second.text = "P";
				}
			}
		}
		if (Socreboard[18] >= 0 || Socreboard[19] >= 0)
		{
			exSpriteFont second = this.second[9];
			// GetFrameCount()*2 is the first-ball index here, which is 18 and 19 when the frame
			// count is 9.
			if (Socreboard[GameManager.GetFrameCount() * 2] + Socreboard[GameManager.GetFrameCount() * 2 + 1] == 10 && Socreboard[GameManager.GetFrameCount() * 2 + 1] != 0)
			{
				second.text = "M";
			}
            // Runs after the sum test; for example, 10 then 10 ends as "W".
            if (Socreboard[GameManager.GetFrameCount() * 2] != 0 && Socreboard[GameManager.GetFrameCount() * 2 + 1] == 10)
            {
                second.text = "W";
            }
			if (Socreboard[19] == 0)
			{
				second.text = "P";
			}
		}
		if (Socreboard[20] >= 0)
		{
			exSpriteFont third = this.third[9];
						
			// Digits are written first, then the mark rules, and a 0 is tested last so it wins;
			// 10, 3, 7 shows "M".
			third.text = Socreboard[20] + "";
			if (Socreboard[18] == 10 && Socreboard[19] + Socreboard[20] == 10)
			{
				third.text = "M";
			}
            if ((Socreboard[18] == 10 && Socreboard[19] == 10 && Socreboard[20] == 10) ||  (Socreboard[19] != 0 && Socreboard[18] + Socreboard[19] == 10 && Socreboard[20] == 10))
            {
                third.text = "W";
            }
			if (Socreboard[20] == 0)
			{
				third.text = "P";
			}
		}
			
		// Lays out the frames and pins again for this player after the text is written.
		SetActivePins(player);
	}
	/// <summary>
	/// ゲーム終了時の各スコア情報を取得
	/// フレームナンバー情報を取得しブレイクした時にスコアをscoreboardから取得し表示する
	/// </summary>
	public void GameMainSum(int player)
	{
		ScoreScaleFlag = true;
		Transform newsprite = null;
		exSpriteFont first = null;
		exSpriteFont second = null;
		int[] ScoreBoard = GameManager.GetSocrePlayer(player);
		for (int i = 0; i < FRAME_COUNT; ++i)
		{
			// Finds the Sum font by path instead of using the cached sum array.
			newsprite = transform.FindChild("Frame" + i + "/Sum");
			if ( this.first != null )
			{
				first = this.first[i];
			}
			if ( this.second != null )
			{
				second = this.second[i];
			}
			if ( first == null || second == null )
			{
				continue;
			}
			if (newsprite != null)
			{
				// Skips a frame while the previous total is negative, so totals stop at the first
				// unscored frame.
				if (i > 0 && ScoreBoard[i - 1] < 0)
				{
					continue;
				}
			
				exSpriteFont Sum = newsprite.GetComponent<exSpriteFont>();
				
				if (ScoreBoard[i] >= 0)
				{
					// && binds tighter than ||, so a total shows when both balls have text, or
					// when the first ball shows "W".
					if (first.text != string.Empty && second.text != string.Empty || first.text == "W")
					{
						Sum.text = ScoreBoard[i] + "";
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns every frame to the start layout: all pins visible, frame 0 at double size with its
	/// pins hidden, the others 45 to the right, and all text blank.
	/// </summary>
	public void ScoreReset()
	{
		for (int i = 0; i < FRAME_COUNT; ++i)
		{
			Transform first = null;
			Transform second = null;
			Transform Third = null;
			Transform sum = null;
			Transform frame = null;
			Transform pin_display = null;
			Transform pintrans = null;
			first = transform.FindChild("Frame" + i + "/First");
			second = transform.FindChild("Frame" + i + "/Second");
			Third = transform.FindChild("Frame" + i + "/Third");
			sum = transform.FindChild("Frame" + i + "/Sum");
			frame = transform.FindChild("Frame" + i );
			pin_display = transform.FindChild("Frame" + i + "/PinDisplay" );

			for (int j = 0; j < 10; j++)
			{
				pintrans = transform.FindChild("Frame" + i + "/PinDisplay/Pin" + j);
				if (null != pintrans)
				{
					pintrans.gameObject.SetActive(true);
				}
			}

			frame.localPosition = new Vector3(nowpos[i].x + 45.0f, nowpos[i].y, nowpos[i].z);
			frame.localScale = new Vector3(1,1,1);
			pin_display.gameObject.SetActive(true);

			if (i == 0)
			{
				frame.localScale = new Vector3(2, 2, 1);
				frame.localPosition = new Vector3(nowpos[i].x, nowpos[i].y - 45.0f, nowpos[i].z);
				pin_display.gameObject.SetActive(false);
			}
			
			if (first != null)
			{
				exSpriteFont textFirst = first.GetComponent<exSpriteFont>();
				textFirst.text = string.Empty;
			}
			if (second != null)
			{
				exSpriteFont textSecond = second.GetComponent<exSpriteFont>();
				textSecond.text = string.Empty;
			}
			if (Third != null)
			{
				exSpriteFont textThird = Third.GetComponent<exSpriteFont>();
				textThird.text = string.Empty;
			}
			if (sum != null)
			{
				exSpriteFont textSum = sum.GetComponent<exSpriteFont>();
				textSum.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Places each frame relative to nowpos. Later frames sit 45 to the right. The current frame is
	/// doubled and 45 lower (also 25 to the right when it is frame 9), with its pins hidden.
	/// Earlier frames sit 45 to the left and show pins as IsPinPlacePlayer reports.
	/// </summary>
	public void SetActivePins(int player)
	{
		for (int i = 0; i < FRAME_COUNT; ++i)
		{
			Transform frame = null;
			Transform pin_display = null;
			Transform pintrans = null;
			frame = transform.FindChild("Frame" + i);
			pin_display = transform.FindChild("Frame" + i + "/PinDisplay");
			frame.localPosition = new Vector3(nowpos[i].x + 45.0f, nowpos[i].y, nowpos[i].z);
			frame.localScale = new Vector3(1,1,1);
			if (i == GameManager.GetFrameCount())
			{
				frame.localScale = new Vector3(2, 2, 1);
				frame.localPosition = new Vector3(nowpos[i].x, nowpos[i].y - 45.0f, nowpos[i].z);

                if (i == 9)
                {
                    frame.localPosition = new Vector3(nowpos[i].x + 25.0f, nowpos[i].y - 45.0f, nowpos[i].z);
                }

				pin_display.gameObject.SetActive(false);
			}

			// For example, with a frame count of 3, frames 0 to 2 go left, frame 3 is enlarged,
			// and frames 4 to 9 stay right.
			if(i < GameManager.GetFrameCount())
            {
				frame.localScale = new Vector3(1,1,1);
				frame.localPosition = new Vector3(nowpos[i].x - 45.0f, nowpos[i].y, nowpos[i].z);
				pin_display.gameObject.SetActive(true);

				for (int j = 0; j < 10; ++j)
				{
					pintrans = transform.FindChild("Frame" + i + "/PinDisplay/Pin" + j);
					if(pintrans != null)
					{
						pintrans.gameObject.SetActive(GameManager.IsPinPlacePlayer(player, i, j));
					}
				}
			}
		}
	}
}
