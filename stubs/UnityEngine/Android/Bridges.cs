// Stand-in for the headset's Java bridge classes (not the device itself): each method answers
// from the device data, in the Java shapes the launcher reads, through the registered callbacks.
using System.Collections.Generic;
using System.Linq;
using Headset;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.mi.dlabs.vr.bridgeforunity.callback
{
    public class UnityCallback
    {
        public static readonly Dictionary<string, AndroidJavaProxy> Proxies = new Dictionary<string, AndroidJavaProxy>();
        static void Keep(string setter, AndroidJavaProxy proxy) { Proxies[setter] = proxy; }
        public static void setImageLoadCallback(AndroidJavaProxy p) { Keep("setImageLoadCallback", p); }
        public static void setContentCallback(AndroidJavaProxy p) { Keep("setContentCallback", p); }
        public static void setDownloadListCallback(AndroidJavaProxy p) { Keep("setDownloadListCallback", p); }
        public static void setStreamUrlLoadCallback(AndroidJavaProxy p) { Keep("setStreamUrlLoadCallback", p); }
        public static void setLocaVideolLoadCallback(AndroidJavaProxy p) { Keep("setLocaVideolLoadCallback", p); }
        public static void setLocaVideolScanCallback(AndroidJavaProxy p) { Keep("setLocaVideolScanCallback", p); }
        public static void setNetworkChangeCallback(AndroidJavaProxy p) { Keep("setNetworkChangeCallback", p); }
        public static void setSetBrightnessCallback(AndroidJavaProxy p) { Keep("setSetBrightnessCallback", p); }
        public static void setThorLauncherContentLoadCallback(AndroidJavaProxy p) { Keep("setThorLauncherContentLoadCallback", p); }
        public static void setAppSdkLoginCallback(AndroidJavaProxy p) { Keep("setAppSdkLoginCallback", p); }
        public static void setAppPurchaseOrderCallback(AndroidJavaProxy p) { Keep("setAppPurchaseOrderCallback", p); }
        public static void setAppPurchaseQueryCallback(AndroidJavaProxy p) { Keep("setAppPurchaseQueryCallback", p); }
        public static void setAppPackageStatusChangeCallback(AndroidJavaProxy p) { Keep("setAppPackageStatusChangeCallback", p); }
    }
}

namespace com.mi.lanvarel.vr.bridgeforunity.bridge
{
    static class Data
    {
        public static JToken Of(string section, object key = null)
        {
            JToken s = Device.Data[section];
            return key == null || s == null ? s : s[key.ToString()];
        }
        public static object Bean(string section, object key = null) { return JavaBean.Of(Of(section, key)); }
    }

    public class ContentBridge
    {
        const string Callback = "setContentCallback";
        public static void getLocalVideo3DMainTab(string key) { Device.Answer(Callback, "localVideo3DMainTabLoadedCompleted", key, Data.Bean("videoMainTab")); }
        public static void getLocalApp3DMainTab(string key) { Device.Answer(Callback, "localApp3DMainTabLoadedCompleted", key, Data.Bean("appMainTab")); }
        public static void getRemoteVideo3DMainTab(string key) { Device.Answer(Callback, "remoteVideo3DMainTabLoadedCompleted", key, Data.Bean("videoMainTab")); }
        public static void getRemoteApp3DMainTab(string key) { Device.Answer(Callback, "remoteApp3DMainTabLoadedCompleted", key, Data.Bean("appMainTab")); }
        public static void getLocalVideo3DModule(string key, long id, int contentType) { Module("localVideo3DModuleLoadedCompleted", key, id); }
        public static void getRemoteVideo3DModule(string key, long id, int contentType) { Module("remoteVideo3DModuleLoadedCompleted", key, id); }
        public static void getLocalApp3DModule(string key, long id, int contentType) { Module("localApp3DModuleLoadedCompleted", key, id); }
        public static void getRemoteApp3DModule(string key, long id, int contentType) { Module("remoteApp3DModuleLoadedCompleted", key, id); }

