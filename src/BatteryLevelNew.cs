/*
 * Polls the device battery percentage through the Android bridge and shows it only as the fill of
 * an inner image. It draws once in Start, then refreshes whenever the counter's interval passes.
 */
using Client.ByAndroid.Bridge;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

public class BatteryLevelNew : MonoBehaviour {
    private Image _imgInner;
    private Counter updateCounter = new Counter(1f);
    // Use this for initialization
    void Awake () {
        _imgInner = transform.Find("ImgBattery/ImgInner").GetComponent<Image>();
	}

    void Start()
    {
        int percent = UnityAndroidBridge.getCurrentAvaliableBattery();
        _imgInner.fillAmount = (percent / 100.0f);
        _imgInner.SetAllDirty();
    }
	
	// Update is called once per frame
	void Update () {
        if (updateCounter.Increase(Time.deltaTime))
        {
            int percent = UnityAndroidBridge.getCurrentAvaliableBattery();
            // A percentage of 40 becomes a fill of 0.4, and the image is redrawn only if that
            // differs from the current fill.
            float fillAmount = percent / 100.0f;
            if (_imgInner.fillAmount != fillAmount)
            {
                _imgInner.fillAmount = fillAmount;
                _imgInner.SetAllDirty();
            }
            updateCounter.Reset();
        }
	}
}
