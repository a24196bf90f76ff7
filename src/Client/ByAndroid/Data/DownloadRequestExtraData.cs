/*
 * Copies four values from a Java extra-data object once, in the constructor; they cannot be
 * changed afterwards.
 */
using System;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    public class DownloadRequestExtraData
    {
        /// <summary>
        /// rawObject must not be null, and any failing getter throws out of the constructor.
        /// </summary>
        public DownloadRequestExtraData(AndroidJavaObject rawObject)
        {
            DurationInMillisecond = rawObject.Call<int>("getDurationInMillisecond");
            ViewType = rawObject.Call<int>("getViewType");
            ThreeDType = rawObject.Call<int>("getThreeDType");
            Packagename = rawObject.Call<String>("getPackageName");
        }

        public string Packagename
        {
            get; private set;
        }

        public int ThreeDType
        {
            get; private set;
        }

        public int ViewType
        {
            get; private set;
        }

        public int DurationInMillisecond
        {
            get; private set;
        }
    }
}
