/*
 * Static FIFO of ShortMessage shared by the whole process. Every operation locks the same queue
 * object, so calls from different threads are serialized.
 */
using System.Collections;
using System.Collections.Generic;

namespace Client.ByAndroid.Message
{
    /// <summary>
    /// 原声基类短消息队列(精简消息)
    /// </summary>
    public class ShortMessageQueue
    {
        private static Queue<ShortMessage> _messageQueue = new Queue<ShortMessage>();

        public static void Enqueue(ShortMessage message)
        {
            lock (_messageQueue)
            {
                _messageQueue.Enqueue(message);
            }
        }


        /// <summary>
        /// Throws on an empty queue, so callers test HasNewMessage first. That test and this call
        /// lock separately.
        /// </summary>
        public static ShortMessage Dequeue()
        {
            lock (_messageQueue)
            {
                return _messageQueue.Dequeue();
            }
        }


        public static bool HasNewMessage()
        {
            lock (_messageQueue)
            {
                return _messageQueue.Count > 0;
            }
        }

        public static void Clear()
        {
            lock(_messageQueue)
            {
                _messageQueue.Clear();
            }
        }
    }
}
