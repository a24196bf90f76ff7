/*
 * Keeps a slider in step with the device music volume read through the Android bridge: its height
 * is set once from the maximum volume, and its value becomes current over maximum whenever it is
 * enabled, shown or updated.
 */
using Client.ByAndroid.Bridge;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Extension
{
    public class VolumnSlider : MonoBehaviour
    {
        private float _maxVolumn;
        private RectTransform _rectTransform;
        private Slider _slider;

        private const int SLIDER_WIDTH_PER_VOLUMN = 16;

        private void Awake()
        {
            _slider = transform.GetComponent<Slider>();
            _rectTransform = transform.GetComponent<RectTransform>();
            _maxVolumn = UnityAndroidBridge.GetMaxMusicVolume();
            LogUtil.LogWithPrefix( "GetMaxMusicVolume In Start: " + _maxVolumn.ToString()) ;
            // Height grows 16 units per volume step, e.g. a maximum of 15 gives 240; the width is
            // kept.
            _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _maxVolumn * SLIDER_WIDTH_PER_VOLUMN);
        }

        private void OnEnable()
        {
            _Refresh();
        }

        public void Show(bool isShow)
        {
            if (null != this.gameObject)
            {
                this.gameObject.SetActive(isShow);
            }

            if (isShow)
            {
                _Refresh();
            }
        }

        public void UpdateUI()
        {
            Show(true);
            _Refresh();
        }

        private void _Refresh()
        {
            int currentVolumn = UnityAndroidBridge.GetCurrentMusicVolume();
            LogUtil.LogWithPrefix("GetCurrentMusicVolume In _Refresh: " + currentVolumn.ToString());
            // _maxVolumn is a float, so this is a real fraction, e.g. 7 of 15 gives about 0.47.
            _slider.value = currentVolumn / _maxVolumn;
        }
    }
}
