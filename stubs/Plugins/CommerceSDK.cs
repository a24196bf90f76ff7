// Stand-in for the commerce SDK (not the SDK itself). Sign-in answers on the next frame with the
// account in the device data; a bill can be created, and it is never paid.
using System;
using Headset;
using UnityEngine;

public class AccountInfo
{
    public string OpenId { get; set; }
}

public class LoginFinishedEventArgs : EventArgs
{
    public enum EnumCode { Success, Failed }
    public EnumCode Code { get; set; }
    public AccountInfo Account { get; set; }
}

public class BillCreatedEventArgs : EventArgs
{
    public enum EnumCode { Success, Failed }
    public EnumCode Code { get; set; }
    public string OrderId { get; set; }
}

public class CommerceManager
{
    public static CommerceManager Instance { get; } = new CommerceManager();

    public event EventHandler<LoginFinishedEventArgs> LoginFinished;
    public event EventHandler<BillCreatedEventArgs> BillCreated;

    private void NextFrame(Action action)
    {
        Action once = null;
        once = () => { Engine.FrameStarted -= once; action(); };
        Engine.FrameStarted += once;
    }

    public void Login()
    {
        string openId = (string)Device.Data["user"]["openId"];
        var args = string.IsNullOrEmpty(openId)
            ? new LoginFinishedEventArgs { Code = LoginFinishedEventArgs.EnumCode.Failed }
            : new LoginFinishedEventArgs { Code = LoginFinishedEventArgs.EnumCode.Success, Account = new AccountInfo { OpenId = openId } };
        NextFrame(() => { if (LoginFinished != null) LoginFinished(this, args); });
    }

    public void CreateBill(string orderId, string productName, string openId, int feeValue)
    {
        Device.Record("CommerceManager.CreateBill", new object[] { orderId, productName, openId, feeValue });
        var args = new BillCreatedEventArgs { OrderId = orderId, Code = string.IsNullOrEmpty(orderId) ? BillCreatedEventArgs.EnumCode.Failed : BillCreatedEventArgs.EnumCode.Success };
        NextFrame(() => { if (BillCreated != null) BillCreated(this, args); });
    }
}
