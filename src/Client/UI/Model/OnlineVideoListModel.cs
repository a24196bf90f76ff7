/*
 * Adapts one VideoMainList3DContentData into the paged VideoListModel interface, so views can read
 * page counts, item bounds and Video objects without touching the content store directly. Every
 * query tolerates a null content object by returning zero pages, empty enumerations, no more data,
 * or an empty main content. Paging requests are forwarded to the content object, which supplies
 * the later pages. ToString walks every page through the same enumerator that is used for display.
 */
using System.Collections.Generic;
using Client.ByAndroid.Data;
using Client.UI.Data;
using Client.UI.Layout;
using Client.Util;
using UnityEngine;

namespace Client.UI.Model
{
	public class OnlineVideoListModel : VideoListModel
	{
		/// <summary>
		/// Set once in the constructor and may be null, so each override checks it before use.
		/// </summary>
		private VideoMainList3DContentData _content;

		public OnlineVideoListModel(VideoMainList3DContentData content)
		{
			_content = content;
		}

		public override int GetTotalPageNum()
		{
			if (_content != null)
				return _content.GetTotalPageNum();
			return 0;
		}

		/// <summary>
		/// Bounds are streamed lazily from the page's layout, so a missing layout yields nothing
		/// rather than failing.
		/// </summary>
		public override IEnumerator<Bounds> GetBoundsEnumerator(int pageIndex)
		{
			if (_content != null)
			{
				ILayout layout = _content.GetLayout(pageIndex);
				if (layout != null)
				{
					var enumerator = layout.GetBoundsEnumerator();
					while (enumerator.MoveNext())
					{
						yield return enumerator.Current;
					}
				}
			}
		}

		public override IEnumerator<Video> GetContentEnumerator(int page)
		{
			if (_content != null)
			{
				var enumerator = _content.GetContentItemEnumerator(page);
				while (enumerator.MoveNext())
				{
                    LogUtil.LogWithPrefix("Video Name : " + enumerator.Current.Name + ", Video LastUpdateTime: " + enumerator.Current.LastUpdateTime.ToString());

                    // Each Video gets only the item's name, plus a link back to the source
                    // ContentItem through OnlineContent.
                    Video video = _ConstructVideo(enumerator.Current);
					video.OnlineContent = enumerator.Current;
					yield return video;
				}
			}
		}

		public override void PreLoadMoreData()
		{
			if (_content != null)
			{
				_content.RequestMoreData();
			}
		}

		public override bool HasMore()
		{
			if (_content != null)
			{
				return _content.HasMoreData();
			}
			return false;
		}

		/// <summary>
		/// Returns true when there is no content, no main content, or a main content with zero
		/// pages.
		/// </summary>
		public override bool IsMainContentEmpty()
		{
			if (_content != null)
			{
				VideoMainList3DContent content = _content.GetMainContent();
				if (content != null)
				{
					return content.GetTotalPageNum() == 0;
				}
			}
			return true;
		}

		private Video _ConstructVideo(ContentItem contentItem)
		{
			Video video = new Video
			{
				Name = contentItem.Name,
			};
			return video;
		}

		public override string ToString()
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder("OnlineVideoListModel:");
			// If totalPageNum is 2, pages 0 and 1 are enumerated in order and each Video's text is
			// appended after the "pageNum=2," prefix.
			int totalPageNum = GetTotalPageNum();
			str.Append("pageNum=" + totalPageNum + ",");
			for (int i = 0; i < totalPageNum; i++)
			{
				var enumerator = GetContentEnumerator(i);
				while (enumerator.MoveNext())
				{
					Video video = enumerator.Current;
					if (video != null)
					{
						str.Append("" + video);
					}
					else
					{
						str.Append("video=null,");
					}

				}
			}
			return str.ToString();
		}
	}
}
