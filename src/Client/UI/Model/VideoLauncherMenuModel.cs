/*
 * Supplies the video category menu: one fixed entry first, then the items of the video content
 * last handed to ResetData, plus seven fixed screen rectangles to lay them out. LoadData must run
 * before the bounds are read, because it builds them. It also asks the Android side for the tab
 * data, but only while no content is held. Menu positions are resolved by walking the same
 * enumerator, so index 0 always means the fixed entry and index k the k-th content item. Listeners
 * learn of new content through OnDataChanged and of a chosen position through OnSelMenuChanged.
 */
using System;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.Controller;
using Client.Util;
using UnityEngine;

namespace Client.UI.Model
{
    public class VideoLauncherMenuModel : IMenuModel
    {
        /// <summary>
        /// Always sits at menu position 0, ahead of any content loaded from the Android side.
        /// </summary>
        private ContentItem _contentItem = new ContentItem(-1, "本地视频", -1);
        /// <summary>
        /// Holds seven layout rectangles, and stays null until LoadData runs _ConstructLocaters.
        /// </summary>
        private Bounds[] _boundArray;
        public static int LastVideoMenuIndex = 1;

        private VideoMainList3DContent _videoMainList3DContent;
        private MainListContentAdapter _appMainList3DContent;
        private static VideoLauncherMenuModel _instance;

        public event Action OnDataChanged;

        public event Action<int> OnSelMenuChanged;

        public void LoadData()
        {
            _LoadVideoMenuItemData();
            _ConstructLocaters();
        }

        /// <summary>
        /// Yields the fixed entry first, then the content items in their own order; GetMenuItemList
        /// returns this same sequence as a list.
        /// </summary>
        public IEnumerator<ContentItem> GetMenuItemEnumerator()
        {
            yield return _contentItem;
            if (_videoMainList3DContent != null)
            {
                var enumerator = _videoMainList3DContent.GetContentItemEnumerator();
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }

        public List<ContentItem> GetMenuItemList()
        {
            List<ContentItem> contentItemList = new List<ContentItem>();
            contentItemList.Add(_contentItem);

            if (_videoMainList3DContent != null)
            {
                var itemList = _videoMainList3DContent.GetContentItemList();
                contentItemList.AddRange(itemList);
            }

            return contentItemList;
        }

        public IEnumerator<Bounds> GetMenuItemBoundsEnumerator()
        {
            for (var i = 0; i < _boundArray.Length; ++i)
            {
                yield return _boundArray[i];
            }
        }

        /// <summary>
        /// Replaces the video content wholesale, so on the next enumeration menu positions after 0
        /// refer to the new items.
        /// </summary>
        public void ResetData(VideoMainList3DContent videoMainList3DContent)
        {
            _videoMainList3DContent = videoMainList3DContent;
            LogUtil.LogWithPrefix("LauncherMenuModel Video ResetData!");

            if (OnDataChanged != null)
            {
                OnDataChanged();
            }
        }

        public void ResetData(MainListContentAdapter _appContent)
        {
            _appMainList3DContent = _appContent;
            LogUtil.LogWithPrefix("LauncherMenuModel APP ResetData!");

            if (OnDataChanged != null)
            {
                OnDataChanged();
            }
        }

        /// <summary>
        /// OnSelMenuChanged fires before the lookup, even for an index past the end, in which case
        /// nothing is loaded. The walk counts menuIndex down once per item: with menuIndex 2 it
        /// passes the fixed entry and the first content item, then loads the second.
        /// </summary>
        public void LoadMenuData(int menuIndex)
        {
            if (OnSelMenuChanged != null)
            {
                OnSelMenuChanged(menuIndex);
            }

            using (var enumerator = GetMenuItemEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if (menuIndex == 0)
                    {
                        VideoListModelManager.Instance.LoadVideoListModel(enumerator.Current);
                        return;
                    }
                    menuIndex--;
                }
            }
        }

        /// <summary>
        /// Uses the same countdown as LoadMenuData, so names and loaded lists line up; an index
        /// past the end, or a negative one, gives an empty string.
        /// </summary>
        public string GetMenuName(int menuIndex)
        {
            using (var enumerator = GetMenuItemEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if (menuIndex == 0)
                    {
                        return enumerator.Current.Name;
                    }
                    menuIndex--;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Slot 0 is the video label at (-0.9, 0.25). Slots 1 to 6 step down from y 0.1 by 0.1,
        /// giving y 0.1, 0.0, -0.1, -0.2, -0.3 and -0.4, all at x -0.9 and sized 0.33 by 0.35.
        /// </summary>
        private void _ConstructLocaters()
        {
            float x = -0.9f;
            float yStart = 0.25f;
            float listYStart = 0.1f;
            float offset = -0.1f;
            var dimentions = new Vector3(0.33f, 0.35f);

            // The count is fixed at seven, whatever the number of menu items.
            _boundArray = new Bounds[7];
            var curY = listYStart;
            for (var i = 0; i < _boundArray.Length; ++i)
            {
                if (i == 0)
                {
                    // 视频标签的坐标
                    _boundArray[i] = new Bounds(new Vector3(x, yStart), dimentions);
                    continue;
                }
                _boundArray[i] = new Bounds(new Vector3(x, curY), dimentions);
                curY += offset;
            }
        }

        /// <summary>
        /// The request is not awaited; until ResetData supplies content, the menu holds only the
        /// fixed entry.
        /// </summary>
        private void _LoadVideoMenuItemData()
        {
            if (_videoMainList3DContent == null)
            {
                UnityAndroidBridge.GetRemoteVideo3DMainTab();
            }
        }

        /// <summary>
        /// Created lazily on first read, without locking.
        /// </summary>
        public static VideoLauncherMenuModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VideoLauncherMenuModel();
                }
                return _instance;
            }
        }
    }
}
