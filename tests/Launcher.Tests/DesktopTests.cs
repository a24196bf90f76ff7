/*
 * Tests the launcher desktop: the installed-app grid, the recommendation tiles, and scrolling and
 * paging. Launcher resets the world, optionally appends extra apps to the device's app list,
 * boots, requests the local app summaries, the installed apps and the desktop's remote tab, then
 * settles. It then builds scene 3 with the desktop and settles again, so the grid and tiles are
 * filled before a test reads them.
 */
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.UI.Data;
using Client.Controller;
using Client.UI.Model;
using Client.UI.Thor;
using Client.Util;
using Headset;
using TalriRix.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class DesktopTests
{
    static ThorDesktopUI Launcher(int moreApps = 0)
    {
        World.Reset();
        // Extra apps are added before Boot, so the device reports them from the first request;
        // each gets its own name and package, App0, App1 and so on.
        for (int i = 0; i < moreApps; i++)
            ((Newtonsoft.Json.Linq.JArray)Device.Data["apps"]).Add(new Newtonsoft.Json.Linq.JObject { ["appName"] = "App" + i, ["appVersionCode"] = 1, ["appPackageName"] = "com.example.app" + i, ["icon"] = "images/app_icon.png" });
        World.Boot();
        UnityAndroidBridge.getLocalAppSummaryInfoList();
        UnityAndroidBridge.GetLocalInstalledAppInfo();
        UnityAndroidBridge.GetDesktopRemoteMainTab();
        World.Settle();
        World.Scene(3);
        ThorDesktopUI desktop = Desktop();
        World.Settle();
        return desktop;
    }

    [Fact]
    public void DesktopAppGrid_ShowsInstalledAppsWithIconsAndStartsApp()
    {
        ThorDesktopUI desktop = Launcher();
        Transform grid = desktop.transform.Find("ScrollArea/VrApp");
        Assert.True(grid.Find("App4").gameObject.activeSelf);
        Assert.False(grid.Find("App5").gameObject.activeSelf);
        Image icon = grid.Find("App2/ImageContainer/Image").GetComponent<Image>();
        Assert.Equal(64, icon.sprite.texture.width);
        // The older app page moves its items by the offset it is given.
        World.Make("Apps/App0/ImageContainer/Image", typeof(Image));
        World.Make("Apps/App0/Text", typeof(Text));
        World.Make("Apps/App0", typeof(Client.UI.View.AppItemUI));
        var apps = World.Add<Client.UI.View.InfiniteContentPageUI>("Apps");
        Engine.Step();
        Vector3 before = apps.transform.GetChild(0).position;
        apps.SetOffsetY(0.2f);
        Assert.NotEqual(before, apps.transform.GetChild(0).position);

        // Deleting an app takes it off the grid at once, without Settle, which empties the last
        // filled slot.
        VRAppListModel.Instance.OnAppDeleted("com.talririx.cinema");
        Assert.False(grid.Find("App4").gameObject.activeSelf);

        grid.Find("App3").GetComponent<ThorAppItemUI>().OnClick();
        World.Settle(30);
        Assert.Contains("UtilsBridge.startApp(com.talririx.deepsea)", Device.Calls);
        Assert.False(desktop.gameObject.activeSelf || SceneUtil.IsDesktop);

        // The headset brings the launcher forward: the desktop shows again, fading in.
        CallByAndroid.Instance.openTarget("launcher");
        // After three frames the desktop is back but still fading; 0.6 more seconds bring its
        // alpha to exactly 1.
        Engine.Run(3);
        Assert.True(desktop.gameObject.activeSelf && desktop.GetComponent<CanvasGroup>().alpha < 1);
        Engine.RunSeconds(0.6f);
        Assert.Equal(1f, desktop.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void DesktopRecommendations_ShowTilesAndOpenWhatTheyHold()
    {
        ThorDesktopUI desktop = Launcher();
        Transform page = desktop.transform.Find("ScrollArea/Page");
        GameObject video = page.Find("MarketingItem (0)").gameObject, app = page.Find("MarketingItem (1)").gameObject;
        Assert.Equal("极地航行", Text(video, "Hover/Title").text);
        Assert.Equal("03:05", Text(video, "Hover/Duration").text);
        // A price shows as ¥, a space and two decimals, and a free app shows 免费; this tile also
        // shows its sale tag.
        Assert.Equal("¥ 6.00", Text(app, "Hover/SaleBackground/SalePrice").text);
        Assert.True(Active(app, "Hover/SaleTag"));
        Assert.Equal("纪录片", Text(page.Find("MarketingItem (2)").gameObject, "CateText").text);
        Assert.Equal("免费", Text(page.Find("MarketingItem (4)").gameObject, "Hover/PriceBackground/Price").text);
        Assert.NotNull(page.Find("MarketingItem (3)/CateImage").GetComponent<Image>().sprite);
        Assert.NotNull(video.transform.Find("Image").GetComponent<Image>().sprite);
        Assert.True(Active(video, "Hover/DownloadState/DownloadBtn"));
        // The zone tile rebound to a category and back shows its logo, then to a local video its title.
        var tile = page.Find("MarketingItem (3)").GetComponent<ThorMarketingItemUI>();
        // After binding content entry 2 and then entry 3 of the tab's list, the zone logo is fully
        // opaque, with alpha 1.
        foreach (int i in new[] { 2, 3 })
            tile.BindVideo(new Video { OnlineContent = ContentItem.CreateContentItem(Device.Java(Device.Data["launcherTab"]["pageList"][0]["contentList"][i]), true) });
        Assert.Equal(1f, tile.transform.Find("CateImage").GetComponent<Image>().color.a);
        // A video with only a name set makes the tile hide its category text and logo and show the
        // title instead.
        tile.BindVideo(new Video { Name = "海边日落" });
        Assert.False(Active(tile.gameObject, "CateText") || Active(tile.gameObject, "CateImage"));
        Assert.True(Active(tile.gameObject, "Hover/Title"));

        page.Find("MarketingItem (2)").GetComponent<ThorMarketingItemUI>().OnClick();
        World.Settle();
        var videos = VideoListModelManager.Instance.CurrentVideoListModel.GetContentEnumerator(0);
        // The category tile opens a list of exactly two videos: two MoveNext calls succeed and the
        // third fails.
        Assert.True(videos.MoveNext() && videos.MoveNext() && !videos.MoveNext());
        Assert.True(StaticValues.LoadingCategoryOrZone);
        app.GetComponent<ThorMarketingItemUI>().OnClick();
        Assert.Equal(201, AppDetailUI.CurrentAppID);
        Assert.True(Device.Called("ThorLauncherContentBridge.getAppDetailInfo"));

        video.GetComponent<ThorMarketingItemUI>().OnClick();
        Assert.True(Engine.RunUntil(() => SceneUtil.IsHomeScene, 200));
        Assert.Equal("http://stream.talririx.example/101_4k.m3u8", ApplicationModel.videoPath);
    }

    [Fact]
    public void ScrollingAndPaging_MoveTheDesktopAndKeepItsPosition()
    {
        // Four extra apps make the desktop taller than one page, so the scroll bar shows and
        // paging down is offered while paging up is not.
        ThorDesktopUI desktop = Launcher(4);
        Transform area = desktop.transform.Find("ScrollArea");
        var bar = desktop.transform.Find("ScrollSlider").GetComponent<ThorDesktopScrollBarUI>();
        Transform pages = desktop.transform.Find("PageControl");
        Engine.Step();
        Assert.True(bar.gameObject.activeSelf);
        Assert.False(bar.HasUpPage);
        Assert.True(pages.Find("PageDownBtn/NormalImage").gameObject.activeSelf);

        World.Click(pages.Find("PageDownBtn/NormalImage").gameObject);
        World.Settle();
        Assert.True(area.localPosition.y > 40);
        Assert.True(bar.HasUpPage);
        Assert.True(pages.Find("PageUpBtn/NormalImage").gameObject.activeSelf);

        float y = area.localPosition.y;
        // A touch-pad delta of (0, 1) held for one Step scrolls the area back down; the delta is
        // set to zero before settling so that later frames do not keep scrolling.
        InputManager.ControllerState = new ControllerState { TouchPadDelta = new Vector2(0, 1) };
        Engine.Step();
        InputManager.ControllerState.TouchPadDelta = Vector2.zero;
        World.Settle();
        Assert.True(area.localPosition.y < y);

        // With RecordNow set, one Step records where the area is; after the area is moved to zero,
        // Bind with the window height and 600 must put it above zero again.
        bar.RecordNow = true;
        Engine.Step();
        area.localPosition = Vector3.zero;
        bar.Bind(area, ThorDesktopUI.WINDOW_HEIGHT, 600);
        Assert.True(area.localPosition.y > 0);
    }
}
