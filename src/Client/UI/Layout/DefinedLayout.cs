/*
 * Converts the content items of a page, given in row and column units, into bounds stretched by
 * 1.2 in x and 0.53 in y with y flipped, yielding one per item in the page's own order and nothing
 * for a null page.
 */
using System.Collections;
using System.Collections.Generic;
using Client.ByAndroid.Data;
using Client.Util;
using UnityEngine;

namespace Client.UI.Layout
{
    public class DefinedLayout : ILayout
    {
        private PageItem _pageItem;

        public DefinedLayout(PageItem pageItem)
        {
            this._pageItem = pageItem;
        }

        public IEnumerator<Bounds> GetBoundsEnumerator()
        {
            LogUtil.LogWithPrefix("DefinedLayout GetBoundsEnumerator");
            if (this._pageItem != null)
            {
                int rows = this._pageItem.Rows;
                int columns = this._pageItem.Columns;
                LogUtil.LogWithPrefix(string.Format("rows:{0}, columns:{1}", rows.ToString(), columns.ToString()));
                IEnumerator<ContentItem> enumerator = this._pageItem.GetContentItemEnumerator();
                while (enumerator.MoveNext())
                {
                    ContentItem contentItem = enumerator.Current;
                    // Adding extents to center gives the item's maximum corner; e.g. center
                    // (0.5,0.5) with extents (0.5,0.5) gives 1, which for 4 columns and 2 rows
                    // maps to x (1/4-0.5)*1.2 = -0.3 and y (0.5-1/2)*0.53 = 0, while sizes are
                    // divided by columns and rows.
                    float centerX = contentItem.Bound.center.x + contentItem.Bound.extents.x;
                    float centerY = contentItem.Bound.center.y + contentItem.Bound.extents.y;
                    Bounds bound = new Bounds(new Vector3((centerX / columns - 0.5f) * 1.2f, (0.5f - centerY / rows) * 0.53f), new Vector3(contentItem.Bound.size.x / columns, contentItem.Bound.size.y / rows));
                    LogUtil.LogWithPrefix(string.Format("ContentItem:{0}, Bound:{1}", contentItem.Name, this._BoundToString(bound)));
                    yield return bound;
                }
            }
        }

        private string _BoundToString(Bounds bounds)
        {
            return string.Format("x:{0}, y:{1}", bounds.center.x.ToString("F5"), bounds.center.y.ToString("F5"));
        }
    }
}
