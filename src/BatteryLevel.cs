/*
 * Polls the device battery percentage through the Android bridge and shows it both as the fill of
 * an inner image and as bubble text. Awake finds both children, Start draws once, and Update
 * refreshes whenever the counter reports that its interval has passed.
 */
using Client.ByAndroid.Bridge;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

public class BatteryLevel : MonoBehaviour {
    private Image _imgInner;
    private Text _txtStatus;
    private Counter updateCounter = new Counter(1f);
	// Use this for initialization
	void Awake () {
        _imgInner = transform.Find("ImgBattery/ImgInner").GetComponent<Image>();
        _txtStatus = transform.Find("BatteryBubble/TxtStatus").GetComponent<Text>();
	}

    void Start()
    {
        int percent = UnityAndroidBridge.getCurrentAvaliableBattery();
        // The percentage is mapped to a 0–1 fill, so 73 gives 0.73. Dividing by 100.0f keeps this
        // from being integer division, which would give 0.
        _imgInner.fillAmount = percent / 100.0f;
        _imgInner.SetAllDirty();
        _txtStatus.text = "一体机电量:" + percent + "%";
    }
	
	// Update is called once per frame
	void Update () {
        if (updateCounter.Increase(Time.deltaTime))
        {
            int percent = UnityAndroidBridge.getCurrentAvaliableBattery();
            float fillAmount = percent / 100.0f;
            // The image is marked dirty only when the fill actually changed, but the text is
            // rewritten on every tick.
            if (_imgInner.fillAmount != fillAmount)
            {
                _imgInner.fillAmount = fillAmount;
                _imgInner.SetAllDirty();
            }
            _txtStatus.text = "一体机电量:" + percent + "%";
            // Reset restarts the count so that the next refresh waits another full interval.
            updateCounter.Reset();
        }
	}
}
