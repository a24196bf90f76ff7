/*
 * Text helpers for the launcher UI: playback time from milliseconds, byte counts with binary
 * units, zero-padded two-digit numbers, digits pulled from a name, clamped percentages and an
 * all-digit name check.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Client.Util
{
    public static class Formatter
    {
        /// <summary>
        /// Each step up the Units list divides the size by this, so the units are powers of 1024.
        /// </summary>
        private const int BASE_NUM = 1024;
        private static Regex regex = new Regex("^[0-9]*$");
        /* 显示所有小于1024字节的大小，其余均以KB为单位 */
        private static string[] Units = { "B", "KB", "MB", "GB", "TB" };

        /* 毫秒格式化 */
        public static string HourMinuteSecond(long milliseconds)
        {
            var time = new TimeSpan(milliseconds * TimeSpan.TicksPerMillisecond);
            // Hours is the TimeSpan's hour component; e.g. 3,725,000 ms gives 01:02:05, while
            // 125,000 ms has no hour and gives 02:05.
            if (time.Hours >= 1)
            {
                string sHour = TwoDigit(time.Hours);
                string sMinute = TwoDigit(time.Minutes);
                string sSecond = TwoDigit(time.Seconds);
                return string.Format("{0}:{1}:{2}", sHour, sMinute, sSecond);
            }
            else
            {
                string sMinute = TwoDigit(time.Minutes);
                string sSecond = TwoDigit(time.Seconds);
                return string.Format("{0}:{1}", sMinute, sSecond);
            }
        }

        /* 文件大小转化 */
        public static string GetFileSizeString(long fileSize)
        {
            double size = fileSize;
            // The size is divided until it drops below 1024 and is then printed in F format with
            // that unit; e.g. 1536 bytes divides once to 1.5 and is shown with KB. Sizes of 1024
            // TB or more pass the end of the list and return Unknown Size.
            for (int i = 0; i < Units.Length; ++i)
            {
                if (size < BASE_NUM)
                {
                    return string.Format("{0:F}", size) + Units[i];
                }
                size = size / BASE_NUM;
            }
            return "Unknown Size";
        }

        /* 转化为两位数字显示，小于两位数的前面补零，大于两位的高位挂掉 */
        public static string TwoDigit(int num)
        {
            if (num < 0)
            {
                return "0";
            }
            // Only the last two digits are kept: 7 gives 07 and 123 gives 23.
            num = num % 100;
            if (num < 10)
            {
                return "0" + num.ToString();
            }
            return num.ToString();
        }

        /* 提取字符串末尾的数字 */
        public static int NumPostfix(this string name)
        {
            int num = 0;
            if (!string.IsNullOrEmpty(name))
            {
                // Every digit in the name is collected, not only a trailing run: a1b2 gives 12,
                // and a name with no digits gives 0.
                for (int i = 0; i < name.Length; ++i)
                {
                    if (Char.IsNumber(name[i]))
                    {
                        num = (num * 10) + (name[i] - '0');
                    }
                }
            }
            return num;
        }

        /* 根据比例值转化为百分比字符串 */
        public static string ConvertPrecentString(float percent)
        {
            percent = Mathf.Clamp01(percent);
            // The cast truncates, so 0.999 shows 99%, and out-of-range values clamp to 0% or 100%.
            int num = (int)(percent * 100);
            return string.Format("{0}%", num.ToString());
        }

        /* 根据是否只包含数字判断是否为动态视频 */
        public static bool StringOnlyNum(string fileName)
        {
            // Null and empty names return false, even though the regex alone would match an empty
            // string.
            if (!string.IsNullOrEmpty(fileName))
            {
                return regex.IsMatch(fileName);
            }
            return false;
        }

        /* 获取最后一个不是数字的字符的下标 判断是否有数字 */
        private static int _lastIndexOfNum(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                int length = str.Length;
                for (int i = length - 1; i >= 0; --i)
                {
                    if ((str[i] >= '0') && (str[i] <= '9'))
                    {
                        continue;
                    }
                    else
                        return i + 1;
                }
            }
            return -1;
        }
    }
}
