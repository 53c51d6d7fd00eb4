/*
 * Singleton audio manager that plays BGM and SE through a fixed pool of 64 SoundObject slots.
 * Initialize copies the inspector clip arrays into static 64-entry tables. Load and Release then
 * add or clear entries by clip name at runtime. Each play call takes a ready slot from GetWork,
 * initialises it with the source object for its kind and starts the clip. Update pauses or mutes
 * the AudioListener from Native.getSoundResume and ticks every slot, and m_LastBGMName remembers
 * the requested track so ResumeBGM and PauseAll can start it again.
 */
using UnityEngine;

public class SoundMan : EL_Singleton<SoundMan> {
	// 再生オブジェクトバッファー
	private const int SoundDataHanldeBuffMAX = 64;	//	サウンドの再生数の上限

	/// <summary>
	/// NUM follows the last kind, so its value 3 equals the number of kinds.
	/// </summary>
	public enum SOUND_KIND {
		SE,
		BGM,
		ENV,
		NUM
	}
	//
	public GameObject g_BGMSource;	//	BGMサウンドデータ
	public GameObject g_SESource;		//	SEサウンドデータ
	public GameObject g_EnvSource;	//	ENVサウンドデータ
	/// <summary>
	/// Copied at Initialize; entries beyond index 63 are dropped.
	/// </summary>
	public AudioClip[] g_BGM;		//	BGM音源配列
	public AudioClip[] g_SE;			//	SE音源配列
	public AudioClip[] g_ENV;		//	ENV音源配列

	/// <summary>
	/// Lookup indexes from GetSE and the SE_KIND overload of PlaySE point into these tables.
	/// </summary>
	static AudioClip[] m_BGM = new AudioClip[SoundDataHanldeBuffMAX];		//	BGM音源配列
	static AudioClip[] m_SE = new AudioClip[SoundDataHanldeBuffMAX];		//	SE音源配列
	static AudioClip[] m_ENV = new AudioClip[SoundDataHanldeBuffMAX];		//	ENV音源配列

	static GameObject m_BGMSource = null;	//	BGMサウンドデータ
	static GameObject m_SESource = null;	//	SEサウンドデータ
	/// <summary>
	/// Every slot is created in Initialize, and several loops below call slot members without null
	/// checks, so they rely on Initialize having run.
	/// </summary>
	static SoundObject[] m_Object = new SoundObject[SoundDataHanldeBuffMAX];	//	サウンドのバッファー
	/// <summary>
	/// Consumed by ResumeBGM and by PauseAll(false); cleared only by PauseAll.
	/// </summary>
	static string m_LastBGMName = string.Empty;	//	失敗を起こしたBGMを再生しなおす場合に必要
	
	public float g_VolumeBGM = 1.0f;		//	BGM音量
	public float g_VolumeSE = 1.0f;		// SE音量
	public float g_VolumeENV = 1.0f;		// ENV音量

	/// <summary>
	/// Captured once from g_VolumeBGM in Initialize; later inspector changes are not read.
	/// </summary>
	static float m_VolumeBGM = 1.0f;		//	BGM音量
	
	//------------------------------------------------------------------------------------------
	//	基本処理(初回一度だけ呼ばれる処理)
	//------------------------------------------------------------------------------------------
	protected override void Initialize(){
		//	データの初期化
		for( int i = 0 ; i < m_Object.Length ; ++i ){ m_Object[i] = new SoundObject(); }
		
		//	サウンドソースの設定
		m_BGMSource = g_BGMSource;
		m_SESource = g_SESource;
		//	音量初期化
		m_VolumeBGM = g_VolumeBGM;
		
		//	サウンドデータ配列の確保
		if(g_BGM.Length > 0){
			// A non-empty inspector array replaces the table with a fresh one holding its first 64
			// clips. An empty array keeps the existing table and any clips already loaded into it.
			m_BGM = new AudioClip[SoundDataHanldeBuffMAX];	
			for(int i = 0; i < m_BGM.Length; i++){
				// Example: 10 inspector clips fill indexes 0 to 9 and leave 54 null entries that
				// Load can fill.
				if(i >= g_BGM.Length) break;
				m_BGM[i] = g_BGM[i];
			}
		}
		if(g_SE.Length > 0){
			m_SE = new AudioClip[SoundDataHanldeBuffMAX];	
			for(int i = 0; i < m_SE.Length; i++){
				if(i >= g_SE.Length) break;
				m_SE[i] = g_SE[i];
			}
		}
		if(g_ENV.Length > 0){
			m_ENV = new AudioClip[SoundDataHanldeBuffMAX];	
			for(int i = 0; i < m_ENV.Length; i++){
				if(i >= g_ENV.Length) break;
				m_ENV[i] = g_ENV[i];
			}
		}
	}
	
