/*
 * Mutable class holding two ints; assigning it shares one instance, not a copy.
 */
using UnityEngine;

namespace Client.Util
{
    public class IntVector2
    {
        public int x;
        public int y;
        public IntVector2(int xx, int yy)
        {
            x = xx;
            y = yy;
        }
    }

}
