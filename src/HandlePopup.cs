/*
 * Keeps a Text showing the handle's connection status. It registers as a HandlerUtil listener
 * while enabled and refreshes from the controller's current state on each enable. A Bluetooth-off
 * status from HandlerUtil takes precedence over any connection state.
 */
using Client.SDK;
using Client.Util;
using UnityEngine;
using TalriRix.Util;
using UnityEngine.UI;

public class HandlePopup : MonoBehaviour, HandlerUtil.HandlerListener
{
    private Text _PopupText;

    void Awake()
    {
        _PopupText = GetComponent<Text>();
    }

    void OnEnable() {
        if (null != HandlerUtil.Instance)
        {
            HandlerUtil.Instance.addListener(this);
            if (InputManager.ControllerState != null)
            {
                // Filling the text on enable means it is correct before the next state change
                // arrives.
                this.onStateChanged(InputManager.ControllerState.ConnectionState);
            }
        }
    }

    void OnDisable() {
        if (null != HandlerUtil.Instance)
        {
            HandlerUtil.Instance.removeListener(this);
        }
    }

    public void onStateChanged(ConnectionState status)
    {
        int handlerOpenState = HandlerUtil.getHandlerStatusInstant();
        // The Bluetooth check comes first, so a Disconnected state with Bluetooth off still shows
        // the Bluetooth message.
        if (handlerOpenState == HandlerUtil.STATE_BT_NOT_OEPNED)
        {
            _PopupText.text = "蓝牙未打开";
        }
        else if (status == ConnectionState.Disconnected || status == ConnectionState.Error || status == ConnectionState.Scanning)
        {
            _PopupText.text = "手柄未连接";
        }
        else if (status == ConnectionState.Connecting)
        {
            _PopupText.text = "手柄连接中";
        }
        else 
        {
            _PopupText.text = "手柄已连接";
        }
    }
}
