/*
 * Keeps the launcher's screen state in static fields shared by all callers, and reads which scene
 * is active from its build index. Show and ResumePrevShow move between screens: the chosen type
 * becomes current, and the old one is kept as previous only when the two differ. A deferred switch
 * step then enables just that screen. Both Show and startFadeOutAll go through FadeUtil, and the
 * result of startFade decides whether their callback waits or runs at once. A fade-out leaves
 * screens at zero alpha, so a later Show has to reset the CanvasGroup of the screen it displays.
 */
using System;
using System.Collections;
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

        /// <summary>
        /// Build indices of the scenes in the build settings; IsLauncher, IsHomeScene and
        /// Is360Scene compare the active scene's buildIndex against these, so reordering scenes in
        /// the build changes what each check reports.
        /// </summary>
        private const int PLAYER_SCENE = 1;
        private const int PLAYER_360_SCENE = 2;
        private const int LAUNCHER_SCENE = 3;
        /// <summary>
        /// Length of every fade here. _FadeIn adds deltaTime / 0.5 per frame, so at 60 fps alpha
        /// goes from 0 to 1 in about 30 frames; startFadeOutAll passes the same value to each
        /// animation it queues.
        /// </summary>
        private const float FADE_SECONDS = 0.5f;

        /// <summary>
        /// Starts as Desktop with no previous screen. ResumePrevShow before any change therefore
        /// shows None, which hides every screen and leaves the warning and training screens as they
        /// are.
        /// </summary>
        public static UIType CurrentUIType = UIType.Desktop;
        public static UIType LastUIType = UIType.None;
        public static bool IsCategoryOrZone = false;
        public static bool IsEnterAppOrVideo = false;
        /// <summary>
        /// One entry per video launcher menu, sized by ThorContentMenuUI.MENU_NUM; every entry
        /// starts as a zeroed struct until a position is stored in it.
        /// </summary>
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

        /// <summary>
        /// 桌面是当前界面且可见(startFadeOutAll隐藏所有界面后不算)
        /// </summary>
        public static bool IsDesktop
        {
            get { return IsLauncher && CurrentUIType == UIType.Desktop && null != ThorDesktopUI.Instance && ThorDesktopUI.Instance.gameObject.activeInHierarchy; }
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
        /// 显示指定界面并隐藏其他界面。needFade时先执行FadeUtil中已加入的渐变，结束后切换界面、渐显该界面并回调
        /// </summary>
        public static void Show(UIType type, bool needFade = false, Action onShown = null)
        {
            // Showing the current type again keeps LastUIType. After any change the previous type
            // always differs from the current one.
            if (type != CurrentUIType)
            {
                LastUIType = CurrentUIType;
                CurrentUIType = type;
            }
            // Only the two center screens set IsVideoCenter, and any other type leaves the last
            // value in place; going from VideoLauncher to AppDetail keeps it true.
            if (type == UIType.AppLauncher || type == UIType.VideoLauncher)
            {
                StaticValues.IsVideoCenter = type == UIType.VideoLauncher;
            }

            // A closure, so the same steps can run now or later from FadeUtil. It captures type,
            // needFade and onShown, and it reads IsLauncher when it runs, not when Show is called.
            Action switchUI = () =>
            {
                // 应用中心和视频中心只在launcher场景中
                if (IsLauncher && type == UIType.AppLauncher)
                {
                    VRAppListModel.initAppCenterIfNeeded();
                }
                else if (IsLauncher && type == UIType.VideoLauncher)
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
                // Walks every UIType, None included. Only for the target is create true, which for
                // MessageBox reads MessageBoxUI.Instance instead of searching the scene with
                // FindObjectOfType.
                foreach (UIType uiType in Enum.GetValues(typeof(UIType)))
                {
                    MonoBehaviour ui = _GetUI(uiType, uiType == type);
                    if (null != ui)
                    {
                        ui.gameObject.SetActive(uiType == type);
                    }
                }
                // startFadeOutAll留下的透明界面重新显示为不透明
                MonoBehaviour shown = _GetUI(type, false);
                if (null != shown)
                {
                    CanvasGroup group = shown.GetComponent<CanvasGroup>();
                    if (needFade)
                    {
                        // Adds a CanvasGroup when the screen has none, so the fade has an alpha to
                        // drive. The coroutine runs on the shown screen, so deactivating that
                        // screen stops the fade part-way.
                        group = null != group ? group : shown.gameObject.AddComponent<CanvasGroup>();
                        group.alpha = 0;
                        shown.StartCoroutine(_FadeIn(group));
                    }
                    else if (null != group)
                    {
                        group.alpha = 1;
                    }
                }
                // onShown runs straight after the switch, before any fade-in has finished.
                if (null != onShown)
                {
                    onShown();
                }
            };

            // FadeUtil.Instance建立共享的渐变列表，startFade读取它
            if (needFade && null != FadeUtil.Instance && FadeUtil.startFade(switchUI))
            {
                // A true result from startFade means it took switchUI to run later. A false
                // result, or no FadeUtil instance, falls through and switches at once.
                return;
            }
            switchUI();
        }

        /// <summary>
        /// Waits a frame before each step, so the first frame shows alpha 0. Mathf.Min caps alpha
        /// at 1, which ends the loop.
        /// </summary>
        private static IEnumerator _FadeIn(CanvasGroup group)
        {
            while (group.alpha < 1)
            {
                yield return null;
                group.alpha = Mathf.Min(1, group.alpha + Time.deltaTime / FADE_SECONDS);
            }
        }

        /// <summary>
        /// Goes back one screen. Because Show swaps the current and previous types, two calls in a
        /// row return to where they started.
        /// </summary>
        public static void ResumePrevShow(bool needFade, Action onShown)
        {
            Show(LastUIType, needFade, onShown);
        }

        /// <summary>
        /// 所有可见界面和背景球渐隐，完成后回调(没有可渐隐的内容时立即回调)
        /// </summary>
        public static void startFadeOutAll(Action afterFade)
        {
            // GameObject.Find returns only active objects, so a missing or inactive sphere, or one
            // without a MeshRenderer, is skipped. Reading .material fades the renderer's own
            // material instance.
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
                MonoBehaviour ui = _GetUI(uiType, false);
                // Only screens active in the hierarchy are faded; they stay enabled here and only
                // turn transparent.
                if (null != ui && ui.gameObject.activeInHierarchy)
                {
                    FadeUtil.addFadeAnim(new CanvasFadeAnim(FadeType.FadeOut, 0, FADE_SECONDS, ui.gameObject));
                }
            }
            if (null != FadeUtil.Instance && FadeUtil.startFade(afterFade))
            {
                return;
            }
            if (null != afterFade)
            {
                afterFade();
            }
        }

        /// <summary>
        /// Returns null for None, for VideoPlayer and for any type without a case, so callers must
        /// check. create only affects MessageBox.
        /// </summary>
        private static MonoBehaviour _GetUI(UIType type, bool create)
        {
            MonoBehaviour ui = null;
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
            return ui;
        }
    }
}
