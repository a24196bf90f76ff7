/*
 * Gives the bounds of each item on one page, in content order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.UI.Layout
{
    /// <summary>
    /// 一页内容的布局，按内容顺序给出每项的位置
    /// </summary>
    public interface ILayout
    {
        IEnumerator<Bounds> GetBoundsEnumerator();
    }
}
