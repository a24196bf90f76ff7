/*
 * Every two seconds of frame time, asks DownloadListModel to synchronize its downloading
 * information, then restarts the counter.
 */
using UnityEngine;
using Client.UI.Model;
using Client.Util;

namespace Client.Controller
{
    public class LauncherTimer : MonoBehaviour
    {
        private Counter _downloadCounter = new Counter(2.0f);

        private void Update()
        {
            if (_downloadCounter.Increase(Time.deltaTime))
            {
                DownloadListModel.Instance.SynchronizeDownloadingInfo();
                _downloadCounter.Reset();
            }
        }
    }
}
