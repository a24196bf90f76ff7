/*
 * Newtonsoft.Json models: Sale holds the discount and the full price, with its start and
 * expiration as long values; Layout holds x, y, w and h.
 */
using Newtonsoft.Json;

namespace TalriRix.Data
{
    public class Sale
    {
        /// <summary>
        /// discount (double, optional),
        /// expiration (Timestamp, optional),
        /// full (double, optional),
        /// start (Timestamp, optional)
        /// </summary>
        // 折扣
        [JsonProperty("discount")]
        public double Discount { get; set; }
        //到期
        [JsonProperty("expiration")]
        public long Expiration { get; set; }
        //价格
        [JsonProperty("full")]
        public double Full { get; set; }
        //价格开始
        [JsonProperty("start")]
        public long Start { get; set; }
    }
    public class Layout
    {
        [JsonProperty("x")]
        public long X { get; set; }

        [JsonProperty("y")]
        public long Y { get; set; }

        [JsonProperty("h")]
        public long H { get; set; }

        /// <summary>
        /// Nullable, so when "$x" or "$y" is absent from the JSON these stay null, whereas missing
        /// x, y, w or h become 0.
        /// </summary>
        [JsonProperty("$x")]
        public long? PurpleX { get; set; }

        [JsonProperty("$y")]
        public long? PurpleY { get; set; }

        [JsonProperty("w")]
        public long W { get; set; }
    }
}
