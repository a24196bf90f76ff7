/*
 * Drives the paged video launcher with just two page views, "Page0" and "Page1", alternated by
 * parity: page index p is drawn on _pages[p % 2] while the other is hidden. PrevPage and NextPage
 * start a slide through the MoveSample on the "Cube" object. Each frame, Update copies its x
 * position into the current page's offset, and _OnMoveEnd then commits the target index and
 * redraws through _OnShow. _OnShow also syncs the prev/next buttons on LauncherControllButtonUI
 * and asks the model for more data once the last page is reached. In the video launcher the page
 * index is kept in a static field, so it survives the component being recreated.
 */
using System;
using Client.ByAndroid.Bridge;
using Client.Controller;
using Client.SDK;
using Client.UI.Extension;
using Client.UI.Model;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Client.UI.View
{
    public class LauncherContentUI : MonoBehaviour
    {
        private const string LOG_TAG = "Launcher Dev: ";

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; LauncherControllButtonUI calls the paging methods
        /// through it.
        /// </summary>
        public static LauncherContentUI Instance { get; private set; }

        /// <summary>
        /// Static, so it outlives this instance; it is written and read only when SceneUtil reports
        /// the video launcher.
        /// </summary>
        private static int _lastVideoLauncherPageIndex = 0;

        private int _currentPageIndex = 0;
        /// <summary>
        /// The page a running slide will land on; it has meaning only while _isMoving is true.
        /// </summary>
        private int _targetPageIndex = 0;

        private LauncherPageUI[] _pages;

        private float _hOffset;
        private MoveSample _moveSample;
        /// <summary>
        /// Guards PrevPage and NextPage, so a second request during a slide is ignored until
        /// _OnMoveEnd clears the flag.
        /// </summary>
        private bool _isMoving;
        private string pagePrefix = "Page";

        /// <summary>
        /// Used only in PlayVideo, to turn a slot on the current page into a model index.
        /// </summary>
        private int VIDEO_NUM_EACH_PAGE = 8;

        private void Awake()
        {
            _InitGameObject();

            Instance = this;
        }

        private void Start()
        {
            // _moveSample stays null until Start; Update reads it only while _isMoving is true.
            _moveSample = GameObject.Find("Cube").GetComponent<MoveSample>();

            _currentPageIndex = 0;
            if (SceneUtil.IsLauncher && SceneUtil.CurrentUIType == SceneUtil.UIType.VideoLauncher)
            {
                _currentPageIndex = _lastVideoLauncherPageIndex;
            }

            _OnShow();
        }

        private void OnEnable()
        {
            VideoListModelManager.Instance.OnDataChanged += OnVideoListModelChanged;
            VideoListModelManager.Instance.OnMoreDataReceived += OnMoreDataReceived;
            SpriteManager.Instance.OnTextureLoaded += OnTextureLoaded;
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnLeftRightPageScroll += _OnHandleDeviceLeftRightScroll;
            }
            // Paging resets on each enable, and the saved page is restored only in the video
            // launcher. Unity calls OnEnable before Start, so on first activation _OnShow runs
            // both here and in Start.
            _currentPageIndex = 0;
            if (SceneUtil.IsLauncher && SceneUtil.CurrentUIType == SceneUtil.UIType.VideoLauncher)
            {
                _currentPageIndex = _lastVideoLauncherPageIndex;
            }
            _OnShow();
        }

        private void OnDisable()
        {
            VideoListModelManager.Instance.OnDataChanged -= OnVideoListModelChanged;
            VideoListModelManager.Instance.OnMoreDataReceived -= OnMoreDataReceived;
            SpriteManager.Instance.OnTextureLoaded -= OnTextureLoaded;
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnLeftRightPageScroll -= _OnHandleDeviceLeftRightScroll;
            }
        }

        private void _OnHandleDeviceLeftRightScroll(bool isLeft)
        {
            // A left scroll advances to the next page, and a right scroll goes back one page.
            if (isLeft)
            {
                NextPage();
            }
            else
            {
                PrevPage();
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }


        private void Update()
        {
            if (_isMoving)
            {
                _hOffset = _moveSample.Pos.x;

                // A slide back to the previous page negates the sample's x, so the page moves the
                // opposite way from a forward slide.
                if (_targetPageIndex == _currentPageIndex - 1)
                {
                    _pages[_currentPageIndex % 2].SetOffsetX(-_hOffset);
                }
                else
                {
                    _pages[_currentPageIndex % 2].SetOffsetX(_hOffset);
                }
            }
        }

        public bool Visible
        {
            get
            {
                return gameObject.activeInHierarchy;
            }
        }

        public void Show(bool isShow)
        {
            gameObject.SetActive(isShow);
        }

        public void PrevPage()
        {
            // Needs both conditions: no slide in progress, and not already on page 0.
            if (!_isMoving && _currentPageIndex > 0)
            {
                _isMoving = true;
                // Hover is off on the outgoing page during the slide; _OnShow turns it back on for
                // whichever page ends up current.
                _pages[_currentPageIndex % 2].EnableHoverEffect(false);
                _targetPageIndex = _currentPageIndex - 1;
                _moveSample.Move(_OnMoveEnd);
            }
        }

        public void NextPage()
        {
            // Holds the last valid index, not the page count: with 5 pages this is 4, so NextPage
            // works from pages 0 to 3.
            int totalPageNum = VideoListModelManager.Instance.CurrentVideoListModel.GetTotalPageNum() - 1;
            if (!_isMoving && _currentPageIndex < totalPageNum)
            {
                _isMoving = true;
                _pages[_currentPageIndex % 2].EnableHoverEffect(false);
                _targetPageIndex = _currentPageIndex + 1;
                _moveSample.Move(_OnMoveEnd);
            }
        }

        public void PlayVideo(int uiIndex)
        {
            // Uses 8 slots per page: slot 3 on page 2 maps to model index 2 * 8 + 3 = 19.
            var index = _currentPageIndex * VIDEO_NUM_EACH_PAGE + uiIndex;
            VideoListModelManager.Instance.CurrentVideoListModel.PlayVideo(index);
        }

        public void OnVideoListModelChanged()
        {
            LogUtil.LogWithPrefix("OnVideoListModelChanged", LOG_TAG);
            // Ignored while inactive; OnEnable redraws on the next activation anyway.
            if (gameObject.activeInHierarchy)
            {
                LogUtil.LogWithPrefix("LauncherContentUI OnVideoListModelChanged!", LOG_TAG);
                // A changed list always restarts at page 0, and in the video launcher the saved
                // index is reset to match.
                _currentPageIndex = 0;
                if (SceneUtil.IsLauncher && SceneUtil.CurrentUIType == SceneUtil.UIType.VideoLauncher)
                {
                    _lastVideoLauncherPageIndex = _currentPageIndex;
                }
                _OnShow();
            }
        }

        public void OnMoreDataReceived()
        {
            LogUtil.LogWithPrefix("OnMoreDataReceived", LOG_TAG);
            // Empty main content gets a full redraw; otherwise only the button states are
            // refreshed, and the visible page is not rebound.
            if (VideoListModelManager.Instance.CurrentVideoListModel.IsMainContentEmpty())
            {
                LogUtil.LogWithPrefix("Main Content Empty!", LOG_TAG);
                _OnShow();
            }
            else
            {
                LogUtil.LogWithPrefix("MainContent is not Empty!", LOG_TAG);
                var controlButtonUI = LauncherControllButtonUI.Instance;
                if (null != controlButtonUI)
                {
                    int totalPageNum = VideoListModelManager.Instance.CurrentVideoListModel.GetTotalPageNum();

                    LogUtil.LogWithPrefix(String.Format("_currentPageIndex:{0}, totalPage:{1}", _currentPageIndex.ToString(), totalPageNum.ToString()),
                        LOG_TAG);

                    controlButtonUI.EnablePrevButton(_currentPageIndex > 0);
                    controlButtonUI.EnableNextButton(_currentPageIndex < totalPageNum - 1);
                }

                // Still on or past the last known page after new data arrived, so more is
                // requested again.
                if (_currentPageIndex >= VideoListModelManager.Instance.CurrentVideoListModel.GetTotalPageNum() - 1)
                {
                    VideoListModelManager.Instance.CurrentVideoListModel.PreLoadMoreData();
                }
            }
        }

        public void OnTextureLoaded(string url, Texture texture)
        {
            LogUtil.LogWithPrefix("LauncherContentUI OnSpriteLoaded url:" + url, LOG_TAG);
            // Only the current page gets textures; the other page rebinds its items when _OnShow
            // next shows it.
            _pages[_currentPageIndex % 2].OnTextureLoaded(url, texture);
        }

        /// <summary>
        /// Looks up children named "Page0" and "Page1" under this transform.
        /// </summary>
        private void _InitGameObject()
        {
            _pages = new LauncherPageUI[2];
            for (int i = 0; i < _pages.Length; i++)
            {
                var pageTransform = transform.Find(pagePrefix + i.ToString());
                _pages[i] = pageTransform.GetComponent<LauncherPageUI>();
            }
        }

        private void _OnShow()
        {
            VideoListModel contentModel = VideoListModelManager.Instance.CurrentVideoListModel;
            // Both pages get the same index; the hidden one only stores it, since Show with false
            // fills no content.
            _pages[_currentPageIndex % 2].Show(true, _currentPageIndex, contentModel);
            _pages[(_currentPageIndex + 1) % 2].Show(false, _currentPageIndex, contentModel);
            _pages[_currentPageIndex % 2].EnableHoverEffect(true);

            var controlButtonUI = LauncherControllButtonUI.Instance;
            if (null != controlButtonUI)
            {
                if (contentModel != null)
                {
                    if (null != controlButtonUI)
                    {
                        controlButtonUI.EnablePrevButton(_currentPageIndex > 0);
                        int totalPageNum = VideoListModelManager.Instance.CurrentVideoListModel.GetTotalPageNum() - 1;
                        LogUtil.LogWithPrefix("totalPageNum:" + totalPageNum.ToString(),
                            LOG_TAG);
                        controlButtonUI.EnableNextButton(_currentPageIndex < totalPageNum);
                    }

                    // Reaching the last known page asks the model for more; with 3 pages that
                    // happens on index 2.
                    if (_currentPageIndex >= VideoListModelManager.Instance.CurrentVideoListModel.GetTotalPageNum() - 1)
                    {
                        VideoListModelManager.Instance.CurrentVideoListModel.PreLoadMoreData();
                    }
                }
                else
                {
                    // Without a model, both paging buttons are disabled.
                    controlButtonUI.EnablePrevButton(false);
                    controlButtonUI.EnableNextButton(false);
                }
            }
        }

        private void _OnMoveEnd()
        {
            _isMoving = false;
            // The target is committed before _OnShow, so the page with the right parity is shown
            // and the saved index matches.
            _currentPageIndex = _targetPageIndex;
            if (SceneUtil.IsLauncher && SceneUtil.CurrentUIType == SceneUtil.UIType.VideoLauncher)
            {
                _lastVideoLauncherPageIndex = _currentPageIndex;
            }

            _OnShow();
        }
    }
}
