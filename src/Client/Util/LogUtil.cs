/*
 * Writes prefixed, time-stamped messages to the Unity console. Info and warning messages appear
 * only when showDebugLog is true; errors and stack-trace logs are always written.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

namespace Client.Util
{
    public class LogUtil
    {
        public static bool showDebugLog = false;
        public const string PREFIX = "Microlog Obdator: ";

        /// <summary>
        /// The message is the HH:mm:ss time, the prefix, a space and the text; e.g. at 09:05:03 the
        /// line begins with 09:05:03 followed by the prefix.
        /// </summary>
        public static void LogWithPrefix(string logString, string defaultPrefix = PREFIX)
        {
            if (!showDebugLog)
            {
                return;
            }
            Debug.Log(getCurrentTime() + defaultPrefix + " " + logString);
        }

        public static void LogErrWithPrefix(string logString, string defaultPrefix = PREFIX)
        {
            Debug.LogError(getCurrentTime() + defaultPrefix + " " + logString);
        }
        public static void LogWarnWithPrefix(string logString, string defaultPrefix = PREFIX)
        {
            if (!showDebugLog)
            {
                return;
            }
            Debug.LogWarning(getCurrentTime() + defaultPrefix + " " + logString);
        }

        /// <summary>
        /// Captures the current call stack, reads it line by line and joins the lines with no
        /// separator, then logs the result as an error after the message.
        /// </summary>
        public static void LogWithTrace(string logString, string defaultPrefix = PREFIX)
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
            StringReader sr = new StringReader(st.ToString());
            StringBuilder sb = new StringBuilder();
            string s = sr.ReadLine();
            if (s != null)
            {
                sb.Append(s);
                s = sr.ReadLine();
            }

            while (s != null)
            {
                sb.Append(s);
                s = sr.ReadLine();
            }
            Debug.LogError(getCurrentTime() + defaultPrefix + " " + logString + " stack=" + sb);

        }
        public static string getCurrentTime()
        {
            // Ends with a space so the prefix that follows is separated from the time.
            return DateTime.Now.ToString("HH:mm:ss ");
        }
    }
}
