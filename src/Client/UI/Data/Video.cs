/*
 * Video data for playing and showing, filled either from a Java object or by callers for online
 * content. ImageUrl picks the image source. IsMatchUrl tells whether a finished texture load
 * belongs to this video, checking both the direct address and SpriteManager's texture path for the
 * local file.
 */
using Client.ByAndroid.Data;
using Client.Controller;
using UnityEngine;

namespace Client.UI.Data
{
    /// <summary>
    /// 下载项类型
    /// </summary>
    public enum DownloadTOVideoType
    {
        AndroidApp = 2,
        PCVR = 4,
    }

    /// <summary>
    /// 播放和展示用的视频数据，本地视频或在线内容
    /// </summary>
    public class Video
    {
        // 视频类型位标记，1为有效的已保存类型
        public const int TYPE_360 = 0x02;
        public const int TYPE_180 = 0x04;
        public const int TYPE_LEFT_RIGHT = 0x08;
        public const int TYPE_TOP_BOTTOM = 0x10;

        public long VideoID;
        public string Name;
        public string LocalPath;
        public string ThumbnailUrl;
        public long DurationInMillisecond;
        /// <summary>
        /// -1 marks a value never read from Java, as after the parameterless or null-data
        /// constructor.
        /// </summary>
        public int ViewType = -1;
        public int ThreeDType = -1;
        public bool IsStream;
        public string url2k;
        public string url4k;
        public StreamUrlData StreamUrlData;
        public ContentItem OnlineContent;

        public Video()
        {
        }

        /// <summary>
        /// 启动intent没有视频项时data为null，得到空的视频数据
        /// </summary>
        public Video(AndroidJavaObject data)
        {
            if (null == data)
            {
                return;
            }
            VideoID = data.Call<long>("getId");
            Name = data.Call<string>("getName");
            LocalPath = data.Call<string>("getLocalPath");
            DurationInMillisecond = data.Call<long>("getDurationInMillisecond");
            ViewType = data.Call<int>("getViewType");
            ThreeDType = data.Call<int>("getThreeDType");
            IsStream = data.Call<bool>("isStream");
        }

        /// <summary>
        /// 在线内容为缩略图地址，本地视频为视频路径(缩略图以视频路径请求)
        /// </summary>
        public string ImageUrl
        {
            get
            {
                if (OnlineContent != null)
                {
                    return OnlineContent.ThumbnailUrl;
                }
                return LocalPath;
            }
        }

        /// <summary>
        /// SpriteManager加载完成时的key：在线地址或本地视频缩略图的路径
        /// </summary>
        public bool IsMatchUrl(string url)
        {
            // An empty url never matches, even when ImageUrl is empty too.
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            if (url.Equals(ImageUrl))
            {
                return true;
            }
            // Also accepts the texture path SpriteManager gives for LocalPath, the key reported
            // when a local thumbnail finishes loading.
            return !string.IsNullOrEmpty(LocalPath) && url.Equals(SpriteManager.Instance.GetTexturePath(LocalPath));
        }

        public override string ToString()
        {
            return "Video Name:" + Name + ",Path:" + LocalPath + ",";
        }
    }
}
