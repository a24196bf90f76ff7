/*
 * Keeps the app-wide playback and launch state as static fields, and moves it between Unity
 * scenes, Android intents and Android preferences. At startup, LoadLauncherSceneFlag or
 * getPathDataFromIntent reads the intent, and the play methods or Java callbacks fill VideoData,
 * videoPath and m_videoType. UpdateCinemaMode turns the m_videoType bit mask into the
 * 360/180/stereo flags, and LoadSceneByCinemaMode reads those flags to pick a scene. Every
 * preference read or write opens the Java PreferenceBridge against the current Unity activity, so
 * these calls only work on Android. The local video list is filled by the OnGetLocalVideoListData
 * callback and then searched by path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Client;
using Client.ByAndroid.Bridge;

using Client.Util;
using Client.UI.Model;
using Client.ByAndroid.Data;
using Client.UI.Data;
using Client.Controller;
using TalriRix.Data;

public class ApplicationModel
{
    /// <summary>
    /// Names used as intent extra keys and as preference keys in the Java bridge calls below; the
    /// OPEN_TARGET values are values, not keys.
    /// </summary>
    public static readonly string VIDEO_DEFINITION = "VIDEO_DEFINITION";
    public static readonly string EXTRA_IS_SHOW_LAUNCHER = "EXTRA_IS_SHOW_LAUNCHER";
    public static readonly string EXTRA_KEY_PLAY_MODE = "EXTRA_KEY_PLAY_MODE";
	public static readonly string EXTRA_VIDEO_ITEM= "EXTRA_VIDEO_ITEM";
	public static readonly string EXTRA_IS_SHOW_WARNING = "EXTRA_IS_SHOW_WARNING";
    public static readonly string EXTRA_OPEN_TARGET_NAME = "EXTRA_OPEN_TARGET_NAME";
    public static readonly string OPEN_TARGET_MAIN = "MAIN";
    public static readonly string OPEN_TARGET_DOWNLOAD_CENTER = "DOWNLOAD_CENTER";
    public static readonly string OPEN_TARGET_VIDEO_PLAYER = "VIDEO_PLAYER";
    public static readonly string HAS_SHOW_TRAINING = "HAS_SHOW_TRAINING";
    public static readonly string HEAD_PROGRESS_CONTROLL_TRAINED = "HEAD_PROGRESS_CONTROLL_TRAINED";
    public static readonly string NEED_CHECK_PAY = "NEED_CHECK_PAY";
    public static readonly string CHECK_PAY_ID = "CHECK_PAY_ID";
    public static readonly string LAST_QUIT_ABNORMAL = "LAST_QUIT_ABNORMAL";
			
	/// <summary>
	/// Only the setter persists this; the getter returns the in-memory value, which starts true.
	/// </summary>
	private static bool _hasShowTraining = true;
    private static bool _isLogin = false;
    private static string _userID = null;
	
	/// <summary>
	/// Current playback state that UpdateCinemaMode writes and that LoadSceneByCinemaMode and
	/// SaveVideoType read.
	/// </summary>
	public static MediaPlayerCtrl.STEREO_MODE StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_NON;
	public static bool is360CinemaMode = false;
	public static bool is180CinemaMode = false;
	public static Video VideoData; 
	public static string videoPath;
	
	public static bool HasClickWarningUI = false;
    public static ContentItem LastContentItem = null;
    public static int ZonePageIndex = 1;
	
	public static bool isLauncher = false;
	public static bool isShowWarning = false;
    public static bool isLoadingLocalVideoData = false;
    /// <summary>
    /// Picks the stream resolution in OnPlayOnlineVideo; LoadLauncherSceneFlag replaces it with the
    /// saved value, which defaults to 2.
    /// </summary>
    public static int videoDefinition = 1;

    private static int _videoType;
    /// <summary>
    /// Bit mask built from 1 plus the Video.TYPE_* flags. Setting it to 0 stores savedVideoType
    /// instead, so an unknown pattern (ConvertToVideoType with viewType -1, or a failed native
    /// detection returning 0) falls back to the last saved mode.
    /// </summary>
    public static int m_videoType
    {
        get { return _videoType; }
        set
        {
            if (0 == value)
                _videoType = savedVideoType;
            else
                _videoType = value;
        }
    }

    public static int savedVideoType;
    public static LocalAppSummaryInfoData.LocalAppSummaryInfoDataJson[] AppList;

    private static List<Client.UI.Data.Video> _localVideoList = new List<Client.UI.Data.Video>();

    /// <summary>
    /// Queries the Java build settings each time it is read and logs the result; nothing is cached.
    /// </summary>
    public static bool IsStaging
    {
        get
        {
            AndroidJavaClass jclass = new AndroidJavaClass("com.mi.lanvarel.vr.commonbiz.release.BuildSettings");
            bool isEnableStaging = jclass.CallStatic<bool>("isEnableStaging");
            LogUtil.LogWithPrefix("IsStaging=" + isEnableStaging, "Microlog Dev: ");
            return isEnableStaging;
        }
    }

    public static bool HasShowTraining
    {
        get
        {
            return _hasShowTraining;
        }
        set
        {
            _hasShowTraining = value;
            SaveBool(HAS_SHOW_TRAINING, _hasShowTraining);
        }
    }
    public static bool IsLogin
    {
        get { return _isLogin; }
        set
        {
            _isLogin = value;
        }
    }
    public static string UserID
    {
        get { return _userID; }
        set
        {
            _userID = value;
        }
    }
			
	
	/// <summary>
	/// Sends the menu index to the video launcher model or the app launcher model, depending on
	/// StaticValues.IsVideoCenter at the moment of access.
	/// </summary>
	public static int LastMenuIndex
    {
        get
        {
            return StaticValues.IsVideoCenter ? VideoLauncherMenuModel.LastVideoMenuIndex : AppLauncherMenuModel.LastAppMenuIndex;
        }
        set
        {
            if (StaticValues.IsVideoCenter)
            {
                VideoLauncherMenuModel.LastVideoMenuIndex = value;
            }
            else
            {
                AppLauncherMenuModel.LastAppMenuIndex = value;
            }
        }
    }
			
	/// <summary>
	/// Returns the live list, not a copy, so OnGetLocalVideoListData's in-place Clear/Add is
	/// visible to holders of this reference unless SetLocalVideoList has replaced it.
	/// </summary>
	public static List<Client.UI.Data.Video> GetLocalVideoList()
	{
		return _localVideoList;
	}
	
	public static void SetLocalVideoList(List<Client.UI.Data.Video> localVideoList)
	{
		_localVideoList = localVideoList;
	}
	
	public static bool IsOnlineVideo(){
		return StringUtil.isUrl(videoPath);
	}
	
	/// <summary>
	/// Requires VideoData to be set; with no current video this dereferences null.
	/// </summary>
	public static long GetVideoDuration(){
		return VideoData.DurationInMillisecond;
	}

    #region  publicMethods #

    public static bool isUrl(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            if (path.StartsWith("http:") || path.StartsWith("https:") || path.StartsWith("rtmp:"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds the mask from the current flags. For example, 360 mode with LEFT_RIGHT stereo gives 1
    /// | TYPE_360 | TYPE_LEFT_RIGHT. It then stores the mask as the global play mode and also under
    /// videoPath as a per-file pattern, which GetLocalVideoPattern reads first next time.
    /// </summary>
    public static void SaveVideoType()
    {
        savedVideoType = 1;
        if (is360CinemaMode)
        {
            savedVideoType |= Video.TYPE_360;
        }
        if (is180CinemaMode)
        {
            savedVideoType |= Video.TYPE_180;
        }
        if (StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT)
        {
            savedVideoType |= Video.TYPE_LEFT_RIGHT;
        }
        else if (StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM)
        {
            savedVideoType |= Video.TYPE_TOP_BOTTOM;
        }

        m_videoType = savedVideoType;

        _SaveVideoType();
        SaveLocalVideoPattern(videoPath, m_videoType);
    }

    /// <summary>
    /// Maps metadata to the mask: viewType -1 gives 0 (unknown); 2 adds TYPE_360; 1 adds TYPE_360
    /// and TYPE_180; threeDType 1 adds LEFT_RIGHT and 2 adds TOP_BOTTOM. Example: (1, 2) yields 1 |
    /// TYPE_360 | TYPE_180 | TYPE_TOP_BOTTOM. Any other viewType keeps only bit 1.
    /// </summary>
    public static int ConvertToVideoType(int viewType, int threeDType)
    {
        int type = 0;
        if (viewType == -1) return type;
        type |= 1;

        if(viewType == 2)
        {
            type |= Video.TYPE_360;
        }
        if(viewType == 1)
        {
            type |= Video.TYPE_360 | Video.TYPE_180;
        }
        if(threeDType == 1)
        {
            type |= Video.TYPE_LEFT_RIGHT;
        }
        else if(threeDType == 2)
        {
            type |= Video.TYPE_TOP_BOTTOM;
        }
        return type;
    }

    /// <summary>
    /// Uses the same 360 test as LoadSceneByCinemaMode (scene 2, otherwise 1), but ignores the
    /// launcher flag and records nothing.
    /// </summary>
    public static void LoadCinemaModeAvoieWhiteScreen()
    {
        if (is360CinemaMode)
        {
            AsyncSceneLoader.Instance.LoadScene(2, null);
        }
        else
        {
            AsyncSceneLoader.Instance.LoadScene(1, null);
        }
    }

    /// <summary>
    /// Inverse of ConvertToVideoType. If both stereo bits are set, LEFT_RIGHT wins because it is
    /// tested first. Call it after each change to m_videoType, because LoadSceneByCinemaMode reads
    /// only these flags.
    /// </summary>
    public static void UpdateCinemaMode()
    {
        if ((m_videoType & Client.UI.Data.Video.TYPE_360) != 0)
        {
            is360CinemaMode = true;
        }
        else
        {
            is360CinemaMode = false;
        }
        if ((m_videoType & Video.TYPE_180) != 0)
        {
            is180CinemaMode = true;
        }
        else
        {
            is180CinemaMode = false;
        }
        if ((m_videoType & Video.TYPE_LEFT_RIGHT) != 0)
        {
            StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT;
        }
        else if ((m_videoType & Video.TYPE_TOP_BOTTOM) != 0)
        {
            StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM;
        }
        else
        {
            StereoMode = MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_NON;
        }
    }

    public static void LoadDormeViaScene()
    {
        AsyncSceneLoader.Instance.LoadScene(5, null);
    }

    public static void LoadOTAUpdateScene()
    {
        AsyncSceneLoader.Instance.LoadScene(6, null);
    }

    /// <summary>
    /// isLauncher is a one-shot: the first call after LoadLauncherSceneFlag clears it and opens
    /// scene 3 instead of a player. Otherwise the 360 flag picks scene 2 or 1, and the stereo and
    /// 180 flags pick the statistics key. For example, 360 + 180 + TOP_BOTTOM records
    /// KEY_PLAYMOD_180_UD.
    /// </summary>
    public static void LoadSceneByCinemaMode(bool keepCurrentRotation = false)
    {
        if (isLauncher)
        {
            isLauncher = false;
            AsyncSceneLoader.Instance.LoadScene(3, null);
        }
        else
        {
            string playerMode = string.Empty;
            if (is360CinemaMode)
            {
                if (StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT)
                {
                    playerMode = is180CinemaMode ? Constants.KEY_PLAYMOD_180_LR : Constants.KEY_PLAYMOD_360_LR;
                }
                else if (StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM)
                {
                    playerMode = is180CinemaMode ? Constants.KEY_PLAYMOD_180_UD : Constants.KEY_PLAYMOD_360_UD;
                }
                else
                {
                    playerMode = is180CinemaMode ? Constants.KEY_PLAYMOD_180 : Constants.KEY_PLAYMOD_360;
                }
                AsyncSceneLoader.Instance.LoadScene(2, null);
            }
            else
            {
                if (StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_LEFT_RIGHT)
                {
                    playerMode = Constants.KEY_PLAYMOD_SQ_LR;
                }
                else if (StereoMode == MediaPlayerCtrl.STEREO_MODE.STEREO_MODE_TOP_BOTTOM)
                {
                    playerMode = Constants.KEY_PLAYMOD_SQ_UD;
                }
                else
                {
                    playerMode = Constants.KEY_PLAYMOD_SQ;
                }
                AsyncSceneLoader.Instance.LoadScene(1, null);
            }
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, playerMode);
            // When true, the rotation of the GameObject named ElmeDor is carried into the next
            // scene, so that object must exist in the current scene; otherwise the rotation is
            // reset to identity.
            if (keepCurrentRotation)
            {
                AsyncSceneLoader.Instance.SetRelativeRotationLater(GameObject.Find("ElmeDor").transform.rotation);
            }
            else
            {
                AsyncSceneLoader.Instance.SetRelativeRotationLater(Quaternion.identity);
            }
        }
    }
	
	/// <summary>
	/// Forces the launcher when the previous run never reached OnDestroy/OnApplicationQuit, which
	/// clear LAST_QUIT_ABNORMAL. The flag is then set to true for the current run, so a crash
	/// leaves it set for the next start. The launcher extra defaults to true when the intent lacks
	/// it.
	/// </summary>
	public static void LoadLauncherSceneFlag()
	{
		bool LastQuitAbnormal = LoadSavedBool(LAST_QUIT_ABNORMAL);
        LogUtil.LogWithPrefix("test-unity Last Quit Abnormal: " + LastQuitAbnormal, "Microlog Dev: ");
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jlIntent = jo.Call<AndroidJavaObject>("getIntent");
        isLauncher = jlIntent.Call<bool>("getBooleanExtra", EXTRA_IS_SHOW_LAUNCHER, true);
        if (!isLauncher && LastQuitAbnormal)
        {
            isLauncher = true;
        }
        LogUtil.LogWithPrefix("EXTRA_IS_SHOW_LAUNCHER: " + isLauncher.ToString(), "Microlog Dev: ");
		
        isShowWarning = jlIntent.Call<bool>("getBooleanExtra", EXTRA_IS_SHOW_WARNING, false);
        LogUtil.LogWithPrefix("EXTRA_IS_SHOW_WARNING: " + isShowWarning.ToString(), "Microlog Dev: ");

        videoDefinition = LoadSavedInt(VIDEO_DEFINITION, 2);
        LogUtil.LogWithPrefix("videoDefinition: " + videoDefinition.ToString(), "Microlog Dev: ");

        SaveBool(LAST_QUIT_ABNORMAL, true); 
	}
	
	/// <summary>
	/// Builds VideoData from the serializable extra and resolves its mode through
	/// GetLocalVideoPattern. For non-stream items, videoPath is taken from LocalPath. It does not
	/// call UpdateCinemaMode, so the caller must do that before loading a scene.
	/// </summary>
	public static void getPathDataFromIntent()
    {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jlIntent = jo.Call<AndroidJavaObject>("getIntent");

        AndroidJavaObject jlItem = jlIntent.Call<AndroidJavaObject>("getSerializableExtra", EXTRA_VIDEO_ITEM);
        VideoData = new Video(jlItem);
        LogUtil.LogWithPrefix(string.Format("getPathDataFromIntent ViewType:{0}, ThreeDType:{1}", VideoData.ViewType.ToString(), VideoData.ThreeDType.ToString()), "Microlog Dev: ");

        m_videoType = GetLocalVideoPattern(VideoData);
        if (VideoData.IsStream)
        {
            
        }
        else
        {
            videoPath = VideoData.LocalPath;
        }
    }

    /// <summary>
    /// Saves savedVideoType, not m_videoType, as the global play mode; LoadSavedVideoType reads it
    /// back.
    /// </summary>
    private static void _SaveVideoType()
    {

        AndroidJavaObject jo = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        LogUtil.LogWithPrefix("_SaveVideoType: " + savedVideoType.ToString(), "Microlog Dev: ");
        jo.CallStatic("savePlayMode", jActivity, savedVideoType);
    }

    public static void LoadSavedVideoType()
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        savedVideoType = jo.CallStatic<int>("getSavedPlayMode", jActivity);
        LogUtil.LogWithPrefix("load savedVideoType: " + savedVideoType.ToString(), "Microlog Dev: ");
    }

    /// <summary>
    /// Each preference helper creates a new bridge object and looks up the current activity on
    /// every call.
    /// </summary>
    public static int LoadSavedInt(string key, int defaultValue)
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        int tValue = jo.CallStatic<int>("getInt", jActivity, key, defaultValue);
        LogUtil.LogWithPrefix(string.Format("-----------------LoadSavedInt key:{0}, value:{1}", key, tValue.ToString()), "Microlog Dev: ");
        return tValue;
    }

    public static void SaveInt(string key, int i)
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.CallStatic("putInt", jActivity, key, i);
        LogUtil.LogWithPrefix(string.Format("-------------------SaveInt key:{0}, value:{1}", key, i.ToString()), "Microlog Dev: ");
    }

    /// <summary>
    /// A key that was never stored reads as false.
    /// </summary>
    public static bool LoadSavedBool(string key)
    {
        LogUtil.LogWithPrefix("~~~~~~~~~~~~~~~~~LoadSavedBool Enter!!!", "Microlog Dev: "); 
        AndroidJavaObject jo = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        bool tValue = jo.CallStatic<bool>("getBoolean", jActivity, key, false);
        LogUtil.LogWithPrefix(string.Format("~~~~~~~~~~~~~~~~~LoadSavedBool key:{0}, value:{1}", key, tValue.ToString()), "Microlog Dev: ");
        return tValue;
    }

    public static void SaveBool(string key, bool v)
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.mi.lanvarel.vr.bridgeforunity.bridge.PreferenceBridge");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.CallStatic("putBoolean", jActivity, key, v);
        LogUtil.LogWithPrefix(string.Format("~~~~~~~~~~~~~~~~SaveBool Called. key:{0}, value:{1}", key, v.ToString()), "Microlog Dev: ");
    }

    /// <summary>
    /// Uses the video's file path itself as the preference key, so each file keeps its own pattern.
    /// </summary>
    public static void SaveLocalVideoPattern(string strFileName, int pattern)
    {
        SaveInt(strFileName, pattern);
    }

    /// <summary>
    /// Resolves the mode in priority order. Streams use their metadata. Local files use, in turn, a
    /// pattern saved for the path (-1 means none), their metadata when both types are known, and
    /// finally native detection by the VideoTexture class. A detection exception is logged and
    /// yields 0, which the m_videoType setter turns into savedVideoType.
    /// </summary>
    public static int GetLocalVideoPattern(Video VideoData)
    {
        if (VideoData.IsStream)
        {
            int type = ConvertToVideoType(VideoData.ViewType, VideoData.ThreeDType);
            Debug.Log("GetLocalVideoPattern result(IsStream)： " + type);
            return type;
        }

        int result = LoadSavedInt(VideoData.LocalPath, -1);
        if (result != -1)
        {
            Debug.Log("GetLocalVideoPattern result(Selected): " + result);
            return result;
        }

        if (VideoData.ViewType != -1 && VideoData.ThreeDType != -1)
        {
            int type = ConvertToVideoType(VideoData.ViewType, VideoData.ThreeDType);
            Debug.Log("GetLocalVideoPattern result(Downloaded): " + type);
            return type;
        }

        int res = 0;
        try
        {
            AndroidJavaObject jo = new AndroidJavaObject("com.bratelix.videotexture.VideoTexture");
            res = jo.CallStatic<int>("getVideoPattern", VideoData.LocalPath);
        }
        catch (Exception e)
        {
            LogUtil.LogWithPrefix("GetLocalVideoPattern error:" + e.ToString(), "Microlog Dev: ");
        }
        Debug.Log("GetLocalVideoPattern result(AI): " + res);
        return res;
    }

    /// <summary>
    /// Returns null for an empty path or when the native thumbnail call throws.
    /// </summary>
    public static byte[] LoadPreviewTexture(long atTime, string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            AndroidJavaObject jo = new AndroidJavaObject("com.bratelix.videotexture.VideoTexture");
            byte[] bytes = null;

            try
            {
                LogUtil.LogWithPrefix("Before call getThumbnailAtTime", "Microlog Dev: ");
                bytes = jo.CallStatic<byte[]>("getThumbnailAtTime", atTime, path);
                LogUtil.LogWithPrefix("After call getThumbnailAtTime", "Microlog Dev: ");
            }
            catch (Exception e)
            {
                LogUtil.LogWithPrefix(e.ToString(), "Microlog Dev: ");
            }
            return bytes;
        }
        return null;
    }
    #endregion

    #region VideosDataHanding
    
    /// <summary>
    /// Only starts the asynchronous scan; the result arrives later through OnGetLocalVideoListData.
    /// </summary>
    public static void LoadVideosFromDevices()
    {
        UnityAndroidBridge.StartLoadLocalVideo();
    }
	
	/// <summary>
	/// Looks the path up in the loaded list. On a hit, it makes that entry current and returns its
	/// resolved pattern. On a miss, VideoData becomes null, because Find returns null, and the
	/// current m_videoType is returned unchanged.
	/// </summary>
	public static int loadVideo(string path) {
		if (!string.IsNullOrEmpty(path))
        {
			VideoData = _localVideoList.Find(v => path.Equals(v.LocalPath));
			if (null != VideoData) {
                videoPath = VideoData.LocalPath;
				return GetLocalVideoPattern(VideoData);
			}
		}
		return m_videoType;
	}

    /// <summary>
    /// Gives -1 when there is no videoPath or the path is not in the list.
    /// </summary>
    public static int CurrentVideoIndex
    {
        get {
            if (!string.IsNullOrEmpty(videoPath))
            {
                return _localVideoList.FindIndex(video => videoPath.Equals(video.LocalPath));
            }
            return -1;
        }
    }

    /// <summary>
    /// Re-points VideoData at the list entry matching videoPath, or at null when no entry matches.
    /// </summary>
    private static void _UpdateCurrentVideoItem()
    {

        if (!string.IsNullOrEmpty(videoPath))
        {
            VideoData = _localVideoList.Find(video => videoPath.Equals(video.LocalPath));
		    LogUtil.LogWithPrefix("_UpdateCurrentVideoItem null != VideoData: " + (null != VideoData).ToString(), "Microlog Dev: ");
        }
    }

    public static Video FindLocalVideoData(int videoIndex) 
    {
        if (videoIndex >= 0 && videoIndex < _localVideoList.Count)
        {
            return _localVideoList[videoIndex];
        }
        return null;
    }

    public static int VideoCount
    {
        get { return _localVideoList.Count; }
    }

    /// <summary>
    /// The mode comes only from the item's metadata; the per-file pattern saved by SaveVideoType is
    /// not consulted here. If viewType is -1, the setter falls back to savedVideoType.
    /// </summary>
    public static void PlayLocalVideo(VideoResItem videoResItem)
    {
        if (videoResItem != null)
        {
            LogUtil.LogWithPrefix("PlayLocalVideo Name:" + videoResItem.Name, "Microlog Dev: ");
            VideoData = new Video();
            VideoData.Name = videoResItem.Name;
            VideoData.VideoID = videoResItem.ID;
            VideoData.ViewType = videoResItem.ViewType;
            VideoData.ThreeDType = videoResItem.ThreeDType;
            VideoData.DurationInMillisecond = videoResItem.DurationInMillisecond;
            VideoData.IsStream = false;

            videoPath = UnityAndroidBridge.GetVideoLocalPath(videoResItem.ID, videoResItem.Extension);
            LogUtil.LogWithPrefix("GetVideoLocalPath:" + videoPath, "Microlog Dev: ");
            m_videoType = ConvertToVideoType(VideoData.ViewType, VideoData.ThreeDType);
            LogUtil.LogWithPrefix("m_videoType:" + m_videoType.ToString(), "Microlog Dev: ");
            UpdateCinemaMode();

            LoadSceneByCinemaMode(true);
        }
    }

    /// <summary>
    /// Same flow as the VideoResItem overload, taking the fields as separate arguments.
    /// </summary>
    public static void PlayLocalVideo(string name, long id, int viewType,
                                              int threeDType, long durationInMillisecond, string extension)
    {
        LogUtil.LogWithPrefix("PlayLocalVideo Name:" + name, "Microlog Dev: ");
        VideoData = new Video();
        VideoData.Name = name;
        VideoData.VideoID = id;
        VideoData.ViewType = viewType;
        VideoData.ThreeDType = threeDType;
        VideoData.DurationInMillisecond = durationInMillisecond;
        VideoData.IsStream = false;

        videoPath = UnityAndroidBridge.GetVideoLocalPath(id, extension);
        LogUtil.LogWithPrefix("GetVideoLocalPath:" + videoPath, "Microlog Dev: ");
        m_videoType = ConvertToVideoType(VideoData.ViewType, VideoData.ThreeDType);
        LogUtil.LogWithPrefix("m_videoType:" + m_videoType.ToString(), "Microlog Dev: ");
        UpdateCinemaMode();

        LoadSceneByCinemaMode(true);
    }

    /// <summary>
    /// Only records the item and asks for its stream URL; playback starts when OnPlayOnlineVideo
    /// receives the reply.
    /// </summary>
    public static void PlayOnlineVideo(VideoResItem videoResItem)
    {
        if (videoResItem != null)
        {
            VideoData = new Video();
            VideoData.Name = videoResItem.Name;
            VideoData.VideoID = videoResItem.ID;
            VideoData.ViewType = videoResItem.ViewType;
            VideoData.ThreeDType = videoResItem.ThreeDType;
            VideoData.IsStream = true;
            VideoData.DurationInMillisecond = videoResItem.DurationInMillisecond;

            UnityAndroidBridge.GetVideoStreamUrl(VideoData.VideoID);
        }
    }

    /// <summary>
    /// A reply whose id differs from the current VideoData is ignored, so a slow answer to an
    /// earlier request cannot start the wrong video. It requires VideoData to be non-null.
    /// </summary>
    public static void OnPlayOnlineVideo(AndroidJavaObject data)
    {
        long id = data.Call<long>("getId");
        if (VideoData.VideoID == id)
        {
            VideoData.StreamUrlData = new StreamUrlData(data);
            VideoData.url4k = data.Call<string>("get4KUrl");
            VideoData.url2k = data.Call<string>("get2KUrl");

            // videoDefinition 2 picks 4K on Wi-Fi and 2K otherwise, 0 always picks 2K, and any
            // other value picks 4K.
            if (videoDefinition == 2)
            {
                if (UnityAndroidBridge.IsWifiNetwork())
                {
                    videoPath = VideoData.url4k;
                }
                else
                {
                    videoPath = VideoData.url2k;
                }
            }
            else
            {
                if (videoDefinition == 0)
                {
                    videoPath = VideoData.url2k;
                }
                else
                {
                    videoPath = VideoData.url4k;
                }
            }

            m_videoType = ConvertToVideoType(VideoData.ViewType, VideoData.ThreeDType);
            UpdateCinemaMode();
            LoadSceneByCinemaMode(true);
        }
    }

    /// <summary>
    /// Only renames existing entries matched by LocalPath; items whose path is not in the list are
    /// dropped, and nothing is added or removed.
    /// </summary>
    public static void OnLocalVideoInfoChanged(AndroidJavaObject data)
    {
        int size = data.Call<int>("size");
        LogUtil.LogWithPrefix("OnLocalVideoInfoChangedData Size: " + size.ToString(), "Microlog Dev: ");
        for (int i = 0; i < size; i++)
        {
            Video item = new Video(data.Call<AndroidJavaObject>("get", i));
            if (item != null)
            {
                Video video = _localVideoList.Find(v => {
                        if (v != null && !string.IsNullOrEmpty(v.LocalPath))
                        {
                            return v.LocalPath.Equals(item.LocalPath);
                        }
                        return false;
                    }
                );
                if (video != null)
                {
                    LogUtil.LogWithPrefix(string.Format("originName:{0}, replaceName:{1}", video.Name, item.Name), "Microlog Dev: ");
                    video.Name = item.Name;
                }
            }
        }

        // Listeners are notified only when a list model manager exists and its current model shows
        // local videos.
        if (!VideoListModelManager.isEmpty() && (VideoListModelManager.Instance.CurrentVideoListModel as LocalVideoListModel) != null)
        {
            VideoListModelManager.Instance.TriggerDataChangedEvent();
        }
    }

    /// <summary>
    /// Replaces the whole list in place with the scan result and clears the loading flag. An empty
    /// result leaves an empty list.
    /// </summary>
    public static void OnGetLocalVideoListData(AndroidJavaObject data)
    {
        isLoadingLocalVideoData = false;
		int size = data.Call<int>("size");
        LogUtil.LogWithPrefix("OnGetLocalVideoListData Size: " + size.ToString(), "Microlog Dev: ");
        _localVideoList.Clear();		
		for (int i = 0; i < size; i++)
		{
			Video item = new Video(data.Call<AndroidJavaObject>("get", i));
            LogUtil.LogWithPrefix("VideoLocalPath: " + item.LocalPath, "Microlog Dev: ");
            LogUtil.LogWithPrefix("VideoMilliSeconds: " + item.DurationInMillisecond.ToString(), "Microlog Dev: ");
            _localVideoList.Add(item);
		}
        if (!VideoListModelManager.isEmpty() && (VideoListModelManager.Instance.CurrentVideoListModel as LocalVideoListModel) != null)
        {
            VideoListModelManager.Instance.TriggerDataChangedEvent();
        }
        LogUtil.LogWithPrefix("OnGetLocalVideoListData Finish Size: " + _localVideoList.Count.ToString(), "Microlog Dev: ");
    }

    #endregion

    #region Life Cycle
    /// <summary>
    /// Both exit paths clear the abnormal-quit marker set by LoadLauncherSceneFlag, so the next
    /// start follows the intent's launcher extra.
    /// </summary>
    public static void OnDestroy()
    {
        //set flag
        SaveBool(LAST_QUIT_ABNORMAL, false); 
        Debug.Log("test-unity OnDestory");
    }

    public static void OnApplicationQuit()
    {
        //set flag
        SaveBool(LAST_QUIT_ABNORMAL, false); 
        Debug.Log("test-unity OnApplicationQuit");
    }
    
    #endregion
}
