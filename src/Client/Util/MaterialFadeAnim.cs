/*
 * Fades a material by driving its _AlphaMask float between minAlpha and maxAlpha over startTime to
 * endTime, using the elapsed seconds that FadeUtil passes in. When the run finishes, it snaps the
 * value to 1 or 0.
 */
using System;
using UnityEngine;

namespace Client.Util
{
    public class MaterialFadeAnim : FadeAnim
    {
        private Material _material;

        public MaterialFadeAnim(FadeType type, float start, float end, Material mat, Action afterFade = null,
            float min = 0, float max = 1) {
            this.fadeType = type;
            this.startTime = start;
            this.endTime = end;
            this.fadeComplete = afterFade;
            this.minAlpha = min;
            this.maxAlpha = max;
            this._material = mat;
        }

        /// <summary>
        /// Rejects a None fade type, a negative start, an end before the start, or a missing
        /// material; FadeUtil then leaves the animation out.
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
            if (null == _material) {
                return false;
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
                // cur is the fraction of the window that has passed: start 1, end 3 and timing 2
                // give 0.5, so a FadeIn from 0 to 1 sets 0.5.
                float cur = endTime > startTime ? (timing - startTime) / (endTime - startTime) : 1f;
                if (fadeType == FadeType.FadeIn) {
                    _material.SetFloat("_AlphaMask", Mathf.Lerp(minAlpha, maxAlpha, cur));
                } else {
                    _material.SetFloat("_AlphaMask", Mathf.Lerp(maxAlpha, minAlpha, cur));
                }
            }
            // The callback is cleared after it runs, so it fires only once, whether here or in
            // FinishFade.
            if (isFading && timing > endTime) {
                isFading = false;
                if (fadeComplete != null) {
                    fadeComplete();
                    fadeComplete = null;
                }
            }
        }

        public override void FinishFade() {
            // Sets exactly 1 or 0, not maxAlpha or minAlpha.
            if (fadeType == FadeType.FadeIn) {
                _material.SetFloat("_AlphaMask", 1);
            } else {
                _material.SetFloat("_AlphaMask", 0);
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
