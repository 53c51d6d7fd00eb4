/*
 * One playback slot for SoundMan. Init clones a source prefab once, reusing the clone while the
 * prefab stays the same. Play starts a clip and issues a fresh nonzero handle, and Update, called
 * each frame, moves the volume fade along and frees the slot when a stop-fade ends or the source
 * stops playing. A handle of 0 marks the slot free, and most calls check it first. Fade2BGM and
 * Stop both fade the volume to zero: afterwards the queued clip fades in, or the slot is freed.
 */
using UnityEngine;

/// <summary>
/// SoundMan の再生バッファー1つ分.
/// 音源プレハブ(AudioSource を持つ)の複製で1音を鳴らし、フェードイン/アウト、BGM の差し替え、
/// 停止と、鳴り終わったら空きに戻す処理を Update で進める. 再生ごとに 0 以外の一意なハンドルを付ける.
/// </summary>
public class SoundObject {
	/// <summary>
	/// Shared by all slots, so a handle is unique across every buffer, not just within one.
	/// </summary>
	static int m_HandleCount = 0;			//	最後に付けたハンドル

	GameObject m_Prefab = null;			//	複製元の音源プレハブ
	GameObject m_Object = null;			//	複製した音源
	AudioSource m_Source = null;			//	鳴らす AudioSource
	SoundMan.SOUND_KIND m_Kind = SoundMan.SOUND_KIND.SE;
	int m_Handle = 0;						//	再生ハンドル(0:空き)
	bool m_Stop = false;					//	フェードアウトして止める途中
	bool m_Pause = false;

	float m_FadeFrom = 0.0f;				//	フェード開始時の音量
	float m_FadeTo = 0.0f;					//	フェード終了時の音量
	float m_FadeTime = 0.0f;				//	フェードの時間(0:フェード無し)
	float m_FadeTimer = 0.0f;

	AudioClip m_NextClip = null;			//	フェードアウト後に鳴らす BGM (Fade2BGM)
	float m_NextFadeTime = 0.0f;
	float m_NextVolume = 0.0f;

	//------------------------------------------------------------------------------------------
	//	音源プレハブから再生用オブジェクトを用意する(同じプレハブなら使い回す)
	//------------------------------------------------------------------------------------------
	public bool Init(GameObject sourcePrefab){
		// A new clone is made only when there is none yet or the prefab differs; Release destroys
		// the old clone first.
		if(m_Object == null || m_Prefab != sourcePrefab){
			Release();
			m_Object = (GameObject)Object.Instantiate(sourcePrefab);
			m_Source = m_Object.audio;
			m_Prefab = sourcePrefab;
		}
		return true;
	}
	//------------------------------------------------------------------------------------------
	//	再生する. fadeTime > 0 なら音量 0 から volume までフェードイン
	//------------------------------------------------------------------------------------------
	public bool Play(SoundMan.SOUND_KIND kind,AudioClip clip,float fadeTime,float volume,bool loop){
		if(m_Source == null || clip == null){ return false; }
		m_Kind = kind;
		m_Stop = false;
		m_Pause = false;
		m_NextClip = null;
		m_Source.clip = clip;
		m_Source.loop = loop;
		// With fadeTime 0.5 and volume 0.8 the volume starts at 0 and Update raises it; with
		// fadeTime 0 it starts at 0.8 and no fade runs.
		StartFade(fadeTime > 0.0f ? 0.0f : volume, volume, fadeTime);
		m_Source.Play();
		// Past int.MaxValue the increment wraps to a negative number, so the counter restarts at 1
		// and 0 stays reserved for a free slot.
		if(++m_HandleCount <= 0){ m_HandleCount = 1; }
		m_Handle = m_HandleCount;
		return true;
	}
	//------------------------------------------------------------------------------------------
	//	鳴っている BGM をフェードアウトし、続けて clip をフェードインする
	//------------------------------------------------------------------------------------------
	public bool Fade2BGM(AudioClip clip,float fadeTime,float volume){
		// Only a slot playing BGM that is not fading out to stop can switch clips.
		if(IsSounKind(SoundMan.SOUND_KIND.BGM) == false || clip == null){ return false; }
		if(fadeTime <= 0.0f){
			m_Source.clip = clip;
			StartFade(volume, volume, 0.0f);
			m_Source.Play();
			return true;
		}
		m_NextClip = clip;
		m_NextFadeTime = fadeTime;
		m_NextVolume = volume;
		// The fade-out starts from the current volume; when it ends, Update swaps in m_NextClip.
		StartFade(m_Source.volume, 0.0f, fadeTime);
		return true;
	}
	//------------------------------------------------------------------------------------------
	//	kind の音を鳴らしていれば止める. fadeTime > 0 ならフェードアウトしてから
	//------------------------------------------------------------------------------------------
	public bool Stop(SoundMan.SOUND_KIND kind,float fadeTime){
		if(IsReady() || m_Kind != kind){ return false; }
		// A paused slot gets no fade steps in Update, so a fade-out could never finish; it is
		// freed at once instead.
		if(fadeTime <= 0.0f || m_Pause){
			Free();
			return true;
		}
		m_Stop = true;
		// Dropping a pending Fade2BGM clip keeps it from starting after the stop fade ends.
		m_NextClip = null;
		StartFade(m_Source.volume, 0.0f, fadeTime);
		return true;
	}

