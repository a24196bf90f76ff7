/*
 * Displays queued toast messages one at a time on two canvases, one per eye, each for a fixed span
 * with a fade in and a fade out. Awake registers the persistent instance, caches both canvases,
 * texts and backgrounds, records the original colors from the left ones and hides everything.
 * Update takes the next message from UIToastQueue only when none is showing, then scales both
 * alphas by the fade curve each frame until the counter completes.
 */
using Client.SDK;
using Client.UI.Message;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Common
{
    public class ToastUI : MonoBehaviour
	{
        private const float COUNTER_SECONDS = 3.0f;
        /// <summary>
        /// One counter run covers a whole toast: fade in, hold, then fade out.
        /// </summary>
        private Counter _counter = new Counter(COUNTER_SECONDS);

        //define the time of start fade in / end fade in
        private float _fadeInTimePoint = 1f;
        //define the time of start fade out / end fade out
        private float _fadeOutTimePoint = 2f;

        public static ToastUI Instance { get; private set; }
        private Canvas _leftCanvas;
        private Canvas _rightCanvas;
        private Text _leftContent;
        private Text _rightContent;
        private Color _originTextColor;
        private string _currentMsg;
        private Image _leftBackgroundImage;
        private Image _rightBackgroundImage;
        private Color _originBackgroundColor;


        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            Transform content = transform;

            _leftCanvas = content.Find("LeftToastCanvas").GetComponent<Canvas>();
            _rightCanvas = content.Find("RightToastCanvas").GetComponent<Canvas>();
            _leftBackgroundImage = content.Find("LeftToastCanvas/Panel/Background").GetComponent<Image>();
            _rightBackgroundImage = content.Find("RightToastCanvas/Panel/Background").GetComponent<Image>();
            _originBackgroundColor = _leftBackgroundImage.color;
            _leftContent = content.Find("LeftToastCanvas/Panel/Content").GetComponent<Text>();
            _rightContent = content.Find("RightToastCanvas/Panel/Content").GetComponent<Text>();
            _originTextColor = _leftContent.color;
            
            _leftCanvas.gameObject.SetActive(false);
            _rightCanvas.gameObject.SetActive(false);
        }

        void Update()
        {
            if (string.IsNullOrEmpty(_currentMsg) && UIToastQueue.HasNewMessage())
            {
                _currentMsg = UIToastQueue.Dequeue();
                _rightContent.text = _leftContent.text = _currentMsg;
                // Eye cameras are fetched for each new message rather than once in Awake.
                _leftCanvas.worldCamera = SDKAdapter.Instance.GetLeftCamera();
                _rightCanvas.worldCamera = SDKAdapter.Instance.GetRightCamera();
                _leftCanvas.gameObject.SetActive(true);
                _rightCanvas.gameObject.SetActive(true);
                _counter.Reset();

            }

            if (!string.IsNullOrEmpty(_currentMsg))
            {
                //add fade in and out effect
                float currentTime = _counter.GetPercentage() * COUNTER_SECONDS;
                // currentTime is elapsed seconds. With the shown values, alpha is 0.5 at 0.5 s,
                // 1.0 from 1 s to 2 s, and 0.5 again at 2.5 s.
                float fadeAlpha = 0.0f;
                if (currentTime < _fadeInTimePoint)
                {
                    // Alpha equals elapsed seconds here. This ramp and the 3 - time ramp below
                    // meet at 1.0 exactly only while the fade points stay at 1 and 2 with a
                    // 3-second counter.
                    fadeAlpha = currentTime;
                }
                else if (currentTime >= _fadeOutTimePoint)
                {
                    fadeAlpha = COUNTER_SECONDS - currentTime;
                }
                else
                {
                    fadeAlpha = 1.0f;
                }

                // Both eyes get identical colors; only alpha changes, scaled from the originals
                // recorded in Awake.
                _rightBackgroundImage.color = _leftBackgroundImage.color = new Color(_originBackgroundColor.r, _originBackgroundColor.g, _originBackgroundColor.b, _originBackgroundColor.a * fadeAlpha);
                _rightContent.color = _leftContent.color = new Color(_originTextColor.r, _originTextColor.g, _originTextColor.b, _originTextColor.a * fadeAlpha);

                // Once Increase reports completion, the toast is cleared and hidden, so a later
                // Update can dequeue the next message.
                if (_counter.Increase(Time.deltaTime))
                {
                    _currentMsg = string.Empty;
                    _counter.Reset();
                    _leftCanvas.gameObject.SetActive(false);
                    _rightCanvas.gameObject.SetActive(false);
                }
            }
        }
    }
}
