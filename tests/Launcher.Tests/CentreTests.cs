/*
 * Tests the app and video centres opened from the desktop, and the content data that feeds them.
 * Open resets the world, fixes the remembered menu indexes, boots, builds scene 3 with the desktop
 * and one centre, clears the StaticValues centre references and clicks desktop tile 0 for apps or
 * tile 1 for videos; Titles then reads the visible item titles of one page. The tests cover
 * paging, menus, zones and categories, the local video scan, and how the play scene and stream are
 * chosen. One test works on VideoMainList3DContentData directly, without building a scene.
 */
using System.Collections.Generic;
using Client.ByAndroid.Data;
using Client.ByAndroid.Message;
using Client.Controller;
using Client.UI.Data;
using Client.UI.Model;
using Client.UI.Thor;
using Client.Util;
using com.mi.dlabs.vr.bridgeforunity.callback;
using Headset;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class CentreTests
{
    // The launcher scene with the desktop and the given centre, opened from its desktop tile.
    static GameObject Open(bool video)
    {
        World.Reset();
        // Both indexes are static and are set before Boot, so a value left by an earlier test
        // cannot change which menu a centre opens on; the tests expect 精选 for apps and 推荐 for
        // videos.
        VideoLauncherMenuModel.LastVideoMenuIndex = 1;
        AppLauncherMenuModel.LastAppMenuIndex = 0;
        World.Boot();
        World.Scene(3);
        Desktop();
        GameObject centre = Centre(video ? "VideoCenter" : "AppCenter", video);
        StaticValues.thorAppCenterUi = null;
        StaticValues.thorVideoCenterUi = null;
        VRAppListModel.Instance.OnClickAppIcon(video ? 1 : 0);
        World.Settle(40);
        return centre;
    }

    /// <summary>
    /// Looks at all PAGE_ITEM_NUM items of the page and keeps only the active ones, so a page
    /// holding one item gives a one-title list; if the page does not exist, Find returns null and
    /// the next Find throws.
    /// </summary>
    static List<string> Titles(GameObject centre, int page)
    {
        var titles = new List<string>();
        Transform p = centre.transform.Find("ScrollArea/Page (" + page + ")");
        for (int i = 0; i < ThorContentPageUI.PAGE_ITEM_NUM; i++)
        {
            GameObject item = p.Find("MarketingItem (" + i + ")").gameObject;
            if (item.activeSelf) titles.Add(Text(item, "Hover/Title").text);
        }
        return titles;
    }

    [Fact]
    public void AppCentre_MenuListsMorePagesCategoriesAndBack()
    {
        GameObject centre = Open(false);
        Assert.Equal(SceneUtil.UIType.AppLauncher, SceneUtil.CurrentUIType);
        Assert.False(StaticValues.IsVideoCenter);
        Assert.Equal("射击", Text(centre, "Menu/MenuItem1/Text").text);
        Assert.False(Active(centre, "Menu/MenuItem3"));
        Assert.Equal("精选", Text(centre, "Title").text);
        Assert.Equal(new[] { "星际射手", "深海漫游", "太空农场" }, Titles(centre, 0));
        // The menu enumerates seven slot bounds even though MenuItem3 is inactive, so the count is
        // of slots, not of visible entries.
        var bounds = AppLauncherMenuModel.Instance.GetMenuItemBoundsEnumerator();
        int slots = 0;
        while (bounds.MoveNext()) slots++;
        Assert.Equal(7, slots);
        Assert.IsType<AppResItem>(FirstItem());
        Assert.Equal(new[] { "音乐节奏" }, Titles(centre, 1));
        // After paging down, page 2 shows 飞行模拟, and the current list then reports that there is
        // nothing more to load.
        World.Click(centre.transform.Find("PageControl/PageDownBtn/NormalImage").gameObject);
        World.Settle();
        Assert.Equal(new[] { "飞行模拟" }, Titles(centre, 2));
        Assert.False(VideoListModelManager.Instance.CurrentVideoListModel.HasMore());

        // Choosing the 射击 category replaces the list: the title changes and page 0 holds only that
        // category's one app.
        centre.transform.Find("Menu/MenuItem1").GetComponent<ThorContentMenuItemUI>().OnClick();
        World.Settle();
        Assert.Equal("射击", Text(centre, "Title").text);
        Assert.Equal(new[] { "末日防线" }, Titles(centre, 0));

        // Back needs no Settle: right after the click, the desktop is current and shown and the
        // centre is hidden.
        World.Click(centre.transform.Find("BackButton").gameObject);
        Assert.Equal(SceneUtil.UIType.Desktop, SceneUtil.CurrentUIType);
        Assert.False(centre.activeSelf);
        Assert.True(ThorDesktopUI.Instance.gameObject.activeSelf);

        // The local app tab fills the app menu as the remote one does.
        AppLauncherMenuModel.Instance.ResetData((MainListContentAdapter)null);
        Client.ByAndroid.Bridge.UnityAndroidBridge.GetLocalApp3DMainTab();
        World.Settle();
        Assert.Equal("射击", AppLauncherMenuModel.Instance.GetMenuName(1));
    }

    /// <summary>
    /// Returns the online content of the first entry on page 0 of the current list model; the tests
    /// check its type to tell apps, videos and zones apart.
    /// </summary>
    static ContentItem FirstItem()
    {
        var e = VideoListModelManager.Instance.CurrentVideoListModel.GetContentEnumerator(0);
        e.MoveNext();
        return e.Current.OnlineContent;
    }

    [Fact]
    public void VideoCentre_OnlineListsPagingZonesAndCategoryBack()
    {
        GameObject centre = Open(true);
        Assert.True(StaticValues.IsVideoCenter);
        Assert.Equal("本地视频", Text(centre, "Menu/MenuItem0/Text").text);
        Assert.Equal("推荐", Text(centre, "Title").text);
        Assert.Equal(new[] { "极地航行", "云端之上", "城市夜景" }, Titles(centre, 0));
        Assert.IsType<VideoResItem>(FirstItem());
        Assert.Equal(new[] { "深海世界", "高空跳伞" }, Titles(centre, 1));
        World.Click(centre.transform.Find("PageControl/PageDownBtn/NormalImage").gameObject);
        World.Settle();
        Assert.Equal(new[] { "古城漫步" }, Titles(centre, 2));

        // Menu parent 3 switches to a zone list: page 0 holds two zone items and page 1 holds one,
        // and ZonePageIndex reads 2 afterwards.
        centre.GetComponent<ThorVideoCenterUI>().OnClickMenuParent(3);
        World.Settle();
        Assert.Equal(new[] { "极限运动", "海底世界" }, Titles(centre, 0));
        Assert.IsType<ZoneResItem>(FirstItem());
        Assert.Equal(new[] { "城市之光" }, Titles(centre, 1));
        Assert.Equal(2, ApplicationModel.ZonePageIndex);

        // Opening a zone item loads its content with LoadingCategoryOrZone set; Back then returns
        // to the zone list in the video launcher instead of the desktop.
        centre.transform.Find("ScrollArea/Page (0)/MarketingItem (0)").GetComponent<ThorMarketingItemUI>().OnClick();
        World.Settle();
        Assert.True(StaticValues.LoadingCategoryOrZone);
        Assert.Equal(new[] { "高空跳伞" }, Titles(centre, 0));
        World.Click(centre.transform.Find("BackButton").gameObject);
        World.Settle();
        Assert.Equal(SceneUtil.UIType.VideoLauncher, SceneUtil.CurrentUIType);
        Assert.Equal(new[] { "极限运动", "海底世界" }, Titles(centre, 0));
    }

    [Fact]
    public void MoreData_IgnoresStaleAnswersAndDoesNotRepeatAPendingRequest()
    {
        World.Reset();
        // No scene is built: the data object is made straight from the device's module 21, and its
        // first more-list is used as the answer.
        var item = new ContentItem(21, ContentItem.CONTENT_TYPE_CONTENT_CATEGORY);
        var main = new VideoMainList3DContent(Device.Java((Device.Data["modules"]["21"])), true);
        var data = new VideoMainList3DContentData(item, main);
        data.RequestMoreData();
        // A second request made while the first is still unanswered must not reach the device, so
        // only one more-list call is recorded.
        data.RequestMoreData();
        Assert.Single(Device.Calls.FindAll(c => c.StartsWith("ContentBridge.getRemoteVideo3DMoreList")));
        var more = new VideoMainList3DContent(Device.Java((Device.Data["moreLists"]["21"][0])), true);
        Assert.True(data.AppendContent(more, true, 5));
        // Appending the same answer a second time returns false; after both calls the total is 2
        // pages.
        Assert.False(data.AppendContent(more, true, 5));
        Assert.Equal(2, data.GetTotalPageNum());
    }

    [Fact]
    public void LocalVideos_ScanLoadRenameAndShowThumbnails()
    {
        GameObject centre = Open(true);
        // The LocalState objects are made children first, so they already exist when
        // LocalVideoDataStateBtn is added to their parent.
        World.Make("Launcher/LocalState/RefreshBtn", typeof(Image), typeof(Button));
        World.Make("Launcher/LocalState/loadingImage");
        World.Make("Launcher/LocalState", typeof(Client.UI.Extension.LocalVideoDataStateBtn));

        centre.GetComponent<ThorVideoCenterUI>().OnClickMenuParent(0);
        // Loading is flagged within the click, and one Step is enough for the loading image to
        // show; the image is hidden again once the scan and load have settled.
        Assert.True(ApplicationModel.isLoadingLocalVideoData);
        Engine.Step();
        Assert.True(Active(GameObject.Find("/Launcher"), "LocalState/loadingImage"));
        World.Settle();
        Assert.True(Device.Called("VideoBridge.startScanLocalVideo") && Device.Called("VideoBridge.startLoadLocalVideo"));
        Assert.IsType<LocalVideoListModel>(VideoListModelManager.Instance.CurrentVideoListModel);
        Assert.Equal(new[] { "海边日落", "全景雪山", "丛林探险" }, Titles(centre, 0));
        Assert.False(Active(GameObject.Find("/Launcher"), "LocalState/loadingImage"));
        Assert.Equal("01:02:05", Text(centre.transform.Find("ScrollArea/Page (0)/MarketingItem (1)").gameObject, "Hover/Duration").text);
        Assert.Equal(64, centre.transform.Find("ScrollArea/Page (0)/MarketingItem (0)/Image").GetComponent<Image>().sprite.texture.width);

        // A copy of the first local video with a new name, sent through the change callback, must
        // retitle the first tile.
        var renamed = (JObject)Device.Data["localVideos"][0].DeepClone();
        renamed["name"] = "海边日落(改)";
        UnityCallback.Proxies["setLocaVideolLoadCallback"].Invoke("localVideoInfoChanged", new object[] { JavaBean.Of(new JArray(renamed)) });
        World.Settle();
        Assert.Equal("海边日落(改)", Titles(centre, 0)[0]);
    }

    [Fact]
    public void PlayLocalVideo_UsesItsPatternForTheSceneAndCountsThePlayMode()
    {
        GameObject centre = Open(true);
        centre.GetComponent<ThorVideoCenterUI>().OnClickMenuParent(0);
        World.Settle();
        centre.transform.Find("ScrollArea/Page (0)/MarketingItem (1)").GetComponent<ThorMarketingItemUI>().OnClick();
        // Playing the second local video must reach the 360 scene, turn on 360 cinema mode and add
        // one count to the 360 play statistic.
        Assert.True(Engine.RunUntil(() => SceneUtil.Is360Scene, 200));
        Assert.EndsWith("502.mp4", ApplicationModel.videoPath);
        Assert.True(ApplicationModel.is360CinemaMode);
        Assert.Equal(1, Device.Statistics["category_player/playmod_360"]);

        // A pattern saved for a path comes back from loadVideo; a path that was never saved gives
        // the default m_videoType.
        ApplicationModel.SaveLocalVideoPattern(ApplicationModel.videoPath, Video.TYPE_LEFT_RIGHT | 1);
        Assert.Equal(Video.TYPE_LEFT_RIGHT | 1, ApplicationModel.loadVideo(ApplicationModel.videoPath));
        Assert.Equal(ApplicationModel.m_videoType, ApplicationModel.loadVideo("/no/such/video.mp4"));
    }

    [Fact]
    public void PlayOnlineVideo_PicksTheStreamByDefinitionAndNetwork()
    {
        GameObject centre = Open(true);
        // Definition 2 first gives the 4k stream; with wifi off, definition 2 gives 2k while
        // definition 1 still gives 4k, and stream 101 leaves the path unchanged.
        ApplicationModel.videoDefinition = 2;
        centre.transform.Find("ScrollArea/Page (0)/MarketingItem (1)").GetComponent<ThorMarketingItemUI>().OnClick();
        Assert.True(Engine.RunUntil(() => SceneUtil.Is360Scene, 200));
        Assert.Equal("http://stream.talririx.example/102_4k.m3u8", ApplicationModel.videoPath);
        Assert.NotNull(ApplicationModel.VideoData.StreamUrlData);

        Device.Data["system"]["wifi"] = false;
        World.Make("ElmeDor");
        ApplicationModel.OnPlayOnlineVideo(Device.Java((Device.Data["streams"]["102"])));
        Assert.Equal("http://stream.talririx.example/102_2k.m3u8", ApplicationModel.videoPath);
        ApplicationModel.videoDefinition = 1;
        ApplicationModel.OnPlayOnlineVideo(Device.Java((Device.Data["streams"]["102"])));
        Assert.Equal("http://stream.talririx.example/102_4k.m3u8", ApplicationModel.videoPath);
        string before = ApplicationModel.videoPath;
        ApplicationModel.OnPlayOnlineVideo(Device.Java((Device.Data["streams"]["101"])));
        Assert.Equal(before, ApplicationModel.videoPath);

        // With 360° saved as the play mode, a plain item still plays flat and a 180° one in the sphere.
        World.Settle();
        // The saved mode is read through LoadSavedVideoType before the plays; each play is then
        // checked by its scene and by a single count in its play-mode statistic.
        Device.Preferences["playMode"] = 1 | Video.TYPE_360;
        ApplicationModel.LoadSavedVideoType();
        World.Make("ElmeDor");
        ApplicationModel.PlayOnlineVideo(new VideoResItem(Device.Java(Device.Data["modules"]["21"]["pageList"][0]["contentList"][0])));
        Assert.True(Engine.RunUntil(() => SceneUtil.IsHomeScene, 200));
        Assert.Equal(1, Device.Statistics["category_player/playmod_sq"]);
        World.Make("ElmeDor");
        ApplicationModel.PlayOnlineVideo(new VideoResItem(Device.Java(Device.Data["moreLists"]["21"][1]["pageList"][0]["contentList"][0])));
        Assert.True(Engine.RunUntil(() => SceneUtil.Is360Scene, 200));
        Assert.True(ApplicationModel.is180CinemaMode);
        Assert.Equal(1, Device.Statistics["category_player/playmod_180"]);
    }
}
