/*
 * Forwards two Java events about local videos, a completed load and changed video info, into the
 * message queue as BaseMessages with an empty key and the Java data object.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class LocalVideoLoadCallback : AndroidJavaProxy
{
    public LocalVideoLoadCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.ILocalVideoLoadCallback")
	{

	}

    public void localVideoLoadCompleted(AndroidJavaObject dataObj)
	{
		LogUtil.LogWithPrefix("localVideoLoadCompleted", "UnityLog: ");
        MessageQueue.Enqueue(new BaseMessage("localVideoLoadCompleted", string.Empty, dataObj, string.Empty));
	}

    public void localVideoInfoChanged(AndroidJavaObject dataObj)
	{
		LogUtil.LogWithPrefix("localVideoInfoChanged", "UnityLog: ");
        MessageQueue.Enqueue(new BaseMessage("localVideoInfoChanged", string.Empty, dataObj, string.Empty));
	}
}
