/*
 * Every key carries the save-version prefix, so data written under another version is not read
 * back. All values pass through four private helpers, and flags are stored as 1 or 0. InitData
 * seeds first-run values once per version. Setters only hand values to PlayerPrefs, and Save must
 * be called to write them to storage.
 */
using UnityEngine;

/// <summary>
/// セーブデータ: PlayerPrefs に Property.SaveVersion() を頭に付けたキーで置く.
/// 値は書き換えた時点で PlayerPrefs に渡し(Sound.cs は SOUND_SE_MUTE を直に読む)、Save() でファイルに書き出す.
/// </summary>
public static class Data {
	/// <summary>
	/// バージョン付きのキー
	/// </summary>
	static string Key(string name) { return (Property.SaveVersion() + name); }
	/// <summary>
	/// A missing key reads as 0, so every count, score and flag starts at 0 or false, and every
	/// option starts ON.
	/// </summary>
	static int GetInt(string name) { return PlayerPrefs.GetInt(Key(name), 0); }
	static void SetInt(string name, int val) { PlayerPrefs.SetInt(Key(name), val); }
	static bool GetFlag(string name) { return (GetInt(name) != 0); }
	static void SetFlag(string name, bool flag) { SetInt(name, flag ? 1 : 0); }

	/// <summary>
	/// 初回起動(このバージョンのデータが無い)ならば初期値を用意する
	/// </summary>
	public static void InitData() {
		// INIT carries the version prefix too, so a new SaveVersion makes this run again over
		// blank data.
		if (GetFlag("INIT")) {
			return;
		}
		// Ball 0 is set to -1, which AddBallCount never changes.
		SetInt("BALL_COUNT_0", -1);		// 最初のボールは無制限
		SetUnlockStage(0);				// ステージ1のゲーム1は解放済み
		SetFlag("INIT", true);			// オプションは OFF フラグ 0(ON)、他の数は 0 から
	}
	/// <summary>
	/// ファイルに書き出す
	/// </summary>
	public static void Save() { PlayerPrefs.Save(); }

	/// <summary>
	/// ボール所持数 -1:無制限 0:無し
	/// </summary>
	public static int GetBallCount(int ballId) { return GetInt("BALL_COUNT_" + ballId); }
	public static void AddBallCount(int ballId, int add) {
		int count = GetBallCount(ballId);
		// An unlimited ball (-1) ignores any add.
		if (count < 0) {
			return;
		}
		// The result is floored at 0: a count of 3 with add -5 stores 0, not -2.
		SetInt("BALL_COUNT_" + ballId, Mathf.Max(0, count + add));
	}

	// オプション: 引数は OFF フラグ(1:OFF 0:ON)
	public static bool GetSEEnable() { return (GetInt("SOUND_SE_MUTE") == 0); }
	/// <summary>
	/// The flag is stored as given, and GetSEEnable is true only for 0, so any nonzero value turns
	/// the effect sounds off. The same holds for the BGM and screen-lock pairs below.
	/// </summary>
	public static void SetSEEnable(int muteFlag) { SetInt("SOUND_SE_MUTE", muteFlag); }
	public static bool GetBgmEnable() { return (GetInt("SOUND_BGM_MUTE") == 0); }
	public static void SetBgmEnable(int muteFlag) { SetInt("SOUND_BGM_MUTE", muteFlag); }
	public static bool GetScreenLockEnable() { return (GetInt("SCREEN_LOCK_OFF") == 0); }
	public static void SetScreenLockEnable(int offFlag) { SetInt("SCREEN_LOCK_OFF", offFlag); }

	// ゲーム(ID = ステージ*100+ゲーム)の解放、ハイスコア、ハイポイント
	public static bool IsUnlockStage(int gameId) { return GetFlag("UNLOCK_" + gameId); }
	/// <summary>
	/// Only true is ever written, so a game cannot be locked again through this class.
	/// </summary>
	public static void SetUnlockStage(int gameId) { SetFlag("UNLOCK_" + gameId, true); }
	public static int GetGameScore(int gameId) { return GetInt("GAME_SCORE_" + gameId); }
	public static void SetGameScore(int gameId, int score) { SetInt("GAME_SCORE_" + gameId, score); }
	public static int GetGamePoint(int gameId) { return GetInt("GAME_POINT_" + gameId); }
	public static void SetGamePoint(int gameId, int point) { SetInt("GAME_POINT_" + gameId, point); }
	// ステージを見たか、全ステージ制覇ダイアログを出したか
	public static bool GetNewStage(int stage) { return GetFlag("NEW_STAGE_" + stage); }
	public static void SetNewStage(int stage) { SetFlag("NEW_STAGE_" + stage, true); }
	public static bool GetCompStage() { return GetFlag("COMP_STAGE"); }
	public static void SetCompStage() { SetFlag("COMP_STAGE", true); }

