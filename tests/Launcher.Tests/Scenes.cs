// Test helper: the launcher's and player's UI objects as their scenes hold them (children first,
// so that each component finds its children when it wakes).
using System;
using Client.UI;
using Client.UI.Common;
using Client.UI.Disc;
using Client.UI.Extension;
using Client.UI.Thor;
using Client.UI.View;
using Client.UI.View.Download;
using UnityEngine;
using UnityEngine.UI;
using static World;

/// <summary>
/// Each builder first makes the child objects a component looks up, then adds that component at the
/// parent path, and returns the component or object so a test can drive it. Builders call one
/// another, so the desktop, centre and download screens reuse the same menu, scroll-bar,
/// page-control and tile pieces.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One shared array is passed as the params list to every Make call for an object that must act
    /// as a clickable button.
    /// </summary>
    static readonly Type[] ButtonTypes = { typeof(Image), typeof(Button) };

    public static ThorContentMenuItemUI MenuItem(string path)
    {
        Make(path + "/Hover", typeof(Image));
        Make(path + "/Text", typeof(Text));
        // A single Make call on the item path adds Image, CurvedUIVertexEffect and
        // ThorContentMenuItemUI after the Hover and Text children exist. The menu item component
        // is then read from the resulting object.
        return Make(path, typeof(Image), typeof(CurvedUIVertexEffect), typeof(ThorContentMenuItemUI)).GetComponent<ThorContentMenuItemUI>();
    }

    public static ThorContentMenuUI Menu(string path, int count = ThorContentMenuUI.MENU_NUM)
    {
        for (int i = 0; i < count; i++) MenuItem(path + "/MenuItem" + i);
        // Only a full set of MENU_NUM items gets the menu component. With any other count, such as
        // the 2 items the download centre asks for, the items are built and null is returned.
        return count == ThorContentMenuUI.MENU_NUM ? Add<ThorContentMenuUI>(path) : null;
    }

    public static ThorDesktopScrollBarUI ScrollBar(string path)
    {
        // The inner progress image already has its fixed 4 by 200 size when ThorDesktopScrollBarUI
        // is added on the parent.
        Make(path + "/InnerProgress", typeof(Image), typeof(CurvedUIVertexEffect)).GetComponent<RectTransform>().sizeDelta = new Vector2(4, 200);
        return Add<ThorDesktopScrollBarUI>(path);
    }

    public static ThorPageControl PageControl(string path)
    {
        // Each page button holds a disabled image and a clickable normal image.
        foreach (string b in new[] { "PageUpBtn", "PageDownBtn" })
        {
            Make(path + "/" + b + "/DisableImage", typeof(Image));
            Make(path + "/" + b + "/NormalImage", ButtonTypes);
        }
        return Add<ThorPageControl>(path);
    }

    public static ThorMarketingItemUI MarketingItem(string path)
    {
        // Each path in the first list gets an Image and each path in the second list gets a Text.
        // The Hover subtree holds the title, prices, duration, sale tag and score.
        foreach (string p in new[] { "Image", "Hover/Score", "Hover/Score/ScoreCore", "Hover/SaleBackground/FullPrice/HorizontalLine", "Hover/SaleTag", "CateImage", "IconCenter" })
            Make(path + "/" + p, typeof(Image));
        foreach (string p in new[] { "Hover/Title", "Hover/PriceBackground/Price", "Hover/SaleBackground/SalePrice", "Hover/SaleBackground/FullPrice", "Hover/SaleTag/SaleText", "Hover/Duration", "CateText" })
            Make(path + "/" + p, typeof(Text));
        Make(path + "/Hover/PlayBtn");
        Make(path + "/TransLayer");
        Make(path + "/Hover/DownloadState/DownloadingText");
        Make(path + "/Hover/DownloadState/DownloadedText");
        Make(path + "/Hover/DownloadState/DownloadBtn", ButtonTypes);
        // DownloadState gets its component only after its three children and the download button
        // exist.
        Make(path + "/Hover/DownloadState", typeof(ThorMarketingItemDownloadStateUI));
        GameObject go = Make(path);
        // The object stays inactive while ThorMarketingItemUI is added, so _iconCenter is assigned
        // before the component's Awake runs on activation.
        go.SetActive(false);
        var item = go.AddComponent<ThorMarketingItemUI>();
        item._iconCenter = go.transform.Find("IconCenter").GetComponent<Image>();
        go.SetActive(true);
        return item;
    }

    public static ThorContentPageUI ContentPage(string path)
    {
        // Fills the page with PAGE_ITEM_NUM tiles named MarketingItem (0), MarketingItem (1) and
        // so on, then adds the page component over them.
        for (int i = 0; i < ThorContentPageUI.PAGE_ITEM_NUM; i++) MarketingItem(path + "/MarketingItem (" + i + ")");
        return Add<ThorContentPageUI>(path);
    }

    public static ThorAppItemUI AppItem(string path)
    {
        Make(path + "/ImageContainer/Image", typeof(Image));
        Make(path + "/Hover");
        return Add<ThorAppItemUI>(path);
    }

    // The desktop screen: app grid, recommendation page, scroll bar and page buttons.
    public static ThorDesktopUI Desktop(string path = "Launcher/Desktop", int apps = 10)
    {
        // With the default of 10, App0 to App9 are made under ScrollArea/VrApp, which gets
        // ThorDesktopAppUI once they all exist.
        for (int i = 0; i < apps; i++) AppItem(path + "/ScrollArea/VrApp/App" + i);
        Make(path + "/ScrollArea/VrApp", typeof(ThorDesktopAppUI));
        ContentPage(path + "/ScrollArea/Page");
        ScrollBar(path + "/ScrollSlider");
        PageControl(path + "/PageControl");
        Make("ElmeDor");
        // Canvas and ThorDesktopUI are added last, after every piece under the path and the
        // ElmeDor object at the root have been made.
        return Make(path, typeof(Canvas), typeof(ThorDesktopUI)).GetComponent<ThorDesktopUI>();
    }

    // A centre screen (app or video) under its tagged root, inactive until the launcher opens it.
    public static GameObject Centre(string tag, bool video)
    {
        // For a tag T the screen sits at TRoot/T, and only the TRoot object carries the tag.
        string path = tag + "Root/" + tag;
        GameObject root = Make(tag + "Root");
        root.tag = tag;
        Make(path + "/Title", typeof(Text));
        Make(path + "/BackButton", ButtonTypes);
        // Menu runs with its default count, so the full menu component comes back and is later
        // handed to the centre component.
        ThorContentMenuUI menu = Menu(path + "/Menu");
        ThorDesktopScrollBarUI bar = ScrollBar(path + "/ScrollSlider");
        PageControl(path + "/PageControl");
        // Thirty-two content pages, each with its own PAGE_ITEM_NUM tiles, are built under the
        // scroll area before ThorContentUI is added to it.
        for (int i = 0; i < 32; i++) ContentPage(path + "/ScrollArea/Page (" + i + ")");
        GameObject area = Make(path + "/ScrollArea");
        // ScrollArea is held inactive so that _scrollBar is set before ThorContentUI wakes.
        area.SetActive(false);
        area.AddComponent<ThorContentUI>()._scrollBar = bar;
        area.SetActive(true);
        GameObject centre = Make(path);
        // Unlike the other builders, this one returns the centre still inactive. The video flag
        // picks ThorVideoCenterUI or ThorAppCenterUI, and either one gets the menu as
        // _contentMenuUI.
        centre.SetActive(false);
        if (video) centre.AddComponent<ThorVideoCenterUI>()._contentMenuUI = menu;
        else centre.AddComponent<ThorAppCenterUI>()._contentMenuUI = menu;
        Make("ElmeDor");
        return centre;
    }

    // The app detail screen with its centre (overview, banners, state button) and right panels.
    public static AppDetailUI AppDetail(string path = "Launcher/AppDetail")
    {
        string c = path + "/CenterPanel";
        Make(c + "/BackBtn", ButtonTypes);
        Make(c + "/Title", typeof(Text));
        Make(c + "/AppOverviewPanel/Score/ScoreFill", typeof(Image));
        Make(c + "/AppOverviewPanel/Score/ScoreText", typeof(Text));
        Make(c + "/AppOverviewPanel/Score", typeof(ScoreSlider));
        foreach (string t in new[] { "Size", "HandleText", "ComfortText" }) Make(c + "/AppOverviewPanel/" + t, typeof(Text));
        foreach (string t in new[] { "HandleIcon", "ComfortIcon" }) Make(c + "/AppOverviewPanel/" + t, typeof(Image));
        // Seven banner slots, Slot0 to Slot6, each with an image and a sale-tag object.
        for (int i = 0; i < 7; i++)
        {
            Make(c + "/BannerPanel/Slot" + i + "/Image", typeof(Image));
            Make(c + "/BannerPanel/Slot" + i + "/SaleTag");
        }
        Make(c + "/BannerPanel", typeof(AppBannerPanel));
        string s = c + "/AppstatePanel";
        Make(s + "/InstallStartAppButton/Text", typeof(Text));
        Make(s + "/InstallStartAppButton/Sale/SalePrice", typeof(Text));
        Make(s + "/InstallStartAppButton/Sale/FullPrice", typeof(Text));
        Make(s + "/InstallStartAppButton/Sale/FullPrice/HorizontalLine", typeof(Image));
        Make(s + "/InstallStartAppButton", ButtonTypes);
        Make(s + "/DownloadProgress/Progress", typeof(Image));
        Make(s + "/DownloadProgress/Text", typeof(Text));
        Make(s + "/DownloadProgress", ButtonTypes);
        Make(s + "/InstallingState");
        Make(s + "/Dots", typeof(Animator));
        var state = Add<AppStatePanel>(s);
        // DotAnimator and BtnBg are assigned after Add returns, using absolute paths.
        // GameObject.Find only finds active objects, so both objects must be active at this point.
        state.DotAnimator = GameObject.Find(s + "/Dots").GetComponent<Animator>();
        state.BtnBg = GameObject.Find(s + "/InstallStartAppButton").GetComponent<Image>();
        // CenterPanel gets AppCenterPanel only after its back button, title, overview, banner and
        // state panels are complete. The right panel and AppDetailUI follow.
        Make(c, typeof(AppCenterPanel));
        Make(path + "/RightPanel/OverviewPanel/OverviewText", typeof(Text));
        Make(path + "/RightPanel", typeof(AppRightPanel));
        return Add<AppDetailUI>(path);
    }

    public static ThorDownloadCenterUI DownloadCenter(string path = "Launcher/DownloadCenter", int items = 6)
    {
        string d = path + "/DownloadingPanel";
        ScrollBar(d + "/ScrollSlider");
        PageControl(d + "/PageControl");
        Make(d + "/BackgroundImage");
        // With the default of 6, the downloading panel gets rows Item0 to Item5, each with resume
        // and pause buttons, an icon, a progress bar, and speed, size and state texts.
        for (int i = 0; i < items; i++)
        {
            string it = d + "/ScrollRect/Item" + i;
            Make(it + "/HoverObject/ResumeBtn");
            Make(it + "/HoverObject/PauseBtn");
            Make(it + "/Content/Image", typeof(Image));
            Make(it + "/Content/Progress/Text", typeof(Text));
            // The progress fill starts 0 wide inside a 300 by 4 container. The container's path is
            // made twice: once to size it and once to add LauncherDownloadProgressUI.
            Make(it + "/Content/Progress/Image", typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(0, 4);
            Make(it + "/Content/Progress").GetComponent<RectTransform>().sizeDelta = new Vector2(300, 4);
            Make(it + "/Content/Progress", typeof(LauncherDownloadProgressUI));
            foreach (string t in new[] { "Speed", "Size", "State" }) Make(it + "/Content/" + t, typeof(Text));
            Make(it + "/Title", typeof(Text));
            Make(it + "/Icon", typeof(Image));
            GameObject go = Make(it);
            // Each row is built inactive so that Title and Icon are set before
            // ThorDownloadingItemUI wakes.
            go.SetActive(false);
            var ui = go.AddComponent<ThorDownloadingItemUI>();
            ui.Title = go.transform.Find("Title").GetComponent<Text>();
            ui.Icon = go.transform.Find("Icon").GetComponent<Image>();
            go.SetActive(true);
        }
        Make(d, typeof(ThorDownloadingUI));
        string e = path + "/DownloadedPanel";
        ScrollBar(e + "/ScrollSlider");
        PageControl(e + "/PageControl");
        Make(e + "/BackgroundImage");
        for (int i = 0; i < items; i++)
        {
            string it = e + "/ScrollRect/Item" + i;
            Make(it + "/Image", typeof(Image));
            Make(it + "/LoadingEffect/LoadingCore", typeof(Image));
            Make(it + "/LoadingEffect", typeof(Image), typeof(ThorLoadingEffect));
            foreach (string t in new[] { "Title", "Price", "Duration", "DownloadedText" }) Make(it + "/Hover/" + t, typeof(Text));
            Make(it + "/Hover/Score", typeof(Image));
            Make(it + "/Hover/PlayBtn");
            // The downloaded row is sized 200 by 100 in one Make call and gets
            // ThorDownloadedItemUI in a second call on the same path.
            Make(it).GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
            Make(it, typeof(ThorDownloadedItemUI));
        }
        Make(e, typeof(ThorDownloadedUI));
        Make(path + "/BackButton", ButtonTypes);
        // Only two menu items are made, so Menu returns null and no ThorContentMenuUI is added
        // here.
        Menu(path + "/Menu", 2);
        return Make(path, typeof(Canvas), typeof(ThorDownloadCenterUI)).GetComponent<ThorDownloadCenterUI>();
    }

    // The player scene's objects: the video player, the backgrounds and the overlay.
    public static MovieUI Player(bool sphere = false)
    {
        // The player pieces sit at the scene root, and MediaPlayerCtrl lives on the object named
        // EventSystem.
        Make("EventSystem", typeof(MediaPlayerCtrl));
        // sphere picks the SphereLeft and SphereRight renderers instead of left and right, so only
        // one pair exists in a given scene.
        if (sphere)
        {
            Make("SphereLeft", typeof(MeshRenderer));
            Make("SphereRight", typeof(MeshRenderer));
        }
        else
        {
            Make("left", typeof(MeshRenderer));
            Make("right", typeof(MeshRenderer));
        }
        Make("LaserPointer", typeof(LaserPointer));
        Make("MiCamera", typeof(MiCamera));
        string m = "MovieUI/MainPanel";
        Make(m + "/MovieProgressSlider/Preview/Image", typeof(Image));
        Make(m + "/MovieProgressSlider", typeof(Slider), typeof(MovieProgressControl));
        foreach (string b in new[] { "Lock", "Recenter", "ReturnToLauncher", "VolumeUp", "VolumeDown", "BrightnessUp", "BrightnessDown", "Setting" }) Make(m + "/" + b, ButtonTypes);
        foreach (string t in new[] { "MovieTitle", "TotalTime", "CurrentTime" }) Make(m + "/" + t, typeof(Text));
        Make(m + "/Volume", typeof(Slider), typeof(VolumnSlider));
        Make(m + "/Brightness", typeof(Slider), typeof(BrightnessSlider));
        Make(m + "/Resolution", typeof(Image));
        Make(m + "/VolumeHover");
        string s = "MovieUI/SettingPanel";
        foreach (string b in new[] { "Back", "Normal2D", "LeftRight3D", "TopDown3D", "NormalFull", "LeftRightFull", "TopDownFull", "Normal180", "LeftRight180", "TopDown180" }) Make(s + "/" + b, ButtonTypes);
        // MovieUI is held inactive while every panel, button, slider and image reference is wired
        // by a path relative to it, so all of them are set before MovieUI wakes. A path that was
        // not made above would make Find return null and the following GetComponent call throw.
        GameObject go = Make("MovieUI");
        go.SetActive(false);
        var ui = go.AddComponent<MovieUI>();
        Func<string, Button> btn = p => go.transform.Find(p).GetComponent<Button>();
        ui.MainPanel = go.transform.Find("MainPanel");
        ui.SettingPanel = go.transform.Find("SettingPanel");
        ui.SettingBackBtn = btn("SettingPanel/Back");
        ui.Normal2DBtn = btn("SettingPanel/Normal2D");
        ui.LeftRight3DBtn = btn("SettingPanel/LeftRight3D");
        ui.TopDown3DBtn = btn("SettingPanel/TopDown3D");
        ui.NormalFullViewBtn = btn("SettingPanel/NormalFull");
        ui.LeftRightFullViewBtn = btn("SettingPanel/LeftRightFull");
        ui.TopDownFullViewBtn = btn("SettingPanel/TopDownFull");
        ui.Normal180ViewBtn = btn("SettingPanel/Normal180");
        ui.LeftRight180ViewBtn = btn("SettingPanel/LeftRight180");
        ui.TopDown180ViewBtn = btn("SettingPanel/TopDown180");
        ui.VolumeUpButton = btn("MainPanel/VolumeUp");
        ui.VolumnDownButton = btn("MainPanel/VolumeDown");
        ui.VolumnSlider = go.transform.Find("MainPanel/Volume").GetComponent<VolumnSlider>();
        ui.BrightnessUpBtn = btn("MainPanel/BrightnessUp");
        ui.BrightnessDownBtn = btn("MainPanel/BrightnessDown");
        ui.BrightnessSlider = go.transform.Find("MainPanel/Brightness").GetComponent<BrightnessSlider>();
        ui.SettingButton = btn("MainPanel/Setting");
        ui.ResolutionImg = go.transform.Find("MainPanel/Resolution").GetComponent<Image>();
        ui.VolumeHoverGo = go.transform.Find("MainPanel/VolumeHover").gameObject;
        go.SetActive(true);
        // The video controller and the brief controller are made only after MovieUI is active.
        Make("VideoController", typeof(VideoController));
        Make("BriefController/RecenterBtn", ButtonTypes);
        Make("BriefController/UnlockBtn", ButtonTypes);
        Make("BriefController", typeof(BriefControllerUI));
        return ui;
    }

    /// <summary>
    /// Looks up a descendant of root by relative path and returns its Text. A path that does not
    /// exist throws.
    /// </summary>
    public static Text Text(GameObject root, string path) { return root.transform.Find(path).GetComponent<Text>(); }
    /// <summary>
    /// Reports activeSelf, the object's own flag, which can be true while an inactive parent still
    /// hides the object.
    /// </summary>
    public static bool Active(GameObject root, string path) { return root.transform.Find(path).gameObject.activeSelf; }
}
