// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform and
// MonoBehaviour): a plain replacement that lets the game's scripts run outside Unity, not a rebuilt engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		internal bool Destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null and converts to false, as in Unity.
		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object obj ? this == obj : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		private static bool IsNull(Object obj)
		{
			return obj is null || obj.Destroyed;
		}

		/// <summary>
		/// The rotation argument is ignored, unlike Unity, which applies it to the clone.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject clone = Cloner.Clone(source);
			clone.transform.position = position;
			return original is GameObject ? clone as T : clone.GetComponent(original.GetType()) as T;
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.ActiveComponents().OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		private bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			Engine.Register(this);
			foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
			{
				AddComponent(type);
			}
		}

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (Destroyed) return;
			active = value;
			if (activeInHierarchy) Engine.Awake(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.Type) == null) AddComponent(required.Type);
			}
			Component component = AttachNew(type);
			Cloner.FillSerializedDefaults(component);
			if (component is MonoBehaviour && activeInHierarchy) Engine.Awake(this);
			return component;
		}

		internal Component AttachNew(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			Components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return Components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.Children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> Children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return Children.Count; }
		}

		/// <summary>
		/// World position here adds up only parent positions and scales, whereas Unity's also
		/// applies parent rotations, which this stub does not model.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Transform GetChild(int index)
		{
			return Children[index];
		}

		/// <summary>
		/// Keeping the world position restores only position and leaves localScale as it was,
		/// whereas Unity's SetParent with worldPositionStays also adjusts local scale and rotation.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.Children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.Children.Add(this);
			if (worldPositionStays) position = world;
		}

		/// <summary>
		/// A transform without a parent reports 0 here and is ignored by SetSiblingIndex below,
		/// whereas Unity orders parentless objects among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex()
		{
			return parentTransform == null ? 0 : parentTransform.Children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			parentTransform.Children.Remove(this);
			parentTransform.Children.Insert(Math.Min(index, parentTransform.Children.Count), this);
		}
	}

	public class RectTransform : Transform
	{
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it runs no callbacks, unlike Unity's property, which
		/// calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken;
		internal bool Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.FindMessage(GetType(), methodName).Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.StopCoroutines(c => c == routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(c => c.Owner == this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
			Type = type;
		}

		public Type Type { get; private set; }
	}
}
