/*
 * Exercises launcher widgets one scene at a time: the older paged video wall with its paging and
 * back controls, a looping horizontal scroll list, settings widgets, gaze input with the brief
 * controller and tilt highlight, and a range of visual effects. Each test builds its objects with
 * World.Make or the Scenes builders. It then pokes them through direct pointer calls, clicks,
 * SendMessage, input flags or device data, advances the engine, and checks texts, active flags,
 * materials, sprites and statistics.
 */
using System.Linq;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
using Client.UI.Disc;
using Client.UI.Effect;
using Client.UI.Extension;
using Client.UI.Model;
using Client.UI.Thor;
using Client.UI.View;
using Client.Util;
using Headset;
using Newtonsoft.Json.Linq;
using TalriRix.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class WidgetTests
{
    /// <summary>
    /// Same starting state as the status tests: reset, boot, scene 3 and a MiCamera.
    /// </summary>
    static void Launcher()
    {
        World.Reset();
        World.Boot();
        World.Scene(3);
        World.Make("MiCamera", typeof(MiCamera));
    }

    /// <summary>
    /// Builds one wall tile at path with its quad, images, texts, loading effect and download-state
    /// button, sizes it 240 by 135, and adds LauncherImageItemUI last.
    /// </summary>
    static void ImageItem(string path)
    {
        World.Make(path + "/Quad", typeof(MeshRenderer));
        World.Make(path + "/SpriteImage", typeof(Image));
        World.Make(path + "/BorderImage", typeof(Image));
        World.Make(path + "/Text", typeof(Text));
        World.Make(path + "/DurationText", typeof(Text));
        World.Make(path + "/LoadingImage");
        World.Make(path + "/DownloadStateBtn/DownloadProgressImage/Text", typeof(Text));
        World.Make(path + "/DownloadStateBtn/DownloadProgressImage", typeof(Image), typeof(RadialSlider));
        World.Make(path + "/DownloadStateBtn/DownloadFinishImage");
        World.Make(path + "/DownloadStateBtn/DownloadBtn", typeof(Image), typeof(Button));
        World.Make(path + "/DownloadStateBtn/PlayBtn", typeof(Image), typeof(Button));
        World.Make(path + "/DownloadStateBtn", typeof(PlayerDownloadStateBtn));
        World.Make(path + "/LoadingEffect/LoadingCore", typeof(Image));
        World.Make(path + "/LoadingEffect", typeof(Image), typeof(LoadingEffect));
        World.Make(path).GetComponent<RectTransform>().sizeDelta = new Vector2(240, 135);
        World.Make(path, typeof(LauncherImageItemUI));
    }

    [Fact]
    public void OlderContentWall_PagesPlaysAndGoesBack()
    {
        Launcher();
        // Seven copies of the first local video are appended, named 视频0 to 视频6 with paths ending
        // 60.mp4 to 66.mp4, before the local videos are loaded.
        var local = (JArray)Device.Data["localVideos"];
        for (int i = 0; i < 7; i++)
        {
            var copy = (JObject)local[0].DeepClone();
            copy["name"] = "视频" + i;
            copy["localPath"] = "/storage/emulated/0/TALRIRIX/video/6" + i + ".mp4";
            local.Add(copy);
        }
        UnityAndroidBridge.StartLoadLocalVideo();
        World.Settle(5);
        Desktop();
        World.Make("Cube", typeof(MoveSample));
        for (int p = 0; p < 2; p++)
        {
            // Two pages, Page0 and Page1, with PAGE_ITEM_NUM tiles each.
            for (int i = 0; i < LauncherPageUI.PAGE_ITEM_NUM; i++) ImageItem("Wall/Page" + p + "/Image" + i);
            World.Make("Wall/Page" + p, typeof(LauncherPageUI));
        }
        foreach (string b in new[] { "PrevPageButton", "NextPageButton", "BackButton" }) World.Make("Controls/" + b, typeof(Image), typeof(Button));
        World.Make("Controls", typeof(LauncherControllButtonUI));
        // The local video model and the VideoLauncher UI type are set before the wall component is
        // added.
        VideoListModelManager.Instance.CurrentVideoListModel = new LocalVideoListModel();
        SceneUtil.CurrentUIType = SceneUtil.UIType.VideoLauncher;
        GameObject wall = World.Make("Wall", typeof(LauncherContentUI));
        World.Settle(5);
        Assert.Equal("海边日落", Text(wall, "Page0/Image0/Text").text);
        // Image8 on Page0 stays inactive, and on the first page the previous-page button is not
        // interactable while the next-page button is.
        Assert.False(Active(wall, "Page0/Image8"));
        Assert.False(World.Make("Controls/PrevPageButton").GetComponent<Button>().interactable);
        Assert.True(World.Make("Controls/NextPageButton").GetComponent<Button>().interactable);
        Assert.NotEqual(Vector3.zero, wall.transform.Find("Page0/Image0").position);

        // After Next, Page1's first tile shows 视频5, so Image1 next to it holds 视频6, whose path
        // ends in 66.mp4 as the click below expects.
        World.Click(World.Make("Controls/NextPageButton"));
        World.Settle(20);
        Assert.True(Active(wall, "Page1") && !Active(wall, "Page0"));
        Assert.Equal("视频5", Text(wall, "Page1/Image0/Text").text);
        Assert.True(World.Make("Controls/PrevPageButton").GetComponent<Button>().interactable);

        GameObject tile = wall.transform.Find("Page1/Image1").gameObject;
        World.Make("ElmeDor");
        // The click goes through the LauncherImageItemClickEffect found on the tile, with
        // pointerPress set to the tile.
        tile.GetComponent<LauncherImageItemClickEffect>().OnPointerClick(new PointerEventData { pointerPress = tile });
        Assert.EndsWith("66.mp4", ApplicationModel.videoPath);

        // Clicking Back must switch the current UI type to Desktop.
        World.Click(World.Make("Controls/BackButton"));
        Assert.Equal(SceneUtil.UIType.Desktop, SceneUtil.CurrentUIType);
    }

    [Fact]
    public void LoopScrollList_FillsCellsWithTheirIndexes()
    {
        Launcher();
        // ScrollIndexCallback2 is given the cell's LayoutElement, and the asserts expect Cell 1 to
        // end up with a preferredWidth of 150.
        GameObject cell = World.Make("Templates/Cell", typeof(LayoutElement), typeof(ScrollIndexCallback1), typeof(ScrollIndexCallback2));
        cell.GetComponent<ScrollIndexCallback2>().element = cell.GetComponent<LayoutElement>();
        GameObject label = World.Make("Templates/Label/Text", typeof(Text));
        World.Make("Templates/Label", typeof(LayoutElement), typeof(ScrollIndexCallback3)).GetComponent<ScrollIndexCallback3>().text = label.GetComponent<Text>();
        World.Make("List/Content");
        // The list is 400 by 100 and is held inactive, so content, prefabSource and the totalCount
        // of 10 are set before the scroll rect and InitOnStart wake.
        GameObject list = World.Make("List");
        list.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 100);
        list.SetActive(false);
        var scroll = list.AddComponent<LoopHorizontalScrollRect>();
        scroll.content = list.transform.Find("Content").GetComponent<RectTransform>();
        scroll.prefabSource = cell;
        scroll.totalCount = 10;
        list.AddComponent<InitOnStart>();
        list.SetActive(true);
        Engine.Step();
        Transform content = scroll.content;
        // Joins the content's child names in order, for example Cell 0,Cell 1,Cell 2,Cell 3.
        System.Func<string> cells = () => string.Join(",", Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name));
        Assert.Equal("Cell 0,Cell 1,Cell 2,Cell 3", cells());
        Assert.Equal(150, content.GetChild(1).GetComponent<LayoutElement>().preferredWidth);
        // A drag moves the content: cells leave at one end and come at the other, with their indexes.
        content.localPosition = new Vector3(-500, 0, 0);
        // Moving the content 500 to the left leaves Cell 4 to Cell 8. Moving it back brings Cell 0
        // to Cell 4, one cell more than at first.
        Engine.Step();
        Assert.Equal("Cell 4,Cell 5,Cell 6,Cell 7,Cell 8", cells());
        content.localPosition += new Vector3(500, 0, 0);
        Engine.Step();
        Assert.Equal("Cell 0,Cell 1,Cell 2,Cell 3,Cell 4", cells());

        // Switching to the 40-wide label template and refilling gives all ten cells, since ten
        // labels of 40 exactly span the list's 400 width. ScrollIndexCallback3 writes Cell 9 into
        // the tenth label's text.
        scroll.prefabSource = World.Make("Templates/Label");
        scroll.prefabSource.GetComponent<LayoutElement>().preferredWidth = 40;
        scroll.RefillCells();
        Engine.Step();
        Assert.Equal(10, content.childCount);
        Assert.Equal("Cell 9", content.GetChild(9).GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void SettingsWidgets_ProgressSwitchesAndTurnPages()
    {
        Launcher();
        World.Make("Volume/Foreground/Progress", typeof(Image));
        var volume = World.Add<SoundVolumeAndBrightnessUI>("Volume");
        // The asserts expect 1.55 to show as 1 and 0.55 to show as 0.5 in the material's _Progress
        // value.
        volume.Progress = 1.55f;
        Engine.Step();
        Assert.Equal(1f, World.Make("Volume/Foreground/Progress").GetComponent<Image>().material.GetFloat("_Progress"));
        volume.Progress = 0.55f;
        Engine.Step();
        Assert.Equal(0.5f, World.Make("Volume/Foreground/Progress").GetComponent<Image>().material.GetFloat("_Progress"));

        World.Make("Push/Status", typeof(Text));
        var push = World.Add<SettingItemUI>("Push");
        var invoked = new List<SettingType>();
        // The setting starts off. InvokeSetting, reached through SendMessage, switches it on and
        // reports MessagePush exactly once.
        push.OnSettingInvoke = t => invoked.Add(t);
        Engine.Step();
        Assert.Equal("已关闭", Text(push.gameObject, "Status").text);
        push.SendMessage("InvokeSetting");
        Engine.Step();
        Assert.Equal("已开启", Text(push.gameObject, "Status").text);
        Assert.Equal(new[] { SettingType.MessagePush }, invoked);

        var light = World.Add<LightSwitch>("Settings/LightSwitchButton");
        light.ParentObj = World.Make("Settings/Panel");
        light.LightSwitchObj = World.Make("Settings/LightSwitchPanel");
        light.LightSwitchObj.SetActive(false);
        // OnClickLightSwitch hides the parent panel and shows the light-switch panel.
        light.OnClickLightSwitch();
        Assert.False(light.ParentObj.activeSelf);
        Assert.True(light.LightSwitchObj.activeSelf);

        var next = World.Make("Pages/Next", typeof(Image), typeof(Button), typeof(TurnPageUI)).GetComponent<TurnPageUI>();
        next.Type = TurnPageType.Next;
        int turned = -1;
        next.OnTurnPage = (type, page) => turned = page;
        // TurnPage reports page 0 for a Next button, and after one step the Button component is
        // disabled.
        next.SendMessage("TurnPage");
        Assert.Equal(0, turned);
        Engine.Step();
        Assert.False(next.GetComponent<Button>().enabled);
    }

    [Fact]
    public void Input_ClickRecentersAndGazeTilts()
    {
        Launcher();
        World.Make("BriefController/RecenterBtn", typeof(Image), typeof(Button));
        World.Make("BriefController/UnlockBtn", typeof(Image), typeof(Button));
        World.Make("BriefController", typeof(BriefControllerUI));
        // The gaze module and HomeInputManager share the EventSystem object.
        var gaze = World.Make("EventSystem", typeof(GazeInputModule), typeof(HomeInputManager)).GetComponent<GazeInputModule>();
        Engine.Step();
        gaze.GazeTarget = World.Make("Panel");
        // With the gaze on a panel, an HMD button release brings up no brief controller.
        // FindObjectOfType skips inactive objects, so a null result means none is active.
        InputManager.HmdButtonUp = true;
        Engine.Step();
        Assert.Null(Object.FindObjectOfType<BriefControllerUI>());
        // With no gaze target, the same release shows the brief controller with only the recenter
        // button, and clicking recenter hides it again.
        gaze.GazeTarget = null;
        Engine.Step();
        InputManager.HmdButtonUp = false;
        Assert.True(BriefControllerUI.Instance.gameObject.activeSelf);
        Assert.True(Active(BriefControllerUI.Instance.gameObject, "RecenterBtn") && !Active(BriefControllerUI.Instance.gameObject, "UnlockBtn"));
        World.Click(BriefControllerUI.Instance.transform.Find("RecenterBtn").gameObject);
        Assert.False(BriefControllerUI.Instance.gameObject.activeSelf);

        // A 2 by 2 card placed 3 units along z. Its effects are added while it is inactive, so the
        // highlight target and texture are set before they wake.
        GameObject card = World.Make("Card");
        card.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 2);
        card.transform.position = new Vector3(0, 0, 3);
        World.Make("Card/Image", typeof(Image));
        card.SetActive(false);
        var highlight = card.AddComponent<ThorHighLightEffect>();
        highlight.target = card.transform.Find("Image");
        highlight.HighLightTexture = Resources.Load<Texture2D>("guide03");
        card.AddComponent<TiltHoverEffect>();
        card.SetActive(true);
        Engine.Step();
        Camera eye = Camera.main;
        // A gaze stay on the card's image at screen point 1440,540 and distance 3 must put guide03
        // into the image material's mask, push _moveX above 0.5 and rotate the card about y.
        GazeReticle.GazeStay(eye, card.transform.Find("Image").gameObject, new RaycastResult { screenPosition = new Vector2(1440, 540), distance = 3 });
        Material material = card.transform.Find("Image").GetComponent<Image>().material;
        Assert.Equal("guide03", material.GetTexture("_highlightMask").name);
        Assert.True(material.GetFloat("_moveX") > 0.5f);
        Assert.NotEqual(0f, card.transform.localRotation.eulerAngles.y);
    }

    [Fact]
    public void VisualEffects_HoverClickLoadingFramesWaterTreeGradientAndLocating()
    {
        Launcher();
        GameObject tile = MarketingItem("Grid/MarketingItem (0)").gameObject;
        // The hover effect is driven by direct pointer calls, and the marketing click adds one to
        // its statistic.
        tile.AddComponent<ThorHoverEffect>().OnPointerEnter(new PointerEventData());
        Assert.True(Active(tile, "Hover"));
        tile.GetComponent<ThorHoverEffect>().OnPointerExit(new PointerEventData());
        Assert.False(Active(tile, "Hover"));
        tile.AddComponent<ThorClickEffect>().OnPointerClick(new PointerEventData { pointerPress = tile });
        Assert.Equal(1, Device.Statistics["category_launcher/key_launcher_marketing_clicked"]);

        World.Make("Button/BorderImage", typeof(Image));
        GameObject button = World.Make("Button", typeof(HoverEffect), typeof(UIHoverEffect));
        button.GetComponent<HoverEffect>().OnPointerEnter(new PointerEventData());
        button.GetComponent<UIHoverEffect>().OnPointerEnter(new PointerEventData());
        // Half a second lets the hover border reach full alpha and the button's scale grow past
        // 1.01.
        Engine.RunSeconds(0.5f);
        Assert.True(Active(button, "BorderImage"));
        Assert.Equal(1f, button.transform.Find("BorderImage").GetComponent<Image>().color.a);
        Assert.True(button.transform.localScale.x > 1.01f);

        World.Make("Loading/LoadingCore", typeof(Image));
        var loading = World.Make("Loading", typeof(Image), typeof(ThorLoadingEffect)).GetComponent<ThorLoadingEffect>();
        // At 0.3 seconds the fade is part way, with alpha between 0.2 and 0.7, and by 0.7 seconds
        // the object is inactive.
        loading.Fade();
        Engine.RunSeconds(0.3f);
        Assert.InRange(loading.GetComponent<Image>().color.a, 0.2f, 0.7f);
        Engine.RunSeconds(0.4f);
        Assert.False(loading.gameObject.activeSelf);

        var frames = World.Make("Frames", typeof(Image), typeof(ThorFrameAnimation)).GetComponent<ThorFrameAnimation>();
        // After Engine.Run(3) the frame animation's sprite name must start with s00.
        // FrameAnimation does not play until Play is called.
        frames.Show("Animation/Christmas/s00", 37, 25);
        Engine.Run(3);
        Assert.StartsWith("s00", frames.GetComponent<Image>().sprite.name);
        var head = World.Make("HeadMoving", typeof(SpriteRenderer), typeof(FrameAnimation)).GetComponent<FrameAnimation>();
        Assert.False(head.IsPlaying);
        head.Play();
        Engine.Run(4);
        Assert.Equal("fastforward_01", head.GetComponent<SpriteRenderer>().sprite.name);

        // The skybox gets a material with no shader so that WaterEffect can set its _WaterMask.
        // Within half a second that texture must have moved past water0000.
        RenderSettings.skybox = new Material((Shader)null);
        World.Make("Water", typeof(WaterEffect));
        Engine.RunSeconds(0.5f);
        Assert.StartsWith("water00", RenderSettings.skybox.GetTexture("_WaterMask").name);
        Assert.NotEqual("water0000", RenderSettings.skybox.GetTexture("_WaterMask").name);

        World.Make("Tree/FatherChristmas/Image", typeof(Image), typeof(ThorFrameAnimation));
        World.Make("Tree/maskSphere", typeof(MeshRenderer));
        World.Make("Tree/maskSphere").GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        // ChristmasTree deactivates its own object within one step.
        GameObject tree = World.Make("Tree", typeof(ChristmasTree));
        Engine.Step();
        Assert.False(tree.activeSelf);

        var gradient = World.Make("Title", typeof(Gradient)).GetComponent<Gradient>();
        var vh = new VertexHelper();
        // Three vertices at heights 0, 10 and 5 get red values 0, 255 and 127. The gradient spans
        // the lowest to the highest vertex, so y 5, halfway between them, gives 127.
        vh.AddUIVertexTriangleStream(new List<UIVertex> { new UIVertex { position = new Vector3(0, 0) }, new UIVertex { position = new Vector3(0, 10) }, new UIVertex { position = new Vector3(0, 5) } });
        gradient.ModifyMesh(vh);
        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        Assert.Equal(new byte[] { 0, 255, 127 }, verts.ConvertAll(v => v.color.r).ToArray());

        World.Make("Rotator", typeof(RotateEffect));
        Engine.Run(3);
        Assert.NotEqual(0f, World.Make("Rotator").transform.localRotation.eulerAngles.z);
        World.Make("Radial/Text", typeof(Text));
        var radial = World.Make("Radial", typeof(Image), typeof(RadialSlider)).GetComponent<RadialSlider>();
        // 0.456 shows as 45%, so the percentage is truncated rather than rounded.
        radial.Progress = 0.456f;
        Assert.Equal("45%", Text(radial.gameObject, "Text").text);
        World.Make("Hint/Text");
        var hint = World.Make("Hint", typeof(UIHintTextEffect)).GetComponent<UIHintTextEffect>();
        // The hint text stays hidden until a pointer enters.
        Assert.False(Active(hint.gameObject, "Text"));
        hint.OnPointerEnter(new PointerEventData());
        Assert.True(Active(hint.gameObject, "Text"));
    }
}
