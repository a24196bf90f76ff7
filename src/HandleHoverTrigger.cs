/*
 * Shows the handle bubble while the pointer hovers and hides it on exit. On enter it also pushes
 * the controller's current connection state into HandleStatus, so the bubble text is current when
 * it appears.
 */
using UnityEngine;
using TalriRix.Util;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HandleHoverTrigger : EventTrigger
{
    private GameObject _bubble;
    // Use this for initialization
    void Start()
    {
        // The bubble is found under ImgStatusBar, one level deeper than this object's own
        // children.
        _bubble = transform.Find("ImgStatusBar/HandleBubble").gameObject;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (null == _bubble)
        {
            return;
        }
        _bubble.SetActive(true);
        if (InputManager.ControllerState != null)
        {
            // This relies on HandleStatus.Instance having been set by that component's Awake.
            HandleStatus.Instance.onStateChanged(InputManager.ControllerState.ConnectionState);
        }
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
