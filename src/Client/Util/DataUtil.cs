/*
 * Converts a Java List reached through AndroidJavaObject into a C# List by calling its size and
 * get methods. It also declares FadeAnim, the base class that FadeUtil drives frame by frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Util
{
    public static class DataUtil
    {
        /// <summary>
        /// Each element is fetched by its own JNI call; a null rawList returns null, not an empty
        /// list.
        /// </summary>
        public static List<T> ToList<T>(AndroidJavaObject rawList)
        {
            if (rawList != null)
            {
                int size = rawList.Call<int>("size");
                List<T> list = new List<T>();
                for (int i = 0; i < size; ++i)
                {
                    T t = rawList.Call<T>("get", i);
                    list.Add(t);
                }
                return list;
            }
            return null;
        }
    }

    /// <summary>
    /// Times are in seconds, counted from the start of FadeUtil's run. isFading is this animation's
    /// own flag, separate from FadeUtil.isFading.
    /// </summary>
    public abstract class FadeAnim
    {
        public bool isFading;
        public float startTime;
        public float endTime;
        public FadeType fadeType;
        public Action fadeComplete;
        public float minAlpha;
        public float maxAlpha;

        public abstract bool prepareFade();
        public abstract void DoFade(float fade);
        public abstract void FinishFade();
    }
}
