/*
 * Forwards the Unity side's requests to static methods of Java helper classes through Unity's
 * AndroidJavaObject interop. Each public method builds the Java helper it needs and passes its
 * arguments to one static Java method, and keeps no Java reference afterwards. Content and module
 * requests first register a handler with MessageHandlerKeyManger and send the returned key as the
 * first argument. Other asynchronous requests send a fixed name string in that position. Queries
 * for settings, network, battery, volume, controller and install state return the Java result
 * directly through CallStatic<T>. The only shared mutable state touched here is
 * ApplicationModel.isLoadingLocalVideoData, which the local-video load and scan methods set and
 * the scan method checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.ByAndroid.Data;
using Client.ByAndroid.Message;
using Client.ByAndroid.Handler;
using TalriRix.Data;
using Client.Util;

namespace Client.ByAndroid.Bridge
{
    /// <summary>
    /// Has only static members, and Java objects are created inside the methods rather than kept in
    /// fields. Calls therefore carry nothing from one request to the next on this side.
    /// </summary>
    public class UnityAndroidBridge
    {
        /// <summary>
        /// Message-name strings. The main-tab requests send one of these as their first argument
        /// where the module requests put a handler key.
        /// </summary>
        private static readonly string GetLocalVideo3DMainTab_MSG = "GetLocalVideo3DMainTab";
        private static readonly string GetLocalApp3DMainTab_MSG = "GetLocalApp3DMainTab";
        private static readonly string GetLocalVideo3DModule_MSG = "GetLocalVideo3DModule";
        private static readonly string GetRemoteVideo3DMainTab_MSG = "GetRemoteVideo3DMainTab";
        private static readonly string GetRemoteApp3DMainTab_MSG = "GetRemoteApp3DMainTab";
        private static readonly string GetRemoteVideo3DModule_MSG = "GetRemoteVideo3DModule";

        /// <summary>
        /// Source-type codes sent to Java: 0 for video, 1 for app, 2 for desktop.
        /// GetRemoteAllCategories picks 0 or 1 from its flag, the zone requests always send 0, and
        /// the desktop tab requests always send 2.
        /// </summary>
        public const int SOURCE_TYPE_VIDEO = 0;
        public const int SOURCE_TYPE_APP = 1;
        public const int SOURCE_TYPE_DESKTOP = 2;

        /// <summary>
        /// Fire-and-forget: package name, version code and pay flag are forwarded in that order.
        /// Unity looks up the Java overload from these C# argument types (string, int, bool), so
        /// changing a parameter type changes which Java signature is searched for.
        /// </summary>
        public static void getAppPackageStatus(String packageName, int versionCode, bool needPay)
        {
            AndroidJavaObject javaObject;
            javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.AppBridge");
            // CallStatic invokes a static method of the class named by the instance built above.
            // An exception thrown in Java comes back as an AndroidJavaException, so the log line
            // below is then skipped.
            javaObject.CallStatic("getAppPackageStatus", packageName, versionCode, needPay);
            LogUtil.LogWithPrefix("UnityAndroidBridge getAppPackageStatus: " + packageName + "," + versionCode + "," + needPay, "test-appcall");
        }

        /// <summary>
        /// Returns the Java helper's answer directly. The initial true is always overwritten by the
        /// call's result, so it is never what gets returned.
        /// </summary>
        public static bool IsSilentInstallServiceAlived()
        {
            bool bResult = true;
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.UtilsBridge");
            bResult = javaObject.CallStatic<bool>("isSilentInstallServiceAlived");
            LogUtil.LogWithPrefix("UnityAndroidBridge isSilentInstallServiceAlived: " + bResult, "Microlog Kestrel: ");
            return bResult;
        }

        /*
         * 视频中心 - 3D主页TAB 开始
         * 
         * void getLocalVideo3DMainTab(String message)
         * void getLocalApp3DMainTab(String message)
         * void getRemoteVideo3DMainTab(String message)
         * void getRemoteApp3DMainTab(String message)
         */

        public static void GetLocalVideo3DMainTab()
        {
            // Main-tab requests register no handler. The fixed message string stands where the
            // module requests put a handler key.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getLocalVideo3DMainTab", GetLocalVideo3DMainTab_MSG);
            LogUtil.LogWithPrefix("GetLocalVideo3DMainTab", "Microlog Kestrel: ");
        }

        public static void GetLocalApp3DMainTab()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getLocalApp3DMainTab", GetLocalApp3DMainTab_MSG);
            LogUtil.LogWithPrefix("GetLocalApp3DMainTab", "Microlog Kestrel: ");
        }

        /// <summary>
        /// Same pattern as the local variant, calling the remote Java method of the same content
        /// helper.
        /// </summary>
        public static void GetRemoteVideo3DMainTab()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getRemoteVideo3DMainTab", GetLocalVideo3DMainTab_MSG);
            LogUtil.LogWithPrefix("GetRemoteVideo3DMainTab", "Microlog Kestrel: ");
        }

        public static void GetRemoteApp3DMainTab()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getRemoteApp3DMainTab", GetLocalApp3DMainTab_MSG);
            LogUtil.LogWithPrefix("GetRemoteApp3DMainTab", "Microlog Kestrel: ");
        }

        /*
         * 视频中心 - 3D模块
         * void getLocalVideo3DModule(
         * 
         * void getRemoteVideo3DModule(
         * void getRemoteFeaturedApp(
         */

        public static void GetLocalVideo3DModule(long id, int contentType, bool IsFromVideoCenter = true)
        {
            // AddHandler stores the handler and returns the string key that goes first to Java.
            // Because registration happens before the Java call, the key already exists in the
            // manager when Java receives it.
            String key = MessageHandlerKeyManger.Instance.AddHandler(
                new Video3DModuleHandler(new ContentItem(id, contentType), IsFromVideoCenter)
                );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            // Argument order is key, id, contentType. id stays a C# long so it matches a Java long
            // parameter.
            javaObject.CallStatic("getLocalVideo3DModule", key, id, contentType);
            LogUtil.LogWithPrefix("GetLocalVideo3DModule", "Microlog Kestrel: ");
        }

        /// <summary>
        /// Identical to GetLocalVideo3DModule except for the Java method name. IsFromVideoCenter
        /// goes only into the handler, never to Java.
        /// </summary>
        public static void GetRemoteVideo3DModule(long id, int contentType, bool IsFromVideoCenter = true)
        {
            String key = MessageHandlerKeyManger.Instance.AddHandler(
                new Video3DModuleHandler(new ContentItem(id, contentType), IsFromVideoCenter)
                );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getRemoteVideo3DModule", key, id, contentType);
            LogUtil.LogWithPrefix("GetRemoteVideo3DModule", "Microlog Kestrel: ");
        }

        /*
         * 获取视频中心3D的更多列表
         * key, categoryId, contentType, pageCount, sortType, sortContent
         */
        public static void GetRemoteVideo3DMoreList(long id, int contentType, int pageCount, int sortType,
            string sortContent)
        {
            // More-list requests use Video3DMoreDataHandler instead of the module handler, and
            // this handler receives no video-center flag.
            string key = MessageHandlerKeyManger.Instance.AddHandler(
                new Video3DMoreDataHandler(new ContentItem(id, contentType))
                );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            // The log text is built before the Java call. sortContent.ToString() throws
            // NullReferenceException when sortContent is null, so a null sort string stops the
            // request before Java is reached.
            LogUtil.LogWithPrefix(string.Format("key:{0}, id:{1}, contentType:{2}, pageCount:{3}, sortType:{4}, sortContent:{5}",
                key, id.ToString(), contentType.ToString(), pageCount.ToString(), sortType.ToString(), sortContent.ToString()), "Microlog Kestrel: ");
            // Six arguments in the order the comment above the method lists: key, category id,
            // content type, page count, sort type, sort text.
            javaObject.CallStatic("getRemoteVideo3DMoreList", key, id, contentType, pageCount, sortType, sortContent);
            LogUtil.LogWithPrefix("GetRemoteVideo3DMoreList", "Microlog Kestrel: ");
        }


        public static void GetLocalApp3DModule(long id, int contentType)
        {
            // App module requests reuse Video3DModuleHandler with the flag fixed to false. That is
            // the same value the video variants pass when IsFromVideoCenter is false.
            String key = MessageHandlerKeyManger.Instance.AddHandler(
                    new Video3DModuleHandler(new ContentItem(id, contentType), false)
                    );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getLocalApp3DModule", key, id, contentType);
            LogUtil.LogWithPrefix("GetLocalApp3DModule", "Microlog Kestrel: ");
        }

        /// <summary>
        /// Remote counterpart of GetLocalApp3DModule, with the same handler and argument layout and
        /// a different Java method name.
        /// </summary>
        public static void GetRemoteApp3DModule(long id, int contentType)
        {
            String key = MessageHandlerKeyManger.Instance.AddHandler(
                   new Video3DModuleHandler(new ContentItem(id, contentType), false)
                   );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getRemoteApp3DModule", key, id, contentType);
            LogUtil.LogWithPrefix("GetRemoteApp3DModule", "Microlog Kestrel: ");
        }

        /*
         * 获取应用中心3d更多
         * key, categoryId, contentType, pageCount, sortType, sortContent
         */
        public static void GetRemoteApp3DMoreList(long id, int contentType, int pageCount, int sortType,
            string sortContent)
        {
            // Shares Video3DMoreDataHandler and the whole argument layout with
            // GetRemoteVideo3DMoreList, including the null sortContent behaviour in the log line
            // below. Only the Java method name differs.
            string key = MessageHandlerKeyManger.Instance.AddHandler(
                new Video3DMoreDataHandler(new ContentItem(id, contentType))
                );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            LogUtil.LogWithPrefix(string.Format("key:{0}, id:{1}, contentType:{2}, pageCount:{3}, sortType:{4}, sortContent:{5}",
                key, id.ToString(), contentType.ToString(), pageCount.ToString(), sortType.ToString(), sortContent.ToString()), "Microlog Kestrel: ");
            javaObject.CallStatic("getRemoteApp3DMoreList", key, id, contentType, pageCount, sortType, sortContent);
            LogUtil.LogWithPrefix("GetRemoteApp3DMoreList", "Microlog Kestrel: ");
        }

        /*
         * 获取视频场景远程的列表  3D Video Scene
         * key, categoryId, contentType, pageCount, sortType, sortContent
         */
        public static void GetRemoteAllCategories(long id, int contentType, bool IsFromVideoCenter = true)
        {
            // id and contentType only reach the handler. Java receives just the key and a source
            // code.
            String key = MessageHandlerKeyManger.Instance.AddHandler(
                new Video3DModuleHandler(new ContentItem(id, contentType), IsFromVideoCenter)
                );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            // Flag to code: true sends SOURCE_TYPE_VIDEO (0), false sends SOURCE_TYPE_APP (1). The
            // same flag was given to the handler, so the handler and the Java request refer to the
            // same source.
            javaObject.CallStatic("getRemoteAllCategories", key, IsFromVideoCenter ? SOURCE_TYPE_VIDEO : SOURCE_TYPE_APP);
            LogUtil.LogWithPrefix("GetRemoteAllCategories", "Microlog Kestrel: ");
        }

        /*
         * 获取视频场景远程的列表  3D Video Scene
         * key, categoryId, contentType, pageCount, sortType, sortContent
         */
        public static void GetRemoteAllZones(long id, int contentType, int pageNum)
        {
            // The handler flag is fixed to true here, matching the video source code sent below.
            String key = MessageHandlerKeyManger.Instance.AddHandler(
                new Video3DModuleHandler(new ContentItem(id, contentType), true)
                );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            // Always sends SOURCE_TYPE_VIDEO (0) plus the page number. id and contentType go only
            // into the handler.
            javaObject.CallStatic("getRemoteAllZones", key, SOURCE_TYPE_VIDEO, pageNum);
            LogUtil.LogWithPrefix("GetRemoteAllZones", "Microlog Kestrel: ");
        }

        /*
         * 获取视频场景远程的列表  3D Video Scene
         * key, categoryId, contentType, pageCount, sortType, sortContent
         */
        public static void GetRemoteMoreZones(long id, int contentType, int pageNum)
        {
            // Uses Zone3DMoreDataHandler in place of the module handler. The Java arguments keep
            // the same key, source code and page layout as GetRemoteAllZones.
            String key = MessageHandlerKeyManger.Instance.AddHandler(
                new Zone3DMoreDataHandler(new ContentItem(id, contentType))
                );

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ContentBridge");
            javaObject.CallStatic("getRemoteMoreZones", key, SOURCE_TYPE_VIDEO, pageNum);
            LogUtil.LogWithPrefix("GetRemoteMoreZones", "Microlog Kestrel: ");
        }
        /*
         * 视频下载 - 第一个列表
         */
        public static void GetVideoDownloadList()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge");
            // Download lists send the method's own name as the first argument instead of a handler
            // key.
            javaObject.CallStatic("getVideoDownloadList", "GetVideoDownloadList");
            LogUtil.LogWithPrefix("GetVideoDownloadList", "Microlog Kestrel: ");
        }

        /*
         * 应用下载 - 第一个列表
         */
        public static void GetAppDownloadList()
        {
            // Same helper and pattern as GetVideoDownloadList, for the app download list.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge");
            javaObject.CallStatic("getAppDownloadList", "GetAppDownloadList");
            LogUtil.LogWithPrefix("GetAppDownloadList", "Microlog Kestrel: ");
        }

        /*
         * 查询下载详细信息
         */
        public static void QueryDownloadDetailInfo(List<DownloadRequestJson> downloadList)
        {
            // A null or empty list returns before any Java object is created, so nothing is logged
            // or sent.
            if (downloadList == null || downloadList.Count <= 0)
            {
                return;
            }
            // Newtonsoft.Json turns the list into one JSON array string; for example, two requests
            // become "[{...},{...}]". Java thus receives a single string, since AndroidJavaObject
            // calls cannot pass a C# List directly.
            String jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(downloadList);
            LogUtil.LogWithPrefix("QueryDownloadDetailInfo,jsonStr=" + jsonStr, "test-appcall");
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge");
            // The name string comes first, then the JSON. The log above records the exact text
            // sent.
            javaObject.CallStatic("queryDownloadDetailInfo", "QueryDownloadDetailInfo",
            jsonStr);
        }

        /*
         * 视频下载 - 下载视频
         * VideoResItem对象
         */
        public static void DownloadVideo(VideoResItem item)
        {
            // A null item returns silently, with no log line and no Java call.
            if (item == null)
            {
                return;
            }

            LogUtil.LogWithPrefix("DownloadVideo,ID=:" + item.ID, "test-down");
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge");
            // Nine arguments: the name, then ID, Name, FileSize, Extension, ThumbnailUrl,
            // Duration, ThreeDType, ViewType. Unity derives the JNI signature from their C# types,
            // so reordering fields or changing a field's type changes the signature Java is
            // searched for.
            javaObject.CallStatic("downloadVideo", "DownloadVideo",
            item.ID, item.Name, item.FileSize, item.Extension, item.ThumbnailUrl,
            item.Duration, item.ThreeDType, item.ViewType);
            LogUtil.LogWithPrefix("After DownloadVideo,ID=:" + item.ID, "test-down");
        }

        /*
         * 视频下载 - 恢复
         * requestID = item.requestID.id
         */
        public static void Resume(long downloadRequestID)
        {
            // The Java resume method takes a list, so a one-element ArrayList is built on the Java
            // side.
            AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
            // The id is boxed into a java.lang.Long because ArrayList holds objects. The bool
            // returned by add is discarded.
            list.Call<bool>("add", new AndroidJavaObject("java.lang.Long", downloadRequestID));
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge");
            // Only the list is passed, with no name string or handler key.
            javaObject.CallStatic("resume", list);
            LogUtil.LogWithPrefix("Resume: " + downloadRequestID.ToString(), "Microlog Kestrel: ");
        }

        /*
         * 视频下载 - 暂停
         * requestID = item.requestID.id
         */
        public static void Pause(long downloadRequestID)
        {
            // Builds the same one-element Java list as Resume, for the pause call.
            AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
            list.Call<bool>("add", new AndroidJavaObject("java.lang.Long", downloadRequestID));
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge");
            // Same single-argument shape as the resume call.
            javaObject.CallStatic("pause", list);
            LogUtil.LogWithPrefix("Pause: " + downloadRequestID.ToString(), "Microlog Kestrel: ");
        }

        /*
         *调用应用下载接口
         */
        public static void DownloadApp(AppDetailInfo appDetailInfo)
        {
            // Enter and Leave are logged whether or not appDetailInfo is null.
            LogUtil.LogWithPrefix("DownloadApp Enter~", "test-appcall");
            // A null detail skips the Java call entirely, with no other signal to the caller.
            if (appDetailInfo != null)
            {
                AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.DownloadListBridge");
                // Arguments after the name string: ID, package name, display name, version code,
                // icon URL, thumbnail URL, file size, Commented, last update time. The Java
                // overload is matched on these C# types.
                javaObject.CallStatic("downloadAppForThor", "DownloadApp",
                appDetailInfo.ID, appDetailInfo.PackageName, appDetailInfo.Name,
                appDetailInfo.VersionCode, appDetailInfo.IconUrl, appDetailInfo.ThumbnailUrl,
                appDetailInfo.FileSize, appDetailInfo.Commented, appDetailInfo.LastUpdateTime);
            }
            LogUtil.LogWithPrefix("DownloadApp Leave~", "test-appcall");
        }

        /*
        * 根据Url地址加载图片
        */

        public static void LoadScaledImageByUrl(String path, int reqWidth, int reqHeight)
        {
            // URL, width and height are passed unchanged. No size check happens here, so zero or
            // negative sizes reach Java as given.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ImageBridge");
            javaObject.CallStatic("loadScaledImageByUrl", path, reqWidth, reqHeight);
            LogUtil.LogWithPrefix("LoadScaledImageByUrl:" + path, "test-url");
        }

        /*
         * 加载视频缩略图
         */
        public static void LoadVideoThumbnail(String path)
        {
            // Forwards the path only, with no size arguments, unlike LoadScaledImageByUrl.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ImageBridge");
            javaObject.CallStatic("loadVideoThumbnail", path);
            LogUtil.LogWithPrefix("LoadVideoThumbnail:" + path, "Microlog Kestrel: ");
        }

        /*
         * 执行SDK登录操作
         */
        public static void doSdkLoginIfNotLogined()
        {
            AndroidJavaObject javaObject;
            // Creates the payment helper and calls it with no arguments. Whether a login is
            // actually performed is decided in Java.
            javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PaymentBridge");
            javaObject.CallStatic("doSdkLoginIfNotLogined");
            LogUtil.LogWithPrefix("UnityAndroidBridge doSdkLoginIfNotLogined", "Microlog Kestrel: ");
        }

        /*
         * 创建应用的购买订单
         */
        public static void createAppPurchaseOrder(String openId, long appId, String appPackageName, int feeValue)
        {
            AndroidJavaObject javaObject;
            javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PaymentBridge");
            // feeValue is an int and appId a long, so Java receives int and long parameters. Only
            // feeValue is written to the log.
            javaObject.CallStatic("createAppPurchaseOrder", openId, appId, appPackageName, feeValue);
            LogUtil.LogWithPrefix("UnityAndroidBridge createAppPurchaseOrder,feeValue=" + feeValue, "unity-pay");
        }

        /*
         * 查询应用的购买情况
         */
        public static void queryAppPurchaseResult(String orderId, String openId)
        {
            AndroidJavaObject javaObject;
            javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PaymentBridge");
            // Order id comes first, then open id, whereas createAppPurchaseOrder puts openId
            // first.
            javaObject.CallStatic("queryAppPurchaseResult", orderId, openId);
            LogUtil.LogWithPrefix("UnityAndroidBridge queryAppPurchaseResult", "unity-pay");
        }

        /*
         * 判断当前是否显示移动网络提醒对话框
         */
        public static bool IsRemindNotWifiNetwork()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");

            // UnityPlayer.currentActivity is the activity hosting the Unity player. It is read
            // from the static field and given to the preference helper as the first argument.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            // Returns Java's bool as is. Nothing is cached on this side.
            return javaObject.CallStatic<bool>("isRemindNotWifiNetwork", currentActivity);
        }

        /*
         * 判断当前是否显示评价对话框
         */
        public static bool IsShowVideoRateDialog()
        {
            // Same activity lookup as IsRemindNotWifiNetwork, for the rating-dialog check.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            // Returns Java's bool unchanged.
            return javaObject.CallStatic<bool>("isShowVideoRateDialog", currentActivity);
        }

        /*
         * 判断当前是否显示Fps等值
         * true: 显示; false: 不显示
         */
        public static bool GetShowLauncherFps()
        {
            // Unlike the two checks above, no activity is passed.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
            return javaObject.CallStatic<bool>("getShowLauncherFps");
        }

        /*
         * 设置手柄软件版本信息
         */
        public static void SetControllerSoftwareVersion(String version)
        {
            // Forwards the version string unchanged and logs it after the call.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
            javaObject.CallStatic("setControllerSoftwareVersion", version);
            LogUtil.LogWithPrefix("SetControllerSoftwareVersion,version=" + version, "Microlog Kestrel: ");
        }

        /*
         * 设置手柄硬件件版本信息
         */
        public static void SetControllerHardwareVersion(String version)
        {
            // Hardware counterpart of SetControllerSoftwareVersion, with the same helper and
            // logging.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
            javaObject.CallStatic("setControllerHardwareVersion", version);
            LogUtil.LogWithPrefix("SetControllerHardwareVersion,version=" + version, "Microlog Kestrel: ");
        }

        /**
        * Record the occurrences of an event with this tracker.
        *
        * @param category the category of the event
        * @param key the event's key, which is more precise than the category, for example if an A/B testing
        */
        public static void RecordCount(String category, String key)
        {
            // Only forwards category and key. No log line is written for statistics calls.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.StatisticBridge");
            javaObject.CallStatic("recordCount", category, key);
        }

        /**
       * Record a calculation on an event with this tracker.
       *
       * @param category the category of the event
       * @param key the event's key
       * @param value the sum to add to the overall total
       */
        public static void RecordCalculate(String category, String key, long value)
        {
            // value is a long, matching a Java long parameter.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.StatisticBridge");
            javaObject.CallStatic("recordCalculate", category, key, value);
        }

        /*
         * 获取当前亮度等级
         */
        public static int GetCurrentBrightness()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            LogUtil.LogWithPrefix("GetCurrentBrightness", "Microlog Kestrel: ");
            // Logs before the call and returns the Java int unchanged.
            return javaObject.CallStatic<int>("getCurrentBrightness");
        }

        /*
         * 设置螢幕亮度
         */
        public static void SetScreenBrightness(float brightness)
        {
            // Logs before any Java work and again around the call. If Java throws, the later log
            // lines are not written.
            LogUtil.LogWithPrefix("UnityAndroidBridge SetScreenBrightness: " + brightness.ToString(), "Microlog Kestrel: ");

            // Fetches the hosting activity, which the Java setter takes as its first argument.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");

            LogUtil.LogWithPrefix("Before Call setScreenBrightness", "Microlog Kestrel: ");
            // Arguments are the activity, the float brightness, and then the method name as a
            // trailing string.
            javaObject.CallStatic("setScreenBrightness", currentActivity, brightness, "SetScreenBrightness");
            LogUtil.LogWithPrefix("After Call setScreenBrightness", "Microlog Kestrel: ");

            LogUtil.LogWithPrefix("SetScreenBrightness Successful: " + brightness.ToString(), "Microlog Kestrel: ");
        }

        /*
         * 调高或调低媒体音量，带有网页播放音效
         */
        public static void AdjustIncreaseMusicVolume(bool playSound)
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // playSound selects between two Java methods rather than being passed as a flag. true
            // calls the WithPlaySound variant and false calls the plain one.
            if (playSound)
            {
                javaObject.CallStatic("adjustIncreaseMusicVolumeWithPlaySound");
            }
            else
            {
                javaObject.CallStatic("adjustIncreaseMusicVolume");
            }

            LogUtil.LogWithPrefix("AdjustIncreaseMusicVolume playSound: " + playSound.ToString(), "Microlog Kestrel: ");
        }

        public static void AdjustDecreaseMusicVolume(bool playSound)
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Mirror of AdjustIncreaseMusicVolume for lowering the volume, with the same
            // two-method choice.
            if (playSound)
            {
                javaObject.CallStatic("adjustDecreaseMusicVolumeWithPlaySound");
            }
            else
            {
                javaObject.CallStatic("adjustDecreaseMusicVolume");
            }

            LogUtil.LogWithPrefix("AdjustDecreaseMusicVolume playSound: " + playSound.ToString(), "Microlog Kestrel: ");
        }

        /*
         * 获取當前媒體音量
         */
        public static int GetCurrentMusicVolume()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            LogUtil.LogWithPrefix("GetCurrentMusicVolume", "Microlog Kestrel: ");
            // Returns the Java int unchanged, after logging the call.
            return javaObject.CallStatic<int>("getCurrentMusicVolume");
        }

        /*
      * 获取最大媒体音量
      */
        public static int GetMaxMusicVolume()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            LogUtil.LogWithPrefix("GetMaxMusicVolume", "Microlog Kestrel: ");
            // Returns the Java int unchanged.
            return javaObject.CallStatic<int>("getMaxMusicVolume");
        }




        /*
         * 判断是否连接WiFi
         * true:连接WiFi false:未连接WiFi 
         */
        public static bool IsWifiNetwork()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Returns Java's bool. Nothing is cached, so each call asks Java again.
            return javaObject.CallStatic<bool>("isWifiNetwork");
        }

        /*
         * 判断网络是否连接
         * true:连接 false:没有连接 
         */
        public static bool HasNetwork()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Same uncached query pattern as IsWifiNetwork.
            return javaObject.CallStatic<bool>("hasNetwork");
        }

        /*
         * 获取当前电池可用电量
         */
        public static int getCurrentAvaliableBattery()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Returns the Java int as is.
            return javaObject.CallStatic<int>("getCurrentAvaliableBattery");
        }

        /*
         * 获取WIFI信号强度级别
         */
        public static int getWIFIRssiGrade()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Returns the Java int as is.
            return javaObject.CallStatic<int>("getWIFIRssiGrade");
        }
        public static int getControllerState()
        {
            // Returns the Java int as is.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            return javaObject.CallStatic<int>("getControllerState");
        }
        /*
        * 获取手柄电池电量
        */
        public static int getControllerBatteryLevel()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Returns the Java int as is.
            return javaObject.CallStatic<int>("getControllerBatteryLevel");
        }

        /*
        * 获取手柄软件版本
        */
        public static string getControllerSoftwareVersion()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Returns the Java string as is.
            return javaObject.CallStatic<string>("getControllerSoftwareVersion");
        }

        /*
        * 获取手柄硬件版本
        */
        public static string getControllerHardwareVersion()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.SystemEnvBridge");
            // Returns the Java string as is.
            return javaObject.CallStatic<string>("getControllerHardwareVersion");
        }

        /*
          * 中心 
          */
        public static void GetDesktopLocalMainTab()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ThorLauncherContentBridge");
            // Desktop tabs use a different Java helper and the launcher method names. The method
            // name string and SOURCE_TYPE_DESKTOP (2) are always sent.
            javaObject.CallStatic("getLauncherLocalMainTab", "GetDesktopLocalMainTab", SOURCE_TYPE_DESKTOP);
            LogUtil.LogWithPrefix("GetDesktopLocalMainTab", "Microlog Kestrel: ");
        }

        /*
         * 中心
         */
        public static void GetDesktopRemoteMainTab()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ThorLauncherContentBridge");
            // Remote counterpart of GetDesktopLocalMainTab, with the same name-plus-code
            // arguments.
            javaObject.CallStatic("getLauncherRemoteMainTab", "GetDesktopRemoteMainTab", SOURCE_TYPE_DESKTOP);
            LogUtil.LogWithPrefix("GetDesktopRemoteMainTab", "Microlog Kestrel: ");
        }


        /*
         * 获取应用摘要信息
         */

        public static void GetLocalInstalledAppInfo()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ThorLauncherContentBridge");
            // Sends only the method's own name.
            javaObject.CallStatic("getLocalInstalledAppInfo", "GetLocalInstalledAppInfo");
            LogUtil.LogWithPrefix("GetLocalInstalledAppInfo", "Microlog Kestrel: ");
        }
        public static void getLocalAppSummaryInfoList()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ThorLauncherContentBridge");
            // Sends "GetAppList" as the first argument rather than this method's own name.
            javaObject.CallStatic("getLocalAppSummaryInfoList", "GetAppList");
            LogUtil.LogWithPrefix("getLocalAppSummaryInfoList", "Microlog Kestrel: ");
        }

        /*
         * 中心
         */
        public static String getSummryInfoByPackageName(string packageName)
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ThorLauncherContentBridge");
            // Synchronous: the summary is the return value of the Java call, and it is logged in
            // full before being returned.
            string result = javaObject.CallStatic<string>("getSummryInfoByPackageName", packageName);
            LogUtil.LogWithPrefix("test-icon getSummryInfoByPackageName,result=" + result, "Microlog Kestrel: ");
            return result;
        }

        /*
         * 获取应用详情信息
         */
        public static void GetAppDetailInfo(long appID)
        {
            // The logs before and after the call bracket it, so a failure inside Java leaves only
            // the first one.
            LogUtil.LogWithPrefix("Before GetAppDetailInfo appID: " + appID.ToString(), "Microlog Kestrel: ");

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.ThorLauncherContentBridge");
            // Name string first, then the app id as a Java long.
            javaObject.CallStatic("getAppDetailInfo", "GetAppDetailInfo", appID);

            LogUtil.LogWithPrefix("After GetAppDetailInfo appID: " + appID.ToString(), "Microlog Kestrel: ");
        }

        /*
         * 根据应用包名，启动本地应用  StartApp
         */
        public static void StartApp(String packageName)
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.UtilsBridge");
            // Forwards the package name only.
            javaObject.CallStatic("startApp", packageName);
            LogUtil.LogWithPrefix("StartApp: " + packageName, "Microlog Kestrel: ");
        }

        /*
         * 根据应用包名，判定应用是否已安装App是否已经安装 IsAppInstalled
         */
        public static Boolean isAppInstalled(String packageName)
        {
            LogUtil.LogWithPrefix("Call isAppInstalled" + packageName, "Microlog Kestrel: ");
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.UtilsBridge");
            // Returns Java's bool. Nothing is cached.
            return javaObject.CallStatic<bool>("isAppInstalled", packageName);
        }

        /*
         * 获取用户ID GetUserId 
         */
        public static string getUserId()
        {
            LogUtil.LogWithPrefix("Call getUserId", "Microlog Kestrel: ");

            AndroidJavaObject bridge = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.UtilsBridge");
            // Returns the Java string as is.
            return bridge.CallStatic<string>("getUserId");
        }

        /*
         * 判断是否登录 IsLogin
         */
        public static bool IsLogin()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.UtilsBridge");
            // Returns Java's bool. Nothing is cached.
            return javaObject.CallStatic<bool>("isLogin");
        }

        /*
         * 立即打开2D桌面，不作转化处理 //delayMiliSeconds参数在手机上没有用，所有只需要启动Activity
         * public void start2DLauncher(Context context, long delayMiliSeconds) {
         */
        public static void Start2DLauncher(long delayMiliSeconds)
        {
            LogUtil.LogWithPrefix("Start2DLauncher Enter!!!", "Microlog Kestrel: ");

            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.UtilsBridge");
            // The delay is forwarded as a Java long and is the only argument.
            javaObject.CallStatic("start2DLauncher", delayMiliSeconds);

            LogUtil.LogWithPrefix("Start2DLauncher Leave!!!", "Microlog Kestrel: ");
        }

        //获取系统OTA的状态
        public static int getOTAStatus()
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.UtilsBridge");

            // Returns the Java int unchanged.
            return javaObject.CallStatic<int>("getOTAStatus");
        }

        /*
         * 返回本地是否存在某个视频 CheckVideoIsExisted 
         *  / public LocalVideoInfo localVideoIsExisted(long vid, String extension) {
         */
        public static bool CheckVideoIsExisted(VideoResItem item)
        {
            // A null item yields false without calling Java. Otherwise only ID and Extension are
            // used.
            if (item != null)
            {
                AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.VideoBridge");
                return javaObject.CallStatic<bool>("checkVideoIsExisted", item.ID, item.Extension);
            }
            else
                return false;
        }

        /*
         * 获取本地视频路径 GetVideoLocalPath 
         * public String getVideoLocalPath(long videoId, String extension) {
         */
        public static string GetVideoLocalPath(long videoId, string extension)
        {
            // Takes the same ID-plus-extension pair as CheckVideoIsExisted, given as separate
            // arguments.
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.VideoBridge");
            LogUtil.LogWithPrefix("GetVideoLocalPath videoId:" + videoId.ToString(), "Microlog Kestrel: ");
            return javaObject.CallStatic<string>("getVideoLocalPath", videoId, extension);
        }

        /*
         * 获取视频流媒体播放地址   GetVideoStreamUrl 
         * GetVideoStreamUrl(String id, long videoId)
         */
        public static void GetVideoStreamUrl(long videoId)
        {
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.VideoBridge");
            // No handler is registered here, unlike the content-module requests.
            javaObject.CallStatic("getVideoStreamUrl", "", videoId);
            LogUtil.LogWithPrefix("getVideoStreamUrl", "Microlog Kestrel: ");
        }

        /*
         * 从数据库中加载本地视频 StartLoadLocalVideo 
         * public List<LocalVideoInfo> loadFinishedLocalVideoInfos() {
         */
        public static void StartLoadLocalVideo()
        {
            // Sets the shared loading flag without checking it, so this load always reaches Java.
            // The flag is not cleared anywhere in this class.
            ApplicationModel.isLoadingLocalVideoData = true;
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.VideoBridge");
            javaObject.CallStatic("startLoadLocalVideo");
            LogUtil.LogWithPrefix("StartLoadLocalVideo", "Microlog Kestrel: ");
        }

        /*
         * 启动扫描本地视频，并更新数据库 StartScanLocalVideo 
         * public static void scanLocalVideo
         */
        public static void StartScanLocalVideo()
        {
            // Guard: while the flag is true, a scan request is dropped after logging. A scan
            // therefore never starts while a load or scan begun here still has the flag set.
            if (ApplicationModel.isLoadingLocalVideoData)
            {
                LogUtil.LogWithPrefix("Application is Loading Data Now!", "Microlog Kestrel: ");
                return;
            }

            // The flag is set before the Java call, so a second scan request made during the call
            // is refused.
            ApplicationModel.isLoadingLocalVideoData = true;
            AndroidJavaObject javaObject = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.VideoBridge");
            javaObject.CallStatic("startScanLocalVideo");
            LogUtil.LogWithPrefix("StartScanLocalVideo", "Microlog Kestrel: ");
        }
    }
}
