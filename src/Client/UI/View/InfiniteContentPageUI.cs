/*
 * Lays out a grid of app tiles from the VR app list model on a curved surface. Awake takes one
 * AppItemUI from each child, and Refresh pairs the model's entries with those tiles in child
 * order, hides the tiles left over, then passes the model's page-0 bounds and the tile objects to
 * MathSurfaceLocater. SetOffsetY shifts every bounds center and re-runs only the placement,
 * without rebinding data. Model-change and texture-load events are subscribed only while the
 * component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using Client.Controller;
using Client.UI.Data;
using Client.UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.View
{
    public class InfiniteContentPageUI : MonoBehaviour
    {
        /// <summary>
        /// One slot per child transform, in child order, fixed in Awake; its length caps how many
        /// apps can be shown.
        /// </summary>
        private AppItemUI[] _appItemUIList;
        private VRAppListModel _content;
        /// <summary>
        /// Added to the y of every bounds center in _BoundsEnumerator.
        /// </summary>
        private float _offsetY;
        private float _offsetX;

        #region Mono
        private void Awake()
        {
            _content = VRAppListModel.Instance;
            _InitAppItems();
        }

        private void OnEnable()
        {
            SpriteManager.Instance.OnTextureLoaded += _OnTextureLoaded;
            VRAppListModel.Instance.OnDataChanged += _OnVrAppListDataChanged;
        }

        private void OnDisable()
        {
            SpriteManager.Instance.OnTextureLoaded -= _OnTextureLoaded;
            VRAppListModel.Instance.OnDataChanged -= _OnVrAppListDataChanged;
        }

        private void Start()
        {
            Refresh();
        }

        #endregion

        #region Public Methods

        public void SetOffsetY(float offsetY)
        {
            _offsetY = offsetY;
            _Relocate();
        }

        public void Refresh()
        {
            if (_content != null)
            {
                // Stops at whichever runs out first: with 5 apps and 12 tiles, tiles 0 to 4 show
                // apps and the loop below hides tiles 5 to 11; with 15 apps only the first 12
                // appear.
                IEnumerator<LocalInstalledAppInfo> contentEnumerator = _content.GetContentEnumerator();
                int appItemId = 0;
                while (contentEnumerator.MoveNext() && appItemId < _appItemUIList.Length)
                {
                    _appItemUIList[appItemId].Show(true);
                    _appItemUIList[appItemId].ShowAppInfo(contentEnumerator.Current);
                    appItemId++;
                }

                for (; appItemId < _appItemUIList.Length; appItemId++)
                {
                    _appItemUIList[appItemId].Show(false);
                }
            }

            // Runs even when the model is null; _BoundsEnumerator then yields no bounds.
            _Relocate();
        }

        #endregion

        #region Private Methods

        private void _OnVrAppListDataChanged()
        {
            Refresh();
        }

        private void _Relocate()
        {
            MathSurfaceLocater surfaceLocater = MathSurfaceLocater.Instance;
            surfaceLocater.LocateItems(_BoundsEnumerator(), _GameObjectEnumerator(),
                false, MathSurfaceLocater.LocaterUIType.Desktop);
        }

        private IEnumerator<Bounds> _BoundsEnumerator()
        {
            if (_content != null)
            {
                // Always page 0; the offsets move the whole set instead.
                IEnumerator<Bounds> boundsEnumerator = _content.GetBoundsEnumerator(0);

                while (boundsEnumerator.MoveNext())
                {
                    Bounds bb = boundsEnumerator.Current;
                    // Bounds is a struct, so shifting bb leaves the model's own bounds untouched.
                    bb.center += new Vector3(_offsetX, _offsetY);
                    yield return bb;
                }
            }

            yield break;
        }

        private IEnumerator<GameObject> _GameObjectEnumerator()
        {
            for (int i = 0; i < _appItemUIList.Length; i++)
            {
                if (null != _appItemUIList[i].gameObject)
                {
                    yield return _appItemUIList[i].gameObject;
                }
            }
        }

        private void _OnTextureLoaded(string url, Texture texture)
        {
            // Every tile receives every loaded texture, whatever its url; no filtering happens at
            // this level.
            for (int appItemId = 0; appItemId < _appItemUIList.Length; appItemId++)
            {
                _appItemUIList[appItemId].OnTextureLoaded(url, texture);
            }
        }

        private void _InitAppItems()
        {
            var childCount = transform.childCount;
            _appItemUIList = new AppItemUI[childCount];
            for (int i = 0; i < childCount; i++)
            {
                _appItemUIList[i] = transform.GetChild(i).GetComponent<AppItemUI>();
            }
        }

        #endregion
    }
}
