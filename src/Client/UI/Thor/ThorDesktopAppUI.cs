/*
 * Lays out the local VR app icons as a grid of child item components, five per row, filled from
 * the VR app list model; any children left over are hidden. Awake collects each child's
 * ThorAppItemUI into an array, so the number of icons that can be shown is fixed by the scene
 * hierarchy. While enabled, it forwards texture loads to every item. When the app list changes, it
 * asks the Android bridge for the local app list, redraws at once and redraws again five seconds
 * later. Start does the first draw and sets a flag so that later re-enables redraw too.
 */
using Client.ByAndroid.Bridge;
using Client.Controller;
using Client.UI.Data;
using Client.UI.Model;
using Client.Util;
using UnityEngine;

namespace Client.UI.Thor
{
    /// <summary>
    /// 桌面本地app UI
    /// </summary>
    public class ThorDesktopAppUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake after the item array is built and cleared in OnDestroy, so it is null
        /// before Awake and after destruction.
        /// </summary>
        public static ThorDesktopAppUI Instance { get; private set; }

        /// <summary>
        /// False until Start has run. The first OnEnable comes before Start, so this flag stops
        /// that enable from drawing a second time.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Item i goes to row i / 5 and column i % 5; the column indexes X_INTERVAL_ARRAY, which
        /// therefore needs this many entries.
        /// </summary>
        private const int COLUMN_NUM = 5;
        private ThorAppItemUI[] _appItems;

        private float _baseX = -174.0f;
        private float _baseY = -62.0f;
        /// <summary>
        /// Negative per-row step, so rows stack downward from _baseY. For example, row 2 sits at 2
        /// * -63 + -62 = -188.
        /// </summary>
        private float Y_INTERVAL = -63.0f;

        private float X_INTERVAL = 116.0f;
        /// <summary>
        /// Fixed X for each of the five columns, symmetric around zero.
        /// </summary>
        private float[] X_INTERVAL_ARRAY = new float[]{ -209.0f, -105.0f ,0.0f,105.0f,209.0f};
        private void Awake()
        {
            // Runs before Instance is published, so no caller can reach this instance while
            // _appItems is still null.
            _Init();

            Instance = this;
        }

        private void Start()
        {
            _OnShow();

            _isStarted = true;
        }

        private void OnEnable()
        {
            LogUtil.LogWithPrefix("ThorDesktopAppUI OnEnable", Constant.LOG_PREFIX);
            // Each subscription here is removed in OnDisable, so the handlers only fire while the
            // object is enabled.
            SpriteManager.Instance.OnTextureLoaded += _OnTextureLoaded;
            VRAppListModel.Instance.OnDataChanged += _OnVrAppListDataChanged;

            if (this._isStarted)
            {
                _OnShow();
            }
        }

        private void OnDisable()
        {
            LogUtil.LogWithPrefix("ThorDesktopAppUI OnDisable", Constant.LOG_PREFIX);
            SpriteManager.Instance.OnTextureLoaded -= _OnTextureLoaded;
            VRAppListModel.Instance.OnDataChanged -= _OnVrAppListDataChanged;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public void OnTextureLoaded(string url,Texture texture)
        {
            // Public entry point that ignores loads arriving before Start; after that it behaves
            // like the private handler.
            LogUtil.LogWithPrefix("_isStarted: " + _isStarted.ToString() + " Url: " + url, Constant.LOG_PREFIX);
            if (_isStarted)
            {
                LogUtil.LogWithPrefix("ThorDesktopAppUI OnTextureLoaded Url: " + url, Constant.LOG_PREFIX);
                _OnTextureLoaded(url, texture);
            }
        }

        private void _OnTextureLoaded(string url, Texture texture)
        {
            LogUtil.LogWithPrefix("Thor DesktopAppUI _OnTextureLoaded Url:" + url, Constant.LOG_PREFIX);
            // Passes every load to every item without filtering by URL.
            for (int i = 0; i < this._appItems.Length; i++)
            {
                _appItems[i].OnTextureLoaded(url, texture);
            }
        }

        private void _OnVrAppListDataChanged()
        {
            // After the bridge request, the list is drawn from whatever the model holds now and
            // again five seconds later. Invoke finds the method by its string name, so renaming
            // _OnShow silently stops the delayed redraw.
            UnityAndroidBridge.getLocalAppSummaryInfoList();
            _OnShow();
            Invoke("_OnShow", 5.0f);
            
        }

        private void _OnShow()
        {
            // Stops at whichever runs out first, model entries or items, so entries beyond the
            // array are not shown. For example, with 7 apps and 10 items, items 0–4 fill row 0,
            // items 5–6 sit in row 1 at X -209 and -105 with Y 1 * -63 + -62 = -125, and items 7–9
            // are hidden.
            var enumerator= VRAppListModel.Instance.GetContentEnumerator();
            int i = 0;
            while (enumerator.MoveNext() && i< this._appItems.Length)
            {
                _appItems[i].gameObject.SetActive(true);
                int row = i / COLUMN_NUM;
                int column = i % COLUMN_NUM;
                _appItems[i].ShowAppInfo(enumerator.Current, new Vector3(X_INTERVAL_ARRAY[column],  row*Y_INTERVAL + _baseY));
                i++;
            }

            // Continues from where the fill loop stopped, hiding every item that received no
            // entry.
            for (; i < _appItems.Length; i++)
            {
                _appItems[i].gameObject.SetActive(false);
            }
        }

        private void _Init()
        {
            // Child order in the hierarchy sets display order, and every child is expected to
            // carry a ThorAppItemUI.
            var tran = this.transform;
            int childCount = tran.childCount;
            this._appItems = new ThorAppItemUI[childCount];
            for (int i = 0; i < childCount; i++)
            {
                this._appItems[i] = tran.GetChild(i).GetComponent<ThorAppItemUI>();
            }

            LogUtil.LogWithPrefix("hhhhh", Constant.LOG_PREFIX);
        }

    }
}
