// Stand-in for Unity's UI and event system: nothing is drawn; graphics keep their colour, sprite,
// fill and text, a Button runs its onClick when submitted, and ExecuteEvents calls every handler of
// that kind on the object.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction a in listeners.ToArray()) {
				a();
			}
		}
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			listeners.Add(call);
		}

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> a in listeners.ToArray()) {
				a(arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {
	}

	public interface ISubmitHandler : IEventSystemHandler {
		void OnSubmit(BaseEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler {
		void OnDrag(PointerEventData eventData);
	}

	public enum EventTriggerType {
		Drag
	}

	/// <summary>
	/// Calls the callbacks of its entries for the pointer events it gets.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IDragHandler {
		public class TriggerEvent : UnityEvent<BaseEventData> {
		}

		public class Entry {
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public void OnDrag(PointerEventData eventData) {
			foreach (Entry e in triggers) {
				if (e.eventID == EventTriggerType.Drag) {
					e.callback.Invoke(eventData);
				}
			}
		}
	}

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) {
		}
	}

	public class PointerEventData : BaseEventData {
		public Vector2 scrollDelta { get; set; }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
		}
	}

	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get; private set; }

		void OnEnable() {
			current = this;
		}
	}

	public static class ExecuteEvents {
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<ISubmitHandler> submitHandler {
			get { return (handler, data) => handler.OnSubmit(data); }
		}

		public static EventFunction<IDragHandler> dragHandler {
			get { return (handler, data) => handler.OnDrag((PointerEventData)data); }
		}

		/// <summary>
		/// Calls the function on every active, enabled handler of that kind on the object; true if
		/// there was one.
		/// </summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler {
			if (target == null || !target.activeInHierarchy) {
				return false;
			}
			bool handled = false;
			foreach (Component c in target.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (c is T && !c.destroyed && (b == null || b.enabled)) {
					functor((T)(object)c, eventData);
					handled = true;
				}
			}
			return handled;
		}
	}
}

namespace UnityEngine.UI {
	public abstract class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic {
		float fillAmountField = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount {
			get { return fillAmountField; }
			set { fillAmountField = Mathf.Clamp01(value); }
		}
	}

	public class Text : Graphic {
		public string text { get; set; }
	}

	public class Button : MonoBehaviour, ISubmitHandler {
		public class ButtonClickedEvent : UnityEvent {
		}

		readonly ButtonClickedEvent onClickField = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return onClickField; } }

		public void OnSubmit(BaseEventData eventData) {
			onClickField.Invoke();
		}
	}

	/// <summary>
	/// Scrolling moves its normalized position (0 at the start of the content, 1 at its end) by the
	/// scroll delta over the content's width, and tells onValueChanged.
	/// </summary>
	public class ScrollRect : MonoBehaviour {
		public float contentWidth = 1000f;
		public float scrollSensitivity = 1f;
		Vector2 position;
		readonly UnityEvent<Vector2> onValueChangedField = new UnityEvent<Vector2>();

		public UnityEvent<Vector2> onValueChanged { get { return onValueChangedField; } }

		public Vector2 normalizedPosition {
			get { return position; }
			set {
				position = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				onValueChangedField.Invoke(position);
			}
		}

		public void OnScroll(PointerEventData data) {
			normalizedPosition = position + new Vector2(-data.scrollDelta.x * scrollSensitivity / contentWidth, 0f);
		}
	}
}
