/*
 * Content items built from Java objects, with extra fields read at construction. Video items add
 * playback and file details and can play or download themselves; zone items add a logo.
 */
using Client.ByAndroid.Bridge;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    /// <summary>
    /// 视频资源项
    /// </summary>
    public class VideoResItem : ContentItem
    {
        public VideoResItem(AndroidJavaObject data) : base(data)
        {
            Duration = data.Call<long>("getDuration");
            FileSize = data.Call<long>("getFileSize");
            Extension = data.Call<string>("getExtension");
            ViewType = data.Call<int>("getViewType");
            ThreeDType = data.Call<int>("getThreeDType");
        }

        /// <summary>
        /// 时长，秒
        /// </summary>
        public long Duration { get; private set; }

        /// <summary>
        /// Duration is in seconds, so 90 becomes 90000.
        /// </summary>
        public long DurationInMillisecond
        {
            get { return Duration * 1000L; }
        }

        public long FileSize { get; private set; }

        public string Extension { get; private set; }

        public int ViewType { get; private set; }

        public int ThreeDType { get; private set; }

        /// <summary>
        /// Once true, Play no longer asks Java whether the file exists; nothing in this class sets
        /// it back to false.
        /// </summary>
        public bool IsExisted { get; set; }

        /// <summary>
        /// 本地已下载则播放本地文件，否则在线播放
        /// </summary>
        public void Play()
        {
            // The bridge check runs only while IsExisted is false, and a positive answer is
            // cached.
            if (IsExisted || UnityAndroidBridge.CheckVideoIsExisted(this))
            {
                IsExisted = true;
                ApplicationModel.PlayLocalVideo(this);
            }
            else
            {
                ApplicationModel.PlayOnlineVideo(this);
            }
        }

        public void Download()
        {
            UnityAndroidBridge.DownloadVideo(this);
        }
    }

    /// <summary>
    /// 专区项
    /// </summary>
    public class ZoneResItem : ContentItem
    {
        public ZoneResItem(AndroidJavaObject data) : base(data)
        {
            Logo = data.Call<string>("getLogo");
        }

        public string Logo { get; private set; }
    }
}
