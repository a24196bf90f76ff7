/*
 * Downloaded panel: lays out the downloaded entries in a four-column grid of child tiles under
 * ScrollRect, hides unused tiles, sizes the scroll bar by row count and shows a background image
 * when nothing is downloaded. Show does the full layout and binds the scroll bar, which restores a
 * saved position. A change in downloaded data redoes the layout but only refreshes the bar,
 * keeping the current scroll. Texture loads go only to tiles whose thumbnail URL matches.
 */
using Client.Util;
using Client.Controller;
using Client.SDK;
using Client.UI.Model;

using UnityEngine;
using UnityEngine.UI;
using TalriRix.Data;

namespace Client.UI.Thor
{
    /// <summary>
    /// 已下载内容
    /// </summary>
    public class ThorDownloadedUI : MonoBehaviour
    {
        private ThorPageControl _pageControl;
        private Transform _scrollRect;
        
        private ThorDesktopScrollBarUI _scrollBar;
        private ThorDownloadedItemUI[] _downloadedItems;
        private GameObject _backgroundImg;
        

        /// <summary>
        /// Tile position is x = -168 + column * 112 and y = 117 − row * 84. For example, entry 5 is
        /// column 1, row 1, at (-56, 33).
        /// </summary>
        private float _startX = -168.0f;
        private float _startY = 117.0f;
        private float _intervalX = 112.0f;
        private float _intervalY = 84.0f;

        private void Awake()
        {
            this._Init();
        }

        private void OnEnable()
        {
            SpriteManager.Instance.OnTextureLoaded += this._OnTextureLoaded;
            DownloadListModel.Instance.OnDownloadedDataChanged += this._OnDownloadedDataChanged;
        }

        private void OnDisable()
        {
            SpriteManager.Instance.OnTextureLoaded -= this._OnTextureLoaded;
            DownloadListModel.Instance.OnDownloadedDataChanged -= this._OnDownloadedDataChanged;
        }

        public void Show(bool isShow)
        {
            if (isShow)
            {
                var enumerator = DownloadListModel.Instance.GetDownloadedEnumerator();
                int i = 0;
                // Entries beyond the tile count are not shown.
                while (enumerator.MoveNext() && i < _downloadedItems.Length)
                {
                    int x = i % 4;
                    int y = i / 4;

                    this._downloadedItems[i].Bind(enumerator.Current, new Vector3(_startX + x * _intervalX, _startY - y * _intervalY));

                    i++;
                }

                for (int j = i; j < this._downloadedItems.Length; j++)
                {
                    this._downloadedItems[j].Bind(null, Vector3.zero);
                }
                //scrollbar只根据下载的行数
                int total = (i-1)/4 +1;
                // Row count is (i − 1) / 4 + 1; 5 entries give 2 rows, which is 168 of content.
                // With 0 entries C# division truncates -1 / 4 to 0, so the bar still gets one row
                // of height 84.
                this._scrollBar.Bind(_scrollRect, ThorDesktopUI.WINDOW_HEIGHT, total * this._intervalY);

                if (i == 0)
                {
                    _backgroundImg.SetActive(true);
                }
                else
                {
                    _backgroundImg.SetActive(false);
                }
            }

            // Hiding does no layout; it only deactivates the panel.
            this.gameObject.SetActive(isShow);
        }

        private void _OnDownloadedDataChanged()
        {
            var enumerator = DownloadListModel.Instance.GetDownloadedEnumerator();
            int i = 0;
            while (enumerator.MoveNext() && i < _downloadedItems.Length)
            {
                int x = i % 4;
                int y = i / 4;

                this._downloadedItems[i].Bind(enumerator.Current, new Vector3(_startX + x * _intervalX, _startY - y * _intervalY));

                i++;
            }

            for (int j = i; j < this._downloadedItems.Length; j++)
            {
                this._downloadedItems[j].Bind(null, Vector3.zero);
            }

            // Refresh keeps the current scroll position, where Show's Bind would restore a saved
            // record.
            this._scrollBar.Refresh(((i - 1) / 4 + 1) * this._intervalY);
            _backgroundImg.SetActive(i == 0);
        }

        private void _OnTextureLoaded(string url, Texture texture)
        {
            for (int i = 0; i < this._downloadedItems.Length; i++)
            {
                if (_downloadedItems[i] == null)
                {
                    // Tiles are matched by their own thumbnail URL, so the same texture can reach
                    // several tiles.
                    continue;
                }

                if (this._downloadedItems[i].MatchUrl(url))
                {
                    this._downloadedItems[i].SetTexture(texture);
                }
            }
        }

        private void _Init()
        {
            var tran = this.transform;

            // The page control is bound to this panel's scroll bar, and the tiles come from the
            // children of ScrollRect in hierarchy order.
            this._scrollBar = tran.Find("ScrollSlider").GetComponent<ThorDesktopScrollBarUI>();
            this._pageControl = tran.Find("PageControl").GetComponent<ThorPageControl>();
            this._pageControl.Bind(this._scrollBar);
            
            this._scrollRect = tran.Find("ScrollRect");
            int childCount = _scrollRect.childCount;
            _downloadedItems = new ThorDownloadedItemUI[childCount];
            for (int i = 0; i < childCount; i++)
            {
                this._downloadedItems[i] = _scrollRect.GetChild(i).GetComponent<ThorDownloadedItemUI>();
            }

            this._backgroundImg = tran.Find("BackgroundImage").gameObject;

        }
    }
}
