/*
 * Shows a child bubble while the pointer hovers over this object and hides it when the pointer
 * leaves. Each pointer callback runs the base EventTrigger handling first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BatteryHoverTrigger : EventTrigger
{
    private GameObject _bubble;
    // Use this for initialization
    void Start()
    {
        _bubble = transform.Find("BatteryBubble").gameObject;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // _bubble is only assigned in Start, so pointer events that arrive before Start are
        // ignored here.
        if (null == _bubble)
        {
            return;
        }
        _bubble.SetActive(true);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (null == _bubble)
        {
            return;
        }
        _bubble.SetActive(false);
    }
}
