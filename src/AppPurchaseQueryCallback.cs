/*
 * Implements the Java purchase-query callback interface; each reported query outcome is logged and
 * enqueued as an AppPurchaseQueryMessage carrying only the success flag.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class AppPurchaseQueryCallback : AndroidJavaProxy
{
	public AppPurchaseQueryCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.IAppPurchaseQueryCallback")
	{
	}

	public void appPurchaseQueried(bool isSuccessful)
	{
		LogUtil.LogWithPrefix("appPurchaseQueried,isSuccessful=" + isSuccessful, "UnityLog: ");
		MessageQueue.Enqueue(new AppPurchaseQueryMessage("appPurchaseQueried", null, null, isSuccessful));
	}
}
