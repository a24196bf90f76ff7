/*
 * Displays one video tile: a thumbnail, a title clipped to the tile width, a duration for
 * non-online videos, and a download/play button that appears on hover. BindVideo stores the video,
 * fills the texts and picks the thumbnail source. SetTexture swaps in the loaded image, or shows
 * the loading effect when none is ready yet. MatchUrl lets the owning page route a late-loaded
 * texture to the tile whose video uses that url. Child objects are looked up by fixed names in
 * Awake.
 */
using Client.Controller;
using Client.UI.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.View
{
    public class LauncherImageItemUI : MonoBehaviour
    {
        private Extension.PlayerDownloadStateBtn _playDownloadStateBtn;

        private int _clampCharNum = 8;
        private int WIDTH_PER_CHARACTER = 30;
        private Renderer _quadRenderer;
        private Image _quadImage;
        private Sprite _sprite;
        private Text _text;
        private Text _durationText;
        /// <summary>
        /// The last bound video; null until BindVideo is called with a non-null video.
        /// </summary>
        private Video _video;
        private RectTransform _loadingImageTransform;
        private RectTransform _rectTransform;
        private RectTransform _borderTransform;
        private Transform _quadTransform;
        private RectTransform _quadImageTransform;
        private Util.Counter _loadingCounter = new Util.Counter(0.5f);
        private float RotateSpeed = -200f;
        private LoadingEffect _loadingEffect;

        #region Mono
        private void Awake()
        {
            Transform trans = transform;
            _rectTransform = trans.GetComponent<RectTransform>();
            _quadRenderer = trans.Find("Quad").GetComponent<Renderer>();
            _quadTransform = _quadRenderer.transform;
            _quadImage = trans.Find("SpriteImage").GetComponent<Image>();
            _quadImageTransform = _quadImage.rectTransform;
            _borderTransform = trans.Find("BorderImage").GetComponent<RectTransform>();
            _text = trans.Find("Text").GetComponent<Text>();
            _durationText = trans.Find("DurationText").GetComponent<Text>();
            _loadingImageTransform = trans.Find("LoadingImage").GetComponent<RectTransform>();
            _playDownloadStateBtn = trans.Find("DownloadStateBtn").GetComponent<Extension.PlayerDownloadStateBtn>();
            _loadingEffect = trans.Find("LoadingEffect").GetComponent<LoadingEffect>();
        }

        private void Start()
        {
            // Start hides the button, quad and loading image; hover and later binding decide what
            // appears afterwards.
            _playDownloadStateBtn.gameObject.SetActive(false);
            _quadRenderer.gameObject.SetActive(false);
            _loadingImageTransform.gameObject.SetActive(false);
        }

        #endregion
        #region Public Methods

        public bool MatchUrl(string textureUrl)
        {
            // Returns false before any video is bound.
            if (_video != null)
            {
                return _video.IsMatchUrl(textureUrl);
            }
            return false;
        }


        public void OnHoverIn()
        {
            _playDownloadStateBtn.gameObject.SetActive(true);
        }

        public void OnHoverOut()
        {
            _playDownloadStateBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads _video directly, so it is usable only after BindVideo.
        /// </summary>
        public ByAndroid.Data.ContentItem Content
        {
            get
            {
                return _video.OnlineContent;
            }
        }

        public string ImageUrl
        {
            get
            {
                // Source order: the online content's thumbnail first, then the video's own
                // thumbnail url, then its local file path; an empty string when nothing is bound.
                if (_video != null)
                {
                    if (_video.OnlineContent != null)
                    {
                        return _video.OnlineContent.ThumbnailUrl;
                    }
                    if (!string.IsNullOrEmpty(_video.ThumbnailUrl))
                    {
                        return _video.ThumbnailUrl;
                    }

                    return _video.LocalPath;
                }
                return string.Empty;
            }
        }

        public void SetSize(int width, int height)
        {
            if (null != _rectTransform)
            {
                _rectTransform.sizeDelta = new Vector2(width, height);
                _borderTransform.sizeDelta = new Vector2(width, height);
                _quadImageTransform.sizeDelta = new Vector2(width, height);
                // The quad is scaled rather than resized, to the same width and height given to
                // the rect transforms.
                _quadTransform.localScale = new Vector3(width, height, 1);
                // Width sets the character limit, so the title is clipped again after each resize.
                _ClampText();
            }
        }

        public void SetTexture(Texture texture)
        {
            if (null == texture)
            {
                // No texture yet: the default sprite is shown with the loading effect until a
                // later SetTexture call.
                texture = SpriteManager.Instance.DefaultTexture;

                _quadImage.sprite = SpriteManager.Instance.DefaultSprite;
                _loadingEffect.Show(true);
            }
            else
            {
                var defaultSpirte = SpriteManager.Instance.DefaultSprite;
                _quadImage.sprite = defaultSpirte;

                // Unity object truthiness: the loading effect fades when a default sprite exists,
                // and is hidden at once otherwise.
                if (defaultSpirte)
                {
                    _loadingEffect.Fade();
                }
                else
                {
                    _loadingEffect.Show(false);
                }
                if (null != _sprite)
                {
                    // Each call builds a new Sprite; destroying the previous one keeps only one
                    // created Sprite per tile.
                    Destroy(_sprite);
                }
                // The cast needs a Texture2D; the sprite spans the whole texture with a centered
                // pivot.
                _quadImage.sprite = _sprite = Sprite.Create(texture as Texture2D,
                    new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f, 0, SpriteMeshType.FullRect);
            }
        }


        public void BindVideo(Video video)
        {
            if (null != video)
            {
                _video = video;

                // The duration is shown only for videos without online content.
                if (_video.OnlineContent != null)
                {
                    _durationText.gameObject.SetActive(false);
                }
                else
                {
                    _durationText.gameObject.SetActive(true);
                    _durationText.text = Util.Formatter.HourMinuteSecond(_video.DurationInMillisecond);
                }

                _ClampText();

                // Uses the same priority as ImageUrl: online and explicit thumbnail urls go
                // through GetTexture, and a bare local path goes through GetTextureThumbnail. A
                // null result becomes the loading state in SetTexture.
                if (_video.OnlineContent != null)
                {
                    SetTexture(SpriteManager.Instance.GetTexture(ImageUrl));
                }
                else if (!string.IsNullOrEmpty(_video.ThumbnailUrl))
                {
                    SetTexture(SpriteManager.Instance.GetTexture(_video.ThumbnailUrl));
                }
                else
                {
                    SetTexture(SpriteManager.Instance.GetTextureThumbnail(ImageUrl));
                }

                _playDownloadStateBtn.BindVideo(video);
            }
        }

        private void _ClampText()
        {

            if (_video != null)
            {
                // At 30 units per character, a tile 240 wide keeps at most 8 characters, so a
                // 12-character name is cut to its first 8.
                int maxCount = (int)(_rectTransform.sizeDelta.x / WIDTH_PER_CHARACTER);
                if (!string.IsNullOrEmpty(_video.Name) && _video.Name.Length > maxCount)
                {
                    _text.text = _video.Name.Substring(0, maxCount);
                }
                else
                {
                    _text.text = _video.Name;
                }
            }

        }

        #endregion
    }
}
