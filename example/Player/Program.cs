// The host's part of the start, as Unity would play it: load the headset's data, create the first
// scene's objects with their components, run the frame loop until the launcher scene is loaded
// and the Java answers queued at start are handled, then quit.
using System;
using Client.ByAndroid.Message;
using Client.Controller;
using Client.UI.Common;
using Client.UI.Thor;
using Client.Util;
using Headset;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static GameObject Make(string path, params Type[] components)
    {
        Transform parent = null;
        GameObject go = null;
        foreach (string name in path.Split('/'))
        {
            Transform found = parent == null ? null : parent.Find(name);
            go = found != null ? found.gameObject : GameObject.Find("/" + name);
            if (go == null)
            {
                go = new GameObject(name);
                go.transform.SetParent(parent);
            }
            parent = go.transform;
        }
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static int Main(string[] args)
    {
        Device.Load(args.Length > 0 ? args[0] : "stubs/device.json");
        LogUtil.showDebugLog = true;
        Engine.Start();

        // Scene 0: the children first, so that each component finds them when it wakes.
        Make("SceneLoadingUI/LeftLoadingCanvas", typeof(Canvas));
        Make("SceneLoadingUI/LeftLoadingCanvas/BackGroundImage", typeof(Image));
        Make("SceneLoadingUI/RightLoadingCanvas", typeof(Canvas));
        Make("SceneLoadingUI/RightLoadingCanvas/BackGroundImage", typeof(Image));
        foreach (string side in new[] { "Left", "Right" })
        {
            Make("ToastUI/" + side + "ToastCanvas", typeof(Canvas));
            Make("ToastUI/" + side + "ToastCanvas/Panel/Background", typeof(Image));
            Make("ToastUI/" + side + "ToastCanvas/Panel/Content", typeof(Text));
        }
        Make("MiCamera", typeof(MiCamera));
        Make("AudioManager", typeof(AudioSource), typeof(AudioManager));
        Make("SceneLoadingUI", typeof(SceneLoadingUI));
        Make("ToastUI", typeof(ToastUI));
        Make("ThorSceneLoadingUI", typeof(ThorSceneLoadingUI));
        Make("AppInstance", typeof(AppInstance));
        Make("MessageQueueCoroutine", typeof(MessageQueueCoroutine));
        Make("AsyncSceneLoader", typeof(AsyncSceneLoader));
        Make("ImageDownloaderCoroutine", typeof(ImageDownloaderCoroutine));
        Make("LauncherTimer", typeof(LauncherTimer));
        StartSceneScript start = Make("StartSceneObject").AddComponent<StartSceneScript>();
        start.defaultTexture = Resources.Load<Texture2D>("Textures/UI/default_texture");
        start.DefaultAppIconSprite = Resources.Load<Sprite>("Textures/UI/default_app_icon");

        bool done = Engine.RunUntil(() => SceneUtil.IsLauncher && Time.frameCount > 1 && !MessageQueue.HasNewContentMessage(), 3000);
        Engine.Quit();
        return done ? 0 : 1;
    }
}
