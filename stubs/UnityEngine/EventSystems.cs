// Stand-in for the Unity engine's UnityEngine.EventSystems: pointer events, delivered by the stand-in-only Engine.Pointer* calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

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

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentEventSystem = eventSystem;
        }

        public EventSystem currentEventSystem { get; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
        public Vector3 worldPosition;
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left is defined here, while Unity's InputButton also has Right and Middle.
        /// </summary>
        public enum InputButton
        {
            Left
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            // Picks the first registered system that is active and enabled. Systems leave the list
            // only when destroyed, whereas Unity removes a system from its list as soon as it is
            // disabled.
            get { return systems.Find(e => e.isActiveAndEnabled); }
            set
            {
                if (systems.Remove(value))
                    systems.Insert(0, value);
            }
        }

        // Events stop while the scene has event systems but none is enabled.
        internal static bool Blocked => systems.Count > 0 && current == null;

        void OnEnable()
        {
            if (!systems.Contains(this))
                systems.Add(this);
        }

        void OnDestroy() => systems.Remove(this);

        internal static void ResetAll() => systems.Clear();
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        static PointerEventData pointer;
        static GameObject pointerTarget;

        static void ResetPointer()
        {
            pointer = null;
            pointerTarget = null;
            EventSystem.ResetAll();
        }

        /// <summary>
        /// No raycast is done here: the caller names the target, and the RaycastResult only records
        /// it, with the target's transform position as worldPosition rather than a hit point.
        /// </summary>
        static PointerEventData Pointer(GameObject target, Vector2 position, bool press)
        {
            if (pointer == null || press)
                pointer = new PointerEventData(EventSystem.current) { position = position, pressPosition = position };
            pointer.delta = position - pointer.position;
            pointer.position = position;
            pointer.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = position, worldPosition = target != null ? target.transform.position : Vector3.zero };
            pointerTarget = target;
            Input.SetMousePosition(position);
            return pointer;
        }

        // Sends the event to the first object, from the target up, that has an enabled handler for it.
        static GameObject Deliver<T>(GameObject target, Action<T> send) where T : class, IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return null;
            if (EventSystem.Blocked)
                return null;
            for (var t = target.transform; t != null; t = t.parentTransform)
            {
                var group = t.gameObject.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                    return null;
                if (group != null && group.ignoreParentGroups)
                    break;
            }
            for (var t = target.transform; t != null; t = t.parentTransform)
            {
                var handlers = new List<T>();
                foreach (var c in t.gameObject.GetComponents<T>())
                {
                    if (!(c is Behaviour b) || b.isActiveAndEnabled)
                        handlers.Add(c);
                }
                if (handlers.Count == 0)
                    continue;
                foreach (var h in handlers)
                {
                    try
                    {
                        send(h);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                return t.gameObject;
            }
            return null;
        }

        // Presses button 0 at the point and sends OnPointerDown; returns whether a handler received it.
        public static bool PointerDown(GameObject target, Vector2 screenPosition)
        {
            var data = Pointer(target, screenPosition, true);
            Input.SetMouseButton(0, true);
            data.eligibleForClick = true;
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            data.rawPointerPress = target;
            data.pointerPress = Deliver<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            return data.pointerPress != null;
        }

        // Releases button 0 at the point and sends OnPointerUp.
        public static bool PointerUp(GameObject target, Vector2 screenPosition)
        {
            var data = Pointer(target, screenPosition, false);
            Input.SetMouseButton(0, false);
            return Deliver<IPointerUpHandler>(target, h => h.OnPointerUp(data)) != null;
        }

        // Sends OnPointerClick (a Button raises onClick, a Toggle flips).
        public static bool Click(GameObject target, Vector2 screenPosition)
        {
            // Unity's input module sends a click on release, and only over the pressed object
            // while eligibleForClick holds; this sends it whenever it is called, whatever came
            // before.
            var data = Pointer(target, screenPosition, false);
            // Always 1 here, whereas Unity counts rapid repeated clicks.
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            var handled = Deliver<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            data.eligibleForClick = false;
            return handled != null;
        }

        // Sends OnBeginDrag.
        public static bool BeginDrag(GameObject target, Vector2 screenPosition)
        {
            var data = Pointer(target, screenPosition, false);
            data.dragging = true;
            data.eligibleForClick = false;
            data.pointerDrag = Deliver<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            return data.pointerDrag != null;
        }

        // Sends OnDrag with the delta from the last pointer position.
        public static bool Drag(GameObject target, Vector2 screenPosition)
        {
            var data = Pointer(target, screenPosition, false);
            data.dragging = true;
            return Deliver<IDragHandler>(target, h => h.OnDrag(data)) != null;
        }

        // Sends OnEndDrag.
        public static bool EndDrag(GameObject target, Vector2 screenPosition)
        {
            var data = Pointer(target, screenPosition, false);
            var handled = Deliver<IEndDragHandler>(target, h => h.OnEndDrag(data));
            data.dragging = false;
            data.pointerDrag = null;
            return handled != null;
        }
    }
}
