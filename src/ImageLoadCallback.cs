/*
 * Implements the Java image-load callback: each finished image arrives as a URI and Java data
 * object, is logged, and is enqueued with the URI as the key.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class ImageLoadCallback : AndroidJavaProxy
{
	public ImageLoadCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.IImageLoadCallback")
	{

	}

	public void imageLoadedCompleted(string uri, AndroidJavaObject dataObj)
	{
		LogUtil.LogWithPrefix("imageLoadedCompleted uri: " + uri, "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("imageLoadedCompleted", uri, dataObj, string.Empty));
	}
}
