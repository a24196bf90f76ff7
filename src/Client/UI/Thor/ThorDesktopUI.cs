/*
 * Main desktop screen: an app grid and a market product page share one scroll area, and the scroll
 * bar is sized from the number of app rows. Awake finds the child components by path and binds the
 * page control to the scroll bar. Start and every later re-enable call _OnShow, which rebinds the
 * bar (restoring any saved position) and redraws the product page from the market list model.
 * While enabled, market data changes redraw only the product page, leaving the scroll range as it
 * was.
 */
using Client.Controller;
using Client.UI.Model;
using Client.Util;
using UnityEngine;

namespace Client.UI.Thor
{
    /// <summary>
    /// Thor新桌面主界面
    /// </summary>
    public class ThorDesktopUI : MonoBehaviour
    {
        public static ThorDesktopUI Instance { get; private set; }

        private ThorDesktopAppUI _appUI;
        private ThorContentPageUI _productUI;
        private ThorPageControl _pageControl;

        /// <summary>
        /// Visible scroll window height, also used by the download panels for their scroll bars.
        /// </summary>
        public static readonly float WINDOW_HEIGHT = 250.0f;
        private bool _isStarted;

        private Transform _scrollArea;
        private ThorDesktopScrollBarUI _scrollBar;

        /// <summary>
        /// Added to the content height in _OnShow, which reduces it by 63.
        /// </summary>
        private float _offset = -63.0f;

        private void Awake()
        {
            this._Init();

            Instance = this;
        }

        private void Start()
        {
            this._isStarted = true;
            this._OnShow();
        }

        private void OnEnable()
        {
            // The first OnEnable runs before Start, so this guard leaves the first draw to Start.
            if (this._isStarted)
            {
                this._OnShow();
            }

            VrDesktopMarketListModel.Instance.OnDataChanged += _OnMarketListModelDataChanged;
        }

        private void OnDisable()
        {
            VrDesktopMarketListModel.Instance.OnDataChanged -= _OnMarketListModelDataChanged;

        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void _OnMarketListModelDataChanged()
        {
            this._productUI.Show(VrDesktopMarketListModel.Instance, 0, true);
        }

        private void _Init()
        {
            var tran = this.transform;
            this._appUI = tran.Find("ScrollArea/VrApp").GetComponent<ThorDesktopAppUI>();
            this._productUI = tran.Find("ScrollArea/Page").GetComponent<ThorContentPageUI>();
            this._scrollBar = tran.Find("ScrollSlider").GetComponent<ThorDesktopScrollBarUI>();
            this._scrollArea = tran.Find("ScrollArea");
            this._pageControl = tran.Find("PageControl").GetComponent<ThorPageControl>();
            this._pageControl.Bind(this._scrollBar);
        }

        private void _OnShow()
        {
            int rowCount= VRAppListModel.Instance.GetAppRowCount();
            LogUtil.LogWithPrefix("GetAppRowCount:"+rowCount.ToString(), Constant.LOG_PREFIX);
            // Each app row is counted as 63 high, the same step as the app grid rows. For example,
            // 3 rows give a total of 250 + 189 − 63 = 376, so the bar scrolls 126.
            float appHeight = rowCount * 63.0f;
            this._scrollBar.Bind(this._scrollArea, WINDOW_HEIGHT, WINDOW_HEIGHT+appHeight+_offset);
            this._productUI.Show(VrDesktopMarketListModel.Instance, 0, true);
        }
    }
}
