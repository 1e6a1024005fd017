// The console start: loads level 0 and plays the commands typed on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game from a console: Main launches with a save folder taken from the first argument, or
/// "save", and then plays one typed command per line. It stops at end of input, on quit, or when
/// the game itself quits, and makes sure Host.Quit runs once. Each command feeds Host a touch, key,
/// click or pause change and then advances one or more frames, so its effects are visible to the
/// next command. Show prints the visible widgets and then the positions of jellies, platforms,
/// coins, the death line and the camera.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed for any unknown command word.
	/// </summary>
	const string Usage = "commands: wait S | tap [X] | press [X] | release [X] | drag DX | click NAME | key NAME | pause | resume | screen | quit";

	public static void Main(string[] args)
	{
		// A relative folder such as "save" is made absolute against the current directory.
		Launch(args.Length > 0 ? args[0] : "save");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
			if (!Run(line.Trim()))
				break;
		// Reached when input ends without quit, so the game still gets its single Quit.
		if (!Host.quit)
			Host.Quit();
	}

	public static void Launch(string saveFolder)
	{
		Host.Reset(Path.GetFullPath(saveFolder));
		Levels.Register();
		Host.Load(0);
		// One frame after loading lets the first level's objects start before any command runs.
		Host.Frame();
	}

	/// <summary>
	/// X is a fraction of the screen width, 0.5 when omitted; "tap 0.25" on an 800-wide screen
	/// presses at x 200. Y is always mid-height.
	/// </summary>
	static Vector2 At(string[] words, int index, float x = 0.5f)
	{
		if (words.Length > index)
			x = float.Parse(words[index], CultureInfo.InvariantCulture);
		return new Vector2(x * Screen.width, Screen.height * 0.5f);
	}

	// Plays one command; false for quit.
	public static bool Run(string line)
	{
		// Extra spaces are dropped, so a blank line yields no words and falls into the "" case.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0])
		{
			case "": break;
			case "quit": Host.Quit(); return false;
			case "wait": Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "tap": Host.Press(At(words, 1)); Host.Frame(); Host.Release(); Host.Frame(); break;
			case "press": Host.Press(At(words, 1)); Host.Frame(); break;
			case "release": Host.MoveTouch(At(words, 1)); Host.Release(); Host.Frame(); break;
			case "drag": Drag(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "click": Click(words[1]); break;
			// Key names are matched without regard to case, so "space" works as well as "Space".
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
			case "pause": Host.Pause(true); Host.Frame(); break;
			case "resume": Host.Pause(false); Host.Frame(); break;
			case "screen": Console.Write(Show()); break;
			default: Console.WriteLine(Usage); break;
		}
		return true;
	}

	static void Drag(float dx)
	{
		Vector2 from = At(new string[0], 0);
		Host.Press(from);
		// The drag takes 12 frames; dx 0.5 on an 800-wide screen ends 400 px right of centre,
		// moving about 33.3 px per frame.
		for (int i = 1; i <= 12; i++)
		{
			Host.Frame();
			Host.MoveTouch(from + new Vector2(dx * Screen.width * i / 12f, 0f));
		}
		Host.Release();
		Host.Frame();
	}

	static void Click(string name)
	{
		GameObject button = Host.Find(name);
		if (button == null || button.GetComponent<UIButton>() == null)
			Console.WriteLine("no button " + name + " on the screen");
		else
			button.SendMessage("OnClick");
		Host.Frame();
	}

	static void Key(KeyCode key)
	{
		// Press and release each get their own frame, so a script sees the key down for one frame.
		Host.Key(key, true);
		Host.Frame();
		Host.Key(key, false);
		Host.Frame();
	}

	// What a player would see: labels and buttons that show, then the scene's heights.
	public static string Show()
	{
		var text = new System.Text.StringBuilder();
		foreach (GameObject go in Host.objects.Where(o => o.activeInHierarchy))
		{
			var widget = go.GetComponent<UIWidget>();
			var button = go.GetComponent<UIButton>();
			// Widgets at half alpha or less count as hidden, such as one fading out.
			if (widget == null || widget.alpha <= 0.5f)
				continue;
			if (widget is UILabel label)
				text.AppendLine("label " + go.name + ": " + label.text);
			if (button != null)
				text.AppendLine("button " + go.name + (button.isEnabled ? "" : " (disabled)"));
		}
		foreach (GameObject go in Host.objects.Where(o => o.activeInHierarchy))
		{
			var avatar = go.GetComponent<Avatar>();
			if (avatar != null && avatar.jellyBros)
				text.AppendLine(Place("jelly bros", go));
			else if (avatar != null)
				text.AppendLine(Place("jelly " + go.name + (avatar.showRoom ? "" : " (selected)") + (avatar.isDead ? " (dead)" : ""), go));
			else if (go.GetComponent<Collider>() != null && Move.FindMove(go) != null)
				text.AppendLine(Place("platform " + go.name, go));
			else if (go.GetComponent<Collectable>() != null)
				text.AppendLine(Place("coin", go));
			else if (go.GetComponent<UnknownAvatar>() != null)
				text.AppendLine(Place("unknown jelly", go));
		}
		text.AppendLine(Place("death line", DeathSomething.This.gameObject));
		text.AppendLine(Place("camera", Camera.main.gameObject));
		return text.ToString();
	}

	static string Place(string what, GameObject go)
	{
		Vector3 p = go.transform.position;
		// Invariant culture keeps the dot as the decimal mark, giving two decimals such as "x 3.00
		// y -0.25".
		return string.Format(CultureInfo.InvariantCulture, "{0} at x {1:0.00} y {2:0.00}", what, p.x, p.y);
	}
}
