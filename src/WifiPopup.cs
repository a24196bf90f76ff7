/*
 * Sets a network notice each time the object is enabled: no connection, mobile data in
 * WarningColor, or connected to Wi-Fi. HasNetwork is checked before IsWifiNetwork, so a lost
 * connection is never reported as mobile data.
 */
using Client.ByAndroid.Bridge;
using UnityEngine;
using UnityEngine.UI;

public class WifiPopup : MonoBehaviour {

    private Text _PopupText;
    private Outline _PopupOutline;

    public Color WarningColor = Color.yellow;
    public Color NormalColor = Color.white;

    void Awake()
    {
        _PopupText = GetComponent<Text>();
        _PopupOutline = GetComponent<Outline>();
    }

    void OnEnable()
    {
        // The text is chosen only on enable, so it does not follow network changes while the
        // object stays active.
        if (!UnityAndroidBridge.HasNetwork())
        {
            _PopupText.text = "无网络连接";
            _PopupText.color = NormalColor;
            // Only the outline's RGB channels are replaced, so its existing alpha is kept; each
            // branch repeats the same copy with its own colour.
            Color originColor = _PopupOutline.effectColor;
            originColor.r = NormalColor.r;
            originColor.g = NormalColor.g;
            originColor.b = NormalColor.b;
            _PopupOutline.effectColor = originColor;
        }
        else if (!UnityAndroidBridge.IsWifiNetwork())
        {
            _PopupText.text = "正在使用\n数据流量";
            _PopupText.color = WarningColor;
            Color originColor = _PopupOutline.effectColor;
            originColor.r = WarningColor.r;
            originColor.g = WarningColor.g;
            originColor.b = WarningColor.b;
            _PopupOutline.effectColor = originColor;
        }
        else
        {
            _PopupText.text = "已连接到\nWifi网络";
            _PopupText.color = NormalColor;
            Color originColor = _PopupOutline.effectColor;
            originColor.r = NormalColor.r;
            originColor.g = NormalColor.g;
            originColor.b = NormalColor.b;
            _PopupOutline.effectColor = originColor;
        }
    }
}
