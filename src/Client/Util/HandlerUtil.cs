/*
 * Polls InputManager.ControllerState once a second, keeps the last seen connection state in
 * ConnectionStatus and notifies registered listeners on each change. On the desktop scene it shows
 * a warning at once when a connected controller drops. When a connecting controller falls back to
 * disconnected, it warns 0.1 s later if the controller is still disconnected. On reaching
 * Connected, it reads the controller's software and hardware versions from the Android bridge and
 * passes them back through it.
 */
using Client.ByAndroid.Bridge;
using System.Collections.Generic;
using UnityEngine;
using TalriRix.Util;

namespace Client.Util
{
    public class HandlerUtil : MonoBehaviour
    {
        /* 手柄状态监测，监听手柄的状态变化 */

        public interface HandlerListener
        {
            void onStateChanged(ConnectionState status);
        }

        private Counter updateCounter;
        /// <summary>
        /// Non-null only while a failed connection attempt waits for its 0.1 s recheck; set back to
        /// null when that recheck runs.
        /// </summary>
        private Counter checkConnectConter = null;

        private List<HandlerListener> listeners;

        public static int HandleStatus { get; private set; }
        public static ConnectionState ConnectionStatus { get; private set; }

        public static readonly int STATE_UNDEFINE = -4;

        public static readonly int STATE_REMOTE_SERVER_ERROR = -3;
        public static readonly int STATE_BT_NOT_OEPNED = -2;
        public static readonly int STATE_BLE_NOT_SUPPORTED = -1;
        public static readonly int STATE_NOT_PAIRED = 0;
        public static readonly int STATE_DISCONNECTED = 1;
        public static readonly int STATE_CONNECTING = 2;
        public static readonly int STATE_CONNECTED = 3;

        private static HandlerUtil _Instance;
        public static HandlerUtil Instance
        {
            get
            {
                if (null != _Instance)
                {
                    return _Instance;
                }
                else
                {
                    // AddComponent runs Awake at once, which sets _Instance and keeps the object
                    // across scene loads.
                    GameObject obj = new GameObject("HandlerUtilObj");
                    _Instance = obj.AddComponent<HandlerUtil>();
                    return _Instance;
                }
            }
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            updateCounter = new Counter(1);
            listeners = new List<HandlerListener>();
            // Starting from Scanning means the first poll that sees any other state counts as a
            // change and is reported.
            ConnectionStatus = ConnectionState.Scanning;
            _Instance = this;
        }

        void Update()
        {
            if (checkConnectConter != null)
            {
                if (checkConnectConter.Increase(Time.deltaTime))
                {
                    checkConnectConter = null;
                    // The delayed recheck shows the failure toast only if the controller is still
                    // disconnected at that moment.
                    ConnectionState curState = InputManager.ControllerState.ConnectionState;
                    if (curState == ConnectionState.Disconnected && SceneUtil.IsDesktop)
                    {
                        WarningToastUI.Instance.ShowWarningType(WarningType.HandleConnectFailed);
                    }
                }
            }

            if (updateCounter.Increase(Time.deltaTime))
            {
                // Returning here skips Reset, so the counter stays full and the check repeats
                // every frame until a controller state exists.
                if (InputManager.ControllerState == null)
                {
                    return;
                }
                ConnectionState curStatus = InputManager.ControllerState.ConnectionState;
                if (curStatus != ConnectionStatus)
                {
                    if (ConnectionStatus == ConnectionState.Connecting && curStatus == ConnectionState.Disconnected)
                    {
                        // A change from Connecting to Disconnected starts the 0.1 s recheck
                        // instead of warning at once.
                        checkConnectConter = new Counter(0.1f);
                    }
                    else if (ConnectionStatus == ConnectionState.Connected && curStatus == ConnectionState.Disconnected && SceneUtil.IsDesktop)
                    {
                        WarningToastUI.Instance.ShowWarningType(WarningType.HandleDisconnected);
                    }
                    // Updated before the version reads and listener calls, so they all see the new
                    // state.
                    ConnectionStatus = curStatus;
                    if (curStatus == ConnectionState.Connected)
                    {
                        string controllerSoftwareVersion = UnityAndroidBridge.getControllerSoftwareVersion();
                        // Null or empty version strings are skipped, so the setter is not called
                        // for them.
                        if (!string.IsNullOrEmpty(controllerSoftwareVersion))
                        {
                            UnityAndroidBridge.SetControllerSoftwareVersion(controllerSoftwareVersion);
                        }
                        string controllerHardwareVersion = UnityAndroidBridge.getControllerHardwareVersion();
                        if (!string.IsNullOrEmpty(controllerHardwareVersion))
                        {
                            UnityAndroidBridge.SetControllerHardwareVersion(controllerHardwareVersion);
                        }
                    }
                    // Listeners are called in registration order from Update.
                    for (int i = 0; i < listeners.Count; ++i)
                    {
                        listeners[i].onStateChanged(curStatus);
                    }
                }
                updateCounter.Reset();
            }
        }
        void OnDestroy()
        {
            if (listeners != null)
            {
                listeners.Clear();
                listeners = null;
            }
        }
        public void addListener(HandlerListener listener)
        {
            listeners.Add(listener);
        }

        public void removeListener(HandlerListener listener)
        {
            listeners.Remove(listener);
        }

        /* 获取手柄状态 */
        public static int getHandlerStatusInstant()
        {
            // Queries the bridge directly on each call, independent of the one-second polling and
            // of ConnectionStatus.
            return UnityAndroidBridge.getControllerState();
        }
    }
}
