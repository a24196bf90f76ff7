/*
 * One tile in the downloaded grid. Bind fills it from a DownloadRequestJson: Android and PCVR apps
 * show a score and status text, while videos show a play button and an empty duration. It also
 * cuts the title to the tile width, takes the thumbnail from the SpriteManager cache and places
 * the tile. OnEnable refreshes the status text through the Android bridge each time the tile
 * appears. A click starts an installed app, shows an error dialog when the silent install service
 * is not running, or plays a local video. The tile creates its own sprite and destroys it when
 * replacing it.
 */
using Client.Util;
using Client.Controller;
using Client.SDK;
using Client.ByAndroid.Bridge;

using UnityEngine;
using UnityEngine.UI;
using TalriRix.Data;
using Client.UI.Common;

namespace Client.UI.Thor
{
    /// <summary>
    /// 已下载内容 UI
    /// </summary>
    public class ThorDownloadedItemUI : MonoBehaviour
    {
        private Image _image;

        private Text _title;

        private GameObject _hoverGo;

        private Image _scoreImage;

        private Text _price;

        private GameObject _playBtnGo;

        private Text _duration;

        private Text _downloadedText;

        private ThorLoadingEffect _loadingEffect;

        private RectTransform _rectTransform;

        /// <summary>
        /// Assumed width of one title character, used to work out how many characters fit.
        /// </summary>
        private int WIDTH_PER_CHARACTER = 15;

        /// <summary>
        /// Null until Bind is given a request; OnEnable, OnClick and MatchUrl all return early
        /// while it is null.
        /// </summary>
        private DownloadRequestJson _downloadRequest;

        /// <summary>
        /// Sprite created by this tile from a loaded texture and destroyed before the next one
        /// replaces it.
        /// </summary>
        private Sprite _sprite;

        
        private void Awake()
        {
            this._Init();
        }

        private void OnEnable()
        {
            if (this._downloadRequest == null)
            {
                LogUtil.LogWithPrefix("null==_downloadRequest!", Constant.LOG_PREFIX);
                return;
            }

            // Only Android apps get an install status; PCVR and video entries both show the
            // downloaded text.
            if (_downloadRequest.DownloadType == (long)Client.UI.Data.DownloadTOVideoType.AndroidApp)
            {
                if (UnityAndroidBridge.isAppInstalled(_downloadRequest.ExtraData.PackageName))
                {
                    _downloadedText.text = "已安装";

                }
                else
                {
                    if (!UnityAndroidBridge.IsSilentInstallServiceAlived())
                    {
                        _downloadedText.text = "错误"; 
                    }
                    else
                    {
                        _downloadedText.text = "安装中";
                    }
                }
            }
            else
            {
                _downloadedText.text = "已下载";
            }
            // Hover content starts hidden each time the tile is shown.
            this._hoverGo.SetActive(false);
        }

        public void OnHoverIn()
        {
            this._hoverGo.SetActive(true);
        }

        public void OnHoverOut()
        {
            this._hoverGo.SetActive(false);
        }

        public void OnClick()
        {
            if (_downloadRequest != null)
            {
                // For app types: installed apps are started, a down install service brings up a
                // dialog, and otherwise nothing happens.
                if (_downloadRequest.DownloadType == (long)Client.UI.Data.DownloadTOVideoType.AndroidApp
                    || _downloadRequest.DownloadType == (long)Client.UI.Data.DownloadTOVideoType.PCVR)
                {
                    if (UnityAndroidBridge.isAppInstalled(_downloadRequest.ExtraData.PackageName))
                    {
                        UnityAndroidBridge.StartApp(_downloadRequest.ExtraData.PackageName);
                    }
                    else
                    {
                        if (!UnityAndroidBridge.IsSilentInstallServiceAlived())
                        {
                            //应用安装失败，系统组件异常导致自动安装失败
                            MessageBoxUI.Instance.ShowConfirmStyle("应用安装失败","很抱歉，由于系统组件(星河游戏中心)异常导致自动安装失败，建议您重新下载安装星河游戏中心以恢复自动安装功能，也可摘下手机返回2D模式进行VR应用的下载安装",null,false);
                        }
                    }
                }
                else
                {
                    // The extra-data duration is multiplied by 1000 as a long before it is passed
                    // on.
                    ApplicationModel.PlayLocalVideo(this._downloadRequest.Title, this._downloadRequest.RemoteId, (int)this._downloadRequest.ExtraData.ViewType, (int)this._downloadRequest.ExtraData.ThreeDType, this._downloadRequest.ExtraData.Duration * 1000L, this._downloadRequest.FileExtension);
                }
            }
        }

