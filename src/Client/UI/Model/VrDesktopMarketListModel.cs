/*
 * Feeds the market carousel from online content delivered by the Android side. ResetData wraps the
 * Java data in a MainListContentAdapter, keeps it only when the adapter reports itself valid, and
 * then raises OnDataChanged. Invalid data leaves the previous content in place and raises no
 * event. The page count and items come from the held adapter, with each item turned into a Video
 * that carries its name and the original ContentItem. Five fixed slots place the carousel on every
 * page.
 */
using System;
using System.Collections.Generic;
using Client.ByAndroid.Data;
using Client.UI.Data;
using UnityEngine;

namespace Client.UI.Model
{
    public class VrDesktopMarketListModel : VideoListModel
    {
        public enum DataSourceType
        {
            RemoteThor = Client.ByAndroid.Bridge.UnityAndroidBridge.SOURCE_TYPE_DESKTOP,
        }

        private MainListContentAdapter _contentWrapper;
        private static VrDesktopMarketListModel _instance;

        public event Action OnDataChanged;

        public void ResetData(AndroidJavaObject data)
        {
            MainListContentAdapter adapter = new MainListContentAdapter(data);
            if (adapter != null && adapter.IsValid)
            {
                _contentWrapper = adapter;
                if (OnDataChanged != null)
                    OnDataChanged();
            }
        }

        /// <summary>
        /// Returns 0 until valid data has arrived.
        /// </summary>
        public override int GetTotalPageNum()
        {
            if (_contentWrapper != null)
            {
                return _contentWrapper.PageNum();
            }

            return 0;
        }

        /// <summary>
        /// Yields the same five slots for every page. The centre slot is twice the size of the
        /// others, and the front and back slots sit higher than the left and right app slots (y
        /// 0.069 against 0.015).
        /// </summary>
        public override IEnumerator<Bounds> GetBoundsEnumerator(int pageIndex)
        {
            //前缩略图坐标
            yield return new Bounds(new Vector3(-0.09f, 0.069f, 0f), new Vector3(0.25f, 0.5f, 0f));

            //中缩略图坐标
            yield return new Bounds(new Vector3(0, 0.042f, 0f), new Vector3(0.5f, 1f, 0f));

            //后缩略图坐标
            yield return new Bounds(new Vector3(0.09f, 0.069f, 0f), new Vector3(0.25f, 0.5f, 0f));

            //左边应用缩略图坐标
            yield return new Bounds(new Vector3(-0.09f, 0.015f, 0f), new Vector3(0.25f, 0.5f, 0f));

            //右边应用缩略图坐标
            yield return new Bounds(new Vector3(0.09f, 0.015f, 0f), new Vector3(0.25f, 0.5f, 0f));
        }

        /// <summary>
        /// Yields nothing for any page while no valid data is held.
        /// </summary>
        public override IEnumerator<Video> GetContentEnumerator(int page)
        {
            if (_contentWrapper != null)
            {
                var enumerator = _contentWrapper.GetContentItemEnumerator(page);
                while (enumerator.MoveNext())
                {
                    Video video = _ConstructVideo(enumerator.Current);
                    // OnlineContent keeps the whole item, since _ConstructVideo copies only the
                    // name.
                    video.OnlineContent = enumerator.Current;
                    yield return video;
                }
            }
        }

        public override void PreLoadMoreData()
        {
        }

        public override bool IsMainContentEmpty()
        {
            return false;
        }

        private Video _ConstructVideo(ContentItem contentItem)
        {
            Video video = new Video();
            video.Name = contentItem.Name;
            return video;
        }

        public new static VrDesktopMarketListModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VrDesktopMarketListModel();
                }
                return _instance;
            }
        }
    }
}
