/*
 * Singleton that owns the current VideoListModel and caches loaded content by ContentItem.
 * LoadVideoListModel either builds a model at once, for local videos or a cached item, or asks the
 * Android bridge to fetch data. Bridge results return through OnVideoMainList3DContentLoad, which
 * caches them and installs a new OnlineVideoListModel. Later pages return through
 * OnVideoMoreDataContentLoad, which appends them to the cached entry. Setting
 * CurrentVideoListModel raises OnDataChanged, and an accepted append raises OnMoreDataReceived.
 */
using System;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.Controller;
using Client.Util;

namespace Client.UI.Model
{
	public class VideoListModelManager
	{
		public enum ModelType
		{
			LocalVideo = 0,
			Market = 1,
			LocalApp = 2,
		}

		private static VideoListModelManager _instance = new VideoListModelManager();

		public static VideoListModelManager Instance
		{
			get { return _instance; }
		}

		public event Action OnDataChanged;
		public event Action OnMoreDataReceived;

		private VideoListModel _videoListModel;
		/// <summary>
		/// Keyed by ContentItem's own equality. No entry is removed here, so loading the same item
		/// again reuses the stored data without sending a new request.
		/// </summary>
		private Dictionary<ContentItem, VideoMainList3DContentData> _cachedResult = new Dictionary<ContentItem, VideoMainList3DContentData>();

		/// <summary>
		/// The setter raises OnDataChanged on every assignment, including when the same model or
		/// null is assigned.
		/// </summary>
		public VideoListModel CurrentVideoListModel
		{
			get
			{
				return _videoListModel;
			}
			set
			{
				_videoListModel = value;
				if (OnDataChanged != null)
				{
					OnDataChanged();
				}
			}
		}

		public static bool isEmpty()
		{
			if (Instance.CurrentVideoListModel == null)
			{
				return true;
			}
			return false;
		}

		public void LoadVideoListModel(ContentItem contentItem)
		{
			LogUtil.LogWithPrefix("LoadVideoListModel ContentItem:" + contentItem);
			if (contentItem != null)
			{
				// An ID of -1 selects local videos, which skip both the cache and the bridge.
				if (contentItem.ID == -1L)
				{
					CurrentVideoListModel = new LocalVideoListModel();
				}
				else
				{
					VideoMainList3DContentData data = null;
					// On a cache miss the current model is left in place until the bridge calls
					// back with data.
					if (!_cachedResult.TryGetValue(contentItem, out data))
					{
						if (contentItem.ContentType == ContentItem.CONTENT_TYPE_ALL_CATEGORIES)
						{
							UnityAndroidBridge.GetRemoteAllCategories(contentItem.ID, contentItem.ContentType, StaticValues.IsVideoCenter);
						}
						else if (contentItem.ContentType == ContentItem.CONTENT_TYPE_ALL_ZONE)
						{
							// The zone page counter is reset to 1 so that the zone request starts
							// from the first page.
							ApplicationModel.ZonePageIndex = 1;
							UnityAndroidBridge.GetRemoteAllZones(contentItem.ID, contentItem.ContentType, ApplicationModel.ZonePageIndex);
						}
						else if (StaticValues.IsVideoCenter)
						{
							// In video center mode both the local and remote video modules are
							// requested; otherwise the app modules are requested.
							UnityAndroidBridge.GetLocalVideo3DModule(contentItem.ID, contentItem.ContentType, true);
							UnityAndroidBridge.GetRemoteVideo3DModule(contentItem.ID, contentItem.ContentType, true);
						}
						else
						{
							UnityAndroidBridge.GetLocalApp3DModule(contentItem.ID, contentItem.ContentType);
							UnityAndroidBridge.GetRemoteApp3DModule(contentItem.ID, contentItem.ContentType);
						}
					}
					else
					{
						CurrentVideoListModel = new OnlineVideoListModel(data);
					}
				}
			}
		}

		public void OnVideoMoreDataContentLoad(ContentItem contentItem, VideoMainList3DContent data, bool hasMore, string key)
		{
			if (contentItem != null && data != null)
			{
				VideoMainList3DContentData contentData = null;
				LogUtil.LogWithPrefix("OnVideoMoreDataContentLoad,contentItem=" + contentItem + ",data=" + data + ",hasMore=" + hasMore + ",key=" + key);
				if (_cachedResult.ContainsKey(contentItem))
				{
					contentData = _cachedResult[contentItem];
					long pageKey = 0L;
					// The key must parse as a long; for example "3" gives page key 3. A
					// non-numeric key is logged and the data is dropped.
					if (long.TryParse(key, out pageKey))
					{
						// OnMoreDataReceived fires only when AppendContent returns true.
						if (contentData.AppendContent(data, hasMore, pageKey) && OnMoreDataReceived != null)
						{
							OnMoreDataReceived();
						}
					}
					else
					{
						LogUtil.LogWithPrefix("OnVideoMoreDataContentLoad key error");
					}
				}
				else
				{
					LogUtil.LogWithPrefix("OnVideoMoreDataContentLoad not found!");
				}
			}
		}

		public void OnVideoMainList3DContentLoad(ContentItem contentItem, VideoMainList3DContent data)
		{
			if (contentItem != null && data != null)
			{
				VideoMainList3DContentData contentData = null;
				if (_cachedResult.ContainsKey(contentItem))
				{
					contentData = _cachedResult[contentItem];
					// Loading the same item again replaces the main content inside the existing
					// cached object.
					contentData.SetMainContent(data);
				}
				else
				{
					contentData = new VideoMainList3DContentData(contentItem, data);
					_cachedResult.Add(contentItem, contentData);
				}
				// A new wrapper is assigned on every main-content load, so the setter raises
				// OnDataChanged each time.
				CurrentVideoListModel = new OnlineVideoListModel(contentData);
				LogUtil.LogWithPrefix("OnVideoMainList3DContentLoad,model=" + CurrentVideoListModel);
			}
		}

		/// <summary>
		/// Lets callers notify listeners again without replacing the model.
		/// </summary>
		public void TriggerDataChangedEvent()
		{
			if (OnDataChanged != null)
			{
				OnDataChanged();
			}
		}
	}
}
