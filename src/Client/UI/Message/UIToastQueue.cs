/*
 * Process-wide static FIFO of toast strings that drops null or empty text; check HasNewMessage
 * before Dequeue, which throws InvalidOperationException when empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.UI.Message
{
    public class UIToastQueue
    {
        private static Queue<string> _queue = new Queue<string>();

        public static void Enqueue(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
                _queue.Enqueue(msg);
        }

        public static string Dequeue()
        {
            return _queue.Dequeue();
        }

        public static bool HasNewMessage()
        {
            return _queue.Count > 0;
        }
    }
}
