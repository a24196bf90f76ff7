// Test helper: a clean engine and headset for each test, and the scene objects a job's scene holds.
using System;
using System.IO;
using Client.ByAndroid.Message;
using Client.Controller;
using Client.UI.Message;
using Client.UI.Thor;
using Client.Util;
using Headset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the engine and the static state that tests touch back into a known condition, then builds
/// named scene objects for a test to use. Reset drains the message and toast queues, loads a device
/// file, clears static fields and properties (some of them private and set through reflection), and
/// restarts the engine only once everything else is cleared. Make finds or creates a chain of named
/// objects, and Add and Boot build on it. Scene, Settle and Click move the running engine forward
/// or fire a button's handlers.
/// </summary>
public static class World
{
    /// <summary>
    /// The default device file sits in a stubs folder under the test output directory.
    /// </summary>
    public static readonly string DeviceFile = Path.Combine(AppContext.BaseDirectory, "stubs", "device.json");

    /// <summary>
    /// Passing null, or nothing, loads DeviceFile.
    /// </summary>
    public static void Reset(string deviceFile = null)
    {
        Engine.Reset();
        Device.Load(deviceFile ?? DeviceFile);
        while (MessageQueue.HasNewContentMessage()) MessageQueue.Dequeue();
        ShortMessageQueue.Clear();
        while (UIToastQueue.HasNewMessage()) UIToastQueue.Dequeue();
        // The true argument lets Activator use a non-public constructor, so every test gets a new
        // SpriteManager.
        SpriteManager.Instance = (SpriteManager)Activator.CreateInstance(typeof(SpriteManager), true);
        FadeUtil.isFading = false;
        // These private static fields are reached through reflection and set back to zero and
        // null.
        typeof(FadeUtil).GetField("timing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0f);
        typeof(FadeUtil).GetField("animList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        SceneUtil.CurrentUIType = SceneUtil.UIType.Desktop;
        SceneUtil.LastUIType = SceneUtil.UIType.None;
        StaticValues.IsVideoCenter = true;
        StaticValues.LoadingCategoryOrZone = false;
        ApplicationModel.LastContentItem = null;
        TalriRix.Util.InputManager.ControllerState = null;
        TalriRix.Util.InputManager.HmdButtonUp = false;
        VrManager.Instance.Hmd.HeadRotation = Quaternion.identity;
        typeof(OTAUpdateUtil).GetProperty("UpdateBegins").SetValue(null, false);
        typeof(OTAUpdateUtil).GetProperty("UpdateCompleted").SetValue(null, false);
        ApplicationModel.isLauncher = false;
        // The engine is started last, so it starts against the state cleared above.
        Engine.Start();
    }

    // An object at a path of names, made where missing, with these components added.
    public static GameObject Make(string path, params Type[] components)
    {
        Transform parent = null;
        GameObject go = null;
        foreach (string name in path.Split('/'))
        {
            // Only the first name is looked up at the root: for "A/B", "A" comes from
            // GameObject.Find("/A") and "B" only from A's children. A missing name is created
            // under the previous object.
            Transform found = parent == null ? null : parent.Find(name);
            go = found != null ? found.gameObject : (parent == null ? GameObject.Find("/" + name) : null);
            if (go == null)
            {
                go = new GameObject(name);
                go.transform.SetParent(parent);
            }
            parent = go.transform;
        }
        // Components are added even when the object already existed, so calling twice with a type
        // adds a second copy.
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// GetComponent returns the first T on the object, which may be an older one if the path was
    /// already built.
    /// </summary>
    public static T Add<T>(string path) where T : Component { return Make(path, typeof(T)).GetComponent<T>(); }

    // The objects of scene 0 that every job relies on, and the registered Java callbacks.
    public static void Boot()
    {
        Make("SceneLoadingUI/LeftLoadingCanvas/BackGroundImage", typeof(Image));
        Make("SceneLoadingUI/RightLoadingCanvas/BackGroundImage", typeof(Image));
        // These calls find the canvases the two lines above created and add a Canvas to each.
        Make("SceneLoadingUI/LeftLoadingCanvas", typeof(Canvas));
        Make("SceneLoadingUI/RightLoadingCanvas", typeof(Canvas));
        Make("SceneLoadingUI", typeof(SceneLoadingUI));
        Make("MiCamera", typeof(MiCamera));
        Make("AudioManager", typeof(AudioSource), typeof(AudioManager));
        Make("ThorSceneLoadingUI", typeof(ThorSceneLoadingUI));
        Make("MessageQueueCoroutine", typeof(MessageQueueCoroutine));
        Make("AsyncSceneLoader", typeof(AsyncSceneLoader));
        Make("ImageDownloaderCoroutine", typeof(ImageDownloaderCoroutine));
        CallByAndroid callbacks = CallByAndroid.Instance;
        ApplicationModel.LoadSavedVideoType();
        StartSceneScript start = Add<StartSceneScript>("StartSceneObject");
        start.enabled = false;
        start.DefaultAppIconSprite = Resources.Load<Sprite>("Textures/UI/default_app_icon");
    }

    // The given scene is loaded and active; the scene's own objects are made after this.
    public static void Scene(int index)
    {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(index);
        // One step is needed before the loaded scene counts as active.
        Engine.Step();
    }

    // Frames until the Java answers so far are delivered and handled.
    public static void Settle(int frames = 30) { Engine.Run(frames); }

    /// <summary>
    /// Runs the button's onClick listeners directly. The object must carry a Button.
    /// </summary>
    public static void Click(GameObject go) { go.GetComponent<Button>().onClick.Invoke(); }
}
