/*
 * Shows the current app's description in a child text found in Awake. Reinit refreshes it from
 * AppDetailUI.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TalriRix.Data;
using Client.Util;

public class AppRightPanel : MonoBehaviour
{
    private Text _overviewText;

    public void Reinit()
    {
        _overviewText.text = AppDetailUI.Instance.GetAppDescString();
    }
    private void Awake()
    {
        _overviewText = transform.Find("OverviewPanel/OverviewText").GetComponent<Text>();
    }
}
