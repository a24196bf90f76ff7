/*
 * Downloads queued image URLs with at most five downloads running at once and hands each result to
 * SpriteManager. Enqueue adds a URL, and Update starts one queued download per frame while below
 * the limit. Each download coroutine raises and lowers the shared running count, and its failure
 * paths report null so SpriteManager can substitute its fallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.ByAndroid.Bridge;

namespace Client.Controller{
    public class ImageDownloaderCoroutine : MonoBehaviour
    {
        static public ImageDownloaderCoroutine Instance { get; private set; }

        private Queue<string> _imageUrlQueue = new Queue<string>();
        private int _currentCoroutineNum = 0;
        private const int MAX_COROUTINE_NUM = 5;

        private void Awake(){
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        void Update()
        {
            if (_currentCoroutineNum < MAX_COROUTINE_NUM && _imageUrlQueue.Count > 0)
            {
                string url = _imageUrlQueue.Dequeue();
                StartCoroutine(_DownloadImage(url));
            }
        }
        IEnumerator _DownloadImage (string imageUrl) {
            LogUtil.LogWithPrefix("Start DownloadImage:" + imageUrl, "Microlog Obdator: ");
            // Incremented before the first yield, which runs inside StartCoroutine, so the next
            // Update already sees the new count.
            _currentCoroutineNum++;
            WWW www = new WWW (imageUrl);
            if (null == www)
            {
                LogUtil.LogWithPrefix("www create failed, imageUrl: " + imageUrl, "Microlog Obdator: ");
                _currentCoroutineNum--;
                SpriteManager.Instance.AddTexture(imageUrl, null);
                yield break;
            }
            yield return www;
            if (null == www)
            {
                LogUtil.LogWithPrefix("www is null after yield, imageUrl: " + imageUrl, "Microlog Obdator: ");
                if(!string.IsNullOrEmpty(www.error))
                {
                    LogUtil.LogWithPrefix("www.error: " + www.error + ", imageUrl: " + imageUrl, "Microlog Obdator: ");
                }
                SpriteManager.Instance.AddTexture(imageUrl, null);
                _currentCoroutineNum--;
                yield break;
            }
            Texture2D rawTexture = www.texture;
            // A result of exactly 8 by 8 pixels is treated as a failed image and reported as null.
            if (8 == rawTexture.width && 8 == rawTexture.height)
            {
                Destroy(rawTexture);
                www.Dispose();
                SpriteManager.Instance.AddTexture(imageUrl, null);
                _currentCoroutineNum--;
                yield break;
            }
            // Rebuilt at the same size and format with mipmaps enabled (last argument true), then
            // the downloaded image is loaded into it.
            Texture2D texture = new Texture2D(rawTexture.width, rawTexture.height, rawTexture.format, true);
            Destroy(rawTexture);
            www.LoadImageIntoTexture(texture);
            www.Dispose();
            SpriteManager.Instance.AddTexture(imageUrl, texture);
            _currentCoroutineNum--;
        }

        public void Enqueue(string imageUrl)
        {
                     LogUtil.LogWithPrefix("ImageDownloaderCoroutine Enqueue:" + imageUrl, "Microlog Obdator: ");
            // Duplicates are rejected only while still queued, so a URL already downloading or
            // already loaded can be queued again.
            if (!string.IsNullOrEmpty(imageUrl) && !_imageUrlQueue.Contains(imageUrl))
            {
                _imageUrlQueue.Enqueue(imageUrl);
            }
        }
    }
}