        static void Module(string answer, string key, long id)
        {
            if (Data.Of("modules", id) != null) Device.Answer(Callback, answer, key, Data.Bean("modules", id));
        }

        public static void getRemoteVideo3DMoreList(string key, long id, int contentType, int pageCount, int sortType, string sortContent) { More("remoteVideo3DMoreListLoadedCompleted", key, id, pageCount); }
        public static void getRemoteApp3DMoreList(string key, long id, int contentType, int pageCount, int sortType, string sortContent) { More("remoteApp3DMoreListLoadedCompleted", key, id, pageCount); }

        // Page pageCount of the item's more list; hasMore while later pages are left.
        static void More(string answer, string key, long id, int pageCount)
        {
            var pages = Data.Of("moreLists", id) as JArray;
            if (pages == null || pageCount < 1 || pageCount > pages.Count) return;
            Device.Answer(Callback, answer, key, JavaBean.Of(pages[pageCount - 1]), pageCount < pages.Count);
        }

        public static void getRemoteAllCategories(string key, int sourceType)
        {
            Device.Answer(Callback, "remoteAllCategoriesLoadedCompleted", key, sourceType, Data.Bean("allCategories", sourceType == 0 ? "video" : "app"));
        }

        public static void getRemoteAllZones(string key, int sourceType, int pageNum) { Zones("remoteAllZonesLoadedCompleted", key, sourceType, pageNum); }
        public static void getRemoteMoreZones(string key, int sourceType, int pageNum) { Zones("remoteMoreZonesLoadedCompleted", key, sourceType, pageNum); }

        static void Zones(string answer, string key, int sourceType, int pageNum)
        {
            var pages = Data.Of("zones") as JArray;
            if (pages == null || pageNum < 1 || pageNum > pages.Count) return;
            Device.Answer(Callback, answer, key, sourceType, pageNum, pageNum < pages.Count, JavaBean.Of(pages[pageNum - 1]));
        }
    }

    public class ThorLauncherContentBridge
    {
        const string Callback = "setThorLauncherContentLoadCallback";
        public static void getLauncherLocalMainTab(string key, int sourceType) { Device.Answer(Callback, "localLauncherMainTabLoadedCompleted", key, sourceType, Data.Bean("launcherTab")); }
        // The recommendation list for the TV comes along with the remote launcher tab.
        public static void getLauncherRemoteMainTab(string key, int sourceType)
        {
            Device.Answer(Callback, "remoteLauncherMainTabLoadedCompleted", key, sourceType, Data.Bean("launcherTab"));
            if (Data.Of("recommend") != null) Device.Answer(Callback, "recommendDataLoadedCompleted", key, Data.Bean("recommend"));
        }
        public static void getLocalInstalledAppInfo(string key) { Device.Answer(Callback, "localInstalledAppInfoLoadedCompleted", key, Data.Bean("apps")); }

        public static void getLocalAppSummaryInfoList(string key)
        {
            var list = new JArray(Data.Of("apps").Select(a => new JObject { ["appPackageName"] = a["appPackageName"], ["icon"] = Device.FullPath((string)a["icon"]) }));
            Device.Answer(Callback, "localAppSummaryInfoListLoadedCompleted", key, list.ToString());
        }

        public static string getSummryInfoByPackageName(string packageName)
        {
            JToken app = Data.Of("apps").FirstOrDefault(a => (string)a["appPackageName"] == packageName);
            return app == null ? string.Empty : Device.FullPath((string)app["icon"]);
        }

        public static void getAppDetailInfo(string key, long appId)
        {
            if (Data.Of("appDetails", appId) != null) Device.Answer(Callback, "appDetailInfoLoadedCompleted", key, Data.Bean("appDetails", appId));
        }
    }

