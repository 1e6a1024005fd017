/*
 * Plays single runs from the first tap to death and checks scoring, the camera, head starts,
 * pausing and the two-jelly mode. new Play() is a player with no seeded save and waits five
 * seconds; Play.With seeds 500 coins and a chosen best score, which sets how many head starts a
 * run allows. JumpOnNext steps frames until the newest platform is level with or above the jelly
 * and within 5.2 of it across. It then taps, waits two seconds and reports whether the score rose,
 * so each true result is one landing.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void ATapStartsTheRunAndATimedJumpLandsOnTheNextPlatform()
	{
		using (var play = new Play())
		{
			play.Wait(5f);
			// The camera height is taken before the tap so the climb can be measured after two
			// landings.
			float camera = Camera.main.transform.position.y;
			play.Tap();
			play.Wait(0.3f);
			Assert.True(play.Shows("Score"));
			Assert.Contains("[ads] banner shown at bottom", play.Output);

			Assert.True(play.JumpOnNext());
			Assert.True(play.JumpOnNext());
			Assert.Equal("2", play.Label("Score"));
			Assert.True(play.Jelly.transform.position.y > 3f);
			Assert.True(Camera.main.transform.position.y > camera + 2f);
		}
	}

	[Fact]
	public void CoinsOnTheWayArePickedUp()
	{
		using (var play = new Play())
		{
			play.Wait(5f);
			play.Tap();
			Assert.True(play.JumpOnNext());
			// At least 155 coins after one landing, and the Coins label must show
			// GameState.collectables exactly.
			Assert.True(GameState.collectables >= 155);
			Assert.Equal(GameState.collectables.ToString(), play.Label("Coins"));
		}
	}

	[Fact]
	public void BeatingTheBestScoreLightsTheNewRecordMarkerAndIsSaved()
	{
		using (var play = Play.With(info => info.SetInt("highscore", 0)))
		{
			play.Wait(1f);
			play.Tap();
			Assert.True(play.JumpOnNext());
			// Any object carrying NewRecordObject with an enabled Renderer counts as lit. The &&
			// keeps the Renderer from being read on objects without the marker.
			bool lit = false;
			foreach (GameObject go in Host.objects)
				lit |= go.GetComponent<NewRecordObject>() != null && go.GetComponent<Renderer>().enabled;
			Assert.True(lit);

			play.Die();
			Assert.Equal("new best score", play.Label("BestScoreText"));
			Assert.Equal("1", play.Label("FinishScore"));
			Assert.Equal("1", play.Label("HighScore"));
			Assert.Equal(1, play.Saved().GetInt("highscore"));
		}
	}

	[Fact]
	public void TheRisingLineCatchesAStillJellyAndTheFinishScreenShowsTheScores()
	{
		using (var play = Play.With(info => info.SetInt("highscore", 7)))
		{
			play.Wait(1f);
			// Signing in first makes the leaderboard submission line appear when the run ends.
			play.Click("Leaderboards");
			play.Wait(1f);
			play.Tap();
			// No jump is made, so Die steps frames until the rising line reaches the still jelly.
			play.Die();

			Assert.True(Avatar.IsDead);
			Assert.True(DeathSomething.This.transform.position.y > play.Jelly.transform.position.y);
			Assert.True(play.Shows("Restart"));
			// A score of 0 does not beat the best of 7, so the label reads "best score" and the
			// finish screen keeps 7.
			Assert.Equal("best score", play.Label("BestScoreText"));
			Assert.Equal("0", play.Label("FinishScore"));
			Assert.Equal("7", play.Label("HighScore"));
			Assert.Contains("[leaderboard] YOUR_GP_LEADERBOARD_ID: submitted 0, best 0", play.Output);
			Assert.Contains("[analytics] Scores 0", play.Output);
		}
	}

	[Fact]
	public void HeadStartsLiftTheJellyForCoinsAndPointsWithinTheAllowance()
	{
		using (var play = Play.With(info => info.SetInt("highscore", 40)))
		{
			play.Wait(1f);
			play.Tap();
			Assert.True(play.Shows("HeadStart"));
			// With a best of 40 the allowance is 3. The fourth click is refused, so 500 - 3 × 25 =
			// 425 coins remain.
			Assert.Equal("3", play.Label("HeadStartCount"));
			play.HeadStarts(4);
			Assert.True(play.Jelly.transform.position.y > 3f);
			Assert.Equal(500 - 3 * 25, GameState.collectables);
			// Steps up to 600 frames only while no points have come. The total expected is 3 head
			// starts × 5 points = 15.
			for (int i = 0; i < 600 && Scores.current == 0; i++)
				Host.Frame();

			Assert.Equal(3 * 5, Scores.current);
			Assert.Contains("[analytics] HeadStart3 1", play.Output);
		}
	}

	[Fact]
	public void AFormerBestOfTwentyAllowsOneHeadStart()
	{
		using (var play = Play.With(info => info.SetInt("highscore", 20)))
		{
			play.Wait(1f);
			play.Tap();
			// A best of 20 allows one head start, so the second click takes no coins: 500 - 25 =
			// 475.
			Assert.Equal("1", play.Label("HeadStartCount"));
			play.Click("HeadStart");
			play.Wait(0.5f);
			play.Click("HeadStart");
			Assert.Equal(475, GameState.collectables);
		}
	}

	[Fact]
	public void TheHeadStartPointsComeAfterTheRiseAndItsDelay()
	{
		using (var play = Play.With(info => info.SetInt("highscore", 40)))
		{
			play.Wait(1f);
			// The wait time is set before the tap so the run uses it. The first 5 points must land
			// between 2.2 and 2.5 s after the click.
			Host.Find("UI").GetComponent<IngameUI>().headStartWaitTime = 3f;
			play.Tap();
			play.Click("HeadStart");
			play.Wait(2.2f);
			Assert.Equal(0, Scores.current);
			play.Wait(0.3f);
			Assert.Equal(5, Scores.current);

			play.Click("HeadStart");
			play.Wait(3f);
			Assert.Equal(10, Scores.current);
		}
	}

	[Fact]
	public void PauseCountsDownThreeSecondsBeforePlayGoesOn()
	{
		using (var play = new Play())
		{
			play.Wait(5f);
			Assert.Null(Host.Find("Resume"));
			play.Tap();
			play.Click("Pause");
			Assert.Equal("3", play.Label("PauseCountdown"));
			Assert.Equal(0f, Time.timeScale);
			float line = DeathSomething.This.transform.position.y;
			play.Wait(2f);
			// The line does not move during the two-second wait, so the pause stops it as well as
			// time.
			Assert.Equal(line, DeathSomething.This.transform.position.y);

			play.Click("Resume");
			play.Wait(0.5f);
			// After Resume the label counts down once a second: 2 at 0.5 s, 1 at 1.5 s, and gone
			// with timeScale back to 1 by 2.1 s.
			Assert.Equal("2", play.Label("PauseCountdown"));
			play.Wait(1f);
			Assert.Equal("1", play.Label("PauseCountdown"));
			play.Wait(0.6f);
			Assert.Null(Host.Find("PauseCountdown"));
			Assert.Null(Host.Find("Resume"));
			Assert.Equal(1f, Time.timeScale);

			// The pause and resume commands must act like the buttons. Waiting 2.2 s is longer
			// than the 2.1 s the button path needed.
			Program.Run("pause");
			Assert.Equal(0f, Time.timeScale);
			Program.Run("resume");
			play.Wait(2.2f);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void JellyBrosShowTheTutorialThenJumpByTheHalfTapped()
	{
		using (var play = Play.With(info => {
			// The saved flag together with skin 0 puts the bros forward in the showroom.
			info.SetBool("jellybroslasttime", true);
			info.SetInt("skin", 0);
		}))
		{
			play.Wait(1f);
			Assert.True(Showroom.brosSelected);
			play.Tap();
			Assert.NotNull(Host.Find("BrosHelpAll"));
			play.Wait(3f);
			Assert.True(GameState.jellyBroTutor);
			Assert.True(play.Shows("BrosTap2Play"));

			play.Tap();
			play.Wait(1f);
			Assert.Null(Host.Find("BrosHelpFirst"));
			Assert.Null(Host.Find("BrosTap2Play"));
			Avatar[] bros = { Avatar.MainAvatar, null };
			// Any Avatar with a parent other than MainAvatar is taken as the second bro; if
			// several match, the last one found wins.
			foreach (GameObject go in Host.objects)
				if (go.GetComponent<Avatar>() != null && go.GetComponent<Avatar>().parent != null && go.GetComponent<Avatar>() != bros[0])
					bros[1] = go.GetComponent<Avatar>();
			Avatar left = bros[0].transform.position.x < bros[1].transform.position.x ? bros[0] : bros[1];
			Avatar right = left == bros[0] ? bros[1] : bros[0];

			// A tap at a quarter of the width must lift only the bro on the left. A tap at three
			// quarters, 0.2 s later, lifts the right one.
			play.Tap(0.25f);
			Assert.True(left.GetComponent<Rigidbody>().velocity.y > 1f);
			Assert.True(Mathf.Abs(right.GetComponent<Rigidbody>().velocity.y) < 1f);
			play.Wait(0.2f);
			play.Tap(0.75f);
			Assert.True(right.GetComponent<Rigidbody>().velocity.y > 1f);
		}
	}
}
