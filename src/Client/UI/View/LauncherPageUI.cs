/*
 * Shows one page of up to nine video tiles and places them on the curved surface. Awake finds
 * children Image0 to Image8, adds a hover and a click effect to each, and only then marks the page
 * initialized; Show and EnableHoverEffect do nothing before that. Show binds this page's videos
 * from the model and lays out the tiles with the model's bounds for that page. The bounds are
 * shifted by the x and y offsets that LauncherContentUI changes during a slide. Loaded textures go
 * to the tiles whose bound video uses that url.
 */
using System.Collections;
using System.Collections.Generic;
using Client.SDK;
using Client.UI.Data;
using Client.UI.Effect;
using Client.UI.Extension;
using Client.UI.Model;
using Client.Util;
using UnityEngine;
using Client.ByAndroid.Data;
using Client.Controller;

namespace Client.UI.View
{

    public class LauncherPageUI : MonoBehaviour
    {
        private const string LOG_TAG = "Launcher Dev: ";

        /// <summary>
        /// Number of tile slots; each per-item array in this class has this length.
        /// </summary>
        public static readonly int PAGE_ITEM_NUM = 9;
        /// <summary>
        /// Horizontal slide offset; reset to 0 on each Show, so a finished slide leaves no shift
        /// behind.
        /// </summary>
        private float _x;
        private float _y;
        private int _pageIndex;
        private string pageItemPrefix = "Image";
        private LauncherImageItemUI[] _imageItemUIList;
        private Material[] _quadMaterials;
        private HoverEffect[] _hoverEffects;

        /// <summary>
        /// The model last passed to Show while showing; it supplies the bounds and picks the layout
        /// type.
        /// </summary>
        private VideoListModel _content;

        private bool _isInited = false;


        #region Mono
        void Awake()
        {
            _Init();
            // Pages start with hover off; LauncherContentUI enables it only on the current page.
            EnableHoverEffect(false);
        }

        #endregion

        #region Public methods

        public void Show(bool isShow, int pageIndex, VideoListModel contentModel)
        {
            if (contentModel == null)
            {
                // A null model always hides the page, whatever the caller asked for.
                isShow = false;
            }
            if (_isInited)
            {
                _x = 0;
                _pageIndex = pageIndex;

                // The page index is stored even when hiding, but content is filled only when the
                // page is shown.
                gameObject.SetActive(isShow);

                if (isShow)
                {
                    _FillVideoContent(contentModel);
                    _LocateOnSurface();
                }
            }
        }

        public void OnTextureLoaded(string url, Texture texture)
        {
            // An empty url is ignored; a url can match several tiles, and each of them gets the
            // texture.
            if (!string.IsNullOrEmpty(url))
            {
                for (int i = 0; i < _imageItemUIList.Length; i++)
                {
                    if (_imageItemUIList[i].MatchUrl(url))
                    {
                        LogUtil.LogWithPrefix("GoName: " + _imageItemUIList[i].gameObject.name + "texture is null? " + (null == texture).ToString(), LOG_TAG);
                        _imageItemUIList[i].SetTexture(texture);
                    }
                }
            }
        }

        public void SetOffsetX(float x)
        {
            _x = x;
            _LocateOnSurface();
        }

        public void SetOffsetY(float y)
        {
            _y = y;
            _LocateOnSurface();
        }

        public void EnableHoverEffect(bool enabled)
        {
            if (_isInited)
            {
                // Loops over the fixed slot count, so hidden tiles are toggled too.
                for (int i = 0; i < PAGE_ITEM_NUM; i++)
                {
                    _hoverEffects[i].enabled = enabled;
                }
            }
        }

        #endregion

        #region Private methods
        private void _FillVideoContent(VideoListModel contentModel)
        {
            _content = contentModel;
            if (contentModel != null)
            {
                LogUtil.LogWithPrefix("~~~~~~~~~~~~~_FillVideoContent Start~~~~~~~~~", LOG_TAG);
                int totalPageNum = contentModel.GetTotalPageNum();

                // Videos fill slots in enumeration order: with 4 videos, slots 0 to 3 are
                // activated and bound, and the loop below hides slots 4 to 8.
                IEnumerator<Video> videoEnumerator = contentModel.GetContentEnumerator(_pageIndex);

                int videoCount = 0;
                while (videoEnumerator.MoveNext())
                {
                    _imageItemUIList[videoCount].gameObject.SetActive(true);
                    Video video = videoEnumerator.Current;
                    // A null entry still takes a slot and is activated, but that tile keeps
                    // whatever video it had before.
                    if (video != null)
                    {
                        LogUtil.LogWithPrefix("_FillVideoContent: " + video.Name, LOG_TAG);
                        _imageItemUIList[videoCount].BindVideo(video);
                    }

                    videoCount++;
                }

                for (; videoCount < PAGE_ITEM_NUM; videoCount++)
                {
                    _imageItemUIList[videoCount].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int videoCount = 0; videoCount < PAGE_ITEM_NUM; videoCount++)
                {
                    _imageItemUIList[videoCount].gameObject.SetActive(false);
                }
            }
        }

        private void _Init()
        {
            var trans = transform;

            _imageItemUIList = new LauncherImageItemUI[PAGE_ITEM_NUM];
            _quadMaterials = new Material[PAGE_ITEM_NUM];
            _hoverEffects = new HoverEffect[PAGE_ITEM_NUM];
            for (int imageItemID = 0; imageItemID < PAGE_ITEM_NUM; imageItemID++)
            {
                GameObject itemGO = trans.Find(pageItemPrefix + imageItemID.ToString()).gameObject;
                _hoverEffects[imageItemID] = itemGO.AddComponent<HoverEffect>();
                _imageItemUIList[imageItemID] = itemGO.GetComponent<LauncherImageItemUI>();
                _quadMaterials[imageItemID] = itemGO.transform.Find("Quad").GetComponent<Renderer>().material;
                itemGO.AddComponent<LauncherImageItemClickEffect>();
            }

            // Set last; until here the page ignores Show and EnableHoverEffect.
            _isInited = true;
        }

        private void _LocateOnSurface()
        {

            MathSurfaceLocater surfaceLocater = MathSurfaceLocater.Instance;

            // Desktop market lists use the Desktop layout; every other model uses Default.
            if (_content is VrDesktopMarketListModel)
            {
                surfaceLocater.LocateItems(_BoundsEnumerator(), _GameObjectEnumerator(),
                    true, MathSurfaceLocater.LocaterUIType.Desktop);
            }
            else
            {
                surfaceLocater.LocateItems(_BoundsEnumerator(), _GameObjectEnumerator(),
                    true, MathSurfaceLocater.LocaterUIType.Default);
            }
        }

        private IEnumerator<Bounds> _BoundsEnumerator()
        {
            if (_content != null)
            {
                IEnumerator<Bounds> boundsEnumerator = _content.GetBoundsEnumerator(_pageIndex);

                while (boundsEnumerator.MoveNext())
                {
                    Bounds bb = boundsEnumerator.Current;
                    // Each bounds is a struct copy shifted by (_x, _y), so the model's own bounds
                    // stay unchanged.
                    bb.center += new Vector3(_x, _y);
                    yield return bb;
                }
            }

            yield break;
        }

        private IEnumerator<GameObject> _GameObjectEnumerator()
        {
            for (int i = 0; i < _imageItemUIList.Length; i++)
            {
                if (null != _imageItemUIList[i].gameObject)
                {
                    yield return _imageItemUIList[i].gameObject;
                }
            }
        }

        #endregion

    }

}
