/*
 * Runs the downloading page over a fixed pool of row components found under ScrollRect at Awake.
 * Rows are filled from DownloadListModel's downloading enumerator and stacked 83 units apart
 * starting at y = 117. Show rebinds every row, hides spare ones, sizes the scroll bar to the
 * filled rows and toggles the empty-list background. While enabled the page listens for model
 * updates, model changes and thumbnail loads, and asks the model to synchronize every 2 seconds;
 * OnDisable undoes all of this. Instance is set in Awake, and rows read the type icons from it
 * during Bind.
 */
using Client.Controller;
using Client.UI.Model;
using Client.Util;
using TalriRix.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace Client.UI.Thor
{
    /// <summary>
    /// 下载页面
    /// </summary>
    public class ThorDownloadingUI : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; rows read the icons through it in Bind, so no row may be bound before
        /// this page has awakened.
        /// </summary>
        public static ThorDownloadingUI Instance;
        //用于显示下载项的条目
        
        private Transform _scrollRect;
        
        //用于控制滚动的ScrollBar
        private ThorDesktopScrollBarUI _scrollBar;
        //显示有几页的小圆点
        private ThorPageControl _pageControl;

        /// <summary>
        /// One entry per child of ScrollRect; the array length caps how many downloads appear, and
        /// further model items are not shown.
        /// </summary>
        private ThorDownloadingItemUI[] _items;

        public Sprite ic_video;
        public Sprite ic_app;
        public Sprite ic_update;
        private GameObject _backgroundImg;

        /// <summary>
        /// Local y of the top row; each next row sits _intervalY lower, so row 2 is at 117 - 2 * 83
        /// = -49.
        /// </summary>
        private float _startY = 117;
        private float _intervalY = 83;

        private void Awake()
        {
            // _Init only looks up children, so it does not depend on Instance or the icons set
            // after it.
            _Init();
            Instance = this;
            string resources = "Textures/UI/";
            ic_video = Resources.Load<Sprite>(resources + "ic_download_video");
            ic_app = Resources.Load<Sprite>(resources + "ic_download_app");
            ic_update = Resources.Load<Sprite>(resources + "ic_download_update");
        }

        private void OnEnable()
        {
            SpriteManager.Instance.OnTextureLoaded += _OnTextureLoaded;
            DownloadListModel.Instance.OnDownloadingDataUpdated += _OnDownloadingDataUpdated;
            DownloadListModel.Instance.OnDownloadingDataChanged += _OnDownloadingDataChanged;
            // Calls SynchronizeDownloadingInfo by name after 2 seconds and then every 2 seconds;
            // the string must match that method's name.
            InvokeRepeating("SynchronizeDownloadingInfo", 2, 2);
        }

        private void OnDisable()
        {
            SpriteManager.Instance.OnTextureLoaded -= _OnTextureLoaded;
            DownloadListModel.Instance.OnDownloadingDataUpdated -= _OnDownloadingDataUpdated;
            DownloadListModel.Instance.OnDownloadingDataChanged -= _OnDownloadingDataChanged;
            // Together with the unsubscriptions above, a disabled page gets no events and no sync
            // calls.
            CancelInvoke();
        }

        public void Show(bool isShow)
        {
            if (isShow)
            {
                LogUtil.LogWithPrefix("Bind DownloadingItem in Show", "Devlog Sam: ");
                var enumerator = DownloadListModel.Instance.GetDownloadingEnumerator();
                int i = 0;
                // Stops when either the model's items or the row pool runs out; i ends as the
                // number of filled rows.
                while (enumerator.MoveNext() && i < _items.Length)
                {
                    _items[i].Bind(enumerator.Current, new Vector3(0, _startY - i * _intervalY));
                    ++i;
                }
                // Rows past the last item are bound to null, which hides them.
                for (int j = i; j < _items.Length; ++j)
                {
                    _items[j].Bind(null, Vector3.zero);
                }
                // Content height is filled rows times 83, so 3 rows give 249, measured against the
                // window height.
                _scrollBar.Bind(_scrollRect, ThorDesktopUI.WINDOW_HEIGHT, i * _intervalY);
                if (i == 0)
                {
                    _backgroundImg.SetActive(true);
                }
                else
                {
                    _backgroundImg.SetActive(false);
                }
            }
            // Rows are bound before activation; hiding skips the rebind entirely.
            gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Rebinds only rows that have items; unlike _OnDownloadingDataChanged, spare rows and the
        /// scroll size stay as they were.
        /// </summary>
        private void _OnDownloadingDataUpdated()
        {
            LogUtil.LogWithPrefix("Bind DownloadingItem in _OnDownloadingDataUpdated", "test-down");
            var enumerator = DownloadListModel.Instance.GetDownloadingEnumerator();
            int i = 0;
            while (enumerator.MoveNext() && i < _items.Length)
            {
                _items[i].Bind(enumerator.Current, new Vector3(0, _startY - i * _intervalY));
                ++i;
            }
        }

        private void _OnDownloadingDataChanged()
        {
            LogUtil.LogWithPrefix("Bind DownloadingItem in _OnDownloadingDataChanged", "test-down");
            var enumerator = DownloadListModel.Instance.GetDownloadingEnumerator();
            int i = 0;
            while (enumerator.MoveNext() && i < _items.Length)
            {
                _items[i].Bind(enumerator.Current, new Vector3(0, _startY - i * _intervalY));
                ++i;
            }
            for (int j = i; j < _items.Length; ++j)
            {
                _items[j].Bind(null, Vector3.zero);
            }
            // Passes the new content height without rebinding the scroll rect, unlike Show.
            _scrollBar.Refresh(i * _intervalY);
        }

        private void _OnTextureLoaded(string url, Texture texture)
        {
            // Every row whose thumbnail URL equals the loaded one gets the texture, so rows
            // sharing a URL all update.
            for (int i = 0; i < _items.Length; ++i)
            {
                if (_items[i].MatchUrl(url))
                {
                    _items[i].SetTexture(texture);
                }
            }
        }

        private void _Init()
        {
            Transform tr = transform;
            //滚动条
            _scrollBar = tr.Find("ScrollSlider").GetComponent<ThorDesktopScrollBarUI>();
            //页数的小圆点
            _pageControl = tr.Find("PageControl").GetComponent<ThorPageControl>();
            //用于显示下载项的条目
            _scrollRect = tr.Find("ScrollRect");
            // The page dots are bound to the scroll bar, so the scroll bar must be found first.
            _pageControl.Bind(_scrollBar);
            //滚动列表当前的条数
            int count = _scrollRect.childCount;
            _items = new ThorDownloadingItemUI[count];
            for (int i = 0; i < count; ++i)
            {
                // Pool order follows the hierarchy, so the first child becomes the top row.
                _items[i] = _scrollRect.GetChild(i).GetComponent<ThorDownloadingItemUI>();
            }
            _backgroundImg = tr.Find("BackgroundImage").gameObject;
        }

        public void SynchronizeDownloadingInfo()
        {
            // Target of the repeating call from OnEnable; it only forwards to the model.
            DownloadListModel.Instance.SynchronizeDownloadingInfo();
        }
    }
}
