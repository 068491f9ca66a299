// Stand-in for the Unity engine, written for this project (not Unity's code): Instantiate.
// A deep copy of an object tree: the fields that Unity serializes are copied, and references to
// objects inside the tree point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Clone
	{
		internal static Object Copy(Object original, Vector3? position, Quaternion rotation, bool place)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source.transform, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			if (place) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			PlayerLoop.Enter(copy);
			return map[original];
		}

		static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.gameObject;
			GameObject to = new GameObject(from.name, true);
			to.tag = from.tag;
			to.layer = from.layer;
			to.active = from.active;
			map[from] = to;
			map[source] = to.transform;
			foreach (Component c in from.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = to;
				to.components.Add(n);
				map[c] = n;
			}
			to.transform.SetParentKeepLocal(parent);
			foreach (Transform child in source.Children()) CopyTree(child, to.transform, map);
			return to;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					// The engine's own components keep all their values; a script keeps what the inspector shows.
					bool engine = t.Assembly == typeof(Object).Assembly;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			Object o = value as Object;
			if ((object)o != null) { Object copy; return map.TryGetValue(o, out copy) ? copy : value; }
			Array array = value as Array;
			if (array != null)
			{
				Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(Map(array.GetValue(i), map), i);
				return result;
			}
			Type type = value.GetType();
			if (value is IList && type.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Map(item, map));
				return list;
			}
			if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// In this stub, a value that none of the cases above copies, such as a dictionary or
			// an instance of a class without the Serializable attribute, ends up shared by the
			// original and the clone. Unity does not serialize such fields, so its clone keeps the
			// value its own initializer gave.
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
