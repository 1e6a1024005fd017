/*
 * Tests the showroom, where unlocked jellies stand Levels.Offset apart along x. A placeholder in
 * the next slot sells the next jelly for 100 coins, and the saved "avlsk" list grows by one name.
 * TwoJellies seeds two unlocked jellies with a chosen coin count. Browsing is done by drag
 * commands or by TapOn, which turns a world x into a tap across the screen. Skins.GetRandom is
 * also checked on its own to show which jelly is crafted next.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShowroomTests
{
	static Play TwoJellies(int coins)
	{
		return Play.With(info => {
			info.SetStrings("avlsk", new[] { "Jelly1", "Jelly2" });
			info.SetInt("clkt", coins);
			info.SetBool("jellybroslasttime", true);
			info.SetInt("skin", 1);
		});
	}

	[Fact]
	public void DraggingAndTappingBrowseTheJellies()
	{
		using (var play = TwoJellies(50))
		{
			play.Wait(1f);
			Assert.Equal("Jelly1(Clone)", play.Jelly.name);

			// Dragging left by 0.3 moves to the second jelly, and the camera centres on it to
			// within 0.1.
			Program.Run("drag -0.3");
			play.Wait(1f);
			Assert.Equal("Jelly2(Clone)", play.Jelly.name);
			Assert.InRange(Camera.main.transform.position.x - play.Jelly.transform.position.x, -0.1f, 0.1f);

			// Jelly1 stands at x = 0, so tapping there goes back to it.
			play.TapOn(0f);
			play.Wait(1f);
			Assert.Equal("Jelly1(Clone)", play.Jelly.name);
			Assert.True(play.Shows("TapToPlay"));
		}
	}

	[Fact]
	public void ThePlaceholderOffersTheUnlockOnlyWithEnoughCoins()
	{
		using (var play = TwoJellies(50))
		{
			play.Wait(1f);
			// A longer drag passes the second jelly and stops on the placeholder.
			Program.Run("drag -0.6");
			play.Wait(1f);

			Assert.True(play.Shows("Unlock"));
			Assert.False(play.Shows("TapToPlay"));
			// 50 coins are below the cost of 100, so the button is disabled and clicking keeps two
			// jellies.
			Assert.False(play.Enabled("Unlock"));
			Assert.Equal("100", play.Label("UnlockCost"));
			play.Click("Unlock");
			play.Wait(5f);
			Assert.Equal(2, play.Saved().GetStrings("avlsk").Length);
		}
	}

	[Fact]
	public void UnlockingCraftsTheNextJellyInTheNextSlotForItsCost()
	{
		using (var play = TwoJellies(150))
		{
			play.Wait(1f);
			// The third slot, at 2 × Levels.Offset, holds the placeholder. Unlocking takes 100 of
			// the 150 coins, leaving 50.
			play.TapOn(2 * Levels.Offset);
			play.Wait(1f);
			Assert.True(play.Enabled("Unlock"));

			play.Click("Unlock");
			play.Wait(6f);

			Assert.Equal("50", play.Label("Coins"));
			Assert.Equal(new[] { "Jelly1", "Jelly2", "Jelly3" }, play.Saved().GetStrings("avlsk"));
			Assert.Equal("Jelly3(Clone)", play.Jelly.name);
			Assert.InRange(play.Jelly.transform.position.x, 2 * Levels.Offset - 1f, 2 * Levels.Offset + 1f);
			Assert.True(play.Shows("TapToPlay"));
			Assert.Contains("[analytics] Craft", play.Output);
		}
	}

	[Fact]
	public void BesideTheBrosTheLastJellyCanStillBeUnlocked()
	{
		using (var play = Play.With(info => {
			info.SetStrings("avlsk", new[] { "Jelly1", "Jelly2", "Jelly3" });
			info.SetBool("jellybroslasttime", true);
			info.SetInt("skin", 1);
		}))
		{
			play.Wait(1f);
			// With three unlocked and the 500 coins from Play.With, CanUnlock shows. Once the
			// fourth jelly is unlocked it no longer shows.
			Assert.True(play.Shows("CanUnlock"));
			play.TapOn(3 * Levels.Offset);
			play.Wait(1f);
			play.Click("Unlock");
			play.Wait(6f);

			Assert.Equal(new[] { "Jelly1", "Jelly2", "Jelly3", "Jelly4" }, play.Saved().GetStrings("avlsk"));
			Assert.False(play.Shows("CanUnlock"));
		}
	}

	[Fact]
	public void NewJelliesComeFromTheLowestTierWithOneLeft()
	{
		using (var play = new Play())
		{
			play.Wait(1f);
			// Order in the list does not change the pick, as {1, 0, 2} gives Jelly4, and a list
			// covering 0 to 3 leaves nothing to pick.
			Assert.Equal("Jelly2", Skins.GetRandom(new List<int> { 0 }).name);
			Assert.Equal("Jelly3", Skins.GetRandom(new List<int> { 0, 1 }).name);
			Assert.Equal("Jelly4", Skins.GetRandom(new List<int> { 1, 0, 2 }).name);
			Assert.Null(Skins.GetRandom(new List<int> { 0, 1, 2, 3 }));
		}
	}
}