        public void Bind(DownloadRequestJson downloadRequest, Vector3 pos)
        {
            if(downloadRequest != null)
            {
                // A null request hides the tile and keeps the previous request.
                _downloadRequest = downloadRequest;

                if (_downloadRequest.DownloadType == (long)Client.UI.Data.DownloadTOVideoType.AndroidApp
                    || _downloadRequest.DownloadType == (long)Client.UI.Data.DownloadTOVideoType.PCVR)
                {
                    this._scoreImage.gameObject.SetActive(true);
                    this._price.gameObject.SetActive(false);
                    this._downloadedText.gameObject.SetActive(true);
                    this._duration.gameObject.SetActive(false);
                    this._playBtnGo.SetActive(false);
                }
                else
                {
                    this._scoreImage.gameObject.SetActive(false);
                    this._price.gameObject.SetActive(false);
                    this._downloadedText.gameObject.SetActive(true);
                    this._duration.text = string.Empty;
                    this._duration.gameObject.SetActive(true);
                    this._playBtnGo.SetActive(true);
                }
                this._ClampText();
                // If the cache has no texture yet, SetTexture shows the default sprite and the
                // loading effect until the panel later supplies the texture.
                SetTexture(SpriteManager.Instance.GetTexture(_downloadRequest.ThumbnailUrl));

                gameObject.transform.localPosition = pos;
                // SetActive(true) on an already active object does not fire OnEnable, so the
                // status is refreshed here by hand; an inactive tile gets it from the SetActive
                // call below.
                if (this.gameObject.activeInHierarchy)
                {
                    this.OnEnable();
                }
                this.gameObject.SetActive(true);
            } else
            {
                this.gameObject.SetActive(false);
            }
        }

        public bool MatchUrl(string textureUrl)
        {
            try
            {
                if (this._downloadRequest != null)
                {
                    // Any exception, such as a null ThumbnailUrl, makes the result false.
                    return _downloadRequest.ThumbnailUrl.Equals(textureUrl);
                }
            } catch(System.Exception)
            {
                return false;
            }
            return false;
        }

        public void SetTexture(Texture texture)
        {
            // Without a texture the tile shows the default sprite with the loading effect running.
            if (null == texture)
            {
                texture = SpriteManager.Instance.DefaultTexture;
                _image.sprite = SpriteManager.Instance.DefaultSprite;
                _loadingEffect.Show(true);
                return;
            }

            // The default sprite is shown first, and the loading effect fades if that sprite
            // exists or hides if not.
            Sprite tempSprite = SpriteManager.Instance.DefaultSprite;
            _image.sprite = tempSprite;
            if (tempSprite)
            {
                _loadingEffect.Fade();
            }
            else
            {
                _loadingEffect.Show(false);
            }

            if (null != _sprite)
            {
                Destroy(_sprite);
            }
            // The new sprite covers the whole texture with a centred pivot and is kept so it can
            // be destroyed later.
            _image.sprite = _sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        private void _ClampText()
        {
            if (_downloadRequest != null)
            {
                string title = _downloadRequest.Title;
                // Example: a 150-wide tile allows 150 / 15 = 10 characters, so a 14-character
                // title shows only its first 10.
                int maxCount = (int)(_rectTransform.sizeDelta.x / WIDTH_PER_CHARACTER);

                if (!string.IsNullOrEmpty(title) && title.Length > maxCount)
                {
                    _title.text = title.Substring(0, maxCount);
                }
                else
                {
                    _title.text = title;
                }
            }
        }

        private void _Init()
        {
            // Every child path below must exist under the tile.
            var tran = this.transform;
            this._image = tran.Find("Image").GetComponent<Image>();
            this._loadingEffect = tran.Find("LoadingEffect").GetComponent<ThorLoadingEffect>();
            this._rectTransform = tran.GetComponent<RectTransform>();

            this._hoverGo = tran.Find("Hover").gameObject;
            this._title = tran.Find("Hover/Title").GetComponent<Text>();
            this._scoreImage = tran.Find("Hover/Score").GetComponent<Image>();
            this._price = tran.Find("Hover/Price").GetComponent<Text>();
            this._playBtnGo = tran.Find("Hover/PlayBtn").gameObject;
            this._duration = tran.Find("Hover/Duration").GetComponent<Text>();
            this._downloadedText = tran.Find("Hover/DownloadedText").GetComponent<Text>();
        }
    }
}
