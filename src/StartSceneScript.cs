/*
 * The start scene's entry point, which routes the app by OTA status. Start enables the split line
 * and registers the default texture. A status of 101 or above continues to the launcher logic, a
 * negative status calls ApplicationModel.LoadDormeViaScene, and 0 to 100 loads the OTA update
 * scene. The launcher path checks login; when logged in, it preloads saved settings and requests
 * lists over the Android bridge. It then shows the loading UI, and ApplicationStart loads build
 * index 3 on every path.
 */
using UnityEngine;
using Client.Util;
using Client.UI.Data;
using Client.UI;
using Client.UI.Thor;
using Client.ByAndroid.Bridge;
using Client.SDK;
using Client.Controller;

public class StartSceneScript : MonoBehaviour
{
    private Client.Util.OTAUpdateUtil otaUpdateUtil;

    private CallByAndroid _callByAndroidInstance;

    public Texture2D defaultTexture;
    public Sprite DefaultAppIconSprite;
    public static StartSceneScript Instance;
    /// <summary>
    /// Caches the CallByAndroid and OTAUpdateUtil singletons and publishes this script as the
    /// static Instance.
    /// </summary>
    void Awake()
    {
        _callByAndroidInstance = CallByAndroid.Instance;
        StartSceneScript.Instance = this;
        otaUpdateUtil = OTAUpdateUtil.Instance;
    }
    void Start()
    {
        NativePluginEvents.EnableSplitLine ( 1 );
        
        SpriteManager.Instance.AddTexture("default", this.defaultTexture);
        int otaStatus = OTAUpdateUtil.getOTAStatus();

        // Every integer status matches exactly one branch; for example, 100 goes to the update
        // scene while 101 goes to the launcher.
        if (otaStatus >= 101)
        {
            GoToLauncherLogic();
        }
        else if( otaStatus < 0 )
        {
            ApplicationModel.LoadDormeViaScene();
        }
        else if( otaStatus >= 0 && otaStatus <= 100 )
        {
            ApplicationModel.LoadOTAUpdateScene();
        }
       
    }

    private void GoToLauncherLogic() {
	    ApplicationModel.IsLogin = UnityAndroidBridge.IsLogin();
	    if (ApplicationModel.IsLogin) {
            ApplicationModel.LoadLauncherSceneFlag();
            ApplicationModel.LoadSavedVideoType();
            ApplicationModel.LoadVideosFromDevices();
            UnityAndroidBridge.GetVideoDownloadList();
            UnityAndroidBridge.GetAppDownloadList();
            UnityAndroidBridge.GetDesktopLocalMainTab();
            UnityAndroidBridge.GetDesktopRemoteMainTab();
            UnityAndroidBridge.GetLocalInstalledAppInfo();
            UnityAndroidBridge.getLocalAppSummaryInfoList();

		    // Only when no warning is pending does this mark the warning as clicked and load a
		    // scene by cinema mode; otherwise the loading UI is shown and ApplicationStart still
		    // runs.
		    if (!ApplicationModel.isShowWarning) {
                LogUtil.LogWithPrefix("!ApplicationModel.isShowWarning", "Player Log: ");
                ThorSceneLoadingUI.Instance.Show(true);
                ApplicationModel.HasClickWarningUI = true;
			    ApplicationModel.UpdateCinemaMode();
                ApplicationModel.LoadSceneByCinemaMode(false);
		    } else {
                LogUtil.LogWithPrefix("WarningUI.ShowType.Warning", "Player Log: ");
                ThorSceneLoadingUI.Instance.Show(true);
            }
            ApplicationStart();
	    } else {
            ThorSceneLoadingUI.Instance.Show(true);
            ApplicationStart();
        }
    }
    public void ApplicationStart()
    {
        LogUtil.LogWithPrefix("ApplicationStart", "Player Log: "); 
        // Logged-out users skip intent parsing and cinema-mode updates but still load scene 3.
        if ( !ApplicationModel.IsLogin ) {
            AsyncSceneLoader.Instance.LoadScene(3, null);
		    return;
	    }

        if (!ApplicationModel.isLauncher) {
            LogUtil.LogWithPrefix("!ApplicationModel.isLauncher", "Player Log: "); 
			ApplicationModel.getPathDataFromIntent();
            // For a non-stream video, the local file path becomes ApplicationModel.videoPath.
            if (!ApplicationModel.VideoData.IsStream)
            {
                ApplicationModel.videoPath = ApplicationModel.VideoData.LocalPath;
            }
			ApplicationModel.UpdateCinemaMode();
            AsyncSceneLoader.Instance.LoadScene(3, null);
        } else {
            LogUtil.LogWithPrefix("ApplicationModel.isLauncher", "Player Log: "); 
			ApplicationModel.UpdateCinemaMode();
            AsyncSceneLoader.Instance.LoadScene(3, null);
        
        }
    }
}
