/*
 * Shows one installed app as an icon tile. ShowAppInfo places the tile and sets its icon from an
 * already available texture or a default sprite, and OnTextureLoaded swaps in a texture that
 * arrives later if it matches the tile's current icon path. A click passes an index taken from the
 * object's name to VRAppListModel.
 */
using System;
using UnityEngine;
using Client.ByAndroid.Data;
using Client.Controller;
using Client.UI.Model;
using Client.Util;
using UnityEngine.UI;
using Client.UI.Data;

namespace Client.UI.Thor
{
    public class ThorAppItemUI : MonoBehaviour
    {
        private Image _appIcon;
        /// <summary>
        /// Sprite that _SetSprite created from a texture, kept so it can be destroyed when
        /// replaced; the default icon sprite is never stored here.
        /// </summary>
        private Sprite _sprite;
        private GameObject _hoverObject;
        private LocalInstalledAppInfo _appInfo;
        private Transform _transform;

       void Awake()
        {
            _Init();
        }

        /// <summary>
        /// Clears any hover state left over from before the tile was disabled; Awake has already
        /// found the hover object.
        /// </summary>
        void OnEnable(){
            _hoverObject.SetActive(false);
        }

        public void ShowAppInfo(LocalInstalledAppInfo appInfo, Vector3 pos)
        {
            _transform.localPosition = pos;
            _appInfo = appInfo;

			//App图标
            if (!String.IsNullOrEmpty(_appInfo.PackageName))
            {
                string filePath = VRAppListModel.Instance.GetIconPath(_appInfo.PackageName);
                Texture tex = SpriteManager.Instance.GetTexture(filePath);

                LogUtil.LogWithPrefix("test-icon,iconpath=" + filePath + ",pacakgename=" +_appInfo.PackageName, LogUtil.PREFIX);
                if (null != tex)
                {
                    _SetSprite(tex);
                }
                else
                {
                    LogUtil.LogWithPrefix("test-icon Package: " + _appInfo.PackageName + " is null, Need Download~~~", LogUtil.PREFIX);
                    _SetSprite(null);
                }
            }
        }

        public void OnTextureLoaded(string url, Texture texture)
        {
            if (_appInfo != null && !String.IsNullOrEmpty(_appInfo.PackageName))
            {
                LogUtil.LogWithPrefix("test-icon ThorAppItemUI OnTextureLoaded Url:" + url, LogUtil.PREFIX);
                string path = VRAppListModel.Instance.GetIconPath(_appInfo.PackageName);
                LogUtil.LogWithPrefix("test-icon ThorAppItemUI OnTextureLoaded iconPath:" + path, LogUtil.PREFIX);
                // Matching against the current icon path drops loads meant for another package,
                // e.g. when this tile was given a different app before the earlier download
                // finished.
                if (!string.IsNullOrEmpty(path) && path.Equals(url))
                {
                    LogUtil.LogWithPrefix("test-icon ThorAppItemUI OnTextureLoaded _SetSprite:" + url, LogUtil.PREFIX);
                    _SetSprite(texture);
                }
            }
        }

        void _SetSprite(Texture texture)
        {
            if (null != texture)
            {
                // Destroying the previously created sprite stops Sprite objects piling up when a
                // tile is refreshed repeatedly.
                if (null != _sprite)
                {
                    Destroy(_sprite);
                }
                // The sprite covers the whole texture with a centered pivot.
                _appIcon.sprite = _sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }else{
                _appIcon.sprite = StartSceneScript.Instance.DefaultAppIconSprite;
            }

            _appIcon.RecalculateClipping();
            _appIcon.RecalculateMasking();
            // Toggling the image object off and on re-runs its disable and enable handling so the
            // new sprite and clipping take effect.
            _appIcon.gameObject.SetActive(false);
            _appIcon.gameObject.SetActive(true);
        }

        public void OnClick()
        {
            LogUtil.LogWithPrefix("ThorAppItemUI OnClick: " + transform.name, LogUtil.PREFIX);
            // The app index comes from the object's name through Formatter.NumPostfix, so tile
            // names must carry that number.
            VRAppListModel.Instance.OnClickAppIcon(Formatter.NumPostfix(transform.name));
        }

        void _Init()
        {
            _transform = transform;
            _appIcon = _transform.Find("ImageContainer/Image").GetComponent<Image>();
            _hoverObject = _transform.Find("Hover").gameObject;
        }
    }
}
