/*
 * Implements Unity's pointer and drag handler interfaces and forwards each event to a virtual
 * method whose body is empty here, so a subclass overrides only the events it reacts to. Down, up,
 * enter and exit forward unconditionally. The drag pair checks a flag that starts false and is set
 * by InitializeDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Routes the pointer events of its object to the overridable delegates; drags are routed only
/// after InitializeDrag.
/// </summary>
public class UIEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler
{
    public GameObject TouchOverFXObj;

    public bool IsOverSlot { get; set; }

    // Drag bounds: x..y horizontally, z..w vertically.
    public Vector4 DragLimit { get; set; }

    /// <summary>
    /// Nothing in this class clears the flag once InitializeDrag has set it.
    /// </summary>
    private bool draggable = false;

    public void InitializeDrag()
    {
        draggable = true;
    }

    public void OnPointerDown(PointerEventData data)
    {
        OnPointerDownDelegate(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        OnPointerUpDelegate(data);
    }

    public void OnPointerEnter(PointerEventData data)
    {
        OnPointerEnterDelegate(data);
    }

    public void OnPointerExit(PointerEventData data)
    {
        OnPointerExitDelegate(data);
    }

    /// <summary>
    /// Without the flag, Unity still delivers the event here, but it is dropped.
    /// </summary>
    public void OnBeginDrag(PointerEventData data)
    {
        if (draggable)
        {
            OnPointerBeginDragDelegate(data);
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (draggable)
        {
            OnPointerDragDelegate(data);
        }
    }

    /// <summary>
    /// The base bodies do nothing, so an event without an override is simply swallowed.
    /// </summary>
    public virtual void OnPointerDownDelegate(PointerEventData data)
    {
    }

    public virtual void OnPointerUpDelegate(PointerEventData data)
    {
    }

    public virtual void OnPointerEnterDelegate(PointerEventData data)
    {
    }

    public virtual void OnPointerExitDelegate(PointerEventData data)
    {
    }

    public virtual void OnPointerBeginDragDelegate(PointerEventData data)
    {
    }

    public virtual void OnPointerDragDelegate(PointerEventData data)
    {
    }
}
