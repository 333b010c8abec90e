using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The object's pointer events as delegates: enter, exit and click call back with this object.
/// </summary>
public class EventTriggerListener : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onClick;

    /// <summary>
    /// Adds the listener the first time, and hands back the same one after.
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

    public static EventTriggerListener Get(Transform transform)
    {
        return Get(transform.gameObject);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }
}
