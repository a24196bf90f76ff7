/*
 * Drives page-up and page-down buttons for a bound scroll bar. Each frame, Update shows either the
 * normal or the disabled image of each button from the scroll bar's HasUpPage and HasDownPage. It
 * hides all four images when nothing is bound or the bar's object is inactive. Because the
 * clickable Buttons sit on the normal images, a button can only be clicked when there is a page in
 * its direction. Clicks scroll by a fixed amount and, outside the desktop UI, set RecordNow on a
 * sibling ScrollArea. Bind must be called before anything is shown.
 */
using static Client.Constant;
using Client.Controller;
using Client.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Client.UI.Thor
{
    public class ThorPageControl : MonoBehaviour
    {
        private ThorDesktopScrollBarUI _scrollBarUI;
        private GameObject _cachedGameObject;

        private GameObject _pageUpDisableImageGo;
        private GameObject _pageUpNormalImageGo;
        private GameObject _pageDownDisableImageGo;
        private GameObject _pageDownNormalImageGo;
        /// <summary>
        /// This fixed amount is passed to Scroll on every click: negative for page up, positive for
        /// page down.
        /// </summary>
        private const float SCROLL_AMOUNT = 85f;
        private const string NAME_SCROLL_AREA = "ScrollArea";

        void Awake()
        {
            Transform trans = this.transform;
            _pageUpDisableImageGo = trans.Find("PageUpBtn/DisableImage").gameObject;
            _pageUpNormalImageGo = trans.Find("PageUpBtn/NormalImage").gameObject;
            _pageDownDisableImageGo = trans.Find("PageDownBtn/DisableImage").gameObject;
            _pageDownNormalImageGo = trans.Find("PageDownBtn/NormalImage").gameObject;

            // Listeners are attached only to the Buttons on the normal images; the disable images
            // carry no handler.
            _pageUpNormalImageGo.GetComponent<Button>().onClick.AddListener(_OnClickPageUpButton);
            _pageDownNormalImageGo.GetComponent<Button>().onClick.AddListener(_OnClickPageDownButton);
        }

        void Update()
        {
            // Bind sets _cachedGameObject whenever it stores a non-null scroll bar, so checking
            // _scrollBarUI first makes the activeSelf read valid.
            if (null != _scrollBarUI && _cachedGameObject.activeSelf)
            {
                _pageUpDisableImageGo.SetActive(!_scrollBarUI.HasUpPage);
                _pageUpNormalImageGo.SetActive(_scrollBarUI.HasUpPage);
                _pageDownDisableImageGo.SetActive(!_scrollBarUI.HasDownPage);
                _pageDownNormalImageGo.SetActive(_scrollBarUI.HasDownPage);
            }
            else
            {
                _pageUpDisableImageGo.SetActive(false);
                _pageUpNormalImageGo.SetActive(false);
                _pageDownDisableImageGo.SetActive(false);
                _pageDownNormalImageGo.SetActive(false);
            }
        }

        /// <summary>
        /// Passing null unbinds the scroll bar but keeps the old _cachedGameObject. Update then
        /// hides all four images.
        /// </summary>
        public void Bind(ThorDesktopScrollBarUI scrollBarUI)
        {
            _scrollBarUI = scrollBarUI;
            if (null != _scrollBarUI)
            {
                _cachedGameObject = _scrollBarUI.gameObject;
            }
        }

        private void _OnClickPageUpButton()
        {
            if (null != _scrollBarUI && _cachedGameObject.activeSelf)
            {
                _scrollBarUI.Scroll(-SCROLL_AMOUNT);
                // The sibling ScrollArea is looked up under the same parent twice: once to confirm
                // it exists and once to set its flag. On the desktop UI no flag is set.
                if (SceneUtil.CurrentUIType != SceneUtil.UIType.Desktop && transform.parent.Find(NAME_SCROLL_AREA) != null)
                {
                    transform.parent.Find(NAME_SCROLL_AREA).GetComponent<ThorContentUI>().RecordNow = true;
                }
            }
        }

        private void _OnClickPageDownButton()
        {
            if (null != _scrollBarUI && _cachedGameObject.activeSelf)
            {
                _scrollBarUI.Scroll(SCROLL_AMOUNT);
                if (SceneUtil.CurrentUIType != SceneUtil.UIType.Desktop && transform.parent.Find(NAME_SCROLL_AREA) != null)
                {
                    transform.parent.Find(NAME_SCROLL_AREA).GetComponent<ThorContentUI>().RecordNow = true;
                }
            }
        }
    }
}
