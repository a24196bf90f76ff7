/*
 * Shows a debug overlay with a smoothed frame rate and the main camera's roll angle on two
 * canvases, one per eye camera. The object is a persistent singleton that switches itself off at
 * startup unless the Android bridge reports the launcher FPS display is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.SDK;

namespace Client.UI.Thor
{
    public class ThorDebugUI : MonoBehaviour
    {
        public static ThorDebugUI Instance { get; private set; }

        float fps = 60;
        Text _leftoutput;
        Text _rightoutput;
        Canvas _leftCanvas;
        Canvas _rightCanvas;

        void Awake()
        {
            _leftoutput = transform.Find("DebugRightCanvas/Output").GetComponent<Text>();
            _rightoutput = transform.Find("DebugLeftCanvas/Output").GetComponent<Text>();

            _leftCanvas = transform.Find("DebugRightCanvas").GetComponent<Canvas>();
            _rightCanvas = transform.Find("DebugLeftCanvas").GetComponent<Canvas>();

            Instance = this;
            DontDestroyOnLoad(this.gameObject);

            // Debug Mode
            bool IsShowFps = Client.ByAndroid.Bridge.UnityAndroidBridge.GetShowLauncherFps();
            LogUtil.LogWithPrefix("IsShowFps:" + IsShowFps, LogUtil.PREFIX);
            // While inactive, Update never runs, so nothing is measured or drawn.
            this.gameObject.SetActive(IsShowFps);
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void Update()
        {
            _CheckCanvasCamera();

            // std
            float current = UnityEngine.Camera.main.transform.rotation.eulerAngles.z;
            // Maps the Euler angle from 0 to 360 onto -180 to 180, e.g. 350 becomes -10.
            current = current <= 180 ? current : current - 360;

            // fps
            float lerp = Time.deltaTime / (0.5f + Time.deltaTime);
            float currentFPS = 1 / Time.deltaTime;
            fps = Mathf.Lerp(fps, currentFPS, lerp);
            string str = string.Format("FPS:{0}, Horizontal Angle:{1}", Mathf.RoundToInt(fps).ToString(), current.ToString("0.0"));
            _leftoutput.text = str;
            _rightoutput.text = str;
        }

        /// <summary>
        /// Runs every frame, so a canvas without a camera gets one as soon as SDKAdapter returns
        /// it.
        /// </summary>
        void _CheckCanvasCamera()
        {
            if (null == _leftCanvas.worldCamera)
            {
                _leftCanvas.worldCamera = SDKAdapter.Instance.GetLeftCamera();
            }
            if (null == _rightCanvas.worldCamera)
            {
                _rightCanvas.worldCamera = SDKAdapter.Instance.GetRightCamera();
            }
        }
    }
}
