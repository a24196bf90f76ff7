/*
 * Runs a batch of FadeAnim objects together on one persistent MonoBehaviour. Callers add
 * animations with addFadeAnim and then call startFade. startFade finds the latest endTime and
 * starts a coroutine that advances a shared clock each frame and calls DoFade on every animation.
 * At the end it calls FinishFade on all of them, clears the list and runs the callback. The static
 * isFading flag blocks adding or starting while a run is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Util
{
    public class FadeUtil : MonoBehaviour
    {
        private static FadeUtil instance = null;
        public static bool isFading;
        private static float timing;
        /// <summary>
        /// Static list shared by every caller; addFadeAnim fills it, and it is emptied only at the
        /// end of a completed run.
        /// </summary>
        private static List<FadeAnim> animList;

        /// <summary>
        /// Creating the object through AddComponent runs Awake at once, which also sets instance
        /// and keeps the object across scene loads.
        /// </summary>
        public static FadeUtil Instance
        {
            get
            {
                if (null != instance)
                {
                    return instance;
                }
                else
                {
                    GameObject gameObject = new GameObject("FadeUtilObj");
                    GameObject.DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<FadeUtil>();
                    if (animList == null)
                    {
                        animList = new List<FadeAnim>();
                    }
                    return instance;
                }
            }
        }

        void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            if (animList == null)
            {
                animList = new List<FadeAnim>();
            }
        }

        public static bool addFadeAnim(FadeAnim anim)
        {
            if (isFading)
            {
                return false;
            }
            if (animList == null)
            {
                animList = new List<FadeAnim>();
            }
            // Animations whose prepareFade rejects their settings are not added to the list.
            if (anim.prepareFade())
            {
                animList.Add(anim);
            }
            return true;
        }

        public static bool startFade(Action afterFade = null)
        {
            if (isFading)
            {
                return false;
            }
            if (animList.Count <= 0)
            {
                return false;
            }
            float stopTime = 0;
            for (int i = 0; i < animList.Count; ++i)
            {
                if (stopTime < animList[i].endTime)
                {
                    stopTime = animList[i].endTime;
                }
            }
            // If every end time is zero or negative, the run is refused and the list is left as it
            // was.
            if (stopTime <= 0)
            {
                return false;
            }
            // A static method cannot start a coroutine, so the coroutine runs on Instance, which
            // is created if needed.
            Instance.StartCoroutine(startFadeInner(stopTime, afterFade));
            return true;
        }

        public static IEnumerator startFadeInner(float stopTime, Action afterFade)
        {
            isFading = true;
            // timing counts seconds from the start of the run; e.g. end times 0.5 and 1.0 give
            // stopTime 1.0, and the loop ends on the first frame where the summed deltas reach it.
            while (timing < stopTime)
            {
                timing += Time.deltaTime;
                for (int i = 0; i < animList.Count; ++i)
                {
                    animList[i].DoFade(timing);
                }
                yield return null;
            }
            for (int i = 0; i < animList.Count; ++i)
            {
                animList[i].FinishFade();
            }
            timing = 0;
            isFading = false;
            animList.Clear();
            if (afterFade != null)
            {
                afterFade();
            }
            yield break;
        }
    }
}
