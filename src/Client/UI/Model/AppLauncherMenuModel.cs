/*
 * Holds the app content that supplies the menu entries and exposes those entries by position.
 * LoadData asks the Android bridge for the main tab only while no app content is held. The menu
 * stays empty until ResetData stores new content, and ResetData then raises OnDataChanged.
 * LoadMenuData raises OnSelMenuChanged, walks the entries to the requested index and hands that
 * entry to VideoListModelManager. A lazily created static instance is shared through Instance.
 */
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Client.UI.Model
{
    /// <summary>
    /// AppLauncher菜单数据类
    /// </summary>
    public class AppLauncherMenuModel : IMenuModel
    {
        private ContentItem _contentItem = new ContentItem(-1, "本地视频", -1);

        /// <summary>
        /// Fixed slot bounds for menu items; stays null until LoadData runs _ConstructLocaters.
        /// </summary>
        private Bounds[] _boundArray = null;

        private VideoMainList3DContent _videoMainList3DContent;

        private MainListContentAdapter _appMainList3DContent;

        public static int LastAppMenuIndex = 0;

        private static AppLauncherMenuModel _instance = null;

        public static AppLauncherMenuModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppLauncherMenuModel();
                }
                return _instance;
            }
        }

        public event System.Action OnDataChanged;

        public event System.Action<int> OnSelMenuChanged;

        public void LoadData()
        {
            _LoadAppMenuItemData();
            _ConstructLocaters();
        }

        /// <summary>
        /// Iterator method: nothing runs until the first MoveNext, and with no app content it
        /// yields an empty sequence rather than null.
        /// </summary>
        public IEnumerator<ContentItem> GetMenuItemEnumerator()
        {
            if (_appMainList3DContent != null)
            {
                var enumerator = _appMainList3DContent.GetContentItemEnumerator();
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }

        /// <summary>
        /// Unlike the enumerator, this returns null when no app content has been set, so callers
        /// must check.
        /// </summary>
        public List<ContentItem> GetMenuItemList()
        {
            if (_appMainList3DContent != null)
            {
                return _appMainList3DContent.GetContentItemList(0);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Precondition: LoadData must have run first, because _boundArray is read as soon as
        /// enumeration starts.
        /// </summary>
        public IEnumerator<Bounds> GetMenuItemBoundsEnumerator()
        {
            for (int i = 0; i < _boundArray.Length; i++)
            {
                yield return _boundArray[i];
            }
        }
        /// <summary>
        /// Stores the video content and notifies listeners; the menu entries are still read only
        /// from the app content.
        /// </summary>
        public void ResetData(VideoMainList3DContent videoMainList3DContent)
        {
            _videoMainList3DContent = videoMainList3DContent;
            LogUtil.LogWithPrefix("LauncherMenuModel Video ResetData!", "Microlog Obdator: ");
            if (OnDataChanged != null)
            {
                OnDataChanged();
            }
        }

        /// <summary>
        /// Sets the content that the menu entries are read from, then tells listeners so they can
        /// rebuild from it.
        /// </summary>
        public void ResetData(MainListContentAdapter _appContent)
        {
            _appMainList3DContent = _appContent;
            LogUtil.LogWithPrefix("LauncherMenuModel APP ResetData!", "Microlog Obdator: ");
            if (OnDataChanged != null)
            {
                OnDataChanged();
            }
        }

        /// <summary>
        /// Listeners hear the new index before the video list loads. The walk counts menuIndex down
        /// once per entry: for index 2, entries 0 and 1 bring it to 0, so the third entry is
        /// loaded. A negative or out-of-range index loads nothing.
        /// </summary>
        public void LoadMenuData(int menuIndex)
        {
            if (OnSelMenuChanged != null)
            {
                OnSelMenuChanged(menuIndex);
            }

            var enumerator = GetMenuItemEnumerator();
            while (enumerator.MoveNext())
            {
                if (menuIndex == 0)
                {
                    VideoListModelManager.Instance.LoadVideoListModel(enumerator.Current);
                    break;
                }
                else
                {
                    menuIndex--;
                }
            }
        }

        /// <summary>
        /// Uses the same countdown walk as LoadMenuData; a negative or out-of-range index returns
        /// an empty string.
        /// </summary>
        public string GetMenuName(int menuIndex)
        {
            var enumerator = GetMenuItemEnumerator();
            while (enumerator.MoveNext())
            {
                if (menuIndex == 0)
                {
                    return enumerator.Current.Name;
                }
                else
                {
                    menuIndex--;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds seven boxes of size 0.33 by 0.35 at x = -0.9. Slot 0 sits at y = 0.25, then slots
        /// 1 to 6 step down by 0.1 from y = 0.1 to y = -0.4.
        /// </summary>
        private void _ConstructLocaters()
        {
            float x = -0.9f;
            float firstHeight = 0.25f;
            float lefTopY = 0.1f;
            float rowHeight = -0.1f;
            Vector2 objSize = new Vector2(0.33f, 0.35f);
            _boundArray = new Bounds[7];
            float locater = lefTopY;
            for (int i = 0; i < _boundArray.Length; i++)
            {
                if (i == 0)
                {
                    _boundArray[i] = new Bounds(new Vector3(x, firstHeight), objSize);
                }
                else
                {
                    _boundArray[i] = new Bounds(new Vector3(x, locater), objSize);
                    locater = locater + rowHeight;
                }
            }
        }
        /// <summary>
        /// Requests data only while no app content is held; the reply is not returned here and
        /// reaches this model through ResetData.
        /// </summary>
        private void _LoadAppMenuItemData()
        {
            if (_appMainList3DContent == null)
            {
                UnityAndroidBridge.GetRemoteApp3DMainTab();
            }
        }
    }
}
