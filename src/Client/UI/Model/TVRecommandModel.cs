/*
 * Holds one shared list of recommended ContentItems, rebuilds it each time Android delivers
 * recommendation data as an AndroidJavaObject, and announces each delivery through OnDataChanged.
 */
using Client.ByAndroid.Data;
using Client.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.UI.Model
{
	public class TVRecommandModel
	{
        public static TVRecommandModel Instance = new TVRecommandModel();

        public event Action OnDataChanged;
		private List<ContentItem> _recommandList;

		public TVRecommandModel()
		{
			_recommandList = new List<ContentItem>();
		}

		/// <summary>
		/// The list is cleared before the Java list is read, so an exception midway leaves only the
		/// items added so far. OnDataChanged fires even when data is null or the read stopped
		/// early.
		/// </summary>
		public void OnRecommandDataReceived(AndroidJavaObject data)
		{
			if(data != null)
			{
				try
				{
					_recommandList.Clear();
					AndroidJavaObject _RecommandDataList = data.Call<AndroidJavaObject>("getRecommendDataList");
					int size = _RecommandDataList.Call<int>("size");
                    LogUtil.LogWithPrefix("OnRecommandDataReceived size: " + size.ToString());

					for(int i = 0; i<size;i++)
					{
                       _recommandList.Add(ContentItem.CreateContentItem(_RecommandDataList.Call<AndroidJavaObject>("get", i), true));
					}
				}
				catch(Exception)
				{

				}
			}
			
			if (OnDataChanged != null)
			{
				OnDataChanged();
			}
		}

		/// <summary>
		/// Returns the live list, so callers see later rebuilds.
		/// </summary>
		public List<ContentItem> GetRecommandList()
		{
			return _recommandList;
		}
	}
}