	public void Pause(bool pause){
		if(IsReady() || m_Pause == pause){ return; }
		m_Pause = pause;
		if(pause){ m_Source.Pause(); }
		else{ m_Source.Play(); }
	}
	//------------------------------------------------------------------------------------------
	//	止めて再生用オブジェクトも破棄する
	//------------------------------------------------------------------------------------------
	public void Release(){
		Free();
		if(m_Object != null){ Object.Destroy(m_Object); }
		m_Object = null;
		m_Source = null;
		m_Prefab = null;
	}
	//------------------------------------------------------------------------------------------
	//	毎フレーム: フェードを進め、止め終わった・鳴り終わったら空きに戻す
	//------------------------------------------------------------------------------------------
	public void Update(){
		// While paused, the fade timer is frozen and resumes where it left off.
		if(IsReady() || m_Pause){ return; }
		if(m_FadeTime > 0.0f){
			m_FadeTimer += Time.deltaTime;
			// Fading from 1 to 0 over 2 seconds gives 0.75 after 0.5 seconds. Mathf.Lerp clamps
			// its fraction, so a last frame that overshoots lands exactly on m_FadeTo.
			m_Source.volume = Mathf.Lerp(m_FadeFrom, m_FadeTo, m_FadeTimer / m_FadeTime);
			if(m_FadeTimer >= m_FadeTime){
				m_FadeTime = 0.0f;
				if(m_Stop){
					Free();
					return;
				}
				if(m_NextClip != null){
					m_Source.clip = m_NextClip;
					m_NextClip = null;
					StartFade(0.0f, m_NextVolume, m_NextFadeTime);
					m_Source.Play();
				}
			}
		}
		// This runs after the fade step, so a non-looping clip that ends mid-fade also frees the
		// slot. A clip swapped in just above has already been played, so it counts as playing.
		if(m_Source.isPlaying == false){ Free(); }
	}
	//	空きかどうか
	public bool IsReady(){
		return (m_Handle == 0);
	}

	public int GetHandle(){
		return m_Handle;
	}
	//	kind の音を鳴らしている(止める途中は除く)
	public bool IsSounKind(SoundMan.SOUND_KIND kind){
		return (!IsReady() && !m_Stop && m_Kind == kind);
	}

	public bool IsSoundName(string clipName){
		return (!IsReady() && m_Source != null && m_Source.clip.name == clipName);
	}
	//------------------------------------------------------------------------------------------
	//	clipName を鳴らしているか(止める途中は除く). playTime に鳴り始めてからの時間 (PlaySE は 0.1 秒以内の重複を鳴らさない)
	//------------------------------------------------------------------------------------------
	public bool IsPlayCheck(string clipName,ref float playTime){
		// On false, playTime keeps the caller's value.
		if(IsReady() || m_Stop || m_Source == null || m_Source.clip.name != clipName){ return false; }
		playTime = m_Source.time;
		return true;
	}

	void StartFade(float from,float to,float fadeTime){
		m_FadeFrom = from;
		m_FadeTo = to;
		m_FadeTime = fadeTime;
		m_FadeTimer = 0.0f;
		// The volume is set to the start value at once, so the first frame already plays at it.
		m_Source.volume = from;
	}
	//	音を止めて空きに戻す
	void Free(){
		if(m_Source != null){ m_Source.Stop(); }
		// Free keeps the clone and its AudioSource, so Play can reuse the slot without calling
		// Init again.
		m_Handle = 0;
		m_Stop = false;
		m_Pause = false;
		m_NextClip = null;
		m_FadeTime = 0.0f;
	}
}
