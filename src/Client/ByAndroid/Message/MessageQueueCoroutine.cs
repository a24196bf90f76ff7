/*
 * Polls two static message queues once per frame and routes what it finds to the client's models,
 * UI singletons and Android bridge calls. Each Update handles at most one full BaseMessage from
 * MessageQueue and up to SHORT_MESSAGE_HANDLE ShortMessage items from ShortMessageQueue, which run
 * their own DoHandle. _HandleMessage chooses an action by exact, case-sensitive match on
 * MessageType and reads Data, Key, jsonData or a subclass field depending on the case. Types it
 * does not list are ignored. Awake keeps the host object alive across scene loads so polling never
 * pauses during scene changes.
 */
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.ByAndroid.Handler;
using Client.UI;
using Client.UI.Common;
using Client.UI.Extension;
using Client.UI.Message;
using Client.UI.Model;
using Client.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Client.ByAndroid.Message
{
    /// <summary>
    /// 消息循环协程，处理来自java的回调
    /// </summary>
    public class MessageQueueCoroutine : MonoBehaviour
    {
        /// <summary>
        /// Upper bound on short messages handled per frame. With 8 queued, 5 run this frame and 3
        /// run the next. With 2 queued, 2 run and the remaining iterations find nothing and do
        /// nothing.
        /// </summary>
        private const int SHORT_MESSAGE_HANDLE = 5;
        private static Dictionary<string, int> keyMap;
        private static System.Action m_ReloadCallBack;
        private static System.Action m_ResetCallBack;

        private void Awake()
        {
            // Without this, a non-additive scene load would destroy the component, and queued
            // callbacks would stop being handled until a new one existed.
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            //常规消息
            if (MessageQueue.HasNewContentMessage())
            {
                // Only one full message is taken per frame, so a backlog of N messages takes N
                // frames to drain, while short messages drain up to five at a time.
                _HandleMessage(MessageQueue.Dequeue());
            }

            //短消息
            for (int shortHandleCounter = 0; shortHandleCounter < MessageQueueCoroutine.SHORT_MESSAGE_HANDLE; shortHandleCounter++)
            {
                // Checking first matters because Queue.Dequeue throws InvalidOperationException on
                // an empty queue. The check and the dequeue take the lock separately, so they are
                // not one atomic step.
                if(ShortMessageQueue.HasNewMessage())
                {
                    ShortMessage tShortMessage = ShortMessageQueue.Dequeue();
                    // Enqueue accepts null, so a null entry can come out of the queue and is
                    // skipped here.
                    if (tShortMessage != null)
                    {
                        // If this is a MediaReloadMessage, its handler clears the queue, so later
                        // iterations in this frame find nothing.
                        tShortMessage.DoHandle();
                    }
                }
            }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        private void _HandleMessage(BaseMessage baseMessage)
        {
            
            // A null message is dropped silently, with no log.
            if (baseMessage != null)
            {
                LogUtil.LogWithPrefix("_HandleMessage,messageType=" + baseMessage.MessageType, "AppTrace Sample: ");
                // Local and remote variants of a message usually share one branch, so whichever
                // arrives later replaces the data set by the earlier one.
                switch (baseMessage.MessageType)
                {
                    case "localVideo3DMainTabLoadedCompleted":
                    case "remoteVideo3DMainTabLoadedCompleted":
                        VideoMainList3DContent tVideoMainList3DInfo = new VideoMainList3DContent(baseMessage.Data, true);
                        // The IsValid check decides whether the menu model is replaced; invalid
                        // content leaves the current menu data in place.
                        if (tVideoMainList3DInfo != null && tVideoMainList3DInfo.IsValid)
                        {
                            VideoLauncherMenuModel.Instance.ResetData(tVideoMainList3DInfo);
                        }
                        break;
                    case "localApp3DMainTabLoadedCompleted":
                    case "remoteApp3DMainTabLoadedCompleted":
                        LogUtil.LogWithPrefix("_HandleMessage remoteApp3DMainTabLoadedCompleted", "AppTrace Sample: ");
                        // Same pattern as the video tab: the adapter is built from Data and only
                        // valid content resets the app menu model.
                        MainListContentAdapter tMainListContentAdapter = new MainListContentAdapter(baseMessage.Data);
                        if (tMainListContentAdapter != null && tMainListContentAdapter.IsValid)
                        {
                            AppLauncherMenuModel.Instance.ResetData(tMainListContentAdapter);
                        }
                        break;
                    case "appDetailInfoLoadedCompleted":
                        if (baseMessage.Data != null)
                        {
                            // The detail info is stored before any refresh so that Refresh,
                            // whether it runs now or in the Show callback, reads the new data.
                            AppDetailInfo appDetailInfo = new AppDetailInfo(baseMessage.Data);
                            LogUtil.LogWithPrefix("AppDetailInfo Successful Constructed!", "AppTrace Sample: ");
                            AppDetailUI.Instance.SetDetailInfo(appDetailInfo);
                            // If another UI is showing, the detail UI is shown first and refreshed
                            // in the completion callback. If it is already current, it is
                            // refreshed at once.
                            if (SceneUtil.CurrentUIType != SceneUtil.UIType.AppDetail)
                            {
                                SceneUtil.Show(SceneUtil.UIType.AppDetail, true, () => {
                                    AppDetailUI.Instance.Refresh();
                                });
                            }
                            else
                            {
                                AppDetailUI.Instance.Refresh();
                            }
                        }
                        else
                        {
                            LogUtil.LogWithPrefix("appDetailInfo data is null!", "AppTrace Sample: ");
                        }
                        break;
                    case "recommendDataLoadedCompleted":
                        TVRecommandModel.Instance.OnRecommandDataReceived(baseMessage.Data);
                        break;
                    case "localVideo3DModuleLoadedCompleted":
                    case "remoteVideo3DModuleLoadedCompleted":
                    case "localApp3DModuleLoadedCompleted":
                    case "remoteApp3DModuleLoadedCompleted":
                    case "remoteVideo3DMoreListLoadedCompleted":
                    case "remoteApp3DMoreListLoadedCompleted":
                    case "remoteAllCategoriesLoadedCompleted":
                    case "remoteAllZonesLoadedCompleted":
                    case "remoteMoreZonesLoadedCompleted":
                        // These module and list results are routed by Key to the handler
                        // MessageHandlerKeyManger has for that key, so several requests of one
                        // type can be told apart.
                        MessageHandlerKeyManger.Instance.HandleMessage(baseMessage.Key, baseMessage);
                        break;
                    case "imageLoadedCompleted":
                        // Thumbnails are matched to their requester by Key, with the image data
                        // passed on as Data.
                        Controller.SpriteManager.Instance.OnTextureThumbnailCallBack(baseMessage.Key, baseMessage.Data);
                        break;
                    case "localLauncherMainTabLoadedCompleted":
                    case "remoteLauncherMainTabLoadedCompleted":
                        LogUtil.LogWithPrefix("_HandleMessage remoteLauncherMainTabLoadedCompleted", "AppTrace Sample: ");
                        // Only a ThorContentDataMessage whose SourceType is RemoteThor resets the
                        // market list. Other sources are ignored, and any other message subtype
                        // only logs.
                        ThorContentDataMessage thorContentDataMessage = baseMessage as ThorContentDataMessage;
                        if (thorContentDataMessage != null)
                        {
                            if (thorContentDataMessage.SourceType == (int)UI.Model.VrDesktopMarketListModel.DataSourceType.RemoteThor)
                            {
                                VrDesktopMarketListModel.Instance.ResetData(thorContentDataMessage.Data);
                            }
                        }
                        else
                        {
                            LogUtil.LogWithPrefix("launcher main tab loaded ", "AppTrace Sample: ");
                        }

                        break;
                    case "appIconLocalPathLoadedCompleted":
                        // A message that is not an IconPathMessage is ignored, because the package
                        // name and local path exist only on that subtype.
                        IconPathMessage pathMessage = baseMessage as IconPathMessage;
                        if (pathMessage != null)
                        {
                            VRAppListModel.Instance.SetPackageIcon(pathMessage.PackageName, pathMessage.LocalPath);
                        }
                        break;
                    case "localInstalledAppInfoLoadedCompleted":
                        VRAppListModel.Instance.SetData(baseMessage.Data);
                        break;
                    case "localInstalledAppInfoAdded":
                        VRAppListModel.Instance.OnAppInfoAdd(baseMessage.Data);
                        break;
                    case "localInstalledAppInfoRemoved":
                        // Removal identifies the app by Key, while load and add pass the payload
                        // in Data.
                        VRAppListModel.Instance.OnAppDeleted(baseMessage.Key);
                        break;
                    case "videoDownloadListLoadedCompleted":
                        // The download-list cases read jsonData rather than Data.
                        DownloadListModel.Instance.SetVideoData(baseMessage.jsonData);
                        break;
                    case "appDownloadListLoadedCompleted":
                        DownloadListModel.Instance.SetAppData(baseMessage.jsonData);
                        break;
                    case "queryDownloadDetailInfoCompleted":
                        DownloadListModel.Instance.OnSynchronizeDownloadingInfo(baseMessage.jsonData);
                        break;
                    case "downloadVideoResult":
                    case "downloadAppResult":
                        DownloadMessge downLoadMessage = baseMessage as DownloadMessge;
                        // The failure toast is shown only for a DownloadMessge with empty
                        // jsonData. Any other combination, including a non-DownloadMessge with
                        // empty jsonData, goes to OnReceiveDownloadRequest.
                        if (downLoadMessage != null && string.IsNullOrEmpty(baseMessage.jsonData))
                        {
                            UIToastQueue.Enqueue(downLoadMessage.FailureMsg);
                        }
                        else
                        {
                            DownloadListModel.Instance.OnReceiveDownloadRequest(baseMessage.jsonData);
                        }
                        break;
                    case "downloadStatusChanged":
                        DownloadStatusChangedMessage downloadMessage = baseMessage as DownloadStatusChangedMessage;
                        // A status change is forwarded with its DownloadStatus only when it
                        // carries non-empty jsonData.
                        if (!string.IsNullOrEmpty(downloadMessage.jsonData))
                        {
                            DownloadListModel.Instance.onDownloadStatusChanged(downloadMessage.jsonData, downloadMessage.DownloadStatus);
                        }
                        break;
                    case "GetVideoStreamUrl":
                        ApplicationModel.OnPlayOnlineVideo(baseMessage.Data);
                        break;
                    case "localVideoLoadCompleted":
                        ApplicationModel.OnGetLocalVideoListData(baseMessage.Data);
                        break;
                    case "localVideoInfoChanged":
                        ApplicationModel.OnLocalVideoInfoChanged(baseMessage.Data);
                        break;
                    case "localVideoScanCompleted":
                        // A finished media scan only asks the bridge to start loading the local
                        // video list.
                        UnityAndroidBridge.StartLoadLocalVideo();
                        break;
                    // showToast is recognized but does nothing here.
                    case "showToast":
                        break;
                    case "openTarget":
                        LogUtil.LogWithPrefix("openTarget Handle in MessageQueueCoroutine.cs", "AppTrace Sample: ");
                        // In the launcher scene, the desktop UI is shown unless the pre-stage is
                        // active or the desktop is already current. In any other scene, the
                        // launcher is loaded asynchronously in ExternalCall mode.
                        if (SceneUtil.IsLauncher)
                        {
                            LogUtil.LogWithPrefix("openTarget CurrentUIType: " + SceneUtil.CurrentUIType.ToString(), "AppTrace Sample: ");
                            if (!SceneUtil.IsInPreStage && !SceneUtil.IsDesktop)
                            {
                                LogUtil.LogWithPrefix("openTarget SceneUtil.Show Desktop!", "AppTrace Sample: ");
                                SceneUtil.Show(SceneUtil.UIType.Desktop, true);
                            }
                        }
                        else
                        {
                            AsyncSceneLoader.Instance.LoadScene(Mode.ExternalCall);
                        }
                        break;
                    case "setBrightnessCallback":
                        // The brightness slider is refreshed only if one currently exists.
                        if (null != BrightnessSlider.Instance)
                        {
                            BrightnessSlider.Instance.Refresh();
                        }
                        break;
                    case "networkChange":
                        int networkStatus;
                        // Key holds bit flags: bit 0 means Wi-Fi and bit 1 means any network. A
                        // Key that is not an integer is ignored. For example, 3 means connected on
                        // Wi-Fi and does nothing; 2 means connected without Wi-Fi and takes the
                        // reminder path; 0 or 1 means disconnected, because the network bit is
                        // tested first and a set Wi-Fi bit alone does not count.
                        if (int.TryParse(baseMessage.Key, out networkStatus))
                        {
                            bool isWifiConnected = 0 != (networkStatus & 0x0001);
                            bool isNetworkConnected = 0 != (networkStatus & 0x0002);
                            if (!isNetworkConnected)
                            {
                                // Only playback of a URL video that is currently PLAYING is
                                // paused. Local files and paused or stopped players are left
                                // alone.
                                if (null != MediaPlayerCtrl.Instance && StringUtil.isUrl(ApplicationModel.videoPath) && MediaPlayerCtrl.Instance.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
                                {
                                    MediaPlayerCtrl.Instance.Pause();
                                    if (null != MessageBoxUI.Instance)
                                    {
                                        MessageBoxUI.Instance.ShowConfirmStyle("当前网络已断开", string.Empty, null, true);
                                    }
                                }
                            }
                            else if (!isWifiConnected)
                            {
                                if (null != MediaPlayerCtrl.Instance && StringUtil.isUrl(ApplicationModel.videoPath) && MediaPlayerCtrl.Instance.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
                                {
                                    // On a non-Wi-Fi connection, playback pauses and asks the user
                                    // only when the bridge says the reminder is enabled. Cancel
                                    // passes no callback, so the video stays paused.
                                    if (UnityAndroidBridge.IsRemindNotWifiNetwork())
                                    {
                                        MediaPlayerCtrl.Instance.Pause();
                                        if (null != MessageBoxUI.Instance)
                                        {
                                            MessageBoxUI.Instance.ShowOKCancelStyle("当前处于非WiFi网络", "是否继续播放",  () =>
                                            {
                                                // Player state and video path are checked again when
                                                // OK is pressed, because they may have changed while
                                                // the dialog was open. Playback resumes only if the
                                                // same kind of video is still paused.
                                                if (null != MediaPlayerCtrl.Instance && StringUtil.isUrl(ApplicationModel.videoPath) && MediaPlayerCtrl.Instance.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
                                                {
                                                    MediaPlayerCtrl.Instance.Play();
                                                }
                                            }, null);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "appPackageStatusChange":
                        LogUtil.LogWithPrefix("MessageQueue,appPackageStatusChange", "test-appcall");
                        // The status change is applied only while detail info is loaded and its
                        // package name matches the message.
                        AppDetailInfo currentDetailInfo = AppDetailUI.CurrentAppDetailInfo;
                        if(null != currentDetailInfo)
                        {
                            AppPackageStatusMessage appPackageStatusMessage = baseMessage as AppPackageStatusMessage;
                            // Appending string.Empty turns a null PackageName into "", so Equals
                            // is called on a non-null string and simply returns false.
                            string nameKey = appPackageStatusMessage.PackageName + string.Empty;
                            if(nameKey.Equals(currentDetailInfo.PackageName))
                            {
                                AppStatePanel.Instance.RefreshAppStatusUI(appPackageStatusMessage.PackageStatus);
                                LogUtil.LogWithPrefix("AppStateChanged,RefreshAppStatusUI,AppStatus=" + appPackageStatusMessage.PackageStatus, "test-appcall");
                            }
                        }
                        break;
                    case "appSdkLoginFinished":
                        AppSdkLoginMessage appSdkLoginMessage = baseMessage as AppSdkLoginMessage;
                        // A failed login or an empty OpenId shows an error and turns click
                        // detection back on, so the user can try again.
                        if(!appSdkLoginMessage.IsSucc || string.IsNullOrEmpty(appSdkLoginMessage.OpenId))
                        {
                            LogUtil.LogErrWithPrefix("appSdkLoginError:isSucc=" + appSdkLoginMessage.IsSucc + ",OpenId=" + appSdkLoginMessage.OpenId, "AppTrace Sample: ");
                            MessageBoxUI.Instance.ShowConfirmStyle("登录异常", "请稍后重试", null, true);
                            AppDetailUI.EnableClickDetect = true;
                        }
                        else
                        {
                            AppDetailInfo currAppDetailInfo = AppDetailUI.CurrentAppDetailInfo;
                            // Price is sent in hundredths. For example, 6.99 becomes 698.99999…
                            // after multiplying by 100, which Math.Round turns into 699 before the
                            // int cast.
                            UnityAndroidBridge.createAppPurchaseOrder(appSdkLoginMessage.OpenId, currAppDetailInfo.ID, currAppDetailInfo.PackageName, (int)System.Math.Round(currAppDetailInfo.Price * 100));
                        }
                        break;
                    case "appPurchaseOrderCreated":
                        AppPurchaseOrderCreatedMessage appPurchaseOrderCreatedMessage = baseMessage as AppPurchaseOrderCreatedMessage;
                        LogUtil.LogWithPrefix("MessageQueue,AppPurchaseOrderCreated,message=" + appPurchaseOrderCreatedMessage, "unity-pay");
                        // A failed order or an empty orderId shows the payment-failure box and
                        // re-enables clicks.
                        if (!appPurchaseOrderCreatedMessage.isSuccessful || string.IsNullOrEmpty(appPurchaseOrderCreatedMessage.orderId))
                        {
                            LogUtil.LogErrWithPrefix("appPurchaseOrderCreatedError:isSucc=" + appPurchaseOrderCreatedMessage.isSuccessful+ "orderId,=" + appPurchaseOrderCreatedMessage.orderId + ",feeValue=" + appPurchaseOrderCreatedMessage.feeValue, "unity-pay");
                            MessageBoxUI.Instance.ShowConfirmStyle("支付失败", "请稍后重试", null, true);
                            AppDetailUI.EnableClickDetect = true;
                        }
                        else
                        {
                            AppDetailInfo currAppDetailInfo = AppDetailUI.CurrentAppDetailInfo;
                            // The new order id is stored on the current detail info and then
                            // passed to CreateBill, along with the account OpenId and the price in
                            // hundredths.
                            currAppDetailInfo.OrderId = appPurchaseOrderCreatedMessage.orderId;
                            LogUtil.LogWithPrefix("Commerce CreateBill", "unity-pay");
                            if (null != CommerceManager.Instance)
                            {
                                CommerceManager.Instance.CreateBill(currAppDetailInfo.OrderId, currAppDetailInfo.Name,
                                    AppDetailUI.AccountInfo.OpenId, (int)System.Math.Round(currAppDetailInfo.Price * 100));
                            }
                        }
                        break;
                    case "payOrderCreated":
                        PayOrderCreatedMessage payOrderCreatedMessage = baseMessage as PayOrderCreatedMessage;
                        LogUtil.LogWithPrefix("MessageQueue,PayOrderCreated,status=" + payOrderCreatedMessage.status + ",message=" + payOrderCreatedMessage, "unity-pay");
                        // Clicks are re-enabled whatever the status is, and nothing else is done
                        // with the pay order result here.
                        AppDetailUI.EnableClickDetect = true;
                        break;
                    case "appPurchaseQueried":
                        AppPurchaseQueryMessage queryMessage = baseMessage as AppPurchaseQueryMessage;
                        LogUtil.LogWithPrefix("MessageQueue,appPurchaseQueried,isSucc=" + queryMessage.isSucc + ",message=" + queryMessage, "unity-pay");
                        // On success, NeedAutoDownload is set before fresh detail info is
                        // requested for the current app id. On failure, the detail UI is only
                        // refreshed.
                        if (queryMessage.isSucc)
                        {
                            AppDetailUI.NeedAutoDownload = true;
                            UnityAndroidBridge.GetAppDetailInfo(AppDetailUI.CurrentAppID);
                        }
                        else
                        {
                            //刷新状态
                            AppDetailUI.Instance.Refresh();    
                        }
                        break;
                }
            }
        }

    }
}
