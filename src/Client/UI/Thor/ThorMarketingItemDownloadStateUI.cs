/*
 * Shows one marketing video's download state by activating at most one of three children: a
 * download button, a downloading label or a downloaded label. BindVideo stores the Video and
 * refreshes at once, Start refreshes once, and Update refreshes whenever _updateStateCounter's
 * Increase returns true. _Refresh picks the state from the video's OnlineContent, its IsExisted
 * flag, DownloadListModel's downloading list and a storage check through the Android bridge. The
 * button plays a click sound and then starts the download on the VideoResItem.
 */
using System;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.UI.Data;
using Client.UI.Model;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Thor
{
    public class ThorMarketingItemDownloadStateUI: MonoBehaviour
    {
        /// <summary>
        /// Online shows the button, Downloading and Local show their labels.
        /// </summary>
        public enum VideoLocation
        {
            None = 0,
            Online = 1,

            Downloading = 2,
            Local = 3
        }

        private Counter _updateStateCounter = new Counter(0.5f);

        private Video _video;
        private Button _downloadBtn;
        private GameObject _downloadingTextGo;
        private GameObject _downloadedTextGo;
        /// <summary>
        /// Refreshes at once so the state is right before the next timed refresh; a null video
        /// hides this object.
        /// </summary>
        public void BindVideo(Video video)
        {
            _video = video;
            _Refresh();
        }
        private void Awake()
        {
            _Init();
            _AddListeners();
        }

        private void Start()
        {
            _Refresh();
        }
        
        private void Update()
        {
            // Refreshes each time the counter's Increase returns true, then resets it before the
            // next period.
            if (_updateStateCounter.Increase(Time.deltaTime))
            {
                _Refresh();
                _updateStateCounter.Reset();
            }
        }

        /// <summary>
        /// Each flag compares against one value, so for any input at most one of the three children
        /// is visible.
        /// </summary>
        private void _SetPlayerDownloadStatusBtnState(VideoLocation videoLocation)
        {
            try
            {
                _downloadBtn.gameObject.SetActive(videoLocation == VideoLocation.Online);
                _downloadingTextGo.SetActive(videoLocation == VideoLocation.Downloading);
                _downloadedTextGo.SetActive(videoLocation == VideoLocation.Local);
            }
            catch (Exception)
            {
                LogUtil.LogWithPrefix("NiMei " + transform.parent.parent.name, "Devlog Sam: ");
                LogUtil.LogWithPrefix("_downloadBtn is null " + (_downloadBtn == null), "Devlog Sam: ");
                LogUtil.LogWithPrefix("_downloadingTextGo is null " + (_downloadingTextGo == null), "Devlog Sam: ");
                LogUtil.LogWithPrefix("_downloadedTextGo is null " + (_downloadedTextGo == null), "Devlog Sam: ");
            }
        }
        private void _Init()
        {
            _downloadingTextGo   = transform.Find("DownloadingText").gameObject;
            _downloadedTextGo    = transform.Find("DownloadedText").gameObject;
            _downloadBtn         = transform.Find("DownloadBtn").GetComponent<Button>();
        }
        private void _AddListeners()
        {
            // Listeners run in the order added: click sound first, then the download.
            _downloadBtn.onClick.AddListener(() => { AudioManager.Instance.PlayAudio(AudioManager.SceneAndioType.Click, Vector3.zero); });
            _downloadBtn.onClick.AddListener(_OnClickDownloadBtn);
        }

        private void _OnClickDownloadBtn()
        {
            LogUtil.LogWithPrefix("_OnClickDownloadBtn", "Devlog Sam: ");
            // Content that is not a VideoResItem does nothing here; _Refresh hides this object for
            // the same case.
            if (_video != null && _video.OnlineContent != null && _video.OnlineContent is VideoResItem)
            {
                var item = _video.OnlineContent as VideoResItem;
                item.Download();
            }
        }
        private void _Refresh()
        {
            if (_video != null)
            {
                gameObject.SetActive(true);
                if (_video.OnlineContent != null)
                {
                    if (_video.OnlineContent is VideoResItem)
                    {
                        var item = _video.OnlineContent as VideoResItem;
                        // The cached IsExisted flag skips both the list lookup and the storage
                        // check.
                        if (item.IsExisted)
                        {
                            _SetPlayerDownloadStatusBtnState(VideoLocation.Local);
                        }
                        else
                        {
                            float speed;
                            // The out value is compared with 1: 0.4 shows the downloading label,
                            // 1.0 or more the downloaded one.
                            if (DownloadListModel.Instance.IsInDownloadingList(item.ID, out speed))
                            {
                                if (speed >= 1f ) //下载完成
                                {
                                    _SetPlayerDownloadStatusBtnState(VideoLocation.Local);
                                }
                                else   //正在下载中
                                {
                                    _SetPlayerDownloadStatusBtnState(VideoLocation.Downloading);
                                }
                            }
                            else if (UnityAndroidBridge.CheckVideoIsExisted(item)) //本地已存在
                            {
                                item.IsExisted = true;
                                _SetPlayerDownloadStatusBtnState(VideoLocation.Local);
                            }
                            else  //没下载
                            {
                                _SetPlayerDownloadStatusBtnState(VideoLocation.Online);
                            }
                        }
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    // No online content counts as already local.
                    _SetPlayerDownloadStatusBtnState(VideoLocation.Local);
                }

            }
            else
            {
                // Once hidden, Update stops running, so only BindVideo with a non-null video shows
                // this object again.
                gameObject.SetActive(false);
            }
        }
    }
}
