/*
 * Owns the launcher's three on-screen buttons (prev page, next page and back), found by name under
 * this transform. Awake gives each a HoverEffect and wires its click. Only after that does the
 * component register itself as Instance, which LauncherContentUI uses to enable or disable the
 * paging buttons. Start places the buttons on the curved surface once, using fixed bounds. Back,
 * whether clicked or sent as the handheld controller's return event, switches the scene UI to the
 * desktop.
 */
using System.Collections;
using System.Collections.Generic;
using Client.SDK;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.View
{
    public class LauncherControllButtonUI : MonoBehaviour
    {
        /// <summary>
        /// Non-null from the end of Awake until OnDestroy.
        /// </summary>
        public static LauncherControllButtonUI Instance { get; private set; }

        private Button _prevPageButton;
        private Button _nextPageButton;
        private Button _backButton;
        private Bounds[] _boundArray;
        private Color _buttonDisableColor = new Color(1f, 1f, 1f, 0.3f);
        #region Mono
        private void Awake()
        {
            _InitGameObject();
            _AddListeners();
            _ConstructLocaters();

            // Assigned last, so callers reaching Instance always find the buttons already looked
            // up.
            Instance = this;
        }

        private void Start()
        {
            _OnShow();
        }
        private void OnDestroy()
        {
            // RemoveAllListeners also drops any listeners added elsewhere, not just the three
            // added in _AddListeners.
            _RemoveListeners();
            Instance = null;
        }

        private void OnEnable()
        {
            if (null != HandleInputAdapter.Instance)
            {
                // Subscribes only if the input adapter already exists at enable time; there is no
                // later retry.
                HandleInputAdapter.Instance.OnClickReturnButtonEvent += _OnClickBackButton;
            }
        }

        private void OnDisable()
        {
            if (null != HandleInputAdapter.Instance)
            {
                HandleInputAdapter.Instance.OnClickReturnButtonEvent -= _OnClickBackButton;
            }
        }

        #endregion

        #region Public Methods

        public void EnablePrevButton(bool enabled)
        {
            UIUtil.EnableButton(_prevPageButton, enabled);
        }

        public void EnableNextButton(bool enabled)
        {
            UIUtil.EnableButton(_nextPageButton, enabled);
        }
       

        #endregion

        #region Private Methods
        private void _InitGameObject()
        {
            var trans = transform;

            _prevPageButton = trans.Find("PrevPageButton").GetComponent<Button>();
            _prevPageButton.gameObject.AddComponent<HoverEffect>();
            _nextPageButton = trans.Find("NextPageButton").GetComponent<Button>();
            _nextPageButton.gameObject.AddComponent<HoverEffect>();
            _backButton = trans.Find("BackButton").GetComponent<Button>();
            _backButton.gameObject.AddComponent<HoverEffect>();
        }

        private void _AddListeners()
        {
            _prevPageButton.onClick.AddListener(_OnClickPrevPageButton);
            _nextPageButton.onClick.AddListener(_OnClickNextPageButton);
            _backButton.onClick.AddListener(_OnClickBackButton);
        }

        private void _ConstructLocaters()
        {
            // Entries follow the yield order of _MenuGameObjectEnumerator: prev, next, back.
            _boundArray = new Bounds[3];
            float offsetX = -0.1f;
            float offsetY = -0.35f;
            float backButtonY = -0.5f;
            Vector3 btnSize = new Vector3(0.33f, 0.4f);
            // Prev sits at x -0.1 and next mirrors it at +0.1, both at y -0.35; back is centered
            // lower at y -0.5, and all three share the 0.33 by 0.4 size.
            _boundArray[0] = new Bounds(new Vector3(offsetX, offsetY), btnSize);
            _boundArray[1] = new Bounds(new Vector3(-offsetX, offsetY), btnSize);
            _boundArray[2] = new Bounds(new Vector3(0f, backButtonY), btnSize);
        }

        private void _OnShow()
        {
            MathSurfaceLocater surfaceLocater = MathSurfaceLocater.Instance;
            surfaceLocater.LocateItems(_boundEnumerator(), _MenuGameObjectEnumerator(),
                false, MathSurfaceLocater.LocaterUIType.Default);
        }

        private IEnumerator<Bounds> _boundEnumerator()
        {
            for (int i = 0; i < _boundArray.Length; i++)
            {
                yield return _boundArray[i];
            }
        }

        private IEnumerator<GameObject> _MenuGameObjectEnumerator()
        {
            yield return _prevPageButton.gameObject;
            yield return _nextPageButton.gameObject;
            yield return _backButton.gameObject;
        }
        private void _RemoveListeners()
        {
            _prevPageButton.onClick.RemoveAllListeners();
            _nextPageButton.onClick.RemoveAllListeners();
            _backButton.onClick.RemoveAllListeners();
        }

        private void _OnClickPrevPageButton()
        {
            // Does nothing when no LauncherContentUI exists; page limits are checked inside
            // PrevPage and NextPage.
            if (null != LauncherContentUI.Instance)
            {
                LauncherContentUI.Instance.PrevPage();
            }
        }

        private void _OnClickNextPageButton()
        {
            if (null != LauncherContentUI.Instance)
            {
                LauncherContentUI.Instance.NextPage();
            }
        }

        private void _OnClickBackButton()
        {
            SceneUtil.Show(SceneUtil.UIType.Desktop, true, null);
        }
        #endregion

    }

}
