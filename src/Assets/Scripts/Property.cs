using UnityEngine;

public static class Property {
	/// <summary>
	/// アプリ公開時は値を調整してください
	/// </summary>
	// 署名情報を示す名前
	public static string BundleIdentifier = "jp.example.enzbowl";


	// セーブデータが破壊すると予想される時、データバージョンの値を変更することで、
	// セーブした日以降のデータをリセットさせるバージョンです。
	// 変えなければ、値を変える必要はありません。
	public static string SAVE_VERSION = "0013";
		
	public static bool release = true;

	// リリース版のみ、通信先URLを設定する
	// isProductionURL = trueの場合プロダクションURLへ接続する
	public static bool isProductionURL = true;

	// trueの場合 enIdentifier を BundleIdentifier に使う
	public static bool enBinary = false;
	/// <summary>
	/// 英語版 Bundle Id名
	/// </summary>
	public static string enIdentifier = "jp.example.enzbowl";

	
	public static bool logging = true;
	public static string logfile = "zbowl.log";
	
	// API URL
	public static string DEVELOPMENT_API_URL = "https://stg.api.example/";
	public static string PRODUCTION_API_URL = "https://api.example/";
	public static int APP_ID = 6;
	public static int RANKING_TYPE_INCREMENT = 0;
	public static int RANKING_TYPE_HIGHSCORE = 1;
	public static int RANKING_ID_NORMAL = 0;
	public static int RANKING_TERM_TOTAL = 0;
	public static int RANKING_TERM_DAILY = 1;
	public static int RANKING_TERM_WEEKLY = 2;
	public static int RANKING_MAX_LIMIT = 100;

	public static string ApiUrl = PRODUCTION_API_URL;

	public static SystemLanguage language = SystemLanguage.English;
	public static SystemLanguage targetLanguage = SystemLanguage.English;

	// 言語を切り替えたい時は0番以外の数値をいれる 0番は英語表記
	public static int LanguageIndex = 1;
	
	// スキップボタンのON OFF
	public static bool skipop = false;

	// コンボのカウント
	public static bool combo = false;

	// FPS 描画
	public static bool fps = true;
	// リセットボタン
	public static bool reset = true;
	// BOWLCAホルダーの設定
	public static bool chargeCoin = true;

	/// <summary>
	/// 以下、オートテスト用
	/// </summary>
	public static bool auto = false;
	public static bool autoReset = false;
	public static bool autoTest = false;
	public static float autoTimeScale = 15.0f;
	public static bool analytics = false;
	public static bool motionLog = true;
	public static int soundResume = 0;
	public static bool drawOnGui = false;
	public static bool debugMax = true;
	public static Vector3 screen = new Vector3(480,800,0); 
	static Property() { init();}
	public static string SaveVersion() { return(SAVE_VERSION + "_");}
	public static void init() {
		if (release) {
			//データ初期化を行わないためには9999に変更
			SAVE_VERSION = "9999";
			language = Application.systemLanguage;
			logging = false;
			skipop = false;  
			combo = false;
			fps = false;
			reset = false;
			chargeCoin = false;
			auto = false;
			autoReset = false;
			autoTest = false;
			analytics = true;
			motionLog = false;

			soundResume = 0;
			
			drawOnGui = false;
			debugMax = false;

			if (isProductionURL == true) {
				ApiUrl = PRODUCTION_API_URL;
			} else {
				ApiUrl = DEVELOPMENT_API_URL;
			}

			if (enBinary == true) {
				BundleIdentifier = enIdentifier;
			}

		}

		#if AppBuild_Android
		#else //(AppBuild_iOS || UNITY_EDITOR)
		SocialManager.ReleaseFlag = release;
		#endif
	}
};
