/*
 * Caches textures for image URLs, local file paths and video thumbnails, and tells listeners when
 * one arrives. A lookup that misses starts work elsewhere. An online URL without a known local
 * copy goes to the Android bridge, a local path goes to ImageDownloaderCoroutine, and a video path
 * asks the bridge for a thumbnail. Android callbacks record the local path for an online URL or
 * video and queue it for download. The downloader then calls AddTexture, which caches the texture
 * under the local key and raises OnTextureLoaded under the mapped online URL, so listeners see the
 * key they asked with.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Util;
using Client.ByAndroid.Bridge;

namespace Client.Controller {

    public class SpriteManager {
        public const string TAG = "test-url";

        private Queue<string> _toDownLoadSprites = new Queue<string>();

        //key: url or texturepath(uuid based)
        private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        //key:VideoPath -- value:TexturePath
        private Dictionary<string, string> _videoPathToTexturePath = new Dictionary<string, string>();
        //key: OnlineUrl -- value: LocalUrl 
        private Dictionary<string, string> _onlineUrlToLocalUrl = new Dictionary<string, string>();
        //key: LocalUrl -- value: OnlineUrl
        private Dictionary<string, string> _localUrlToOnlineUrl = new Dictionary<string, string>();

        private Texture2D _blackTexture = Texture2D.blackTexture;
        /// <summary>
        /// Created when the class is first used, so the black default texture and sprite exist
        /// before any other member is reached.
        /// </summary>
        static public SpriteManager Instance = new SpriteManager();

        public event System.Action<string, Texture> OnTextureLoaded = null;
        /// <summary>
        /// Key of a fallback entry: missing textures and failed thumbnails resolve to whatever is
        /// cached under it, if anything.
        /// </summary>
        private readonly string _defaultStr = "default";
        public readonly string LocalPathPrefix = "file://";

        public Texture DefaultTexture { get; private set; }

        public Sprite DefaultSprite { get; private set; }

        private SpriteManager() {
            DefaultTexture = _blackTexture;
            // The sprite covers the whole black texture with a centred pivot at 100 pixels per
            // unit.
            DefaultSprite = Sprite.Create(_blackTexture, new Rect(0, 0, _blackTexture.width, _blackTexture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
        }

        public bool ContainTexturePath(string texturePath) {
            // Null or empty paths report false without reaching the dictionary, whose lookup would
            // throw on null.
            if (!string.IsNullOrEmpty(texturePath)) {
                return _textures.ContainsKey(texturePath);
            }
            return false;
        }

        /// <summary>
        /// Get the texture for the given url.
        /// If downloaded, we'll return the texture directly.
        /// If not, we'll return null.
        /// If it's an online url without a local copy, we'll request a scaled image.
        /// </summary>
        /// <param name="url">URL.</param>
        public Texture GetTexture(string url) {
            LogUtil.LogWithPrefix("GetTexture,url=" + url, TAG);
            Texture texture = null;
            if(!string.IsNullOrEmpty(url)){
                // url maybe online url or localUrl
                if (StringUtil.isUrl(url)) {
                    string localUrl = string.Empty;
                    // An online URL is swapped for its local copy and then looked up like any
                    // local path; without a mapping the bridge is asked for a scaled image and
                    // null is returned at once.
                    if (_onlineUrlToLocalUrl.TryGetValue(url, out localUrl)) {
                        url = localUrl;
                    } else {
                         //Not local cache
                        UnityAndroidBridge.LoadScaledImageByUrl(url, 0, 0);
                        return texture;
                    }
                }

                // A miss queues the key for download, and each later miss queues it again unless
                // it is still waiting in the queue.
                if (!_textures.TryGetValue(url, out texture)) {
                    ImageDownloaderCoroutine.Instance.Enqueue(url);
                }
            }
            return texture;
        }


        /// <summary>
        /// Get the texture of the videoPath.
        /// If success, we'll return the texture directly.
        /// If not, we'll return null.
        /// </summary>
        /// <param name="videoPath">The path of local video.</param>
        public Texture GetTextureThumbnail(string videoPath) {
            LogUtil.LogWithPrefix("GetTextureThumbnail:videoPath=" + videoPath, TAG);
            Texture texture = null;

            if (!string.IsNullOrEmpty(videoPath)) {
                string texturePath = string.Empty;
                // Each call made while no cached thumbnail exists asks the bridge again, including
                // when a path is mapped but its texture has not been added yet.
                if (_videoPathToTexturePath.TryGetValue(videoPath, out texturePath)) {
                    if (_textures.TryGetValue(texturePath, out texture)) {
                        return texture;
                    } else {
                        UnityAndroidBridge.LoadVideoThumbnail(videoPath);
                    }
                } else {
                    UnityAndroidBridge.LoadVideoThumbnail(videoPath);
                }
            }
            return texture;
        }

        /// <summary>
        /// Call back for android platform.
        /// When get video thumbnail call back,call this method.
        /// </summary>
        /// <param name="dataObj">Data object.</param>
        public void OnTextureThumbnailCallBack(string videoPath, AndroidJavaObject dataObj) {
            LogUtil.LogWithPrefix("OnTextureThumbnailCallBack:videoPath=" + videoPath, TAG);

            if(null != dataObj){
                // Online URLs fill both URL maps so AddTexture can report the result under the
                // online URL, while other paths go to the video-to-thumbnail map.
                if (!string.IsNullOrEmpty(videoPath) && StringUtil.isUrl(videoPath)){
                    string localPath = dataObj.Call<string>("getImageLocalPath");
                    if (!string.IsNullOrEmpty(localPath)) {
                        //file://
                        string texturePath = LocalPathPrefix + localPath;
                        LogUtil.LogWithPrefix("OnTextureThumbnailCallBack:" + texturePath, TAG);
                        // An existing mapping means the local file was already queued, so repeat
                        // callbacks do not queue it again.
                        if (!_onlineUrlToLocalUrl.ContainsKey(videoPath))
                        {
                            _onlineUrlToLocalUrl.Add(videoPath, texturePath);
                            _localUrlToOnlineUrl.Add(texturePath, videoPath);
                            ImageDownloaderCoroutine.Instance.Enqueue(texturePath);
                        }
                    }
                    else {
                        // With no local file, the key is pointed at the fallback entry, and
                        // listeners are told about the fallback texture when one is cached.
                        _onlineUrlToLocalUrl[videoPath] = _defaultStr;
                        Texture texture = null;
                        if (_textures.TryGetValue(_defaultStr, out texture)){
                            OnTextureLoaded(_defaultStr, texture);
                        }
                    }
                } else {
                    string localPath = dataObj.Call<string>("getImageLocalPath");
                    if (!string.IsNullOrEmpty(localPath)) {
                        //file://
                        string texturePath = LocalPathPrefix + localPath;
                        LogUtil.LogWithPrefix("OnTextureThumbnailCallBack:" + texturePath, TAG);
                        if (!_videoPathToTexturePath.ContainsKey(videoPath)){
                            _videoPathToTexturePath.Add(videoPath, texturePath);
                            ImageDownloaderCoroutine.Instance.Enqueue(texturePath);
                        }
                    }
                    else {
                         _videoPathToTexturePath[videoPath] = _defaultStr;
                         Texture texture = null;
                        if (_textures.TryGetValue(_defaultStr, out texture)){
                            OnTextureLoaded(_defaultStr, texture);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Add Texture.
        /// </summary>
        /// <param name="url">Url or TexturePath.</param>
        /// <param name="texture">The texture.</param>
        public void AddTexture(string url, Texture texture) {
             if (!string.IsNullOrEmpty(url)) {
                LogUtil.LogWithPrefix("url:" + url + " AddTexture In SpriteManager!", TAG);
                // Only the first texture for a key is kept; later ones are ignored and raise no
                // event.
                if (!_textures.ContainsKey(url)){
                    if (null == texture){
                        _textures.TryGetValue(_defaultStr, out texture);
                    }

                    // 屏蔽大图, 没有需要大图的地方
                    if (null != texture && texture.width < 1024 && texture.height < 512)
                    {
                        _textures.Add(url, texture);
                    }

                    string onlineUrl = string.Empty;
                    // Translates a local file key back to the online URL it was fetched for, so
                    // the event uses the caller's key while the cache keeps the local one.
                    if (_localUrlToOnlineUrl.TryGetValue(url, out onlineUrl)){
                           LogUtil.LogWithPrefix("LocalUrl: "+url+" ConvertedInto OnlineUrl: "+onlineUrl, "Microlog Obdator: ");
                        url = onlineUrl;
                    }

                    if (null != OnTextureLoaded){
                        OnTextureLoaded(url, texture);
                        LogUtil.LogWithPrefix("OnTextureLoaded,url=" + url + ",texture=" + texture, TAG);
                    }
                } else {
                    LogUtil.LogWithPrefix("url has Contained !!! " + url, TAG);
                }
            }
        }

        /// <summary>
        /// Get the texture path by video path.
        /// </summary>
        /// <returns>The texture path.</returns>
        /// <param name="videoPath">The video path of local .</param>
        public string GetTexturePath(string videoPath) {
            string texturePath = string.Empty;
            if (!string.IsNullOrEmpty(videoPath)) {
                // A failed lookup sets the result to null, so unknown paths return null while null
                // or empty input returns string.Empty.
                _videoPathToTexturePath.TryGetValue(videoPath, out texturePath);
            }

            return texturePath;
        }
    }
}
