/*
 * Orders rectangle items by height descending, then by width descending, so the tallest and then
 * widest come first. Items equal in both compare as 0, using exact double equality.
 */
using System.Collections.Generic;
using AtlasManaged;

namespace Transforms
{
    internal sealed class RectangleSizeComparer : IComparer<RectangleItem>
    {
        int IComparer<RectangleItem>.Compare(RectangleItem x, RectangleItem y)
        {
            if (x._height < y._height)
            {
                return 1;
            }
            if (x._height == y._height)
            {
                if (x._width < y._width)
                {
                    return 1;
                }
                if (x._width == y._width)
                {
                    return 0;
                }
                return -1;
            }
            return -1;
        }
    }
}
