/*
 * Converts Java network change notices into one queued message whose key is a small number
 * encoding the connection state.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class NetworkChangeCallback : AndroidJavaProxy
{
    public NetworkChangeCallback()
        : base("com.mi.dlabs.vr.bridgeforunity.callback.INetworkChangeCallback")
    {

    }

    public void networkChange(bool isConnected, bool isWifi)
    {
        LogUtil.LogWithPrefix(string.Format(
            "networkChange isConnected:{0}, isWifi:{1}", isConnected.ToString(), isWifi.ToString()), "UnityLog: ");
        // Connected adds 2 and Wi-Fi adds 1: connected on Wi-Fi gives 3, connected without Wi-Fi
        // gives 2, disconnected gives 0.
        int data = 0;
        if (isConnected)
        {
            data += 2;
        }
        if (isWifi)
        {
            data += 1;
        }
        MessageQueue.Enqueue(new BaseMessage("networkChange", data.ToString(), null, string.Empty));
    }
}
