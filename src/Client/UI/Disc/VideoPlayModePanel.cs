/*
 * Places this menu and resizes the sibling "Background" each time it is enabled. For online video
 * it uses x = 0 and a width of 1600. Otherwise it uses x = 400 and a width of 800, keeping the
 * background's current height.
 */
using UnityEngine;

namespace Client.UI.Disc
{
    public class VideoPlayModePanel : MonoBehaviour
    {
        private RectTransform _rect;
        private RectTransform _backgroundRect;

        void Awake()
        {
            _rect = transform.GetComponent<RectTransform>();
        }

        void OnEnable()
        {
            float menuLeftOffsetX = ApplicationModel.IsOnlineVideo() ? 0 : 400;
            _rect.localPosition = new Vector3(menuLeftOffsetX, 0, 0);

            float backgroundWidth = ApplicationModel.IsOnlineVideo() ? 1600 : 800;
            // The background is looked up by name under the parent on every enable, so a sibling
            // named "Background" must exist.
            _backgroundRect = transform.parent.Find("Background").GetComponent<RectTransform>();
            _backgroundRect.sizeDelta = new Vector2(backgroundWidth, _backgroundRect.sizeDelta.y);
        }
    }
}
