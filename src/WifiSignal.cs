/*
 * Shows a signal icon on this object's Image: a no-network icon, a mobile-data icon, or one of
 * five Wi-Fi strength icons. The state is read from the Android bridge in Start and then about
 * once a second.
 */
using Client.ByAndroid.Bridge;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;
public class WifiSignal : MonoBehaviour {
    private Image imgWifi;
    /// <summary>
    /// Loaded once in Awake from the StatusBar resource folder; wifi1 to wifi4 use the numbered
    /// signal images and wifi0 uses the _no image.
    /// </summary>
    private Sprite wifi0, wifi1, wifi2, wifi3, wifi4, noSignal, mobile;

    private Counter updateCounter = new Counter(1);

    void Awake() {
        imgWifi = GetComponent<Image>();

        string resPath = "StatusBar/";
        wifi0 = Resources.Load<Sprite>(resPath + "bar_wifi_signal_no");
        wifi1 = Resources.Load<Sprite>(resPath + "bar_wifi_signal_1");
        wifi2 = Resources.Load<Sprite>(resPath + "bar_wifi_signal_2");
        wifi3 = Resources.Load<Sprite>(resPath + "bar_wifi_signal_3");
        wifi4 = Resources.Load<Sprite>(resPath + "bar_wifi_signal_4");
        noSignal = Resources.Load<Sprite>(resPath + "bar_internet_no");
        mobile = Resources.Load<Sprite>(resPath + "bar_internet");
    }

    void Start() {
        updateWifiState();
    }

    void Update() {
        if (updateCounter.Increase(Time.deltaTime)) {
            updateWifiState();
            updateCounter.Reset();
        }
    }

    private void updateWifiState() {

        if (!UnityAndroidBridge.HasNetwork()) {
            imgWifi.sprite = noSignal;
        } else {
            if(UnityAndroidBridge.IsWifiNetwork()) {
                // The grade runs opposite to the icon number: grade 1 shows wifi4 and grade 4
                // shows wifi1, while grade 5 and any unexpected grade fall back to wifi0.
                switch (UnityAndroidBridge.getWIFIRssiGrade())
                {
                    case 1:
                        imgWifi.sprite = wifi4;
                        break;
                    case 2:
                        imgWifi.sprite = wifi3;
                        break;
                    case 3:
                        imgWifi.sprite = wifi2;
                        break;
                    case 4:
                        imgWifi.sprite = wifi1;
                        break;
                    case 5:
                        imgWifi.sprite = wifi0;
                        break;
                    default:
                        imgWifi.sprite = wifi0;
                        break;
                }
            } else {
                // A connection that is not Wi-Fi is shown as mobile data with the single mobile
                // icon.
                imgWifi.sprite = mobile;
            }
        }
    }
}
