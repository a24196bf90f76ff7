/*
 * Runs the in-video control overlay. It has a main panel with movie info, lock, recenter, return,
 * volume and brightness controls, and a setting panel for picking the 2D, 3D, 360 or 180 play
 * mode. Awake finds the widgets by name, wires the click handlers and starts hidden; Show, Toggle
 * and the return-button event control visibility. Enabling the overlay refreshes title and
 * duration and lowers the video materials' alpha mask, and disabling restores it. Mode buttons
 * write the choice into ApplicationModel, then either reload the cinema scene or switch the
 * player's stereo mode in place, and any button click also resets VideoController's hidden
 * counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI
{
    using Assets.Client.Action;
    using Disc;
    using ByAndroid.Bridge;
    using Data;
    using Extension;
    using SDK;
    using Util;

    public class MovieUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so callers must null-check it before and after
        /// this component's lifetime.
        /// </summary>
        public static MovieUI Instance
        {
            get;
            private set;
        }

        private Transform _transform;
        private Button _lockButton;
        private Button _recenterButton;
        private Button _returnToLauncherButton;
        private Text _movieTitleText;
        private Text _movieTotalTimeText;
        private Text _movieCurrentTimeText;

        public Button SettingBackBtn;

        public Button Normal2DBtn;
        public Button LeftRight3DBtn;
        public Button TopDown3DBtn;

        public Button NormalFullViewBtn;
        public Button LeftRightFullViewBtn;
        public Button TopDownFullViewBtn;

        public Button Normal180ViewBtn;
        public Button LeftRight180ViewBtn;
        public Button TopDown180ViewBtn;

        /// <summary>
        /// Resolved from the "MovieProgressSlider" child of MainPanel and handed out through
        /// GetProgressControl.
        /// </summary>
        private MovieProgressControl _movieProgressControl;
        /// <summary>
        /// Taken from the "EventSystem" scene object; stopped on return, unloaded before a scene
        /// reload, and given the new stereo mode otherwise.
        /// </summary>
        private MediaPlayerCtrl _mediaPlayerCtrl;

        public Button VolumeUpButton;
        public Button VolumnDownButton;
        public VolumnSlider VolumnSlider;

        public Button BrightnessUpBtn;
        public Button BrightnessDownBtn;
        public BrightnessSlider BrightnessSlider;

        public Button SettingButton;

        public Image ResolutionImg;

        public GameObject VolumeHoverGo;

        public Sprite AutoDef;
        public Sprite StandardDef;
        public Sprite HighDef;

        public Transform MainPanel;
        public Transform SettingPanel;

        /// <summary>
        /// Materials of the two video surfaces, chosen by scene type in _FindComponents;
        /// _MaskBackground writes their "_AlphaMask" value.
        /// </summary>
        private Material LeftMaterial;
        private Material RightMaterial;
        private static float VIDEO_PLAYMODE_PANEL_OFFSET = 400f;

        /// <summary>
        /// Every button that should also reset VideoController's hidden counter when clicked;
        /// filled in _AddListeners.
        /// </summary>
        private List<Button> _buttons = new List<Button>();

        /// <summary>
        /// Setup order matters: the widgets must be found before listeners can be attached to them,
        /// and only then is the overlay hidden so it starts closed.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            _transform = transform;
            _FindComponents();
            _AddListeners();

            gameObject.SetActive(false);

            if (null != HandleInputAdapter.Instance)
            {
                // The handset's return button leads to the same exit path as the on-screen return
                // button; OnDestroy removes this handler again.
                HandleInputAdapter.Instance.OnClickReturnButtonEvent += _OnClickReturnLauncherButton;
            }
        }

        private void OnEnable()
        {
            _OnEnable();
        }

        /// <summary>
        /// Restores the video materials' alpha whenever the overlay is hidden, including through
        /// Show(false) in the mode buttons.
        /// </summary>
        private void OnDisable()
        {
            _MaskBackground(false);
        }

        private void OnDestroy()
        {
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnClickReturnButtonEvent -= _OnClickReturnLauncherButton;
            }
            Instance = null;
        }

        public void Toggle()
        {
            // Uses activeInHierarchy, so if a parent is inactive Toggle always asks to show.
            Show(!gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Any call that leaves the overlay visible also switches back to MainPanel and hides
        /// SettingPanel; a call with true on an already active overlay does only this panel reset,
        /// because OnEnable does not run again.
        /// </summary>
        public void Show(bool isShow)
        {
            if (null != gameObject)
            {
                gameObject.SetActive(isShow);

                /// Retein the MainPanel
                if (gameObject.activeInHierarchy)
                {
                    MainPanel.gameObject.SetActive(true);
                    SettingPanel.gameObject.SetActive(false);
                }
            }
        }

        public Boolean Visible
        {
            get
            {
                return gameObject.activeInHierarchy;
            }
        }

        public MovieProgressControl GetProgressControl()
        {
            return _movieProgressControl;
        }

        /// <summary>
        /// 更新当前进度显示
        /// </summary>
        /// <param name="currentTime">当前时间进度</param>
        public void UpdateCurrentTime(int currentTime)
        {
            // The value goes through the same formatter as the total duration, which is given in
            // milliseconds.
            if (null != _movieCurrentTimeText)
            {
                _movieCurrentTimeText.text = Formatter.HourMinuteSecond(currentTime);
            }
        }

        /// <summary>
        /// Runs every time the overlay becomes active, so title, duration, mask and resolution
        /// state are rebuilt on each show.
        /// </summary>
        private void _OnEnable()
        {
            _UpdateMovieInfo();
            _MaskBackground(true);
            // 视频播放清晰度切换
            if(ApplicationModel.IsOnlineVideo()) {
                SettingButton.gameObject.SetActive(false);
                ResolutionImg.sprite = VideoBpsPanel.getSpriteByMode(ApplicationModel.videoDefinition);
                ResolutionImg.gameObject.SetActive(true);
            } else {
                SettingButton.gameObject.SetActive(true);
                ResolutionImg.gameObject.SetActive(false);
            }

            VolumeHoverGo.SetActive(true);
        }

        private void _FindComponents()
        {
            // Each child is looked up by name under MainPanel; if a name is missing Find returns
            // null and the GetComponent call throws.
            _movieProgressControl = MainPanel.Find("MovieProgressSlider").GetComponent<MovieProgressControl>();
            _lockButton = MainPanel.Find("Lock").GetComponent<Button>();
            _recenterButton = MainPanel.Find("Recenter").GetComponent<Button>();
            _movieTitleText = MainPanel.Find("MovieTitle").GetComponent<Text>();
            _movieTotalTimeText = MainPanel.Find("TotalTime").GetComponent<Text>();
            _movieCurrentTimeText = MainPanel.Find("CurrentTime").GetComponent<Text>();
            _returnToLauncherButton = MainPanel.Find("ReturnToLauncher").GetComponent<Button>();

            _mediaPlayerCtrl = GameObject.Find("EventSystem").GetComponent<MediaPlayerCtrl>();

            // 360 scenes render on the "SphereLeft"/"SphereRight" objects, other scenes on
            // "left"/"right"; the materials of whichever pair exists are masked later.
            if (SceneUtil.Is360Scene)
            {
                LeftMaterial = GameObject.Find("SphereLeft").GetComponent<MeshRenderer>().material;
                RightMaterial = GameObject.Find("SphereRight").GetComponent<MeshRenderer>().material;
            }
            else
            {
                LeftMaterial = GameObject.Find("left").GetComponent<MeshRenderer>().material;
                RightMaterial = GameObject.Find("right").GetComponent<MeshRenderer>().material;
            }
        }

        /// <summary>
        /// Each button's own handler is added here before the shared counter-reset listener, so on
        /// a click the action runs first and the reset second.
        /// </summary>
        private void _AddListeners()
        {
            _lockButton.onClick.AddListener(_OnClickLockButton);
            VolumeUpButton.onClick.AddListener(_OnClickVolumeUpButton);
            VolumnDownButton.onClick.AddListener(_OnClickVolumeDownButton);
            _recenterButton.onClick.AddListener(_OnClickRecenterButton);
            SettingButton.onClick.AddListener(_OnClickSettingButton);
            _returnToLauncherButton.onClick.AddListener(_OnClickReturnLauncherButton);

            SettingBackBtn.onClick.AddListener(_OnClickSettingBackBtn);

            Normal2DBtn.onClick.AddListener(_OnClickNormal2DBtn);
            LeftRight3DBtn.onClick.AddListener(_OnClickLeftRight3DBtn);
            TopDown3DBtn.onClick.AddListener(_OnClickTopDown3DBtn);

            NormalFullViewBtn.onClick.AddListener(_OnClickNormalFullViewBtn);
            LeftRightFullViewBtn.onClick.AddListener(_OnClickLeftRightFullViewBtn);
            TopDownFullViewBtn.onClick.AddListener(_OnClickTopDownFullViewBtn);

            Normal180ViewBtn.onClick.AddListener(_OnClickNormal180ViewBtn);
            LeftRight180ViewBtn.onClick.AddListener(_OnClickLeftRight180ViewBtn);
            TopDown180ViewBtn.onClick.AddListener(_OnClickTopDown180ViewBtn);

            BrightnessUpBtn.onClick.AddListener(_OnClickBrightnessUpBtn);
            BrightnessDownBtn.onClick.AddListener(_OnClickBrightnessDownBtn);

            // Eighteen buttons are collected, covering every button wired above.
            _buttons.Add(_lockButton);
            _buttons.Add(VolumeUpButton);
            _buttons.Add(VolumnDownButton);
            _buttons.Add(_recenterButton);
            _buttons.Add(SettingButton);
            _buttons.Add(SettingBackBtn);
            _buttons.Add(_returnToLauncherButton);
            _buttons.Add(Normal2DBtn);
            _buttons.Add(LeftRight3DBtn);
            _buttons.Add(TopDown3DBtn);
            _buttons.Add(BrightnessUpBtn);
            _buttons.Add(BrightnessDownBtn);
            _buttons.Add(NormalFullViewBtn);
            _buttons.Add(LeftRightFullViewBtn);
            _buttons.Add(TopDownFullViewBtn);
            _buttons.Add(Normal180ViewBtn);
            _buttons.Add(LeftRight180ViewBtn);
            _buttons.Add(TopDown180ViewBtn);

            _AddAnyButtonClickListeners();
        }

        private void _AddAnyButtonClickListeners()
        {
            for (int index = 0; index < _buttons.Count; ++index)
            {
                var button = _buttons[index];

                // Each click keeps VideoController from hiding the overlay, as long as that
                // controller exists.
                button.onClick.AddListener(delegate
                {
                    if (null != VideoController.Instance)
                    {
                        VideoController.Instance.ResetHiddenCounter();
                    }
                });
            }
        }

        private void _OnClickLockButton()
        {
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_LOCK_BTN);
            // In the home scene the view is also recentred and the camera rotation reset before
            // the camera is locked.
            if (SceneUtil.IsHomeScene)
            {
                SDKAdapter.Instance.Recenter();
                SDKAdapter.Instance.ResetCameraRotation();
            }
            // The relative rotation is cleared before LockCamera, then the overlay closes.
            AsyncSceneLoader.Instance.SetRelativeRotationNow(Quaternion.identity);
            SDKAdapter.Instance.LockCamera();
            Show(false);
        }

        private void _OnClickVolumeUpButton()
        {
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_VOL_UP_BTN);
            // After the Android volume change the slider re-reads the level so the UI matches it.
            UnityAndroidBridge.AdjustIncreaseMusicVolume(false);
            VolumnSlider.UpdateUI();
        }

        private void _OnClickVolumeDownButton()
        {
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_VOL_DOWN_BTN);
            UnityAndroidBridge.AdjustDecreaseMusicVolume(false);
            VolumnSlider.UpdateUI();
        }

        private void _OnClickRecenterButton()
        {
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_RELOC_BTN);
            SDKAdapter.Instance.Recenter();
            Show(false);
        }

        private void _OnClickSettingButton()
        {
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_SETTING_BTN);

            // Panels are swapped by hand rather than through Show, so the overlay stays active and
            // _OnEnable does not rerun.
            MainPanel.gameObject.SetActive(false);
            SettingPanel.gameObject.SetActive(true);

            _UpdateModeButtons();
        }

        /// <summary>
        /// First clears the highlight on all nine mode buttons, then lights exactly one chosen from
        /// the bits in ApplicationModel.m_videoType.
        /// </summary>
        private void _UpdateModeButtons()
        {
            // LeftRight 3D
            UIUtil.HighLightSelectButton(LeftRight3DBtn, false);
            // TopDown 3D
            UIUtil.HighLightSelectButton(TopDown3DBtn, false);
            // Normal 2D
            UIUtil.HighLightSelectButton(Normal2DBtn, false);

            // LeftRight FullView
            UIUtil.HighLightSelectButton(LeftRightFullViewBtn, false);
            // TopDown FullView
            UIUtil.HighLightSelectButton(TopDownFullViewBtn, false);
            // Normal FullView
            UIUtil.HighLightSelectButton(NormalFullViewBtn, false);

            // Normal 180 View
            UIUtil.HighLightSelectButton(Normal180ViewBtn, false);
            // LeftRight 180 View
            UIUtil.HighLightSelectButton(LeftRight180ViewBtn, false);
            // TopDown 180 View
            UIUtil.HighLightSelectButton(TopDown180ViewBtn, false);

            int mode = ApplicationModel.m_videoType;
            // TYPE_180 is tested before TYPE_360 and LEFT_RIGHT before TOP_BOTTOM, so a mode
            // holding 180, 360 and LEFT_RIGHT bits lights LeftRight180ViewBtn.
            if ((mode & Video.TYPE_180) != 0) // 180 view
            {
                if ((mode & Video.TYPE_LEFT_RIGHT) != 0) // Left-Right
                {
                    UIUtil.HighLightSelectButton(LeftRight180ViewBtn, true);
                }
                else if ((mode & Video.TYPE_TOP_BOTTOM) != 0) // Top-Down
                {
                    UIUtil.HighLightSelectButton(TopDown180ViewBtn, true);
                }
                else // Normal
                {
                    UIUtil.HighLightSelectButton(Normal180ViewBtn, true);
                }
            }
            else if ((mode & Video.TYPE_360) != 0) // Full view
            {
                if ((mode & Video.TYPE_LEFT_RIGHT) != 0) // Left-Right
                {
                    UIUtil.HighLightSelectButton(LeftRightFullViewBtn, true);
                }
                else if ((mode & Video.TYPE_TOP_BOTTOM) != 0) // Top-Down
                {
                    UIUtil.HighLightSelectButton(TopDownFullViewBtn, true);
                }
                else // Normal
                {
                    UIUtil.HighLightSelectButton(NormalFullViewBtn, true);
                }
            }
            else if ((mode & Video.TYPE_LEFT_RIGHT) != 0) // Left-Right 3D 
            {
                UIUtil.HighLightSelectButton(LeftRight3DBtn, true);
            }
            else if ((mode & Video.TYPE_TOP_BOTTOM) != 0) // Top-Down 3D 
            {
                UIUtil.HighLightSelectButton(TopDown3DBtn, true);
            }
            else // Normal 2D 
            {
                UIUtil.HighLightSelectButton(Normal2DBtn, true);
            }
        }

        /// <summary>
        /// 播放界面退出按钮
        /// </summary>
        private void _OnClickReturnLauncherButton()
        {
            // Playback is stopped before jumping away so the video does not keep running behind
            // the next UI.
            if (null != _mediaPlayerCtrl)
            {
                _mediaPlayerCtrl.Stop();
            }

            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_BACK_BTN);
            // Returns to the launcher UI the player was opened from when it is Desktop,
            // VideoLauncher or DownloadCenter; any other UI type falls back to Desktop.
            if (SceneUtil.CurrentUIType == SceneUtil.UIType.Desktop)
            {
                JumpAction action = new JumpAction(SceneUtil.UIType.Desktop);
                action.Perform();
            }
            else if (SceneUtil.CurrentUIType == SceneUtil.UIType.VideoLauncher)
            {
                JumpAction action = new JumpAction(SceneUtil.UIType.VideoLauncher);
                action.Perform();
            }
            else if(SceneUtil.CurrentUIType == SceneUtil.UIType.DownloadCenter)
            {
                JumpAction action = new JumpAction(SceneUtil.UIType.DownloadCenter);
                action.Perform();
            }
            else // 缺省处理
            {
                JumpAction action = new JumpAction(SceneUtil.UIType.Desktop);
                action.Perform();
            }
        }

        private void _OnClickSettingBackBtn()
        {
            // The overlay is already active here, so this only brings MainPanel back and hides
            // SettingPanel.
            Show(true);
        }

        /// <summary>
        /// The three flat modes clear both cinema flags and pass Is360Scene, so the scene is
        /// reloaded only when leaving a 360 scene; otherwise the stereo mode is switched in place.
        /// </summary>
        private void _OnClickNormal2DBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_NON;
            ApplicationModel.is360CinemaMode = false;
            ApplicationModel.is180CinemaMode = false;
            // Hiding before the reload also restores the material alpha through OnDisable.
            Show(false);

            _ReloadCinema(SceneUtil.Is360Scene);
        }

        private void _OnClickLeftRight3DBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT;
            ApplicationModel.is360CinemaMode = false;
            ApplicationModel.is180CinemaMode = false;
            Show(false);

            _ReloadCinema(SceneUtil.Is360Scene);
        }

        private void _OnClickTopDown3DBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM;
            ApplicationModel.is360CinemaMode = false;
            ApplicationModel.is180CinemaMode = false;
            Show(false);

            _ReloadCinema(SceneUtil.Is360Scene);
        }

        /// <summary>
        /// The full-view modes set is360CinemaMode and pass !Is360Scene, so a reload happens only
        /// when the current scene is not a 360 scene.
        /// </summary>
        private void _OnClickNormalFullViewBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_NON;
            ApplicationModel.is360CinemaMode = true;
            ApplicationModel.is180CinemaMode = false;
            Show(false);

            _ReloadCinema(!SceneUtil.Is360Scene);
        }

        private void _OnClickLeftRightFullViewBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT;
            ApplicationModel.is360CinemaMode = true;
            ApplicationModel.is180CinemaMode = false;
            Show(false);

            _ReloadCinema(!SceneUtil.Is360Scene);
        }

        private void _OnClickTopDownFullViewBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM;
            ApplicationModel.is360CinemaMode = true;
            ApplicationModel.is180CinemaMode = false;
            Show(false);

            _ReloadCinema(!SceneUtil.Is360Scene);
        }

        /// <summary>
        /// The 180 modes set both cinema flags, so they also need the 360 scene and share the
        /// full-view reload rule.
        /// </summary>
        private void _OnClickNormal180ViewBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_NON;
            ApplicationModel.is360CinemaMode = true;
            ApplicationModel.is180CinemaMode = true;
            Show(false);

            _ReloadCinema(!SceneUtil.Is360Scene);
        }

        private void _OnClickLeftRight180ViewBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT;
            ApplicationModel.is360CinemaMode = true;
            ApplicationModel.is180CinemaMode = true;
            Show(false);

            _ReloadCinema(!SceneUtil.Is360Scene);
        }

        private void _OnClickTopDown180ViewBtn()
        {
            ApplicationModel.StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM;
            ApplicationModel.is360CinemaMode = true;
            ApplicationModel.is180CinemaMode = true;
            Show(false);

            _ReloadCinema(!SceneUtil.Is360Scene);
        }

        private void _OnClickBrightnessUpBtn()
        {
            BrightnessSlider.BrightnessUp();
        }

        private void _OnClickBrightnessDownBtn()
        {
            BrightnessSlider.BrightnessDown();
        }

        /// <summary>
        /// 更新影片信息
        /// </summary>
        private void _UpdateMovieInfo()
        {
            // Without VideoData both texts are blanked rather than left showing the previous
            // movie.
            if (null != ApplicationModel.VideoData)
            {
                _movieTitleText.text = ApplicationModel.VideoData.Name;
                _movieTotalTimeText.text = Util.Formatter.HourMinuteSecond(ApplicationModel.VideoData.DurationInMillisecond);
            }
            else
            {
                _movieTitleText.text = string.Empty;
                _movieTotalTimeText.text = string.Empty;
            }
        }

        /// <summary>
        /// 更新按钮图标
        /// </summary>
        /// <param name="button">按钮</param>
        /// <param name="spriteName">图标名称</param>
        private void _UpdateButtonSprite(Button button, String spriteName)
        {
            String path = "Textures/UI/" + spriteName;
            Sprite sprite = Resources.Load<Sprite>(path);
            button.GetComponent<Image>().sprite = sprite;
        }

        /// <summary>
        /// With reloadScene the player is unloaded and the scene chosen by the cinema flags is
        /// loaded; otherwise the current scene keeps playing and only the stereo mode is applied.
        /// SaveVideoType runs on both paths.
        /// </summary>
        private void _ReloadCinema(bool reloadScene = false)
        {
            if (reloadScene)
            {
                _mediaPlayerCtrl.UnLoad();
                ApplicationModel.SaveVideoType();
                ApplicationModel.LoadSceneByCinemaMode(false);
            }
            else
            {
                _UpdateMovieInfo();
                ApplicationModel.SaveVideoType();

                String key = string.Empty;

                // The analytics key follows scene and stereo mode; for example a 360 scene in
                // STEREO_MODE_LEFT_RIGHT with is180CinemaMode true records KEY_PLAYMOD_180_LR, and
                // a flat scene in top-bottom records KEY_PLAYMOD_SQ_UD.
                if (SceneUtil.Is360Scene)
                {
                    if (ApplicationModel.StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT)
                    {
                        key = ApplicationModel.is180CinemaMode ? Constants.KEY_PLAYMOD_180_LR : Constants.KEY_PLAYMOD_360_LR;
                    }
                    else if (ApplicationModel.StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM)
                    {
                        key = ApplicationModel.is180CinemaMode ? Constants.KEY_PLAYMOD_180_UD : Constants.KEY_PLAYMOD_360_UD;
                    }
                    else
                    {
                        key = ApplicationModel.is180CinemaMode ? Constants.KEY_PLAYMOD_180 : Constants.KEY_PLAYMOD_360;
                    }
                }
                else
                {
                    if (ApplicationModel.StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT)
                    {
                        key = Constants.KEY_PLAYMOD_SQ_LR;
                    }
                    else if(ApplicationModel.StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM)
                    {
                        key = Constants.KEY_PLAYMOD_SQ_UD;
                    }
                    else
                    {
                        key = Constants.KEY_PLAYMOD_SQ;
                    }
                }

                UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, key);

                // Applied last, after the mode is saved and counted, so the player switches layout
                // without restarting the scene.
                _mediaPlayerCtrl.SetStereoMode(ApplicationModel.StereoMode);
            }
        }

        /// <summary>
        /// Lets other code set the alpha mask without changing the overlay's visibility.
        /// </summary>
        public void MaskBackground(Boolean useMask)
        {
            _MaskBackground(useMask);
        }

        private void _MaskBackground(Boolean useMask)
        {
            // Only LeftMaterial is checked; the mask is 0.4 while the overlay is shown and 1.0
            // otherwise.
            if (null != LeftMaterial)
            {
                if (useMask)
                {
                    LeftMaterial.SetFloat("_AlphaMask", 0.4f);
                    RightMaterial.SetFloat("_AlphaMask", 0.4f);
                }
                else
                {
                    LeftMaterial.SetFloat("_AlphaMask", 1.0f);
                    RightMaterial.SetFloat("_AlphaMask", 1.0f);
                }
            }
        }
    }


}