    public class DownloadListBridge
    {
        const string Callback = "setDownloadListCallback";
        const int Running = 1, Paused = 4, Done = 8;

        static IEnumerable<JObject> Requests { get { return Data.Of("downloads").Cast<JObject>(); } }
        static string Json(IEnumerable<JObject> list) { return new JArray(list).ToString(); }

        public static void getVideoDownloadList(string key) { Device.Answer(Callback, "videoDownloadListLoadedCompleted", key, Json(Requests.Where(r => (int)r["downloadType"] == 1))); }
        public static void getAppDownloadList(string key) { Device.Answer(Callback, "appDownloadListLoadedCompleted", key, Json(Requests.Where(r => (int)r["downloadType"] != 1))); }

        // Answers the whole download table: the launcher rebuilds both of its lists from it.
        public static void queryDownloadDetailInfo(string key, string json) { Device.Answer(Callback, "queryDownloadDetailInfoCompleted", key, Json(Requests)); }

        static void Add(string answer, string key, JObject request)
        {
            if (!(bool)Device.System("network"))
            {
                Device.Answer(Callback, answer, key, string.Empty, "网络不可用");
                return;
            }
            // A running or paused request for the same item answers again; a finished one is replaced.
            var sameItem = Requests.Where(r => (long)r["remoteId"] == (long)request["remoteId"] && (int)r["downloadType"] == (int)request["downloadType"]).ToList();
            JObject same = sameItem.FirstOrDefault(r => (int)r["downloadStatus"] != Done);
            if (same == null)
            {
                foreach (JObject done in sameItem) done.Remove();
                request["downloadId"] = Requests.Select(r => (long)r["downloadId"]).DefaultIfEmpty(0).Max() + 1;
                request["downloadedSize"] = 0;
                request["downloadStatus"] = Running;
                ((JArray)Device.Data["downloads"]).Add(request);
                same = request;
            }
            Device.Answer(Callback, answer, key, same.ToString(), string.Empty);
        }

        public static void downloadVideo(string key, long id, string name, long fileSize, string extension, string thumbnailUrl, long duration, int threeDType, int viewType)
        {
            Add("downloadVideoResult", key, new JObject
            {
                ["remoteId"] = id, ["title"] = name, ["totalSize"] = fileSize, ["fileExtension"] = extension, ["thumbnailUrl"] = thumbnailUrl,
                ["downloadType"] = 1, ["extraData"] = new JObject { ["duration"] = duration, ["threeDType"] = threeDType, ["viewType"] = viewType, ["packageName"] = string.Empty }
            });
        }

        public static void downloadAppForThor(string key, long id, string packageName, string name, int versionCode, string iconUrl, string thumbnailUrl, long fileSize, bool commented, long lastUpdateTime)
        {
            Add("downloadAppResult", key, new JObject
            {
                ["remoteId"] = id, ["title"] = name, ["totalSize"] = fileSize, ["fileExtension"] = "apk", ["thumbnailUrl"] = thumbnailUrl, ["packageName"] = packageName,
                ["versionCode"] = versionCode, ["downloadType"] = 2,
                ["extraData"] = new JObject { ["duration"] = 0, ["threeDType"] = -1, ["viewType"] = -1, ["packageName"] = packageName }
            });
        }

        public static void pause(java.util.ArrayList ids) { SetStatus(ids, Paused); }
        public static void resume(java.util.ArrayList ids) { SetStatus(ids, Running); }

        static void SetStatus(java.util.ArrayList ids, int status)
        {
            var wanted = ids.Items.Select(i => ((java.lang.Long)i).longValue()).ToList();
            var changed = Requests.Where(r => wanted.Contains((long)r["downloadId"]) && (int)r["downloadStatus"] != Done).ToList();
            foreach (JObject r in changed) r["downloadStatus"] = status;
            Device.Answer(Callback, "downloadStatusChanged", new JArray(wanted).ToString(), status);
            // An app's package status follows its download (paused or downloading).
            foreach (JObject r in changed.Where(r => (int)r["downloadType"] != 1)) AppBridge.getAppPackageStatus((string)r["packageName"], 0, false);
        }

