// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, PointerEventData, RaycastResult and the
// pointer handler interfaces). There is no UI raycaster here: RaycastAll finds nothing under a screen point.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>In Unity a component of the scene; no script looks it up, so here a plain object.</summary>
	public class EventSystem
	{
		public static EventSystem current { get; set; } = new EventSystem();

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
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
