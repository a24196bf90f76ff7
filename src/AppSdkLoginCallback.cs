/*
 * Implements the Java SDK-login callback interface and turns each login result into an
 * AppSdkLoginMessage with the success flag and open id, after logging both.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class AppSdkLoginCallback : AndroidJavaProxy
{
	public AppSdkLoginCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.IAppSdkLoginCallback")
	{
	}

	public void appSdkLoginFinished(bool isSuccessful, string openId)
	{
		LogUtil.LogWithPrefix("appSdkLoginFinished isSucc:" + isSuccessful + ",openId=" + openId, "unity-pay");
		MessageQueue.Enqueue(new AppSdkLoginMessage("appSdkLoginFinished", null, null, isSuccessful, openId));
	}
}
