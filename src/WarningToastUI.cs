/*
 * Turns each warning type into a fixed toast message queued through UIToastQueue; any other value
 * shows nothing.
 */
using Client.UI.Message;

/// <summary>
/// 桌面警告提示，以toast显示
/// </summary>
public class WarningToastUI
{
    public static WarningToastUI Instance = new WarningToastUI();

    public void ShowWarningType(WarningType type)
    {
        switch (type)
        {
            case WarningType.HandleDisconnected:
                UIToastQueue.Enqueue("手柄已断开连接");
                break;
            case WarningType.HandleConnectFailed:
                UIToastQueue.Enqueue("手柄连接失败");
                break;
        }
    }
}
