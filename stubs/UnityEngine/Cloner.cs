// Stand-in for Unity's serializer as Instantiate and AddComponent use it: serialized fields are copied or given
// empty defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
					{
						yield return field;
					}
				}
			}
		}

		/// <summary>
		/// Like Unity's serializer, a new component's null lists, arrays and UnityEvents hold empty ones.
		/// </summary>
		internal static void FillSerializedDefaults(Component component)
		{
			foreach (FieldInfo field in SerializedFields(component.GetType()).Where(f => f.GetValue(component) == null))
			{
				Type type = field.FieldType;
				if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || typeof(UnityEventBase).IsAssignableFrom(type))
				{
					field.SetValue(component, Activator.CreateInstance(type));
				}
			}
		}

		/// <summary>
		/// Copies a hierarchy: each component is a new instance with its serialized fields copied, and
		/// references into the original hierarchy point at the clone's counterparts.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			Engine.Deferring++;
			GameObject clone = CloneTree(original, null, map);
			foreach (var pair in map.Where(p => p.Key is Component))
			{
				foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
				{
					field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map));
				}
			}
			Engine.Deferring--;
			clone.name = original.name + "(Clone)";
			if (clone.activeInHierarchy) Engine.Awake(clone);
			return clone;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = original.transform is RectTransform ? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
			go.SetActive(original.activeSelf);
			go.transform.SetParent(parent, false);
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component component in original.Components.Where(c => !(c is Transform)))
			{
				map[component] = go.AttachNew(component.GetType());
			}
			foreach (Transform child in original.transform.Children)
			{
				CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj) return map.TryGetValue(obj, out Object counterpart) ? counterpart : obj;
			if (value is UnityEventBase) return Activator.CreateInstance(value.GetType());
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}
}
