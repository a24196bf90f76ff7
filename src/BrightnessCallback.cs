/*
 * Relays brightness callbacks from Java into the message queue as a BaseMessage named
 * setBrightnessCallback.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class BrightnessCallback : AndroidJavaProxy
{
    public BrightnessCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.ISetBrightnessCallback")
	{
	}

    public void setBrightnessCallback(string key, float value)
	{
		LogUtil.LogWithPrefix("setBrightnessCallback", "UnityLog: ");
        // The key argument is not forwarded; the float travels as its ToString text, which follows
        // the current culture, in the second slot.
        MessageQueue.Enqueue(new BaseMessage("setBrightnessCallback", value.ToString(), null, string.Empty));
	}
}
