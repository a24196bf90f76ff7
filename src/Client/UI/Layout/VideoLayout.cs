/*
 * Precomputes a fixed 2-row by 4-column grid of cell bounds, row-major, and yields them in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Layout
{
    public class VideoLayout : ILayout
    {
        private Bounds[] _bounds;

        public VideoLayout()
        {
            int rowNum = 2;
            int colNum = 4;

            float width = 1f / colNum;
            float height = 1f / rowNum;

            _bounds = new Bounds[rowNum * colNum];
            int boundIndex = 0;
            for (int i = 0; i < rowNum; i++)
            {
                for (int j = 0; j < colNum; j++)
                {
                    // The last cell, (1,3), is centered at ((0.75+0.125-0.5)*1.2,
                    // (0.5+0.25-0.5)*-0.53) = (0.45, -0.1325) with size (0.25, 0.5).
                    float x = (j * width + width / 2 - 0.5f) * 1.2f;
                    float y = (i * height + height / 2 - 0.5f) * -0.53f;
                    _bounds[boundIndex] = new Bounds(new Vector3(x, y), new Vector3(width, height));
                    boundIndex++;
                }
            }
        }

        public IEnumerator<Bounds> GetBoundsEnumerator()
        {
            for (int i = 0; i < this._bounds.Length; i++)
            {
                yield return this._bounds[i];
            }
        }
    }
}
