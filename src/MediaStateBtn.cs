/*
 * Shows the play button while the player is paused and the pause button while it is playing,
 * refreshed every frame. In any other state, and from Start until a player instance exists, both
 * are hidden. Both buttons call VideoController.OnPlayClick; the pause button also records a count
 * through the Android bridge.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.UI.Common;
using Client.ByAndroid.Bridge;
public class MediaStateBtn : MonoBehaviour
{
    private Button _playBtn;
    private Button _pauseBtn;

    private void Awake()
	{
		_playBtn = this.transform.Find("PlayBtn").GetComponent<Button>();
		_pauseBtn = this.transform.Find("PauseBtn").GetComponent<Button>();
		_playBtn.onClick.AddListener(this._OnClickPlayBtn);
		_pauseBtn.onClick.AddListener(this._OnClickPauseBtn);
	}

	private void Start()
    {
		_playBtn.gameObject.SetActive(false);
		_pauseBtn.gameObject.SetActive(false);
    }

	private void Update()
	{
		this._Refresh();
    }

    public void Show(bool isShow)
    {
        this.gameObject.SetActive(isShow);
    }

    private void _OnClickPlayBtn()
    {
        // For a URL path on a network that is not Wi-Fi, with the reminder setting on, playback
        // waits for confirmation in an OK/Cancel box; no cancel callback is passed.
        if(ApplicationModel.isUrl(ApplicationModel.videoPath) &&
			UnityAndroidBridge.HasNetwork() && !UnityAndroidBridge.IsWifiNetwork() &&
			UnityAndroidBridge.IsRemindNotWifiNetwork())
        {   
			MessageBoxUI.Instance.ShowOKCancelStyle ("当前为非Wifi网络",
				"是否继续播放视频", 
				()=>{
					VideoController.Instance.OnPlayClick ();
				},null);
		} 
		else
		{
			VideoController.Instance.OnPlayClick ();
		}
    }

    private void _OnClickPauseBtn()
	{
		UnityAndroidBridge.RecordCount (Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_PAUSE_BTN);
		VideoController.Instance.OnPlayClick();
    }

	private void _Refresh()
	{
		// With no player instance the buttons keep their previous visibility.
		if(null != MediaPlayerCtrl.Instance)
		{
			MediaPlayerCtrl.MEDIAPLAYER_STATE state = MediaPlayerCtrl.Instance.GetCurrentState();
			if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
			{
				_playBtn.gameObject.SetActive(true);
				_pauseBtn.gameObject.SetActive(false);
			}
			else if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
			{
				_playBtn.gameObject.SetActive(false);
				_pauseBtn.gameObject.SetActive(true);
			}
			else
			{
				_playBtn.gameObject.SetActive(false);
				_pauseBtn.gameObject.SetActive(false);
			}
		}
    }
}
