/*
 * Reads the sources in a Java data object into name-to-address pairs. Only the first address for
 * each name is kept, so the position list and the map hold the same entries. Addresses can be
 * fetched by position, or the pairs can be walked through the map's enumerator.
 */
using System.Collections.Generic;
using Client.Util;
using UnityEngine;

namespace Client.ByAndroid.Data
{
    /// <summary>
    /// 在线视频的信息源：名称 -> 地址，按返回顺序
    /// </summary>
    public class StreamUrlData
    {
        private Dictionary<string, string> _urlMap = new Dictionary<string, string>();
        private List<string> _urls = new List<string>();

        public StreamUrlData(AndroidJavaObject data)
        {
            foreach (AndroidJavaObject source in DataUtil.ToList<AndroidJavaObject>(data.Call<AndroidJavaObject>("getSources")))
            {
                string name = source.Call<string>("getName");
                string url = source.Call<string>("getUrl");
                // A repeated name is skipped entirely, so its address never enters the position
                // list either.
                if (!_urlMap.ContainsKey(name))
                {
                    _urlMap.Add(name, url);
                    _urls.Add(url);
                }
            }
        }

        public string GetUrlByIndex(int index)
        {
            if (index >= 0 && index < _urls.Count)
            {
                return _urls[index];
            }
            return string.Empty;
        }

        public Dictionary<string, string>.Enumerator GetMapEnumerator()
        {
            return _urlMap.GetEnumerator();
        }
    }
}
