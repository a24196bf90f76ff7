/*
 * Holds the json shape of one local app entry, its package name and icon, nested inside an
 * otherwise empty class.
 */
using Newtonsoft.Json;

namespace TalriRix.Data
{
    /// <summary>
    /// 本地应用摘要信息，java以json数组返回
    /// </summary>
    public class LocalAppSummaryInfoData
    {
        public class LocalAppSummaryInfoDataJson
        {
            [JsonProperty("appPackageName")]
            public string AppPackageName { get; set; }
            [JsonProperty("icon")]
            public string Icon { get; set; }
        }
    }
}
