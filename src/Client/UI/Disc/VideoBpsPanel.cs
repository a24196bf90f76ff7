/*
 * Builds a picker for online-video quality. On each enable it orders the child buttons so that the
 * saved definition comes first, followed by the remaining modes from 0, 1, 2 in ascending order.
 * Each button then gets the sprite for its mode from MovieUI and that mode's click handler. A
 * handler changes anything only when the video is online, a MediaPlayerCtrl exists and VideoData
 * is set. In that case it switches ApplicationModel.videoPath to the matching URL, saves the mode
 * under VIDEO_DEFINITION and calls LoadSceneByCinemaMode(false). MovieUI is hidden in every case.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.ByAndroid.Data;
using Client.ByAndroid.Bridge;
using System.Collections.Generic;

namespace Client.UI.Disc
{
    public class VideoBpsPanel : MonoBehaviour
    {

        /// <summary>
        /// Puts the current definition first, then every other value in 0..2. For example,
        /// videoDefinition 1 gives [1, 0, 2]. A value outside 0..2 is kept in front and all three
        /// modes follow, so 5 gives [5, 0, 1, 2].
        /// </summary>
        private List<int> getCurrentBtnOrder()
        {
            List<int> list = new List<int>();
            list.Add(ApplicationModel.videoDefinition);

            for (int i = 0; i < 3; i++)
            {
                if (i != ApplicationModel.videoDefinition)
                {
                    list.Add(i);
                }
            }

            return list;
        }

        void OnEnable()
        {
            List<int> list = getCurrentBtnOrder();
            int childCount = transform.childCount;
            // Each child reads list[i], so the panel must have no more children than the list has
            // entries. That is three when the definition is in range.
            for (int i = 0; i < childCount; ++i)
            {
                Image image = transform.GetChild(i).GetComponent<Image>();
                Button button = transform.GetChild(i).GetComponent<Button>();
                // OnEnable runs every time the panel is shown, and a button's mode can change
                // between showings. Clearing first stops a click from also firing the handler left
                // over from the last showing.
                button.onClick.RemoveAllListeners();

                int definitionMode = list[i];

                image.sprite = getSpriteByMode(definitionMode);
                // The mapping is 0 = standard, 1 = high, 2 = auto. Any other mode gets the auto
                // sprite and no listener, so its button does nothing.
                switch (definitionMode)
                {
                    case 0:
                        {
                            button.onClick.AddListener(_OnClickStandardDefinitionBtn);
                            break;
                        }
                    case 1:
                        {
                            button.onClick.AddListener(_OnClickHighDefinitionBtn);
                            break;
                        }
                    case 2:
                        {
                            button.onClick.AddListener(_OnClickAutoDefinitionBtn);
                            break;
                        }

                }
            }
        }


        /// <summary>
        /// Unknown modes fall back to the auto sprite, just like mode 2. MovieUI.Instance must
        /// exist when this is called.
        /// </summary>
        public static Sprite getSpriteByMode(int mode)
        {
            switch (mode)
            {
                case 0:
                    {
                        return MovieUI.Instance.StandardDef;
                    }
                case 1:
                    {
                        return MovieUI.Instance.HighDef;
                    }
                case 2:
                    {
                        return MovieUI.Instance.AutoDef;
                    }

            }

            return MovieUI.Instance.AutoDef;
        }

        /// <summary>
        /// Standard always uses the url2k address and stores mode 0.
        /// </summary>
        private void _OnClickStandardDefinitionBtn()
        {
            if (ApplicationModel.IsOnlineVideo() && null != MediaPlayerCtrl.Instance && null != ApplicationModel.VideoData)
            {
                ApplicationModel.videoPath = ApplicationModel.VideoData.url2k;

                LogUtil.LogWithPrefix("_OnClickStandardDefinitionBtn: " + ApplicationModel.videoPath);

                ApplicationModel.videoDefinition = 0;
                // Saving before the reload means the next OnEnable lists this mode first.
                ApplicationModel.SaveInt(ApplicationModel.VIDEO_DEFINITION, ApplicationModel.videoDefinition);
                ApplicationModel.LoadSceneByCinemaMode(false);
            }

            if (null != MovieUI.Instance)
            {
                MovieUI.Instance.Show(false);
            }
        }

        /// <summary>
        /// The URL is chosen at click time: url4k on Wi-Fi, url2k otherwise. Only mode 2 is stored,
        /// not which URL was picked.
        /// </summary>
        private void _OnClickAutoDefinitionBtn()
        {
            if (ApplicationModel.IsOnlineVideo() && null != MediaPlayerCtrl.Instance && null != ApplicationModel.VideoData)
            {
                if (UnityAndroidBridge.IsWifiNetwork())
                {
                    ApplicationModel.videoPath = ApplicationModel.VideoData.url4k;
                }
                else
                {
                    ApplicationModel.videoPath = ApplicationModel.VideoData.url2k;
                }

                LogUtil.LogWithPrefix("_OnClickAutoDefinitionBtn: " + ApplicationModel.videoPath);

                ApplicationModel.videoDefinition = 2;
                ApplicationModel.SaveInt(ApplicationModel.VIDEO_DEFINITION, ApplicationModel.videoDefinition);
                ApplicationModel.LoadSceneByCinemaMode(false);
            }

            if (null != MovieUI.Instance)
            {
                MovieUI.Instance.Show(false);
            }
        }

        /// <summary>
        /// High uses the url4k address and stores mode 1.
        /// </summary>
        private void _OnClickHighDefinitionBtn()
        {
            if (ApplicationModel.IsOnlineVideo() && null != MediaPlayerCtrl.Instance && null != ApplicationModel.VideoData)
            {
                ApplicationModel.videoPath = ApplicationModel.VideoData.url4k;

                LogUtil.LogWithPrefix("_OnClickHighDefinitionBtn: " + ApplicationModel.videoPath);

                ApplicationModel.videoDefinition = 1;
                ApplicationModel.SaveInt(ApplicationModel.VIDEO_DEFINITION, ApplicationModel.videoDefinition);
                ApplicationModel.LoadSceneByCinemaMode(false);
            }

            if (null != MovieUI.Instance)
            {
                MovieUI.Instance.Show(false);
            }
        }
    }
}