	// ゾンビ撃破数、図鑑で見たか、ページ制覇ボーナス、全ゾンビ制覇ダイアログ
	public static int GetZombieCount(int zombieIndex) { return GetInt("ZOMBIE_COUNT_" + zombieIndex); }
	public static void SetZombieCount(int zombieIndex, int count) { SetInt("ZOMBIE_COUNT_" + zombieIndex, count); }
	public static bool GetNewZombie(int zombieIndex) { return GetFlag("NEW_ZOMBIE_" + zombieIndex); }
	public static void SetNewZombie(int zombieIndex) { SetFlag("NEW_ZOMBIE_" + zombieIndex, true); }
	public static bool GetZombieCollectionIncentive(int page) { return GetFlag("ZOMBIE_INCENTIVE_" + page); }
	public static void SetZombieCollectionIncentive(int page) { SetFlag("ZOMBIE_INCENTIVE_" + page, true); }
	public static bool GetCompZombie() { return GetFlag("COMP_ZOMBIE"); }
	public static void SetCompZombie() { SetFlag("COMP_ZOMBIE", true); }

	// プレイヤー
	public static int GetMoneyCount() { return GetInt("MONEY"); }
	public static void SetMoneyCount(int money) { SetInt("MONEY", money); }
	public static int GetPlayerLevel() { return GetInt("PLAYER_LEVEL"); }
	public static void SetPlayerLevel(int level) { SetInt("PLAYER_LEVEL", level); }
	public static int GetLastBallId() { return GetInt("LAST_BALL_ID"); }
	public static void SetLastBallId(int ballId) { SetInt("LAST_BALL_ID", ballId); }
	/// <summary>
	/// Unlike the int values, a missing name reads as an empty string.
	/// </summary>
	public static string GetUserName() { return PlayerPrefs.GetString(Key("USER_NAME"), string.Empty); }
	public static void SetUserName(string name) { PlayerPrefs.SetString(Key("USER_NAME"), name); }
	public static int GetRankingPoint() { return GetInt("RANKING_POINT"); }
	public static void SetRankingPoint(int point) { SetInt("RANKING_POINT", point); }
	/// <summary>
	/// This reads, adds and writes back with no bound, so a negative point lowers the total.
	/// </summary>
	public static void AddRankingPoint(int point) { SetRankingPoint(GetRankingPoint() + point); }

	// アイテム所持数、ストアで購入された数(ネイティブ側が書き込む)
	public static int GetItemCount(int itemId) { return GetInt("ITEM_COUNT_" + itemId); }
	public static void SetItemCount(int itemId, int count) { SetInt("ITEM_COUNT_" + itemId, count); }
	public static int GetPurchasedItemCount(int itemId) { return GetInt("PURCHASED_ITEM_COUNT_" + itemId); }
	public static void SetPurchasedItemCount(int itemId, int count) { SetInt("PURCHASED_ITEM_COUNT_" + itemId, count); }

	// チュートリアル(0..6)、レビュー誘導
	public static bool GetTutorialEnd(int tutorialId) { return GetFlag("TUTORIAL_END_" + tutorialId); }
	public static void SetTutorialEnd(int tutorialId) { SetFlag("TUTORIAL_END_" + tutorialId, true); }
	public static bool GetReView() { return GetFlag("REVIEW"); }
	public static void SetReView() { SetFlag("REVIEW", true); }

	// 招待: Temp はネイティブ側が書き、GameManager が本データへ移す
	public static bool GetAlreadyInvitedFlag() { return GetFlag("ALREADY_INVITED"); }
	/// <summary>
	/// Writing false stores 0, which reads back the same as a key that was never set.
	/// </summary>
	public static void SetAlreadyInvitedFlag(bool flag) { SetFlag("ALREADY_INVITED", flag); }
	public static bool GetTempInvitedFlag() { return GetFlag("TEMP_INVITED"); }
	public static void SetTempInvitedFlag(bool flag) { SetFlag("TEMP_INVITED", flag); }
	public static int GetInviteOwnCount() { return GetInt("INVITE_OWN_COUNT"); }
	public static void SetInviteOwnCount(int count) { SetInt("INVITE_OWN_COUNT", count); }
	public static int GetTempInviteOwnCount() { return GetInt("TEMP_INVITE_OWN_COUNT"); }
	public static void SetTempInviteOwnCount(int count) { SetInt("TEMP_INVITE_OWN_COUNT", count); }
}
