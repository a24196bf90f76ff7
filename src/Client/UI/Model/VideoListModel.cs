/*
 * Base model with no content: it has zero pages and empty enumerators, handles no playback or
 * clicks, and has nothing more to load. Subclasses override the parts they back with real data.
 */
using System.Collections.Generic;
using Client.ByAndroid.Data;
using Client.UI.Data;
using UnityEngine;

namespace Client.UI.Model
{
	public class VideoListModel
	{
		public virtual int GetTotalPageNum()
		{
			return 0;
		}

		public virtual IEnumerator<Video> GetContentEnumerator(int page)
		{
			yield break;
		}

		public virtual IEnumerator<Bounds> GetBoundsEnumerator(int page)
		{
			yield break;
		}

		public virtual bool PlayVideo(int videoIndex)
		{
			return false;
		}

		public virtual bool OnContentItemClick(ContentItem contentItem, int from = 0)
		{
			return false;
		}

		public virtual void PreLoadMoreData()
		{
		}

		public virtual bool HasMore()
		{
			return false;
		}

		/// <summary>
		/// Returns false, so a bare base model does not count as empty.
		/// </summary>
		public virtual bool IsMainContentEmpty()
		{
			return false;
		}
	}
}
