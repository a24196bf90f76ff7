/*
 * Bridges the Java download-list callback interface into the message queue, logging every call
 * under the test-down tag first. List and detail queries arrive as a key plus a data string and
 * become BaseMessages; video and app download results become DownloadMessge objects carrying the
 * failure message and item; status changes and deleted requests use their own message types.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

namespace Client.ByAndroid.CallBack
{
	/// <summary>
	/// 下载回调
	/// </summary>
	public class DownloadCallback : AndroidJavaProxy
	{
		public const string TAG = "test-down";

		public DownloadCallback()
			: base("com.mi.dlabs.vr.bridgeforunity.callback.IDownloadListLoadCallback")
		{
		}
		/// <summary>
		/// The data string passes through unparsed in the fourth slot, with no Java object
		/// attached.
		/// </summary>
		public void videoDownloadListLoadedCompleted(string key, string data)
		{
			LogUtil.LogWithPrefix("videoDownloadListLoadedCompleted,key=" + key + ",data=" + data, DownloadCallback.TAG);
			MessageQueue.Enqueue(new BaseMessage("videoDownloadListLoadedCompleted", key, null, data));
		}
		public void appDownloadListLoadedCompleted(string key, string data)
		{
			LogUtil.LogWithPrefix("appDownloadListLoadedCompleted,key=" + key + ",data=" + data, DownloadCallback.TAG);
			MessageQueue.Enqueue(new BaseMessage("appDownloadListLoadedCompleted", key, null, data));
		}
		public void queryDownloadDetailInfoCompleted(string key, string data)
		{
			LogUtil.LogWithPrefix("queryDownloadDetailInfoCompleted,key=" + key + ",data=" + data, DownloadCallback.TAG);
			MessageQueue.Enqueue(new BaseMessage("queryDownloadDetailInfoCompleted", key, null, data));
		}
		public void downloadVideoResult(string key, string item, string failureMsg)
		{
			LogUtil.LogWithPrefix("downloadVideoResult,key=" + key + ",item=" + item + ",failureMsg=" + failureMsg, DownloadCallback.TAG);
			// failureMsg goes in the slot the list callbacks use for data, and item is appended as
			// an extra argument.
			MessageQueue.Enqueue(new DownloadMessge("downloadVideoResult", key, null, failureMsg, item));
		}
		public void downloadAppResult(string key, string item, string failureMsg)
		{
			LogUtil.LogWithPrefix("downloadAppResult,key=" + key + ",item=" + item + ",failureMsg=" + failureMsg, DownloadCallback.TAG);
			MessageQueue.Enqueue(new DownloadMessge("downloadAppResult", key, null, failureMsg, item));
		}

		public void downloadStatusChanged(string downloadIdList, int downloadStatus)
		{
			LogUtil.LogWithPrefix("downloadStatusChanged,downloadIdList=" + downloadIdList + ",downloadStatus=" + downloadStatus, DownloadCallback.TAG);
			// No key is passed; the message holds only the status code and the id list as one
			// unsplit string.
			MessageQueue.Enqueue(new DownloadStatusChangedMessage("downloadStatusChanged", null, downloadStatus,downloadIdList));
		}

		public void downloadRequestDeleted(string data)
		{
			LogUtil.LogWithPrefix("downloadRequestDeleted,data=" + data, DownloadCallback.TAG);
			MessageQueue.Enqueue(new DownloadRequestDeletedMessage("downloadRequestDeleted",null,data));
		}
	}
}
