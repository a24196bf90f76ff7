/*
 * Fades a UI object by setting its CanvasGroup alpha over startTime to endTime, using the elapsed
 * seconds that FadeUtil passes in. A fade-in activates the object while it fades; a fade-out
 * deactivates it once timing passes its end or when the run finishes.
 */
using System;
using UnityEngine;

namespace Client.Util
{
    public class CanvasFadeAnim : FadeAnim
    {
        private GameObject _gameObj;
        private CanvasGroup _canvasGroup;

        public CanvasFadeAnim(FadeType type, float start, float end, GameObject obj, Action afterFade = null,
            float min = 0, float max = 1) {
            this.fadeType = type;
            this.startTime = start;
            this.endTime = end;
            this.fadeComplete = afterFade;
            this.minAlpha = min;
            this.maxAlpha = max;
            this._gameObj = obj;
        }

        /// <summary>
        /// Besides the type and time checks, the object must have a Canvas. A CanvasGroup is added
        /// if missing, so prepareFade has to run before DoFade.
        /// </summary>
        public override bool prepareFade() {
            if (fadeType == FadeType.None) {
                return false;
            }
            if (startTime < 0) {
                return false;
            }
            if (endTime < startTime) {
                return false;
            }
            Canvas canvas = _gameObj.GetComponent<Canvas>();
            if (null == canvas) {
                return false;
            }
            _canvasGroup = _gameObj.GetComponent<CanvasGroup>();
            if (null == _canvasGroup) {
                _canvasGroup = _gameObj.AddComponent<CanvasGroup>();
            }
            return true;
        }

        public override void DoFade(float timing) {
            if (!isFading) {
                if (timing >= startTime) {
                    isFading = true;
                }
            }
            if (timing >= startTime && timing <= endTime) {
                // cur runs from 0 at startTime to 1 at endTime; e.g. start 0, end 0.5 and timing
                // 0.25 give 0.5, so a fade-out from max 1 to min 0 sets alpha 0.5.
                float cur = endTime > startTime ? (timing - startTime) / (endTime - startTime) : 1f;
                if (fadeType == FadeType.FadeIn) {
                    // Activated on every frame inside the window, so the object is visible from
                    // the first fade-in frame.
                    _gameObj.SetActive(true);
                    if (null == _canvasGroup)
                    {
                        LogUtil.LogWithPrefix("canvasgroup==null!");
                    }
                    _canvasGroup.alpha = Mathf.Lerp(minAlpha, maxAlpha, cur);
                } else {
                    _canvasGroup.alpha = Mathf.Lerp(maxAlpha, minAlpha, cur);
                }
            }
            if (isFading && timing > endTime) {
                isFading = false;
                // A fade-out hides the object once timing passes endTime, before its callback
                // runs.
                if (fadeType == FadeType.FadeOut) {
                    _gameObj.SetActive(false);
                }
                if (fadeComplete != null) {
                    fadeComplete();
                    fadeComplete = null;
                }
            }
        }

        public override void FinishFade() {
            // Alpha snaps to exactly 1 or 0, whatever minAlpha and maxAlpha are.
            if (fadeType == FadeType.FadeIn) {
                _canvasGroup.alpha = 1;
            } else {
                _canvasGroup.alpha = 0;
                _gameObj.SetActive(false);
            }
            if (isFading) {
                isFading = false;
                if (fadeComplete != null) {
                    fadeComplete();
                    fadeComplete = null;
                }
            }
        }
    }
}
