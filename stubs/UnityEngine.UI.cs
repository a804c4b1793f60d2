// Stand-in for Unity's UI (UnityEngine.UI), event system (UnityEngine.EventSystems) and analytics (UnityEngine.Analytics):
// the components keep their values for the host to read; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Only prints the event name to standard output. Unity's Analytics.CustomEvent returns an
        /// AnalyticsResult and queues the event for sending.
        /// </summary>
        public static void CustomEvent(string customEventName) => Console.WriteLine("Analytics " + customEventName);
    }
}
