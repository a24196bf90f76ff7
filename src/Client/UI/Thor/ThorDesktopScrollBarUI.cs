/// <summary>
/// 滚动条控件
/// 在桌面和商城都有使用，但是必须依附于入口ui。记录位置逻辑是在这个类里面，滚动条位置记录是会随着入口切换而切换；原因是这个类的加载只会跟随入口
/// </summary>
using Client.SDK;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Thor
{
    /// <summary>
    /// Scrolls a bound content transform vertically and moves a progress thumb, easing toward a
    /// target. The target is _delta in units of _scrollSpeed, so the target Y is _delta * 120.
    /// Scroll and handle input move _delta, and each Update SmoothDamps the content's local Y
    /// toward it, clamps it to [0, content height − window] and places the thumb in proportion.
    /// _Update does nothing until Bind sets _scrollArea. When RecordNow is set, the position is
    /// saved in a ScrollBarPositionData, and Bind restores it; a sibling menu, if present, keeps
    /// the records instead.
    /// </summary>
    public class ThorDesktopScrollBarUI : MonoBehaviour
    {
        private float _windowHeight;
        /// <summary>
        /// Target scroll in _scrollSpeed units, always clamped to [0, _totalAreaScrollHeight /
        /// _scrollSpeed].
        /// </summary>
        private float _delta;

        private float _targetSpeed = 1.0f;

        private float smoothTime = 0.1f;
        /// <summary>
        /// Carried by ref between SmoothDamp calls, so easing continues smoothly across frames.
        /// </summary>
        private float yVelocity = 0;

        private Image _progressImage;

        /// <summary>
        /// Converts _delta into position units: one unit of _delta moves the content 120.
        /// </summary>
        private float _scrollSpeed = 120.0f;
        private float _currentScrollHeight;

        private CurvedUIVertexEffect _curvedEffect;
        private RectTransform _progressImageTransform;
        /// <summary>
        /// Content height minus window height, which is the largest content Y. Zero means there is
        /// nothing to scroll, and _Update then does nothing.
        /// </summary>
        private float _totalAreaScrollHeight;
        /// <summary>
        /// Thumb travel, equal to the thumb rect height × (1 − fillAmount). For example, with
        /// window 250 and total 500 the fill is 0.5, so a 200-high thumb rect travels 100.
        /// </summary>
        private float _totalBarScrollHeight;
        private Transform _scrollArea;

        /// <summary>
        /// Last amount passed to Scroll, added to the recorded height and area position when a
        /// record is taken.
        /// </summary>
        private float _scrollHeight;

        //记录位置信息；加载的时候根据上次的缓存记录恢复位置
        private bool _recordNow = false;
        private ScrollBarPositionData _scrollBarRecordData= new ScrollBarPositionData(0, 0, Vector3.zero, Vector3.zero);//记录数据

        /// <summary>
        /// Found in _Init among the parent's children under "Menu"; when present, Bind reads
        /// records from it and _Update writes them to it.
        /// </summary>
        private ThorContentMenuUI _menuUI;//菜单scrollbar可以为空

        private void Awake()
        {
            _Init();
        }

        private void OnEnable()
        {
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnUpdownScroll += _OnUpdownScroll;
            }
        }

        private void OnDisable()
        {
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnUpdownScroll -= _OnUpdownScroll;
            }
        }

        private void Update()
        {
            _Update();
        }

        public bool HasUpPage
        {
            get
            {
                // The 1-unit tolerance lets an eased position that is almost at the top count as
                // the top.
                return _currentScrollHeight > 1.0f;
            }
        }

        public bool HasDownPage
        {
            get
            {
                return _currentScrollHeight < _totalAreaScrollHeight - 1.0f;
            }
        }

        public void Scroll(float scrollHeight)
        {
            _scrollHeight = scrollHeight;
            // Example: Scroll(240) raises the target by 2 units, which is 240 in position, before
            // clamping; negative values scroll back up.
            _delta += scrollHeight / _scrollSpeed;
            _delta = Mathf.Clamp(_delta, 0.0f, _totalAreaScrollHeight / _scrollSpeed);
        }

        /// <summary>
        /// Resizes the scroll range after a content change without restoring any record; a total
        /// height of zero simply hides the bar.
        /// </summary>
        public void Refresh(float totalHeight)
        {
            if (!Mathf.Approximately(totalHeight, 0.0f))
            {
                _progressImage.fillAmount = Mathf.Clamp01(_windowHeight / totalHeight);
                _totalAreaScrollHeight = totalHeight - _windowHeight;

                if (totalHeight > _windowHeight)
                {
                    // Runs one step at once so content and thumb reflect the new range before the
                    // next frame.
                    _Update();
                    gameObject.SetActive(true);
                    _progressImage.SetAllDirty();
                }
                else
                {
                    // When content fits the window, everything returns to the top and the thumb is
                    // zeroed, then the object is hidden below.
                    this._totalAreaScrollHeight = 0.0f;

                    this._delta = 0.0f;
                    this._currentScrollHeight = 0.0f;
                    this._scrollArea.transform.localPosition = new Vector3(0.0f, 0.0f);
                    this._progressImageTransform.localPosition = new Vector3(0.0f, 0.0f);
                    this._progressImage.fillAmount = 0.0f;
                    this._totalBarScrollHeight = 0.0f;
                }

                gameObject.SetActive(totalHeight > _windowHeight);
            }
            else
            {
                gameObject.SetActive(false);
            }

            LogUtil.LogWithPrefix(string.Format("ThorDesktopScrollBarUI Refresh FillAmount:{0}, totalHeight:{1}, windowHeight:{2}, totalBarScrollHeight:{3}", 
                this._progressImage.fillAmount.ToString(),
                totalHeight.ToString(),
                this._windowHeight.ToString(),
                this._totalBarScrollHeight.ToString()), 
                Constant.LOG_PREFIX);
        }

        /// <summary>
        /// 加载位置恢复
        /// </summary>
        /// <param name="scrollArea"></param>
        /// <param name="windowHeight"></param>
        /// <param name="totalHeight"></param>
        public void Bind(Transform scrollArea, float windowHeight, float totalHeight)
        {
            // Called on every show: it sets the range, then either clears or restores the saved
            // position.
            this._scrollArea = scrollArea;
            this._windowHeight = windowHeight;
            this._totalAreaScrollHeight = totalHeight - _windowHeight;


            //界面加载时候恢复位置处理
            //进入应用或者视频界面时候，当前scrollbar记录重新开始；或者使用menuscrollbar清除记录
            if (!SceneUtil.IsEnterAppOrVideo && SceneUtil.LastUIType == SceneUtil.UIType.Desktop)
            {
                SceneUtil.IsEnterAppOrVideo = true;
                ResetAllRecordData();
            }
            if(SceneUtil.CurrentUIType == SceneUtil.UIType.Desktop)
            {
                SceneUtil.IsEnterAppOrVideo = false;
            }

            if (_menuUI != null)
            {
                // Entering a category or zone zeroes the record, writes it to the menu and
                // consumes the flag; otherwise the menu's current record is adopted.
                if (SceneUtil.IsCategoryOrZone)
                {
                    _scrollBarRecordData= new ScrollBarPositionData(0, 0, Vector3.zero, Vector3.zero);
                    _menuUI.SetMenuItemRecordData(_scrollBarRecordData);//category使scroll位置清零
                    SceneUtil.IsCategoryOrZone = false;
                }
                else
                {
                    _scrollBarRecordData = _menuUI.GetMenuItemRecordData();
                }
            }
            
            // The restore happens before the overflow check, so a saved position is applied even
            // when the bar ends up hidden.
            this._delta = _scrollBarRecordData._recordedDelta;
            this._currentScrollHeight = _scrollBarRecordData._recordedCurrentScrollHeight;
            this._scrollArea.transform.localPosition = _scrollBarRecordData._recordedScrollAreaTransLocalPos;
            this._progressImageTransform.localPosition = _scrollBarRecordData._recordedProgressImageTransLocalPos;

            // Fill and thumb travel are only recomputed when content overflows; otherwise the
            // previous values stay.
            if (!Mathf.Approximately(totalHeight, 0.0f)
                && totalHeight > windowHeight)
            {
                _progressImage.fillAmount = Mathf.Clamp01(_windowHeight / totalHeight);

                gameObject.SetActive(true);
                _progressImage.SetAllDirty();

                _totalBarScrollHeight = _progressImageTransform.sizeDelta.y * (1.0f - _progressImage.fillAmount);
            }

            LogUtil.LogWithPrefix(string.Format("ThorDesktopScrollBarUI Bind FillAmount:{0}, totalHeight:{1}, windowHeight:{2}, totalBarScrollHeight:{3}",
                this._progressImage.fillAmount.ToString(),
                totalHeight.ToString(),
                windowHeight.ToString(),
                this._totalBarScrollHeight.ToString()), Constant.LOG_PREFIX);
            gameObject.SetActive(totalHeight > windowHeight);
        }

        private void _Update()
        {
            if (null != this._scrollArea
                && !Mathf.Approximately(_totalAreaScrollHeight, 0.0f))
            {
                // Eases from the content's current local Y toward _delta * 120 over about
                // smoothTime seconds.
                float scrollHeight = Mathf.SmoothDamp(this._scrollArea.transform.localPosition.y, this._delta * this._scrollSpeed, ref yVelocity, smoothTime);
                scrollHeight = Mathf.Clamp(scrollHeight, 0.0f, this._totalAreaScrollHeight);
                this._currentScrollHeight = scrollHeight;

                // Fraction of the range scrolled. For example, 50 of 100 gives 0.5, so with travel
                // 100 the thumb sits at Y -50.
                float percent = scrollHeight / this._totalAreaScrollHeight;

                this._scrollArea.transform.localPosition = new Vector3(0.0f, scrollHeight);
                this._progressImageTransform.localPosition = new Vector3(0.0f, -percent * this._totalBarScrollHeight);
                // Travel is recomputed after it has been used, so a change in fill moves the thumb
                // correctly from the next frame.
                this._totalBarScrollHeight = _progressImageTransform.sizeDelta.y * (1.0f - _progressImage.fillAmount);

                if (_recordNow)//刷新后才会有滚动条高度；刷新的时候就记录完全不对
                {
                    //记录深拷贝
                    _scrollBarRecordData = new ScrollBarPositionData(this._delta,
                        this._currentScrollHeight + this._scrollHeight,//没有更新的第一帧滚动条旧高度会覆盖上一记录有滚动条的新高度；
                        this._scrollArea.transform.localPosition + new Vector3(0.0f, this._scrollHeight, 0.0f),
                        this._progressImageTransform.localPosition);

                    //菜单不缓存记录直接进入
                    if (_menuUI != null)
                    {
                        // Hands the snapshot to the menu, which stores it for its current item.
                        _menuUI.SetMenuItemRecordData(_scrollBarRecordData);
                    }
                   
                    _recordNow = false;
                }
            }
        }

        private void _Init()
        {
            // Expects a child named "InnerProgress" with an Image; the menu lookup below is
            // optional.
            this._progressImage = transform.Find("InnerProgress").GetComponent<Image>();
            this._curvedEffect = transform.Find("InnerProgress").GetComponent<CurvedUIVertexEffect>();
            this._progressImageTransform = this._progressImage.GetComponent<RectTransform>();

            if (transform.parent.Find("Menu")!=null)
                this._menuUI = transform.parent.Find("Menu").GetComponent<ThorContentMenuUI>();//交易中心界面桌面、商城有菜单单独滚动条控件
        }

        private void _OnUpdownScroll(float deltaY, float deltaTime)
        {
            // deltaY is subtracted, so positive input moves the target back toward the top.
            this._delta = this._delta - deltaY * this._targetSpeed;
            this._delta = Mathf.Clamp(_delta, 0.0f, _totalAreaScrollHeight / this._scrollSpeed);
        }

        /// <summary>
        /// Callers set this to request a single snapshot, taken on the next _Update that actually
        /// scrolls; it then resets itself.
        /// </summary>
        public bool RecordNow
        {
            get
            {
                return _recordNow;
            }
            set
            {
                _recordNow = value;
            }
        }

        public void ResetAllRecordData()
        {
            _scrollBarRecordData = new ScrollBarPositionData(0, 0, Vector3.zero, Vector3.zero);
            if (_menuUI != null)
            {
                _menuUI.ResetAllMenuItemRecordData(_scrollBarRecordData);
            }
        }
    }
}
