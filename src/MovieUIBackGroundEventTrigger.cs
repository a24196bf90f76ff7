/*
 * Forwards pointer down and up on the overlay background to VideoController after the base
 * EventTrigger handling, skipping the forward when no controller exists.
 */
using UnityEngine.EventSystems;

public class MovieUIBackGroundEventTrigger : EventTrigger
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        if (null != VideoController.Instance)
        {
            VideoController.Instance.OnPointerDown();
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        if (null != VideoController.Instance)
        {
            VideoController.Instance.OnPointerUp();
        }
    }
}
