// Stand-in for Unity's engine: UnityEvent/UnityAction (with the editor's persistent listeners), EventTrigger, and the UI's Text, Image, Button
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> calls = new List<PersistentCall>();
		public int GetPersistentEventCount() => calls.Count;

		internal void AddCall(UnityAction call)
		{
			if (!(call.Target is Object t)) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object");
			calls.Add(new PersistentCall { target = t, methodName = call.Method.Name });
		}

		protected void InvokePersistent()
		{
			foreach (var c in calls.ToList())
			{
				if (!c.target) continue;
				MethodInfo m = null;
				for (var t = c.target.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == c.methodName && i.GetParameters().Length == 0);
				if (m == null) { Debug.LogError("Persistent listener " + c.methodName + " not found on " + c.target); continue; }
				m.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() { InvokePersistent(); foreach (var l in listeners.ToList()) l(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg0) { InvokePersistent(); foreach (var l in listeners.ToList()) l(arg0); }
	}
}

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddCall(call);
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem { }
	public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	/// <summary>
	/// This stub implements no event handler interfaces, so nothing ever invokes its entries'
	/// callbacks, unlike Unity, where the event system runs each entry whose eventID matches the
	/// event.
	/// </summary>
	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour { public Color color = Color.white; }

	public class Text : Graphic
	{
		string t = "";
		public string text { get => t; set => t = value ?? ""; }
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite sprite;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f),
			pressedColor = new Color(0.78f, 0.78f, 0.78f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
	}

	/// <summary>
	/// Nothing here calls onClick.Invoke, unlike Unity, where a pointer click or submit on an
	/// active, interactable button invokes it.
	/// </summary>
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
