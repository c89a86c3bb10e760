// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData and EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public InputButton button { get; set; }
	}

	/// <summary>
	/// This stub has only enter and exit, so an EventTrigger answers just those, unlike Unity's,
	/// which also handles down, up, click, drag, scroll and more.
	/// </summary>
	public enum EventTriggerType { PointerEnter, PointerExit }

	// The pointer events of its object, each with the calls the editor set for it.
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
			// Instantiate's copy: the calls bound to the copied objects.
			internal Entry Copy(Func<object, object> remap)
			{
				Entry e = new Entry { eventID = eventID };
				callback.CopyPersistentCalls(e.callback, remap);
				return e;
			}
		}
		public List<Entry> triggers = new List<Entry>();
		void Execute(EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers) if (e.eventID == id) e.callback.Invoke(data); }
		public void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
	}
}
