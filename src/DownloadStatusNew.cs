/*
 * Status-bar download button. It is hidden, with the button and both images disabled, while the
 * download center UI is current, and shown otherwise. Its inner image fills with the total
 * download percentage whenever the counter fires. A click records a count, requests the video and
 * app download lists, and opens the download center.
 */
using Client.ByAndroid.Bridge;
using Client.UI.Model;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

public class DownloadStatusNew : MonoBehaviour
{
    private Image imgProgress;
    private Image imgProgressInner;
    private Button btnDownload;
    private Counter updateCounter = new Counter(1f);
    // Use this for initialization
    void Awake()
    {
        imgProgress = GetComponent<Image>();
        imgProgressInner = transform.Find("Image").GetComponent<Image>();
        btnDownload = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        // The components are toggled only when their state disagrees with the current UI, so they
        // change once per switch rather than every frame.
        if (!btnDownload.enabled && !isDownloadUI())
        {
            enableDownloadBtn(true);
        }
        else if (btnDownload.enabled && isDownloadUI())
        {
            enableDownloadBtn(false);
        }
        if (updateCounter.Increase(Time.deltaTime))
        {
            int percent = DownloadListModel.Instance.calcTotalDownloadPercent();
            // The fill keeps updating while the button is disabled, so it is already current when
            // the button reappears.
            imgProgressInner.fillAmount = percent / 100.0f;
            updateCounter.Reset();
        }
    }

    private void enableDownloadBtn(bool enabled)
    {
        btnDownload.enabled = enabled;
        imgProgress.enabled = enabled;
        imgProgressInner.enabled = enabled;
    }

    private bool isDownloadUI()
    {
        return SceneUtil.CurrentUIType == SceneUtil.UIType.DownloadCenter;
    }

    public void OnClickDownloadButton()
    {
        // A click while the button is disabled does nothing.
        if (!btnDownload.enabled)
        {
            return;
        }
        UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_DOWNLOAD_CENTER_CLICKED);
        UnityAndroidBridge.GetVideoDownloadList();
        UnityAndroidBridge.GetAppDownloadList();
        SceneUtil.Show(SceneUtil.UIType.DownloadCenter, true, null);
    }
}
