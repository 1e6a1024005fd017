/*
 * Runs whole launches of the game through Play and checks what reaches the save and the screen.
 * GameInfo values come back through Saved, and a save file holding an unexpected type is set aside
 * in favour of a first-launch supply. After a Relaunch the switches and the first jelly return,
 * and an older save keeps its selected skin. Escape sets Host.quit and writes analytics lines to
 * the output.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void SavedProgressComesBackThroughGameInfo()
	{
		using (var play = new Play())
		{
			var info = new GameInfo();
			info.SetInt("clkt", 7);
			info.SetBool("mute_music", true);
			info.SetFloat("anlt_avrg_scr", 2.5f);
			info.SetStrings("avlsk", new[] { "Jelly1", "Jelly3" });
			info.Save();

			GameInfo loaded = play.Saved();
			Assert.Equal(7, loaded.GetInt("clkt"));
			Assert.True(loaded.GetBool("mute_music"));
			Assert.Equal(2.5f, loaded.GetFloat("anlt_avrg_scr"));
			Assert.Equal(new[] { "Jelly1", "Jelly3" }, loaded.GetStrings("avlsk"));
			// A key that was never set reads back as 0 for an int and as null for a string list.
			Assert.Equal(0, loaded.GetInt("missing"));
			Assert.Null(loaded.GetStrings("missing"));
		}
	}

	[Fact]
	public void ASaveHoldingAnotherTypeIsRefused()
	{
		string folder = Directory.CreateTempSubdirectory("jelly-").FullName;
		// The List<int> entry makes the file unacceptable as a save, so the stored 5 coins must
		// not come back.
		var table = new Hashtable { { "clkt", 5 }, { "list", new System.Collections.Generic.List<int> { 1 } } };
		using (FileStream file = File.Create(Path.Combine(folder, "gameinfo.dat")))
			new BinaryFormatter().Serialize(file, table);

		using (var play = new Play(folder))
		{
			play.Wait(5f);
			Assert.Equal("150", play.Label("Coins"));
			// The game starts as on a first launch: the supply of 150 coins replaces the refused
			// save and is written back.
			Assert.Equal(150, play.Saved().GetInt("clkt"));
		}
	}

	[Fact]
	public void FirstLaunchGivesTheSupplyAndCraftsTheFirstJelly()
	{
		using (var play = new Play())
		{
			// The first jelly appears at once, while TapToPlay shows only after the five-second
			// wait.
			Assert.Contains("Jelly1(Clone)", play.Screen);
			Assert.False(play.Shows("TapToPlay"));
			play.Wait(5f);

			Assert.True(play.Shows("TapToPlay"));
			Assert.Equal("150", play.Label("Coins"));
			GameInfo saved = play.Saved();
			Assert.Equal(150, saved.GetInt("clkt"));
			Assert.Equal(new[] { "Jelly1" }, saved.GetStrings("avlsk"));
		}
	}

	[Fact]
	public void ProgressAndSwitchesComeBackOnTheNextLaunch()
	{
		using (var play = new Play())
		{
			play.Wait(5f);
			play.Click("Sounds");
			play.Click("Music");
			// The short wait lets both clicks take effect before the button sprite is read.
			play.Wait(0.1f);
			Assert.Equal("main_icon_sound_off", Host.Find("Sounds").GetComponent<UIButton>().normalSprite);

			play.Relaunch();
			play.Wait(1f);

			Assert.Equal("main_icon_sound_off", Host.Find("Sounds").GetComponent<UIButton>().normalSprite);
			Assert.Equal("main_icon_music_off", Host.Find("Music").GetComponent<UIButton>().normalSprite);
			Assert.Equal("150", play.Label("Coins"));
			Assert.Equal("Jelly1(Clone)", play.Jelly.name);
			Assert.Contains("jelly bros", play.Screen);
			Assert.Contains("unknown jelly", play.Screen);
		}
	}

	[Fact]
	public void ASaveFromBeforeTheBrosSlotKeepsItsSelectedJelly()
	{
		using (var play = Play.With(info => {
			info.SetStrings("avlsk", new[] { "Jelly1", "Jelly2" });
			info.SetInt("skin", 1);
		}))
		{
			play.Wait(1f);
			Assert.Equal("Jelly2(Clone)", play.Jelly.name);
			// Passes whether the slot flag was written to the save or is held only in GameState.
			Assert.True(play.Saved().GetBool("jellybroslasttime") || GameState.jellyBrosLastTime);
		}
	}

	[Fact]
	public void EscapeQuitsAndReportsTheSession()
	{
		using (var play = new Play())
		{
			play.Wait(1f);
			// Sends the Escape key to the running game, as a player would.
			Program.Run("key Escape");

			Assert.True(Host.quit);
			Assert.Contains("[analytics] QuitOn_ReplayLess5", play.Output);
			Assert.Contains("[analytics] SessionsSinceStart 0", play.Output);
		}
	}
}
