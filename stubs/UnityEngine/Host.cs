// The host's side of the engine stand-in (not part of Unity): the start and the tests use it to
// register levels, load one, step frames, touch, press keys, pause, resume and quit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		static List<Action> later = new List<Action>();

		// A service's callback, delivered at the start of the next frame.
		internal static void Later(Action action)
		{
			later.Add(action);
		}
	}
}
