/*
 * Boots the start scene with World, enables StartSceneScript and adds an AppInstance, then checks
 * the startup path. The engine must reach the launcher, the device bridges for the remote main tab
 * and the video download list must have been called, and the video, app, market and download
 * models must be filled. After Engine.Quit the test reads back the abnormal-quit preference.
 */
using Client.UI.Model;
using Client.Util;
using Headset;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// World.Reset and Boot run first, and deviceFile, when given, is passed to Reset.
    /// StartSceneScript is then enabled and gets its default texture before AppInstance is added.
    /// </summary>
    static void Start(string deviceFile = null)
    {
        World.Reset(deviceFile);
        World.Boot();
        StartSceneScript start = Object.FindObjectOfType<StartSceneScript>();
        start.enabled = true;
        start.defaultTexture = Resources.Load<Texture2D>("Textures/UI/default_texture");
        World.Add<AppInstance>("AppInstance");
    }

    [Fact]
    public void StartUp_LoggedIn_RequestsDataFillsModelsAndLoadsLauncher()
    {
        Start();
        // RunUntil gives back false when SceneUtil.IsLauncher has not become true within the limit
        // of 100, and that fails the test.
        Assert.True(Engine.RunUntil(() => SceneUtil.IsLauncher, 100));
        World.Settle();
        Assert.True(Device.Called("ThorLauncherContentBridge.getLauncherRemoteMainTab"));
        Assert.True(Device.Called("DownloadListBridge.getVideoDownloadList"));
        Assert.Equal(3, ApplicationModel.VideoCount);
        var apps = VRAppListModel.Instance.GetContentEnumerator();
        int count = 0;
        while (apps.MoveNext()) count++;
        Assert.Equal(2 + 3, count);
        Assert.Equal(1, VrDesktopMarketListModel.Instance.GetTotalPageNum());
        Assert.Equal(1, DownloadListModel.Instance.DownloadingItemCount);
        Assert.Equal(2, DownloadListModel.Instance.DownloadedItemCount);
        Assert.NotNull(ApplicationModel.AppList);

        Engine.Quit();
        Assert.Equal(false, Device.Preferences[ApplicationModel.LAST_QUIT_ABNORMAL]);
    }
}
