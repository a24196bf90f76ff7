/*
 * Carries connection and Wi-Fi flags, set in the constructor, as a UI message.
 */
namespace Client.UI.Message
{
    // 网络改变消息
    public class NetWorkChangedUIMessage : UIMessageBase
    {
        public bool IsConnected;
        public bool IsWifi;

        public NetWorkChangedUIMessage(bool isConnected, bool isWifi)
        {
            this.IsConnected = isConnected;
            this.IsWifi = isWifi;
        }
    }
}
