/*
 * Checks start-up scene choice, switching between launcher panels, fades and scene jumps, OTA
 * status polling and its scenes, toasts and message boxes, and the warning, training and guide
 * screens. Launcher builds the desktop and a one-item download centre in scene 3 and shows the
 * desktop, so later Show calls have a previous UI to record. Device.Data is changed between Reset
 * and Boot wherever start-up must read it. Head rotation, HMD button and mouse input are set
 * directly, and then time is run forward.
 */
using System.Collections.Generic;
using Assets.Client.Action;
using Client.UI.Common;
using Client.UI.Message;
using Client.UI.Thor;
using Client.Util;
using Headset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class SceneTests
{
    static void Launcher()
    {
        World.Reset();
        World.Boot();
        World.Scene(3);
        Desktop();
        DownloadCenter(items: 1);
        Engine.Step();
        SceneUtil.Show(SceneUtil.UIType.Desktop);
    }

    /// <summary>
    /// otaStatus is set before Boot. A status of -1 leads to scene 5 and 50 leads to scene 6, and
    /// neither path asks whether the user is logged in.
    /// </summary>
    [Theory]
    [InlineData(-1, 5)]
    [InlineData(50, 6)]
    public void StartUp_OtaStatusPicksTheScene(int status, int scene)
    {
        World.Reset();
        Device.Data["system"]["otaStatus"] = status;
        World.Boot();
        // Start-up runs only once the script is enabled, after Boot has read the status.
        Object.FindObjectOfType<StartSceneScript>().enabled = true;
        Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == scene, 100));
        Assert.False(Device.Called("UtilsBridge.isLogin"));
    }

    [Fact]
    public void StartUp_LoggedOut_LoadsTheLauncherAtOnce()
    {
        // Reset takes the logged-out device file. The launcher then loads without fetching the
        // main tab, and IsLogin stays false.
        World.Reset(System.IO.Path.Combine(System.AppContext.BaseDirectory, "stubs", "device-logged-out.json"));
        World.Boot();
        Object.FindObjectOfType<StartSceneScript>().enabled = true;
        Assert.True(Engine.RunUntil(() => SceneUtil.IsLauncher, 100));
        Assert.False(Device.Called("ThorLauncherContentBridge.getLauncherRemoteMainTab"));
        Assert.False(ApplicationModel.IsLogin);
    }

    [Fact]
    public void SceneSwitching_ShowResumeFadesJumpAndLoadingUIs()
    {
        Launcher();
        GameObject desktop = ThorDesktopUI.Instance.gameObject, centre = ThorDownloadCenterUI.Instance.gameObject;
        SceneUtil.Show(SceneUtil.UIType.DownloadCenter);
        Assert.True(centre.activeSelf && !desktop.activeSelf);
        // Showing the centre records the desktop as the last UI, which ResumePrevShow goes back
        // to.
        Assert.Equal(SceneUtil.UIType.Desktop, SceneUtil.LastUIType);
        SceneUtil.ResumePrevShow(false, null);
        Assert.True(desktop.activeSelf && !centre.activeSelf);

        World.Make("StatusBar", typeof(Canvas), typeof(StatusBarUI));
        // A status bar fade is queued before the faded Show. The centre stays hidden and the
        // callback waits until after the fade, with the bar at full alpha by 1.2 s.
        FadeUtil.addFadeAnim(new CanvasFadeAnim(FadeType.FadeIn, 0.5f, 1f, StatusBarUI.Instance.gameObject));
        bool shown = false;
        SceneUtil.Show(SceneUtil.UIType.DownloadCenter, true, () => shown = true);
        Engine.Step();
        Assert.False(shown);
        Assert.False(centre.activeSelf);
        Engine.RunSeconds(1.2f);
        Assert.True(shown && centre.activeSelf);
        Assert.Equal(1f, StatusBarUI.Instance.GetComponent<CanvasGroup>().alpha);

        World.Make("leftSphere", typeof(MeshRenderer));
        World.Make("rightSphere", typeof(MeshRenderer));
        bool faded = false;
        // Fading out everything hides the centre and sets _AlphaMask to 0 on the sphere materials,
        // with the callback run within 0.7 s.
        SceneUtil.startFadeOutAll(() => faded = true);
        Engine.RunSeconds(0.7f);
        Assert.True(faded);
        Assert.False(centre.activeSelf);
        Assert.Equal(0f, GameObject.Find("leftSphere").GetComponent<MeshRenderer>().material.GetFloat("_AlphaMask"));

        World.Scene(1);
        // The launcher scene loaded by the jump needs a camera, the desktop and the centre, so
        // this handler makes them after the load.
        Engine.SceneLoaded += index =>
        {
            World.Make("MiCamera", typeof(MiCamera));
            Desktop();
            DownloadCenter(items: 1);
        };
        Assert.False(SceneLoadingUI.Instance.gameObject.activeSelf);
        // The rotation is applied after the load, so the camera ends at a yaw of 90.
        AsyncSceneLoader.Instance.SetRelativeRotationLater(Quaternion.Euler(0, 90, 0));
        // The jump sets the current UI to DownloadCenter at once and shows the loading UI until
        // the launcher is up. It then opens the centre rather than the desktop.
        new JumpAction(SceneUtil.UIType.DownloadCenter).Perform();
        Assert.Equal(SceneUtil.UIType.DownloadCenter, SceneUtil.CurrentUIType);
        Assert.True(ThorSceneLoadingUI.Instance.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => SceneUtil.IsLauncher, 50));
        Assert.False(ThorSceneLoadingUI.Instance.gameObject.activeSelf);
        World.Settle(3);
        Assert.Equal(90f, GameObject.Find("MiCamera").transform.rotation.eulerAngles.y, 1);
        Assert.True(ThorDownloadCenterUI.Instance.gameObject.activeSelf && !ThorDesktopUI.Instance.gameObject.activeSelf);

        World.Scene(1);
        // The SceneLoaded handler added above is still attached and builds the UI again. From
        // scene 1, openTarget lands on the desktop with the centre closed.
        CallByAndroid.Instance.openTarget("launcher");
        Assert.True(Engine.RunUntil(() => SceneUtil.IsLauncher, 50));
        World.Settle(3);
        Assert.True(SceneUtil.IsDesktop && !ThorDownloadCenterUI.Instance.gameObject.activeSelf);
    }

    /// <summary>
    /// Records each callback's name in call order and ignores the flags passed in.
    /// </summary>
    class Listener : OTAUpdateUtil.OTAUpdateListener
    {
        public readonly List<string> Calls = new List<string>();
        public void onBegin(bool updateBegins) { Calls.Add("begin"); }
        public void onCompleted(bool updateCompleted) { Calls.Add("completed"); }
    }

    [Fact]
    public void OtaWatch_PollsStatusAndTellsListeners()
    {
        World.Reset();
        // Status -1 is read at boot and 40 is set afterwards. After 2.2 s the listener has seen
        // only begin and scene 6 follows. Status 101 with isLauncher set then adds completed, goes
        // to the launcher and removes the OTAUpdateUtil object.
        Device.Data["system"]["otaStatus"] = -1;
        World.Boot();
        var listener = new Listener();
        OTAUpdateUtil.Instance.addListener(listener);
        Device.Data["system"]["otaStatus"] = 40;
        Engine.RunSeconds(2.2f);
        Assert.Equal(new[] { "begin" }, listener.Calls);
        Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 6, 50));

        Device.Data["system"]["otaStatus"] = 101;
        ApplicationModel.isLauncher = true;
        Engine.RunSeconds(2.2f);
        Assert.Equal(new[] { "begin", "completed" }, listener.Calls);
        Assert.True(Engine.RunUntil(() => SceneUtil.IsLauncher, 50));
        World.Settle(3);
        Assert.Null(Object.FindObjectOfType<OTAUpdateUtil>());
    }

    [Fact]
    public void OtaScenes_DormeViaArrowFollowsTheHeadAndGearsTurn()
    {
        World.Reset();
        World.Boot();
        World.Scene(5);
        World.Make("MiCamera", typeof(MiCamera));
        GameObject arrow = World.Make("ArrowTip/Arrow", typeof(MeshRenderer));
        GameObject via = World.Make("DormeVia");
        // AddComponent on an inactive object defers Awake and OnEnable until SetActive(true), so
        // ArrowNotification is assigned before either one runs.
        via.SetActive(false);
        via.AddComponent<dormeViaControl>().ArrowNotification = arrow;
        via.SetActive(true);
        // With the head turned 90°, the arrow shows, ArrowTip gets an iTween and the texture scale
        // stays at (1,1). Facing forward again hides the arrow.
        VrManager.Instance.Hmd.HeadRotation = Quaternion.Euler(0, 90, 0);
        Engine.RunSeconds(1.2f);
        Assert.True(arrow.activeSelf);
        Assert.NotNull(GameObject.Find("ArrowTip").GetComponent<iTween>());
        Assert.Equal(new Vector2(1, 1), arrow.GetComponent<MeshRenderer>().material.mainTextureScale);
        VrManager.Instance.Hmd.HeadRotation = Quaternion.identity;
        Engine.RunSeconds(1.2f);
        Assert.False(arrow.activeSelf);

        GameObject gears = World.Make("Gears");
        // As with the arrow, the gears object is inactive while the gear references are filled in.
        gears.SetActive(false);
        var gear = gears.AddComponent<gearControl>();
        gear.smallGear = World.Make("Gears/Small");
        gear.bigGear = World.Make("Gears/Big");
        gear.Dots = new[] { World.Make("Gears/Dot0"), World.Make("Gears/Dot1"), World.Make("Gears/Dot2") };
        gears.SetActive(true);
        // After 5.6 s all three dots are on and the small gear has turned.
        Engine.RunSeconds(5.6f);
        Assert.True(gear.Dots[0].activeSelf && gear.Dots[1].activeSelf && gear.Dots[2].activeSelf);
        Assert.NotEqual(0f, gear.smallGear.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void ToastsAndMessageBoxes_ShowAndAnswerOnce()
    {
        Launcher();
        foreach (string side in new[] { "Left", "Right" })
        {
            World.Make("ToastUI/" + side + "ToastCanvas", typeof(Canvas));
            World.Make("ToastUI/" + side + "ToastCanvas/Panel/Background", typeof(Image));
            World.Make("ToastUI/" + side + "ToastCanvas/Panel/Content", typeof(Text));
        }
        // The toast canvases exist before ToastUI is added. One queued text shows on both sides
        // and clears after 3.2 s.
        GameObject toast = World.Make("ToastUI", typeof(ToastUI));
        UIToastQueue.Enqueue("已加入下载");
        Engine.Step();
        Assert.True(Active(toast, "LeftToastCanvas"));
        Assert.Equal("已加入下载", Text(toast, "RightToastCanvas/Panel/Content").text);
        Engine.RunSeconds(3.2f);
        Assert.False(Active(toast, "LeftToastCanvas"));

        SceneUtil.Show(SceneUtil.UIType.DownloadCenter);
        int ok = 0, cancel = 0;
        // The box takes over the current UI and hides the centre, fading from alpha 0 to 1 within
        // 0.6 s. OK runs its callback once and returns to the centre.
        MessageBoxUI.Instance.ShowOKCancelStyle("当前为非Wifi网络", "是否继续下载", () => ok++, () => cancel++);
        Assert.Equal(SceneUtil.UIType.MessageBox, SceneUtil.CurrentUIType);
        Assert.False(ThorDownloadCenterUI.Instance.gameObject.activeSelf);
        Assert.Equal(0f, MessageBoxUI.Instance.GetComponent<CanvasGroup>().alpha);
        Engine.RunSeconds(0.6f);
        Assert.Equal(1f, MessageBoxUI.Instance.GetComponent<CanvasGroup>().alpha);
        World.Click(MessageBoxUI.Instance.transform.Find("OKBtn").gameObject);
        Assert.Equal(1, ok);
        Assert.Equal(SceneUtil.UIType.DownloadCenter, SceneUtil.CurrentUIType);
        Assert.False(MessageBoxUI.Instance.gameObject.activeSelf);

        // Cancel runs only the cancel callback, so ok stays at 1.
        MessageBoxUI.Instance.ShowOKCancelStyle("t", "c", () => ok++, () => cancel++);
        World.Click(MessageBoxUI.Instance.transform.Find("CancelBtn").gameObject);
        Assert.Equal(1, ok);
        Assert.Equal(1, cancel);
        // The confirm style shows only the confirm button, and a mouse press and release closes it
        // and returns to the centre.
        MessageBoxUI.Instance.ShowConfirmStyle("当前无网络", "无法继续下载");
        Assert.True(Active(MessageBoxUI.Instance.gameObject, "ConfirmBtn") && !Active(MessageBoxUI.Instance.gameObject, "OKBtn"));
        Input.SetMouseButton(0, true);
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.Equal(SceneUtil.UIType.DownloadCenter, SceneUtil.CurrentUIType);
    }

    [Fact]
    public void PreStage_WarningTrainingAndNoLoginScreens()
    {
        Launcher();
        World.Make("StatusBar", typeof(Canvas), typeof(StatusBarUI));
        // Both pay-check preferences are set before the warning. After the HMD button and 1.2 s
        // the desktop shows, app details for 203 are requested and the check flag is stored as
        // false.
        Device.Preferences[ApplicationModel.NEED_CHECK_PAY] = true;
        Device.Preferences[ApplicationModel.CHECK_PAY_ID] = 203;
        ApplicationModel.isLauncher = true;
        GameObject warning = World.Make("Warning", typeof(ThorWarningUI));
        SceneUtil.Show(SceneUtil.UIType.None);
        warning.SetActive(true);
        Assert.True(SceneUtil.IsInPreStage);
        // HmdButtonUp is held for one step and then cleared, so it counts as a single press.
        TalriRix.Util.InputManager.HmdButtonUp = true;
        Engine.Step();
        TalriRix.Util.InputManager.HmdButtonUp = false;
        Engine.RunSeconds(1.2f);
        Assert.False(SceneUtil.IsInPreStage);
        Assert.True(ThorDesktopUI.Instance.gameObject.activeSelf);
        Assert.Contains("ThorLauncherContentBridge.getAppDetailInfo(GetAppDetailInfo, 203)", Device.Calls);
        Assert.Equal(false, Device.Preferences[ApplicationModel.NEED_CHECK_PAY]);

        ApplicationModel.isLauncher = true;
        // Only Step0 starts active. ShowNext moves to Step1, 4.5 s later Step2 shows, and
        // CloseSelf hides the training and stores HAS_SHOW_TRAINING as true.
        for (int i = 0; i < 3; i++) World.Make("Training/Step" + i, typeof(Canvas)).SetActive(i == 0);
        World.Make("Training/Step1", typeof(IntroTraining));
        GameObject training = World.Make("Training", typeof(ThorTrainingUI));
        Engine.Step();
        ThorTrainingUI.Instance.ShowNext();
        Engine.RunSeconds(1.2f);
        Assert.True(Active(training, "Step1") && !Active(training, "Step0"));
        Engine.RunSeconds(4.5f);
        Assert.True(Active(training, "Step2"));
        ThorTrainingUI.Instance.CloseSelf();
        Engine.RunSeconds(1.2f);
        Assert.False(training.activeSelf);
        Assert.Equal(true, Device.Preferences[ApplicationModel.HAS_SHOW_TRAINING]);

        foreach (string p in new[] { "Panel/richtext", "Panel/Text" }) World.Make("StartWarning/" + p, typeof(Text));
        foreach (string p in new[] { "Panel/BackgroundImage", "Panel/NoLoginImage" }) World.Make("StartWarning/" + p, typeof(Image));
        World.Make("StartSceneObject", typeof(StartSceneScript)).GetComponent<StartSceneScript>().enabled = false;
        var startWarning = World.Add<WarningUI>("StartWarning");
        // The warning style shows the background image, and a mouse press and release hides the
        // panel.
        startWarning.Show(WarningUI.ShowType.Warning);
        Assert.True(Active(startWarning.gameObject, "Panel/BackgroundImage"));
        Input.SetMouseButton(0, true);
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.False(startWarning.gameObject.activeSelf);
        World.Settle(5);

        World.Make("Hint", typeof(TextMesh));
        World.Make("MiCamera", typeof(MiCamera));
        var guide = World.Make("Guide", typeof(MeshRenderer), typeof(Guide2));
        Engine.Step();
        // Two updates with the head turned left, then two turned right, move the guide on to its
        // guide03 texture and change the hint text.
        VrManager.Instance.Hmd.HeadRotation = Quaternion.Euler(0, -60, 0);
        Engine.Run(2);
        VrManager.Instance.Hmd.HeadRotation = Quaternion.Euler(0, 60, 0);
        Engine.Run(2);
        Assert.StartsWith("对了", GameObject.Find("Hint").GetComponent<TextMesh>().text);
        Assert.Equal("guide03", guide.GetComponent<MeshRenderer>().material.mainTexture.name);
    }
}
