/*
 * Snapshot of one download's state, copied from a Java download request object together with its
 * extra data, plus a derived progress fraction. Values are read only at construction, so newer
 * progress requires a new instance built from a fresh Java object. A null Java object is logged
 * and leaves every value at its default.
 */
using System;
using Client.Util;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    public class DownloadRequest
    {
        /// <summary>
        /// Codes matching what getDownloadType returns.
        /// </summary>
        public const int DOWNLOAD_TYPE_VIDEO = 1;
        public const int DOWNLOAD_TYPE_APP = 2;
        public const int DOWNLOAD_TYPE_APP_UPGRADE = 3;

        /// <summary>
        /// DownloadProgress compares only against COMPLETED, using equality.
        /// </summary>
        public const int DOWNLOAD_STATUS_PENDING = 1;
        public const int DOWNLOAD_STATUS_PAUSE = 4;
        public const int DOWNLOAD_STATUS_COMPLETED = 8;
        public long RemoteId { get; private set; }
        public long DownloadId { get; private set; }
        public string Title { get; private set; }
        public long TotalSize { get; private set; }
        public string ThumbnailUrl { get; private set; }
        public float DownloadSpeed { get; private set; }
        public string DownloadSpeedStr { get; private set; }
        public string RequiredTimeStr { get; private set; }
        public long DownloadedSize { get; private set; }
        public int DownloadStatus { get; set; }

        public string FileExtension { get; private set; }
        public bool IsVideo { get; set; }
        public bool IsApp { get; set; }
        public bool IsAppUpgrade { get; set; }
        public int DownloadType;
        public DownloadRequestExtraData ExtraData { get; private set; }

        /// <summary>
        /// Placeholder with only a title. Every other value is default, so DownloadProgress is 0
        /// and ExtraData is null.
        /// </summary>
        public DownloadRequest()
        {
            Title = "FakeData";
        }

        public DownloadRequest(AndroidJavaObject downloadRequestObject)
        {
            if (downloadRequestObject != null)
            {
                RemoteId = downloadRequestObject.Call<long>("getRemoteId");
                DownloadId = downloadRequestObject.Call<long>("getDownloadId");
                Title = downloadRequestObject.Call<string>("getTitle");
                TotalSize = downloadRequestObject.Call<long>("getTotalSize");
                ThumbnailUrl = downloadRequestObject.Call<string>("getThumbnailUrl");
                DownloadedSize = downloadRequestObject.Call<long>("getDownloadedSize");
                DownloadSpeedStr = downloadRequestObject.Call<string>("getDownloadSpeedStr");
                DownloadStatus = downloadRequestObject.Call<int>("getDownloadStatus");
                RequiredTimeStr = downloadRequestObject.Call<string>("getRequiredTimeStr");
                IsVideo = downloadRequestObject.Call<bool>("isVideo");
                IsApp = downloadRequestObject.Call<bool>("isApp");
                IsAppUpgrade = downloadRequestObject.Call<bool>("isAppUpgrade");
                FileExtension = downloadRequestObject.Call<string>("getFileExtension");
                DownloadType = downloadRequestObject.Call<int>("getDownloadType");
                // getExtraData must return an object, because the extra-data constructor calls it
                // without a null check. The using block disposes the Java reference after its
                // values have been copied.
                using (AndroidJavaObject extraData = downloadRequestObject.Call<AndroidJavaObject>("getExtraData"))
                {
                    ExtraData = new DownloadRequestExtraData(extraData);
                }
            }
            else
            {
                LogUtil.LogWithPrefix("downloadRequestObject is null!~~~~~~~~~~~~", "Microlog Orwen: ");
            }
        }

        /// <summary>
        /// Returns 1 for a completed download regardless of sizes. Otherwise it returns
        /// DownloadedSize/TotalSize clamped to [0,1], or 0 when TotalSize is 0 so there is no
        /// division by zero. Example: 250 of 1000 bytes gives 0.25, and 1200 of 1000 is clamped to
        /// 1.
        /// </summary>
        public float DownloadProgress
        {
            get
            {
                if (DownloadStatus == DOWNLOAD_STATUS_COMPLETED)
                {
                    return 1;
                }
                else if (TotalSize != 0)
                {
                    // Divides in double before narrowing to float, so large byte counts keep
                    // precision in the ratio.
                    float progress = (float) ((double) DownloadedSize/TotalSize);
                    return Mathf.Clamp01(progress);
                }
                return 0;
            }
        }

        public override string ToString()
        {
            return string.Format("Title:{0}, ThumbnailUrl:{1}, Progress:{2}, DownloadSpeed:{3}", Title, ThumbnailUrl,
                DownloadProgress, DownloadSpeed);
        }
    }
}
