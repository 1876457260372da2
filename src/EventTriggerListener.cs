using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer click, press and release on its object, handed on with the object.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onUp;

    /// <summary>
    /// The listener on that object, added on first use.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) { onClick(gameObject); }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) { onDown(gameObject); }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) { onUp(gameObject); }
    }
}
