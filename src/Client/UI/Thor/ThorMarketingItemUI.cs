/*
 * Drives one tile of a marketing or video grid that shows a bound Video. BindVideo reads the
 * video's OnlineContent, or its absence for a local file. It picks one of five layouts (zone,
 * content category, online video, app with prices and rating, or local video), then loads the
 * tile's texture through SpriteManager. The layout step has to run first, because SetTexture
 * routes the texture by what that step left active. OnClick uses the same content checks to play,
 * open a list, or request app details. Awake caches every child by a fixed hierarchy path, so all
 * other calls depend on that structure.
 */
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.Controller;
using Client.UI.Data;
using Client.UI.Model;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Thor
{
    /// <summary>
    /// Reused across bindings, so every BindVideo call has to reset any child state that an earlier
    /// binding could have left on.
    /// </summary>
    public class ThorMarketingItemUI : MonoBehaviour
    {
        /// <summary>
        /// The image.
        /// </summary>
        private Image _image = null;
        /// <summary>
        /// Placeholder icon, shown only while the main image has no texture.
        /// </summary>
        public Image _iconCenter = null;

        /// <summary>
        /// The title.
        /// </summary>
        private Text _title = null;

        /// <summary>
        /// The hover go.
        /// </summary>
        private GameObject _hoverGo = null;

        /// <summary>
        /// The score image.
        /// </summary>
        private Image _scoreImage = null;
        /// <summary>
        /// The score image core.
        /// </summary>
        private Image _scoreImageCore = null;

        /// <summary>
        /// The play button go.
        /// </summary>
        private GameObject _playBtnGo = null;

        /// <summary>
        /// The duration.
        /// </summary>
        private Text _duration = null;

        /// <summary>
        /// The download state UI.
        /// </summary>
        private ThorMarketingItemDownloadStateUI _downloadStateUI;
        
        /// <summary>
        /// The currently bound item. While it is null, OnClick only records the click count,
        /// MatchUrl returns false and GetLogo returns null.
        /// </summary>
        private Video _video = null;

        private RectTransform _rectTransform = null;

        private Text _cateText = null;

        private Image _cateImage = null;
        /// <summary>
        /// Sprites made with Sprite.Create are not freed with their texture, so each slot keeps its
        /// own sprite and destroys it before creating a replacement.
        /// </summary>
        private Sprite _sprite = null;
        private Sprite _cateSprite = null;

        /// <summary>
        /// Tint of the main image while it has no sprite, so the empty tile still has a visible
        /// background.
        /// </summary>
        public Color DefaultColor;
        public Color CategoryColor;
        public Color HoverColor;
        /// <summary>
        /// Tint of the main image once a texture has been applied to it.
        /// </summary>
        public Color HasBgColor;

        /// <summary>
        /// Active only for zone items. SetTexture also reads its state to decide which image
        /// receives the texture.
        /// </summary>
        private GameObject _transLayer = null;

        private GameObject _priceBackground = null;
        private Text _price = null;

        private GameObject _salePriceBackground = null;
        private Text _salePrice = null;
        private Text _fullPrice = null;
        private Image _horizontalLine = null;

        private Image _saleTag = null;
        private Text _saleText = null;

        private int WIDTH_PER_CHARACTER = 15;

        /// <summary>
        /// True while the price badges sit in the bottom-right layout for 432x320 apps, so a later
        /// non-matching app moves them back once and clears this flag.
        /// </summary>
        private bool _isOnceBig = false;

        /// <summary>
        /// Start offsets indexed by the whole part of a clamped rating, 0 through 5, used by
        /// _CalculateFillAmount.
        /// </summary>
        private int[] _startLoc = new int[6] {1, 36, 71, 107, 143, 179};

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            // Runs before OnEnable, so the cached children exist when OnEnable hides the hover
            // layer.
            _Init();
        }

        /// <summary>
        /// Raises the enable event.
        /// </summary>
        private void OnEnable()
        {
            // Every re-enable starts the tile in its non-hovered state, whatever it was when it
            // was disabled.
            _hoverGo.SetActive(false);
        }

        public void OnHoverIn()
        {
            _hoverGo.SetActive(true);
            LogUtil.LogWithPrefix("ParentName: " + transform.parent.name + " this is: " + gameObject.name, "Microlog Obdator: ");
        }

        public void OnHoverOut()
        {
            _hoverGo.SetActive(false);
        }
        public void OnClick()
        {
            LogUtil.LogWithPrefix("ThorMarketingItemUI OnClick.", "Microlog Obdator: ");            
            // Counted on every click, even when no video is bound.
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_MARKETING_CLICKED);
            if (null != _video)
            {
                LogUtil.LogWithPrefix("_video is not null.", "Microlog Obdator: ");
                if (null == _video.OnlineContent)
                {
                    // Local videos are identified by position. Formatter.NumPostfix turns the
                    // parent's name and this object's name into the two values packed into the
                    // IntVector2 that goes upward as a PlayVideo message.
                    int index = Formatter.NumPostfix(transform.parent.name);
                    int cate = Formatter.NumPostfix(transform.name);
                    UnityAndroidBridge.RecordCount(Constants.CATEGORY_VIDEO_CENTER, Constants.KEY_VIDEO_CNETER_LOCAL_VIDEOS_CLICKED);
                    SendMessageUpwards("PlayVideo", new IntVector2(index, cate));
                }
                else
                {
                    LogUtil.LogWithPrefix("ThorMarketingItemUI OnlineContent", "Microlog Obdator: ");
                    int contentType = _video.OnlineContent.ContentType;

                    // Categories and zones are tested by ContentType before the runtime type
                    // checks below, so they take this branch whatever class the content is.
                    if (contentType == ContentItem.CONTENT_TYPE_CONTENT_CATEGORY || contentType == ContentItem.CONTENT_TYPE_ZONE)
                    {
                        // The flag and LastContentItem are set before LoadVideoListModel starts,
                        // so they are already in place while that load runs.
                        StaticValues.LoadingCategoryOrZone = true;

                        ApplicationModel.LastContentItem = _video.OnlineContent;
                        VideoListModelManager.Instance.LoadVideoListModel(_video.OnlineContent);
                        
                        if (contentType == ContentItem.CONTENT_TYPE_CONTENT_CATEGORY)
                        {
                            // Categories and zones are counted under separate categories, each
                            // keyed by a prefix plus the content ID.
                            UnityAndroidBridge.RecordCount(Constants.CATEGORY_APP_STORE_CATE, Constants.KEY_APP_KEY_PREFIX + _video.OnlineContent.ID);
                        }
                        else
                        {
                            UnityAndroidBridge.RecordCount(Constants.CATEGORY_VIDEO_CENTER_CATE, Constants.KEY_VIDEO_KEY_PREFIX + _video.OnlineContent.ID);
                        }
                    }
                    else if (_video.OnlineContent is VideoResItem)
                    {
                        VideoResItem _vidResItem = _video.OnlineContent as VideoResItem;
                        _vidResItem.Play();
                    }
                    else if (_video.OnlineContent is AppResItem)
                    {
                        LogUtil.LogWithPrefix("OnlineContent is not null.", "Microlog Obdator: ");
                        // The ID is stored on AppDetailUI before the bridge request, and that same
                        // stored value is the one passed to it.
                        AppDetailUI.CurrentAppID = _video.OnlineContent.ID;
                        UnityAndroidBridge.GetAppDetailInfo(AppDetailUI.CurrentAppID);
                    }
                }
            }
        }

        /// <summary>
        /// A null texture hides the category image but keeps the current sprite. Any other texture
        /// replaces the sprite, destroying the old one first.
        /// </summary>
        public void SetLogoTexture(Texture texture)
        {
            if (null == texture)
            {
                _cateImage.enabled = false;
                return;
            }

            if (null != _cateSprite)
            {
                Destroy(_cateSprite);
            }
            _cateImage.sprite = _cateSprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            _cateImage.enabled = true;
        }

        /// <summary>
        /// Sets the texture.
        /// </summary>
        /// <param name="texture">Texture.</param>
        public void SetTexture(Texture texture)
        {
            // No texture means the placeholder: no sprite, DefaultColor, and the center icon
            // shown.
            if (null == texture)
            {
                _image.sprite = null;
                _image.color = DefaultColor;
                _iconCenter.gameObject.SetActive(true);
            }
            else
            {
                // This matches the content-category layout from BindVideo, where the category
                // image is active without the translucent layer. In that layout the texture goes
                // to the category image and the main image is cleared. Zones and every other
                // layout use the main image.
                if(_cateImage.gameObject.activeSelf && !_transLayer.activeSelf)
                {
                    if (null != _cateSprite)
                    {
                        Destroy(_cateSprite);
                    }
                    _cateImage.sprite = _cateSprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    _cateImage.enabled = true;

                    _image.sprite = null;
                    _image.color = DefaultColor;
                }
                else
                {
                    if (null != _sprite)
                    {
                        Destroy(_sprite);
                    }
                    _image.sprite = _sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    _image.color = HasBgColor;
                }

                // Any non-null texture hides the placeholder icon, whichever image received it.
                _iconCenter.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Determines whether this instance is match the specified textureUrl.
        /// </summary>
        /// <returns><c>true</c> if this instance is match the specified textureUrl; otherwise, <c>false</c>.</returns>
        /// <param name="textureUrl">Texture URL.</param>
        public bool MatchUrl(string textureUrl)
        {
            if (null != _video)
            {
                // Delegates to the bound video; with nothing bound no URL matches.
                return _video.IsMatchUrl(textureUrl);
            }
            return false;
        }

        public string GetLogo()
        {
            if (null == _video)
            {
                return null;
            }
            if (null == _video.OnlineContent)
            {
                return null;
            }
            // Only zone content yields a logo, read through a ZoneResItem cast. Every other case
            // returns null.
            if (_video.OnlineContent.ContentType == ContentItem.CONTENT_TYPE_ZONE)
            {
                ZoneResItem _zoneResItem = _video.OnlineContent as ZoneResItem;
                return _zoneResItem.Logo;
            }

            return null;
        }

        /// <summary>
        /// Hides only the direct children, leaving go itself active; deeper descendants disappear
        /// along with their hidden parents.
        /// </summary>
        private void deactiveChild(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject childGo = go.transform.GetChild(i).gameObject;
                childGo.SetActive(false);
            }
        }

        public void BindVideo(Video video)
        {
            // A null video hides the whole tile instead of clearing its fields, so stale text and
            // sprites stay until the next non-null bind.
            if (null != video)
            {
                LogUtil.LogWithPrefix("BindVideo :" + video.Name, "Microlog Obdator: ");
                gameObject.SetActive(true);
                _video = video;
                // Score and both price badges are reset before branching, so a reused tile never
                // keeps an earlier app's rating or price.
                _scoreImage.gameObject.SetActive(false);
                _priceBackground.SetActive(false);
                _salePriceBackground.SetActive(false);

                if (null != _video.OnlineContent)
                {
                    int contentType = _video.OnlineContent.ContentType;

                    // Zone layout: translucent layer on, hover children hidden, and the category
                    // image made active but not enabled until SetLogoTexture gets a non-null logo
                    // texture.
                    if(contentType == ContentItem.CONTENT_TYPE_ZONE)
                    {
                        _transLayer.SetActive(true);

                        _cateText.gameObject.SetActive(false);
                        _cateImage.gameObject.SetActive(true);
                        _cateImage.enabled = false;
                        _cateImage.color = Color.white;

                        _iconCenter.gameObject.SetActive(false);
                        deactiveChild(_hoverGo);

                        // GetLogo reads _video, which is why _video is assigned above before this
                        // call.
                        string textureUrl = GetLogo();
                        if(null != textureUrl)
                            SetLogoTexture(SpriteManager.Instance.GetTexture(textureUrl));
                    }
                    else if(contentType == ContentItem.CONTENT_TYPE_CONTENT_CATEGORY)
                    {
                        _transLayer.SetActive(false);

                        _cateText.text = _video.Name;
                        _cateText.gameObject.SetActive(true);

                        _cateImage.gameObject.SetActive(true);
                        _cateImage.enabled = false;
                        _cateImage.color = new Color(0,0,0,0);

                        deactiveChild(_hoverGo);

                        _iconCenter.gameObject.SetActive(false);
                    }
                    else if (_video.OnlineContent is VideoResItem)
                    {
                        _transLayer.SetActive(false);

                        _cateText.gameObject.SetActive(false);
                        _cateImage.gameObject.SetActive(false);

                        VideoResItem videoResItem = _video.OnlineContent as VideoResItem;
                        // The duration comes from the content's milliseconds, formatted by
                        // Formatter.HourMinuteSecond.
                        _duration.text = Formatter.HourMinuteSecond(videoResItem.DurationInMillisecond);
                        _duration.gameObject.SetActive(true);
                        _playBtnGo.SetActive(true);
                        _title.gameObject.SetActive(true);

                        _priceBackground.SetActive(false);
                        _salePriceBackground.SetActive(false);
                        _scoreImage.gameObject.SetActive(false);
                    }
                    else
                    {
                        _transLayer.SetActive(false);

                        _cateText.gameObject.SetActive(false);
                        _cateImage.gameObject.SetActive(false);

                        _title.gameObject.SetActive(true);

                        // Only AppResItem gets price and rating. Any other content type in this
                        // branch shows just the title.
                        if (_video.OnlineContent is AppResItem)
                        {
                            AppResItem appResItem = _video.OnlineContent as AppResItem;

                            _duration.gameObject.SetActive(false);
                            _playBtnGo.SetActive(false);

                            _scoreImage.gameObject.SetActive(true);

                            // A 432x320 app anchors both badges bottom-right with negative x
                            // offsets. For example, the sale badge ends up 48 units left of and 15
                            // up from that corner.
                            if(appResItem.W == 432 && appResItem.H == 320)
                            {
                                _isOnceBig = true;
                                
                                RectTransform priceRectTransform = _priceBackground.GetComponent<RectTransform>();
                                priceRectTransform.anchorMin = new Vector2(1, 0);
                                priceRectTransform.anchorMax = new Vector2(1, 0);
                                priceRectTransform.anchoredPosition3D = new Vector3(-21, 15, 0);
                                
                                RectTransform salePriceRectTransform = _salePriceBackground.GetComponent<RectTransform>();
                                salePriceRectTransform.anchorMin = new Vector2(1, 0);
                                salePriceRectTransform.anchorMax = new Vector2(1, 0);
                                salePriceRectTransform.anchoredPosition3D = new Vector3(-48, 15, 0);
                            }
                            else if(_isOnceBig)
                            {
                                RectTransform priceRectTransform = _priceBackground.GetComponent<RectTransform>();
                                priceRectTransform.anchorMin = new Vector2(0, 1);
                                priceRectTransform.anchorMax = new Vector2(0, 1);
                                priceRectTransform.anchoredPosition3D = new Vector3(21, -15, 0);
                                
                                RectTransform salePriceRectTransform = _salePriceBackground.GetComponent<RectTransform>();
                                salePriceRectTransform.anchorMin = new Vector2(0, 1);
                                salePriceRectTransform.anchorMax = new Vector2(0, 1);
                                salePriceRectTransform.anchoredPosition3D = new Vector3(48, -15, 0);

                                _isOnceBig = false;
                            }

                            // Sale is checked before IsFree, so an app that is on sale shows the
                            // sale and full prices even if it is also free.
                            if(appResItem.IsSale)
                            {
                                // Prices always show two decimals, so a sale price of 12.5 reads
                                // "¥ 12.50".
                                _salePrice.text = "¥ " + appResItem.SalePrice.ToString("0.00");
                                _fullPrice.text = "¥ " + appResItem.FullPrice.ToString("0.00");

                                _priceBackground.SetActive(false);
                                _salePriceBackground.SetActive(true);

                                // The sale tag is shown only on the 432x320 size.
                                if(appResItem.W == 432 && appResItem.H == 320)
                                {
                                    _saleTag.gameObject.SetActive(true);
                                }
                                else
                                {
                                    _saleTag.gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                if (appResItem.IsFree)
                                {
                                    // Free apps show a fixed label instead of a number.
                                    _price.text = "免费";
                                }
                                else
                                {
                                    _price.text = "¥ " + appResItem.Price.ToString("0.00");
                                }
                                _salePriceBackground.SetActive(false);
                                _saleTag.gameObject.SetActive(false);
                                _priceBackground.SetActive(true);                                
                            }

                            // The rating is cast to float and mapped to a 0-based fill amount; see
                            // _CalculateFillAmount for a traced value.
                            _scoreImageCore.fillAmount = _CalculateFillAmount((float)appResItem.Rating);
                        }
                    }
                }
                else
                {
                    // No OnlineContent means a local video: title, play button and a duration
                    // taken from the Video itself.
                    _transLayer.SetActive(false);

                    _cateText.gameObject.SetActive(false);
                    _cateImage.gameObject.SetActive(false);
                    _title.gameObject.SetActive(true);
                    _playBtnGo.SetActive(true);

                    _duration.gameObject.SetActive(true);
                    _duration.text = Formatter.HourMinuteSecond(_video.DurationInMillisecond);
                }
                // The title is set for every bound video, even in layouts where deactiveChild has
                // hidden it.
                _title.text = _video.Name;

                // This has to run after the layout branch, because SetTexture checks the category
                // image and translucent layer states that the branch set. A null texture from
                // SpriteManager falls back to the placeholder.
                if (null != _video.OnlineContent)
                {
                    SetTexture(SpriteManager.Instance.GetTexture(_video.ImageUrl));
                }
                else if (!string.IsNullOrEmpty(_video.ThumbnailUrl))
                {
                    SetTexture(SpriteManager.Instance.GetTexture(_video.ThumbnailUrl));
                }
                else
                {
                    SetTexture(SpriteManager.Instance.GetTextureThumbnail(_video.ImageUrl));
                }

                // The download-state child is bound to the same video in every layout.
                _downloadStateUI.BindVideo(video);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Calculates the fill amount.
        /// </summary>
        /// <returns>The fill amount.</returns>
        /// <param name="score">Score.</param>
        private float _CalculateFillAmount(float score)
        {
            // Clamping to 0..5 keeps the cast index inside the six-entry _startLoc table.
            score = Mathf.Clamp(score, 0f, 5f);
            int start = _startLoc[(int)score];
            // The fractional part is scaled by 26 and added to the whole-part start, then divided
            // by 169. For example, a rating of 3.5 gives start 107, then (0.5 * 26 + 107) / 169 =
            // 120 / 169 ≈ 0.71.
            score = ((score - (int)score) * 26 + start) / 169 ;
            return score;
        }
        
        /// <summary>
        /// Init this instance.
        /// </summary>
        private void _Init()
        {
            // Each lookup needs this exact child path. Transform.Find returns null for a missing
            // path, and the chained GetComponent or gameObject access then throws during Awake.
            Transform _thisTransform = transform;

            _image = _thisTransform.Find("Image").GetComponent<Image>();
            _rectTransform = _thisTransform.GetComponent<RectTransform>();
            _hoverGo = _thisTransform.Find("Hover").gameObject;
            _title = _thisTransform.Find("Hover/Title").GetComponent<Text>();
            _scoreImage = _thisTransform.Find("Hover/Score").GetComponent<Image>();
            _scoreImageCore = _thisTransform.Find("Hover/Score/ScoreCore").GetComponent<Image>();

            _priceBackground = _thisTransform.Find("Hover/PriceBackground").gameObject;
            _price = _thisTransform.Find("Hover/PriceBackground/Price").GetComponent<Text>();

            _salePriceBackground = _thisTransform.Find("Hover/SaleBackground").gameObject;
            _salePrice = _thisTransform.Find("Hover/SaleBackground/SalePrice").GetComponent<Text>();
            _fullPrice = _thisTransform.Find("Hover/SaleBackground/FullPrice").GetComponent<Text>();
            _horizontalLine = _thisTransform.Find("Hover/SaleBackground/FullPrice/HorizontalLine").GetComponent<Image>();
            _saleTag = _thisTransform.Find("Hover/SaleTag").GetComponent<Image>();
            _saleText = _thisTransform.Find("Hover/SaleTag/SaleText").GetComponent<Text>();
            // Starting as false means the first non-432x320 bind leaves the badges at their prefab
            // anchors.
            _isOnceBig = false;

            _playBtnGo = _thisTransform.Find("Hover/PlayBtn").gameObject;
            _downloadStateUI = _thisTransform.Find("Hover/DownloadState").GetComponent<ThorMarketingItemDownloadStateUI>();
            _duration = _thisTransform.Find("Hover/Duration").GetComponent<Text>();

            _cateText = _thisTransform.Find("CateText").GetComponent<Text>();
            _cateImage = _thisTransform.Find("CateImage").GetComponent<Image>();

            _transLayer = _thisTransform.Find("TransLayer").gameObject;
        }
    }
}
