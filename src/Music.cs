/*
 * Sound playback through static methods that act on a single instance stored in This. That
 * instance drives three sources: avatar, commonSource and music. Start fades music and
 * commonSource in from silence and then starts the looping theme. Random pitch, the low-pass state
 * and the mute flags from GameState shape every play.
 */
using UnityEngine;
using System.Collections.Generic;

public class Music : MonoBehaviour {
	
	public AudioSource avatar;
	public AudioSource commonSource;
	public AudioSource music;
	
	public AudioClip intro;
	public AudioClip mainTheme;
	
	public float fadeInTime;
	float currentFadeIn;
	float pitchMultiplier = 1;
	
	static Music This;
	
	public static float musicPitch {
		get {
			return This.music.pitch;
		}
		set {
			This.music.pitch = value;
		}
	}
	
	public static bool muteMusic {
		set {
			if (value) {
				This.music.Stop();
			} else {
				// Unmuting restarts the theme unless GameState still mutes music.
				PlayAmbient();
			}
		}
	}
	
	public static bool muteSound {
		set {
			// Setting this to false does nothing; it only stops sounds when set to true.
			if (value) {
				This.avatar.Stop();
				This.commonSource.Stop();
			}
		}
	}
	
	void OnEnable() {
		// The first instance enabled stays in This, and later ones are ignored.
		if(This == null) {
			This = this;
		}
	}
	
	public static void PlayAmbient() {
		
		if (GameState.muteMusic) {
			return;
		}
		
		This.music.clip = This.mainTheme;
		This.music.loop = true;
		This.music.Play();
	}
	
	/// <summary>
	/// This lowers pitchMultiplier to 0.9, which affects later plays through Play and PlayCrafting.
	/// It returns the three new filters so the caller can adjust them.
	/// </summary>
	public static List<AudioLowPassFilter> AddLowPassFilter() {
		
		List<AudioLowPassFilter> toReturn = new List<AudioLowPassFilter>();
		
		This.pitchMultiplier = 0.9f;
			
		toReturn.Add(This.music.gameObject.AddComponent<AudioLowPassFilter>());
		toReturn.Add(This.avatar.gameObject.AddComponent<AudioLowPassFilter>());
		toReturn.Add(This.commonSource.gameObject.AddComponent<AudioLowPassFilter>());
		
		return toReturn;
	}

	public static void RemoveLowPassFilter() {
		
		This.pitchMultiplier = 1f;
		
		// GetComponent returns only the first filter, so each call removes one filter per source.
		Destroy(This.music.gameObject.GetComponent<AudioLowPassFilter>());
		Destroy(This.avatar.gameObject.GetComponent<AudioLowPassFilter>());
		Destroy(This.commonSource.gameObject.GetComponent<AudioLowPassFilter>());
	}

	public static void PlayCrafting() {
		
		if (GameState.muteSounds) {
			return;
		}
		
		This.commonSource.pitch = This.pitchMultiplier;
		
		This.commonSource.clip = This.intro;
		This.commonSource.loop = false;
		This.commonSource.Play();
	}
	
	void Start() {
	
		currentFadeIn = fadeInTime;
		commonSource.volume = 0;
		music.volume = 0;
		
		PlayAmbient();
	}
	
	public static void PlayAvatarJump(AudioClip[] clips, float minPitch = 1f, float maxPitch = 1f, bool loop = false, float volume = 1f) {
		
		if (clips == null || clips.Length == 0) {
			return;
		}
		
		// Random.Range with int arguments excludes the upper bound, so any index is valid.
		This.Play( This.avatar, clips[Random.Range(0, clips.Length)], minPitch, maxPitch, loop, volume );
	}
	
	public static void PlayAvatarLanding(AudioClip[] clips, float minPitch = 1f, float maxPitch = 1f, bool loop = false, float volume = 1f) {
		
		if (clips == null || clips.Length == 0) {
			return;
		}
		
		This.Play( This.avatar, clips[Random.Range(0, clips.Length)], minPitch, maxPitch, loop, volume );
	}
	
	public static void PlayCommonSound(AudioClip[] clips, float minPitch = 1f, float maxPitch = 1f, bool loop = false, float volume = 1f) {
		
		if (clips == null || clips.Length == 0) {
			return;
		}
		
		This.Play( This.commonSource, clips[Random.Range(0, clips.Length)], minPitch, maxPitch, loop, volume );
	}
	
	void Play(AudioSource src, AudioClip clip, float minPitch, float maxPitch, bool loop, float volume) {
		
		if (GameState.muteSounds) {
			return;
		}
		
		src.loop = loop;
		src.volume = volume;
		// For example, a range of 0.9 to 1.1 that rolls 1.0 under the filter plays at pitch 0.9.
		src.pitch = Random.Range(minPitch, maxPitch) * pitchMultiplier;
		src.clip = clip;
		src.Play();
	}
	
	void Update () {
	
		currentFadeIn -= Time.deltaTime;
		// For example, with fadeInTime 2, after 0.5 seconds currentFadeIn is 1.5, so the ratio is
		// 0.75 and the volume is 0.25.
		float normalized = Mathf.Lerp(1f, 0f, Mathf.Clamp01( currentFadeIn/fadeInTime));
		
		if (currentFadeIn < 0f) {
			normalized = 1;
			
			// The component disables itself after the fade, so Update stops. The avatar volume is
			// not part of the fade.
			this.enabled = false;
		}
		
		commonSource.volume = normalized;
		music.volume = normalized;
	}
}
