/*
 * Drives the menu buttons end to end through Play, each test starting from a returning player's
 * save with a best of 3 and a one-second wait for the showroom to come up. Buttons are clicked by
 * name, and the checks read static game state, the captured console lines or the rendered screen
 * text. Restart pairs a click with a one-second wait, so that the level load it starts has settled
 * before Application.loadedLevel or IngameUI.hasStarted are read. Tests run one at a time, as Play
 * disables parallelization, because they share statics such as GameState and Scores.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Restart(Play play, string button)
	{
		play.Click(button);
		play.Wait(1f);
	}

	[Fact]
	public void RestartReplaysAndRotatesTheLevelAfterRepeatedPlays()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Tap();
			int loads = 0;
			// The && short-circuits, so loads stops counting once the level leaves 0. If the level
			// changes after the k-th restart, loads ends at k. If it never changes, the loop stops
			// after four restarts with loads at 5. The InRange(2, 3) check therefore expects the
			// switch after the second or third restart.
			while (Application.loadedLevel == 0 && loads++ < 4)
			{
				play.Die();
				Restart(play, "Restart");
				Assert.True(IngameUI.hasStarted);
				Assert.False(GameState.inMenu);
			}
			Assert.Equal(1, Application.loadedLevel);
			Assert.InRange(loads, 2, 3);
			Assert.Equal("Sand", Showroom.platform.name);
		}
	}

	[Fact]
	public void RestartInGameReloadsTheLevelIntoANewRun()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Tap();
			// Three seconds into the run, the in-game restart must reload level 0 with the score
			// back at 0 and DeathSomething.This below -2 again.
			play.Wait(3f);
			Restart(play, "RestartIngame");

			Assert.Equal(0, Application.loadedLevel);
			Assert.True(IngameUI.hasStarted);
			Assert.Equal(0, Scores.current);
			Assert.True(DeathSomething.This.transform.position.y < -2f);
		}
	}

	[Fact]
	public void HomeGoesBackToTheShowroom()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Tap();
			play.Die();
			Restart(play, "Home");

			Assert.True(GameState.inMenu);
			Assert.False(IngameUI.hasStarted);
			Assert.True(play.Shows("TapToPlay"));
			Assert.Contains("unknown jelly", play.Screen);
		}
	}

	[Fact]
	public void ALevelPickedFromTheListLoadsIntoARun()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Click("SelectLevel");
			// The Level2 entry exists only while the list is open, and closing the list removes
			// it.
			Assert.NotNull(Host.Find("Level2"));
			play.Click("SelectLevelClosed");
			Assert.Null(Host.Find("Level2"));

			play.Click("SelectLevel");
			Restart(play, "Level2");
			Assert.Equal(1, Application.loadedLevel);
			Assert.True(IngameUI.hasStarted);
			Assert.Equal(new Color(1f, 0.85f, 0.7f), Showroom.snow);
		}
	}

	[Fact]
	public void LeaderboardsSignInThenShowTheBoard()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Click("Leaderboards");
			play.Wait(1f);
			Assert.Contains("[signin] signed in", play.Output);
			// A second click must not sign in again: "signed in" appears once, while the board
			// line appears twice.
			Assert.Contains("[leaderboard] YOUR_GP_LEADERBOARD_ID: best 0", play.Output);

			play.Click("Leaderboards");
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(play.Output, "signed in"));
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(play.Output, "ID: best 0").Count);
		}
	}

	[Fact]
	public void ARefusedSignInTellsThePlayer()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			// The refusal is set after the showroom is up and before the click. The dialog text
			// below, double space included, must match exactly.
			GooglePlayConnection.refuse = true;
			play.Click("Leaderboards");
			play.Wait(1f);

			Assert.Contains("[dialog] Error: Log into Google Play  to see the leaderboard.", play.Output);
			Assert.DoesNotContain("[leaderboard]", play.Output);
		}
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			play.Click("Rate");
			Assert.Contains("[rate] https://play.google.com/store/apps/details?id=com.telbetor.jellyjump", play.Output);
			Assert.Contains("[analytics] Button:OnRate", play.Output);
		}
	}

	[Fact]
	public void OpenStoreFallsBackToTheStoreLink()
	{
		using (var play = Play.Returning())
		{
			play.Wait(1f);
			// Opens the store directly with id "42". The short wait lets the link line be printed
			// before it is checked.
			OpenStore.Open("42", false);
			play.Wait(0.1f);
			Assert.Contains("[url] itms-apps://itunes.apple.com/app/id42", play.Output);
		}
	}
}
