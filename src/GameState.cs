/*
 * Keeps one persistent game-state object alive across scene loads and exposes static accessors
 * whose values live in a GameInfo key-value store. OnEnable keeps the first instance as This and
 * destroys later copies. Start then resets the ad countdowns and runs FirstLaunch, which loads
 * saved data, picks a language, seeds first-run values and schedules ad, billing and
 * immersive-mode setup through coroutines. During play, Slowmo and Update drive the time scale and
 * music low-pass filters. OnGameEnded counts down ad intervals, stores a new highscore and saves.
 * Static members that use This fail until an instance has been enabled.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class GameState : MonoBehaviour
{	
	public static bool				inMenu = true;
	/// <summary>
	/// The surviving instance, assigned in OnEnable and dereferenced by every static member and
	/// coroutine here.
	/// </summary>
	public static GameState			This;
	public static int				forceLevel = -1;
			
	public int 			jellyCost = 100;
	public int 			headStartCost = 100;
	public int 			initialSupply = 100;
	public int 			videoReward = 50;
	/// <summary>
	/// Game ends between interstitials; with 4, OnGameEnded counts 3, 2, 1, 0 and shows one on
	/// every fourth end.
	/// </summary>
	public int 			endsToShowAd = 4;
	public int 			endsToShowVideoAd = 4;
	public int			maxHeadStarts = 3;
	
	/// <summary>
	/// Live countdowns decremented in OnGameEnded and refilled from the two settings above when
	/// they reach zero.
	/// </summary>
	[HideInInspector] public int				currentEndToShowAd = 4;
	[HideInInspector] public int				currentEndToShowVideoAd = 4;

	public GameInfo						info;
	
	private Analytics					analytics;
	private float						gameStartedAt;
	private bool						gameCenterAvailable = false;	
	private int							sessionsSinceStart;	
	private bool						_isInited;
	
	/// <summary>
	/// Refills only the interstitial countdown, so a full-screen ad comes no sooner than
	/// endsToShowAd game ends later; the video countdown is left as it is.
	/// </summary>
	public void ResetFullscreenAds ()
	{
		currentEndToShowAd = endsToShowAd;
	}
	
	/// <summary>
	/// Becomes true only when a WaitAndMarkInited coroutine started in FirstLaunch finishes its
	/// wait.
	/// </summary>
	public static bool					isInited
	{
		get { return This._isInited; }
	}
	
	private static string 				leaderboardName = "jellyjump.scores";
	private static string				gpLeaderboardName = "YOUR_GP_LEADERBOARD_ID";
	
	/// <summary>
	/// A second GameState enabled later, for example when a scene containing one is loaded again,
	/// flags the existing instance as not first time and destroys itself. The first instance
	/// survives scene loads.
	/// </summary>
	void OnEnable ()
	{
		if (This != null)
		{
			This._firstTime = false;
			Destroy (gameObject);
		}
		else
		{
			_firstTime = true;
			inMenu	= true;
			DontDestroyOnLoad (gameObject);
			This = this;			
		}
	}

	/// <summary>
	/// Waits half a second after a successful connection, then submits the current score before
	/// opening the board, so the board can include it.
	/// </summary>
	IEnumerator GPSubmitAndShowLeaderboard()
	{
		yield return new WaitForSeconds(0.5f);
		GooglePlayManager.instance.SubmitScoreById (gpLeaderboardName, Scores.current);
		GooglePlayManager.instance.ShowLeaderBoardById (gpLeaderboardName);
	}
	
	/// <summary>
	/// A repeated success while already connected is ignored, so the leaderboard is not opened a
	/// second time. A failure clears the flag, so ShowLeaderboards will try to connect again.
	/// </summary>
	void ActionConnectionResultReceived (GooglePlayConnectionResult result) 
	{        
		if(gameCenterAvailable && result.IsSuccess) {
			return;
		}
		
		gameCenterAvailable = result.IsSuccess;
		
		if(gameCenterAvailable) {
			StartCoroutine (GPSubmitAndShowLeaderboard ());
		} else {		
			AndroidMessage.Create("Error", "Log into Google Play  to see the leaderboard.");
		}
	}
	
	bool _firstTime = true;
	
	static bool isOldDevice {
		get {
			return false;
		}
	}
	
	public void ChoosePitch ()
	{
		// Picks one of six pitches between 0.5 and 1 with equal chance; the integer Random.Range
		// excludes its upper bound, so every index is valid.
		float[] pitches = new float [] {0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f};
		Music.musicPitch = pitches [UnityEngine.Random.Range (0, pitches.Length)];
	}
	
	/// <summary>
	/// info must be loaded before anything below reads the collectables or ads accessors, because
	/// they go straight to the store.
	/// </summary>
	void FirstLaunch ()
	{
		sessionsSinceStart = 0;
		info = new GameInfo();
		info.Load();
		analytics = new Analytics();
		
		Application.targetFrameRate = 60;
		
		// The platform language name is matched exactly against Localization.knownLanguages, with
		// English kept when nothing matches.
		string	lang = Application.systemLanguage.ToString();	
		Localization.language = "English";
		foreach (string knownLanguage in Localization.knownLanguages)
		{
			if (lang == knownLanguage)
			{
				Localization.language = lang;
				break;
			}				
		}
		
		// A first run is detected by the collectables key being absent. Assigning collectables
		// writes that key, so the next launch takes the returning-player path.
		bool	firstTime = (info.Contains ("clkt") == false);
		 
		if (firstTime)
		{			
			collectables = initialSupply;			
		}
		
		// Ads default to enabled only when no ads value was ever stored. The setter also notifies
		// AdsHeyzap and IngameUI and saves.
		if (info.Contains ("rklm") == false)
			ads = true;
		
		// On a first run, ad, billing and immersive-mode setup is deferred 13 seconds, while
		// returning players get it immediately in the else branch.
		if (firstTime)
		{
			This.StartCoroutine (WaitAndFirstInit (13.0f));
			if (isOldDevice)
			{
				This.StartCoroutine (WaitAndStartIndicator (12.0f));
				This.StartCoroutine (WaitAndMarkInited (16.0f));
			}
			else
			{
				This.StartCoroutine (WaitAndMarkInited (0.0f));
			}
		}
		else
		{
			if (isOldDevice && ads)
				This.StartCoroutine (WaitAndMarkInited (3.0f));
			else This.StartCoroutine (WaitAndMarkInited (0.0f));
			ImmersiveMode.instance.EnableImmersiveMode();
			AdsHeyzap.Start (false);
			IAPs.Load ();
		}
		ChoosePitch ();		
		
	}
	
	void Start () 
	{				
		// Copies the inspector values over the field initializers before anything counts down.
		currentEndToShowAd = endsToShowAd;
		currentEndToShowVideoAd = endsToShowVideoAd;
		FirstLaunch();
	}
		
	/// <summary>
	/// A negative slowmoduration means slow motion is off. Dividing deltaTime by timeScale turns
	/// scaled frame time back into real seconds. For example, 0.005 s at a timeScale of 0.25 is
	/// 0.02 s. Because of this, durations count in real time.
	/// </summary>
	void Update () 
	{
		if (slowmoduration < 0)
			return;
		slowmoduration -= Time.deltaTime / Time.timeScale;
		float	fade;
		// While more than slowmoFadeTime remains, currentSlowmoFade runs from fadeTime down to 0,
		// so fade drops from 1 to 0 and time eases in. In the last fadeTime seconds, fade rises
		// back to 1. With a fade time of 1 and a duration of 3, the first second eases in, the
		// middle second stays at 0 and the last second eases out.
		if (slowmoduration > slowmoFadeTime)
		{
			currentSlowmoFade	-= Time.deltaTime / Time.timeScale;
			fade = Mathf.Clamp01 (currentSlowmoFade / slowmoFadeTime);
		}
		else
		{
			fade	= Mathf.Clamp01 (1f - Mathf.Clamp01 (slowmoduration / slowmoFadeTime));
		}
		// A fade of 0 gives full slow motion at 1/slowdown, for example 0.25 for a slowdown of 4.
		// A fade of 1 gives normal speed.
		Time.timeScale = Mathf.Lerp (1f/slowdown, 1f, fade);
		
		if (slowmoFilter != null)
		{
			foreach (var slowmoFilt in slowmoFilter)
			{
				// The cutoff slides between cutoffFrequency (350 Hz by default) at full slow
				// motion and 5000 Hz, with resonance going from lowpassResonaceQ to 1.
				slowmoFilt.cutoffFrequency	= Mathf.Lerp (cutoffFrequency, 5000f, fade);
				slowmoFilt.lowpassResonaceQ	= Mathf.Lerp (lowpassResonaceQ, 1f, fade);						
			}
		}				
		
		// Once time runs out, the scale is forced back to exactly 1 and the sentinel -1 disables
		// Update until the next Slowmo.
		if (slowmoduration <= 0f)
		{
			Time.timeScale	= 1f;
			slowmoduration	= -1f;
			Music.RemoveLowPassFilter ();
		}
	}
	
	public static int				playedThisLevel = 0;
	public static bool				navigateToJellyCraft = false;
	public static List<int>			lastPlayedLevels = new List<int>();
	
	private float					slowdown = 1f;
	private float					slowmoduration = -1f;
	
	private float					currentSlowmoFade;
	public float					slowmoFadeTime = 1.0f;
	
	public float 					cutoffFrequency = 350f;
	public float 					lowpassResonaceQ = 2f;
	private List<AudioLowPassFilter>	slowmoFilter;
	
	/// <summary>
	/// Calling this again during slow motion restarts the fade-in and replaces the filter list with
	/// whatever Music.AddLowPassFilter returns.
	/// </summary>
	public static void Slowmo (float duration, float slowdown)
	{
		This.slowdown		= slowdown;
		This.currentSlowmoFade	= This.slowmoFadeTime;
		This.slowmoduration = duration;
		This.slowmoFilter	= Music.AddLowPassFilter ();
	}

	public static void StopSlowmo ()
	{
		This.slowmoduration = -1f;
		Music.RemoveLowPassFilter ();
	}

	public static bool slowmoNow
	{
		get { return This.slowmoduration >= 0f; }
	}
	
	public static void OnGameStarted ()
	{
		AdsHeyzap.OnGameStarted ();
		This.gameStartedAt = Time.time;
	}
	
	/// <summary>
	/// Removing the handler before adding it keeps exactly one subscription, however many times
	/// this is called while disconnected.
	/// </summary>
	public static void ShowLeaderboards ()
	{
		if (This.gameCenterAvailable)
			GooglePlayManager.instance.ShowLeaderBoardById (gpLeaderboardName);
		else
		{
			GooglePlayConnection.ActionConnectionResultReceived -= 	This.ActionConnectionResultReceived;
			GooglePlayConnection.ActionConnectionResultReceived += 	This.ActionConnectionResultReceived;
			GooglePlayConnection.instance.connect();
		}
	}
	
	static IEnumerator WaitAndShowAd (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		AdsHeyzap.ShowInterstitial ();
	}
	
	static IEnumerator WaitAndMarkInited (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		This._isInited = true;
	}
	
	static IEnumerator WaitAndStartIndicator (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}
	
	static IEnumerator WaitAndFirstInit (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		ImmersiveMode.instance.EnableImmersiveMode();
		AdsHeyzap.Start (true);
		IAPs.Load ();
	}
	
	/// <summary>
	/// Adds the video reward and saves it at once. It also resets the interstitial countdown.
	/// </summary>
	public static void OnWatchVideoCompleted ()
	{		
		collectables += This.videoReward;
		This.info.Save();
		This.ResetFullscreenAds ();
	}
	
	/// <summary>
	/// Returns whether the score beat the stored highscore, and reports through showVideoAds
	/// whether the caller should offer a video. When no video is available, the video countdown
	/// stays at or below zero, so the offer is retried on each later end.
	/// </summary>
	public static bool OnGameEnded (out bool showVideoAds)
	{
		StopSlowmo ();
		This.sessionsSinceStart++;
		
		showVideoAds = false;
		This.currentEndToShowVideoAd --;
		This.currentEndToShowAd --;		
		
		if (This.currentEndToShowVideoAd <= 0 && AdsHeyzap.IsVideoAvailable ())
		{
			This.currentEndToShowVideoAd = This.endsToShowVideoAd;
			showVideoAds = true;
		}
				
		if (This.currentEndToShowAd <= 0)
		{
			This.currentEndToShowAd = This.endsToShowAd;
			// The interstitial is delayed 0.7 seconds, and This runs the coroutine because this
			// method is static.
			This.StartCoroutine (WaitAndShowAd (0.7f));			
		}
				
		bool		newRecord = false;
		// The previous best is read before it is overwritten, so analytics receives the old
		// highscore.
		int 		high = highscore;		
		
		if (Scores.current > high)
		{
			newRecord = true;	
			This.info.SetInt ("highscore", Scores.current);
		}		
		
		This.analytics.OnDeath (Time.time - This.gameStartedAt, high);
		
		This.info.Save();
		
		// The score is submitted only after a Google Play connection succeeded earlier in this
		// session.
		if (This.gameCenterAvailable)
			GooglePlayManager.instance.SubmitScoreById (gpLeaderboardName, Scores.current);
		
		return newRecord;
	}
	
	public static void OnNewAvatar ()
	{
		This.info.Save();
	}
	
	public static int highscore
	{
		get
		{
			return This.info.GetInt ("highscore");
		}
	}
	
	public static bool hadHighscore
	{
		get { return This.info.Contains ("highscore"); }
	}
	
	
	/// <summary>
	/// Plain setters like this one write to info without saving; they persist on the next Save call
	/// elsewhere.
	/// </summary>
	public static int selectedSkin
	{
		get { return This.info.GetInt ("skin"); }
		set { This.info.SetInt ("skin", value); }
	}
	
	public static bool jellyBrosLastTime
	{
		get { return This.info.GetBool ("jellybroslasttime"); }
		set { This.info.SetBool ("jellybroslasttime", value); }
	}
	
	public static string[] availableSkins
	{
		get { return This.info.GetStrings ("avlsk"); }
		set { This.info.SetStrings ("avlsk", value); }
	}
	
	public static int collectables
	{
		get { return This.info.GetInt ("clkt"); }
		set { This.info.SetInt ("clkt", value); }
	}
	
	public static bool jellyBroTutor
	{
		get { return This.info.GetBool ("jellybrotutr"); }
		set { This.info.SetBool ("jellybrotutr", value); }
	}
	
	public static bool	muteSounds
	{
		get { return This.info.GetBool ("mute_sounds"); }
		// The mute setters push the value to Music and save immediately, unlike most other setters
		// here.
		set { This.info.SetBool ("mute_sounds", value); Music.muteSound = value; This.info.Save(); }
	}	
	
	public static bool	muteMusic
	{
		get { return This.info.GetBool ("mute_music"); }
		set { This.info.SetBool ("mute_music", value); Music.muteMusic = value; This.info.Save(); }
	}		
		
	public static bool	ads
	{
		get { return This.info.GetBool ("rklm"); }
		set { 
			AdsHeyzap.AdsEnabled (value);
			IngameUI.OnAdsStateChanged (value);
			This.info.SetBool ("rklm", value);
			This.info.Save();
		}
	}	
	
	void OnApplicationQuit ()
	{
		Analytics.OnQuitOrPause (sessionsSinceStart);
	}
	
	/// <summary>
	/// The session count is reported only when pausing, but it is zeroed on both pause and resume.
	/// </summary>
	void OnApplicationPause (bool pause)
	{
		if (pause) {
			Analytics.OnQuitOrPause (sessionsSinceStart);
		}
		sessionsSinceStart = 0;
	}
	public static int jellyUnlockDelay
	{
		get { return This.info.GetInt ("judelay"); }
		set { This.info.SetInt ("judelay", value); }
	}
	
	public static int replayCnt
	{
		get { return This.info.GetInt ("anlt_rc"); }
		set { This.info.SetInt ("anlt_rc", value); }
	}	
	
	public static int replayCntPerRG
	{
		get { return This.info.GetInt ("anlt_rc_per_rg"); }
		set { This.info.SetInt ("anlt_rc_per_rg", value); }
	}	
	
	public static int replayCntPerCraft
	{
		get { return This.info.GetInt ("anlt_rc_per_craft"); }
		set { This.info.SetInt ("anlt_rc_per_craft", value); }
	}	
	
	public static float averageScores
	{
		get { return This.info.GetFloat ("anlt_avrg_scr"); }
		set { This.info.SetFloat ("anlt_avrg_scr", value); }
	}	
	
	public static bool deviceReported
	{
		get { return This.info.GetBool ("anlt_devicereported"); }
		set { This.info.SetBool ("anlt_devicereported", value); }
	}	
	
	public static bool firstTimeTryToCraft
	{
		get { return This.info.GetBool ("anlt_firsttimetrytocraft"); }
		set { This.info.SetBool ("anlt_firsttimetrytocraft", value); }
	}
}
