/*
 * Checks the download centre, the video download buttons and the recommendation TV against a
 * booted launcher world. Each test sets up the launcher first, then requests lists or the main tab
 * through UnityAndroidBridge. It then settles or steps the engine so the answers reach the models
 * and UI before asserting. Device.Data is edited before a bridge call to change what the next
 * answer carries. Device.Calls and Device.Statistics record what reached the device side, and the
 * assertions find UI state by object paths under each panel.
 */
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.UI.Data;
using Client.UI.Extension;
using Client.UI.Message;
using Client.UI.Model;
using Client.UI.Thor;
using Client.Util;
using Headset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class DownloadTests
{
    /// <summary>
    /// Resets, boots, loads scene 3 and builds the desktop, in that order, so each test in this
    /// class starts from the same launcher state.
    /// </summary>
    static void Launcher()
    {
        World.Reset();
        World.Boot();
        World.Scene(3);
        Desktop();
    }

    /// <summary>
    /// Tiles sit under &lt;panel&gt;/ScrollRect/Item&lt;i&gt;. Transform.Find returns null for a
    /// path that does not exist, so an index with no tile throws on .gameObject instead of
    /// returning null.
    /// </summary>
    static GameObject Item(GameObject centre, string panel, int i) { return centre.transform.Find(panel + "/ScrollRect/Item" + i).gameObject; }

    [Fact]
    public void DownloadCentre_TabsResumeProgressAndOpenDownloadedItems()
    {
        Launcher();
        // The child image is made before the parent that carries the ring component, which is the
        // order these tests use for every UI they build.
        World.Make("StatusBar/Download/Image", typeof(Image));
        var ring = World.Make("StatusBar/Download", typeof(Image), typeof(Button), typeof(DownloadStatusNew)).GetComponent<DownloadStatusNew>();
        // Both lists are requested before a single Settle, which lets both answers reach
        // DownloadListModel before the centre is built.
        UnityAndroidBridge.GetVideoDownloadList();
        UnityAndroidBridge.GetAppDownloadList();
        World.Settle();
        GameObject centre = DownloadCenter().gameObject;
        Engine.Step();
        // Back returns to the desktop, so the ring click further down is what opens the centre
        // again.
        World.Click(centre.transform.Find("BackButton").gameObject);
        Assert.Equal(SceneUtil.UIType.Desktop, SceneUtil.CurrentUIType);
        // With downloadSeconds at 10, the test expects the ring to fill to 0.4 after Settle(40)
        // and the paused item to read 40%, so the ring and the item show the same progress.
        Device.Data["system"]["downloadSeconds"] = 10;

        ring.OnClickDownloadButton();
        World.Settle(40);
        Assert.Equal(SceneUtil.UIType.DownloadCenter, SceneUtil.CurrentUIType);
        Assert.Equal(0.4f, GameObject.Find("StatusBar/Download/Image").GetComponent<Image>().fillAmount, 2);
        // While the centre is showing, both the ring's button and its image are expected to be
        // disabled.
        Assert.False(ring.GetComponent<Button>().enabled || ring.GetComponent<Image>().enabled);
        Assert.True(Active(centre, "DownloadingPanel") && !Active(centre, "DownloadedPanel"));
        GameObject paused = Item(centre, "DownloadingPanel", 0);
        Assert.Equal("深海世界", paused.GetComponent<ThorDownloadingItemUI>().Title.text);
        Assert.Equal("40%", Text(paused, "Content/Progress/Text").text);
        // Only the first downloading tile is expected to be active.
        Assert.False(Active(centre, "DownloadingPanel/ScrollRect/Item1"));
        paused.GetComponent<ThorDownloadingItemUI>().OnHoverIn();
        Assert.True(Active(paused, "HoverObject/ResumeBtn"));

        // The first click on request 105 sets its status to 1 and moves its progress off 40%. A
        // second click sets the status to 4. Both statuses are compared as raw ints.
        paused.GetComponent<ThorDownloadingItemUI>().OnClick();
        World.Settle(80);
        Assert.Equal(1, (int)DownloadListModel.Instance.FindDownloadRequest(105).DownloadStatus);
        Assert.NotEqual("40%", Text(paused, "Content/Progress/Text").text);
        paused.GetComponent<ThorDownloadingItemUI>().OnClick();
        Assert.Equal(4, (int)DownloadListModel.Instance.FindDownloadRequest(105).DownloadStatus);

        // Menu index 1 switches to the downloaded tab. The app tile records a UtilsBridge.startApp
        // call, and the video tile must reach the home scene with a path ending in 104.mp4.
        centre.GetComponent<ThorDownloadCenterUI>().OnClickMenuParent(1);
        Assert.True(Active(centre, "DownloadedPanel") && !Active(centre, "DownloadingPanel"));
        Assert.Equal("已下载", Text(Item(centre, "DownloadedPanel", 0), "Hover/DownloadedText").text);
        Assert.Equal("已安装", Text(Item(centre, "DownloadedPanel", 1), "Hover/DownloadedText").text);
        Item(centre, "DownloadedPanel", 1).GetComponent<ThorDownloadedItemUI>().OnClick();
        Assert.Contains("UtilsBridge.startApp(com.talririx.deepsea)", Device.Calls);
        Item(centre, "DownloadedPanel", 0).GetComponent<ThorDownloadedItemUI>().OnClick();
        // RunUntil gives up after 200 steps. Engine.Errors is joined into the failure message so a
        // failed run shows why the home scene was not reached.
        bool home = Engine.RunUntil(() => SceneUtil.IsHomeScene, 200);
        Assert.True(home, string.Join("\n", Engine.Errors));
        Assert.EndsWith("104.mp4", ApplicationModel.videoPath);
    }

    [Fact]
    public void DownloadCentre_OpensOnTheDownloadedTabWhenNothingIsDownloading()
    {
        Launcher();
        // Setting the second download's status to 8 before the lists load leaves nothing
        // downloading, so the total percent is 100 and the centre opens on the downloaded tab.
        Device.Data["downloads"][1]["downloadStatus"] = 8;
        UnityAndroidBridge.GetVideoDownloadList();
        UnityAndroidBridge.GetAppDownloadList();
        World.Settle();
        Assert.Equal(0, DownloadListModel.Instance.DownloadingItemCount);
        Assert.Equal(100, DownloadListModel.Instance.calcTotalDownloadPercent());
        GameObject centre = DownloadCenter().gameObject;
        SceneUtil.Show(SceneUtil.UIType.DownloadCenter);
        Engine.Step();
        Assert.True(Active(centre, "DownloadedPanel") && !Active(centre, "DownloadingPanel"));
        // The downloading panel holds no items, and its background image is expected active. The
        // same check on the downloaded panel follows once that list is cleared.
        Assert.True(Active(centre, "DownloadingPanel/BackgroundImage"));

        // The shown list changes: the first tile now holds the app, then the list empties.
        var downloads = (Newtonsoft.Json.Linq.JArray)Device.Data["downloads"];
        // Removing index 0 twice drops the first two entries, because each removal shifts the rest
        // down.
        downloads.RemoveAt(0);
        downloads.RemoveAt(0);
        UnityAndroidBridge.GetVideoDownloadList();
        UnityAndroidBridge.GetAppDownloadList();
        World.Settle();
        Assert.Equal("已安装", Text(Item(centre, "DownloadedPanel", 0), "Hover/DownloadedText").text);
        // Clear empties the same JArray in place, so the next two bridge answers carry an empty
        // list.
        downloads.Clear();
        UnityAndroidBridge.GetVideoDownloadList();
        UnityAndroidBridge.GetAppDownloadList();
        World.Settle();
        Assert.True(Active(centre, "DownloadedPanel/BackgroundImage"));
    }

    /// <summary>
    /// Builds the first content of the first launcher page. In RulesTests, passing false turns this
    /// entry into an AppResItem, so the true here is what yields a VideoResItem. The cast throws on
    /// any other class.
    /// </summary>
    static VideoResItem Video101() { return (VideoResItem)ContentItem.CreateContentItem(Device.Java(Device.Data["launcherTab"]["pageList"][0]["contentList"][0]), true); }

    [Fact]
    public void DownloadVideo_FromTileAndPlayerButtonFollowsItsState()
    {
        Launcher();
        // The tile is looked up before the main tab loads, and the same Transform is read again
        // after the answer settles.
        Transform tile = GameObject.Find("Launcher/Desktop/ScrollArea/Page/MarketingItem (0)").transform;
        UnityAndroidBridge.GetDesktopRemoteMainTab();
        World.Settle();
        World.Make("Player/DownloadProgressImage/Text", typeof(Text));
        World.Make("Player/DownloadProgressImage", typeof(Image), typeof(RadialSlider));
        World.Make("Player/DownloadFinishImage");
        World.Make("Player/DownloadBtn", typeof(Image), typeof(Button));
        World.Make("Player/PlayBtn", typeof(Image), typeof(Button));
        // The player is bound to the same content as tile 0, so one download drives both the
        // tile's state and the player's state.
        var player = World.Add<PlayerDownloadStateBtn>("Player");
        player.BindVideo(new Video { OnlineContent = Video101() });
        Assert.True(Active(player.gameObject, "DownloadBtn"));
        Assert.True(Active(tile.gameObject, "Hover/DownloadState/DownloadBtn"));

        tile.GetComponent<ThorMarketingItemUI>().OnHoverIn();
        World.Click(tile.Find("Hover/DownloadState/DownloadBtn").gameObject);
        // Twenty settle steps are enough for the downloading text. RunUntil then allows up to 300
        // steps for the downloaded text.
        World.Settle(20);
        Assert.True(Active(tile.gameObject, "Hover/DownloadState/DownloadingText"));
        Assert.True(Engine.RunUntil(() => Active(tile.gameObject, "Hover/DownloadState/DownloadedText"), 300));
        World.Settle();
        Assert.False(Active(player.gameObject, "DownloadBtn"));
        // Once the video is downloaded, the player hides its download button and the play button
        // is expected at x = -60.
        Assert.Equal(-60, player.transform.Find("PlayBtn").localPosition.x);

        // With the network off, a direct DownloadVideo call must queue a toast. Dequeue removes
        // that toast, and its text is the expected network message.
        Device.Data["system"]["network"] = false;
        UnityAndroidBridge.DownloadVideo(Video101());
        World.Settle();
        Assert.True(UIToastQueue.HasNewMessage());
        Assert.Equal("网络不可用", UIToastQueue.Dequeue());
    }

    [Fact]
    public void RecommendationTV_CyclesTexturesAndPlaysTheShownVideo()
    {
        Launcher();
        // The TV is made after Launcher, and its recommendations come from the main tab answer
        // that follows. The list is expected to hold two items.
        ThorTV tv = World.Make("TV", typeof(MeshRenderer), typeof(ThorTV)).GetComponent<ThorTV>();
        UnityAndroidBridge.GetDesktopRemoteMainTab();
        World.Settle();
        Assert.Equal(2, TVRecommandModel.Instance.GetRecommandList().Count);
        // Fifteen seconds of run time must put a texture on the TV's material, and that texture is
        // expected to be 64 pixels wide.
        Engine.RunSeconds(15);
        Material screen = tv.GetComponent<MeshRenderer>().material;
        Assert.NotNull(screen.mainTexture);
        Assert.Equal(64, screen.mainTexture.width);
        // A list of one item still shows it.
        ((Newtonsoft.Json.Linq.JArray)Device.Data["recommend"]["recommendDataList"]).RemoveAt(1);
        UnityAndroidBridge.GetDesktopRemoteMainTab();
        World.Settle();
        // A second TV, made after the list shrinks to one item, must still get a texture.
        ThorTV single = World.Make("TV1", typeof(MeshRenderer), typeof(ThorTV)).GetComponent<ThorTV>();
        Engine.RunSeconds(15);
        Assert.NotNull(single.GetComponent<MeshRenderer>().material.mainTexture);

        // Clicking the first TV requests a stream URL from VideoBridge and counts one watch-TV
        // statistic.
        tv.OnClick();
        World.Settle();
        Assert.True(Device.Called("VideoBridge.getVideoStreamUrl"));
        Assert.Equal(1, Device.Statistics["category_launcher/key_launcher_watch_tv"]);
    }
}
