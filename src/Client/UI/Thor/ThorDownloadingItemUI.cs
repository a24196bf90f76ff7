/*
 * Drives one row of the downloading list. Bind takes a DownloadRequestJson, fills progress, title,
 * size and a type icon through _Show, and places the row; a null request hides the row instead.
 * The thumbnail comes from SpriteManager's cache at bind time, or later through SetTexture when
 * the page finds this row with MatchUrl. Hovering shows an overlay whose resume or pause button
 * follows the request status, and OnClick pauses or resumes through DownloadListModel after a
 * network check. _Init must run in Awake first, because the hover, button, image and text
 * references all come from it.
 */
using Client.ByAndroid.Bridge;
using Client.Controller;
using Client.UI.Common;
using Client.UI.Model;
using Client.UI.View.Download;
using Client.Util;
using TalriRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Thor
{
    //Thor下载项
    public class ThorDownloadingItemUI : MonoBehaviour
    {
        public const string TAG = "test-hover"; //调试用

        /// <summary>
        /// Overlay child holding the resume and pause buttons; hidden on each enable and shown only
        /// while hovered.
        /// </summary>
        private GameObject _hoverGo;
        private Image _image;
        /// <summary>
        /// Sprite this row built from a loaded texture, kept so SetTexture can destroy it before
        /// creating the next.
        /// </summary>
        private Sprite _sprite;
        private Counter _counter = new Counter(1f);
        //继续下载
        private GameObject _resumeBtnGo;

        /// <summary>
        /// Null until the first non-null Bind; a later null Bind hides the row but keeps the
        /// previous request here.
        /// </summary>
        private DownloadRequestJson _downloadRequest;
        private GameObject _pauseBtnGo;
        private Text _speed;
        private Text _size;
        private Text _state;
        private LauncherDownloadProgressUI _progress;
        public Text Title;
        public Image Icon;
        private int WIDTH_PER_CHARACTER = 15;
        private RectTransform _rectTransform;
        private void Awake()
        {
            _Init();
        }

        private void OnEnable()
        {
            // Each activation starts with the overlay hidden, whatever hover state the row had
            // when it was disabled.
            _hoverGo.SetActive(false);
        }

        public void OnHoverIn()
        {
            if (_downloadRequest != null)
            {
                LogUtil.LogWithPrefix($"OnHoverIn,DownloadStatus={_downloadRequest.DownloadStatus}", TAG);
                // Status is re-read on every hover because it can change after Bind; any status
                // other than Paused or Resumed hides both buttons.
                _resumeBtnGo.SetActive(_downloadRequest.DownloadStatus == (long)DownloadStatus.Paused);
                _pauseBtnGo.SetActive(_downloadRequest.DownloadStatus == (long)DownloadStatus.Resumed);
            }

            _hoverGo.SetActive(true);
        }

        public void OnHoverOut()
        {
            _hoverGo.SetActive(false);
        }

        /// <summary>
        /// pos is the local position inside the scroll content; the page passes y = 117 - index *
        /// 83.
        /// </summary>
        public void Bind(DownloadRequestJson downloadRequest, Vector3 pos)
        {
            if (downloadRequest != null)
            {
                LogUtil.LogWithPrefix("Bind DownloadRequest:" + downloadRequest, "Devlog Sam: ");

                _downloadRequest = downloadRequest;
                
                // A null texture from the cache shows the default sprite, and the real thumbnail
                // arrives later through SetTexture.
                SetTexture(SpriteManager.Instance.GetTexture(_downloadRequest.ThumbnailUrl));

                _Show();

                transform.localPosition = pos;
                // Any DownloadType other than App or Video gets the update icon.
                if (downloadRequest.DownloadType == (long)DownLoadItemType.App)
                {
                    Icon.sprite = ThorDownloadingUI.Instance.ic_app;
                }
                else if (downloadRequest.DownloadType == (long)DownLoadItemType.Video)
                {
                    Icon.sprite = ThorDownloadingUI.Instance.ic_video;
                }
                else
                {
                    Icon.sprite = ThorDownloadingUI.Instance.ic_update;
                }
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void OnClick()
        {
            if (_downloadRequest != null)
            {
                // Only Paused and Resumed are acted on; a click in any other status does nothing.
                if (_downloadRequest.DownloadStatus == (long)DownloadStatus.Paused)
                {
                    // Without a network the download stays paused and the user only gets a confirm
                    // box.
                    if (!UnityAndroidBridge.HasNetwork())
                    {
                        MessageBoxUI.Instance.ShowConfirmStyle("当前无网络", "无法继续下载", null, true);
                    }
                    else if(UnityAndroidBridge.IsWifiNetwork())
                    {
                        DownloadListModel.Instance.Resume(_downloadRequest);
                    }
                    else if (UnityAndroidBridge.IsRemindNotWifiNetwork())
                    {
                        // Captures the clicked request so the confirm callback resumes that item
                        // even if Bind replaces _downloadRequest before the user answers.
                        DownloadRequestJson clicked = _downloadRequest;
                        MessageBoxUI.Instance.ShowOKCancelStyle("当前为非Wifi网络", "是否继续下载", 
                            () =>
                        {
                            DownloadListModel.Instance.Resume(clicked);
                        }, null);
                    }
                    else
                    {
                        // Non-Wi-Fi network with the reminder off: resumes directly, like the
                        // Wi-Fi case.
                        DownloadListModel.Instance.Resume(_downloadRequest);
                    }
                }
                else if (_downloadRequest.DownloadStatus == (long)DownloadStatus.Resumed)
                {
                    DownloadListModel.Instance.Pause(_downloadRequest);
                }
            }
        }

        public bool MatchUrl(string textureUrl)
        {
            if (_downloadRequest != null)
            {
                // An unbound row returns false below, so it ignores every texture load.
                return _downloadRequest.ThumbnailUrl.Equals(textureUrl);
            }
            return false;
        }

        public void SetTexture(Texture texture)
        {
            // A null texture shows the shared default sprite and leaves any earlier created sprite
            // alive.
            if (null == texture)
            {
                _image.sprite = SpriteManager.Instance.DefaultSprite;
                return;
            }

            // Only the sprite is destroyed; the texture it wrapped is left alone.
            if (null != _sprite)
            {
                Destroy(_sprite);
            }
            // The sprite covers the whole texture with a centred pivot at 100 pixels per unit.
            _image.sprite = _sprite = Sprite.Create(
                texture as Texture2D,
                new Rect(0, 0, texture.width, texture.height),
                new Vector2(0.5f, 0.5f),
                100);
        }
        private void _Show()
        {
            if (_downloadRequest != null)
            {
                //设置下载进度
                _progress.Progress = _downloadRequest.DownloadProgress;
                LogUtil.LogWithPrefix("downloadProgress=" + _downloadRequest.DownloadProgress, "Devlog Sam: ");
                
                Title.text = _downloadRequest.Title;
                // Speed and state text are cleared on each bind and nothing in this class fills
                // them again.
                _speed.text = string.Empty;
                _size.text =  Formatter.GetFileSizeString(_downloadRequest.TotalSize);
                _state.text = string.Empty;

                // Buttons are set here as well as on hover, so the overlay is already right if
                // shown before the next hover.
                _resumeBtnGo.SetActive(_downloadRequest.DownloadStatus == (long)DownloadStatus.Paused);
                _pauseBtnGo.SetActive(_downloadRequest.DownloadStatus == (long)DownloadStatus.Resumed);
            }
        }

        private void _Init()
        {
            var tr = transform;
            // Paths are relative to this row; a missing child makes the member access after Find
            // throw during Awake.
            _hoverGo = tr.Find("HoverObject").gameObject;
            _resumeBtnGo = tr.Find("HoverObject/ResumeBtn").gameObject;
            _pauseBtnGo = tr.Find("HoverObject/PauseBtn").gameObject;
            _image = tr.Find("Content/Image").GetComponent<Image>();
            _progress = tr.Find("Content/Progress").GetComponent<LauncherDownloadProgressUI>();
            _speed = tr.Find("Content/Speed").GetComponent<Text>();
            _size = tr.Find("Content/Size").GetComponent<Text>();
            _state = tr.Find("Content/State").GetComponent<Text>();
        }

        private void _ClampText()
        {
            if (_downloadRequest != null)
            {
                string title = _downloadRequest.Title;
                int length = (int)(_rectTransform.sizeDelta.x / WIDTH_PER_CHARACTER);
                if (!string.IsNullOrEmpty(title) && title.Length > length)
                {
                    Title.text = title.Substring(0, length);
                }
                else
                {
                    Title.text = title;
                }
            }
        }
    }
}
