/*
 * Receives the result of creating an app purchase order from the Java interface named in the
 * constructor, logs it under the unity-pay prefix, and enqueues a message with the success flag,
 * order id and fee value.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

/// <summary>
/// 创建应用购买订单结果
/// </summary>
public class AppPurchaseOrderCallback : AndroidJavaProxy
{
	public AppPurchaseOrderCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.IAppPurchaseOrderCallback")
	{
	}

	public void appPurchaseOrderCreated(bool isSuccessful, string orderId, int feeValue)
	{
		LogUtil.LogWithPrefix("appPurchaseOrderCreated isSucc:" + isSuccessful + ",orderId=" + orderId + ",feeValue=" + feeValue, "unity-pay");
		MessageQueue.Enqueue(new AppPurchaseOrderCreatedMessage("appPurchaseOrderCreated", null, null, isSuccessful, orderId, feeValue));
	}
}
