/*
 * Holds the details of one app, either read from an Android Java object through Unity's JNI bridge
 * or, with the parameterless constructor, filled with fixed and random placeholder values. The
 * Java-backed constructor copies each value once by calling the object's getters by name, so later
 * changes on the Java side are not seen here. The one exception is getNeedPay, which asks the kept
 * Java object on every call. ToAndroidJavaObject hands back that same Java object so it can be
 * passed to Java code again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Client.Util;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    public class AppDetailInfo
    {
        /// <summary>
        /// Sale sub-object from getAppSale; it is read only inside the constructor, to get
        /// FullPrice.
        /// </summary>
        private AndroidJavaObject _saleInfo;

        public long ID { get; private set; }

        public string Name { get; private set; }

        public long FileSize { get; private set; }

        public double Rating { get; private set; }

        public bool RequireController { get; private set; }

        public bool SupportKinect { get; private set; }

        public List<String> PanoramaUrlList { get; private set; }

        public List<String> ScreenshotUrlList { get; private set; }

        public String Description { get; private set; }

        public String ChangeLog { get; private set; }

        public String Author { get; private set; }

        public String Version { get; private set; }

        public int VersionCode { get; private set; }

        public long LastUpdateTime { get; private set; }

        public long ReviewCount { get; private set; }

        public String PackageName { get; private set; }

        public List<String> Categories { get; private set; }

        public double Price { get; private set; }

        public bool IsForSale { get; private set; }

        public double FullPrice { get; private set; }

        public string OrderId;

        public String IconUrl { get; private set; }

        public String ThumbnailUrl { get; private set; }

        public bool Commented { get; private set; }

        /// <summary>
        /// Builds a placeholder with no Java object behind it. ID and FileSize are random in [0,
        /// 10000), because the int overload of Range excludes its maximum. Price, FullPrice and
        /// VersionCode stay 0. With no cached object, getNeedPay returns false and
        /// ToAndroidJavaObject returns null.
        /// </summary>
        public AppDetailInfo()
        {
            ID = UnityEngine.Random.Range(0, 10000);
            Name = "name";
            FileSize = UnityEngine.Random.Range(0, 10000);
            Rating = 4.5;
            RequireController = true;
            SupportKinect = false;
            PanoramaUrlList = new List<string>();
            ScreenshotUrlList = new List<string>();
            Description = "description";
            ChangeLog = "change log";
            Author = "author";
            Version = "version";
            // ToBinary packs the local ticks and the DateTimeKind into one long;
            // DateTime.FromBinary turns it back into a DateTime.
            LastUpdateTime = DateTime.Now.ToBinary();
            ReviewCount = 10;
            PackageName = "com.bratelix.test";
            Categories = new List<string>();
            IconUrl = String.Empty;
            ThumbnailUrl = String.Empty;
            Commented = false;
        }

        /// <summary>
        /// Any getter call outside the two try blocks that throws aborts construction. The list
        /// getters return Java objects that DataUtil.ToList converts into C# lists.
        /// </summary>
        public AppDetailInfo(AndroidJavaObject data)
        {
            ID = data.Call<long>("getId");
            Name = data.Call<String>("getName");
            FileSize = data.Call<long>("getFileSize");
            Rating = data.Call<double>("getRating");
            RequireController = data.Call<bool>("isRequireController");
            SupportKinect = data.Call<bool>("isSupportMotionTracking");
            PanoramaUrlList = DataUtil.ToList<string>(data.Call<AndroidJavaObject>("getPanoramaUrlList"));
            ScreenshotUrlList = DataUtil.ToList<string>(data.Call<AndroidJavaObject>("getScreenshotUrlList"));
            Description = data.Call<String>("getDescription");
            ChangeLog = data.Call<String>("getChangelog");
            Author = data.Call<String>("getAuthor");
            Version = data.Call<String>("getVersion");
            VersionCode = data.Call<int>("getVersionCode");
            LastUpdateTime = data.Call<long>("getLastUpdateTime");
            ReviewCount = data.Call<long>("getReviewCount");
            PackageName = data.Call<String>("getPackageName");
            Categories = DataUtil.ToList<string>(data.Call<AndroidJavaObject>("getCategories"));
            Price = data.Call<double>("getPrice");
            IsForSale = data.Call<bool>("isForSale");

            // If this call fails, the error is logged and _saleInfo stays null. The next block's
            // call then throws NullReferenceException, which is also caught, so FullPrice is left
            // at 0.
            try
            {
                _saleInfo = data.Call<AndroidJavaObject>("getAppSale");
            }
            catch (Exception e)
            {
                LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }

            try
            {
                FullPrice = _saleInfo.Call<double>("getFullPrice");
            }
            catch (Exception e)
            {
                LogUtil.LogErrWithPrefix("consturctAppItem err:" + e, "Microlog Orwen: ");
            }

            IconUrl = data.Call<string>("getIconUrl");
            ThumbnailUrl = data.Call<String>("getThumbnailUrl");
            Commented = data.Call<bool>("getCommented");

            // Kept so that getNeedPay can query Java live and callers can pass this app back to
            // Java.
            _cachedAndroidJavaObject = data;
        }

        /// <summary>
        /// Queried from Java on each call rather than cached. Returns false when no Java object is
        /// held, as with the placeholder constructor.
        /// </summary>
        public bool getNeedPay()
        {
            if (null == _cachedAndroidJavaObject)
                return false;
            return _cachedAndroidJavaObject.Call<bool>("getNeedPay");
        }

        private AndroidJavaObject _cachedAndroidJavaObject;

        public AndroidJavaObject ToAndroidJavaObject()
        {
            return _cachedAndroidJavaObject;
        }

        /// <summary>
        /// Returns only the screenshot URLs, one per line, each followed by a newline. Returns an
        /// empty string when the list is null or empty.
        /// </summary>
        public override String ToString()
        {
            StringBuilder res = new StringBuilder();
            if (ScreenshotUrlList != null)
            {
                for (int i = 0; i < ScreenshotUrlList.Count; ++i)
                {
                    res.Append(ScreenshotUrlList[i] + "\n");
                }
            }
            return res.ToString();
        }
    }
}
