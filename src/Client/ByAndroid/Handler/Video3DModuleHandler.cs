/*
 * Handlers that parse a Java list reply into VideoMainList3DContent and pass it to
 * VideoListModelManager, together with the content item the request was made for. Replies that
 * fail to parse are dropped without any call.
 */
using Client.ByAndroid.Data;
using Client.ByAndroid.Message;
using Client.Controller;
using Client.UI.Model;

namespace Client.ByAndroid.Handler
{
    /// <summary>
    /// 模块(分类、专区)数据返回后交给VideoListModelManager
    /// </summary>
    public class Video3DModuleHandler : BaseMessageHandler
    {
        private ContentItem _contentItem;
        private bool _isFromVideoCenter;

        public Video3DModuleHandler(ContentItem contentItem, bool isFromVideoCenter)
        {
            _contentItem = contentItem;
            _isFromVideoCenter = isFromVideoCenter;
        }

        public override void HandleMessage(string key, BaseMessage message)
        {
            // Uses the flag fixed when the handler was created.
            VideoMainList3DContent content = new VideoMainList3DContent(message.Data, _isFromVideoCenter);
            if (content.IsValid)
            {
                VideoListModelManager.Instance.OnVideoMainList3DContentLoad(_contentItem, content);
            }
        }
    }

    /// <summary>
    /// 更多数据返回后追加到已有内容
    /// </summary>
    public class Video3DMoreDataHandler : BaseMessageHandler
    {
        private ContentItem _contentItem;

        public Video3DMoreDataHandler(ContentItem contentItem)
        {
            _contentItem = contentItem;
        }

        public override void HandleMessage(string key, BaseMessage message)
        {
            MoreDataMessage moreDataMessage = message as MoreDataMessage;
            // Reads StaticValues.IsVideoCenter at reply time rather than storing it. The data is
            // parsed even when the message is not a MoreDataMessage, but only a valid
            // MoreDataMessage is forwarded.
            VideoMainList3DContent content = new VideoMainList3DContent(message.Data, StaticValues.IsVideoCenter);
            if (moreDataMessage != null && content.IsValid)
            {
                VideoListModelManager.Instance.OnVideoMoreDataContentLoad(_contentItem, content, moreDataMessage.HasMore, key);
            }
        }
    }

    /// <summary>
    /// 更多专区数据返回后追加到全部专区
    /// </summary>
    public class Zone3DMoreDataHandler : Video3DMoreDataHandler
    {
        /// <summary>
        /// Adds nothing to the base handling, so zone replies go through the same forwarding.
        /// </summary>
        public Zone3DMoreDataHandler(ContentItem contentItem) : base(contentItem)
        {
        }
    }
}
