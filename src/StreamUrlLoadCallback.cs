/*
 * Relays a loaded stream URL result from Java; the queued message is named GetVideoStreamUrl
 * rather than after the callback method, so consumers must match that name.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class StreamUrlLoadCallback : AndroidJavaProxy
{
    public StreamUrlLoadCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.IStreamUrlLoadCallback")
    {

    }

    public void streamUrlLoadedCompleted(string key, AndroidJavaObject dataObj)
	{
		LogUtil.LogWithPrefix("StreamUrlLoadCallback", "UnityLog: ");
        MessageQueue.Enqueue(new BaseMessage("GetVideoStreamUrl", key, dataObj, string.Empty));
	}
}
