namespace Client.UI.Message
{
    // UI消息基类
    public class UIMessageBase
    {
    }
}
