using System;
using Client.Controller;
using Client.UI.Common;
using Client.UI.Model;
using Client.UI.Thor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Client.Util
{
    /// <summary>
    /// 滚动条位置记录
    /// </summary>
    public struct ScrollBarPositionData
    {
        public float _recordedDelta;
        public float _recordedCurrentScrollHeight;
        public Vector3 _recordedScrollAreaTransLocalPos;
        public Vector3 _recordedProgressImageTransLocalPos;

        public ScrollBarPositionData(float delta, float currentScrollHeight, Vector3 scrollAreaTransLocalPos, Vector3 progressImageTransLocalPos)
        {
            _recordedDelta = delta;
            _recordedCurrentScrollHeight = currentScrollHeight;
            _recordedScrollAreaTransLocalPos = scrollAreaTransLocalPos;
            _recordedProgressImageTransLocalPos = progressImageTransLocalPos;
        }
    }

    /// <summary>
    /// 场景和launcher界面状态：当前显示哪个界面，前一个界面，以及所在场景
    /// </summary>
    public static class SceneUtil
    {
        public enum UIType
        {
            None,
            Desktop,
            AppLauncher,
            VideoLauncher,
            VideoPlayer,
            DownloadCenter,
            AppDetail,
            AppDetailExpand,
            MessageBox,
        }

        private const int PLAYER_SCENE = 1;
        private const int PLAYER_360_SCENE = 2;
        private const int LAUNCHER_SCENE = 3;
        private const float FADE_SECONDS = 0.5f;

        public static UIType CurrentUIType = UIType.Desktop;
        public static UIType LastUIType = UIType.None;
        public static bool IsCategoryOrZone = false;
        public static bool IsEnterAppOrVideo = false;
        public static ScrollBarPositionData[] VideoLauncherMenuItemsRecordData = new ScrollBarPositionData[ThorContentMenuUI.MENU_NUM];

        public static bool IsLauncher
        {
            get { return SceneManager.GetActiveScene().buildIndex == LAUNCHER_SCENE; }
        }

        public static bool IsHomeScene
        {
            get { return SceneManager.GetActiveScene().buildIndex == PLAYER_SCENE; }
        }

        public static bool Is360Scene
        {
            get { return SceneManager.GetActiveScene().buildIndex == PLAYER_360_SCENE; }
        }

        public static bool IsDesktop
        {
            get { return IsLauncher && CurrentUIType == UIType.Desktop; }
        }

        /// <summary>
        /// 安全警示或新手引导还未关闭
        /// </summary>
        public static bool IsInPreStage
        {
            get
            {
                return (null != ThorWarningUI.Instance && ThorWarningUI.Instance.gameObject.activeInHierarchy)
                    || (null != ThorTrainingUI.Instance && ThorTrainingUI.Instance.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// 显示指定界面并隐藏其他界面。needFade时先执行FadeUtil中已加入的渐变，结束后切换界面并回调
        /// </summary>
        public static void Show(UIType type, bool needFade = false, Action onShown = null)
        {
            if (type != CurrentUIType)
            {
                LastUIType = CurrentUIType;
                CurrentUIType = type;
            }
            if (type == UIType.AppLauncher || type == UIType.VideoLauncher)
            {
                StaticValues.IsVideoCenter = type == UIType.VideoLauncher;
            }

            Action switchUI = () =>
            {
                if (type == UIType.AppLauncher)
                {
                    VRAppListModel.initAppCenterIfNeeded();
                }
                else if (type == UIType.VideoLauncher)
                {
                    VRAppListModel.initVideoCenterIfNeeded();
                }
                // 显示任何界面时，安全警示和新手引导已结束
                if (type != UIType.None && null != ThorWarningUI.Instance)
                {
                    ThorWarningUI.Instance.gameObject.SetActive(false);
                }
                if (type != UIType.None && null != ThorTrainingUI.Instance)
                {
                    ThorTrainingUI.Instance.gameObject.SetActive(false);
                }
                foreach (UIType uiType in Enum.GetValues(typeof(UIType)))
                {
                    GameObject ui = _GetUI(uiType, uiType == type);
                    if (null != ui)
                    {
                        ui.SetActive(uiType == type);
                    }
                }
                if (null != onShown)
                {
                    onShown();
                }
            };

            if (needFade && null != FadeUtil.Instance && FadeUtil.startFade(switchUI))
            {
                return;
            }
            switchUI();
        }

        public static void ResumePrevShow(bool needFade, Action onShown)
        {
            Show(LastUIType, needFade, onShown);
        }

        /// <summary>
        /// 所有可见界面和背景球渐隐，完成后回调(没有可渐隐的内容时立即回调)
        /// </summary>
        public static void startFadeOutAll(Action afterFade)
        {
            if (null != FadeUtil.Instance)
            {
                foreach (string sphereName in new string[] { "leftSphere", "rightSphere" })
                {
                    GameObject sphere = GameObject.Find(sphereName);
                    if (null != sphere && null != sphere.GetComponent<MeshRenderer>())
                    {
                        FadeUtil.addFadeAnim(new MaterialFadeAnim(FadeType.FadeOut, 0, FADE_SECONDS, sphere.GetComponent<MeshRenderer>().material));
                    }
                }
                foreach (UIType uiType in Enum.GetValues(typeof(UIType)))
                {
                    GameObject ui = _GetUI(uiType, false);
                    if (null != ui && ui.activeInHierarchy)
                    {
                        FadeUtil.addFadeAnim(new CanvasFadeAnim(FadeType.FadeOut, 0, FADE_SECONDS, ui));
                    }
                }
                if (FadeUtil.startFade(afterFade))
                {
                    return;
                }
            }
            if (null != afterFade)
            {
                afterFade();
            }
        }

        private static GameObject _GetUI(UIType type, bool create)
        {
            Component ui = null;
            switch (type)
            {
                case UIType.Desktop:
                    ui = ThorDesktopUI.Instance;
                    break;
                case UIType.AppLauncher:
                    ui = StaticValues.thorAppCenterUi;
                    break;
                case UIType.VideoLauncher:
                    ui = StaticValues.thorVideoCenterUi;
                    break;
                case UIType.DownloadCenter:
                    ui = ThorDownloadCenterUI.Instance;
                    break;
                case UIType.AppDetail:
                    ui = AppDetailUI.Instance;
                    break;
                case UIType.AppDetailExpand:
                    ui = AppDetailUIExpand.Instance;
                    break;
                case UIType.MessageBox:
                    ui = create ? MessageBoxUI.Instance : UnityEngine.Object.FindObjectOfType<MessageBoxUI>();
                    break;
            }
            return null != ui ? ui.gameObject : null;
        }
    }
}
