// The host's side of the engine stand-in (not part of Unity): the start and the tests use it to
// register levels, load one, step frames, touch, press keys, pause, resume and quit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		static List<Action> later = new List<Action>();
		static Vector2 touch;

		public static bool quit { get { return Engine.quit; } }
		public static IEnumerable<GameObject> objects { get { return Engine.objects.ToArray(); } }

		// A new run of the player: no objects, no levels, time at zero, saves in saveFolder.
		public static void Reset(string saveFolder)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.transform.parent == null)
					Engine.Destroy(go);
			Engine.FlushDestroys();
			Engine.routines.Clear();
			Engine.levels.Clear();
			Engine.levelToLoad = -1;
			Engine.quitRequested = Engine.quit = false;
			later.Clear();
			Time.time = Time.realtimeSinceStartup = Time.fixedPending = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Physics.Reset();
			UICamera.fallThrough = null;
			UICamera.currentTouch = null;
			AndroidInAppPurchaseManager.Reset();
			GooglePlayConnection.Reset();
			GooglePlayManager.Reset();
			Heyzap.HZIncentivizedAd.Reset();
			System.IO.Directory.CreateDirectory(saveFolder);
			Application.persistentDataPath = saveFolder;
		}

		public static void AddLevel(Action build)
		{
			Engine.levels.Add(build);
		}

		public static void Load(int level)
		{
			Engine.Load(level);
		}

		// A service's callback, delivered at the start of the next frame.
		internal static void Later(Action action)
		{
			later.Add(action);
		}

		internal static void Deliver()
		{
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action action in due)
				action();
		}

		public static void Frame()
		{
			if (!quit)
				Engine.Frame();
		}

		public static void Wait(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.unscaledDelta); i > 0 && !quit; i--)
				Frame();
		}

		public static void Press(Vector2 position)
		{
			touch = position;
			Input.mousePosition = position;
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = position };
			Send("OnPress", true);
		}

		public static void MoveTouch(Vector2 position)
		{
			Vector2 delta = position - touch;
			touch = position;
			Input.mousePosition = position;
			UICamera.currentTouch.pos = position;
			Send("OnDrag", delta);
		}

		public static void Release()
		{
			Send("OnPress", false);
			UICamera.currentTouch = null;
		}

		static void Send(string message, object arg)
		{
			if (UICamera.fallThrough != null)
				UICamera.fallThrough.SendMessage(message, arg);
		}

		public static void Key(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		// The app goes to the background (true) or comes back (false).
		public static void Pause(bool paused)
		{
			Engine.SendAll("OnApplicationPause", paused);
		}

		public static void Quit()
		{
			Application.Quit();
			Engine.Frame();
		}

		// The active object of that name, as a player could reach it.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}
}
