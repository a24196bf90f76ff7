/*
 * Manages a fixed column of ten menu buttons, MenuItem0 to MenuItem9, used by both app and video
 * launchers. ShowMenuList fills and shows buttons from a content list, and HighlightButtonGroup
 * marks one as selected. OnClickMenu clears the last content item and the loading flag, counts
 * clicks on particular menus, then stores the index in the app or video menu model and has that
 * model load the menu's data. Per-menu scroll positions are kept in SceneUtil's record array.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.ByAndroid.Data;
using Client.ByAndroid.Bridge;
using Client.Util;
using Client.UI.Model;

namespace Client.UI.Thor
{
    public class ThorContentMenuUI : MonoBehaviour
    {
        private ThorContentMenuItemUI[] _menus;
        /// <summary>
        /// Starts from ApplicationModel.LastMenuIndex, so the first click compares against that
        /// value when setting MenuIndexChanged.
        /// </summary>
        private int _menuIndex = ApplicationModel.LastMenuIndex;
        public Sprite ColmnUp;
        public Sprite ColmnDown;
        public Sprite ColmnNone;
        /// <summary>
        /// Must match the number of MenuItem children, since _Init looks up exactly this many and
        /// every loop walks all of them.
        /// </summary>
        public const int MENU_NUM = 10;
        public bool MenuIndexChanged;

        void Awake()
        {
            _Init();
        }
		
        public void OnClickMenu(int menuIndex, bool isVideoCenter = false)
        {
            // Indexes outside 0 to 9 are ignored entirely, with no state change.
            if (menuIndex >= 0 && menuIndex < MENU_NUM)
            {
                ApplicationModel.LastContentItem = null;
                if (Client.Controller.StaticValues.LoadingCategoryOrZone)
                {
                    Client.Controller.StaticValues.LoadingCategoryOrZone = false;
                }

                // Menus are recognized by fixed name literals; these two mark category or zone
                // listings and are counted through UnityAndroidBridge, the second under the app
                // store or video center key depending on the current UI type.
                if (_menus[menuIndex].MenuName == "全部专区")
                {
                    SceneUtil.IsCategoryOrZone = true;
                    UnityAndroidBridge.RecordCount(Constants.CATEGORY_VIDEO_CENTER, Constants.KEY_VIDEO_ALL_ZONE);
                }
                else if (_menus[menuIndex].MenuName == "全部分类")
                {
                        SceneUtil.IsCategoryOrZone = true;
                    if (SceneUtil.CurrentUIType == SceneUtil.UIType.AppLauncher)
                    {
                        UnityAndroidBridge.RecordCount(Constants.CATEGORY_APP_STORE, Constants.KEY_APP_STORE_ALL_CLARIFICATION_CLICKED);
                    }
                    else if (SceneUtil.CurrentUIType == SceneUtil.UIType.VideoLauncher)
                    {
                        UnityAndroidBridge.RecordCount(Constants.CATEGORY_VIDEO_CENTER, Constants.KEY_VIDEO_CENTER_ALL_CLARIFICATION_CLICKED);
                    }
                }

                HighlightButtonGroup(menuIndex);

                // Computed before _menuIndex is overwritten; e.g. clicking 3 while 3 is current
                // gives false, clicking 5 gives true.
                MenuIndexChanged = _menuIndex != menuIndex;
                _menuIndex = menuIndex;

                if (isVideoCenter)
                {
                    VideoLauncherMenuModel.LastVideoMenuIndex = _menuIndex;
                    // For this fixed menu name a local video scan is started before the menu data
                    // loads.
                    if (_menus[_menuIndex].MenuName == "本地视频")
                    {
                        UnityAndroidBridge.StartScanLocalVideo();
                    }
                    VideoLauncherMenuModel.Instance.LoadMenuData(_menuIndex);
                }
                else
                {
                    AppLauncherMenuModel.LastAppMenuIndex = _menuIndex;
                    AppLauncherMenuModel.Instance.LoadMenuData(_menuIndex);
                }
            }
        }

        public void HighlightButtonGroup(int menuIndex)
        {
            // An out-of-range index leaves every highlight as it was; otherwise exactly one button
            // is highlighted.
            if (menuIndex >= 0 && menuIndex < MENU_NUM)
            {
                for (int idx=0; idx < MENU_NUM; idx++)
                {
                    _menus[idx].Highlight(idx == menuIndex);
                }
            }
        }

        public void ShowMenuList(List<ContentItem> list)
        {
            int count = 0;
            if (null != list)
            {
                count = list.Count;
            }
            for (int i = 0; i < MENU_NUM; i++)
            {
                if (i < count)
                {
                    ContentItem item = list[i];
                    _menus[i].Show(true);
                    _menus[i].SetText(item.Name);
                    // The first item gets ColmnUp, the last ColmnDown and the rest ColmnNone. With
                    // one item, index 0 is both first and last and gets ColmnUp. With more than
                    // ten items the last list item is never shown, so no button gets ColmnDown.
                    if (i == 0)
                    {
                        _menus[i].SetSprite(ColmnUp);
                    }else if (i == list.Count - 1)
                    {
                        _menus[i].SetSprite(ColmnDown);
                    }else
                    {
                        _menus[i].SetSprite(ColmnNone);
                    }
                }
                else
                {
                    _menus[i].Show(false);
                }
            }


        }

        void _Init()
        {
            Transform t = transform;
            _menus = new ThorContentMenuItemUI[MENU_NUM];
            for (int i = 0; i < MENU_NUM; i++)
            {                
                Transform child = t.Find("MenuItem" + i);
                _menus[i] = child.GetComponent<ThorContentMenuItemUI>();
            }
        }


        public void SetMenuItemRecordData(ScrollBarPositionData recordData)
        {
            // Keyed by ApplicationModel.LastMenuIndex, not by this menu's own _menuIndex.
            if(transform.Find(string.Format("MenuItem{0}", ApplicationModel.LastMenuIndex.ToString())).GetComponent<ThorContentMenuItemUI>()!=null)
            {
                SceneUtil.VideoLauncherMenuItemsRecordData[ApplicationModel.LastMenuIndex] = recordData;
            }
        }

        public void ResetAllMenuItemRecordData(ScrollBarPositionData recordData)
        {
            // Writes the same data into slots 0 to 9, one per menu button.
            for (int i = 0; i != _menus.Length; i++)
            {
                SceneUtil.VideoLauncherMenuItemsRecordData[i] = recordData;
            }
        }

        public ScrollBarPositionData GetMenuItemRecordData()
        {
           return SceneUtil.VideoLauncherMenuItemsRecordData[ApplicationModel.LastMenuIndex];
        }

    }
}
