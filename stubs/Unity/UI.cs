// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the pointer events
// that the EventSystem hands to UI objects (UnityEngine.EventSystems). Nothing is drawn: a UI
// element keeps its state, and the host's clicks and presses reach its handlers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 _arg0);

	[Serializable]
	public class UnityEvent
	{
		// Listeners added from code are not serialized, so a copied object starts without them.
		[NonSerialized]
		readonly List<UnityAction> listeners = new List<UnityAction>();

		// Calls that the scene file sets are serialized, so a copy calls them on the copies of
		// their targets; Host.Listen adds them.
		[SerializeField]
		internal List<PersistentCall> calls = new List<PersistentCall>();

		public void AddListener(UnityAction _call) => listeners.Add(_call);

		public void Invoke()
		{
			foreach (PersistentCall c in calls.ToArray())
				c.target.GetType().GetMethod(c.method, c.argument == null ? Type.EmptyTypes : new[] { c.argument.GetType() }).Invoke(c.target, c.argument == null ? null : new[] { c.argument });
			Array.ForEach(listeners.ToArray(), call => call());
		}
	}

	// A method of a scene object, called with at most one fixed argument.
	[Serializable]
	class PersistentCall
	{
		public Object target;
		public string method;
		public object argument;
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized]
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> _call) => listeners.Add(_call);
		public void Invoke(T0 _arg0) => Array.ForEach(listeners.ToArray(), call => call(_arg0));
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData _eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData _eventData);
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData _eventData);
	}

	public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4 }

	/// <summary>Hands the pointer events on its object to the callbacks set for them.</summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void execute(EventTriggerType _id, BaseEventData _data) => triggers.FindAll(e => e.eventID == _id).ForEach(e => e.callback.Invoke(_data));

		public void OnPointerDown(PointerEventData _eventData) => execute(EventTriggerType.PointerDown, _eventData);
		public void OnPointerUp(PointerEventData _eventData) => execute(EventTriggerType.PointerUp, _eventData);
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public virtual Color color { get => m_Color; set => m_Color = value; }
	}

	public class Image : Graphic
	{
		[SerializeField]
		private Sprite m_Sprite;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public float alphaHitTestMinimumThreshold { get; set; }
	}

	public class Text : Graphic
	{
		[SerializeField]
		private string m_Text = "";

		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	public class Selectable : MonoBehaviour
	{
		internal static Selectable selected;

		[SerializeField]
		private bool m_Interactable = true;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Image image => GetComponent<Image>();
		public bool IsInteractable() => m_Interactable && isActiveAndEnabled;
		public virtual void Select() => selected = this;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick => m_OnClick;

		public virtual void OnPointerClick(PointerEventData _eventData)
		{
			if (IsInteractable())
				m_OnClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		[SerializeField]
		private float m_MinValue = 0f, m_MaxValue = 1f, m_Value;

		public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
	}

	public class CanvasScaler : Behaviour
	{
		[SerializeField]
		private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

		public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
		public float matchWidthOrHeight { get; set; }
	}
}
