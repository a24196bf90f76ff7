/*
 * Drives the movie player scene. Unless a drag is active, each frame hides the movie UI after five
 * seconds without the primary mouse button held, then lets MediaPlayerCtrl update. It also reacts
 * to pointer, play and show events from the UI. Start takes the player component from the
 * "EventSystem" object and the progress control from MovieUI, so both must exist when the scene
 * starts. PlayVideo ignores the path already loaded; otherwise it asks ApplicationModel for the
 * video type and loads the matching cinema scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.ByAndroid.Bridge;
using Client.UI;
using Client.Util;
using Client.SDK;
using Client.UI.Disc;

public class VideoController : MonoBehaviour
{
    public static VideoController Instance { get; private set; }

    /// <summary>
    /// Five seconds of idle frame time before the movie UI hides; holding the button or calling
    /// ResetHiddenCounter restarts it.
    /// </summary>
    private Counter _uiHiddenCounter = new Counter(5.0f);
    private bool _isPointerDown = false;
    private bool _isHeadProgressMode = false;
    private float _longPressTimer = 0.0f;
    private Quaternion _startQuaternion;
    private float _startProgress = 0.0f;
    private bool _isDragging = false;

    private readonly float PRESS_TIME_SECONDS = 0.5f;

    private MediaPlayerCtrl mMediaPlayerCtrl;
    private MovieUI _movieUI;

    private Text outputText;
    private MovieProgressControl _movieProgressCtrl;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        mMediaPlayerCtrl = GameObject.Find("EventSystem").GetComponent<MediaPlayerCtrl>();
        _movieUI = MovieUI.Instance;
        _movieProgressCtrl = MovieUI.Instance.GetProgressControl();
    }

    // Update is called once per frame
    void Update()
    {
        if (_isDragging)
        {
            Quaternion headQuaternion = SDKAdapter.Instance.GetHeadQuaternion();
            float yCur = _startQuaternion.eulerAngles.y;
            float yNew = headQuaternion.eulerAngles.y;

            float deltaProgress = yCur - yNew;
            if (deltaProgress > 180)
            {
                deltaProgress = yCur - yNew - 360;
            }
            else if (deltaProgress < -180)
            {
                deltaProgress = yCur + 360 - yNew;
            }
            deltaProgress *= -2;
            _DragMovieProgress(deltaProgress);
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                _uiHiddenCounter.Reset();
            }
            else
            {
                if (_uiHiddenCounter.Increase(Time.deltaTime))
                {
                    _movieUI.Show(false);
                    _uiHiddenCounter.Reset();
                }
            }
        }

        // The player is advanced from here, so it updates only while this component updates.
        mMediaPlayerCtrl.CustomUpdate();
    }

    private void _DragMovieProgress(float progress)
    {
        _movieProgressCtrl.Progress = _startProgress + progress / 100;
    }

    public void ResetHiddenCounter()
    {
        _uiHiddenCounter.Reset();
    }

    public void OnPointerDown()
    {
        _isPointerDown = true;
        _longPressTimer = 0.0f;
        LogUtil.LogWithPrefix("VideoController OnPointerDown", "Microlog Obdator: ");
    }

    public void OnBeginDrag()
    {
    }

    public void OnEndDrag()
    {
    }

    public void OnPointerUp()
    {
        // While the camera is locked, a release only offers the unlock button and never toggles
        // the UI.
        if (SDKAdapter.Instance.IsCameraLocked())
        {
            BriefControllerUI.Instance.Show(true, BriefControllerUI.ShowButtonType.Unlock);
        }
        else
        {
            if (_isDragging)
            {
                if (null != _movieProgressCtrl)
                {
                    if (_startProgress > _movieProgressCtrl.Progress)
                    {
                        UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_REW_MOVE);
                    }
                    else
                    {
                        UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_FF_MOVE);
                    }
                }
            }
            else
            {
                LogUtil.LogWithPrefix("VideoController OnPointerUp", "Microlog Obdator: ");
                MovieUI.Instance.Toggle();
            }
        }
    }

    public void OnPlayClick()
    {
        // Only the playing and paused states are switched; any other state leaves the player as it
        // is.
        if (MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING == mMediaPlayerCtrl.GetCurrentState())
        {
            mMediaPlayerCtrl.Pause();
        }
        else if (MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED == mMediaPlayerCtrl.GetCurrentState())
        {
            mMediaPlayerCtrl.Play();
        }
    }

    public void PlayVideo(string videoPath)
    {
        // The same path as the one currently loaded returns early, so re-selecting the playing
        // video does not reload it; null or empty paths always go on to loadVideo.
        if (!string.IsNullOrEmpty(videoPath) && videoPath.Equals(ApplicationModel.videoPath))
        {
            return;
        }
        int videoType = ApplicationModel.loadVideo(videoPath);
        _PlayVideo(videoType);
    }

    private void _PlayVideo(int videoType)
    {
        // Both branches set the type and cinema mode first; only the load call differs, depending
        // on whether the launcher scene is active.
        if (SceneUtil.IsLauncher)
	    {
            ApplicationModel.m_videoType = videoType;
            ApplicationModel.UpdateCinemaMode();
            ApplicationModel.LoadSceneByCinemaMode(true);
	    }
        else
	    {
            ApplicationModel.m_videoType = videoType;
            ApplicationModel.UpdateCinemaMode();
            ApplicationModel.LoadCinemaModeAvoieWhiteScreen();
        }
    }

    public void OnShowCommand()
    {
        MovieUI.Instance.Toggle();
    }

}
