/*
 * Shows the current video list as 32 stacked page slots with a scroll bar. Each slot is asked to
 * show its page of CurrentVideoListModel. A data change redraws the pages and rebinds the scroll
 * bar, while extra data arriving redraws them and only resizes the scroll bar. Each frame the
 * scroll position is checked and the model is asked to preload more data near the end.
 */
using UnityEngine;
using Client.UI.Model;
using Client.Util;
using UnityEngine.UI;
using Client.Controller;
using Client.ByAndroid.Bridge;

namespace Client.UI.Thor
{
    public class ThorContentUI : MonoBehaviour
    {
        private bool _isStarted;
        private int _lastVideoLauncherPageIndex = 0;
        public ThorDesktopScrollBarUI _scrollBar;
        /// <summary>
        /// One-shot flag: Update copies it to the scroll bar and clears it.
        /// </summary>
        public bool RecordNow;
        private int _currentContentIndex = 0;
        private ThorContentPageUI[] _pages;
        /// <summary>
        /// Children named Page (0) to Page (31) must exist, since _Init looks each one up.
        /// </summary>
        private const int PAGE_NUM = 32;
        private const float PAGE_HEIGHT = 168;
        private Transform _transform;
        /// <summary>
        /// Items per page, used to turn a page and item pair into a flat index into the model.
        /// </summary>
        private const int LOCALVIDEO_NUM_EACH_PAGE = 8;

        void Awake()
        {
            _Init();
        }
        // Update is called once per frame
        void Update()
        {
            if (RecordNow)
            {
                _scrollBar.RecordNow = RecordNow;
                RecordNow = false;
            }
            _RequestMoreData();
        }
        void OnEnable()
        {
            VideoListModelManager.Instance.OnDataChanged += _OnVideoListModelChanged;
            VideoListModelManager.Instance.OnMoreDataReceived += _OnMoreDataReceived;
            
            // Same guard as in the app center: the first enable comes before Start, which does the
            // initial show.
            if (_isStarted)
            {
                _OnShow();
            }
        }

        void OnDisable()
        {
            VideoListModelManager.Instance.OnDataChanged -= _OnVideoListModelChanged;
            VideoListModelManager.Instance.OnMoreDataReceived -= _OnMoreDataReceived;
        }

        void Start()
        {
            _OnShow();
            _isStarted = true;
        }

        public void PlayVideo(IntVector2 indexs)
        {
            int pageIndex = indexs.x;
            int itemIndex = indexs.y;   
            VideoListModel videoListModel = VideoListModelManager.Instance.CurrentVideoListModel;
            if (videoListModel != null)
            {
                // E.g. page 2, item 3 gives 8 * 2 + 3 = 19.
                int tempIndex = LOCALVIDEO_NUM_EACH_PAGE * pageIndex + itemIndex;
                VideoListModelManager.Instance.CurrentVideoListModel.PlayVideo(tempIndex);
            }
        }

        void _OnMoreDataReceived()
        {
            if (_isStarted)
            {
                _Refresh();
            }
        }

        void _OnVideoListModelChanged()
        {
            if (_isStarted)
            {
               _OnShow();
            }
        }

        void _RequestMoreData()
        {
            VideoListModel videoListModel = VideoListModelManager.Instance.CurrentVideoListModel;
            if (videoListModel != null && videoListModel.HasMore())
            {
                float y = _transform.localPosition.y;
                int pageNum = videoListModel.GetTotalPageNum();
                float height = pageNum * PAGE_HEIGHT;
                // Taller content preloads only once the scroll offset reaches 95% of the
                // scrollable range; e.g. 10 pages give 1680 units, and the threshold is 0.95 times
                // 1680 minus the window height. Shorter content preloads at once.
                if (height > ThorDesktopUI.WINDOW_HEIGHT)
                {
                    if (y >= (0.95*(height - ThorDesktopUI.WINDOW_HEIGHT)))
                    {
                        videoListModel.PreLoadMoreData();
                    }     
                }
                else
                {
                    // This check runs every frame while HasMore is true, so preloading is
                    // requested repeatedly until the model reports no more.
                    videoListModel.PreLoadMoreData();
                }
            }
        }
        void _Refresh()
        {
            VideoListModel model = VideoListModelManager.Instance.CurrentVideoListModel;
            for (int i = 0; i < PAGE_NUM; i++)
            {
               // Keeps the existing scroll bar binding and only updates the content height
               // afterwards.
               _pages[i].Show(model, i, true);
            }

            if (null != _scrollBar)
            {
                _scrollBar.Refresh(model.GetTotalPageNum() * PAGE_HEIGHT);
            }
        }
        void _OnShow()
        {

            VideoListModel model = VideoListModelManager.Instance.CurrentVideoListModel;
            LogUtil.LogWithPrefix("videoListModel=" + model, LogUtil.PREFIX);
            for (int i = 0; i < PAGE_NUM; i++)
            {
                ThorContentPageUI content = _pages[i];
                if (content == null)
                {
                    LogUtil.LogWithPrefix("content is null", LogUtil.PREFIX);
                    continue;
                }
                _pages[i].Show(model, i, true);
            }

            if (null != _scrollBar && null != model)
            {
                // Binding needs a model; it passes the window height and the content height of
                // total pages times 168.
                _scrollBar.Bind(transform, ThorDesktopUI.WINDOW_HEIGHT, model.GetTotalPageNum() * PAGE_HEIGHT);
            }
        }

        void _Init()
        {
            _transform = transform;
            _pages = new ThorContentPageUI[PAGE_NUM];
            for (int i = 0; i < PAGE_NUM; i++)
            {
                _pages[i] = _transform.Find(string.Format("Page ({0})", i.ToString())).GetComponent<ThorContentPageUI>();
                // Slot i sits at y = -168 * i, e.g. slot 3 at -504.
                _pages[i].transform.localPosition = new Vector3(0, -PAGE_HEIGHT * i, 0);
            }
        }

    }
}
