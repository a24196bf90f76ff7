/*
 * Process-wide static FIFO of UI messages; callers should check HasNewMessage before Dequeue,
 * since Queue.Dequeue throws InvalidOperationException when empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.UI.Message
{
    public class UIMessageQueue
    {
        private static Queue<UIMessageBase> _queue = new Queue<UIMessageBase>();

        public static void Enqueue(UIMessageBase message)
        {
            _queue.Enqueue(message);
        }

        public static UIMessageBase Dequeue()
        {
            return _queue.Dequeue();
        }

        public static bool HasNewMessage()
        {
            return _queue.Count > 0;
        }
    }
}
