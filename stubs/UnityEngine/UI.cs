// Stand-in for Unity's UI, events and event-system types: the state and listeners the scripts use; the host clicks
// buttons by invoking onClick, as Unity's event system would.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
	}

	/// <summary>
	/// Only AddListener and Invoke exist in this stub; Unity's UnityEvent also has RemoveListener
	/// and RemoveAllListeners.
	/// </summary>
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> Calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			Calls.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in Calls.ToArray()) call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			Calls.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls.ToArray()) call(arg0);
		}
	}

	public class UnityEvent<T0, T1> : UnityEventBase
	{
		private readonly List<UnityAction<T0, T1>> Calls = new List<UnityAction<T0, T1>>();

		public void AddListener(UnityAction<T0, T1> call)
		{
			Calls.Add(call);
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (UnityAction<T0, T1> call in Calls.ToArray()) call(arg0, arg1);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent : UnityEvent
		{
		}
	}

	public class Toggle : Selectable
	{
		[SerializeField] private bool isOnValue;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return isOnValue; }
			set
			{
				if (isOnValue == value) return;
				isOnValue = value;
				onValueChanged.Invoke(value);
			}
		}

		public class ToggleEvent : UnityEvent<bool>
		{
		}
	}

	/// <summary>
	/// This stub has no value property; in Unity, setting Scrollbar.value raises onValueChanged.
	/// </summary>
	public class Scrollbar : Selectable
	{
		public ScrollEvent onValueChanged = new ScrollEvent();

		public class ScrollEvent : UnityEvent<float>
		{
		}
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public interface IDropHandler
	{
		void OnDrop(PointerEventData eventData);
	}

	public class Physics2DRaycaster : MonoBehaviour
	{
	}
}
