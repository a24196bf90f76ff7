namespace Client.UI.Model
{
    /// <summary>
    /// 应用中心和视频中心的菜单数据
    /// </summary>
    public interface IMenuModel
    {
    }
}
