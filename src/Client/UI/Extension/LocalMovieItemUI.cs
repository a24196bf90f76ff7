/*
 * One cell for a local video. BindVideo stores the Video and fills in the name, the formatted
 * duration and a thumbnail. The thumbnail comes from ThumbnailUrl through SpriteManager.GetTexture
 * when that URL is set, or else from a thumbnail of LocalPath. A loading image is shown while the
 * quad still shows SpriteManager's default texture. IsMatchUrl and TexturePath report the bound
 * video, answering false and an empty string when none is bound.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.Controller;
using Client.UI.Data;

namespace Client.UI.Extension
{
    public class LocalMovieItemUI : MonoBehaviour
    {
        private Video _video;
        private Renderer _quadRenderer;
        private Text _duration;
        private Text _name;
        private GameObject _loadingImageGo;

        public float RotateSpeed = 200f;

        private void Awake()
        {
            _quadRenderer = transform.Find("Quad").GetComponent<Renderer>();
            _name = transform.Find("Name").GetComponent<Text>();
            _duration = transform.Find("Duration").GetComponent<Text>();
            _loadingImageGo = transform.Find("LoadingImage").gameObject;
        }

        private void Update()
        {
            // Checked every frame, so when SetTexture later assigns a real texture, the loading
            // image hides on the next frame without any other call.
            bool isDefaultTexture = _quadRenderer.material.mainTexture == SpriteManager.Instance.DefaultTexture;
            _loadingImageGo.SetActive(isDefaultTexture);
        }

        public void BindVideo(Video video)
        {
            _video = video;
            _Refresh();
        }

        public bool IsMatchUrl(string textureUrl)
        {
            if (null != _video)
            {
                return _video.IsMatchUrl(textureUrl);
            }

            return false;
        }

        public string TexturePath
        {
            get
            {
                if (null != _video)
                {
                    return _video.LocalPath;
                }

                return string.Empty;
            }
        }

        public void SetTexture(Texture texture)
        {
            // A null texture becomes the default texture, which keeps the loading image visible
            // through Update.
            if (null == texture)
            {
                texture = SpriteManager.Instance.DefaultTexture;
            }

            LogUtil.LogWithPrefix(string.Format("SetTexture name: {0}, width: {1}, height: {2}.", texture.name, texture.width, texture.height));
            _quadRenderer.material.mainTexture = texture;
        }

        private void _Refresh()
        {
            // With no video bound, the name and duration keep whatever text they already had.
            if (null == _video)
            {
                return;
            }

            _name.text = _video.Name;
            LogUtil.LogWithPrefix("_Refresh video.Name: " + _video.Name);
            _duration.text = Formatter.HourMinuteSecond(_video.DurationInMillisecond);

            if (!string.IsNullOrEmpty(_video.ThumbnailUrl))
            {
                SetTexture(SpriteManager.Instance.GetTexture(_video.ThumbnailUrl));
            }
            else
            {
                SetTexture(SpriteManager.Instance.GetTextureThumbnail(TexturePath));
            }
        }
    }
}
