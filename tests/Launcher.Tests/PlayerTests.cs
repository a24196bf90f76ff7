/*
 * Checks the in-headset video player: the overlay, the settings, volume, brightness and light,
 * recenter and lock, buffering, network prompts, leaving to the launcher, and the in-player local
 * list. Play resets and boots the world and loads the local video list. It then loads either a
 * fixed local file or an online Video fed with a stream's data, updates cinema mode, loads the
 * player scene and returns the MovieUI after a short settle. MediaPlayerCtrl.Instance is read
 * through Media on every use because several steps replace or clear the player. Engine.SceneLoaded
 * handlers rebuild UI when a step loads a new scene.
 */
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Message;
using Client.Controller;
using Client.UI;
using Client.UI.Common;
using Client.UI.Data;
using Client.UI.Disc;
using Client.UI.Extension;
using Client.UI.Message;
using Client.Util;
using Headset;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class PlayerTests
{
    // The player scene playing a local video (or, online, video 101's stream).
    static MovieUI Play(bool online = false, int scene = 1, string stream = "101")
    {
        World.Reset();
        World.Boot();
        // Local videos are requested and settled first. The in-player list test later expects
        // their names and durations.
        UnityAndroidBridge.StartLoadLocalVideo();
        World.Settle(5);
        // Definition 2 is set before any video loads. The buffering test lowers it to 1 after Play
        // returns.
        ApplicationModel.videoDefinition = 2;
        if (online)
        {
            // The video ID comes from the stream key, so stream "108" gives ID 108. IsStream and
            // the 185000 ms duration are set here rather than read from the stream data, and
            // PlayerSettings later waits for that same duration.
            ApplicationModel.VideoData = new Video { Name = "极地航行", VideoID = int.Parse(stream), IsStream = true, DurationInMillisecond = 185000 };
            World.Make("ElmeDor");
            ApplicationModel.OnPlayOnlineVideo(Device.Java(Device.Data["streams"][stream]));
        }
        else
        {
            ApplicationModel.loadVideo("/storage/emulated/0/TALRIRIX/video/501.mp4");
        }
        // Cinema mode is updated after the path is set and before the scene loads.
        ApplicationModel.UpdateCinemaMode();
        World.Scene(scene);
        MovieUI ui = Player(scene == 2);
        World.Settle(3);
        return ui;
    }

    /// <summary>
    /// Reads the current instance on every access, because a definition change waits for it to
    /// become null and a source change waits for a different one.
    /// </summary>
    static MediaPlayerCtrl Media { get { return MediaPlayerCtrl.Instance; } }

    [Fact]
    public void PlayerOverlay_ShowsTitleTimesPlayPauseAndSeeks()
    {
        MovieUI ui = Play();
        // The overlay starts hidden, and a pointer-up on the controller shows it.
        Assert.False(ui.gameObject.activeSelf);
        VideoController.Instance.OnPointerUp();
        // The MediaState buttons are made after the overlay opens. The PauseBtn and PlayBtn checks
        // below depend on them.
        World.Make("MovieUI/MainPanel/MediaState/PlayBtn", typeof(Image), typeof(Button));
        World.Make("MovieUI/MainPanel/MediaState/PauseBtn", typeof(Image), typeof(Button));
        World.Make("MovieUI/MainPanel/MediaState", typeof(MediaStateBtn));
        Assert.True(ui.Visible);
        Assert.Equal("海边日落", Text(ui.gameObject, "MainPanel/MovieTitle").text);
        // The local file is 125 s long, which the overlay shows as 02:05. The seek checks below
        // use that length.
        Assert.Equal("02:05", Text(ui.gameObject, "MainPanel/TotalTime").text);

        Engine.RunSeconds(2);
        Slider slider = ui.GetProgressControl().GetComponent<Slider>();
        // Two seconds in, the seek reads 1900–2200 ms. The slider matches 2000 / 125000 = 0.016,
        // which falls inside 0.014–0.018.
        Assert.InRange(Media.GetSeekPosition(), 1900, 2200);
        Assert.InRange(slider.value, 0.014f, 0.018f);
        Assert.Equal("00:02", Text(ui.gameObject, "MainPanel/CurrentTime").text);
        Assert.True(Active(ui.gameObject, "MainPanel/MediaState/PauseBtn"));

        World.Click(GameObject.Find("MovieUI/MainPanel/MediaState/PauseBtn"));
        Engine.Step();
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        Assert.True(Active(ui.gameObject, "MainPanel/MediaState/PlayBtn"));

        // The bar sits at x = 0 and the reticle at x = 0.75 on the same plane. Releasing there
        // seeks to 0.75 × 125000 = 93750 ms and sets the state back to PLAYING, even though
        // playback was paused.
        ui.GetProgressControl().transform.position = new Vector3(0, 0, 2);
        LaserPointer.Instance.Reticle.transform.position = new Vector3(0.75f, 0, 2);
        ui.GetProgressControl().OnPointerUp(new PointerEventData());
        Assert.InRange(Media.GetSeekPosition(), 93700, 93800);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        Engine.Step();
        Assert.Equal(0.75f, slider.value, 2);

        // Six idle seconds hide the overlay again.
        Engine.RunSeconds(6);
        Assert.False(ui.Visible);

        // A live stream has no duration: the player says so when prepared, and a seek leaves it.
        ui = Play(true, stream: "108");
        // The no-seek toast is queued when the live stream is prepared, before any seek is tried.
        Assert.Equal("视频直播无法执行跳转操作", UIToastQueue.Dequeue());
        ui.Show(true);
        Engine.Step();
        ui.GetProgressControl().transform.position = new Vector3(0, 0, 2);
        // A release on the bar then keeps the seek within the first second and queues no new
        // toast.
        ui.GetProgressControl().OnPointerUp(new PointerEventData());
        World.Settle(3);
        Assert.InRange(Media.GetSeekPosition(), 0, 1000);
        Assert.False(UIToastQueue.HasNewMessage());
    }

    [Fact]
    public void PlayerSettings_PlayModeDefinitionAndSource()
    {
        // The settings panel replaces the main panel, and plain 2D is the selected mode at the
        // start.
        MovieUI ui = Play();
        ui.Show(true);
        World.Click(ui.SettingButton.gameObject);
        Assert.True(ui.SettingPanel.gameObject.activeSelf && !ui.MainPanel.gameObject.activeSelf);
        Assert.Equal(UIUtil.BUTTON_SELECTED_COLOR, ui.Normal2DBtn.GetComponent<Image>().color);

        // Choosing left-right 3D stores 1 | TYPE_LEFT_RIGHT under the file path in
        // Device.Preferences and counts one play-mode statistic.
        World.Click(ui.LeftRight3DBtn.gameObject);
        Assert.Equal(MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT, ApplicationModel.StereoMode);
        Assert.Equal(1 | Video.TYPE_LEFT_RIGHT, Device.Preferences["/storage/emulated/0/TALRIRIX/video/501.mp4"]);
        Assert.Equal(1, Device.Statistics["category_player/playmod_sq_lr"]);
        World.Click(ui.NormalFullViewBtn.gameObject);
        // Full view must switch to the 360 scene within 200 steps.
        Assert.True(Engine.RunUntil(() => SceneUtil.Is360Scene, 200));

        ui = Play(true);
        World.Make("Bps/Auto", typeof(Image), typeof(Button));
        World.Make("Bps/Standard", typeof(Image), typeof(Button));
        World.Make("Bps/High", typeof(Image), typeof(Button));
        World.Make("Bps", typeof(VideoBpsPanel));
        // Clicking child 1 of Bps switches the path to the 2k stream, stores definition 0 and
        // clears the current player.
        World.Click(GameObject.Find("Bps").transform.GetChild(1).gameObject);
        Assert.Equal("http://stream.talririx.example/101_2k.m3u8", ApplicationModel.videoPath);
        Assert.Equal(0, Device.Preferences[ApplicationModel.VIDEO_DEFINITION]);
        Assert.True(Engine.RunUntil(() => MediaPlayerCtrl.Instance == null, 100));

        ui = Play(true);
        for (int i = 0; i < 3; i++) World.Make("Source/Btn" + i + "/Text", typeof(Text));
        for (int i = 0; i < 3; i++) World.Make("Source/Btn" + i, typeof(Image), typeof(Button));
        World.Make("Source", typeof(VideoSourceUrlSelectPanel));
        // With stream 101's sources, the second button carries the expected label and the third is
        // hidden.
        Assert.Equal("备用源", Text(GameObject.Find("Source"), "Btn1/Text").text);
        Assert.False(Active(GameObject.Find("Source"), "Btn2"));
        // Changing the source loads a scene, so this handler rebuilds the player. The wait then
        // needs a new MediaPlayerCtrl whose duration is the 185000 set in Play.
        Engine.SceneLoaded += index => Player();
        MediaPlayerCtrl old = Media;
        World.Click(GameObject.Find("Source/Btn1"));
        Assert.Equal("http://backup.talririx.example/101.m3u8", ApplicationModel.videoPath);
        Assert.True(Engine.RunUntil(() => Media != null && Media != old && Media.GetDuration() == 185000, 100));
    }

    [Fact]
    public void VolumeBrightnessLightRecenterAndLock()
    {
        MovieUI ui = Play();
        // The sphere must be destroyed when the light is turned off.
        World.Make("sphere");
        World.Make("Light/LightOnBtn", typeof(Image), typeof(Button));
        World.Make("Light/LightOffBtn", typeof(Image), typeof(Button));
        World.Make("Light", typeof(LightStateBtn));
        ui.Show(true);
        World.Click(ui.VolumeUpButton.gameObject);
        // One step up reads as 9 of 15 on the volume slider.
        Assert.Equal(9f / 15, ui.VolumnSlider.GetComponent<Slider>().value, 3);
        World.Click(ui.VolumnDownButton.gameObject);
        // The down button and then the bridge decrease take the volume two steps below 9, to 7.
        UnityAndroidBridge.AdjustDecreaseMusicVolume(true);
        Assert.Equal(7, UnityAndroidBridge.GetCurrentMusicVolume());

        World.Click(ui.BrightnessUpBtn.gameObject);
        World.Settle(5);
        Assert.Equal(0.7f, ui.BrightnessSlider.GetComponent<Slider>().value, 3);
        // A device brightness of 3 reads as 0.3 on the slider, just as the up button before it
        // gave 0.7.
        Device.SetBrightness(3);
        World.Settle(5);
        Assert.Equal(0.3f, ui.BrightnessSlider.GetComponent<Slider>().value, 3);

        Engine.Step();
        // Turning the light off removes the sphere and shows the on button in place of the off
        // button.
        World.Click(GameObject.Find("Light/LightOffBtn"));
        Assert.Null(GameObject.Find("sphere"));
        Assert.True(Active(GameObject.Find("Light"), "LightOnBtn"));

        // Recenter hides the overlay. Lock then locks the camera, a controller pointer-up shows
        // the brief controller's unlock button, and unlock releases the camera.
        World.Click(ui.transform.Find("MainPanel/Recenter").gameObject);
        Assert.False(ui.Visible);
        ui.Show(true);
        World.Click(ui.transform.Find("MainPanel/Lock").gameObject);
        Assert.True(Client.SDK.SDKAdapter.Instance.IsCameraLocked());
        VideoController.Instance.OnPointerUp();
        Assert.True(Active(BriefControllerUI.Instance.gameObject, "UnlockBtn"));
        World.Click(GameObject.Find("BriefController/UnlockBtn"));
        Assert.False(Client.SDK.SDKAdapter.Instance.IsCameraLocked());
    }

    [Fact]
    public void LeavePlayerBufferingAndNetworkChanges()
    {
        // The stream buffers 12 s after it loads: the indicator shows after 2 s, the hint after 10 s.
        MovieUI ui = Play(true);
        // Definition is set to 1 after Play set 2, before the buffering time runs.
        ApplicationModel.videoDefinition = 1;
        World.Make("SceneState/Buffering");
        World.Make("SceneState", typeof(SceneStateUI));
        // 2.5 s passes the 2 s indicator mark. Eight more seconds reach 10.5 s, past the 10 s
        // hint, and two more reach 12.5 s, past the 12 s of buffering, so the seek has moved.
        Engine.RunSeconds(2.5f);
        Assert.True(Active(GameObject.Find("SceneState"), "Buffering"));
        Assert.Equal(0, Media.GetSeekPosition());
        Engine.RunSeconds(8);
        Assert.Equal("可能网络不够给力，可在播放设置中切换为标清", UIToastQueue.Dequeue());
        Engine.RunSeconds(2);
        Assert.False(Active(GameObject.Find("SceneState"), "Buffering"));
        Assert.True(Media.GetSeekPosition() > 0);


        // Played from the video centre: the boxes answered in the player go back to it.
        SceneUtil.CurrentUIType = SceneUtil.UIType.VideoLauncher;
        // The network change pauses playback and shows a box. OK resumes playback and closes the
        // box.
        Device.SetNetwork(true, false);
        World.Settle(5);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        World.Click(MessageBoxUI.Instance.transform.Find("OKBtn").gameObject);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        Assert.False(MessageBoxUI.Instance.gameObject.activeSelf);
        // On mobile data the play button asks first, and plays on OK.
        ui.Show(true);
        World.Make("MovieUI/MainPanel/MediaState/PlayBtn", typeof(Image), typeof(Button));
        World.Make("MovieUI/MainPanel/MediaState/PauseBtn", typeof(Image), typeof(Button));
        World.Make("MovieUI/MainPanel/MediaState", typeof(MediaStateBtn));
        // The video is paused first, so the play button takes the prompting path and the click
        // alone must not resume it.
        Media.Pause();
        World.Click(ui.transform.Find("MainPanel/MediaState/PlayBtn").gameObject);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        Assert.Equal("是否继续播放视频", Text(MessageBoxUI.Instance.gameObject, "Content").text);
        World.Click(MessageBoxUI.Instance.transform.Find("OKBtn").gameObject);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        // Losing the network pauses again under the disconnected title. Confirm closes the box and
        // leaves the current UI as VideoLauncher.
        Device.SetNetwork(false, false);
        World.Settle(5);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        Assert.Equal("当前网络已断开", Text(MessageBoxUI.Instance.gameObject, "Title").text);
        World.Click(MessageBoxUI.Instance.transform.Find("ConfirmBtn").gameObject);
        Assert.False(MessageBoxUI.Instance.gameObject.activeSelf);
        Assert.Equal(SceneUtil.UIType.VideoLauncher, SceneUtil.CurrentUIType);

        // ReturnToLauncher stops the player and loads the launcher, where this handler builds the
        // video centre that is then expected to be active.
        Engine.SceneLoaded += index => Centre("VideoCenter", true);
        ui.Show(true);
        World.Click(ui.transform.Find("MainPanel/ReturnToLauncher").gameObject);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, Media.GetCurrentState());
        Assert.True(Engine.RunUntil(() => SceneUtil.IsLauncher, 100));
        World.Settle();
        Assert.True(StaticValues.thorVideoCenterUi.gameObject.activeSelf);
    }

    [Fact]
    public void InPlayerLocalList_ShowsLocalVideosAndPlaysOne()
    {
        Play();
        for (int i = 0; i < 4; i++)
        {
            string item = "MovieList/Item" + i;
            World.Make(item + "/Quad", typeof(MeshRenderer));
            World.Make(item + "/Name", typeof(Text));
            World.Make(item + "/Duration", typeof(Text));
            World.Make(item + "/LoadingImage");
            World.Make(item + "/Texture", typeof(Image));
            World.Make(item, typeof(LocalMovieItemUI), typeof(MovieItemHoverEffect), typeof(LocalMovieItemClick));
        }
        // Four tiles exist. With the local videos loaded, the fourth tile is hidden and the second
        // shows an hours-long duration in the 01:02:05 form.
        var list = World.Add<MovieListUI>("MovieList");
        list.Show(true);
        GameObject second = GameObject.Find("MovieList/Item1");
        Assert.Equal("全景雪山", Text(second, "Name").text);
        Assert.Equal("01:02:05", Text(second, "Duration").text);
        Assert.False(GameObject.Find("MovieList").transform.Find("Item3").gameObject.activeSelf);
        // Settle lets each thumbnail reach its Quad, and the thumbnail is expected to be 64 pixels
        // wide.
        World.Settle();
        Assert.Equal(64, second.transform.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture.width);

        // pointerPress is set to the tile itself. The click hides the list and opens the 360 scene
        // with a path ending in 502.mp4.
        second.GetComponent<LocalMovieItemClick>().OnPointerClick(new PointerEventData { pointerPress = second });
        Assert.False(list.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => SceneUtil.Is360Scene, 200));
        Assert.EndsWith("502.mp4", ApplicationModel.videoPath);
    }
}