        // A running download gains its share each frame; a finished app download is installed.
        internal static void Advance(float seconds)
        {
            if (Device.Data["downloads"] == null) return;
            float total = (float?)Device.System("downloadSeconds") ?? 3f;
            foreach (JObject r in Requests.Where(r => (int)r["downloadStatus"] == Running).ToList())
            {
                long size = (long)r["totalSize"];
                long done = System.Math.Min(size, (long)r["downloadedSize"] + (long)System.Math.Ceiling(size * seconds / total));
                r["downloadedSize"] = done;
                if (done < size) continue;
                r["downloadStatus"] = Done;
                Device.Answer(Callback, "downloadStatusChanged", new JArray((long)r["downloadId"]).ToString(), Done);
                if ((int)r["downloadType"] != 1) AppBridge.Install(r);
            }
        }
    }

    public class AppBridge
    {
        const int NotInstalled = 0, Installed_ = 3, NeedUpgrade = 4, Downloading = 5, DownloadPaused = 6, NeedPay = 10;

        internal static bool Installed(string packageName) { return Data.Of("apps").Any(a => (string)a["appPackageName"] == packageName); }

        internal static void Install(JObject request)
        {
            string pkg = (string)request["packageName"];
            var apps = (JArray)Device.Data["apps"];
            // Replacing an installed package (an upgrade) removes the old one first.
            foreach (JToken old in apps.Where(a => (string)a["appPackageName"] == pkg).ToList())
            {
                old.Remove();
                Device.Answer("setThorLauncherContentLoadCallback", "localInstalledAppInfoRemoved", pkg);
            }
            var app = new JObject { ["appName"] = request["title"], ["appVersionCode"] = request["versionCode"] ?? 1, ["appPackageName"] = pkg, ["icon"] = Data.Of("defaultIcon") };
            apps.Add(app);
            Device.Answer("setThorLauncherContentLoadCallback", "localInstalledAppInfoAdded", JavaBean.Of(app));
            Device.Answer("setAppPackageStatusChangeCallback", "appPackageStatusChange", pkg, Installed_);
        }

        // Installed (or older, to upgrade), downloading or paused, to be paid, or not installed.
        public static void getAppPackageStatus(string packageName, int versionCode, bool needPay)
        {
            JToken app = Data.Of("apps").FirstOrDefault(a => (string)a["appPackageName"] == packageName);
            JToken request = Data.Of("downloads").FirstOrDefault(r => (string)r["packageName"] == packageName && (int)r["downloadStatus"] != 8);
            int status = request != null ? ((int)request["downloadStatus"] == 4 ? DownloadPaused : Downloading)
                : app != null ? ((int)app["appVersionCode"] < versionCode ? NeedUpgrade : Installed_)
                : needPay ? NeedPay : NotInstalled;
            Device.Answer("setAppPackageStatusChangeCallback", "appPackageStatusChange", packageName, status);
        }
    }

    public class VideoBridge
    {
        static JToken Local(long id) { return Data.Of("localVideos").FirstOrDefault(v => (long?)v["id"] == id); }

        public static bool checkVideoIsExisted(long id, string extension)
        {
            return Local(id) != null || Data.Of("downloads").Any(r => (int)r["downloadType"] == 1 && (long)r["remoteId"] == id && (int)r["downloadStatus"] == 8);
        }

        public static string getVideoLocalPath(long id, string extension)
        {
            JToken local = Local(id);
            return local != null ? (string)local["localPath"] : Data.Of("system")["videoFolder"] + "/" + id + "." + extension;
        }

        public static void getVideoStreamUrl(string key, long id)
        {
            if (Data.Of("streams", id) != null) Device.Answer("setStreamUrlLoadCallback", "streamUrlLoadedCompleted", key, Data.Bean("streams", id));
        }

