/*
 * Helpers that set a button's state and colour, and place items from a pixel layout measured from
 * the top left.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Client.Util
{
    public static class UIUtil
    {
        public static readonly Color BUTTON_SELECTED_COLOR = Constants.V1C_BLUE;
        public static readonly Color MENU_DEFAULT_BACKGROUND_COLOR = new Color(1f, 1f, 1f, 0.1f);

        public static void EnableButton(Button button, bool enabled)
        {
            button.interactable = enabled;
        }

        public static void HighLightSelectButton(Button button, bool isHighLight)
        {
            Image image = button.GetComponent<Image>();
            if (null != image)
            {
                image.color = isHighLight ? BUTTON_SELECTED_COLOR : Color.white;
            }
        }

        /// <summary>
        /// 按内容布局(像素，左上角起)放置第index项；桌面内容从水平中心起排
        /// </summary>
        public static void SetRectTransform(RectTransform rect, int x, int y, int w, int h, int index, int offsetX, int offsetY, bool isDesktop = false)
        {
            rect.anchorMin = rect.anchorMax = isDesktop ? new Vector2(0.5f, 1f) : new Vector2(0f, 1f);
            rect.pivot = new Vector2(0f, 1f);
            rect.sizeDelta = new Vector2(w, h);
            // Y is negated because the top anchor and top-left pivot make downward positions
            // negative: x 100, y 50 and offsets 10 and 20 give anchoredPosition (110, -70). On the
            // desktop the same x is measured from the horizontal centre.
            rect.anchoredPosition = new Vector2(x + offsetX, -(y + offsetY));
            rect.SetSiblingIndex(index);
        }
    }
}
