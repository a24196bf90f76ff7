/*
 * Turns Java list replies into pages of content items and lets views reach them page by page.
 * PageItem holds one page's grid size and items. VideoMainList3DContent parses a whole reply and
 * records whether it parsed and whether more exists. VideoMainList3DContentData places the first
 * reply's pages ahead of pages appended from later replies, presents them as one index range, and
 * sends the next request itself while blocking overlapping ones. MainListContentAdapter wraps one
 * parsed reply for per-page access.
 */
using System;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
using Client.Controller;
using Client.UI.Layout;
using Client.Util;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    /// <summary>
    /// 一页内容：行列数和内容项
    /// </summary>
    public class PageItem
    {
        /// <summary>
        /// Items are held in the order the Java list returned them; GetContentItemList hands out
        /// this same list, not a copy.
        /// </summary>
        private List<ContentItem> _contentItems = new List<ContentItem>();

        public int Rows { get; private set; }

        public int Columns { get; private set; }

        public PageItem(AndroidJavaObject data, bool isFromVideoCenter)
        {
            Rows = data.Call<int>("getRows");
            Columns = data.Call<int>("getColumns");
            foreach (AndroidJavaObject content in DataUtil.ToList<AndroidJavaObject>(data.Call<AndroidJavaObject>("getContentList")))
            {
                _contentItems.Add(ContentItem.CreateContentItem(content, isFromVideoCenter));
            }
        }

        public IEnumerator<ContentItem> GetContentItemEnumerator()
        {
            return _contentItems.GetEnumerator();
        }

        public List<ContentItem> GetContentItemList()
        {
            return _contentItems;
        }
    }

    /// <summary>
    /// java返回的3D列表内容：若干页，以及是否还有更多
    /// </summary>
    public class VideoMainList3DContent
    {
        private List<PageItem> _pages = new List<PageItem>();

        public bool IsValid { get; private set; }

        public bool HasMore { get; private set; }

        public VideoMainList3DContent(AndroidJavaObject data, bool isFromVideoCenter)
        {
            // With no data the object stays empty: IsValid and HasMore keep their default false
            // and GetTotalPageNum returns 0.
            if (data == null)
            {
                return;
            }
            try
            {
                foreach (AndroidJavaObject page in DataUtil.ToList<AndroidJavaObject>(data.Call<AndroidJavaObject>("getPageList")))
                {
                    _pages.Add(new PageItem(page, isFromVideoCenter));
                }
                // Set only after every page has parsed; any exception while reading pages leaves
                // IsValid false.
                IsValid = true;
            }
            catch (Exception e)
            {
                LogUtil.LogErrWithPrefix("VideoMainList3DContent err:" + e, "Microlog Orwen: ");
                // Returning here also skips reading hasMore, so a failed parse always reports
                // HasMore as false.
                return;
            }
            // Read apart from the pages, so a reply without a usable hasMore still counts as valid
            // and just reports no more.
            try
            {
                HasMore = data.Call<bool>("hasMore");
            }
            catch (Exception)
            {
                HasMore = false;
            }
        }

        public int GetTotalPageNum()
        {
            return _pages.Count;
        }

        public PageItem GetPage(int pageIndex)
        {
            if (pageIndex >= 0 && pageIndex < _pages.Count)
            {
                return _pages[pageIndex];
            }
            return null;
        }

        public IEnumerator<ContentItem> GetContentItemEnumerator()
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                var enumerator = _pages[i].GetContentItemEnumerator();
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }

        /// <summary>
        /// Builds a fresh flattened list on each call; for example, pages of 4 and 2 items give a
        /// list of 6.
        /// </summary>
        public List<ContentItem> GetContentItemList()
        {
            List<ContentItem> list = new List<ContentItem>();
            for (int i = 0; i < _pages.Count; i++)
            {
                list.AddRange(_pages[i].GetContentItemList());
            }
            return list;
        }
    }

    /// <summary>
    /// 内容项对应的列表数据：主内容加上陆续请求到的更多页
    /// </summary>
    public class VideoMainList3DContentData
    {
        private ContentItem _contentItem;
        private VideoMainList3DContent _mainContent;
        /// <summary>
        /// Pages from accepted more-data replies, indexed after the main content's pages.
        /// </summary>
        private List<PageItem> _morePages = new List<PageItem>();
        private int _moreRequestCount = 0;
        /// <summary>
        /// Highest reply key accepted so far; SetMainContent leaves it as is, so older keys stay
        /// rejected after a reset.
        /// </summary>
        private long _lastPageKey = 0;
        private bool _hasMore;
        private bool _isRequesting;

        public VideoMainList3DContentData(ContentItem contentItem, VideoMainList3DContent mainContent)
        {
            _contentItem = contentItem;
            // mainContent must not be null, because SetMainContent reads its HasMore.
            SetMainContent(mainContent);
        }

        /// <summary>
        /// 主内容更新后更多数据从头开始；已发出的请求返回后作为第一页更多数据
        /// </summary>
        public void SetMainContent(VideoMainList3DContent mainContent)
        {
            _mainContent = mainContent;
            // Clearing the more pages and the count restarts paging at request 1; _isRequesting
            // and _lastPageKey are left unchanged.
            _morePages.Clear();
            _moreRequestCount = 0;
            _hasMore = mainContent.HasMore;
        }

        public VideoMainList3DContent GetMainContent()
        {
            return _mainContent;
        }

        /// <summary>
        /// 追加更多数据；key不大于已处理的key时为重复或过期的返回，忽略
        /// </summary>
        public bool AppendContent(VideoMainList3DContent content, bool hasMore, long pageKey)
        {
            // A key at or below the last accepted one is a duplicate or an older answer. For
            // example, after key 12 is accepted, a late reply with key 9 is refused and changes
            // nothing.
            if (pageKey <= _lastPageKey)
            {
                return false;
            }
            _lastPageKey = pageKey;
            _moreRequestCount++;
            for (int i = 0; i < content.GetTotalPageNum(); i++)
            {
                _morePages.Add(content.GetPage(i));
            }
            _hasMore = hasMore;
            _isRequesting = false;
            return true;
        }

        public int GetTotalPageNum()
        {
            return _mainContent.GetTotalPageNum() + _morePages.Count;
        }

        private PageItem _GetPage(int pageIndex)
        {
            // Indices below the main page count map to main pages and the rest to the more pages.
            // For example, with 3 main pages and 2 more pages, index 4 becomes more-page 1, and
            // index 5 gives null.
            int mainPageNum = _mainContent.GetTotalPageNum();
            if (pageIndex < mainPageNum)
            {
                return _mainContent.GetPage(pageIndex);
            }
            pageIndex -= mainPageNum;
            return pageIndex < _morePages.Count ? _morePages[pageIndex] : null;
        }

        public ILayout GetLayout(int pageIndex)
        {
            PageItem page = _GetPage(pageIndex);
            // One DefinedLayout per page; null for an index outside the combined range.
            return page != null ? new DefinedLayout(page) : null;
        }

        public IEnumerator<ContentItem> GetContentItemEnumerator(int pageIndex)
        {
            PageItem page = _GetPage(pageIndex);
            if (page != null)
            {
                var enumerator = page.GetContentItemEnumerator();
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }

        public bool HasMoreData()
        {
            return _hasMore;
        }

        /// <summary>
        /// 请求下一页更多数据，上一个请求未返回前不重复请求
        /// </summary>
        public void RequestMoreData()
        {
            // Skips when the last reply reported no more, or while a request is unanswered, so
            // this method never has two requests outstanding.
            if (!_hasMore || _isRequesting)
            {
                return;
            }
            _isRequesting = true;
            // All-zone items page through the shared ApplicationModel.ZonePageIndex, advanced
            // before each request. Other items ask for the page after the replies counted so far,
            // through the video or app call chosen by StaticValues.IsVideoCenter.
            if (_contentItem.ContentType == ContentItem.CONTENT_TYPE_ALL_ZONE)
            {
                ApplicationModel.ZonePageIndex++;
                UnityAndroidBridge.GetRemoteMoreZones(_contentItem.ID, _contentItem.ContentType, ApplicationModel.ZonePageIndex);
            }
            else if (StaticValues.IsVideoCenter)
            {
                UnityAndroidBridge.GetRemoteVideo3DMoreList(_contentItem.ID, _contentItem.ContentType, _moreRequestCount + 1, 0, string.Empty);
            }
            else
            {
                UnityAndroidBridge.GetRemoteApp3DMoreList(_contentItem.ID, _contentItem.ContentType, _moreRequestCount + 1, 0, string.Empty);
            }
        }
    }

    /// <summary>
    /// 桌面和应用中心主页内容的适配：按页取内容项
    /// </summary>
    public class MainListContentAdapter
    {
        private VideoMainList3DContent _content;

        public MainListContentAdapter(AndroidJavaObject data)
        {
            // Always parsed with the video-center flag set.
            _content = new VideoMainList3DContent(data, true);
        }

        public bool IsValid
        {
            get { return _content.IsValid; }
        }

        public int PageNum()
        {
            return _content.GetTotalPageNum();
        }

        public IEnumerator<ContentItem> GetContentItemEnumerator()
        {
            return _content.GetContentItemEnumerator();
        }

        public IEnumerator<ContentItem> GetContentItemEnumerator(int pageIndex)
        {
            PageItem page = _content.GetPage(pageIndex);
            // An out-of-range page yields an empty enumerator instead of null, so callers can loop
            // without a check.
            return page != null ? page.GetContentItemEnumerator() : new List<ContentItem>().GetEnumerator();
        }

        public List<ContentItem> GetContentItemList(int pageIndex)
        {
            PageItem page = _content.GetPage(pageIndex);
            // Empty list for a bad index; otherwise the page's own list.
            return page != null ? page.GetContentItemList() : new List<ContentItem>();
        }
    }
}
