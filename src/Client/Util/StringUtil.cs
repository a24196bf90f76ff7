/*
 * Forwards the path check unchanged to ApplicationModel.isUrl.
 */
namespace Client.Util
{
    public static class StringUtil
    {
        /// <summary>
        /// http、https和rtmp地址为在线地址
        /// </summary>
        public static bool isUrl(string path)
        {
            return ApplicationModel.isUrl(path);
        }
    }
}