	void Update(){
		// A result of zero unpauses and restores full volume. Any other value pauses and mutes
		// every sound globally, whatever state each slot is in.
		if(Native.getSoundResume() == 0){
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}else{
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		}
		
		//	リストのデータを全更新
		for( int i = 0 ; i < m_Object.Length ; ++i ){ m_Object[i].Update(); }
	}
	//------------------------------------------------------------------------------------------
	//  削除待ちオブジェクトを返す
	//------------------------------------------------------------------------------------------
	static SoundObject GetWork(){
		// Returns the first slot whose IsReady is true, or null when none is. Callers treat null
		// as failure.
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			if(m_Object[i]==null){ continue; }
			if(m_Object[i].IsReady()==false){ continue; }
			return m_Object[i];
		}
		return null;
	}
	//------------------------------------------------------------------------------------------
	//  BGMをファイル名から検索し、再生リストの中のインデックスを返す
	//	@para str :検索ファイル名
	//------------------------------------------------------------------------------------------
	static int GetBGM(string str){
		// Exact name match, first hit wins; -1 when absent.
		for(int i=0; i<m_BGM.Length; i++){
			if(m_BGM[i]==null){ continue; }
			if(m_BGM[i].name==str){ return i; }
		}
		return -1;
	}
	//------------------------------------------------------------------------------------------
	//  SEをファイル名から検索し、再生リストの中のインデックスを返す
	//	@para str :検索ファイル名 
	//------------------------------------------------------------------------------------------
	static int GetSE(string str){
		for(int i=0; i<m_SE.Length; i++){
			if(m_SE[i]==null){ continue; }
			if(m_SE[i].name==str){ return i; }
		}
		return -1;
	}
	
	/// <summary>
	/// Same lookup as GetBGM and GetSE, over the ENV table.
	/// </summary>
	static int GetENV(string str){
		for(int i=0; i<m_ENV.Length; i++){
			if(m_ENV[i]==null){ continue; }
			if(m_ENV[i].name==str){ return i; }
		}
		return -1;
	}
	//------------------------------------------------------------------------------------------
	//	BGMを再生
	//	@para str      :再生音源
	//	@para fadeTime :フェードの時間
	//	@para volume   :再生ボリューム
	//------------------------------------------------------------------------------------------
	public static bool PlayBGM(string str,float fadeTime,float volume){
		// Returns false when BGM is disabled, the name is already playing, no slot is ready, the
		// Resources prefab under Sound/BGM has no AudioSource clip, or Init or Play fails. The
		// clip comes from that prefab and never from m_BGM.
		AudioClip clip = null;				//	クリップへのコンポーネントが入る変数
		SoundObject work = null;		// サウンドの実態
		
		//	BGMイネーブル取得
		bool bgmEnable = Data.GetBgmEnable();
		
		// Stored before the enable check, so a track requested while BGM is off can be replayed by
		// ResumeBGM.
		m_LastBGMName = str;
		
		//	もしも無音状態だったら鳴らさないで終うりやがれ～
		if(bgmEnable == false)
		{
			return false;
		}
		//	既に鳴っているBGMの場合はリターンする
		if(CheckPlay(str))
		{
			// CheckPlay queries all 64 slots without filtering by kind.
			return false;
		}
		//	サウンドオブジェクトが余分にあるか確認する
		work = GetWork();
		if(work == null){
			return false;
		}
		//	Resourceから読み込ませる
		GameObject prefab = (GameObject)Resources.Load("Sound/BGM/" + str);
		if(prefab != null && prefab.audio != null)
		{
			clip = prefab.audio.clip;
		}
		if(clip == null){
			return false;
		}
		//	データの初期化
		if(work.Init(m_BGMSource)==false){ return false; }
		//	クリップをセットして再生してみる
		if(work.Play(SOUND_KIND.BGM,clip,fadeTime,volume,true)==false){ return false; }
		return true;
	}
	//------------------------------------------------------------------------------------------
	//	BGMのフェードを行う
	//	@para str      :再生音源
	//	@para fadeTime :フェードの時間
	//	@para volume   :再生ボリューム
	//------------------------------------------------------------------------------------------
	public static bool FadeBGM(string str,float fadeTime,float volume){
		// Unlike PlayBGM, the name is stored only when BGM is disabled.
		bool isHit = false;
		int index = -1;
		
		AudioClip clip = null;				//	クリップへのコンポーネントが入る変数
		//	BGMイネーブル取得
		bool bgmEnable = Data.GetBgmEnable();
		
		
		//	もしも無音状態だったら鳴らさないで終うりやがれ～
		if(bgmEnable == false)
		{
			m_LastBGMName = str;
			return false;
		}
		
		//	既に鳴っているBGMの場合はリターンする
		if(CheckPlay(str))
		{
			return false;
		}
		
		//	Resourceから読み込ませる
		GameObject prefab = (GameObject)Resources.Load("Sound/BGM/" + str);
		if(prefab != null && prefab.audio != null)
		{
			clip = prefab.audio.clip;
		}
		if(clip == null){
			return false;
		}
		//	既に再生されているBGMから再生者を探す
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			if(m_Object[i].IsSounKind(SOUND_KIND.BGM)==true){
				isHit = true;
				index = i;
				break;
			}
		}
		//	存在しないならPlayで再生する
		if(isHit==false){ 
			// The result of PlayBGM is ignored here, so this branch returns true even if playback
			// fails.
			PlayBGM(str,fadeTime,volume);
			return true;
		}
		//	フェードさせてみる
		return m_Object[index].Fade2BGM(clip,fadeTime,volume);
	}
	//------------------------------------------------------------------------------------------
	//	音楽を止める
	//	@para str      :再生音源
	//	@para fadeTime :フェードの時間
	//------------------------------------------------------------------------------------------
	public static bool StopBGM(string str,float fadeTime){
		// After the name check passes, the first BGM-kind slot by index is stopped with the given
		// fade.
		bool isHit = false;
		int index = -1;
		//	既に鳴っていないBGMの場合はリターンする
		if(!CheckPlay(str))
		{
			return false;
		}
		
		//	既に再生されているBGMから再生者を探す
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			if(m_Object[i].IsSounKind(SOUND_KIND.BGM)==true){
				isHit = true;
				index = i;
				break;
			}
		}
		//	存在しないなら終わる
		if(isHit==false){ return false; }
		return m_Object[index].Stop(SOUND_KIND.BGM,fadeTime);
	}
	//------------------------------------------------------------------------------------------
	//	BGMを一括で止める
	//	@para fadeTime :フェードの時間
	//------------------------------------------------------------------------------------------
	public static bool StopBGM(float fadeTime){
		// Stops every BGM-kind slot and always returns true.
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			if(m_Object[i].IsSounKind(SOUND_KIND.BGM)==true){
				m_Object[i].Stop(SOUND_KIND.BGM,fadeTime);
			}
		}
		return true;
	}
	
	public static bool ResumeBGM()
	{
		// Replays with no fade at the volume captured in Initialize.
		if (m_LastBGMName == string.Empty)
		{
			return false;
		}
		return PlayBGM(m_LastBGMName, 0.0f, m_VolumeBGM);
	}

	//------------------------------------------------------------------------------------------
	//	SEを再生
	//	@para kind     :再生音源
	//	@para fadeTime :フェードの時間
	//	@para volume   :再生ボリューム
	//	@para loop 	   :ループするかどうか
	//------------------------------------------------------------------------------------------
	public static int PlaySE(SE_KIND kind,float fadeTime,float volume,bool loop){
		// The enum value is used directly as an index into m_SE, and 0 means no handle. The string
		// overload then looks the name up again.
		if(m_SE[(int)kind] == null)
		{
			return 0;
		}
		return PlaySE(m_SE[(int)kind].name,fadeTime,volume,loop);
	}
	
	//------------------------------------------------------------------------------------------
	//	SEを再生
	//	@para str      :再生音源
	//	@para fadeTime :フェードの時間
	//	@para volume   :再生ボリューム
	//	@para loop 	   :ループするかどうか
	//------------------------------------------------------------------------------------------
	public static int PlaySE(string str,float fadeTime,float volume,bool loop){
		// Each failure returns 0; success returns the slot's handle for StopSE(int).
		int		index = -1;
		AudioClip clip = null;	//	CreateInstanceした時に使うワーク
		SoundObject work = null;		//	サウンドの実態
		float		retTime = 0.0f;//	残りタイム
		
		//	SEイネーブル取得
		bool seEnable = Data.GetSEEnable();
		
		//	もしも無音状態だったら鳴らさないで終うりやがれ～
		if(seEnable == false)
		{
			return 0;
		}
		//	サウンドオブジェクトが余分にあるか確認する
		work = GetWork();
		// The slot is taken before the name lookup, so a full pool returns 0 even for an unknown
		// name.
		if(work == null){
			return 0;
		}
		//	ファイル名から再生番号を取得する
		index = GetSE(str);
		if(index == -1){
			return 0;
		}
		
		//	パーティクルサウンド以外は同じサウンドが再生中の場合は再生しない
		if(CheckPlay(str,ref retTime)
		&& loop == false
		&& retTime < 0.1f)
		{
			// A non-looping request is dropped when the same name is playing and the smallest time
			// reported is under 0.1. For example, 0.05 skips it, while 0.3 starts a second,
			// overlapping copy; looping requests always get past this check.
			return 0;
		}
		//	指定したインデックスに、ロードされているサウンドが存在しないならエラー
		clip = m_SE[index];
		if(clip == null){
			return 0;
		}
		//	データの初期化
		if(work.Init(m_SESource)==false){ return 0; }

		//	クリップをセットして再生してみる
		if(work.Play(SOUND_KIND.SE,clip,fadeTime,volume,loop)==false){ return 0; }
		return work.GetHandle();
		
	}
	
	
	//------------------------------------------------------------------------------------------
	//
	//	@para handle:再生ハンドル
	//------------------------------------------------------------------------------------------
	public static bool StopSE(int handle)
	{
		SoundObject	work = null;
		
		// Stops the first slot with a matching handle at once; false when none matches.
		for( int i = 0 ; i < m_Object.Length ; ++i )
		{
			work = m_Object[i];
			if(work == null){
				continue;
			}
			
			if(work.GetHandle() == handle){
				work.Stop(SOUND_KIND.SE,0.0f);
				return true;
			}
		}
		return false;
	}
	
	public static void StopSE(string str)
	{
		SoundObject	work = null;
		
		// Unlike the handle overload, this stops every slot whose name matches, not just the
		// first.
		for( int i = 0 ; i < m_Object.Length ; ++i )
		{
			work = m_Object[i];
			if(work == null){
				continue;
			}
			
			if(work.IsSoundName(str)){
				work.Stop(SOUND_KIND.SE,0.0f);
			}
		}
	}
	
	public static void PauseAll(bool pause){
		// Unpausing replays the remembered BGM with zero fade and clears the name, so the replay
		// happens once per stored request. FadeBGM still returns early if that track is already
		// playing.
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			m_Object[i].Pause(pause);
		}
		if( pause == false ) {
            if(m_LastBGMName != string.Empty){
                FadeBGM(m_LastBGMName,0.0f,m_VolumeBGM);
                m_LastBGMName = string.Empty;
            }
        }

	}

	public static void StopAll(){
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			// Calls Release on all 64 slots, whatever their kind.
			m_Object[i].Release();
		}
	}

	public static void Stop(SOUND_KIND kind,float fadeTime){
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			m_Object[i].Stop(kind,fadeTime);
		}
	}
	//------------------------------------------------------------------------------------------
	//	同じサウンドがどれだけ再生しているか調べる
	//------------------------------------------------------------------------------------------
	public static bool CheckPlay(string str){
		float tiem=0.0f;
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			if(m_Object[i].IsPlayCheck(str,ref tiem)==true){ return true; }
		}
		return false;
	}
	//------------------------------------------------------------------------------------------
	//	時間を取得する
	//------------------------------------------------------------------------------------------
	public static bool CheckPlay(string str,ref float time){
		// mintime starts at 1000, so any reported time below it counts. time is written only on a
		// hit, so the caller's value is untouched when false is returned. Example: slots reporting
		// 2.0 and 0.5 leave time at 0.5.
		float		tiem = 0.0f;
		float		mintime = 1000.0f;
		bool		isHit = false;
		
		for( int i = 0 ; i < m_Object.Length ; ++i ){
			if(m_Object[i].IsPlayCheck(str, ref tiem) && tiem < mintime)
			{
				mintime = tiem;
				time = mintime;
				isHit = true;
			}
		}
		return isHit;
	}
	//------------------------------------------------------------------------------------------
	//	BGMをResourceから呼びだしておく
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	public static bool LoadBGM(string str){
		// Load prepends Sound/, so LoadBGM("x") reads Resources Sound/BGM/x into m_BGM.
		return Load("BGM/"+str,ref m_BGM);
	}
	//------------------------------------------------------------------------------------------
	//	SEをResourceから呼びだしておく
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	public static bool LoadSE(string str){
		return Load("SE/"+str,ref m_SE);
	}
	//------------------------------------------------------------------------------------------
	//	ENVをResourceから呼びだしておく
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	public static bool LoadENV(string str){
		return Load("ENV/"+str,ref m_ENV);
	}
	//------------------------------------------------------------------------------------------
	//	サウンドをResourceから呼びだしておく
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	static bool Load(string str,ref AudioClip[] buff){
		// Duplicates are detected by clip name alone. For example, "SE/click" is compared as
		// "click", and a match returns true without loading again.
		AudioClip work = null;
		bool	stored = false;
		//	同じものが二重にロードされない様にチェックする
		if(buff!=null){
			for(int i=0; i<buff.Length; i++){
				if(buff[i]==null){ continue; }
				if(buff[i].name==System.IO.Path.GetFileName(str)){ return true; }
			}
		}
		//	実機では無限ロードの可能性があるので、
		//	大量に再生するものはPrefabから生成しAudioClipを残すようにする
		//	不要になった場合はResourcesで見えないように放置しておく
		work = (AudioClip)Resources.Load("Sound/"+str,typeof(AudioClip));
		if(work==null){ return false; }
		//	配列のメモリに格納↓
		for(int i=0; i<buff.Length; i++){
			// The clip goes into the first null entry of the table.
			if(buff[i]!=null){ continue; }
			stored = true;
			buff[i] = work;
			break;
		}
		//	存在し空きのないばあい
		if(stored==false){ 
			// With all 64 entries used, the loaded clip is unloaded again and false is returned.
			Resources.UnloadAsset(work);
			work = null;
			return false; 
		}
		work = null;
		return true;
	}
	//------------------------------------------------------------------------------------------
	//	BGMを開放する
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	public static bool ReleaseBGM(string str){
		// Stopping comes before the table entry is cleared; ReleaseENV does no stop.
		StopBGM(str,0.0f);
		return Release("BGM/"+str,ref m_BGM);
	}
	//------------------------------------------------------------------------------------------
	//	SEを開放する
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	public static bool ReleaseSE(string str){
		StopSE(str);
		// Only the table entry is nulled; Resources.UnloadAsset is not called on this path.
		return Release("SE/"+str,ref m_SE);
	}
	//------------------------------------------------------------------------------------------
	//	ENVを開放する
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	public static bool ReleaseENV(string str){
		return Release("ENV/"+str,ref m_ENV);
	}
	//------------------------------------------------------------------------------------------
	//	サウンドを開放する
	//	@param str:ファイル名
	//------------------------------------------------------------------------------------------
	static bool Release(string str,ref AudioClip[] buff){
		// Clears the first entry whose name matches the file part of str; false when none matches.
		if(buff!=null){
			for(int i=0; i<buff.Length; i++){
				if(buff[i]==null){ continue; }
				if(buff[i].name==System.IO.Path.GetFileName(str)){ buff[i]=null; return true; }
			}
		}
		return false;
	}
}
