using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One launch of the game through the start's levels, in a fresh save folder, with the printed
// service lines captured.
public sealed class Play : IDisposable
{
	public readonly string folder;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Play(string saveFolder = null)
	{
		folder = saveFolder ?? Path.Combine(Path.GetTempPath(), "jelly-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(output);
		Relaunch();
	}

	// The app starts anew on the same save folder.
	public void Relaunch()
	{
		GameState.forceLevel = -1;
		GameState.playedThisLevel = 0;
		GameState.navigateToJellyCraft = false;
		GameState.lastPlayedLevels.Clear();
		Program.Launch(folder);
	}

	public string Output { get { return output.ToString(); } }
	public string Screen { get { return Program.Show(); } }

	public void Wait(float seconds) { Host.Wait(seconds); }
	public void Tap(float x = 0.5f) { Program.Run("tap " + x.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
	// Taps where the object shows across the screen (the jellies stand at mid height).
	public void TapOn(float worldX)
	{
		float halfWidth = 14f * Mathf.Tan(30f * Mathf.Deg2Rad) * UnityEngine.Screen.width / UnityEngine.Screen.height;
		Tap(0.5f + (worldX - Camera.main.transform.position.x) / (2f * halfWidth));
	}

	public void Click(string button) { Program.Run("click " + button); }

	public string Label(string name) { return Host.Find(name).GetComponent<UILabel>().text; }
	public bool Shows(string name)
	{
		GameObject go = Host.Find(name);
		return go != null && go.GetComponent<UIWidget>().alpha > 0.5f;
	}
	public bool Enabled(string button) { return Host.Find(button).GetComponent<UIButton>().isEnabled; }

	public GameInfo Saved()
	{
		var info = new GameInfo();
		info.Load();
		return info;
	}

	// A save made before launching, as an earlier session would have left it.
	public static Play With(Action<GameInfo> setUp)
	{
		string folder = Path.Combine(Path.GetTempPath(), "jelly-" + Guid.NewGuid().ToString("N"));
		Host.Reset(folder);
		var info = new GameInfo();
		info.SetInt("clkt", 500);
		info.SetStrings("avlsk", new[] { "Jelly1" });
		setUp(info);
		info.Save();
		return new Play(folder);
	}

	// A returning player with a best score of 3.
	public static Play Returning()
	{
		return With(info => info.SetInt("highscore", 3));
	}

	public void HeadStarts(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Click("HeadStart");
			Wait(0.5f);
		}
	}

	public Avatar Jelly { get { return Avatar.MainAvatar; } }

	// The newest platform as it slides in.
	public Transform Platform()
	{
		Transform newest = null;
		foreach (GameObject go in Host.objects)
			if (go.name == "Platform" && go.activeInHierarchy && (newest == null || go.transform.position.y >= newest.position.y))
				newest = go.transform;
		return newest;
	}

	// Jumps when the newest platform is about to slide under the jelly; true when it landed there.
	public bool JumpOnNext()
	{
		int score = Scores.current;
		float y = Jelly.transform.position.y;
		for (int i = 0; i < 600 && (Platform() == null || Platform().position.y < y || Mathf.Abs(Platform().position.x - Jelly.transform.position.x) > 5.2f); i++)
			Host.Frame();
		Tap();
		Wait(2f);
		return Scores.current > score;
	}

	public void Die()
	{
		for (int i = 0; i < 3600 && !Avatar.IsDead; i++)
			Host.Frame();
		Wait(3f);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Host.Reset(folder);
		Directory.Delete(folder, true);
	}
}
