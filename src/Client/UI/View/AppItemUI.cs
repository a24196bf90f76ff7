/*
 * Shows one installed app's name and icon. ShowAppInfo stores the info, sets the name, and applies
 * whatever texture SpriteManager currently holds for the package's icon path. OnTextureLoaded
 * later applies a loaded texture only when its URL matches this item's current icon path, so an
 * item reused for another app ignores loads meant for the old one. _SetSprite builds a sprite that
 * this item owns, destroying the previous one, or falls back to the default sprite.
 */
using Client.Controller;
using Client.UI.Data;
using Client.UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.View
{
    public class AppItemUI : MonoBehaviour
    {
        private Image _appImage;
        private Sprite _sprite;
        private RectTransform _rectTransform;
        private Text _text;
        private GameObject _gameobject;
        private LocalInstalledAppInfo _appInfo;

        void Awake()
        {
            _gameobject = gameObject;
            _appImage = transform.Find("ImageContainer/Image").GetComponent<Image>();
            _text = transform.Find("Text").GetComponent<Text>();
        }

        /// <summary>
        /// Reads the GameObject cached in Awake, so Visible is valid only after Awake.
        /// </summary>
        public bool Visible { get { return _gameobject.activeSelf; } }

        public void OnTextureLoaded(string url, Texture texture)
        {
            if (_appInfo != null && !string.IsNullOrEmpty(_appInfo.PackageName))
            {
                var iconPath = VRAppListModel.Instance.GetIconPath(_appInfo.PackageName);
                // The URL must equal the icon path for the current package exactly; any other
                // finished load is ignored.
                if (!string.IsNullOrEmpty(iconPath) && iconPath.Equals(url))
                {
                    _SetSprite(texture);
                }
            }
        }

        public void ShowAppInfo(LocalInstalledAppInfo appInfo)
        {
            _appInfo = appInfo;
            _text.text = _appInfo.Name;
            if (!string.IsNullOrEmpty(_appInfo.PackageName))
            {
                var iconPath = VRAppListModel.Instance.GetIconPath(_appInfo.PackageName);
                // If the texture is not available yet, _SetSprite shows the default sprite until
                // OnTextureLoaded supplies the real one.
                _SetSprite(SpriteManager.Instance.GetTexture(iconPath));
            }
        }

        public void Show(bool isShow)
        {
            if (null != gameObject)
            {
                gameObject.SetActive(isShow);
            }
        }

        private void _SetSprite(Texture texture)
        {
            if (null != texture)
            {
                if (null != _sprite)
                {
                    // Only sprites created here are destroyed. After a fallback to the default
                    // sprite, _sprite still holds the last created one until the next creation
                    // replaces it.
                    Destroy(_sprite);
                }
                // The sprite covers the whole texture, is pivoted at its center and uses 100
                // pixels per unit.
                _appImage.sprite = _sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
            }
            else
            {
                _appImage.sprite = SpriteManager.Instance.DefaultSprite;
            }

            _appImage.RecalculateClipping();
            _appImage.RecalculateMasking();
            // Deactivating and then reactivating the image object runs its disable and enable
            // handling, which rebuilds it with the new sprite.
            _appImage.gameObject.SetActive(false);
            _appImage.gameObject.SetActive(true);
        }
    }
}
