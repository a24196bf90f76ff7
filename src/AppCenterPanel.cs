/*
 * Fills the app detail header with the current app's name, rating, size and input-support
 * indicators, and drives its banner and state sub-panels. Awake binds every widget by a fixed
 * child path, so Reinit and Refresh work only after Awake has run. Reinit copies data from
 * `AppDetailUI.CurrentAppDetailInfo` and forwards Reinit to both sub-panels. Refresh then starts
 * banner loading and the app status query.
 */
using Client.ByAndroid.Data;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

public class AppCenterPanel : MonoBehaviour
{
    private Button _backBtn;
    private Text _title;
    private Text _size;
    private Text _handleText;
    private Image _handleIcon;
    private Text _kinectText;
    private Image _kinectIcon;
    private ScoreSlider _scoreSlider;
    private AppBannerPanel _bannerPanel;
    private AppStatePanel _appStatePanel;

    private void Awake()
    {
        _Init();
    }

    public void Reinit()
    {
        AppDetailInfo appDetailInfo = AppDetailUI.CurrentAppDetailInfo;
        _title.text = appDetailInfo.Name;
        _scoreSlider.SetScore((float)appDetailInfo.Rating);
        _size.text = Client.Util.Formatter.GetFileSizeString(appDetailInfo.FileSize);

        // Each indicator's icon and text are shown or hidden together from the same flag.
        _handleIcon.gameObject.SetActive(appDetailInfo.RequireController);
        _handleText.gameObject.SetActive(appDetailInfo.RequireController);

        _kinectIcon.gameObject.SetActive(appDetailInfo.SupportKinect);
        _kinectText.gameObject.SetActive(appDetailInfo.SupportKinect);

        // The banner panel reads the same current app detail itself, so both stay in step only if
        // it is not changed in between.
        _bannerPanel.Reinit();
        _appStatePanel.Reinit();

        LogUtil.LogWithPrefix(string.Format("AppDetailCenterView TitleText:{0}, DeveloperText:{1}", appDetailInfo.Name, appDetailInfo.Author));
    }

    public void Refresh()
    {
        // Refresh checks the sub-panels for null, while Reinit uses them directly.
        if (_bannerPanel != null)
        {
            _bannerPanel.StartDownloadBanners();
        }

        if (_appStatePanel != null)
        {
            _appStatePanel.StartGetAppStatus();
        }
    }

    private void _Init()
    {
        Transform parent = transform;
        // These paths must match the child hierarchy. If Find returns null, GetComponent throws
        // and later fields stay unset.
        _backBtn = parent.Find("BackBtn").GetComponent<Button>();
        _title = parent.Find("Title").GetComponent<Text>();
        _scoreSlider = parent.Find("AppOverviewPanel/Score").GetComponent<ScoreSlider>();
        _size = parent.Find("AppOverviewPanel/Size").GetComponent<Text>();
        _handleText = parent.Find("AppOverviewPanel/HandleText").GetComponent<Text>();
        _handleIcon = parent.Find("AppOverviewPanel/HandleIcon").GetComponent<Image>();
        // The Kinect indicator fields are bound to the ComfortText and ComfortIcon objects.
        _kinectText = parent.Find("AppOverviewPanel/ComfortText").GetComponent<Text>();
        _kinectIcon = parent.Find("AppOverviewPanel/ComfortIcon").GetComponent<Image>();

        _bannerPanel = parent.Find("BannerPanel").GetComponent<AppBannerPanel>();
        _appStatePanel = parent.Find("AppstatePanel").GetComponent<AppStatePanel>();

        // The back button forwards to the detail UI, and only when its instance exists.
        _backBtn.onClick.AddListener(_OnClickBackBtn);
    }

    private void _OnClickBackBtn()
    {
        if (null != AppDetailUI.Instance)
        {
            AppDetailUI.Instance.OnClickReturnButton();
        }
    }
}
