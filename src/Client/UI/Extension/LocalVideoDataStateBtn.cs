/*
 * Shows a loading indicator while ApplicationModel's shared loading flag for local video data is
 * set, and asks the Android bridge to scan for local videos when the refresh button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.ByAndroid.Bridge;
namespace Client.UI.Extension
{
    public class LocalVideoDataStateBtn : MonoBehaviour
    {
        private Button refreshBtn;
        private GameObject loadingImageGo;  
        private void Awake()
        {
            refreshBtn = transform.Find("RefreshBtn").GetComponent<Button>();
            loadingImageGo = transform.Find("loadingImage").gameObject;
            // Clearing any existing listeners first leaves only this click handler attached.
            refreshBtn.onClick.RemoveAllListeners();
            refreshBtn.onClick.AddListener(_OnClickRefreshBtn);
        }

        private void OnEnable()
        {
            // The indicator is synced on enable and then again every frame, so it follows the flag
            // without any notification.
            loadingImageGo.SetActive (ApplicationModel.isLoadingLocalVideoData);
        }

        private void Update()
        {
            loadingImageGo.SetActive (ApplicationModel.isLoadingLocalVideoData);
        }

        private void _OnClickRefreshBtn()
        {
            LogUtil.LogWithPrefix("_OnClickRefreshBtn");
            UnityAndroidBridge.StartScanLocalVideo ();
        }

    }
}
