/*
 * Forwards Java app-package status changes to the message queue: each call is logged under the
 * test-appcall tag and enqueued as an AppPackageStatusMessage holding the package name and numeric
 * status.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

namespace Client.ByAndroid.CallBack
{
	public class AppPackageStatusChangeCallback : AndroidJavaProxy
	{
		public const string TAG = "test-appcall";

		public AppPackageStatusChangeCallback()
			: base("com.mi.dlabs.vr.bridgeforunity.callback.IAppPackageStatusChangeCallback")
		{
			LogUtil.LogWithPrefix("AppPackageStatusChangeCallback()",TAG);
		}

		public void appPackageStatusChange(string packageName, int appPackageStatus)
		{
			LogUtil.LogWithPrefix("appPackageStatusChange,packname" + packageName + ","+appPackageStatus, TAG);
			MessageQueue.Enqueue(new AppPackageStatusMessage(packageName, appPackageStatus));
		}
	}
}
