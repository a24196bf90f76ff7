/*
 * Computes a world position for a UI element from a center point, adding a pixel offset scaled by
 * uiScale plus half the element's height or width toward the edges picked by locaterType's flag
 * bits. With isZForward false, the horizontal axis is mapped onto negative Z instead of X, so the
 * same settings place elements on a Y-Z plane.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Client.UI.Extension
{
    public class UILocater : MonoBehaviour
    {
        public enum LocaterType
        {
            Center = 0x0,
            Down = 0x1,
            Up = 0x2,
            Left = 0x4,
            Right = 0x8,
        }

        /// <summary>
        /// Bit mask of LocaterType values, e.g. 5 is Down|Left; 0 means Center and adds no edge
        /// offset.
        /// </summary>
        public int locaterType;
        public int xPixel;
        public int yPixel;

        public static Vector3 CalculateLocation(UILocater locater, Vector3 center, Vector2 uiWidthHeight, Vector2 uiScale, bool isZForward = true)
        {
            if (null != locater)
            {
                Vector3 offsetVector = Vector3.zero;
                if (isZForward)
                {
                    offsetVector += new Vector3(locater.xPixel * uiScale.x, locater.yPixel * uiScale.y, 0);
                }
                else
                {
                    offsetVector += new Vector3(0, locater.yPixel * uiScale.y, -locater.xPixel * uiScale.x);

                }

                // Down is tested before Up and Left before Right, so when both of a pair are set
                // only the first applies; half sizes use uiWidthHeight unscaled. Example: center
                // zero, size (200,100), scale (1,1), type 5, xPixel 10, isZForward:
                // (10,0,0)+(0,-50,0)+(-100,0,0) gives (-90,-50,0).
                if ((int)LocaterType.Down == (locater.locaterType & (int)LocaterType.Down))
                {
                    offsetVector += new Vector3(0, -uiWidthHeight.y * 0.5f, 0);
                }
                else if ((int)LocaterType.Up == (locater.locaterType & (int)LocaterType.Up))
                {
                    offsetVector += new Vector3(0, uiWidthHeight.y * 0.5f, 0);
                }

                if ((int)LocaterType.Left == (locater.locaterType & (int)LocaterType.Left))
                {
                    if (isZForward)
                    {
                        offsetVector += new Vector3(-uiWidthHeight.x * 0.5f, 0, 0);
                    }
                    else
                    {
                        offsetVector += new Vector3(0, 0, uiWidthHeight.x * 0.5f);
                    }

                }
                else if ((int)LocaterType.Right == (locater.locaterType & (int)LocaterType.Right))
                {
                    if (isZForward)
                    {
                        offsetVector += new Vector3(uiWidthHeight.x * 0.5f, 0, 0);
                    }
                    else
                    {
                        offsetVector += new Vector3(0, 0, -uiWidthHeight.x * 0.5f);
                    }
                }
                return center + offsetVector;
            }
            // A null locater yields the origin, not center.
            return Vector3.zero;
        }
    }
}
