// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, PointerEventData, RaycastResult and the
// pointer handler interfaces). There is no UI raycaster here: RaycastAll answers the objects that the
// host reports under a screen point (EventSystem.RaycastHook), nothing when it reports none.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>In Unity a component of the scene; no script looks it up, so here a plain object.</summary>
	public class EventSystem
	{
		public static EventSystem current { get; set; } = new EventSystem();

		/// <summary>Host: the objects under a screen point, topmost first. Null: nothing is hit.</summary>
		public static Func<Vector2, IEnumerable<GameObject>> RaycastHook;

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			var hook = RaycastHook;
			if (hook == null) return;
			var hits = hook(eventData.position);
			if (hits == null) return;
			foreach (var go in hits)
				raycastResults.Add(new RaycastResult { gameObject = go });
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
