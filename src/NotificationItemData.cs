using System;

public class NotificationItemData
{
    /// <summary>
    /// 通知唯一ID
    /// </summary>
    public long NotificationId;
    /// <summary>
    /// 通知标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 通知内容
    /// </summary>
    public string Content;
    /// <summary>
    /// 通知类型
    /// </summary>
    public NotificationType Type;
    /// <summary>
    /// 通知时间
    /// </summary>
    public DateTime Time = DateTime.Now;
    /// <summary>
    /// 点击事件
    /// </summary>
    public OpenNotificationDelegate OnNotificationOpen;
    //定义事件
    /// <summary>
    /// 委托类型
    /// </summary>
    /// <param name="notificationId">通知唯一ID</param>
    public delegate void OpenNotificationDelegate(long notificationId);
}
