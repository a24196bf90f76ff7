/*
 * Message types that carry a Java callback into the shared queue. Each holds a type string, a key,
 * an optional Java data object and a JSON string, and subclasses add the result fields of one kind
 * of reply. Subclasses that take no JSON pass an empty string, and those built without Java data
 * pass null for Data.
 */
using UnityEngine;

namespace Client.ByAndroid.Message
{
    /// <summary>
    /// 原声基类消息：类型、请求key、java数据对象和json数据
    /// </summary>
    public class BaseMessage
    {
        public string MessageType;
        /// <summary>
        /// Some subclasses store a package name here instead of a request key.
        /// </summary>
        public string Key;
        public AndroidJavaObject Data;
        /// <summary>
        /// Empty unless the subclass passes a string, such as a download item, an id list or
        /// deleted-request data.
        /// </summary>
        public string jsonData;

        public BaseMessage(string messageType, string key, AndroidJavaObject data, string jsonData)
        {
            MessageType = messageType;
            Key = key;
            Data = data;
            this.jsonData = jsonData;
        }
    }

    public class MoreDataMessage : BaseMessage
    {
        /// <summary>
        /// Whether Java reports further pages after this one.
        /// </summary>
        public bool HasMore;

        public MoreDataMessage(string messageType, string key, AndroidJavaObject data, bool hasMore) : base(messageType, key, data, string.Empty)
        {
            HasMore = hasMore;
        }
    }

    public class ThorContentDataMessage : BaseMessage
    {
        public int SourceType;

        public ThorContentDataMessage(string messageType, string key, AndroidJavaObject data, int sourceType) : base(messageType, key, data, string.Empty)
        {
            SourceType = sourceType;
        }
    }

    public class IconPathMessage : BaseMessage
    {
        public string PackageName;
        public string LocalPath;

        /// <summary>
        /// The package name doubles as the key, and there is no Java data object.
        /// </summary>
        public IconPathMessage(string messageType, string packageName, string localPath) : base(messageType, packageName, null, string.Empty)
        {
            PackageName = packageName;
            LocalPath = localPath;
        }
    }

    public class AppPackageStatusMessage : BaseMessage
    {
        public string PackageName;
        public int PackageStatus;

        /// <summary>
        /// The type string is fixed, so callers only give the package and its status.
        /// </summary>
        public AppPackageStatusMessage(string packageName, int packageStatus) : base("appPackageStatusChange", packageName, null, string.Empty)
        {
            PackageName = packageName;
            PackageStatus = packageStatus;
        }
    }

    /// <summary>
    /// 下载请求结果，jsonData为下载项，失败时为空
    /// </summary>
    public class DownloadMessge : BaseMessage
    {
        public string FailureMsg;

        /// <summary>
        /// The item string goes into jsonData and the failure text into FailureMsg.
        /// </summary>
        public DownloadMessge(string messageType, string key, AndroidJavaObject data, string failureMsg, string item) : base(messageType, key, data, item)
        {
            FailureMsg = failureMsg;
        }
    }

    /// <summary>
    /// 下载状态改变，jsonData为下载id列表
    /// </summary>
    public class DownloadStatusChangedMessage : BaseMessage
    {
        public int DownloadStatus;

        /// <summary>
        /// The download id list goes into jsonData; Data is null.
        /// </summary>
        public DownloadStatusChangedMessage(string messageType, string key, int downloadStatus, string downloadIdList) : base(messageType, key, null, downloadIdList)
        {
            DownloadStatus = downloadStatus;
        }
    }

    public class DownloadRequestDeletedMessage : BaseMessage
    {
        /// <summary>
        /// Only strings arrive here: the data string becomes jsonData and Data is null.
        /// </summary>
        public DownloadRequestDeletedMessage(string messageType, string key, string data) : base(messageType, key, null, data)
        {
        }
    }

    public class AppSdkLoginMessage : BaseMessage
    {
        public bool IsSucc;
        public string OpenId;

        public AppSdkLoginMessage(string messageType, string key, AndroidJavaObject data, bool isSucc, string openId) : base(messageType, key, data, string.Empty)
        {
            IsSucc = isSucc;
            OpenId = openId;
        }
    }

    public class AppPurchaseOrderCreatedMessage : BaseMessage
    {
        public bool isSuccessful;
        public string orderId;
        public int feeValue;

        public AppPurchaseOrderCreatedMessage(string messageType, string key, AndroidJavaObject data, bool isSuccessful, string orderId, int feeValue) : base(messageType, key, data, string.Empty)
        {
            this.isSuccessful = isSuccessful;
            this.orderId = orderId;
            this.feeValue = feeValue;
        }
    }

    public class AppPurchaseQueryMessage : BaseMessage
    {
        public bool isSucc;

        public AppPurchaseQueryMessage(string messageType, string key, AndroidJavaObject data, bool isSucc) : base(messageType, key, data, string.Empty)
        {
            this.isSucc = isSucc;
        }
    }

    public class PayOrderCreatedMessage : BaseMessage
    {
        public int status;

        public PayOrderCreatedMessage(string messageType, string key, AndroidJavaObject data, int status) : base(messageType, key, data, string.Empty)
        {
            this.status = status;
        }
    }
}
