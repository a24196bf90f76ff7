/*
 * Drives the app detail screen end to end: each test builds it through Detail, then reads labels
 * by their path in the hierarchy, presses AppStatePanel buttons, edits Device.Data to change what
 * the device reports, and plays back device answers through UnityCallback proxies. Detail resets
 * the world, boots, loads the download list, builds scene 3 with the desktop and the detail UI,
 * clears AppDetailUI's static state and only then requests one app's detail. Most steps are
 * followed by World.Settle before their results are asserted.
 */
using Client.ByAndroid.Bridge;
using Client.UI.Common;
using Client.UI.Model;
using Client.Util;
using com.mi.dlabs.vr.bridgeforunity.callback;
using Headset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class AppTests
{
    // The launcher with the desktop and the detail screen; the detail of one app is asked for.
    static GameObject Detail(long appId)
    {
        World.Reset();
        World.Boot();
        UnityAndroidBridge.GetAppDownloadList();
        World.Settle();
        World.Scene(3);
        Desktop();
        AppDetailUI detail = AppDetail();
        SceneUtil.Show(SceneUtil.UIType.Desktop);
        // AppDetailUI keeps these in static fields, which outlive a single test, so an account, a
        // payment or login in progress, or a pending auto download left by an earlier test would
        // otherwise carry into this one; they are cleared before the detail is requested.
        AppDetailUI.CurrentAppID = appId;
        AppDetailUI.AccountInfo = null;
        AppDetailUI.IsPaying = false;
        AppDetailUI.IsLogining = false;
        AppDetailUI.NeedAutoDownload = false;
        UnityAndroidBridge.GetAppDetailInfo(appId);
        World.Settle();
        return detail.gameObject;
    }

    /// <summary>
    /// The label of the install/start button carries the package state, as the tests below expect:
    /// 启动 to launch, 升级 for an upgrade, or the price for a paid app.
    /// </summary>
    static string Button(GameObject detail) { return Text(detail, "CenterPanel/AppstatePanel/InstallStartAppButton/Text").text; }
    static AppStatePanel State(GameObject detail) { return detail.GetComponentInChildren<AppStatePanel>(); }

    [Fact]
    public void AppDetail_ShowsTheAppAndItsPackageStatus()
    {
        GameObject detail = Detail(201);
        Assert.Equal(SceneUtil.UIType.AppDetail, SceneUtil.CurrentUIType);
        Assert.True(detail.activeSelf);
        Assert.False(ThorDesktopUIActive());
        Assert.Equal("星际射手", Text(detail, "CenterPanel/Title").text);
        Assert.Equal("50.00MB", Text(detail, "CenterPanel/AppOverviewPanel/Size").text);
        Assert.Equal("4.5分", Text(detail, "CenterPanel/AppOverviewPanel/Score/ScoreText").text);
        Assert.Contains("类型：游戏,射击", Text(detail, "RightPanel/OverviewPanel/OverviewText").text);
        Assert.Equal("启动", Button(detail));
        Assert.NotNull(detail.transform.Find("CenterPanel/BannerPanel/Slot2/Image").GetComponent<Image>().sprite);
        Assert.False(Active(detail, "CenterPanel/BannerPanel/Slot3"));
        // Six screenshots take the five-slot layout.
        var shots = (Newtonsoft.Json.Linq.JArray)Device.Data["appDetails"]["201"]["screenshotUrlList"];
        // Three more screenshot addresses are appended to the list the device reports, and the
        // detail is fetched again so the banner is laid out from the new count.
        for (int i = 0; i < 3; i++) shots.Add("http://img.talririx.example/shot2.png");
        UnityAndroidBridge.GetAppDetailInfo(201);
        World.Settle();
        Assert.True(Active(detail, "CenterPanel/BannerPanel/Slot4"));
        Assert.False(Active(detail, "CenterPanel/BannerPanel/Slot5"));

        AppDetailUI.Instance.OnClickReturnButton();
        Assert.Equal(SceneUtil.UIType.Desktop, SceneUtil.CurrentUIType);
        Assert.True(ThorDesktopUIActive());
    }

    static bool ThorDesktopUIActive() { return Client.UI.Thor.ThorDesktopUI.Instance.gameObject.activeSelf; }

    [Fact]
    public void InstallApp_DownloadsWithProgressPausesResumesInstallsAndLaunches()
    {
        GameObject detail = Detail(202);
        UnityAndroidBridge.GetLocalInstalledAppInfo();
        World.Settle();
        // Set before the click so that the download it starts can be caught part way: after
        // World.Settle(100), the text must be one or two digits with no leading zero, followed by
        // a percent sign, that is 1% to 99%.
        Device.Data["system"]["downloadSeconds"] = 10;
        Assert.Equal("升级", Button(detail));
        State(detail).OnClickInstallStartBtn();
        World.Settle(100);
        Assert.True(Active(detail, "CenterPanel/AppstatePanel/DownloadProgress"));
        string percent = Text(detail, "CenterPanel/AppstatePanel/DownloadProgress/Text").text;
        Assert.Matches("^[1-9][0-9]?%$", percent);

        // The same button pauses a running download and, when it is pressed again below, resumes
        // it.
        State(detail).OnClickDownloadBtn();
        World.Settle(5);
        Assert.Equal("已暂停", Text(detail, "CenterPanel/AppstatePanel/DownloadProgress/Text").text);

        State(detail).OnClickDownloadBtn();
        World.Settle(5);
        Assert.Matches("^[1-9][0-9]?%$", Text(detail, "CenterPanel/AppstatePanel/DownloadProgress/Text").text);
        // RunUntil keeps stepping until the condition holds or its limit of 300 runs out, and
        // reports which happened; the label turns to 启动 once the install has finished.
        Assert.True(Engine.RunUntil(() => Button(detail) == "启动", 300));
        Assert.True(Active(detail, "CenterPanel/AppstatePanel/InstallStartAppButton"));
        // The upgrade replaces the app on the desktop: two fixed tiles and three apps make one row.
        Assert.Equal(1, VRAppListModel.Instance.GetAppRowCount());

        State(detail).OnClickInstallStartBtn();
        World.Settle();
        Assert.Contains("UtilsBridge.startApp(com.talririx.deepsea)", Device.Calls);
    }

    [Fact]
    public void InstallApp_RefusesWithoutNetworkOrInstallService()
    {
        GameObject detail = Detail(202);
        Device.Data["system"]["network"] = false;
        State(detail).OnClickInstallStartBtn();
        World.Settle();
        Assert.Equal(SceneUtil.UIType.MessageBox, SceneUtil.CurrentUIType);
        Assert.Equal("当前无网络", Text(Object.FindObjectOfType<MessageBoxUI>().gameObject, "Title").text);
        Assert.False(Device.Called("DownloadListBridge.downloadAppForThor"));

        World.Click(MessageBoxUI.Instance.transform.Find("ConfirmBtn").gameObject);
        World.Settle();
        Assert.Equal(SceneUtil.UIType.AppDetail, SceneUtil.CurrentUIType);
        Device.Data["system"]["network"] = true;
        Device.Data["system"]["silentInstallService"] = false;
        State(detail).OnClickInstallStartBtn();
        // No Settle comes before this check, so the failure box must appear within the click
        // itself when the silent install service is reported as missing.
        Assert.Equal("应用安装失败", Text(Object.FindObjectOfType<MessageBoxUI>().gameObject, "Title").text);
    }

    [Fact]
    public void Purchase_LogsInOrdersBillsAndStaysUnpaid()
    {
        GameObject detail = Detail(203);
        // A price of 4.35 is shown as ￥4.35 and is passed to the order and bill calls as 435, the
        // price times 100.
        Device.Data["appDetails"]["203"]["price"] = 4.35;
        UnityAndroidBridge.GetAppDetailInfo(203);
        World.Settle();
        Assert.Equal("￥4.35", Button(detail));
        State(detail).OnClickInstallStartBtn();
        // Right after the click and before any Settle, a paid app puts the detail into login: the
        // logging-in flag is on, click detection is off and NEED_CHECK_PAY is stored as true.
        Assert.True(AppDetailUI.IsLogining);
        Assert.False(AppDetailUI.EnableClickDetect);
        Assert.True(Device.Preferences[ApplicationModel.NEED_CHECK_PAY] is bool b && b);
        World.Settle();
        Assert.Equal("openid-18201356", AppDetailUI.AccountInfo.OpenId);
        Assert.Contains("PaymentBridge.createAppPurchaseOrder(openid-18201356, 203, com.talririx.spacefarm, 435)", Device.Calls);
        Assert.StartsWith("order-", AppDetailUI.CurrentAppDetailInfo.OrderId);
        Assert.Contains("CommerceManager.CreateBill(" + AppDetailUI.CurrentAppDetailInfo.OrderId + ", 太空农场, openid-18201356, 435)", Device.Calls);
        Device.Calls.Clear();
        // A login callback played back by hand must produce a second purchase order for the same
        // account, app and amount.
        UnityCallback.Proxies["setAppSdkLoginCallback"].Invoke("appSdkLoginFinished", new object[] { true, "openid-18201356" });
        World.Settle();
        Assert.Contains("PaymentBridge.createAppPurchaseOrder(openid-18201356, 203, com.talririx.spacefarm, 435)", Device.Calls);

        // Hiding and showing the detail again makes it query the purchase result; the answer
        // leaves the app unpaid, so no auto download is set, the price stays on the button and
        // nothing is downloaded.
        detail.SetActive(false);
        detail.SetActive(true);
        World.Settle();
        Assert.True(Device.Called("PaymentBridge.queryAppPurchaseResult"));
        Assert.False(AppDetailUI.NeedAutoDownload);
        Assert.Equal("￥4.35", Button(detail));
        Assert.False(Device.Called("DownloadListBridge.downloadAppForThor"));
    }

    [Fact]
    public void Purchase_PaidAnswerFetchesTheDetailAgainToDownload()
    {
        Detail(204);
        Device.Calls.Clear();
        // A paid answer to the purchase query sets NeedAutoDownload and asks the device for the
        // app's detail again.
        UnityCallback.Proxies["setAppPurchaseQueryCallback"].Invoke("appPurchaseQueried", new object[] { true });
        World.Settle();
        Assert.True(AppDetailUI.NeedAutoDownload);
        Assert.Contains("ThorLauncherContentBridge.getAppDetailInfo(GetAppDetailInfo, 204)", Device.Calls);

        // An order answer of false, null and 0 must end in a 支付失败 message box.
        UnityCallback.Proxies["setAppPurchaseOrderCallback"].Invoke("appPurchaseOrderCreated", new object[] { false, null, 0 });
        World.Settle();
        Assert.Equal("支付失败", Text(Object.FindObjectOfType<MessageBoxUI>().gameObject, "Title").text);
    }
}
