/*
 * Holds game tuning tables set in the inspector and exposes them through static getters on the one
 * instance kept alive across scene loads. Awake registers the first instance and destroys any
 * later copy, so the getters read whichever object awoke first; calling them before that
 * dereferences a null sInstance.
 */
using UnityEngine;

public class ParameterEditor : MonoBehaviour {

	public double hungryReduceInrervalHour;
	public double hungryReducePoint;
	/// <summary>
	/// These array sizes are only defaults; values saved in the inspector replace them.
	/// </summary>
	public int[] kumaLvPoint = new int[25];
	public string[] PrizeRewardDescription = new string[20];
	public string[] PrizeRewardEnDescription = new string[20];
	public int[] danceUnlockPLv = new int[25];
	public int[] uraModeLv = new int[10]; 
	public float[] uraModeDanceSpeed = new float[10];
	
	public int[] playerLvRange = new int[6];
	public int[] playerLvPoint = new int[6];
	
	public int[] hungryPointRange = new int[6];
	public int[] hungryPoint = new int[6];

	public  int 	sweetsSpawningFrequency = 20;
	
	//フィーバーモードと通知する。時間帯。
	public int[] feverTime = new int[25];
	
	
	public static ParameterEditor sInstance = null;
	void Awake () {
		initEditor();
	}
	// Use this for initialization
	void Start () {
	}
	
	public void initEditor()
	{
		// A duplicate removes its whole GameObject, so the registered instance's values stay in
		// use.
		if(sInstance != null){
			Destroy(gameObject);
		}else{
			sInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	/// <summary>
	/// The getters return the live arrays, so a change one caller makes to them is seen by every
	/// other caller.
	/// </summary>
	public static int[] getKumaLvPoint()
	{
		return sInstance.kumaLvPoint;
	}
	public static int[] getDanceUnlockLevel()
	{
		return sInstance.danceUnlockPLv;
	}
	
	public static int[] getPlayerLvRange()
	{
		return sInstance.playerLvRange;
	}
	public static int[] getPlayerLvPoint()
	{
		return sInstance.playerLvPoint;
	}
	public static int[] getHungryPointRange()
	{
		return sInstance.hungryPointRange;
	}
	public static int[] getHungryPoint()
	{
		return sInstance.hungryPoint;
	}
	public static double getHungryReduceInterval()
	{
		return sInstance.hungryReduceInrervalHour;
	}
	public static double gethungryReducePoint()
	{
		return sInstance.hungryReducePoint;
	}
	public static  int getSweetsSpawningFrequency()
	{
		return sInstance.sweetsSpawningFrequency;
	} 
	public static int[] getFeverTimeTable()
	{
		return sInstance.feverTime;
	}
	
	public static int[] getUraModeLevelTable()
	{
		return sInstance.uraModeLv;
	}
	
	public static float[] getUraModeDanceSpeed()
	{
		return sInstance.uraModeDanceSpeed;
	}
}
