/*
 * Counts elapsed seconds toward a fixed total. Callers feed frame time to Increase, which reports
 * true once the sum reaches the total, and then call Reset to start the next period.
 */
using UnityEngine;

namespace Client.Util
{
    /* 计数类，计算秒数 */
    public class Counter
    {
        // 总秒数和当前秒数
        private float _totalSeconds;
        private float _currentSeconds;

        public Counter(float seconds)
        {
            // Negative totals clamp to 0, and a total of 0 makes IsExceed true from the first
            // check.
            _totalSeconds = Mathf.Max(0, seconds);
        }

        /* 重置计数 */
        public void Reset()
        {
            // Any overshoot is dropped rather than carried over, so each repeated period runs at
            // least the full total.
            _currentSeconds = 0;
        }

        /* 获取进度百分比 */
        public float GetPercentage()
        {
            return _totalSeconds > 0 ? Mathf.Clamp01(_currentSeconds / _totalSeconds) : 1f;
        }

        /* 更改总秒数 */
        public void Refine(float seconds)
        {
            _totalSeconds = Mathf.Max(0, seconds);
        }

        /* 增加计数，并返回是否已经超过 */
        public bool Increase(float deltaSeconds)
        {
            // Negative deltas are ignored, so the count never goes backward.
            deltaSeconds = Mathf.Max(0, deltaSeconds);
            _currentSeconds += deltaSeconds;
            return IsExceed();
        }

        /* 是否已经超过计数 */
        public bool IsExceed()
        {
            return (_currentSeconds >= _totalSeconds);
        }

        /* 直接设置超过 */
        public void Exceed()
        {
            _currentSeconds = _totalSeconds;
        }

    }
}
