// 翻页方向
public enum TurnPageType
{
    Previous,
    Next,
}

// 设置项
public enum SettingType
{
    MessagePush,
}

public enum SoundVolumeAndBrightnessType
{
    SoundVolume,
    Brightness,
}

// 通知类型
public enum NotificationType
{
}

// 桌面提示类型
public enum WarningType
{
    /// <summary>
    /// WarningToastUI.ShowWarningType gives each of these values its own toast text.
    /// </summary>
    HandleDisconnected,
    HandleConnectFailed,
}
