/*
 * Small panel offering one of two actions through SDKAdapter: recentering the view or unlocking
 * the camera. Show picks which button is visible, and either button performs its action and hides
 * the panel.
 */
using Client.SDK;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Disc
{
    /// <summary>
    /// 播放和桌面的简易控制：重置视角或解除锁定
    /// </summary>
    public class BriefControllerUI : MonoBehaviour
    {
        public enum ShowButtonType
        {
            Recenter,
            Unlock,
        }

        public static BriefControllerUI Instance { get; private set; }

        private Button _recenterBtn;
        private Button _unlockBtn;

        private void Awake()
        {
            Instance = this;
            // Both child buttons must exist under these names; the panel then hides itself until
            // Show is called.
            _recenterBtn = transform.Find("RecenterBtn").GetComponent<Button>();
            _unlockBtn = transform.Find("UnlockBtn").GetComponent<Button>();
            _recenterBtn.onClick.AddListener(_OnClickRecenterBtn);
            _unlockBtn.onClick.AddListener(_OnClickUnlockBtn);
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public void Show(bool isShow, ShowButtonType type)
        {
            // Exactly one button is active for any type, even when isShow is false.
            _recenterBtn.gameObject.SetActive(type == ShowButtonType.Recenter);
            _unlockBtn.gameObject.SetActive(type == ShowButtonType.Unlock);
            gameObject.SetActive(isShow);
        }

        private void _OnClickRecenterBtn()
        {
            SDKAdapter.Instance.Recenter();
            gameObject.SetActive(false);
        }

        private void _OnClickUnlockBtn()
        {
            SDKAdapter.Instance.UnLockCamera();
            gameObject.SetActive(false);
        }
    }
}