        public static void startLoadLocalVideo() { Device.Answer("setLocaVideolLoadCallback", "localVideoLoadCompleted", Data.Bean("localVideos")); }
        public static void startScanLocalVideo() { Device.Answer("setLocaVideolScanCallback", "localVideoScanCompleted"); }
    }

    public class ImageBridge
    {
        // The url's image is a local file named in the data; an unknown url answers an empty path.
        public static void loadScaledImageByUrl(string url, int reqWidth, int reqHeight) { Image(url, Data.Of("images", url)); }
        public static void loadVideoThumbnail(string path) { Image(path, Data.Of("thumbnails", path)); }

        static void Image(string key, JToken file)
        {
            Device.Answer("setImageLoadCallback", "imageLoadedCompleted", key, new JavaBean(new JObject { ["imageLocalPath"] = Device.FullPath((string)file) }));
        }
    }

    public class UtilsBridge
    {
        public static bool isLogin() { return (bool)Data.Of("user")["login"]; }
        public static string getUserId() { return (string)Data.Of("user")["userId"]; }
        public static int getOTAStatus() { return (int)Device.System("otaStatus"); }
        public static bool isAppInstalled(string packageName) { return AppBridge.Installed(packageName); }
        public static bool isSilentInstallServiceAlived() { return (bool)Device.System("silentInstallService"); }
        public static void startApp(string packageName) { }
        public static void start2DLauncher(long delayMiliSeconds) { }
    }

    public class SystemEnvBridge
    {
        static int Int(string key) { return (int)Device.System(key); }
        static void Set(string key, JToken value) { Device.Data["system"][key] = value; }

        public static int getCurrentBrightness() { return Int("brightness"); }
        public static void setScreenBrightness(object activity, float brightness, string key)
        {
            Set("brightness", (int)brightness);
            Device.Answer("setSetBrightnessCallback", "setBrightnessCallback", key, brightness);
        }
        public static void adjustIncreaseMusicVolume() { Set("volume", System.Math.Min(Int("volume") + 1, Int("maxVolume"))); }
        public static void adjustIncreaseMusicVolumeWithPlaySound() { adjustIncreaseMusicVolume(); }
        public static void adjustDecreaseMusicVolume() { Set("volume", System.Math.Max(Int("volume") - 1, 0)); }
        public static void adjustDecreaseMusicVolumeWithPlaySound() { adjustDecreaseMusicVolume(); }
        public static int getCurrentMusicVolume() { return Int("volume"); }
        public static int getMaxMusicVolume() { return Int("maxVolume"); }
        public static bool isWifiNetwork() { return (bool)Device.System("network") && (bool)Device.System("wifi"); }
        public static bool hasNetwork() { return (bool)Device.System("network"); }
        public static int getCurrentAvaliableBattery() { return Int("battery"); }
        public static int getWIFIRssiGrade() { return Int("wifiGrade"); }
        public static int getControllerState() { return Int("controllerState"); }
        public static int getControllerBatteryLevel() { return Int("controllerBattery"); }
        public static string getControllerSoftwareVersion() { return (string)Device.System("controllerSoftwareVersion"); }
        public static string getControllerHardwareVersion() { return (string)Device.System("controllerHardwareVersion"); }
    }

    public class PreferenceBridge
    {
        static T Read<T>(string key, T defaultValue)
        {
            object v;
            return key != null && Device.Preferences.TryGetValue(key, out v) ? (T)System.Convert.ChangeType(v, typeof(T)) : defaultValue;
        }

