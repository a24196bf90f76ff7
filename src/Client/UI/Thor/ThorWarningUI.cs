/*
 * Dismisses a warning screen on the release of a mouse click, the HMD button or the handle's
 * click. Outside launcher mode it marks the warning as clicked and either requests a stream URL or
 * loads the cinema scene. In launcher mode it clears isLauncher, fades in the sphere materials and
 * the status bar, and shows the desktop. If a payment check is pending, it then reopens an app's
 * details. Instance exposes the live component and is cleared on destroy.
 */
using Client.ByAndroid.Bridge;
using Client.Util;
using UnityEngine;
using TalriRix.Util;
using UnityEngine.EventSystems;

namespace Client.UI.Thor
{
    public class ThorWarningUI : MonoBehaviour
    {
        public static ThorWarningUI Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void _DoFadeOutAnim()
        {
            // The spheres are found by name anywhere in the scene, and they are faded only if both
            // exist.
            GameObject leftSphere = GameObject.Find("leftSphere");
            Material leftMat = null;
            if (leftSphere != null)
            {
                // Reading renderer.material gives this renderer its own material instance, so only
                // these spheres are affected by the fade.
                leftMat = leftSphere.GetComponent<MeshRenderer>().material;
            }

            GameObject rightSphere = GameObject.Find("rightSphere");
            Material rightMat = null;
            if (rightSphere != null)
            {
                rightMat = rightSphere.GetComponent<MeshRenderer>().material;
            }

            if (null != leftMat && null != rightMat)
            {
                FadeAnim fade = new MaterialFadeAnim(FadeType.FadeIn, 0, 0.5f,
                    leftMat, null, 0.3f, 1f);
                FadeAnim fade2 = new MaterialFadeAnim(FadeType.FadeIn, 0, 0.5f,
                    rightMat, null, 0.3f, 1f);
                FadeUtil.addFadeAnim(fade);
                FadeUtil.addFadeAnim(fade2);
            }

            // The status bar fade is queued whether or not the sphere fades were.
            FadeAnim statusBarFade = new CanvasFadeAnim(FadeType.FadeIn, 0.5f, 1f,
                StatusBarUI.Instance.gameObject, null, 0, 1.0f);
            FadeUtil.addFadeAnim(statusBarFade);

            ApplicationModel.HasClickWarningUI = true;
            // When a pending payment check was saved, the desktop is shown with a callback. That
            // callback restores the saved app ID (0 if none was saved), requests its details, and
            // clears the flag so this happens only once.
            bool needCheckPay = ApplicationModel.LoadSavedBool(ApplicationModel.NEED_CHECK_PAY);
            if (needCheckPay)
            {
                SceneUtil.Show(SceneUtil.UIType.Desktop, true, () =>
                {
                    AppDetailUI.CurrentAppID = ApplicationModel.LoadSavedInt(ApplicationModel.CHECK_PAY_ID, 0);
                    UnityAndroidBridge.GetAppDetailInfo(AppDetailUI.CurrentAppID);
                    ApplicationModel.SaveBool(ApplicationModel.NEED_CHECK_PAY, false);
                });
            }
            else
            {
                SceneUtil.Show(SceneUtil.UIType.Desktop, true, null);
            }
        }

        public void Update()
        {
            // A release from any one of the three inputs is enough to close the warning.
            bool clickButtonUp = Input.GetMouseButtonUp(0) || InputManager.HmdButtonUp
                || (null != SDK.HandleInputAdapter.Instance && SDK.HandleInputAdapter.Instance.ClickButtonUp);
            if (clickButtonUp)
            {
                CloseSelf();
            }
        }

        public void CloseSelf()
        {
            LogUtil.LogWithPrefix("ApplicationModel.isLauncher in ThorWarningUI: " + ApplicationModel.isLauncher, "Microlog Tamsin: ");
            LogUtil.LogWithPrefix("ApplicationModel.isShowWarning in ThorWarningUI: " + ApplicationModel.isShowWarning, "Microlog Tamsin: ");
            if (!ApplicationModel.isLauncher)
            {
                ApplicationModel.HasClickWarningUI = true;
                // For stream videos a playback URL is requested through the bridge rather than
                // loading the player scene.
                if (ApplicationModel.VideoData != null && ApplicationModel.VideoData.IsStream)
                {
                    //电视云视频直接通过夜莺接口获取播放地址，不跳转播放器场景
                    UnityAndroidBridge.GetVideoStreamUrl(ApplicationModel.VideoData.VideoID);
                }
                else
                {
                    ApplicationModel.LoadSceneByCinemaMode(false);
                }
            }
            else
            {
                // isLauncher is cleared before the fade, so any later CloseSelf takes the
                // non-launcher branch.
                ApplicationModel.isLauncher = false;
                _DoFadeOutAnim();
            }
        }
    }
}
