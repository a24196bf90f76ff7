/*
 * List of local videos in the player: child i shows local video i, filled from ApplicationModel
 * when shown. Thumbnails arriving from SpriteManager are passed to every item whose url matches.
 */
using Client.Controller;
using Client.UI.Extension;
using UnityEngine;

namespace Client.UI
{
    /// <summary>
    /// 播放器内的本地视频列表，子节点ItemN显示第N个本地视频
    /// </summary>
    public class MovieListUI : MonoBehaviour
    {
        public static MovieListUI Instance { get; private set; }

        private LocalMovieItemUI[] _items;

        private void Awake()
        {
            Instance = this;
            // The child count is fixed at Awake, so children added later get no slot.
            _items = new LocalMovieItemUI[transform.childCount];
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i] = transform.GetChild(i).GetComponent<LocalMovieItemUI>();
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void OnEnable()
        {
            // Subscribed only while enabled, so a hidden list ignores textures loaded in the
            // meantime.
            SpriteManager.Instance.OnTextureLoaded += _OnTextureLoaded;
        }

        private void OnDisable()
        {
            SpriteManager.Instance.OnTextureLoaded -= _OnTextureLoaded;
        }

        public void Show(bool isShow)
        {
            gameObject.SetActive(isShow);
            if (isShow)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    var video = ApplicationModel.FindLocalVideoData(i);
                    // Items beyond the stored videos are hidden but are still bound with null.
                    _items[i].gameObject.SetActive(null != video);
                    _items[i].BindVideo(video);
                }
            }
        }

        public void PlayVideo(int index)
        {
            var video = ApplicationModel.FindLocalVideoData(index);
            // Does nothing when the index has no video or no VideoController exists.
            if (null != video && null != VideoController.Instance)
            {
                VideoController.Instance.PlayVideo(video.LocalPath);
            }
        }

        private void _OnTextureLoaded(string url, Texture texture)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].IsMatchUrl(url))
                {
                    _items[i].SetTexture(texture);
                }
            }
        }
    }
}
