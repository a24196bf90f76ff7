/*
 * Json shapes for download items and their extra data, read through Newtonsoft.Json attributes,
 * plus the status and item-type codes. Status and type are plain long fields, which are compared
 * with the enum values by casting. DownloadProgress is computed from them and is left out of
 * serialization.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace TalriRix.Data
{
    public enum DownloadStatus
    {
        Resumed = 1,
        Paused = 4,
        Success = 8,
    }

    public enum DownLoadItemType
    {
        Video = 1,
        App = 2,
    }

    public class DownloadExtraDataJson
    {
        [JsonProperty("packageName")]
        public string PackageName { get; set; }
        [JsonProperty("viewType")]
        public long ViewType { get; set; }
        [JsonProperty("threeDType")]
        public long ThreeDType { get; set; }
        // 时长，秒
        [JsonProperty("duration")]
        public long Duration { get; set; }
    }

    /// <summary>
    /// java下载列表的下载项
    /// </summary>
    public class DownloadRequestJson
    {
        [JsonProperty("downloadId")]
        public long DownloadId { get; set; }
        [JsonProperty("remoteId")]
        public long RemoteId { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("thumbnailUrl")]
        public string ThumbnailUrl { get; set; }
        [JsonProperty("totalSize")]
        public long TotalSize { get; set; }
        [JsonProperty("downloadedSize")]
        public long DownloadedSize { get; set; }
        [JsonProperty("downloadStatus")]
        public long DownloadStatus { get; set; }
        [JsonProperty("downloadType")]
        public long DownloadType { get; set; }
        [JsonProperty("packageName")]
        public string PackageName { get; set; }
        [JsonProperty("fileExtension")]
        public string FileExtension { get; set; }
        [JsonProperty("extraData")]
        public DownloadExtraDataJson ExtraData { get; set; }

        [JsonIgnore]
        public float DownloadProgress
        {
            get
            {
                // The enum is qualified with Data. because the DownloadStatus property hides the
                // type name here. Success reports 1 whatever the sizes, so a finished item with a
                // zero TotalSize still shows complete.
                if (DownloadStatus == (long)Data.DownloadStatus.Success)
                {
                    return 1;
                }
                if (TotalSize > 0)
                {
                    // Divides in double and clamps: 750 of 1000 bytes gives 0.75, and a downloaded
                    // size above the total still gives 1. A zero or negative total gives 0.
                    return Mathf.Clamp01((float)((double)DownloadedSize / TotalSize));
                }
                return 0;
            }
        }

        public override string ToString()
        {
            return string.Format("DownloadId:{0}, Title:{1}, Status:{2}, Progress:{3}", DownloadId, Title, DownloadStatus, DownloadProgress);
        }
    }
}
