/*
 * Drives the download, install and start button area of the app detail view from an integer
 * package status. RefreshAppStatusUI stores the status, switches among three child views
 * (start/install button, download progress bar, installing indicator) and sets button text or sale
 * prices. While the status is downloading or upgrading, Update polls DownloadListModel through the
 * counter. The click handlers read the stored status to choose between paying, starting,
 * downloading, pausing or resuming, and check network and Wi-Fi state through UnityAndroidBridge
 * first. Child references are looked up in OnEnable, so Reinit and the refresh methods depend on
 * the panel having been enabled at least once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Client;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.UI.Common;
using TalriRix.Data;
using Client.Util;
using Client.UI.Model;

/// <summary>
/// 处理按钮相关逻辑
/// </summary>
public class AppStatePanel : MonoBehaviour
{
    /// <summary>
    /// RefreshAppStatusUI and the click handlers branch on these codes. A value outside them
    /// reaches the default case, which hides all three views.
    /// </summary>
    public const int APP_PACKAGE_STATUS_NOT_INSTALLED = 0;
    public const int APP_PACKAGE_STATUS_INSTALLING = 1;
    public const int APP_PACKAGE_STATUS_UNINSTALLED = 2;
    public const int APP_PACKAGE_STATUS_INSTALLED = 3;
    public const int APP_PACKAGE_STATUS_NEED_UPGRADE = 4;
    public const int APP_PACKAGE_STATUS_DOWNLOADING = 5;
    public const int APP_PACKAGE_STATUS_DOWNLOADING_PAUSED = 6;
    public const int APP_PACKAGE_STATUS_UPGRADING = 7;
    public const int APP_PACKAGE_STATUS_UPGRADING_PAUSED = 8;
    public const int APP_PACKAGE_STATUS_APK_FILE_EXISTED = 9;
    public const int APP_PACKAGE_STATUS_NEED_PAY = 10; // 需要支付
    public const int APP_PACKAGE_STATUS_SILENT_INSTALL_FAILED = 11; //静默安装失败

    /// <summary>
    /// Holds the last status passed to RefreshAppStatusUI. It starts at 0, the not-installed code,
    /// until the first refresh.
    /// </summary>
    private int AppStatus;
    /// <summary>
    /// Update feeds it Time.deltaTime and resets it each time Increase returns true, which gates
    /// how often download progress is polled.
    /// </summary>
    private Client.Util.Counter _counter = new Client.Util.Counter(1.0f);
    private GameObject _startOrInstallGo;
    private GameObject _installingGo = null;
    private GameObject _downloadingGo = null;
    private Image _downloadProgress = null;
    private Text _downloadProgressText = null;
    private Button _downloadBtn = null;
    private Button _installStartBtn = null;

    private Text _btnText = null;

    private GameObject _sale = null;        // 原价和样式
    private Text _salePrice = null;         // 现价
    private Text _fullPrice = null;         // 原价
    private Image _horizontalLine = null;   // 中划线

    /// <summary>
    /// While a purchase is in progress, the button shows DotAnimator and TransColor in place of its
    /// text. Each refresh and each non-pay click restores NormalColor and hides the animator.
    /// </summary>
    public Animator DotAnimator;
    public Color NormalColor;
    public Color TransColor;
    public Image BtnBg;

    public static AppStatePanel Instance;
    private void Awake()
    {
        // A static handle for other code; the most recently awakened panel wins.
        Instance = this;
    }
    private void OnEnable()
    {
        // Child paths are fixed. If a child is renamed, Find returns null and the member access
        // after it throws.
        _startOrInstallGo = transform.Find("InstallStartAppButton").gameObject;
        _installStartBtn = _startOrInstallGo.GetComponent<Button>();

        _downloadingGo = transform.Find("DownloadProgress").gameObject;
        _downloadProgress = transform.Find("DownloadProgress/Progress").GetComponent<Image>();
        _downloadProgressText = transform.Find("DownloadProgress/Text").GetComponent<Text>();
        // The progress bar object also carries a Button, so the bar itself can act as the
        // pause/resume control.
        _downloadBtn = transform.Find("DownloadProgress").GetComponent<Button>();

        _installingGo = transform.Find("InstallingState").gameObject;

        _btnText = transform.Find("InstallStartAppButton/Text").GetComponent<Text>();

        // sale panel
        _sale = transform.Find("InstallStartAppButton/Sale").gameObject;
        _salePrice = transform.Find("InstallStartAppButton/Sale/SalePrice").GetComponent<Text>();
        _fullPrice = transform.Find("InstallStartAppButton/Sale/FullPrice").GetComponent<Text>();
        _horizontalLine = transform.Find("InstallStartAppButton/Sale/FullPrice/HorizontalLine").GetComponent<Image>();

        LogUtil.LogWithPrefix("AppStateOnEnable", "Microlog Kestrel: ");
    }

    private void OnDisable()
    {
        LogUtil.LogWithPrefix("AppStateOnDisable", "Microlog Kestrel: ");
    }

    /// <summary>
    /// Returns the panel to a blank state: all three views hidden, plain button look, and progress
    /// at 0, which gives "0%" and an empty fill.
    /// </summary>
    public void Reinit()
    {
        _startOrInstallGo.SetActive(false);
        _downloadingGo.SetActive(false);
        _installingGo.SetActive(false);
        _btnText.gameObject.SetActive(true);

        _sale.gameObject.SetActive(false);
        DotAnimator.gameObject.SetActive(false);
        BtnBg.color = NormalColor;
        BtnBg.SetAllDirty();

        float progress = 0f;
        _downloadProgressText.text = ((int)(progress * 100)).ToString() + "%";
        _downloadProgress.fillAmount = Mathf.Clamp01(progress);
        _downloadProgress.SetAllDirty();
    }

    // Update is called once per frame
    void Update()
    {
        // Polling on a timer, not every frame, limits calls into DownloadListModel.
        if (_counter.Increase(Time.deltaTime))
        {
            _counter.Reset();
            // Only active transfers are polled. The paused states show a fixed label and change
            // only when RefreshAppStatusUI is called again.
            if (AppStatus == APP_PACKAGE_STATUS_DOWNLOADING || AppStatus == APP_PACKAGE_STATUS_UPGRADING)
            {
                UpdateDownloadProgress();
            }
        }
    }

    public void RefreshAppStatusUI(int newStatus)
    {
        // The status is stored before the active check. A hidden panel therefore still keeps the
        // newest value for Update and the click handlers.
        AppStatus = newStatus;
        LogUtil.LogWithPrefix("unity-pay RefreshAppStatusUI,appStatus=" + AppStatus, "test-appcall");
        if (null != base.gameObject && !base.gameObject.activeSelf)
        {
            return;
        }
        // Without a selected app nothing can be shown, so the views stay as they were.
        AppDetailInfo detailInfo = AppDetailUI.CurrentAppDetailInfo;
        if (detailInfo == null)
        {
            LogUtil.LogWithPrefix("detailInfo==null", "test-appcall");
            return;
        }
        // Clears the purchase look (dots, TransColor) that OnClickInstallStartBtn may have left,
        // so each new status starts from the plain button.
        _btnText.gameObject.SetActive(true);
        BtnBg.color = NormalColor;
        BtnBg.SetAllDirty();
        DotAnimator.gameObject.SetActive(false);
        switch (AppStatus)
        {
            case APP_PACKAGE_STATUS_NOT_INSTALLED:
            case APP_PACKAGE_STATUS_UNINSTALLED:
            case APP_PACKAGE_STATUS_APK_FILE_EXISTED:
            // NEED_PAY shares this case because it uses the same start/install button; only the
            // label differs.
            case APP_PACKAGE_STATUS_NEED_PAY:
                _startOrInstallGo.SetActive(true);
                _downloadingGo.SetActive(false);
                _installingGo.SetActive(false);

                if (AppStatus == APP_PACKAGE_STATUS_NEED_PAY)
                {
                    // On sale, both prices are shown with two decimals; for example, a Price of
                    // 12.5 displays as ￥12.50.
                    if (detailInfo.IsForSale)
                    {
                        _btnText.gameObject.SetActive(false);
                        _sale.gameObject.SetActive(true);
                        _salePrice.text = "￥" + detailInfo.Price.ToString("0.00");
                        _fullPrice.text = "￥" + detailInfo.FullPrice.ToString("0.00");
                    }
                    else
                    {
                        _btnText.gameObject.SetActive(true);
                        _sale.gameObject.SetActive(false);
                        _btnText.text = "￥" + detailInfo.Price.ToString("0.00");
                    }
                }
                else
                {
                    _btnText.text = "安装";
                    // 跳转到详情页面，自动下载应用
                    if (AppDetailUI.NeedAutoDownload)
                    {
                        AppDetailUI.NeedAutoDownload = false;
                        StartCoroutine(clickInstallBtnDelayed(2f));
                    }
                }

                break;
            case APP_PACKAGE_STATUS_INSTALLING:
                _startOrInstallGo.SetActive(false);
                _downloadingGo.SetActive(false);
                _installingGo.SetActive(true);
                break;
            case APP_PACKAGE_STATUS_INSTALLED:
                _btnText.text = "启动";
                _startOrInstallGo.SetActive(true);
                _downloadingGo.SetActive(false);
                _installingGo.SetActive(false);
                break;
            case APP_PACKAGE_STATUS_NEED_UPGRADE:
                _btnText.text = "升级";
                _startOrInstallGo.SetActive(true);
                _downloadingGo.SetActive(false);
                _installingGo.SetActive(false);
                break;
            // Visibility here is decided by UpdateDownloadProgress. If the app is not in the
            // download list, the views keep their previous state.
            case APP_PACKAGE_STATUS_DOWNLOADING:
            case APP_PACKAGE_STATUS_DOWNLOADING_PAUSED:
            case APP_PACKAGE_STATUS_UPGRADING:
            case APP_PACKAGE_STATUS_UPGRADING_PAUSED:
                UpdateDownloadProgress();
                break;
            case APP_PACKAGE_STATUS_SILENT_INSTALL_FAILED:
                _startOrInstallGo.SetActive(true);
                _downloadingGo.SetActive(false);
                _installingGo.SetActive(false);

                _btnText.text = "安装失败";
                break;
            // Unknown codes hide everything and leave the button area empty.
            default:
                _startOrInstallGo.SetActive(false);
                _downloadingGo.SetActive(false);
                _installingGo.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Looks up the current app in DownloadListModel; without an entry nothing changes. The
    /// progress is a fraction. At 1 or more, the installing view replaces the bar. Below 1, for
    /// example 0.456, the label shows 45% (truncated by the int cast) and the fill is 0.456. Paused
    /// states show the paused label instead of the percentage.
    /// </summary>
    public void UpdateDownloadProgress()
    {
        AppDetailInfo detailInfo = AppDetailUI.CurrentAppDetailInfo;
        if (detailInfo == null)
        {
            return;
        }
        float downloadProgress = 0;
        bool progressFound = DownloadListModel.Instance.IsInDownloadingList(detailInfo.ID, out downloadProgress);
        if (!progressFound)
        {
            return;
        }
        _startOrInstallGo.SetActive(false);
        LogUtil.LogWithPrefix("downloadProgress=" + downloadProgress, "test-appcall");
        // A finished download is shown as installing, even before a new status arrives.
        if (downloadProgress >= 1)
        {
            _installingGo.SetActive(true);
            _downloadingGo.SetActive(false);
        }
        else
        {
            if (AppStatus == APP_PACKAGE_STATUS_DOWNLOADING_PAUSED || AppStatus == APP_PACKAGE_STATUS_UPGRADING_PAUSED)
            {
                _downloadProgressText.text = "已暂停";
            }
            else
            {
                _downloadProgressText.text = ((int)(downloadProgress * 100)).ToString() + "%";
            }

            _downloadingGo.SetActive(true);
            _installingGo.SetActive(false);
            // Clamp01 keeps the fill within the 0..1 range that Image.fillAmount accepts.
            _downloadProgress.fillAmount = Mathf.Clamp01(downloadProgress);
            _downloadProgress.SetAllDirty();
        }
    }


    /// <summary>
    /// Toggles the current app's download between paused and running. It does nothing if the app
    /// has no download request in DownloadListModel.
    /// </summary>
    public void OnClickDownloadBtn()
    {
        AudioManager.Instance.PlayAudio(AudioManager.SceneAndioType.Click, Vector3.zero);
        AppDetailInfo detailInfo = AppDetailUI.CurrentAppDetailInfo;
        if (detailInfo == null)
        {
            return;
        }
        DownloadRequestJson dq = DownloadListModel.Instance.FindDownloadRequest(detailInfo.ID);
        if (dq == null)
        {
            return;
        }
        // Only the paused call happens here; the displayed status changes when a new status is
        // passed to RefreshAppStatusUI.
        if (AppStatus == APP_PACKAGE_STATUS_DOWNLOADING || AppStatus == APP_PACKAGE_STATUS_UPGRADING)
        {
            DownloadListModel.Instance.Pause(dq);
        }
        else if (AppStatus == APP_PACKAGE_STATUS_DOWNLOADING_PAUSED || AppStatus == APP_PACKAGE_STATUS_UPGRADING_PAUSED)
        {
            // Resuming needs a network connection. Without one, a message box is shown and the
            // download stays paused.
            if (!UnityAndroidBridge.HasNetwork())
            {
                MessageBoxUI.Instance.ShowConfirmStyle("当前无网络", "无法继续下载");
            }
            else
            {
                // On Wi-Fi the download resumes at once. On other networks the user is asked first
                // only when the bridge says to remind; otherwise it resumes directly.
                if (UnityAndroidBridge.IsWifiNetwork())
                {
                    DownloadListModel.Instance.Resume(dq);
                }
                else if (UnityAndroidBridge.IsRemindNotWifiNetwork())
                {
                    MessageBoxUI.Instance.ShowOKCancelStyle("当前为非Wifi网络", "是否继续下载",
                        () =>
                        {
                            DownloadListModel.Instance.Resume(dq);
                        }, null
                    );
                }
                else
                {
                    DownloadListModel.Instance.Resume(dq);
                }
            }
            // Logged only in the paused branch.
            Debug.Log("AppStatePanel: OnClickDownloadBtn AppStatus else: " + AppStatus);
        }
    }

    /// <summary>
    /// Runs as a coroutine on this panel, so the delayed click is dropped if the GameObject is
    /// deactivated before the wait ends.
    /// </summary>
    IEnumerator clickInstallBtnDelayed(float time)
    {
        yield return new WaitForSeconds(time);
        OnClickInstallStartBtn();
        LogUtil.LogWithPrefix("unity-pay,auto click install btn, delayed", "Microlog Kestrel: ");
    }

    /// <summary>
    /// Acts on the stored status: NEED_PAY starts a purchase, INSTALLED starts the app, and the
    /// not-installed, uninstalled, upgrade and install-failed states begin a download. Other states
    /// only play the click sound and reset the button look.
    /// </summary>
    public void OnClickInstallStartBtn()
    {
        AudioManager.Instance.PlayAudio(AudioManager.SceneAndioType.Click, Vector3.zero);
        AppDetailInfo detailInfo = AppDetailUI.CurrentAppDetailInfo;
        if (detailInfo == null)
        {
            return;
        }
        if (AppStatus == APP_PACKAGE_STATUS_NEED_PAY)
        {
            // Purchase is refused when the silent install service is not running, because the
            // bought app could not then be installed automatically.
            if (!UnityAndroidBridge.IsSilentInstallServiceAlived())
            {
                MessageBoxUI.Instance.ShowConfirmStyle("应用安装失败", "很抱歉，由于系统组件(星河应用平台)异常导致自动安装失败，建议您重新下载安装星河应用平台以恢复自动安装功能，也可摘下手机返回2D模式进行VR应用的下载安装", null, false);
                return;
            }
            if (!UnityAndroidBridge.HasNetwork())
            {
                MessageBoxUI.Instance.ShowConfirmStyle("当前无网络", "无法购买应用");
            }
            else
            {
                // Switches the button to its busy look and blocks further clicks in the detail
                // view while the payment runs.
                _btnText.gameObject.SetActive(false);
                DotAnimator.gameObject.SetActive(true);
                BtnBg.color = TransColor;
                BtnBg.SetAllDirty();
                AppDetailUI.EnableClickDetect = false;
                AppDetailUI.IsPaying = true;
                // save pay app
                ApplicationModel.SaveBool(ApplicationModel.NEED_CHECK_PAY, true);
                ApplicationModel.SaveInt(ApplicationModel.CHECK_PAY_ID, (int)AppDetailUI.CurrentAppID);

                // With no account and no login running, a login is started and IsLogining is set
                // even if CommerceManager is missing. With an account, an order is created. If a
                // login is already running, nothing is sent and the button keeps its busy look.
                if (ReferenceEquals(AppDetailUI.AccountInfo, null) && !AppDetailUI.IsLogining)
                {
                    LogUtil.LogWithPrefix("CommerceManager,Login", "unity-pay");
                    if (CommerceManager.Instance != null)
                    {
                        CommerceManager.Instance.Login();
                    }
                    AppDetailUI.IsLogining = true;
                }
                else if (!ReferenceEquals(AppDetailUI.AccountInfo, null))
                {
                    // The price is sent in hundredths. Rounding avoids float error: 9.99 * 100 may
                    // come out near 998.9999, which rounds to 999 rather than truncating to 998.
                    UnityAndroidBridge.createAppPurchaseOrder(AppDetailUI.AccountInfo.OpenId, detailInfo.ID, detailInfo.PackageName, (int)Math.Round(detailInfo.Price * 100));
                }
            }
            return;
        }
        // Every non-pay click restores the plain button look.
        _btnText.gameObject.SetActive(true);
        DotAnimator.gameObject.SetActive(false);
        BtnBg.color = NormalColor;
        BtnBg.SetAllDirty();
        if (AppStatus == APP_PACKAGE_STATUS_INSTALLED)
        {
            LogUtil.LogWithPrefix("unity-pay _OnClickInstallStartBtn,boot app", "Microlog Kestrel: ");

            // The app is launched only after the fade-out finishes, through the callback.
            SceneUtil.startFadeOutAll(delegate { UnityAndroidBridge.StartApp(detailInfo.PackageName); });
        }
        else if (AppStatus == APP_PACKAGE_STATUS_NOT_INSTALLED ||
                 AppStatus == APP_PACKAGE_STATUS_UNINSTALLED ||
                 AppStatus == APP_PACKAGE_STATUS_NEED_UPGRADE ||
                 AppStatus == APP_PACKAGE_STATUS_SILENT_INSTALL_FAILED)
        {
            // The install-failed state and a stopped silent install service both show the same
            // error and start no download.
            if (AppStatus == APP_PACKAGE_STATUS_SILENT_INSTALL_FAILED || !UnityAndroidBridge.IsSilentInstallServiceAlived())
            {
                MessageBoxUI.Instance.ShowConfirmStyle("应用安装失败", "很抱歉，由于系统组件(星河应用平台)异常导致自动安装失败，建议您重新下载安装星河应用平台以恢复自动安装功能，也可摘下手机返回2D模式进行VR应用的下载安装", null, false);
            }
            else
            {
                LogUtil.LogWithPrefix("unity-pay _OnClickInstallStartBtn,start download app", "Microlog Kestrel: ");
                if (!UnityAndroidBridge.HasNetwork())
                {
                    MessageBoxUI.Instance.ShowConfirmStyle("当前无网络", "无法下载应用");
                }
                else
                {
                    if (UnityAndroidBridge.IsWifiNetwork())
                    {
                        // The status is set to downloading before the request, so Update starts
                        // polling; the bar appears once DownloadListModel lists the app.
                        RefreshAppStatusUI(APP_PACKAGE_STATUS_DOWNLOADING);
                        UnityAndroidBridge.DownloadApp(detailInfo);
                    }
                    else if (UnityAndroidBridge.IsRemindNotWifiNetwork())
                    {
                        MessageBoxUI.Instance.ShowOKCancelStyle("当前为非Wifi网络", "是否继续下载应用",
                            () =>
                            {
                                RefreshAppStatusUI(APP_PACKAGE_STATUS_DOWNLOADING);
                                UnityAndroidBridge.DownloadApp(detailInfo);
                            }, null
                        );
                    }
                    else
                    {
                        RefreshAppStatusUI(APP_PACKAGE_STATUS_DOWNLOADING);
                        UnityAndroidBridge.DownloadApp(detailInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only sends the status request to the bridge; nothing is returned here. Without a selected
    /// app, nothing is sent.
    /// </summary>
    public void StartGetAppStatus()
    {
        AppDetailInfo detailInfo = AppDetailUI.CurrentAppDetailInfo;
        if (detailInfo != null)
        {
            UnityAndroidBridge.getAppPackageStatus(detailInfo.PackageName, detailInfo.VersionCode, detailInfo.getNeedPay());
        }
    }
}
