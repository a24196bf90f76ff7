/*
 * Signals the end of a local video scan; the Java call carries no data, so the queued message has
 * an empty key and no object.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class LocalVideoScanCallback : AndroidJavaProxy
{
    public LocalVideoScanCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.ILocalVideoScanCallback")
	{

	}

	public void localVideoScanCompleted()
    {
		LogUtil.LogWithPrefix("localVideoScanCompleted", "UnityLog: ");
        MessageQueue.Enqueue(new BaseMessage("localVideoScanCompleted", string.Empty, null, string.Empty));
	}
}
