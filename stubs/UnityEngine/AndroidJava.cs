// Stand-in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject): no Java here; nothing
// is executed and no network is used, the calls are only printed.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public string Name { get; }

		public AndroidJavaObject(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string field)
		{
			Console.WriteLine("[java] get " + Name + "." + field);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(Name + "." + field);
			return default(T);
		}

		public void CallStatic(string method, params object[] args)
		{
			string list = string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
			Console.WriteLine("[java] call " + Name + "." + method + "(" + list + ")");
		}
	}
}
