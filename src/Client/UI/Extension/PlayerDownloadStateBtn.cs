/*
 * Keeps a play button, a download button and a radial progress indicator in step with where a
 * bound video's content is: not downloadable, online, downloading or on the device. BindVideo
 * stores the video and refreshes at once, OnEnable refreshes, and Update re-checks on a
 * half-second counter. Each refresh picks a VideoLocation, and one method switches the children
 * and moves the play button to match. Clicks call Download or Play on the bound content when it is
 * a VideoResItem.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.Util;
using System;
using Client.UI.Data;
using Client.SDK;
using Client.UI.Model;


namespace Client.UI.Extension
{
    public class PlayerDownloadStateBtn : MonoBehaviour
    {
        /// <summary>
        /// None hides both buttons.
        /// </summary>
        public enum VideoLocation
        {
            None,
            Online,
            Downloading,
            Local
        }

        private Video _video;
        private RadialSlider _downloadProgressSlider;
        private GameObject _downloadFinishImageGo;
        private Button _downloadBtn;
        private Button _playBtn;
        private RectTransform _playBtnRect;

        /// <summary>
        /// Update refreshes and then resets this counter whenever Increase returns true, paced by
        /// the 0.5 given here.
        /// </summary>
        private Counter _updateStateCounter = new Counter(0.5f);

        /// <summary>
        /// Local x of the play button: left when it shares the row with the download button or the
        /// progress indicator, centered when it is alone.
        /// </summary>
        private float LEFT_POSITION_OFFSET = -120.0f;
        private float CENTER_POSITION_OFFSET = -60.0f;

        private void Awake()
        {
            _downloadProgressSlider = this.transform.Find("DownloadProgressImage").GetComponent<RadialSlider>();
            _downloadFinishImageGo = this.transform.Find("DownloadFinishImage").gameObject;
            _downloadBtn = this.transform.Find("DownloadBtn").GetComponent<Button>();
            _playBtn = this.transform.Find("PlayBtn").GetComponent<Button>();
            _playBtnRect = _playBtn.GetComponent<RectTransform>();
            this._AddListeners();
        }

        private void OnEnable()
        {
            this._UpdateVideoDownloadState();
        }

        private void Start()
        {
            _updateStateCounter.Reset();
        }

        private void Update()
        {
            // Polling lets download progress and completion appear without rebinding the video.
            if(_updateStateCounter.Increase(Time.deltaTime))
            {
                this._UpdateVideoDownloadState();
                _updateStateCounter.Reset();
            }
        }

        public void BindVideo(Video video)
        {
            this._video = video;
            this._UpdateVideoDownloadState();
        }

        private void _UpdateVideoDownloadState()
        {
            // With no bound video nothing is changed, so the controls keep whatever state they
            // already had.
            if (null != this._video)
            {
                if(null != this._video && null != this._video.OnlineContent)
                {
                    if(this._video.OnlineContent is VideoResItem)
                    {
                        var videoResItem = this._video.OnlineContent as VideoResItem;
                        // A cached IsExisted flag skips the checks below; it is set further down
                        // once the file is found on the device.
                        if (videoResItem.IsExisted)
                        {
                            _SetPlayerDownloadStatusBtnState(VideoLocation.Local);
                        }
                        else
                        {
                            float progress;
                            // A download-list entry takes precedence over the device check.
                            // Progress at 1.0 or more counts as finished; for 0.4 the radial
                            // indicator shows 0.4 and the state becomes Downloading.
                            if (DownloadListModel.Instance.IsInDownloadList(videoResItem.ID, out progress))
                            {
                                if (progress >= 1.0f)
                                {
                                    _SetPlayerDownloadStatusBtnState(VideoLocation.Local);
                                }
                                else
                                {
                                    this._downloadProgressSlider.Progress = progress;
                                    _SetPlayerDownloadStatusBtnState(VideoLocation.Downloading);
                                }
                            }
                            else if(UnityAndroidBridge.CheckVideoIsExisted(videoResItem))
                            {
                                // Caches the bridge result so later refreshes skip the call into
                                // Android.
                                videoResItem.IsExisted = true;
                                _SetPlayerDownloadStatusBtnState(VideoLocation.Local);
                            }
                            else
                            {
                                _SetPlayerDownloadStatusBtnState(VideoLocation.Online);
                            }
                        }
                    }
                    else
                    {
                        // Content of any other type has no download path, so both buttons are
                        // hidden.
                        _SetPlayerDownloadStatusBtnState(VideoLocation.None);
                    }
                }
                else
                {
                    _SetPlayerDownloadStatusBtnState(VideoLocation.None);
                }
            }
        }

        /// <summary>
        /// The finish image stays hidden in every branch, and in None the play button keeps its
        /// last position.
        /// </summary>
        private void _SetPlayerDownloadStatusBtnState(VideoLocation videoLocation)
        {
            if(videoLocation == VideoLocation.Online)
            {
                _playBtn.gameObject.SetActive(true);
                _downloadBtn.gameObject.SetActive(true);
                this._downloadFinishImageGo.SetActive(false);
                this._downloadProgressSlider.gameObject.SetActive(false);
                this._playBtnRect.localPosition = new Vector3(LEFT_POSITION_OFFSET, 0, 0);
            }
            else if(videoLocation == VideoLocation.Downloading)
            {
                _playBtn.gameObject.SetActive(true);
                _downloadBtn.gameObject.SetActive(false);
                this._downloadFinishImageGo.SetActive(false);
                this._downloadProgressSlider.gameObject.SetActive(true);
                this._playBtnRect.localPosition = new Vector3(LEFT_POSITION_OFFSET, 0, 0);
            }
            else if(videoLocation == VideoLocation.Local)
            {
                _playBtn.gameObject.SetActive(true);
                _downloadBtn.gameObject.SetActive(false);
                this._downloadFinishImageGo.SetActive(false);
                this._downloadProgressSlider.gameObject.SetActive(false);
                this._playBtnRect.localPosition = new Vector3(CENTER_POSITION_OFFSET, 0, 0);
            }
            else
            {
                _playBtn.gameObject.SetActive(false);
                _downloadBtn.gameObject.SetActive(false);
                this._downloadFinishImageGo.SetActive(false);
                this._downloadProgressSlider.gameObject.SetActive(false);
            }
        }
        private void _AddListeners()
        {
            // The listeners re-check the bound video at click time because BindVideo can replace
            // it after Awake adds them.
            _downloadBtn.onClick.AddListener(() =>
            {
                if(null != this._video && null != this._video.OnlineContent && this._video.OnlineContent is VideoResItem)
                {
                    var videoResItem = this._video.OnlineContent as VideoResItem;
                    videoResItem.Download();
                }

            });

            _playBtn.onClick.AddListener(() =>
            {
                if(null != this._video && null!= this._video.OnlineContent && this._video.OnlineContent is VideoResItem)
                {
                    var videoResItem = this._video.OnlineContent as VideoResItem;
                    videoResItem.Play();
                }
            });
        }

    }

}
