/*
 * Drives the app-center panel by filling a ThorContentMenuUI with AppLauncherMenuModel's menu
 * items and keeping the title in step with the selected menu. Back input goes one of two ways:
 * from a category or zone view it returns to the last app menu, otherwise it leaves for the
 * desktop. Model and input events are subscribed only while enabled, and frame time is added to
 * the stay-time statistic each frame and synchronized on disable.
 */
using System;
using UnityEngine;
using Client.ByAndroid.Data;
using Client.SDK;
using Client.UI.Model;
using UnityEngine.UI;
using Client.Util;

namespace Client.UI.Thor
{
    public class ThorAppCenterUI : MonoBehaviour
    {
        private Button _backButton;
        private Text _title;

        private ThorDesktopScrollBarUI _scrollBar;
        private ThorPageControl _pageControl;
        /// <summary>
        /// Not assigned in this class; _OnShow calls into it without a null check, so it must be
        /// set before Start runs.
        /// </summary>
        public ThorContentMenuUI _contentMenuUI;
        private bool _isStarted;

        void Awake()
        {
            _Init();
            // Publishes this instance through StaticValues so other code can reach it; OnDestroy
            // clears the reference again.
            Client.Controller.StaticValues.thorAppCenterUi = this;
        }

        void OnDestroy()
        {
            Client.Controller.StaticValues.thorAppCenterUi = null;
        }

        void OnEnable()
        {
            AppLauncherMenuModel.Instance.OnSelMenuChanged += _OnSelMenuChanged;
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnClickReturnButtonEvent += _OnClickBackButton;
            }
            // Unity calls OnEnable before Start, so on the first enable this is false and Start
            // does the initial _OnShow; later re-enables refresh here instead.
            if (_isStarted)
            {
                _OnShow();
            }
            AppLauncherMenuModel.Instance.OnDataChanged += _OnShow;
        }

        void OnDisable()
        {
            AppLauncherMenuModel.Instance.OnSelMenuChanged -= _OnSelMenuChanged;
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnClickReturnButtonEvent -= _OnClickBackButton;
            }
            AppLauncherMenuModel.Instance.OnDataChanged -= _OnShow;
            //not use app center anymore. record stay time
            Statistics.SynchronizeAppCenterStayTime();

        }

        void Update()
        {
            // Adds each frame's elapsed time while the panel is active; OnDisable then
            // synchronizes the total.
            Statistics.RecordAppcenterStayTime(Time.deltaTime);
        }

        public ThorDesktopScrollBarUI ScrollBar
        {
            get
            {
                return _scrollBar;
            }
        }

        void _OnSelMenuChanged(int menuIndex)
        {
            string name = AppLauncherMenuModel.Instance.GetMenuName(menuIndex);
            _title.text = name;
        }

        void _Init()
        {
            _title = transform.Find("Title").GetComponent<Text>();
            _title.text = string.Empty;

            _backButton = transform.Find("BackButton").GetComponent<Button>();
            // Listeners run in the order added, so the click sound plays before the back handling;
            // the return-button event calls _OnClickBackButton directly, without the sound.
            _backButton.onClick.AddListener(() =>
            {
                if (AudioManager.Instance != null)
                {
                    AudioManager.Instance.PlayAudio(AudioManager.SceneAndioType.Click, Vector3.zero);
                }
            });
            _backButton.onClick.AddListener(_OnClickBackButton);


            _scrollBar = transform.Find("ScrollSlider").GetComponent<ThorDesktopScrollBarUI>();

            _pageControl = transform.Find("PageControl").GetComponent<ThorPageControl>();
            _pageControl.Bind(_scrollBar);
        }

        void _OnClickBackButton()
        {
            ApplicationModel.LastContentItem = null;
            // While a category or zone is being shown, back reselects the last app menu (only when
            // the menu view is active) and clears the flag instead of leaving to the desktop.
            if (Client.Controller.StaticValues.LoadingCategoryOrZone)
            {
                Client.Controller.StaticValues.LoadingCategoryOrZone = false;
                if (_contentMenuUI != null && _contentMenuUI.gameObject.activeInHierarchy)
                {
                    _contentMenuUI.OnClickMenu(AppLauncherMenuModel.LastAppMenuIndex,false);
                }
            }
            else
            {


                SceneUtil.Show(SceneUtil.UIType.Desktop, true);
            }
        }
        void Start()
        {
            _OnShow();
            _isStarted = true;
        }
        void _OnShow()
        {

            AppLauncherMenuModel.Instance.LoadData();
            var menuList = AppLauncherMenuModel.Instance.GetMenuItemList();
            _contentMenuUI.ShowMenuList(menuList);
            // A null or empty list leaves every menu button hidden and stops before highlighting
            // or loading anything.
            if (menuList == null || menuList.Count <= 0)
                return;
            _contentMenuUI.HighlightButtonGroup(AppLauncherMenuModel.LastAppMenuIndex);
            // A remembered content item takes precedence: its video list is reloaded rather than
            // the data of the last selected menu.
            if (ApplicationModel.LastContentItem != null)
            {
                VideoListModelManager.Instance.LoadVideoListModel(ApplicationModel.LastContentItem);
            }
            else
            {
                AppLauncherMenuModel.Instance.LoadMenuData(AppLauncherMenuModel.LastAppMenuIndex);
            }
        }
        /// <summary>
        /// Forwards a selection as an app-center click (isVideoCenter false); ignored while the
        /// menu view is inactive.
        /// </summary>
        public void OnClickMenuParent(int menuIndex)
        {
            if (_contentMenuUI != null && _contentMenuUI.gameObject.activeInHierarchy)
            {
                _contentMenuUI.OnClickMenu(menuIndex, false);
            }
        }
    }
}
