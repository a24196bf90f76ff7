/*
 * Handles a click on a launcher tile. If the tile has LauncherImageItemUI content, only AppResItem
 * content does anything: it clears the scene UI and asks the Android bridge for that app's
 * details. A tile without content plays the video whose index is the numeric suffix of the pressed
 * object's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.UI.View;
using Client.ByAndroid.Data;
using Client.ByAndroid.Bridge;
using Client.Util;

namespace Client.UI.Effect
{
    public class LauncherImageItemClickEffect : EventTrigger
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            LauncherImageItemUI launcherImageItem = transform.GetComponent<LauncherImageItemUI>();
            if(null != launcherImageItem && null != launcherImageItem.Content)
            {
                if(launcherImageItem.Content is AppResItem)
                {
                    SceneUtil.Show(SceneUtil.UIType.None, true);
                    UnityAndroidBridge.GetAppDetailInfo(launcherImageItem.Content.ID);
                }

                // Returns for any non-null content, so content that is not an app never falls
                // through to video playback.
                return;
            }

            GameObject clickGameObject = eventData.pointerPress;
            LauncherContentUI.Instance.PlayVideo(Formatter.NumPostfix(clickGameObject.name));
        }
        
    }

    
}
