/*
 * Slider showing the Android screen brightness level on a 0 to 1 scale, with steps up and down of
 * one level clamped to 0..MAX_BRIGHTNESS.
 */
using Client.ByAndroid.Bridge;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Extension
{
    /// <summary>
    /// 屏幕亮度条，亮度分MAX_BRIGHTNESS级
    /// </summary>
    public class BrightnessSlider : MonoBehaviour
    {
        public const int MAX_BRIGHTNESS = 10;

        public static BrightnessSlider Instance { get; private set; }

        private Slider _slider;

        private void Awake()
        {
            _slider = transform.GetComponent<Slider>();
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void OnEnable()
        {
            Refresh();
        }

        public void Refresh()
        {
            // The float cast avoids integer division: level 7 shows 0.7, not 0.
            _slider.value = (float)UnityAndroidBridge.GetCurrentBrightness() / MAX_BRIGHTNESS;
        }

        public void BrightnessUp()
        {
            // Setting the level does not move the slider; it updates only on Refresh or when
            // re-enabled.
            UnityAndroidBridge.SetScreenBrightness(Mathf.Min(UnityAndroidBridge.GetCurrentBrightness() + 1, MAX_BRIGHTNESS));
        }

        public void BrightnessDown()
        {
            UnityAndroidBridge.SetScreenBrightness(Mathf.Max(UnityAndroidBridge.GetCurrentBrightness() - 1, 0));
        }
    }
}
