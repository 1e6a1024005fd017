// Stand-in for the Android native plug-in (dialogs, immersive mode, rating page, sharing):
// no device here; each call is printed.
using System;

public static class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Console.WriteLine("[dialog] " + title + ": " + message);
	}
}

public class ImmersiveMode
{
	public static readonly ImmersiveMode instance = new ImmersiveMode();

	public void EnableImmersiveMode()
	{
		Console.WriteLine("[immersive] enabled");
	}
}

public static class AndroidNativeUtility
{
	public static void OpenAppRatingPage(string url)
	{
		Console.WriteLine("[rate] " + url);
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, UnityEngine.Texture2D texture, string packageNamePattern)
	{
		string picture = texture == null ? "no screenshot" : "screenshot " + texture.width + "x" + texture.height;
		Console.WriteLine("[share] " + caption + " | " + message + " | " + picture);
	}
}
