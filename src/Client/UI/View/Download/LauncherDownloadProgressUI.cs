/*
 * Shows download progress by resizing an image's width against this object's full width, which is
 * measured once in Awake, and writes the matching percentage text. Awake seeds the bar with a
 * random value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.View.Download
{
    public class LauncherDownloadProgressUI : MonoBehaviour
    {
        private float _totalWidth;
        private RectTransform _progress;
        private Text _progressText;
        private CurvedUIVertexEffect _curvedEffect;

        void Awake()
        {
            _progressText = transform.Find("Text").GetComponent<Text>();
            _progress = transform.Find("Image").GetComponent<RectTransform>();
            _totalWidth = transform.GetComponent<RectTransform>().rect.width;
            _curvedEffect = _progress.GetComponent<CurvedUIVertexEffect>();
            Progress = UnityEngine.Random.Range(0.0f, 1f);
        }

        public float Progress
        {
            get
            {
                // Progress is derived from the current width, so 150 out of 300 gives 0.5. If
                // _totalWidth is 0, the float division gives NaN or infinity.
                return _progress.rect.width / _totalWidth;
            }

            set
            {
                // Input is clamped, so 1.4 becomes 1 and -0.2 becomes 0. The text truncates, so
                // 0.457 shows 45%.
                float realProgress = Mathf.Clamp01(value);
                _progress.sizeDelta = new Vector2(_totalWidth * realProgress, _progress.sizeDelta.y);
                _progressText.text = ((int)(realProgress * 100)).ToString() + "%";
                if (_curvedEffect != null)
                {
                    // The curved vertex effect is rebuilt so that the new width is shown on the
                    // curved UI.
                    _curvedEffect.ReconstructGraphic();
                }
            }
        }
    }
}
