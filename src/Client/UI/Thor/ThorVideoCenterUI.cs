/*
 * Controls the video center page. Awake looks up the title, back button, scroll bar and page
 * control and registers this page in StaticValues. OnEnable and OnDisable subscribe to and
 * unsubscribe from the menu model's events and the handle's return button. OnDisable also
 * synchronizes the stay time that Update adds up each frame. _OnShow reloads the menus into
 * _contentMenuUI, highlights the last menu, and then loads either the last content item's video
 * list or the last menu's data.
 */
using Client.Controller;
using Client.UI.Model;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Thor
{
    public class ThorVideoCenterUI : MonoBehaviour
    {
        private Button _backButton;
        private Text _title;
        private ThorDesktopScrollBarUI _scrollBar;
        private ThorPageControl _pageControl;

        /// <summary>
        /// This field is not looked up in _Init, so it has to be assigned in the scene. _OnShow
        /// uses it without a null check.
        /// </summary>
        public ThorContentMenuUI _contentMenuUI;


        private bool _isStarted;


        public ThorDesktopScrollBarUI ScrollBar
        {
            get { return _scrollBar; }
        }

        private void Awake()
        {
            _Init();
            StaticValues.thorVideoCenterUi = this;
        }

        private void OnDestroy()
        {
            StaticValues.thorVideoCenterUi = null;
        }

        private void OnEnable()
        {
            VideoLauncherMenuModel.Instance.OnSelMenuChanged += _OnSelMenuChanged;
            if (null != SDK.HandleInputAdapter.Instance)
            {
                SDK.HandleInputAdapter.Instance.OnClickReturnButtonEvent += _OnClickBackButton;
            }

            // On the first enable Start has not run yet, and Start calls _OnShow itself. This
            // check keeps the first showing from happening twice; later re-enables reshow here.
            if (_isStarted)
            {
                _OnShow();
            }

            VideoLauncherMenuModel.Instance.OnDataChanged += _OnShow;
        }

        private void OnDisable()
        {
            VideoLauncherMenuModel.Instance.OnSelMenuChanged -= _OnSelMenuChanged;
            if (null != SDK.HandleInputAdapter.Instance)
            {
                SDK.HandleInputAdapter.Instance.OnClickReturnButtonEvent -= _OnClickBackButton;
            }

            VideoLauncherMenuModel.Instance.OnDataChanged -= _OnShow;
            // Stay time added up in Update is pushed out whenever the page is hidden.
            Statistics.SynchronizeVideoCenterStayTime();
        }

        private void Update()
        {
            // Frame time is accumulated only while this component is enabled.
            Statistics.RecordVideocenterStayTime(Time.deltaTime);
        }

        private void _OnSelMenuChanged(int menuIndex)
        {
            var name = VideoLauncherMenuModel.Instance.GetMenuName(menuIndex);
            _title.text = name;
        }

        /**
		 * 初始化页面内容.
		 */
        private void _Init()
        {
            _title = transform.Find("Title").GetComponent<Text>();
            _title.text = string.Empty;

            _backButton = transform.Find("BackButton").GetComponent<Button>();
            // Both listeners run in registration order, so the click sound plays before the back
            // action. The handle's return button calls _OnClickBackButton directly and plays no
            // sound.
            _backButton.onClick.AddListener(() =>
            {
                if (AudioManager.Instance != null)
                    AudioManager.Instance.PlayAudio(AudioManager.SceneAndioType.Click, Vector3.zero);
            });
            _backButton.onClick.AddListener(_OnClickBackButton);
            _scrollBar = transform.Find("ScrollSlider").GetComponent<ThorDesktopScrollBarUI>();
            _pageControl = transform.Find("PageControl").GetComponent<ThorPageControl>();
            _pageControl.Bind(_scrollBar);
        }

        private void _OnClickBackButton()
        {
            // Clearing LastContentItem makes the next _OnShow load menu data instead of a video
            // list.
            ApplicationModel.LastContentItem = null;
            // While a category or zone is loading, back returns to the last video menu and clears
            // the flag; otherwise it leaves for the desktop.
            if (StaticValues.LoadingCategoryOrZone)
            {
                StaticValues.LoadingCategoryOrZone = false;
                if (null != _contentMenuUI && _contentMenuUI.gameObject.activeInHierarchy)
                {
                    _contentMenuUI.OnClickMenu(VideoLauncherMenuModel.LastVideoMenuIndex, true);
                }
            }
            else
            {
                SceneUtil.Show(SceneUtil.UIType.Desktop, true, null);
            }
        }

        /// <summary>
        /// Start performs the first show and only then sets _isStarted, so that later OnEnable
        /// calls reshow the page.
        /// </summary>
        private void Start()
        {
            _OnShow();
            _isStarted = true;
        }

        private void _OnShow()
        {
            VideoLauncherMenuModel.Instance.LoadData();
            var menuItemList = VideoLauncherMenuModel.Instance.GetMenuItemList();
            _contentMenuUI.ShowMenuList(menuItemList);

            // The menu list is handed to ShowMenuList even when it is null or empty; only
            // highlighting and loading are skipped in that case.
            if (menuItemList == null || menuItemList.Count <= 0)
            {
                return;
            }

            _contentMenuUI.HighlightButtonGroup(VideoLauncherMenuModel.LastVideoMenuIndex);
            // A remembered content item takes precedence over the remembered menu index.
            if (ApplicationModel.LastContentItem != null)
            {
                VideoListModelManager.Instance.LoadVideoListModel(ApplicationModel.LastContentItem);
            }
            else
            {
                VideoLauncherMenuModel.Instance.LoadMenuData(VideoLauncherMenuModel.LastVideoMenuIndex);
            }
        }

        /// <summary>
        /// Forwards a menu selection, but only while the content menu is active in the hierarchy.
        /// </summary>
        public void OnClickMenuParent(int menuIndex)
        {
            if (null != _contentMenuUI && _contentMenuUI.gameObject.activeInHierarchy)
            {
                _contentMenuUI.OnClickMenu(menuIndex, true);
            }
        }
    }
}
