/*
 * Turns a click into an "OnClick" message sent to every script on this GameObject; a missing
 * receiver is not an error. Because base is not called, any PointerClick entries configured on
 * this EventTrigger do not run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.UI.View;
using Client.Util;
using Client.ByAndroid.Data;
using Client.ByAndroid.Bridge;
using Client.SDK;
using Client.UI.Model;

namespace Client.UI.Extension
{
    public class DownloadItemEventTrigger : EventTrigger
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
