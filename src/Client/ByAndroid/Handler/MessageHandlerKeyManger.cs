/*
 * Routes Java replies back to the object that made the request. A caller registers a handler and
 * gets a fresh key; when a reply arrives with that key, the handler is removed and invoked.
 * Replies with an empty or unknown key are dropped.
 */
using System.Collections.Generic;
using Client.ByAndroid.Message;

namespace Client.ByAndroid.Handler
{
    /// <summary>
    /// 请求处理器基类：java按请求key回调时处理返回的数据
    /// </summary>
    public abstract class BaseMessageHandler
    {
        public abstract void HandleMessage(string key, BaseMessage message);
    }

    /// <summary>
    /// 为每个请求分配key(数值递增，可解析为long)，回调时交给发起请求的处理器
    /// </summary>
    public class MessageHandlerKeyManger
    {
        private static MessageHandlerKeyManger _instance = new MessageHandlerKeyManger();
        private Dictionary<string, BaseMessageHandler> _handlers = new Dictionary<string, BaseMessageHandler>();
        private long _lastKey = 0;

        public static MessageHandlerKeyManger Instance
        {
            get { return _instance; }
        }

        public string AddHandler(BaseMessageHandler handler)
        {
            lock (_handlers)
            {
                // Keys run "1", "2", "3" and so on and are never reused, so Add cannot meet a
                // duplicate.
                string key = (++_lastKey).ToString();
                _handlers.Add(key, handler);
                return key;
            }
        }

        public void HandleMessage(string key, BaseMessage message)
        {
            BaseMessageHandler handler = null;
            lock (_handlers)
            {
                if (string.IsNullOrEmpty(key) || !_handlers.TryGetValue(key, out handler))
                {
                    return;
                }
                // Removed before handling, so a repeated reply with the same key finds nothing.
                // The handler itself then runs outside the lock.
                _handlers.Remove(key);
            }
            handler.HandleMessage(key, message);
        }
    }
}