        public static void savePlayMode(object activity, int mode) { Device.Preferences["playMode"] = mode; }
        public static int getSavedPlayMode(object activity) { return Read("playMode", 0); }
        public static int getInt(object activity, string key, int defaultValue) { return Read(key, defaultValue); }
        public static void putInt(object activity, string key, int value) { Device.Preferences[key] = value; }
        public static bool getBoolean(object activity, string key, bool defaultValue) { return Read(key, defaultValue); }
        public static void putBoolean(object activity, string key, bool value) { Device.Preferences[key] = value; }
        public static bool isRemindNotWifiNetwork(object activity) { return Read("remindNotWifiNetwork", true); }
        public static bool isShowVideoRateDialog(object activity) { return Read("showVideoRateDialog", true); }
        public static bool getShowLauncherFps() { return Read("showLauncherFps", false); }
        public static void setControllerSoftwareVersion(string version) { Device.Preferences["controllerSoftwareVersion"] = version; }
        public static void setControllerHardwareVersion(string version) { Device.Preferences["controllerHardwareVersion"] = version; }
    }

    public class StatisticBridge
    {
        static void Add(string key, long value)
        {
            long n;
            Device.Statistics.TryGetValue(key, out n);
            Device.Statistics[key] = n + value;
        }
        public static void recordCount(string category, string key) { Add(category + "/" + key, 1); }
        public static void recordCalculate(string category, string key, long value) { Add(category + "/" + key, value); }
    }

    // Sign-in answers with the account in the data; billing answers unpaid.
    public class PaymentBridge
    {
        static int _orders;
        public static void doSdkLoginIfNotLogined()
        {
            string openId = (string)Data.Of("user")["openId"];
            Device.Answer("setAppSdkLoginCallback", "appSdkLoginFinished", !string.IsNullOrEmpty(openId), openId);
        }
        public static void createAppPurchaseOrder(string openId, long appId, string appPackageName, int feeValue)
        {
            bool ok = !string.IsNullOrEmpty(openId) && openId == (string)Data.Of("user")["openId"];
            Device.Answer("setAppPurchaseOrderCallback", "appPurchaseOrderCreated", ok, ok ? "order-" + (++_orders) : null, feeValue);
        }
        public static void queryAppPurchaseResult(string orderId, string openId) { Device.Answer("setAppPurchaseQueryCallback", "appPurchaseQueried", false); }
    }
}

namespace com.mi.lanvarel.vr.commonbiz.release
{
    public class BuildSettings
    {
        public static bool isEnableStaging() { return (bool)Device.System("staging"); }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// currentActivity is a plain Activity made when this class is first used, unlike Unity's
        /// player, where it holds the Android activity that is running the app.
        /// </summary>
        public static Activity currentActivity = new Activity();
    }

    public class Activity
    {
        /// <summary>
        /// Each call makes a new Intent that reads the shared device data, unlike Android, where
        /// getIntent returns the intent object that started the activity.
        /// </summary>
        public Intent getIntent() { return new Intent(); }
    }

    // The intent that started the launcher, from the data's "intent" extras.
    public class Intent
    {
        public bool getBooleanExtra(string name, bool defaultValue) { return (bool?)Device.Data["intent"][name] ?? defaultValue; }
        /// <summary>
        /// This returns what JavaBean.Of builds from the data's "intent" entry: a bean for an
        /// object, a java.util.ArrayList for an array, or the raw value. Android instead returns
        /// the Serializable object that was put into the intent.
        /// </summary>
        public object getSerializableExtra(string name) { return JavaBean.Of(Device.Data["intent"][name]); }
    }
}

namespace com.bratelix.videotexture
{
    public class VideoTexture
    {
        static JToken Local(string path) { return Device.Data["localVideos"].FirstOrDefault(v => (string)v["localPath"] == path); }
        public static int getVideoPattern(string path) { JToken v = Local(path); return v == null ? 0 : (int?)v["pattern"] ?? 0; }
        public static byte[] getThumbnailAtTime(long atTime, string path)
        {
            JToken file = Device.Data["thumbnails"][path];
            return file == null ? null : System.IO.File.ReadAllBytes(Device.FullPath((string)file));
        }
    }
}
