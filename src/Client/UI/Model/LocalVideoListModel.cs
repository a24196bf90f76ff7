/*
 * Pages the local videos held by ApplicationModel eight at a time, deriving page count and page
 * content from ApplicationModel.VideoCount and absolute video indexes, while every page gets the
 * same fixed 2 by 4 grid of bounds.
 */
using System.Collections;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
using Client.UI.Data;
using Client.Util;
using UnityEngine;

namespace Client.UI.Model
{
    public class LocalVideoListModel : VideoListModel
    {
        private readonly int VIDEO_NUM_EACH_PAGE = 8;

        public override int GetTotalPageNum()
        {
            if (ApplicationModel.VideoCount <= 0)
            {
                return 0;
            }
            // Ceiling division without floats: 16 videos give 15/8+1 = 2 pages and 17 give 3; zero
            // needs the guard above, since (0-1)/8 truncates to 0 and would give 1.
            return (ApplicationModel.VideoCount - 1) / VIDEO_NUM_EACH_PAGE + 1;
        }

        /// <summary>
        /// page is not used; a partial last page still gets all 8 bounds.
        /// </summary>
        public override IEnumerator<Bounds> GetBoundsEnumerator(int page)
        {
            int rowNum = 2;
            int colNum = 4;

            float width = 1f / colNum;
            float height = 1f / rowNum;

            Bounds[] bounds = new Bounds[rowNum * colNum];
            int boundIndex = 0;
            for (int i = 0; i < rowNum; i++)
            {
                for (int j = 0; j < colNum; j++)
                {
                    float x = (j * width + width / 2 - 0.5f) * 1.2f;
                    float y = (i * height + height / 2 - 0.5f) * -0.53f;
                    bounds[boundIndex] = new Bounds(new Vector3(x, y), new Vector3(width, height));
                    boundIndex++;
                }
            }
            for (int i = 0; i < bounds.Length; i++)
            {
                yield return bounds[i];
            }
        }

        public override IEnumerator<Video> GetContentEnumerator(int page)
        {
            int totalPageNum = this.GetTotalPageNum();
            LogUtil.LogWithPrefix("TotalPageNum: " + totalPageNum.ToString());
            if (page >= 0 && page < totalPageNum)
            {
                int startVideoIndex = page * VIDEO_NUM_EACH_PAGE;
                LogUtil.LogWithPrefix("ApplicationModel VideoCount: " + ApplicationModel.VideoCount.ToString());
                // The last page is clipped to the count: with 17 videos, page 2 yields only index
                // 16; a page outside 0..totalPageNum-1 yields nothing.
                int endVideoIndex = Mathf.Min((page + 1) * VIDEO_NUM_EACH_PAGE, ApplicationModel.VideoCount);
                for (int videoIndex = startVideoIndex; videoIndex < endVideoIndex; videoIndex++)
                {
                    yield return ApplicationModel.FindLocalVideoData(videoIndex);
                }
            }
        }

        public override bool PlayVideo(int videoIndex)
        {
            var video = ApplicationModel.FindLocalVideoData(videoIndex);
            if (video != null)
            {
                // The load result code is stored in m_videoType before the cinema mode is updated
                // and the scene loaded; true is returned whatever the code, false only when no
                // video exists at that index.
                int resultCode = ApplicationModel.loadVideo(video.LocalPath);
                ApplicationModel.m_videoType = resultCode;
                ApplicationModel.UpdateCinemaMode();             
                ApplicationModel.LoadSceneByCinemaMode(true);
                return true;
            }
            return false;
        }
    }
}
