// Stand-in for NGUI's EventDelegate: a target behaviour and the name of a method on it,
// called by reflection (public or not, no arguments, declared on the type or a base type).
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public
		| BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public MonoBehaviour target;
	public string methodName;

	public EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName))
			return;
		MethodInfo method = FindMethod(target.GetType(), methodName);
		if (method == null)
			throw new MissingMethodException(target.GetType().Name, methodName);
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(name, Flags, null, Type.EmptyTypes, null);
			if (method != null)
				return method;
		}
		return null;
	}
}
