// Stand-in for Unity's EventSystems module: pointer events delivered to the handler interfaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { if (current == null) current = this; }
		void OnDisable() { if (current == this) current = null; }
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is dropped and no object keeps it, unlike Unity, whose
		/// BaseEventData keeps it for later use.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		/// <summary>
		/// Data of the wrong type becomes null here, and the handler then gets null, unlike Unity,
		/// where ExecuteEvents throws an ArgumentException for event data of the wrong type.
		/// </summary>
		static T Data<T>(BaseEventData d) where T : BaseEventData { return d as T; }
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(Data<PointerEventData>(d));
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(Data<PointerEventData>(d));
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(Data<PointerEventData>(d));
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(Data<PointerEventData>(d));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(Data<PointerEventData>(d));

		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return new List<T>();
			return target.m_components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
		}

		/// <summary>Calls the handler on every active and enabled component of target that implements T.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var hs = Handlers<T>(target);
			foreach (var h in hs)
			{
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return hs.Count > 0;
		}

		/// <summary>Executes on the first object from root upwards that handles T; returns it.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			var go = GetEventHandler<T>(root);
			if (go != null) Execute(go, eventData, callbackFunction);
			return go;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (var t = root == null ? null : root.transform; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract Camera eventCamera { get; }
	}
	public abstract class BaseInputModule : UIBehaviour { }
	public abstract class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule { }
}
