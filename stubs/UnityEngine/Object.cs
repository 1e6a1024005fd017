// Stand-in for UnityEngine.Object: a destroyed object reads as null; Destroy takes effect at the
// end of the frame; Instantiate copies a GameObject's hierarchy as Unity's serialisation does (public fields, and
// every field of the stand-ins' own components).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string objectName = "";
		[NonSerialized] internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objectName; }
			// On a component, this setter only fills objectName, which the getter above never
			// reads for components; in Unity, setting a component's name renames its GameObject.
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		/// <summary>
		/// This is reference equality only, so a destroyed object never equals null here; Unity's
		/// Equals uses the same null-aware comparison as ==.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		public static void Destroy(Object obj)
		{
			if ((object)obj != null)
				Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			go.kept = true;
		}

		public static Object Instantiate(Object original)
		{
			Transform t = Root(original).transform;
			return Clone(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		static GameObject Root(Object original)
		{
			return original as GameObject ?? ((Component)original).gameObject;
		}

		static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = Root(original);
			GameObject copy = CloneTree(source, null, map);
			var pairs = new List<KeyValuePair<Object, Object>>(map);
			foreach (var pair in pairs)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Refresh(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.parentTransform = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unlike Unity, a readonly field passes this test and is copied. A non-public
					// field of a class outside this assembly is skipped even where Unity would
					// serialise it for [SerializeField].
					if (f.IsNotSerialized || !(f.IsPublic || t.Assembly == typeof(Object).Assembly))
						continue;
					object value;
					if (CopyValue(f.GetValue(source), map, out value))
						f.SetValue(copy, value);
				}
			}
		}

		// Copies a serialised value: references into the copied hierarchy point at the copies.
		static bool CopyValue(object value, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || value.GetType().IsValueType)
				return true;
			if (value is Object o)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped))
					copy = mapped;
				return true;
			}
			Type type = value.GetType();
			if (value is Array array)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (CopyValue(array.GetValue(i), map, out item))
						result.SetValue(item, i);
				}
				copy = result;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var result = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
				{
					object item;
					CopyValue(element, map, out item);
					result.Add(item);
				}
				copy = result;
				return true;
			}
			if (!type.IsSerializable || value is Delegate)
				return false;
			copy = Activator.CreateInstance(type, true);
			CopyFields(value, copy, map);
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
