/*
 * Drives the app detail screen. On enable it subscribes to commerce login and bill events, the
 * return button and Android package-status callbacks, then refreshes the center panel. If a
 * payment was pending, it queries that payment's result, and it polls download progress until
 * disabled. Static fields carry the current app, account and pay/login flags across activations
 * and are shared with other code. A successful login leads to a purchase order in hundredths of
 * the app's price, and the return button picks the next screen from the last UI type.
 */
using System;
using UnityEngine;
using Client.SDK;
using Client.ByAndroid.Data;
using Client.ByAndroid.Bridge;
using Client.UI.Model;
using Client.ByAndroid.CallBack;
using Client.UI;
using Client.Util;

public class AppDetailUI : MonoBehaviour
{
    private AppCenterPanel _centerView;
    private AppRightPanel _rightView;
    public static AppDetailInfo CurrentAppDetailInfo;
    public static bool IsPaying = false;
    public static bool IsLogining = false;
    public static AccountInfo AccountInfo;
    public static long CurrentAppID;
    public static bool NeedAutoDownload = false;
    public static bool EnableClickDetect = true;

    public static AppDetailUI Instance { get; private set; }

    void Awake()
    {
        _Init();
        Instance = this;
    }

    void OnEnable()
    {
        if (CommerceManager.Instance != null)
        {
            // Removing before adding keeps exactly one subscription per handler, because OnDisable
            // never unsubscribes these events and OnEnable can run many times.
            CommerceManager.Instance.LoginFinished -= new EventHandler<LoginFinishedEventArgs>(Instance_LoginFinished);
            CommerceManager.Instance.BillCreated -= new EventHandler<BillCreatedEventArgs>(Instance_BillCreated);
            CommerceManager.Instance.LoginFinished += new EventHandler<LoginFinishedEventArgs>(Instance_LoginFinished);
            CommerceManager.Instance.BillCreated += new EventHandler<BillCreatedEventArgs>(Instance_BillCreated);
        }
        EnableClickDetect = true;
        if (null != Client.SDK.HandleInputAdapter.Instance)
        {
            Client.SDK.HandleInputAdapter.Instance.OnClickReturnButtonEvent += _OnClickReturnButtonEvent;
        }

        CallByAndroid.Instance.SetCallback("setAppPackageStatusChangeCallback", new AppPackageStatusChangeCallback());
        Refresh();
        // IsPaying is cleared before the query so the result is asked for once per enable;
        // CurrentAppDetailInfo and AccountInfo must both be set whenever IsPaying is true.
        if (IsPaying)
        {
            IsPaying = false;
            UnityAndroidBridge.queryAppPurchaseResult(CurrentAppDetailInfo.OrderId, AccountInfo.OpenId);
        }
        // First call after 2 seconds, then every 2 seconds; CancelInvoke in OnDisable stops it, so
        // repeated enables do not stack polls.
        InvokeRepeating("SynchronizeDownloadingInfo", 2.0f, 2.0f);
    }

    void OnDisable()
    {
        EnableClickDetect = true;
        IsLogining = false;
        if (null != Client.SDK.HandleInputAdapter.Instance)
        {
            Client.SDK.HandleInputAdapter.Instance.OnClickReturnButtonEvent -= _OnClickReturnButtonEvent;
        }
        // Clears the package status callback so changes stop arriving while the screen is hidden.
        CallByAndroid.Instance.SetCallback("setAppPackageStatusChangeCallback", null);
        CancelInvoke();
    }

    void Instance_BillCreated(object sender, BillCreatedEventArgs e)
    {
        LogUtil.LogWithPrefix("Commerce Instance_BillCreated, code is " + e.Code, "unity-pay");
    }

