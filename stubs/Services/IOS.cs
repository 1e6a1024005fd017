// Stand-in for the iOS native plug-in: no App Store here; URLs are printed, and the store
// product view fails to load, telling its listeners on a later frame.
using System;
using System.Collections.Generic;

public static class ISN_Singleton<T> where T : new()
{
	static readonly Lazy<T> created = new Lazy<T>(() => new T());

	public static T instance => created.Value;
}

public class IOSSharedApplication
{
	public void OpenUrl(string url)
	{
		Console.WriteLine("[url] " + url);
	}
}

public class IOSStoreProductView
{
	const string LoadFailed = "product_view_load_failed";

	readonly string[] productIds;
	readonly Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

	public IOSStoreProductView(string[] ids)
	{
		productIds = ids;
	}

	public void addEventListener(string eventName, Action handler)
	{
		if (!listeners.TryGetValue(eventName, out var list))
			listeners[eventName] = list = new List<Action>();
		list.Add(handler);
		Console.WriteLine("[store] listening for " + eventName);
	}

	public void Load()
	{
		Console.WriteLine("[store] product view " + string.Join(",", productIds) + ": no store here, load failed");
		UnityEngine.Host.Later(() => Dispatch(LoadFailed));
	}

	void Dispatch(string eventName)
	{
		if (listeners.TryGetValue(eventName, out var list))
			foreach (var handler in list.ToArray())
				handler();
	}
}
