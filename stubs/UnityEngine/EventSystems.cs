// Stand-in for Unity's event system (UnityEngine.EventSystems): the selected object, pointer
// events and the handler interfaces. Click, PointerDown, PointerUp and Drag are the stand-in's own
// API, through which the host and the tests deliver a player's touches.
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;

        // A tap on a button: it becomes the selected object and its calls run.
        public static void Click(GameObject target)
        {
            current.currentSelectedGameObject = target;
            Deliver(() => target.GetComponent<Button>().onClick.Invoke());
        }

        public static void PointerDown(GameObject target, Vector2 position)
        {
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(At(position)));
        }

        public static void PointerUp(GameObject target, Vector2 position)
        {
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(At(position)));
        }

        // Begins a drag at the start point and moves the pointer once to the end point.
        public static void Drag(GameObject target, Vector2 from, Vector2 to)
        {
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(At(from)));
            Send<IDragHandler>(target, h => h.OnDrag(At(to)));
        }

        static PointerEventData At(Vector2 position)
        {
            return new PointerEventData(current) { position = position };
        }

        static void Send<T>(GameObject target, Action<T> send)
        {
            foreach (Component c in target.components.ToArray())
                if (c is T handler)
                    Deliver(() => send(handler));
        }

        static void Deliver(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }
    }
}
