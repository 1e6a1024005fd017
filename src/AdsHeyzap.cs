using UnityEngine;
using System;

#if UNITY_IPHONE
#endif

using Random = UnityEngine.Random;

 public class AdsHeyzap {

  static Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
    if (adState.Equals("incentivized_result_complete")) {
            IngameUI.OnWatchVideoCompleted();
            Heyzap.HZIncentivizedAd.Fetch();
      Music.muteMusic = false;
    }
    if (adState.Equals("incentivized_result_incomplete")) {
      Heyzap.HZIncentivizedAd.Fetch();
      Music.muteMusic = false;
    }
  };

  public static void Start(bool firstTime) {
    if (!firstTime && GameState.ads) {

      FacebookAds.instance.RequestCrossPromo();

        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject a = up.GetStatic<AndroidJavaObject>("currentActivity");

      AndroidJavaClass jc = new AndroidJavaClass("com.telbetor.promotion.PromotionActivity");
        jc.CallStatic("Call", a, "http://garbevik.com/iphone/pushnotification/interstitiel_android.php?app=com.telbetor.jellyjump");
      

    }
    Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

    Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
    Heyzap.HZIncentivizedAd.Fetch();
  }
 
 public static void AdsEnabled(bool enabled) {
   if (!enabled) {
      Heyzap.HZBannerAd.Destroy();
   }
 }
 
 public static void OnGameStarted() {
     if (GameState.ads) {
         Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions { Position = Heyzap.HZBannerShowOptions.POSITION_BOTTOM });
     }
 }
 
 public static void ShowInterstitial() {
   if (GameState.ads) {
     Heyzap.HZInterstitialAd.Show();
   }
 }
 
 public static bool IsVideoAvailable() {
   return Heyzap.HZIncentivizedAd.IsAvailable();
 }
 
 public static void ShowVideoAd()
 {
   if (Heyzap.HZIncentivizedAd.IsAvailable()) {
     Music.muteMusic = true;
     Heyzap.HZIncentivizedAd.Show();
   }
 }
 
 public static void LoadNewInterstitial() {
 }
 
 public static void LoadIfWasntLoaded() {
 }
 }
