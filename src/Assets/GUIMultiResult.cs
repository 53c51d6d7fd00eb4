/*
 * Builds the multiplayer result screen. For each player it clones a ResultPlayerParts prefab row,
 * fills that row's ten-frame sheet from GameManager's per-player arrays, and writes bowling score,
 * zombie points, bonus and total. Scale runs ScoreSet first, because PointSet and PlayerNumCheck
 * look rows up by the names Player0 to Player3 that ScoreSet gives the clones. Rows are kept in
 * m_playerResults and destroyed when Close starts, so every Scale rebuilds them from current data.
 */
using UnityEngine;

public class GUIMultiResult : TweenMover {

	public GameObject FaceUI;

	private int m_player_max;
	/// <summary>
	/// One cloned row per player slot; index j is named Player j, and null means not built.
	/// </summary>
	private GameObject[] m_playerResults;

	// Use this for initialization
	void Start () {

		// Four slots; any rows left over are destroyed so the array starts all null.
		m_player_max = 4;

		//player result clone
		if( m_playerResults == null )
		{
			m_playerResults = new GameObject[m_player_max];
		}
		for( int i = 0;i < m_playerResults.Length;i++ )
		{
			if( m_playerResults[i] != null )
			{
				Destroy(m_playerResults[i]);
			}
			m_playerResults[i] = null;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void Scale()
	{
		FaceUI.SetActive(false);
		gameObject.SetActive(true);

		// Order matters: ScoreSet creates and names the rows that the later calls find.
		ScoreSet();
		PointSet();
		LineSet();
		PlayerNumCheck();

		base.Scale ();

	}
	
	public override void OnFinishScale()
	{
		base.OnFinishScale ();
	}
	
	public override void Close()
	{
		// Rows are destroyed as the close tween starts, so the next Scale instantiates fresh ones.
		DestroyPlayerObjects();
		base.Close ();
	}
	
	public override void OnFinishClose()
	{
		base.OnFinishClose ();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides Player0 to Player3, then shows Player0 up to GUIMulutiSelect.m_select_player_num - 1;
	/// a count of 2 leaves Player0 and Player1 visible.
	/// </summary>
	public void PlayerNumCheck()
	{
		Transform trPlauer = null;

		for( int i = 0;i < m_player_max;i++ )
		{
			trPlauer = transform.FindChild("Player" + i);
			if( trPlauer != null )
			{
				trPlauer.gameObject.SetActive(false);
			}
		}

		for( int i = 0;i < GUIMulutiSelect.m_select_player_num;i++ )
		{
			trPlauer = transform.FindChild("Player" + i);
			if( trPlauer != null )
			{
				trPlauer.gameObject.SetActive(true);
			}

		}
	}

	public void ScoreSet()
	{
		Transform trPlayer = null;
		Transform trFrame1 = null;
		Transform trFrame2 = null;
		Transform trFrame3 = null;
		Transform trSum = null;
		exSpriteFont Frame1 = null;
		exSpriteFont Frame2 = null;
		exSpriteFont Frame3 = null;
		exSpriteFont sum = null;
		
		// If the prefab fails to load, the loop breaks at once and no rows are built or filled.
		GameObject prefab = Resources.Load("UI/ResultPlayerParts") as GameObject;

		for( int j = 0;j < 4;j++ )
		{
			if( prefab == null )
			{
				break;
			}
			if( m_playerResults[j] == null )
			{
				Transform trBowlingScore = null;
				Transform trScoreBonus = null;
				Transform trSumZombie = null;
				Transform trZombiePoint = null;
				exSpriteFont BowlingScore = null;
				exSpriteFont ScoreBonus = null;
				exSpriteFont SumZombie = null;
				exSpriteFont ZombiePoint = null;
				
				GameObject clone = Instantiate(prefab) as GameObject;
				clone.name = "Player" + j;
				clone.transform.parent = transform;
				// Rows stack downward 160 units apart: y is 150, -10, -170 and -330 for j from 0
				// to 3, with z at -10.
				clone.transform.localPosition = new Vector3(0,150 - 160 * j,-10);
				clone.transform.localScale = Vector3.one;

				trBowlingScore = clone.transform.FindChild("ScoreBg/BowlingScoreText");
				trScoreBonus = clone.transform.FindChild("ScoreBg/ScoreBonusText");
				trSumZombie = clone.transform.FindChild("ScoreBg/TotalPointBg/SumZombiePointText");
				trZombiePoint = clone.transform.FindChild("ScoreBg/ZombiePointText");
				if( trBowlingScore != null )
				{
					BowlingScore = trBowlingScore.GetComponent<exSpriteFont>();
					BowlingScore.text = GameStrings.GetString("BowlingScore");
				}
				if( trScoreBonus != null )
				{
					ScoreBonus = trScoreBonus.GetComponent<exSpriteFont>();
					ScoreBonus.text = GameStrings.GetString("ScoreBonus");
				}
				if( trSumZombie != null )
				{
					SumZombie = trSumZombie.GetComponent<exSpriteFont>();
					SumZombie.text = GameStrings.GetString("TotalPoint");
				}
				if( trZombiePoint != null )
				{
					ZombiePoint = trZombiePoint.GetComponent<exSpriteFont>();
					ZombiePoint.text = GameStrings.GetString("ZombiePoint");
				}

				m_playerResults[j] = clone;
				
			}

			trPlayer = m_playerResults[j].transform;
			// Slots at or beyond GameManager.GetMultiNum() are destroyed right after being built,
			// so only that many rows remain; with 3 players, row 3 goes.
			if( j >= GameManager.GetMultiNum() )
			{
				Destroy(m_playerResults[j]);
				m_playerResults[j] = null;
			}
			else
			{
				// frameScore holds two entries per frame plus a third-ball entry at index 20, so
				// it needs at least 21 entries; sumScore holds one running total per frame.
				int[] frameScore = GameManager.GetScoreFramePlayer( j );
				int[] sumScore = GameManager.GetSocrePlayer( j );
				for (int i = 0;i < 10;i++) {

					if( trPlayer != null )
					{
						trFrame1 = trPlayer.FindChild("GameMainScore/Frame" + i + "/First");
						trFrame2 = trPlayer.FindChild("GameMainScore/Frame" + i + "/Second");
						trFrame3 = trPlayer.FindChild("GameMainScore/Frame" + i + "/Third");
						trSum = trPlayer.FindChild("GameMainScore/Frame" + i + "/Sum");

						if( trFrame1 != null )
						{
							Frame1 = trFrame1.GetComponent<exSpriteFont>();
							// Cleared first, so a negative entry leaves the label blank; a first
							// ball of 10 shows W, 0 shows G, and otherwise the count is shown.
							Frame1.text = "";
							if(frameScore[i * 2] > 0)
							{
								Frame1.text = frameScore[i * 2] + "";
							}
							
							if(frameScore[i * 2] == 10)
							{
								Frame1.text = "W";
							}
							else if(frameScore[i * 2] == 0)
							{
								Frame1.text = "G";
							}
						}
						
						if( trFrame2 != null )
						{
							Frame2 = trFrame2.GetComponent<exSpriteFont>();
							Frame2.text = "";
							
							if(frameScore[i * 2 + 1] > 0)
							{
								Frame2.text = frameScore[i * 2 + 1] + "";
							}
							
							// Any pair adding to 10 shows M, for example 7 and 3; otherwise a
							// second ball of 0 shows P.
							if(frameScore[i * 2] + frameScore[i * 2 + 1] == 10)
							{
								Frame2.text = "M";
							}
							else if(frameScore[i * 2 + 1] == 0)
							{
								Frame2.text = "P";
							}	
						}
						
						
						if( trFrame3 != null )
						{
							Frame3 = trFrame3.GetComponent<exSpriteFont>();
							Frame3.text = "";
							
							if(frameScore[18] >= 0 || frameScore[19] >= 0)
							{
								if(frameScore[18] + frameScore[19] == 10 && frameScore[19] != 0)
								{
									Frame2.text = "M";
								}
								
								if(frameScore[18] == 10 && frameScore[19] == 10)
								{
									Frame2.text = "W";
								}
								
								if(frameScore[19] == 0)
								{
									Frame2.text = "P";
								}
							}
							
								
							// The tenth frame's third ball is shown when non-negative. It shows M
							// if the first ball was 10 and balls two and three make 10, W for
							// three 10s or a spare followed by 10, and P for 0. For example, 10,
							// 4, 6 gives M, and 3, 7, 10 gives W.
							if(frameScore[20] >= 0)
							{
								Frame3.text = frameScore[20] +"";
								
								if(frameScore[18] == 10 && frameScore[19] + frameScore[20] == 10)
								{
									Frame3.text = "M";
								}
								if(frameScore[18] == 10 && frameScore[19] == 10 && frameScore[20] == 10 ||
								   frameScore[19] != 0 && 
								   frameScore[18] + frameScore[19] == 10 && frameScore[20] == 10)
								{
									Frame3.text = "W";
								}
								
								if(frameScore[20] == 0)
								{
									Frame3.text = "P";
								}
							}
						}
						
						if( trSum != null )
						{
							sum = trSum.GetComponent<exSpriteFont>();
							// Every running total is written, 0 included.
							sum.text = sumScore[i] + "";
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Fills each player's header and score panel. The bowling score is the frame-10 running total,
	/// index 9 of GetSocrePlayer. The total is (zombie points + bowling score) *
	/// GetScoreBonus(bowling score), cast to int; for example, (120 + 150) * 1.5 = 405.
	/// </summary>
	public void PointSet()
	{
		Transform trPlayer = null;
		Transform trPlayerNumber = null;
		Transform trBowlingScore = null;
		Transform trZombie = null;
		Transform trScoreBonus = null;
		Transform trSumZombie = null;
		exSpriteFont playerNumber = null;
		exSpriteFont bowlingScore = null;
		exSpriteFont zombiePoint = null;
		exSpriteFont scoreBonus = null;
		exSpriteFont sumZombie = null;

		for(int i = 0;i < GameManager.GetMultiNum();i++)
		{
			trPlayer = transform.FindChild( "Player" + i );

			if( trPlayer != null )
			{

				trPlayerNumber = trPlayer.FindChild( "PlayerNumberBg/PlayerNumber" );
				if( trPlayerNumber != null )
				{
					playerNumber = trPlayerNumber.GetComponent<exSpriteFont>();
					// Player numbers are shown starting from 1.
					playerNumber.text = GameStrings.GetString("PLAYER") + " " + (i + 1);
				}

				trBowlingScore = trPlayer.FindChild( "ScoreBg/BowlingScoreText/BowlingScore" );
				if( trBowlingScore != null )
				{
					bowlingScore = trBowlingScore.GetComponent<exSpriteFont>();
					bowlingScore.text = GameManager.GetSocrePlayer(i)[9] + "";
				}

				trZombie = trPlayer.FindChild( "ScoreBg/ZombiePointText/ZombiePoint" );
				if( trZombie != null )
				{
					zombiePoint = trZombie.GetComponent<exSpriteFont>();
					zombiePoint.text = StateGameMain.BreakPointPlayer[i] + "";
				}

				trScoreBonus = trPlayer.FindChild( "ScoreBg/ScoreBonusText/ScoreBonus" );
				if( trScoreBonus != null )
				{
					scoreBonus = trScoreBonus.GetComponent<exSpriteFont>();
					scoreBonus.text = GameStrings.GetString("asta") + " " + GameManager.GetScoreBonus(GameManager.GetSocrePlayer(i)[9]);
				}

				trSumZombie = trPlayer.FindChild( "ScoreBg/TotalPointBg/SumZombiePointText/SumZombiePoint" );
				if( trSumZombie != null )
				{
					sumZombie = trSumZombie.GetComponent<exSpriteFont>();
					sumZombie.text = (int)((StateGameMain.BreakPointPlayer[i] + GameManager.GetSocrePlayer(i)[9]) * GameManager.GetScoreBonus(GameManager.GetSocrePlayer(i)[9])) + "";
				}
			}
		}
	}

	/// <summary>
	/// Destroys every row and nulls its slot so ScoreSet rebuilds it.
	/// </summary>
	public void DestroyPlayerObjects()
	{
		for( int i = 0;i < m_playerResults.Length;i++ )
		{
			if( m_playerResults[i] != null )
			{
				Destroy(m_playerResults[i]);
			}
			m_playerResults[i] = null;
		}
	}

	/// <summary>
	/// Hides Line0 to Line3, then shows Line0 for 2 players, Line0 and Line1 for 3, and all four
	/// for 4; any other count leaves them hidden.
	/// </summary>
	public void LineSet()
	{
		for( int i = 0;i < 4;i++ )
		{
			Transform trLine = null;
			
			trLine = transform.FindChild( "Line" + i );

			if( trLine != null )
			{
				trLine.gameObject.SetActive(false);

				if(GameManager.GetMultiNum() == 2 && i == 0)
				{
					trLine.gameObject.SetActive(true);
				}
				else if(GameManager.GetMultiNum() == 3)
				{
					if(i == 0 || i == 1)
					{
						trLine.gameObject.SetActive(true);
					}
				}
				else if(GameManager.GetMultiNum() == 4)
				{
					trLine.gameObject.SetActive(true);
				}
			}
		}
	}
}
