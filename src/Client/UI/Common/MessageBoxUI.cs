/*
 * Shows a modal message box in one of two layouts, a single confirm button or OK and Cancel, and
 * stores the caller's callbacks until a button is clicked. The instance is created lazily from a
 * prefab and survives scene loads. Awake registers it, finds its texts and buttons, and hides it.
 * Showing and closing go through SceneUtil, and each click handler runs its callback only after
 * ResumePrevShow calls back, then clears all three callbacks.
 */
using UnityEngine;
using TalriRix.Util;
using Client.Util;
using System;
using UnityEngine.UI;
using Client.SDK;

namespace Client.UI.Common
{
    public class MessageBoxUI : MonoBehaviour
    {
        public float Distance = 1.5f;
        /// <summary>
        /// When no instance exists, instantiating the MessageUICanvas prefab runs its MessageBoxUI
        /// Awake, which sets _Instance before this getter returns it. If the prefab lacks that
        /// component, the result is null.
        /// </summary>
        public static MessageBoxUI Instance
        {
            get
            {
                if (null != _Instance)
                {
                    return _Instance;
                }

                GameObject uiGo = Instantiate(Resources.Load("MessageUICanvas")) as GameObject;
                DontDestroyOnLoad(uiGo);
                return _Instance;
            }
        }

        private static MessageBoxUI _Instance;

        private Text _title;
        private Text _content;
        private Button _cancelBtn;
        private Button _okBtn;
        private Button _confirmBtn;

        private Action _onOk;
        private Action _onCancel;
        private Action _onConfirm;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            _Instance = this;
            _Init();
        }

        private void _Init()
        {
            _title = transform.Find("Title").GetComponent<Text>();
            _content = transform.Find("Content").GetComponent<Text>();
            _cancelBtn = transform.Find("CancelBtn").GetComponent<Button>();
            _okBtn = transform.Find("OKBtn").GetComponent<Button>();
            _confirmBtn = transform.Find("ConfirmBtn").GetComponent<Button>();
            _okBtn.onClick.AddListener(_OnClickOKBtn);
            _cancelBtn.onClick.AddListener(_OnClickCancelBtn);
            _confirmBtn.onClick.AddListener(_OnClickConfirmBtn);
            // Starts hidden; the Show methods leave display to SceneUtil.Show.
            gameObject.SetActive(false);
        }

        public void ShowConfirmStyle(string title, string content, Action onConfirm = null, bool centerContent = true)
        {
            _title.text = title;
            _content.text = content;
            _onConfirm = onConfirm;
            // Only the confirm layout lets callers left-align text; ShowOKCancelStyle always
            // centers it.
            _content.alignment = centerContent ? TextAnchor.MiddleCenter : TextAnchor.MiddleLeft;
            _okBtn.gameObject.SetActive(false);
            _cancelBtn.gameObject.SetActive(false);
            _confirmBtn.gameObject.SetActive(true);
            SceneUtil.Show(SceneUtil.UIType.MessageBox, true);
        }

        public void ShowOKCancelStyle(string title, string content, Action onOK, Action onCancel)
        {
            _title.text = title;
            _content.text = content;
            _onOk = onOK;
            _onCancel = onCancel;
            _content.alignment = TextAnchor.MiddleCenter;
            _okBtn.gameObject.SetActive(true);
            _cancelBtn.gameObject.SetActive(true);
            _confirmBtn.gameObject.SetActive(false);
            SceneUtil.Show(SceneUtil.UIType.MessageBox, true);
        }

        void Update()
        {
            // Only the confirm layout listens for global input; an OK/Cancel box waits for its own
            // buttons.
            if (!_confirmBtn.gameObject.activeSelf)
            {
                return;
            }

            // Any mouse-up, headset button-up or handle click-up confirms, wherever the user is
            // pointing.
            bool clicked = Input.GetMouseButtonUp(0) || InputManager.HmdButtonUp || (null != HandleInputAdapter.Instance && HandleInputAdapter.Instance.ClickButtonUp);

            if (clicked)
            {
                _OnClickConfirmBtn();
            }
        }

        private void _OnClickOKBtn()
        {
            // The callback runs before _ClearAllActions, so the stored action is still set when it
            // is read.
            SceneUtil.ResumePrevShow(true, () => {
                if (null != _onOk)
                {
                    _onOk();
                }
                _ClearAllActions();
            });   
        }

        private void _OnClickCancelBtn()
        {
            SceneUtil.ResumePrevShow(true, () => {
                if (null != _onCancel)
                {
                    _onCancel();
                }
                _ClearAllActions();
            });
        }

        private void _OnClickConfirmBtn()
        {
            SceneUtil.ResumePrevShow(true, () => {
                if (null != _onConfirm)
                {
                    _onConfirm();
                }
                _ClearAllActions();
            });
        }

        /// <summary>
        /// All three are cleared together, so a callback from a previous box never fires for the
        /// next one.
        /// </summary>
        private void _ClearAllActions()
        {
            _onCancel = null;
            _onOk = null;
            _onConfirm = null;
        }
    }
}
