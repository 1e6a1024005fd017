/*
 * Runs the in-game UI through each phase of a run: the pre-start showroom, the headstart window,
 * play, the pause countdown and the finish screen, fading NGUI widget groups in and out. The
 * single instance stores itself in a static field on enable so that the static properties and
 * callbacks used by other scripts reach it. Taps from the UI fall-through, the space key, and
 * Start when not in the menu all go through HandleTap, which starts a run on the first valid tap
 * and passes later taps to the avatar. Update drives the timers: headstart window, unscaled pause
 * countdown, fog blending, and the delay between death and the finish screen. OnRestart picks the
 * next scene while avoiding recently played levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IngameUI : MonoBehaviour
{
    //use singletone
    private static IngameUI This;

    public UnityEngine.AudioClip[] tapSounds;
    public GameObject[] bottomButtonsAds;
    public GameObject[] bottomButtonsNoAds;
    public GameObject preStartUI;
    public GameObject runningUI;
    public GameObject finishUI;
    public GameObject craftUI;
    public GameObject playObject;
    public GameObject unlockObject;
    public GameObject unlockJellyHelp;
    public GameObject selectLevel;
    public GameObject videoAdsButton;
    public GameObject videoAdsReward;
    public ParticleSystem videoAdsRewardEffect;
    public GameObject[] hasSmthToCraft;

    public GameObject brosHelpAll;
    public GameObject brosHelpFirst;
    public GameObject brosTap2Play;

    // finish scores
    public UILabel bestScoreText;
    public UILabel finishScores;
    public UILabel highScores;

    // share nailer
    public UILabel shareScores;
    public GameObject shareBtn;
    /// <summary>
    /// Share button rotation and position, captured when a run starts and restored when OnPreview
    /// leaves preview mode.
    /// </summary>
    private Vector3 initialShareRotation;
    private Vector3 initialPosition;
    private bool preview = false;

    public UILabel pauseCountdown;
    public UILabel collectables;
    public UIButton muteSound;
    public UIButton muteMusic;

    // unlock btn
    public UILabel unlockCost;

    // headstart
    public GameObject headStartBtn;
    public UILabel headStartCost;
    public UILabel headStartCount;
    public float headStartWaitTime;
    /// <summary>
    /// Headstart window timer: -1 means closed; it counts down in Update while a run is active, and
    /// a tap sets it to 0.001 so it expires on the next frame.
    /// </summary>
    private float headStartDisableTime = -1f;

    //delays
    public float finishDelay;
    public float finishDelayIfVideoAds;

    //animations
    public float fadeOutTime;
    public float fadeInTime;
    public float fastFadeOutTime;
    public float fastFadeInTime;

    public int sameSceneRepeatCount = 3;

    public float prestartFogDistance;
    public float fogBlendSpeed;
    public float fogBlendSpeedBack;
    private float originalFogDistance;
    private float targetFogDistance;
    private float targetFogBlendSpeed;

    //state
    private bool paused;
    /// <summary>
    /// Pause countdown in real seconds: -1 means idle, OnResume sets it to 3 during a run or 0
    /// otherwise.
    /// </summary>
    private float countDownTime = -1f;
    private bool waitForHeadStart;
    private bool started;
    private bool finished;
    /// <summary>
    /// Seconds left before the finish UI appears after death; -1 means no finish is pending.
    /// </summary>
    private float finishTime = -1f;
    /// <summary>
    /// Taps made from the menu are ignored until 0.2 s after Start.
    /// </summary>
    private float startTime = -1f;
    private float startedAt;

    //tutor
    private bool tutorStarted;
    private bool brosTutorReady;

    //realTime pause handling
    private float prevRealtimeTime;

    // collectable update anim
    private int targetCollectables;

    // used headstarts
    private int usedHeadStarts;
    private int usedHeadStartsPerSession;

    // unlocking
    private bool lastCanPlay;

    //video rewards
    private static int videoRewardTargetCollectable = -1;
    private static float videoRewardCollectableTime;

    public static float startedTime
    {
        get { return This.startedAt; }
    }

    public static bool isRunning
    {
        // False during the headstart wait, so gameplay scripts such as AngularMove stay idle until
        // the run really begins.
        get { return !This.paused && This.started && !This.finished && !This.waitForHeadStart; }
    }

    public static bool hasStarted
    {
        get { return This.started; }
    }

    void OnEnable()
    {
        This = this;
        Time.timeScale = 1f;
        // Fog distance used during play is chosen at random between 40% and 100% of the scene's
        // configured fog end.
        originalFogDistance = Random.Range(RenderSettings.fogEndDistance * 0.4f, RenderSettings.fogEndDistance);
        // Resets the real-time baseline so the first measured delta does not include time from
        // before this object was enabled.
        prevRealtimeTime = Time.realtimeSinceStartup;
    }

    public static void OnCollectablesUpdated()
    {
        var initX = This.collectables.transform.localScale.x;
        // Shake amplitude is a quarter of the current X scale on every axis, e.g. scale 2 shakes
        // by 0.5 for 0.2 s.
        var initVector = new Vector3(initX * 0.25f, initX * 0.25f, initX * 0.25f);
        iTween.ShakeScale(This.collectables.gameObject, initVector, 0.2f);
    }

    public static void OnAdsStateChanged(bool ads)
    {
        foreach (var obj in This.bottomButtonsAds)
        {
            obj.SetActive(ads);
        }
        foreach (var obj in This.bottomButtonsNoAds)
        {
            obj.SetActive(!ads);
        }
        if (hasStarted)
        {
            This.SetFadeOut(This.preStartUI.GetComponentsInChildren<UIWidget>(), 0f);
        }
        if (!This.finished)
        {
            This.SetFadeOut(This.finishUI.GetComponentsInChildren<UIWidget>(), 0f);
        }
    }

    void Start()
    {
        startTime = Time.time + 0.2f;

        // Remembers whether the selected avatar was playable, for comparison on later avatar
        // changes.
        lastCanPlay = Showroom.canPlay;

        unlockCost.text = GameState.This.jellyCost.ToString();
        headStartCost.text = GameState.This.headStartCost.ToString();
        headStartCount.text = GameState.This.maxHeadStarts.ToString();

        OnAdsStateChanged(GameState.ads);

        // Every UI group is activated so its widgets exist, then faded to alpha 0 at once where
        // hidden; later SetFadeIn calls reveal them.
        playObject.SetActive(true);
        if (!lastCanPlay)
        {
            SetFadeOut(playObject.GetComponentsInChildren<UIWidget>(), 0f);
        }

        unlockObject.SetActive(true);
        SetFadeOut(unlockObject.GetComponentsInChildren<UIWidget>(), 0f);

        preStartUI.SetActive(true);
        if (!Showroom.canPlay)
        {
            SetFadeOut(preStartUI.GetComponentsInChildren<UIWidget>(), 0f);
        }

        runningUI.SetActive(true);

        craftUI.SetActive(true);

        finishUI.SetActive(true);

        videoAdsButton.SetActive(false);
        videoAdsReward.SetActive(false);

        SetFadeOut(runningUI.GetComponentsInChildren<UIWidget>(), 0f);
        SetFadeOut(finishUI.GetComponentsInChildren<UIWidget>(), 0f);

        if (Showroom.crafting)
        {
            // When crafting is already under way, the counter animation starts from the count
            // after the jelly cost is taken.
            targetCollectables = GameState.collectables - GameState.This.jellyCost;
        }

        // Taps that hit no NGUI widget are sent to this object, which is how OnPress and OnDrag
        // receive them.
        UICamera.fallThrough = this.gameObject;
        // Paired with the unsubscribe in OnDestroy so a reloaded scene does not leave a handler on
        // a destroyed object.
        Avatar.onDeath += OnDeath;

        targetFogDistance = originalFogDistance;
        targetFogBlendSpeed = fogBlendSpeed;
        // Fog starts at the pre-start distance; Update blends it toward targetFogDistance only
        // after the run starts.
        RenderSettings.fogEndDistance = prestartFogDistance;

        // A scene loaded by a restart starts the run at once, and the 0.2 s startTime guard in
        // HandleTap applies only in the menu.
        if (!GameState.inMenu)
        {
            HandleTap();
        }

        // One-shot flag set by OnUnlockJellyHelp before it reloads scene 0, cleared here so the
        // craft screen opens once.
        if (GameState.navigateToJellyCraft)
        {
            GameState.navigateToJellyCraft = false;
            Showroom.SelectCraftJelly();
        }
    }

    void OnDestroy()
    {
        Avatar.onDeath -= OnDeath;
    }

    void OnDeath()
    {
        // The unlock help appears only when the delay counter has reached zero; otherwise each
        // death lowers it by one. From 20, the next 20 deaths count it down to 0, so the offer can
        // return on the 21st.
        bool canShowVideo = Showroom.canUnlockNow && !Showroom.craftedSmth && GameState.jellyUnlockDelay <= 0;
        if (GameState.jellyUnlockDelay > 0)
            GameState.jellyUnlockDelay--;
        unlockJellyHelp.SetActive(canShowVideo);

        bool bestScore;
        // The return value chooses the label text and which score shakes; the out value separately
        // chooses the finish delay and whether the video button appears.
        if (GameState.OnGameEnded(out bestScore))
        {
            This.bestScoreText.text = Localization.Get("new best score");
            var initX = highScores.transform.localScale.x;
            var initVector = new Vector3(initX * 0.25f, initX * 0.25f, initX * 0.25f);
            iTween.ShakeScale(This.highScores.gameObject, initVector, 1.1f);
        }
        else
        {
            This.bestScoreText.text = Localization.Get("best score");
            var initX = finishScores.transform.localScale.x;
            var initVector = new Vector3(initX * 0.25f, initX * 0.25f, initX * 0.25f);
            iTween.ShakeScale(This.finishScores.gameObject, initVector, 1.1f);
        }

        This.shareScores.text = Scores.current.ToString();
        Screenshot.PatchWithScore();

        // Update counts this down and then fades in the finish UI.
        This.finishTime = bestScore ? This.finishDelayIfVideoAds : This.finishDelay;

        This.videoAdsButton.SetActive(bestScore);

        if (bestScore)
        {
            // The button starts at zero scale and pops to full size with an overshoot ease.
            This.videoAdsButton.transform.localScale = Vector3.zero;
            iTween.ScaleTo(videoAdsButton, iTween.Hash(
                "scale", Vector3.one,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutBack));
        }
    }

    /// <summary>
    /// Static coroutine that waits, then shrinks the reward badge; it runs on the instance because
    /// a static method cannot start a coroutine itself.
    /// </summary>
    private static IEnumerator DismissVideoAdsReward(float delay)
    {
        yield return new WaitForSeconds(delay);
        iTween.ScaleTo(This.videoAdsReward, iTween.Hash(
            "scale", Vector3.zero,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeInBack));
    }

    public static void OnWatchVideoCompleted()
    {
        // Stores the count from before GameState adds the reward so that Update can roll the label
        // up over about 1.5 s. Example: 100 before and 150 after, the first frame shows Lerp(150,
        // 100, 1.5/1.6) ≈ 103. If the earlier count is 0, no roll-up runs.
        videoRewardTargetCollectable = GameState.collectables;
        videoRewardCollectableTime = 1.5f;

        GameState.OnWatchVideoCompleted();
        OnCollectablesUpdated();

        This.videoAdsReward.SetActive(true);
        This.videoAdsReward.GetComponentInChildren<UILabel>().text = "+" + GameState.This.videoReward;
        This.videoAdsReward.transform.localScale = Vector3.zero;
        iTween.ScaleTo(This.videoAdsReward, iTween.Hash(
            "scale", Vector3.one,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutBack));

        This.StartCoroutine(DismissVideoAdsReward(2f));

        This.videoAdsRewardEffect.Play();
        // The particle effect flies to the collectables label over 1.6 s, in step with the counter
        // animation.
        iTween.MoveTo(This.videoAdsRewardEffect.gameObject, iTween.Hash(
            "position", This.collectables.transform.position,
            "time", 1.6f,
            "easetype", iTween.EaseType.easeOutCubic));

        Music.PlayCommonSound(Avatar.MainAvatar.collectableSounds, 1, 1, false, 1);
    }

    public void OnWatchVideo()
    {
        This.videoAdsButton.SetActive(false);
        AdsHeyzap.ShowVideoAd();
    }

    /// <summary>
    /// Goes back to menu scene 0 and sets navigateToJellyCraft so that the new scene's Start opens
    /// jelly crafting; playedThisLevel is reset so level rotation starts over.
    /// </summary>
    public void OnUnlockJellyHelp()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        Time.timeScale = 1f;
        GameState.inMenu = true;
        GameState.playedThisLevel = 0;
        GameState.navigateToJellyCraft = true;
        Application.LoadLevel(0);
        GameState.jellyUnlockDelay = 20;
    }

    public void OnUnlockJellyCancel()
    {
        // Declining also holds the offer back for the next 20 deaths.
        GameState.jellyUnlockDelay = 20;
        unlockJellyHelp.SetActive(false);
    }

    public static void ShowVideoAdButton()
    {
    }

    public void OnPause()
    {
        // timeScale 0 freezes gameplay, and countDownTime -1 keeps the countdown idle until
        // OnResume.
        paused = true;
        countDownTime = -1f;
        Time.timeScale = 0;
        if (started && !finished)
        {
            SetFadeOut(runningUI.GetComponentsInChildren<UIWidget>(), 0f);
            SetFadeOut(craftUI.GetComponentsInChildren<UIWidget>(), 0f);
            if (pauseCountdown != null)
            {
                pauseCountdown.gameObject.SetActive(true);
                pauseCountdown.text = 3.ToString();
            }
        }
    }

    public void OnResume()
    {
        // Resets the baseline so the time spent paused is not subtracted all at once. With 3,
        // Update shows 2, then 1, and unpauses once the value drops below 1, about 2 s after
        // resume; with 0 it unpauses on the next frame.
        prevRealtimeTime = Time.realtimeSinceStartup;
        if (started && !finished)
        {
            countDownTime = 3f;
        }
        else
        {
            countDownTime = 0f;
        }
    }

    public void OnHome()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        Time.timeScale = 1f;
        GameState.inMenu = true;
        GameState.playedThisLevel = 0;
        Application.LoadLevel(0);
    }

    public void OnRestart()
    {
        Time.timeScale = 1;
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);

        int nextLevel;

        // forceLevel, set by StartLevel, loads that exact level with no rotation.
        if (GameState.forceLevel >= 0)
        {
            nextLevel = GameState.forceLevel;
        }
        else
        {
            ++GameState.playedThisLevel;
            nextLevel = Application.loadedLevel;

            // Random.Range with int arguments excludes the max, so it returns -1 or 0 and the
            // check uses playedThisLevel+1 or playedThisLevel. With sameSceneRepeatCount 3 the
            // scene changes after 2 or 3 plays.
            if (Application.levelCount > 1 && (GameState.playedThisLevel - Random.Range(-1, 1)) >= sameSceneRepeatCount)
            {
                // The current level joins the history; once the history covers every level it is
                // cleared, so after a full cycle every level, the current one included, is
                // available again.
                GameState.lastPlayedLevels.Add(nextLevel);
                if (GameState.lastPlayedLevels.Count >= Application.levelCount)
                {
                    GameState.lastPlayedLevels.Clear();
                }
                GameState.playedThisLevel = 0;

                List<int> availableLevels = new List<int>(Application.levelCount - 1);
                for (int i = 0; i < Application.levelCount; ++i)
                {
                    bool good = true;
                    for (int j = 0; j < GameState.lastPlayedLevels.Count; ++j)
                    {
                        if (i == GameState.lastPlayedLevels[j])
                        {
                            good = false;
                            break;
                        }
                    }
                    if (good)
                    {
                        availableLevels.Add(i);
                    }
                }
                // Picks uniformly among the levels not in the history.
                nextLevel = availableLevels[Random.Range(0, availableLevels.Count)];
            }
        }

        Application.LoadLevel(nextLevel);

        // The ad counter decides preloading: a new interstitial at the threshold, or a load if
        // none is loaded yet when the counter is 1.
        if (GameState.This.currentEndToShowAd == GameState.This.endsToShowAd)
        {
            AdsHeyzap.LoadNewInterstitial();
        }
        if (GameState.This.currentEndToShowAd == 1)
        {
            AdsHeyzap.LoadIfWasntLoaded();
        }
    }

    public void OnRestartIngame()
    {
        Time.timeScale = 1;
        // Reloads the current scene without touching the rotation counters or ad preloading.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnUnlock()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        Showroom.SpawnRandom();
        if (Showroom.crafting)
        {
            // Sets the counter's start value before crafting shows the cost being deducted.
            targetCollectables = GameState.collectables - GameState.This.jellyCost;
        }
        OnSelectAvatar();
        SetFadeOut(preStartUI.GetComponentsInChildren<UIWidget>(), fastFadeOutTime);
    }

    public void OnHeadStart()
    {
        // Only the count limit is checked here; Update fades the button out once collectables drop
        // below the cost.
        if (usedHeadStarts >= GameState.This.maxHeadStarts)
        {
            return;
        }
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        DeathSomething.HeadStart(true);
        StartPlatform.HeadStart();
        GameState.collectables -= GameState.This.headStartCost;
        usedHeadStarts++;
        usedHeadStartsPerSession++;
        // Restarts the headstart window so the player can buy another headstart.
        headStartDisableTime = headStartWaitTime;
    }

    void OnPress(bool isDown)
    {
        // Events come from the UI fall-through and the space key; crafting or pause blocks them.
        if (paused || Showroom.crafting || !GameState.isInited) return;

        if (started || tutorStarted)
        {
            if (isDown)
            {
                HandleTap();
            }
        }
        else
        {
            if (isDown)
            {
                // Before a run, a press starts rotating the showroom, and a release counts as a
                // tap only if EndDrag reports no drag and the selected avatar is playable.
                Showroom.StartDrag();
            }
            else
            {
                if (!Showroom.EndDrag() && Showroom.canPlay)
                {
                    HandleTap();
                }
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (paused || Showroom.crafting || !GameState.isInited) return;

        if (!started && !tutorStarted)
        {
            Showroom.OnDrag();
        }
    }

    public static void OnCraftingDone()
    {
        This.SetFadeIn(This.preStartUI.GetComponentsInChildren<UIWidget>(), This.fadeInTime);
        This.SetFadeOut(This.unlockObject.GetComponentsInChildren<UIWidget>(), 0f);
        // Takes the jelly cost that the crafting counter animation showed in advance.
        GameState.collectables -= GameState.This.jellyCost;
        GameState.OnNewAvatar();
    }

    public static void OnSelectAvatar()
    {
        This.OnSelectAvatarImpl();
    }

    private void OnSelectAvatarImpl()
    {
        if (Showroom.canPlay)
        {
            SetFadeOut(unlockObject.GetComponentsInChildren<UIWidget>(), fastFadeOutTime);
            SetFadeIn(playObject.GetComponentsInChildren<UIWidget>(), fastFadeInTime);
            Analytics.OnBtn("OnSelectAvatar");
        }
        else
        {
            SetFadeOut(playObject.GetComponentsInChildren<UIWidget>(), fastFadeOutTime);
            SetFadeIn(unlockObject.GetComponentsInChildren<UIWidget>(), fastFadeInTime);
            var unlockButton = unlockObject.GetComponentInChildren<UIButton>();
            // The unlock button can be pressed only when an unlock is possible right now.
            unlockButton.isEnabled = Showroom.canUnlockNow;
            Analytics.OnTryToCraft();
        }

        lastCanPlay = Showroom.canPlay;
    }

    private IEnumerator ShowBrosTips(float delay)
    {
        yield return new WaitForSeconds(delay);
        brosTap2Play.SetActive(true);
        // Alpha is set to 0 first so the fade-in starts from invisible; fadeOutTime is used as its
        // duration.
        SetFadeOut(brosTap2Play.GetComponentsInChildren<UIWidget>(), 0);
        SetFadeIn(brosTap2Play.GetComponentsInChildren<UIWidget>(), fadeOutTime);
    }

    private IEnumerator SaveBrosTutorComplete(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Once this flag is set, the next tap skips the tutor branch and starts the run; taps
        // before that only return.
        GameState.jellyBroTutor = true;
    }

    /// <summary>
    /// Checks run in order: a tap while preview is open only closes it, menu taps wait for
    /// startTime, nothing happens until StartPlatform is done, and a tap during the headstart
    /// window closes the window instead of reaching the avatar.
    /// </summary>
    private void HandleTap()
    {
        if (preview)
        {
            OnPreview();
            return;
        }

        if (GameState.inMenu)
        {
            if (startTime < 0f || Time.time < startTime)
            {
                return;
            }
        }

        if (!StartPlatform.hasDone) return;


        if (headStartDisableTime >= 0f)
        {
            // A tiny positive value lets Update's next tick close the window and fade out the
            // button through the usual path.
            headStartDisableTime = 0.001f;
            return;
        }

        if (!started)
        {
            //bros tutor
            if (Showroom.brosSelected && !GameState.jellyBroTutor)
            {
                tutorStarted = true;
                if (!brosTutorReady)
                {
                    brosHelpAll.SetActive(true);
                    brosHelpFirst.SetActive(true);

                    SetFadeOut(preStartUI.GetComponentsInChildren<UIWidget>(), fadeOutTime);

                    SetFadeOut(brosHelpAll.GetComponentsInChildren<UIWidget>(), 0);
                    SetFadeIn(brosHelpAll.GetComponentsInChildren<UIWidget>(), fadeOutTime);

                    SetFadeIn(brosHelpFirst.GetComponentsInChildren<UIWidget>(), fadeOutTime);

                    brosTutorReady = true;
                    StartCoroutine(ShowBrosTips(1.5f));
                    StartCoroutine(SaveBrosTutorComplete(2.5f));
                }
                return;
            }

            started = true;
            paused = false;
            finished = false;
            Time.timeScale = 1;

            headStartBtn.SetActive(true);
            brosHelpAll.SetActive(false);

            Showroom.OnGameStarted();
            GameState.OnGameStarted();

            usedHeadStarts = 0;

            // Headstart slots the player cannot use yet are marked as used. Example: max 3, cost
            // 50, highscore 35, collectables 120: i=0 needs score 40, so it is used; i=1 needs 30
            // and 100 collectables, both met; i=2 is met too. So 1 is used and 2 remain.
            for (int i = 0; i < GameState.This.maxHeadStarts; i++)
            {
                int scoresReward = ((GameState.This.maxHeadStarts - i) + 1) * 10;

                var scrReward = GameState.highscore < scoresReward;
                var colReward = GameState.collectables < (GameState.This.maxHeadStarts - i) * GameState.This.headStartCost;
                if ((scrReward || colReward))
                {
                    usedHeadStarts += 1;
                }
            }
            usedHeadStartsPerSession = 0;

            // Holds isRunning false until Update sees the window closed and StartPlatform done,
            // then starts the level generator.
            waitForHeadStart = true;
            CameraCtrl.HeadStart(true);

            headStartDisableTime = headStartWaitTime;

            // Starting from the menu fades the pre-start UI out; a restarted scene switches it off
            // at once.
            if (GameState.inMenu)
            {
                GameState.forceLevel = -1;
                SetFadeOut(preStartUI.GetComponentsInChildren<UIWidget>(), fadeOutTime);
                SetFadeIn(runningUI.GetComponentsInChildren<UIWidget>(), fastFadeInTime);
            }
            else
            {
                SetFadeIn(runningUI.GetComponentsInChildren<UIWidget>(), 0f);
                preStartUI.SetActive(false);
            }

            if (usedHeadStarts < GameState.This.maxHeadStarts)
            {
                SetFadeIn(headStartBtn.GetComponentsInChildren<UIWidget>(), 0f);
            }
            else
            {
                SetFadeOut(headStartBtn.GetComponentsInChildren<UIWidget>(), 0f);
            }

            finishTime = -1f;
            startedAt = Time.time;
            GameState.inMenu = false;

            // Records where the share button rests so OnPreview can put it back.
            initialShareRotation = shareBtn.transform.rotation.eulerAngles;
            initialPosition = shareBtn.transform.position;
        }
        else
        {
            Avatar.OnPress(true);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Backgrounding the app triggers the same pause as the button; returning chooses a pitch
        // and starts the resume countdown, while paused is cleared later by Update.
        if (pause && !paused)
        {
            OnPause();
        }
        else if (!pause && paused)
        {
            GameState.This.ChoosePitch();
            OnResume();
        }
    }

    private void SetFadeOut(UIWidget[] widgets, float time)
    {
        foreach (var widget in widgets)
        {
            var button = widget.GetComponent<UIButton>();
            if (button != null)
            {
                // Buttons are disabled before the fade so invisible widgets cannot be tapped.
                button.isEnabled = false;
            }
            TweenAlpha.Begin(widget.gameObject, time, 0f);
        }
    }

    private void SetFadeIn(UIWidget[] widgets, float time)
    {
        foreach (var widget in widgets)
        {
            TweenAlpha.Begin(widget.gameObject, time, 1f);
            var btn = widget.GetComponent<UIButton>();
            if (btn != null)
            {
                // Alpha is read before isEnabled is set and written back after, so enabling the
                // button leaves the running tween's alpha as it was.
                var alpha = widget.alpha;
                btn.isEnabled = true;
                widget.alpha = alpha;
            }
        }
    }

    void Update()
    {
        foreach (var go in hasSmthToCraft)
        {
            go.SetActive(Showroom.canUnlockNow && Showroom.hasSmthToCraft);
        }

        // Mute icons are refreshed only outside active play.
        if (!isRunning)
        {
            if (muteSound != null)
            {
                muteSound.normalSprite = GameState.muteSounds ? "main_icon_sound_off" : "main_icon_sound_on";
            }
            if (muteMusic != null)
            {
                muteMusic.normalSprite = GameState.muteMusic ? "main_icon_music_off" : "main_icon_music_on";
            }
        }

        if (collectables != null)
        {
            if (Showroom.crafting)
            {
                // While crafting, the label moves from targetCollectables to the real count as the
                // craft fill progresses.
                collectables.text = ((int)Mathf.Lerp(targetCollectables, GameState.collectables, Showroom.fillProgress)).ToString();
            }
            else if (videoRewardTargetCollectable > 0)
            {
                videoRewardCollectableTime -= Time.deltaTime;
                collectables.text = ((int)Mathf.Lerp(GameState.collectables, videoRewardTargetCollectable,
                    videoRewardCollectableTime / 1.6f)).ToString();
                if (videoRewardCollectableTime <= 0)
                {
                    videoRewardTargetCollectable = -1;
                    videoRewardCollectableTime = 1.6f;
                }
            }
            else
            {
                collectables.text = GameState.collectables.ToString();
            }
        }

        if (!paused && started && !finished)
        {
            if (headStartDisableTime >= 0f)
            {
                headStartDisableTime -= Time.deltaTime;

                headStartCount.text = (GameState.This.maxHeadStarts - usedHeadStarts).ToString();

                // The window closes when the player cannot afford another headstart, has used all
                // slots, or the timer runs out; the session usage is reported once as it closes.
                if (GameState.collectables < GameState.This.headStartCost || usedHeadStarts >= GameState.This.maxHeadStarts || headStartDisableTime < 0)
                {
                    Analytics.OnHeadStart(usedHeadStartsPerSession);
                    headStartDisableTime = -1f;
                    SetFadeOut(headStartBtn.GetComponentsInChildren<UIWidget>(), fastFadeOutTime);
                }
            }
            else if (waitForHeadStart && StartPlatform.hasDone)
            {
                // After the window, the run proper waits for the start platform, then passes its
                // position and direction to the generator.
                CameraCtrl.HeadStart(false);
                DeathSomething.HeadStart(false);
                Generator.OnGameStarted(StartPlatform.targetPos, StartPlatform.ahead);

                waitForHeadStart = false;
            }
        }

        // Updated every frame, even when not paused, so the baseline is current when a pause
        // begins.
        float delta = Time.realtimeSinceStartup - prevRealtimeTime;
        prevRealtimeTime = Time.realtimeSinceStartup;

        if (paused)
        {
            if (countDownTime >= 0f)
            {
                countDownTime -= delta;
                if (pauseCountdown != null)
                {
                    int num = Mathf.FloorToInt(countDownTime);
                    if (num > 0) pauseCountdown.text = num.ToString();
                }
                if (countDownTime < 1f)
                {
                    if (started && !finished)
                    {
                        SetFadeIn(runningUI.GetComponentsInChildren<UIWidget>(), 0f);
                        SetFadeIn(craftUI.GetComponentsInChildren<UIWidget>(), 0f);
                        // Hides the headstart button again if its window had already closed before
                        // the pause.
                        if (headStartDisableTime < 0f)
                        {
                            SetFadeOut(headStartBtn.GetComponentsInChildren<UIWidget>(), 0f);
                        }
                    }
                    if (pauseCountdown != null)
                    {
                        pauseCountdown.gameObject.SetActive(false);
                    }
                    paused = false;
                    Time.timeScale = 1;
                }
            }
            // While paused, fog, key input and the finish timer all wait.
            return;
        }

        if (started)
        {
            // Exponential approach toward the target; each frame closes targetFogBlendSpeed·dt of
            // the remaining gap.
            RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, targetFogDistance, targetFogBlendSpeed * Time.deltaTime);
        }

        // The space key acts like a screen press and release.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnPress(true);
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            OnPress(false);
        }

        if (finishTime >= 0f)
        {
            // After death the fog returns toward the pre-start distance at fogBlendSpeedBack.
            targetFogDistance = prestartFogDistance;
            targetFogBlendSpeed = fogBlendSpeedBack;
            // Dividing by timeScale turns scaled deltaTime back into real time, e.g. dt 0.01 at
            // timeScale 0.5 counts 0.02 s.
            finishTime -= Time.deltaTime / Time.timeScale;
            if (finishTime < 0f)
            {
                SetFadeOut(runningUI.GetComponentsInChildren<UIWidget>(), fadeOutTime);
                SetFadeIn(finishUI.GetComponentsInChildren<UIWidget>(), fadeInTime);
                // Setting finished makes isRunning false and stops the headstart and fog logic
                // tied to active play.
                finished = true;
                this.finishScores.text = Scores.current.ToString();
                this.highScores.text = GameState.highscore.ToString();
            }
        }
    }

    public void OnLeaderboards()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        GameState.ShowLeaderboards();
        Analytics.OnBtn("OnLeaderboards");
    }

    public void OnSounds()
    {
        GameState.muteSounds = !GameState.muteSounds;
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        Analytics.OnBtn("OnSounds");
    }

    public void OnMusic()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        GameState.muteMusic = !GameState.muteMusic;
        Analytics.OnBtn("OnMusic");
    }

    public void OnRate()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        AndroidNativeUtility.OpenAppRatingPage("https://play.google.com/store/apps/details?id=com.telbetor.jellyjump");
        Analytics.OnBtn("OnRate");
    }

    public void OnShare()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        // Share text puts the current score between two localized parts, adds the store link and
        // attaches the last screenshot.
        string text = Localization.Get("share_text1");
        text += " " + Scores.current + " ";
        text += Localization.Get("share_text2");
        text += " https://play.google.com/store/apps/details?id=com.telbetor.jellyjump";
        AndroidSocialGate.StartShareIntent(Localization.Get("share_title"), text, Screenshot.lastCapture, string.Empty);
        Analytics.OnBtn("OnShare");
    }

    /// <summary>
    /// Toggles the share card between its resting spot and an enlarged centered preview; child
    /// textures get depths from 20 upward while shown and from 0 when restored, in child order.
    /// </summary>
    public void OnPreview()
    {
        if (preview)
        {
            UITexture[] allTextures = shareBtn.GetComponentsInChildren<UITexture>();
            var depth = 0;
            foreach (var tex in allTextures)
            {
                tex.depth = depth++;
            }
            iTween.RotateTo(shareBtn, initialShareRotation, 0.1f);
            iTween.ScaleTo(shareBtn, Vector3.one, 0.1f);
            iTween.MoveTo(shareBtn, initialPosition, 0.1f);
        }
        else
        {
            UITexture[] allTextures = shareBtn.GetComponentsInChildren<UITexture>();
            var depth = 20;
            foreach (var tex in allTextures)
            {
                tex.depth = depth++;
            }
            iTween.RotateTo(shareBtn, Vector3.zero, 0.1f);
            iTween.ScaleTo(shareBtn, new Vector3(4f, 4f, 4f), 0.1f);
            // Preview sits slightly above the parent's center at four times its size, animated
            // over 0.1 s.
            iTween.MoveTo(shareBtn, shareBtn.transform.parent.position + Vector3.up * 0.08f, 0.1f);
            Analytics.OnBtn("OnPreview");
        }
        preview = !preview;
    }

    public void OnNoAds()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        IAPs.RemoveAds();
        Analytics.OnBtn("OnNoAds");
    }

    public void OnRestoreIAPs()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        IAPs.RestoreIAPs();
        Analytics.OnBtn("OnRestoreIAPs");
    }

    public void OnSelectLevel()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        selectLevel.SetActive(true);
    }
    public void OnSelectLevelClosed()
    {
        Music.PlayCommonSound(tapSounds, 1, 1, false, 1);
        selectLevel.SetActive(false);
    }

    private void StartLevel(int level)
    {
        // inMenu false makes the loaded scene's Start begin the run right away, and forceLevel
        // makes OnRestart load exactly this index.
        GameState.inMenu = false;
        GameState.forceLevel = level;
        Showroom.MarkCurrentAsSelected();
        OnRestart();
    }

    /// <summary>
    /// Button handlers map one-based names to zero-based level indices, so OnLevel1 loads index 0.
    /// </summary>
    public void OnLevel1()
    {
        StartLevel(0);
    }
    public void OnLevel2()
    {
        StartLevel(1);
    }
    public void OnLevel3()
    {
        StartLevel(2);
    }
    public void OnLevel4()
    {
        StartLevel(3);
    }
    public void OnLevel5()
    {
        StartLevel(4);
    }
    public void OnLevel6()
    {
        StartLevel(5);
    }
    public void OnLevel7()
    {
        StartLevel(6);
    }
    public void OnLevel8()
    {
        StartLevel(7);
    }
    public void OnLevel9()
    {
        StartLevel(8);
    }
    public void OnLevel10()
    {
        StartLevel(9);
    }
}
