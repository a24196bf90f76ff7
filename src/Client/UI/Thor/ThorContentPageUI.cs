/*
 * Shows one page of up to eight tiles, which Awake finds by name and keeps in a fixed array. Show
 * stores the model, page index and resize flag. _OnShow then reads the page's videos from the
 * model's enumerator and binds them to tiles in order. When resizing is on, it also places each
 * tile from its OnlineContent geometry, and it binds null to every tile left over. While the page
 * is enabled, it listens to SpriteManager's texture-loaded event and passes each finished texture
 * to the tiles whose image or logo URL matches. Random lays out the first four tiles in a row and
 * clears the rest.
 */
using Client.ByAndroid.Data;
using Client.Controller;
using Client.UI.Data;
using Client.UI.Model;
using Client.Util;
using UnityEngine;

namespace Client.UI.Thor
{
    /// <summary>
    /// Server content view for Thor
    /// </summary>
    public class ThorContentPageUI : MonoBehaviour
    {
        /// <summary>
        /// _Init, _OnShow and Random all index the tile array up to this count, so the page needs
        /// exactly this many MarketingItem children.
        /// </summary>
        public static readonly int PAGE_ITEM_NUM = 8;

        private VideoListModel _content;
        private int _pageIndex;

        /// <summary>
        /// Set on each Show call; when false, _OnShow leaves every tile's RectTransform as it was.
        /// </summary>
        private bool _resize;
        private ThorMarketingItemUI[] _marketingItems;

        public int OffsetY;
        public int OffsetX;

        // Inner method
        private void Awake()
        {
            _Init();
        }
        private void OnEnable()
        {
            // The handler is attached only while the page is enabled and removed in OnDisable, so
            // a disabled page gets no texture callbacks.
            SpriteManager.Instance.OnTextureLoaded += OnTextureLoaded;
            
        }
        private void OnDisable()
        {
            SpriteManager.Instance.OnTextureLoaded -= OnTextureLoaded;
        }
        public void OnTextureLoaded(string url, Texture texture)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            for (int i = 0; i < _marketingItems.Length; i++)
            {
                // The main image URL is checked first, and the logo is compared only when it
                // fails; a URL matching both updates only the main texture.
                if (_marketingItems[i].MatchUrl(url))
                {
                    _marketingItems[i].SetTexture(texture);
                }
                else
                {
                    var logo = _marketingItems[i].GetLogo();
                    if (logo != null && logo.Equals(url))
                    {
                        _marketingItems[i].SetLogoTexture(texture);
                    }
                }
            }
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        public void Show(VideoListModel content, int pageIndex, bool resize = false)
        {
            // All three values are stored before _OnShow because it reads them rather than taking
            // parameters.
            _resize = resize;
            _content = content;
            _pageIndex = pageIndex;
            _OnShow();
            gameObject.SetActive(true);
        }

        public void Random()
        {
            int count = 0;
            // PAGE_ITEM_NUM/2 is 4, so tiles 0–3 are placed at x = 0, 216, 432 and 648, each 216
            // by 320. count ends at 4, so the next loop clears tiles 4–7.
            for (int i = 0; i < PAGE_ITEM_NUM/2; i++)
            {
                ++count;
                UIUtil.SetRectTransform(_marketingItems[i].GetComponent<RectTransform>(), i * 216, 0, 216, 320, i, 0, 0);
            }
            for (int i = count; i < PAGE_ITEM_NUM; i++)
            {
                _marketingItems[i].BindVideo(null);
            }
        }
        private void _OnShow()
        {
            if (_content != null)
            {
                var enumerator = _content.GetContentEnumerator(_pageIndex);
                int videoCount = 0;
                // With five videos, tiles 0–4 are bound and the loop below clears 5–7; the count
                // check stops binding at eight even if the enumerator yields more.
                while (enumerator.MoveNext() && videoCount < PAGE_ITEM_NUM)
                {
                    var video = enumerator.Current;
                    _marketingItems[videoCount].BindVideo(video);

                    if (_resize)
                    {
                        if (video.OnlineContent != null)
                        {
                            var oc = video.OnlineContent;
                            // The final argument is true only when the model is the
                            // VrDesktopMarketListModel instance.
                            UIUtil.SetRectTransform(_marketingItems[videoCount].GetComponent<RectTransform>(), oc.X, oc.Y, oc.W, oc.H, videoCount, OffsetX, OffsetY, _content == VrDesktopMarketListModel.Instance);
                        }
                        else
                        {
                            // A video without OnlineContent gets an all-zero rect at its index.
                            UIUtil.SetRectTransform(_marketingItems[videoCount].GetComponent<RectTransform>(), 0, 0, 0, 0, videoCount, 0, 0);
                        }
                    }
                    ++videoCount;
                }
                // Leftover tiles are cleared so that a shorter page does not keep videos bound
                // from an earlier Show.
                for (int i = videoCount; i < PAGE_ITEM_NUM; i++)
                {
                    _marketingItems[i].BindVideo(null);
                }
            }
            else
            {
                // With no model, every tile is cleared.
                for (int i = 0; i < PAGE_ITEM_NUM; i++)
                {
                    _marketingItems[i].BindVideo(null);
                }
            }
        }
        private void _OnMarketListModelDataChanged()
        {
            LogUtil.LogWithPrefix("ThorDesktopProductUI _OnMarketListModelDataChanged", "Microlog Tester: ");
            // Rebinds the tiles from the stored _content and _pageIndex without changing the
            // resize flag.
            _OnShow();
        }
        private void _Init()
        {
            Transform trans = transform;
            _marketingItems = new ThorMarketingItemUI[PAGE_ITEM_NUM];
            for (int i = 0; i < PAGE_ITEM_NUM; i++)
            {
                // The children must be named "MarketingItem (0)" through "MarketingItem (7)"; if
                // one is missing, Find returns null and this line throws.
                _marketingItems[i] = trans.Find(string.Format("MarketingItem ({0})", i.ToString())).GetComponent<ThorMarketingItemUI>();
            }
        }
    }
}
