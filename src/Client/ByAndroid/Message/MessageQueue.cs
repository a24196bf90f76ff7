/*
 * Queue shared between threads: every call locks the same queue, so callback threads can add
 * messages while a reader takes them off.
 */
using System.Collections.Generic;

namespace Client.ByAndroid.Message
{
    /// <summary>
    /// 原声基类消息队列，java回调线程写入，MessageQueueCoroutine读取
    /// </summary>
    public class MessageQueue
    {
        private static Queue<BaseMessage> _messageQueue = new Queue<BaseMessage>();

        public static void Enqueue(BaseMessage message)
        {
            lock (_messageQueue)
            {
                _messageQueue.Enqueue(message);
            }
        }

        public static BaseMessage Dequeue()
        {
            lock (_messageQueue)
            {
                // Throws on an empty queue, so check HasNewContentMessage first; that check counts
                // any message, not only content.
                return _messageQueue.Dequeue();
            }
        }

        public static bool HasNewContentMessage()
        {
            lock (_messageQueue)
            {
                return _messageQueue.Count > 0;
            }
        }
    }
}
