/*
 * Receives launcher content events from Java. Most methods enqueue a message named after the event
 * and pass the Java data object through; main-tab loads also carry sourceType in a
 * ThorContentDataMessage, and icon path loads use an IconPathMessage. The app summary list is the
 * exception: it is parsed from JSON and stored straight into ApplicationModel.AppList instead of
 * being queued.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;
using static TalriRix.Data.LocalAppSummaryInfoData;
using Newtonsoft.Json;

namespace Client.ByAndroid.CallBack
{
	public class ThorLauncherContentLoadCallback : AndroidJavaProxy
	{
		public ThorLauncherContentLoadCallback()
			: base("com.mi.dlabs.vr.bridgeforunity.callback.IThorLauncherContentLoadCallback")
		{
		}

		public void localLauncherMainTabLoadedCompleted(string key, int sourceType, AndroidJavaObject data)
		{
            MessageQueue.Enqueue(new ThorContentDataMessage("localLauncherMainTabLoadedCompleted", key, data, sourceType));
			LogUtil.LogWithPrefix("localLauncherMainTabLoadedCompleted", "UnityLog: ");
		}

		public void remoteLauncherMainTabLoadedCompleted(string key, int sourceType, AndroidJavaObject data)
		{
			MessageQueue.Enqueue(new ThorContentDataMessage("remoteLauncherMainTabLoadedCompleted",key, data, sourceType));
			LogUtil.LogWithPrefix("remoteLauncherMainTabLoadedCompleted", "UnityLog: ");
		}

		public void localInstalledAppInfoLoadedCompleted(string key, AndroidJavaObject data)
		{
			MessageQueue.Enqueue(new BaseMessage("localInstalledAppInfoLoadedCompleted", key, data, string.Empty));
			LogUtil.LogWithPrefix("localInstalledAppInfoLoadedCompleted", "UnityLog: ");
		}

		public void localInstalledAppInfoAdded(AndroidJavaObject data)
		{
			// An added app has no key, so string.Empty fills that slot and the Java object holds
			// the app info.
			MessageQueue.Enqueue(new BaseMessage("localInstalledAppInfoAdded", string.Empty, data, string.Empty));
			LogUtil.LogWithPrefix("localInstalledAppInfoAdded", "UnityLog: ");
		}

		public void localInstalledAppInfoRemoved(string removedPackageName)
		{
			// A removal carries only the package name, sent as the key with no data object.
			MessageQueue.Enqueue(new BaseMessage("localInstalledAppInfoRemoved", removedPackageName, null, string.Empty));
			LogUtil.LogWithPrefix("localInstalledAppInfoRemoved", "UnityLog: ");
		}

		public void appIconLocalPathLoadedCompleted(string packageName, string localPath)
		{
			MessageQueue.Enqueue(new IconPathMessage("appIconLocalPathLoadedCompleted", packageName, localPath));
			LogUtil.LogWithPrefix("appIconLocalPathLoadedCompleted", "UnityLog: ");
		}

		public void appDetailInfoLoadedCompleted(string key, AndroidJavaObject data)
		{
			MessageQueue.Enqueue(new BaseMessage("appDetailInfoLoadedCompleted", key, data, string.Empty));
			LogUtil.LogWithPrefix("appDetailInfoLoadedCompleted", "UnityLog: ");
		}

		public void recommendDataLoadedCompleted(string key, AndroidJavaObject data)
		{
			MessageQueue.Enqueue(new BaseMessage("recommendDataLoadedCompleted", key, data, string.Empty));
			LogUtil.LogWithPrefix("recommendDataLoadedCompleted", "UnityLog: ");
		}

        public void localAppSummaryInfoListLoadedCompleted(string key, string resultJson)
        {
            // Null or empty JSON returns early, so the previously stored AppList is kept rather
            // than cleared.
            if(string.IsNullOrEmpty(resultJson))
            {
                return;
            }
            // The whole array is replaced at once; a malformed string throws from
            // DeserializeObject inside this Java-invoked callback, and nothing is logged or
            // enqueued on either path.
            ApplicationModel.AppList = JsonConvert.DeserializeObject<LocalAppSummaryInfoDataJson[]>(resultJson);
        }
	}
}
