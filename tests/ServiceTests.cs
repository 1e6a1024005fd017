/*
 * Checks the service side of the game (billing, ads, video rewards, the unlock hint, sharing and
 * analytics) through the "[tag] ..." lines captured in Play.Output and the save read back by
 * Play.Saved. DieAndRestart ends a run, clicks Restart and waits a second, so counting its calls
 * counts runs for the ad pacing tests. One test puts a product into the billing inventory's
 * private set by reflection, so the restore path can be checked.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	static void DieAndRestart(Play play)
	{
		play.Die();
		play.Click("Restart");
		play.Wait(1f);
	}

	[Fact]
	public void RemovingAdsAnswersUnpaidAndTheAdsStay()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Click("NoAds");
			play.Wait(0.5f);

			// An unpaid purchase leaves everything as it was: NoAds stays, GameState.ads stays
			// true and the saved flag "rklm" stays true.
			Assert.Contains("[billing] purchase jellyjump.removeads: not paid", play.Output);
			Assert.True(play.Shows("NoAds"));
			Assert.True(GameState.ads);
			Assert.True(play.Saved().GetBool("rklm"));
		}
	}

	[Fact]
	public void ABoughtRemoveAdsIsRestored()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			// Only the tests make the store answer paid: the SKU goes into the inventory's private set.
			var bought = typeof(BillingInventory).GetField("bought", BindingFlags.Instance | BindingFlags.NonPublic);
			((HashSet<string>)bought.GetValue(AndroidInAppPurchaseManager.instance.inventory)).Add("jellyjump.removeads");
			// Restoring finds the product and flips all of these: ads off, NoAds replaced by
			// AdsRemoved, the banner removed and "rklm" saved false.
			play.Click("RestoreIAPs");

			Assert.False(GameState.ads);
			Assert.Null(Host.Find("NoAds"));
			Assert.NotNull(Host.Find("AdsRemoved"));
			Assert.Contains("[ads] banner removed", play.Output);
			Assert.False(play.Saved().GetBool("rklm"));
		}
	}

	[Fact]
	public void AnInterstitialShowsEveryThirdRunAndABannerDuringEachRun()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Tap();
			// Two deaths with restarts and no interstitial; the third death shows one. Each of the
			// three runs shows one banner.
			DieAndRestart(play);
			DieAndRestart(play);
			Assert.DoesNotContain("interstitial", play.Output);
			play.Die();

			Assert.Contains("[ads] interstitial shown", play.Output);
			Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(play.Output, "banner shown").Count);
		}
	}

	[Fact]
	public void AVideoOfferedAfterTheSecondRunPaysCoinsAndPutsOffTheInterstitial()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Tap();
			DieAndRestart(play);
			// The video offer is absent after the first death and appears after the second.
			Assert.Null(Host.Find("WatchVideo"));
			play.Die();
			Assert.True(play.Shows("WatchVideo"));

			play.Click("WatchVideo");
			play.Wait(0.5f);
			Assert.Contains("[ads] video shown", play.Output);
			Assert.Equal("+50", play.Label("VideoRewardText"));
			play.Wait(2f);
			// 500 seeded coins + 50 reward = 550, both on the label and in the saved "clkt".
			Assert.Equal("550", play.Label("Coins"));
			Assert.Equal(550, play.Saved().GetInt("clkt"));

			play.Click("Restart");
			play.Wait(1f);
			DieAndRestart(play);
			// The third death comes after the video and shows no interstitial, unlike the test
			// above.
			Assert.DoesNotContain("interstitial", play.Output);
		}
	}

	[Fact]
	public void AfterTheFirstRunTheHintLeadsToTheMixer()
	{
		using (var play = new Play())
		{
			play.Wait(5f);
			play.Tap();
			play.Die();
			// A new player's first death brings up the hint.
			Assert.NotNull(Host.Find("UnlockJellyHint"));

			play.Click("UnlockJellyHelp");
			play.Wait(1f);
			Assert.True(GameState.inMenu);
			Assert.True(play.Shows("Unlock"));
			Assert.True(play.Enabled("Unlock"));
			// Following the hint or dismissing it both leave jellyUnlockDelay at 20.
			Assert.Equal(20, GameState.jellyUnlockDelay);
		}
	}

	[Fact]
	public void TheHintCanBeDismissed()
	{
		using (var play = new Play())
		{
			play.Wait(5f);
			play.Tap();
			play.Die();
			play.Click("UnlockJellyCancel");

			Assert.Null(Host.Find("UnlockJellyHint"));
			Assert.Equal(20, GameState.jellyUnlockDelay);
		}
	}

	[Fact]
	public void ShareSendsTheScoreWithTheScreenshotAndPreviewEnlargesIt()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Tap();
			play.Die();
			play.Click("Share");
			// The share line carries the score of 0 and a 256x256 screenshot.
			Assert.Contains("[share] My score | I scored 0 points jumping up the shaft! https://play.google.com/store/apps/details?id=com.telbetor.jellyjump | screenshot 256x256", play.Output);

			Transform share = Host.Find("Share").transform;
			play.Click("Preview");
			play.Wait(0.3f);
			// Preview grows Share to scale 4 within 0.3 s, and the next tap shrinks it back to 1.
			Assert.Equal(4f, share.localScale.x, 3);
			play.Tap();
			play.Wait(0.3f);
			Assert.Equal(1f, share.localScale.x, 3);
		}
	}

	[Fact]
	public void AnalyticsNameThePlayersSessionAndRecordGroups()
	{
		using (var play = Play.With(info => {
			// The seeded values make the Rate event also appear under the session-group and
			// record-group names checked below.
			info.SetInt("anlt_rc", 30);
			info.SetInt("highscore", 60);
		}))
		{
			play.Wait(1f);
			play.Click("Rate");
			Assert.Contains("[analytics] SG_PreEngaged:Button:OnRate", play.Output);
			Assert.Contains("[analytics] RG_NotBad:Button:OnRate", play.Output);
		}
	}
}
