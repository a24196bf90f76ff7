/*
 * Download center screen with two tabs: index 0 shows the downloading panel and index 1 shows the
 * downloaded panel. The selected tab lives in a static field, so it survives the screen being
 * disabled. On Start and on each re-enable, tab 0 is switched to tab 1 when nothing is
 * downloading, then the matching menu item is highlighted and the matching panel shown. The return
 * button and the on-screen back button both reset to tab 0 and go back to the desktop.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.SDK;
using Client.UI.Model;

namespace Client.UI.Thor
{
    /// <summary>
    /// 下载中心
    /// </summary>
    public class ThorDownloadCenterUI : MonoBehaviour
    {
        public static ThorDownloadCenterUI Instance { get; private set; }

        /// <summary>
        /// Static, so the tab choice outlives disable and enable and is shared by any instance.
        /// </summary>
        private static int _menuIndex = 0;

        /// <summary>
        /// Must match the MenuItem0 and MenuItem1 children looked up in _Init.
        /// </summary>
        private const int MENU_NUM = 2;
        private bool _isStarted;

        private ThorContentMenuItemUI[] _menuItems;
        private ThorDownloadedUI _thorDownloadedUI;
        private ThorDownloadingUI _thorDownloadingUI;

        private Button _backButton;

        private void Awake()
        {
            this._Init();

            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void OnEnable()
        {
            if (this._isStarted)
            {
                this._SetMenuIndex();
                this._OnShow();
            }

            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnClickReturnButtonEvent += _OnClickBackBtn;
            }
        }

        private void OnDisable()
        {
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnClickReturnButtonEvent -= _OnClickBackBtn;
            }
        }

        private void Start()
        {
            this._SetMenuIndex();
            this._OnShow();
            this._isStarted = true;
        }

        public void OnClickMenuParent(int menuIndex)
        {
            // Reselecting the current tab does nothing.
            if (menuIndex != _menuIndex)
            {
                _menuIndex = menuIndex;
                this._OnShow();
            }
        }

        private void _SetMenuIndex()
        {
            // Only an untouched tab 0 with zero active downloads switches; a tab 1 already chosen
            // is kept.
            if (DownloadListModel.Instance != null
                && _menuIndex == 0
                && DownloadListModel.Instance.DownloadingItemCount == 0)
            {
                _menuIndex = 1;
            }
        }

        /// <summary>
        /// 返回回桌面
        /// </summary>
        private void _OnClickBackBtn()
        {
            // Resetting first means the next visit opens on the downloading tab, unless
            // _SetMenuIndex then moves it.
            _menuIndex = 0;
            SceneUtil.Show(SceneUtil.UIType.Desktop, true, null);
        }

        private void _OnShow()
        {
            // Exactly one highlight and exactly one panel match the current index.
            for (int i = 0; i < MENU_NUM; i++)
            {
                this._menuItems[i].Highlight(i == _menuIndex);
            }

            _thorDownloadedUI.Show(_menuIndex == 1);
            _thorDownloadingUI.Show(_menuIndex == 0);
        }

        private void _Init()
        {
            this._thorDownloadedUI = this.transform.Find("DownloadedPanel").GetComponent<ThorDownloadedUI>();
            this._thorDownloadingUI = this.transform.Find("DownloadingPanel").GetComponent<ThorDownloadingUI>();
            this._backButton = this.transform.Find("BackButton").GetComponent<Button>();
            this._backButton.onClick.AddListener(this._OnClickBackBtn);

            this._menuItems = new ThorContentMenuItemUI[MENU_NUM];
            for (int i = 0; i < this._menuItems.Length; i++)
            {
                this._menuItems[i] = this.transform.Find("Menu/MenuItem" + i.ToString()).GetComponent<ThorContentMenuItemUI>();
            }
        }
    }
}
