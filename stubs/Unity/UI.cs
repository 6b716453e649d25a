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

		public void AddListener(UnityAction _call) => listeners.Add(_call);
		public void RemoveListener(UnityAction _call) => listeners.Remove(_call);
		public void RemoveAllListeners() => listeners.Clear();

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized]
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> _call) => listeners.Add(_call);
		public void RemoveListener(UnityAction<T0> _call) => listeners.Remove(_call);

		public void Invoke(T0 _arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(_arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData _eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData _eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData _eventData);
	}

	public enum EventTriggerType
	{
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4
	}

	/// <summary>Hands the pointer events on its object to the callbacks set for them.</summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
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

		void execute(EventTriggerType _id, BaseEventData _data)
		{
			foreach (Entry e in triggers.ToArray())
			{
				if (e.eventID == _id)
					e.callback.Invoke(_data);
			}
		}

		public void OnPointerDown(PointerEventData _eventData) => execute(EventTriggerType.PointerDown, _eventData);
		public void OnPointerUp(PointerEventData _eventData) => execute(EventTriggerType.PointerUp, _eventData);
		public void OnPointerClick(PointerEventData _eventData) => execute(EventTriggerType.PointerClick, _eventData);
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

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public bool raycastTarget { get; set; } = true;
	}

	public class Image : Graphic
	{
		[SerializeField]
		private Sprite m_Sprite;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float alphaHitTestMinimumThreshold { get; set; }

		public float fillAmount { get; set; } = 1f;
	}

	public class Text : Graphic
	{
		[SerializeField]
		private string m_Text = "";

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class Selectable : MonoBehaviour
	{
		internal static Selectable selected;

		[SerializeField]
		private bool m_Interactable = true;

		[SerializeField]
		private Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Graphic targetGraphic
		{
			get { return m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>(); }
			set { m_TargetGraphic = value; }
		}

		public Image image => targetGraphic as Image;

		public bool IsInteractable()
		{
			return m_Interactable && isActiveAndEnabled;
		}

		public virtual void Select()
		{
			selected = this;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public virtual void OnPointerClick(PointerEventData _eventData)
		{
			if (IsInteractable())
				m_OnClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		[SerializeField]
		private float m_MinValue;

		[SerializeField]
		private float m_MaxValue = 1f;

		[SerializeField]
		private float m_Value;

		public float minValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; }
		}

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
		}

		public float normalizedValue
		{
			get { return m_MaxValue == m_MinValue ? 0f : (m_Value - m_MinValue) / (m_MaxValue - m_MinValue); }
			set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * value; }
		}
	}

	public class CanvasScaler : Behaviour
	{
		[SerializeField]
		private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}

		public float matchWidthOrHeight { get; set; }
	}
}
