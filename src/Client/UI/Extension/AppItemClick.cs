/*
 * Forwards a click to VRAppListModel.OnClickAppIcon. It passes the numeric suffix of the name of
 * the object two levels above the pressed one, so the index must be on that ancestor and not on
 * the clicked graphic.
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

namespace Client.UI.Extension{
public class AppItemClick : EventTrigger   //用于launcher_VR游戏Scene中的子游戏的展示和点击
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        GameObject clickGameObject = eventData.pointerPress;
            VRAppListModel.Instance.OnClickAppIcon(Formatter.NumPostfix(clickGameObject.transform.parent.parent.name));
    }
}
}
