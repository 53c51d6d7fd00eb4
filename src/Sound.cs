/*
 * Plays one clip on the attached AudioSource and destroys its own GameObject when the clip ends,
 * when sound is muted or Property.soundResume is 1, or when Stop is called.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
	public AudioClip Source;	//	サウンドのデータ
	public bool m_Loop;				//	ループするか（SEはループしない）
	float Timer;						//	残り時間
	
	// Use this for initialization
	void Start () {
		if(Source == null){
			Destroy(gameObject);
			return;
		}
		int muteFlag = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		if(muteFlag == 0 && Property.soundResume == 0){
			if(m_Loop)	audio.Play();
			else 				audio.PlayOneShot(Source);
			Timer = Source.length;
			audio.loop = m_Loop;
		}else{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// This is checked again every frame, so muting mid-play stops the sound at once; looping
		// sounds end only here or through Stop.
		int muteFlag = PlayerPrefs.GetInt(Property.SaveVersion() + "SOUND_SE_MUTE", 0);
		if(muteFlag == 1 ||Property.soundResume == 1){
			Destroy(gameObject);
			return;
		}

		Timer -= Time.deltaTime;
		if(Timer <= 0.0f){
			if(!m_Loop) Destroy(gameObject);
		}
	}
	//	明示的に止める
	public void	Stop()
	{
		Destroy(gameObject);
	}
}
