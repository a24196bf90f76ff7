/*
 * Turns pointer enter and exit events into optional OnHoverIn and OnHoverOut messages on this
 * GameObject. The base EventTrigger handling runs first, so any configured trigger entries still
 * fire.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ThorHoverEffect : EventTrigger {

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        gameObject.SendMessage("OnHoverIn", SendMessageOptions.DontRequireReceiver);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        gameObject.SendMessage("OnHoverOut", SendMessageOptions.DontRequireReceiver);
    }
}
