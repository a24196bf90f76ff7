/*
 * Adds up the time spent in the app center and the video center from per-frame deltas and sends
 * each total as whole milliseconds through UnityAndroidBridge. A Synchronize call sends only a
 * positive total and then resets it, so a second call in a row sends nothing.
 */
using Client.ByAndroid.Bridge;

namespace Client.Util
{
    /// <summary>
    /// 应用中心和视频中心的停留时间，离开时以毫秒上报
    /// </summary>
    public static class Statistics
    {
        private static float _appCenterStaySeconds = 0;
        private static float _videoCenterStaySeconds = 0;

        public static void RecordAppcenterStayTime(float deltaTime)
        {
            _appCenterStaySeconds += deltaTime;
        }

        public static void RecordVideocenterStayTime(float deltaTime)
        {
            _videoCenterStaySeconds += deltaTime;
        }

        public static void SynchronizeAppCenterStayTime()
        {
            if (_appCenterStaySeconds > 0)
            {
                // The cast truncates: 1.2345 s becomes 1234 ms, and the dropped fraction is lost
                // when the total resets.
                UnityAndroidBridge.RecordCalculate(Constants.CATEGORY_APP_STORE, Constants.KEY_APP_CENTER_STAY, (long)(_appCenterStaySeconds * 1000));
                _appCenterStaySeconds = 0;
            }
        }

        public static void SynchronizeVideoCenterStayTime()
        {
            if (_videoCenterStaySeconds > 0)
            {
                UnityAndroidBridge.RecordCalculate(Constants.CATEGORY_VIDEO_CENTER, Constants.KEY_VIDEO_CENTER_STAY, (long)(_videoCenterStaySeconds * 1000));
                _videoCenterStaySeconds = 0;
            }
        }
    }
}
