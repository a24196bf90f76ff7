/*
 * Drives the launcher's status widgets against the simulated device. The first test covers the
 * clock, battery, network, user id, hover bubbles, popups, head-rotation text and debug overlay,
 * the second covers controller connection states, and the third covers the sprite manager's
 * texture and thumbnail loading. Each test builds only the objects it needs with World.Make or the
 * Scenes builders. It then changes device data, preferences or input state, advances the engine
 * and reads back texts, sprites, flags and statistics.
 */
using System;
using Client.Controller;
using Client.UI.Message;
using Client.UI.Thor;
using Client.Util;
using Headset;
using TalriRix.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class StatusTests
{
    /// <summary>
    /// Resets and boots the world, loads scene 3 and adds a MiCamera. Both UI tests start from this
    /// state.
    /// </summary>
    static void Launcher()
    {
        World.Reset();
        World.Boot();
        World.Scene(3);
        World.Make("MiCamera", typeof(MiCamera));
    }

    [Fact]
    public void StatusBar_ShowsClockBatteryNetworkAndDiagnostics()
    {
        Launcher();
        Text time = World.Make("Bar/Time", typeof(Text), typeof(TimeStatus)).GetComponent<Text>();
        Text date = World.Make("Bar/Date", typeof(Text), typeof(DateStatus)).GetComponent<Text>();
        Text week = World.Make("Bar/Week", typeof(Text), typeof(WeekStatus)).GetComponent<Text>();
        // Four digit images, D0 to D3, are made for TimeStatusNew, and only D0 is checked below.
        for (int i = 0; i < 4; i++) World.Make("Bar/Digits/D" + i, typeof(Image));
        World.Make("Bar/Digits", typeof(TimeStatusNew));
        World.Make("Bar/Battery/ImgBattery/ImgInner", typeof(Image));
        World.Make("Bar/Battery/BatteryBubble/TxtStatus", typeof(Text));
        World.Make("Bar/Battery", typeof(BatteryLevel), typeof(BatteryLevelNew), typeof(BatteryHoverTrigger));
        Image wifi = World.Make("Bar/Wifi", typeof(Image), typeof(WifiSignal)).GetComponent<Image>();
        Text user = World.Make("Bar/User", typeof(Text)).GetComponent<Text>();
        // The three calls on Bar/UserID address one object. It is made inactive, gets UserID with
        // its text, and is then activated, so UserIdText is set before the component wakes.
        World.Make("Bar/UserID").SetActive(false);
        World.Make("Bar/UserID").AddComponent<UserID>().UserIdText = user;
        World.Make("Bar/UserID").SetActive(true);
        // One step lets every status component fill its display from the device's current data.
        Engine.Step();
        Assert.Equal(DateTime.Now.ToString("HH:mm"), time.text);
        Assert.Equal(DateTime.Now.ToString("MM/dd"), date.text);
        Assert.StartsWith("星期", week.text);
        // D0 shows the first digit of the hour. For example, at 14:05 HH gives 14 and the sprite
        // name is time_num1.
        Assert.Equal("time_num" + DateTime.Now.ToString("HH")[0], World.Make("Bar/Digits/D0").GetComponent<Image>().sprite.name);
        // The asserts expect the starting battery level to show as a 0.76 fill and as 76% in the
        // bubble text.
        Assert.Equal(0.76f, World.Make("Bar/Battery/ImgBattery/ImgInner").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("一体机电量:76%", World.Make("Bar/Battery/BatteryBubble/TxtStatus").GetComponent<Text>().text);
        Assert.Equal("bar_wifi_signal_3", wifi.sprite.name);
        Assert.Equal("18201356", user.text);

        // The new battery level and wifi flag are read back after 1.1 seconds of engine time. With
        // wifi off the icon becomes bar_internet, and with network also off it becomes
        // bar_internet_no.
        Device.Data["system"]["battery"] = 20;
        Device.Data["system"]["wifi"] = false;
        Engine.RunSeconds(1.1f);
        Assert.Equal(0.2f, World.Make("Bar/Battery/ImgBattery/ImgInner").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("bar_internet", wifi.sprite.name);
        Device.Data["system"]["network"] = false;
        Engine.RunSeconds(1.1f);
        Assert.Equal("bar_internet_no", wifi.sprite.name);

        GameObject bubble = World.Make("Bar/Battery/BatteryBubble");
        // BatteryHoverTrigger's pointer handlers are called directly with a bare PointerEventData,
        // with no event system routing them.
        World.Make("Bar/Battery").GetComponent<BatteryHoverTrigger>().OnPointerEnter(new PointerEventData());
        Assert.True(bubble.activeSelf);
        World.Make("Bar/Battery").GetComponent<BatteryHoverTrigger>().OnPointerExit(new PointerEventData());
        Assert.False(bubble.activeSelf);

        // The battery popup starts inactive. The icon's pointer enter shows it with the 20 percent
        // set above and adds one battery check to the statistics.
        var popup = World.Make("Bar/Popups/Battery", typeof(Text), typeof(BatteryPopup));
        popup.SetActive(false);
        var wifiPopup = World.Make("Bar/Popups/Wifi", typeof(Text), typeof(Outline), typeof(WifiPopup));
        var icon = World.Add<IconPointerEventHandler>("Bar/BatteryIcon");
        icon.ShowObj = popup;
        icon.HideObj = World.Make("Bar/BatteryIcon/Normal");
        icon.OnPointerEnter();
        Assert.Equal("一体机电量\n20%", popup.GetComponent<Text>().text);
        Assert.Equal(1, Device.Statistics["category_launcher/key_launcher_check_battery"]);
        // The wifi popup reports no connection because network was turned off earlier in the test.
        Assert.Equal("无网络连接", wifiPopup.GetComponent<Text>().text);

        // A 90 degree yaw is shown as Y 090.0, with pitch and roll at zero, each written with
        // three digits before the point and one after.
        VrManager.Instance.Hmd.HeadRotation = Quaternion.Euler(0, 90, 0);
        World.Make("Bar/HMD/Text", typeof(Text));
        World.Make("Bar/HMD", typeof(HMDRotationText));
        Engine.Run(2);
        Assert.Equal("P 000.0 R 000.0 Y 090.0", World.Make("Bar/HMD/Text").GetComponent<Text>().text);

        foreach (string side in new[] { "DebugLeftCanvas", "DebugRightCanvas" })
        {
            World.Make("Debug/" + side, typeof(Canvas));
            World.Make("Debug/" + side + "/Output", typeof(Text));
        }
        // showLauncherFps is set before ThorDebugUI is added. After three runs the overlay must be
        // active, print FPS on the left canvas and have given that canvas a world camera.
        Device.Preferences["showLauncherFps"] = true;
        GameObject debug = World.Make("Debug", typeof(ThorDebugUI));
        Engine.Run(3);
        Assert.True(debug.activeSelf);
        Assert.StartsWith("FPS:", Text(debug, "DebugLeftCanvas/Output").text);
        Assert.NotNull(debug.transform.Find("DebugLeftCanvas").GetComponent<Canvas>().worldCamera);
    }

    [Fact]
    public void ControllerState_WarnsAndShowsStatusBatteryAndPopups()
    {
        Launcher();
        Desktop();
        World.Make("Status/HandleBubble/TxtStatus", typeof(Text));
        World.Make("Status/ImgStatusBar/HandleBubble");
        GameObject status = World.Make("Status", typeof(Image), typeof(HandleStatus), typeof(HandleHoverTrigger));
        // No controller state yet: the status icon waits for one.
        Engine.Run(3);
        // Running with no ControllerState at all must log no NullReferenceException.
        Assert.DoesNotContain(Engine.Errors, e => e.StartsWith("NullReferenceException"));
        InputManager.ControllerState = new ControllerState { ConnectionState = ConnectionState.Connected, BatteryPercentRemaining = 64 };
        // HandlePopup and HandleLowBattery are added only after the connected state exists. The
        // asserts expect 64 percent to produce the low-battery text.
        Text popup = World.Make("Popup", typeof(Text), typeof(HandlePopup)).GetComponent<Text>();
        Text low = World.Make("LowBattery", typeof(Text), typeof(HandleLowBattery)).GetComponent<Text>();
        Engine.RunSeconds(1.1f);
        Assert.Equal(ConnectionState.Connected, HandlerUtil.ConnectionStatus);
        Assert.Equal("手柄电量:64%", Text(status, "HandleBubble/TxtStatus").text);
        Assert.Equal("手柄已连接", popup.text);
        Assert.Equal("手柄电量低:64%", low.text);
        // Once connected, the controller software version must also have been written to
        // preferences.
        Assert.Equal("2.1.7", Device.Preferences["controllerSoftwareVersion"]);

        InputManager.ControllerState.ConnectionState = ConnectionState.Disconnected;
        Engine.RunSeconds(1.1f);
        // Going from connected to disconnected queues the disconnect toast. Going from connecting
        // to disconnected further down queues a different, connection-failed toast, so the toast
        // depends on the previous state.
        Assert.Equal("手柄已断开连接", UIToastQueue.Dequeue());
        Assert.Equal("手柄未连接", Text(status, "HandleBubble/TxtStatus").text);
        Assert.Equal("手柄未连接", popup.text);

        InputManager.ControllerState.ConnectionState = ConnectionState.Connecting;
        Engine.RunSeconds(1.1f);
        Assert.Equal("手柄连接中", popup.text);
        bool blinked = false;
        // While connecting, the status image must be switched off at least once within 30 steps.
        for (int i = 0; i < 30; i++) { Engine.Step(); blinked |= !status.GetComponent<Image>().enabled; }
        Assert.True(blinked);
        InputManager.ControllerState.ConnectionState = ConnectionState.Disconnected;
        Engine.RunSeconds(1.3f);
        Assert.Equal("手柄连接失败", UIToastQueue.Dequeue());

        // The Bluetooth-off state is placed in device data. The popup is then switched off and on,
        // and the assert expects it to show that state afterwards.
        Device.Data["system"]["controllerState"] = HandlerUtil.STATE_BT_NOT_OEPNED;
        status.GetComponent<HandleHoverTrigger>().OnPointerEnter(new PointerEventData());
        Assert.True(Active(status, "ImgStatusBar/HandleBubble"));
        popup.gameObject.SetActive(false);
        popup.gameObject.SetActive(true);
        Assert.Equal("蓝牙未打开", popup.text);
    }

    [Fact]
    public void ImageLoading_UrlToLocalFileToTextureAndFallbacks()
    {
        World.Reset();
        World.Boot();
        // The fallback texture is registered under the key default. The asserts below expect
        // failed loads to be reported under that key or with that 1-wide texture.
        SpriteManager.Instance.AddTexture("default", Resources.Load<Texture2D>("Textures/UI/default_texture"));
        var loaded = new System.Collections.Generic.Dictionary<string, Texture>();
        Action<string, Texture> record = (url, texture) => loaded[url] = texture;
        // The handler records each load by key. The finally block detaches it from the shared
        // SpriteManager even when an assert throws.
        SpriteManager.Instance.OnTextureLoaded += record;
        try
        {
            string url = "http://img.talririx.example/v103.png";
            // The first request gives back null and the load completes while the world settles.
            // After that, GetTexture gives back the same 64-wide texture that was reported.
            Assert.Null(SpriteManager.Instance.GetTexture(url));
            World.Settle(10);
            Assert.Equal(64, loaded[url].width);
            Assert.Same(loaded[url], SpriteManager.Instance.GetTexture(url));

            // An unknown URL is reported under the key default, with the 1-wide default texture.
            SpriteManager.Instance.GetTexture("http://img.talririx.example/unknown.png");
            World.Settle(10);
            Assert.Equal(1, loaded["default"].width);

            // A file that is not an image is reported under its own path, but with the 1-wide
            // fallback.
            string notImage = World.DeviceFile;
            SpriteManager.Instance.GetTexture(notImage);
            World.Settle(10);
            Assert.Equal(1, loaded[notImage].width);

            string video = "/storage/emulated/0/TALRIRIX/video/501.mp4";
            Assert.Null(SpriteManager.Instance.GetTextureThumbnail(video));
            World.Settle(10);
            string path = SpriteManager.Instance.GetTexturePath(video);
            Assert.StartsWith("file://", path);
            Assert.Equal(64, loaded[path].width);
            Assert.Same(loaded[path], SpriteManager.Instance.GetTextureThumbnail(video));

            // A thumbnail answered twice with no local file falls back to the default both times.
            foreach (string noThumbnail in new[] { "http://video.talririx.example/none.mp4", "/storage/emulated/0/none.mp4" })
                for (int i = 0; i < 2; i++)
                {
                    // Removing default before each callback means each of the four calls, two per
                    // source, must report the fallback on its own.
                    loaded.Remove("default");
                    SpriteManager.Instance.OnTextureThumbnailCallBack(noThumbnail, Device.Java(new Newtonsoft.Json.Linq.JObject { ["imageLocalPath"] = "" }));
                    Assert.True(loaded.ContainsKey("default"));
                }
        }
        finally
        {
            SpriteManager.Instance.OnTextureLoaded -= record;
        }
    }
}
