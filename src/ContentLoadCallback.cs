/*
 * Receives 3D content loading events from Java for local and remote video and app main tabs,
 * modules, more-lists, categories and zones. Each method wraps its key and Java data object in a
 * message named after the event and enqueues it; paged lists use MoreDataMessage so the hasMore
 * flag reaches the consumer.
 */
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Message;

public class ContentLoadCallback : AndroidJavaProxy
{
	/// <summary>
	/// The base constructor names the Java interface this proxy implements; Java calls the public
	/// methods below by name, so each name and parameter list must match the interface method it
	/// answers.
	/// </summary>
	public ContentLoadCallback()
		: base("com.mi.dlabs.vr.bridgeforunity.callback.IContentLoadCallback")
	{
	}

	public void localVideo3DMainTabLoadedCompleted(string key, AndroidJavaObject data)
	{
		// The start log is written before the message is built, so a start line with no matching
		// end line in the log points to a failure while constructing or enqueuing it.
		LogUtil.LogWithPrefix("localVideo3DMainTabLoadedCompleted start!", "UnityLog: ");
		// The Java object is passed on as received; nothing here converts or reads it.
		MessageQueue.Enqueue(new BaseMessage("localVideo3DMainTabLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("localVideo3DMainTabLoadedCompleted end!", "UnityLog: ");
	}

	public void localApp3DMainTabLoadedCompleted(string key, AndroidJavaObject data)
	{
		LogUtil.LogWithPrefix("localApp3DMainTabLoadedCompleted start!", "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("localApp3DMainTabLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("localApp3DMainTabLoadedCompleted end!", "UnityLog: ");
	}

	public void remoteVideo3DMainTabLoadedCompleted(string key, AndroidJavaObject data)
	{
		LogUtil.LogWithPrefix("remoteVideo3DMainTabLoadedCompleted start", "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("remoteVideo3DMainTabLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("remoteVideo3DMainTabLoadedCompleted end", "UnityLog: ");
	}

	public void remoteApp3DMainTabLoadedCompleted(string key, AndroidJavaObject data)
	{
		LogUtil.LogWithPrefix("remoteApp3DMainTabLoadedCompleted start", "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("remoteApp3DMainTabLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("remoteApp3DMainTabLoadedCompleted end", "UnityLog: ");
	}

	public void localVideo3DModuleLoadedCompleted(string key, AndroidJavaObject data)
	{
		LogUtil.LogWithPrefix("localVideo3DModuleLoadedCompleted start", "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("localVideo3DModuleLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("localVideo3DModuleLoadedCompleted end", "UnityLog: ");
	}

	public void remoteVideo3DModuleLoadedCompleted(string key, AndroidJavaObject data)
	{
		LogUtil.LogWithPrefix("remoteVideo3DModuleLoadedCompleted start", "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("remoteVideo3DModuleLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("remoteVideo3DModuleLoadedCompleted end", "UnityLog: ");
	}

	public void localApp3DModuleLoadedCompleted(string key, AndroidJavaObject data)
	{
		LogUtil.LogWithPrefix("localApp3DModuleLoadedCompleted start", "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("localApp3DModuleLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("localApp3DModuleLoadedCompleted end", "UnityLog: ");
	}

	public void remoteApp3DModuleLoadedCompleted(string key, AndroidJavaObject data)
	{
		LogUtil.LogWithPrefix("remoteApp3DModuleLoadedCompleted start", "UnityLog: ");
		MessageQueue.Enqueue(new BaseMessage("remoteApp3DModuleLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("remoteApp3DModuleLoadedCompleted end", "UnityLog: ");
	}

	public void remoteVideo3DMoreListLoadedCompleted(string key, AndroidJavaObject data, bool hasMore)
	{
		LogUtil.LogWithPrefix("remoteVideo3DMoreListLoadedCompleted start hasMore: " + hasMore.ToString(), "UnityLog: ");
		// hasMore is kept in the message, which the plain BaseMessage form has no place for.
		MessageQueue.Enqueue(new MoreDataMessage("remoteVideo3DMoreListLoadedCompleted", key, data, hasMore));
		LogUtil.LogWithPrefix("remoteVideo3DMoreListLoadedCompleted end", "UnityLog: ");
	}

	public void remoteApp3DMoreListLoadedCompleted(string key, AndroidJavaObject data, bool hasMore)
	{
		LogUtil.LogWithPrefix("remoteApp3DMoreListLoadedCompleted start hasMore: " + hasMore.ToString(), "UnityLog: ");
		MessageQueue.Enqueue(new MoreDataMessage("remoteApp3DMoreListLoadedCompleted", key, data, hasMore));
		LogUtil.LogWithPrefix("remoteApp3DMoreListLoadedCompleted end", "UnityLog: ");
	}
    
	/// <summary>
	/// sourceType is not forwarded; only key and data reach the queue.
	/// </summary>
	public void remoteAllCategoriesLoadedCompleted(string key, int sourceType, AndroidJavaObject data)
	{
		MessageQueue.Enqueue(new BaseMessage("remoteAllCategoriesLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("remoteAllCategoriesLoadedCompleted", "UnityLog: ");
	}

	/// <summary>
	/// Only key and data are queued; sourceType, page and hasMore are dropped, so this message
	/// alone does not tell a consumer whether more zones follow.
	/// </summary>
	public void remoteAllZonesLoadedCompleted(string key, int sourceType, int page, bool hasMore, AndroidJavaObject data)
	{
		MessageQueue.Enqueue(new BaseMessage("remoteAllZonesLoadedCompleted", key, data, string.Empty));
		LogUtil.LogWithPrefix("remoteAllZonesLoadedCompleted", "UnityLog: ");
	}

	public void remoteMoreZonesLoadedCompleted(string key, int sourceType, int page, bool hasMore, AndroidJavaObject data)
	{
		// Unlike the first zones load, this keeps hasMore through MoreDataMessage, while page and
		// sourceType still stay behind.
		MessageQueue.Enqueue(new MoreDataMessage("remoteMoreZonesLoadedCompleted", key, data, hasMore));
		LogUtil.LogWithPrefix("remoteMoreZonesLoadedCompleted", "UnityLog: ");
	}
}