    void Instance_LoginFinished(object sender, LoginFinishedEventArgs e)
    {
        LogUtil.LogWithPrefix("Commerce Instance_LoginFinished, code is " + e.Code, "unity-pay");
        if (e.Code == LoginFinishedEventArgs.EnumCode.Success)
        {
            // On a failed login AccountInfo keeps its earlier value, and the order below still
            // goes ahead if that value and the current app are set.
            AccountInfo = e.Account;
        }
        // Cleared for every result code, success or not.
        IsLogining = false;

        if (!object.ReferenceEquals(AccountInfo, null) && !object.ReferenceEquals(CurrentAppDetailInfo, null))
        {
            // Price is sent in hundredths, so a Price of 12 becomes 1200; rounding keeps 4.35, which is
            // a little under 435 hundredths in binary, at 435.
            UnityAndroidBridge.createAppPurchaseOrder(AccountInfo.OpenId, CurrentAppDetailInfo.ID, CurrentAppDetailInfo.PackageName, (int)Math.Round(CurrentAppDetailInfo.Price * 100.0));
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void SetDetailInfo(AppDetailInfo info)
    {
        // Sets the shared current app before both panels are reinitialised.
        CurrentAppDetailInfo = info;
        _centerView.Reinit();
        _rightView.Reinit();
    }

    public string GetAppDescString()
    {
        // Any exception, such as a null CurrentAppDetailInfo or Categories, yields an empty string
        // instead of a partial text.
        try
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("应用描述\n" + CurrentAppDetailInfo.Description);
            builder.Append("\n\n详细信息\n");
            string appkind = "类型：";
            // Joins categories with commas and no trailing comma: ["A","B"] gives "A,B", and an
            // empty list leaves only the label.
            for (int i = 0; i < CurrentAppDetailInfo.Categories.Count; i++)
            {
                appkind += CurrentAppDetailInfo.Categories[i];
                if (i < CurrentAppDetailInfo.Categories.Count - 1)
                {
                    appkind += ",";
                }
            }
            builder.Append(appkind + "\n");
            builder.Append("开发者信息：" + CurrentAppDetailInfo.Author + "\n");
            builder.Append("版本信息：" + CurrentAppDetailInfo.Version);
            if (!string.IsNullOrEmpty(CurrentAppDetailInfo.ChangeLog))
            {
                builder.Append("\n\n更新日志\n" + CurrentAppDetailInfo.ChangeLog);
            }
            return builder.ToString();
        }
        catch (Exception)
        {
            return String.Empty;
        }
    }

    public void Refresh()
    {
        if (_centerView != null)
        {
            _centerView.Refresh();
        }
    }

    private void _Init()
    {
        Transform parent = transform;
        // Requires children named CenterPanel and RightPanel carrying these components; Awake runs
        // this before setting Instance.
        _centerView = parent.Find("CenterPanel").GetComponent<AppCenterPanel>();
        _rightView = parent.Find("RightPanel").GetComponent<AppRightPanel>();
    }

    public void OnClickReturnButton()
    {
        _OnClickReturnButtonEvent();
    }

    private void _OnClickReturnButtonEvent()
    {
        // Other code can block the return action through this flag; OnEnable and OnDisable both
        // reset it to true.
        if (!EnableClickDetect)
            return;
        ApplicationModel.SaveBool(ApplicationModel.NEED_CHECK_PAY, false);
        // A last screen of this detail view or a message box is replaced by the desktop, and the
        // expanded detail view by the launcher; any other last screen is shown again.
        if (SceneUtil.LastUIType == SceneUtil.UIType.AppDetail || SceneUtil.LastUIType == SceneUtil.UIType.MessageBox)
        {
            SceneUtil.Show(SceneUtil.UIType.Desktop, true, null);
        }
        else if (SceneUtil.LastUIType == SceneUtil.UIType.AppDetailExpand)
        {
            SceneUtil.Show(SceneUtil.UIType.AppLauncher, true, null);
        }
        else
        {
            SceneUtil.Show(SceneUtil.LastUIType, true, null);
        }
    }

    /// <summary>
    /// Called by name from InvokeRepeating, so renaming it silently stops the poll; exceptions are
    /// swallowed and the next tick simply tries again.
    /// </summary>
    public void SynchronizeDownloadingInfo()
    {
        try
        {
            DownloadListModel.Instance.SynchronizeDownloadingInfo();
        }
        catch (Exception)
        {
        }
    }
}
