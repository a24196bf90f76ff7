/*
 * Holds flags and references to the Thor app center and video center screens in static fields
 * shared by all callers.
 */
namespace Client.Controller
{
    public class StaticValues
    {
        public static bool IsVideoCenter = true;
        public static bool LoadingCategoryOrZone = false;

        public static Client.UI.Thor.ThorAppCenterUI thorAppCenterUi = null;
        public static Client.UI.Thor.ThorVideoCenterUI thorVideoCenterUi = null;
    }
}
