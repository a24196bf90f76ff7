/*
 * Checks three rules that need little or no scene: how a view type and a 3D type combine into a
 * video type flag, which ContentItem class the factory builds, and how handler keys route Java
 * answers while the list model cache avoids repeat device calls. The factory test only resets the
 * world, while the handler test also boots it so device calls are recorded.
 */
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.ByAndroid.Handler;
using Client.ByAndroid.Message;
using Client.UI.Data;
using Client.UI.Model;
using Headset;
using Newtonsoft.Json.Linq;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// A view type of -1 gives 0 whatever the 3D type is. Otherwise bit 1 is set and type flags are
    /// added: (0,2) gives 1 | TYPE_TOP_BOTTOM, and (1,1) sets 360, 180 and left-right together.
    /// </summary>
    [Theory]
    [InlineData(-1, 1, 0)]
    [InlineData(0, 0, 1)]
    [InlineData(2, 0, 1 | Video.TYPE_360)]
    [InlineData(1, 1, 1 | Video.TYPE_360 | Video.TYPE_180 | Video.TYPE_LEFT_RIGHT)]
    [InlineData(0, 2, 1 | Video.TYPE_TOP_BOTTOM)]
    public void VideoType_FromViewAndThreeDTypes(int viewType, int threeDType, int expected)
    {
        Assert.Equal(expected, ApplicationModel.ConvertToVideoType(viewType, threeDType));
    }

    [Fact]
    public void ContentItems_TakeTheirClassFromTypeAndCentre()
    {
        World.Reset();
        JToken video = Device.Data["launcherTab"]["pageList"][0]["contentList"][0];
        Assert.IsType<AppResItem>(ContentItem.CreateContentItem(Device.Java(video), false));
        // DeepClone keeps the edits off the shared device data. With contentType set to resource
        // the factory makes a plain ContentItem, and adding app = true turns it into an
        // AppResItem.
        var resource = (JObject)Device.Data["modules"]["11"]["pageList"][0]["contentList"][0].DeepClone();
        resource["contentType"] = ContentItem.CONTENT_TYPE_RESOURCE;
        Assert.Equal(typeof(ContentItem), ContentItem.CreateContentItem(Device.Java(resource), true).GetType());
        resource["app"] = true;
        Assert.IsType<AppResItem>(ContentItem.CreateContentItem(Device.Java(resource), true));
    }

    [Fact]
    public void JavaAnswers_GoToTheRequestOnceAndModulesAreCached()
    {
        World.Reset();
        World.Boot();
        var item = new ContentItem(22, ContentItem.CONTENT_TYPE_CONTENT_CATEGORY);
        VideoListModelManager.Instance.LoadVideoListModel(item);
        World.Settle(5);
        var model = VideoListModelManager.Instance.CurrentVideoListModel;
        Assert.Equal(1, model.GetTotalPageNum());

        // Calls are cleared so the test can show that loading category 22 a second time makes no
        // device call yet still yields a new model object.
        Device.Calls.Clear();
        VideoListModelManager.Instance.LoadVideoListModel(new ContentItem(22, ContentItem.CONTENT_TYPE_CONTENT_CATEGORY));
        Assert.Empty(Device.Calls);
        Assert.NotSame(model, VideoListModelManager.Instance.CurrentVideoListModel);

        string key = MessageHandlerKeyManger.Instance.AddHandler(new Video3DModuleHandler(new ContentItem(12, 4), false));
        var answer = new BaseMessage("remoteApp3DModuleLoadedCompleted", key, Device.Java(Device.Data["modules"]["12"]), string.Empty);
        // The first answer replaces the current model. Repeating the same key and using an unknown
        // key both leave that model in place, and the key itself parses as a long.
        MessageHandlerKeyManger.Instance.HandleMessage(key, answer);
        model = VideoListModelManager.Instance.CurrentVideoListModel;
        MessageHandlerKeyManger.Instance.HandleMessage(key, answer);
        MessageHandlerKeyManger.Instance.HandleMessage("no-such-key", answer);
        Assert.Same(model, VideoListModelManager.Instance.CurrentVideoListModel);
        Assert.True(long.TryParse(key, out long parsed));
    }
}
