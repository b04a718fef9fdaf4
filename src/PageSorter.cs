/*
 * Orders page dimensions ascending by width, then height, then the left, right, top and bottom
 * trims, stopping at the first field that differs. Values that PageDimensions.IsClose accepts as
 * close count as equal, so near-identical pages sort together.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Obvivia.Interfaces.OrderProvider
{
    public class PageSorter : IComparer<PageDimensions>
    {
        public int Compare(PageDimensions x, PageDimensions y)
        {
            // Test Width
            int i = Test(x.Width, y.Width);
            if (i != 0) { return i; }
            // Test Height
            i = Test(x.Height, y.Height);
            if (i != 0) { return i; }
            // Test Trim Left
            i = Test(x.TrimLeft, y.TrimLeft);
            if (i != 0) { return i; }
            // Test Trim Right
            i = Test(x.TrimRight, y.TrimRight);
            if (i != 0) { return i; }
            // Test Trim Top
            i = Test(x.TrimTop, y.TrimTop);
            if (i != 0) { return i; }
            // Test Trim Bottom
            i = Test(x.TrimBottom, y.TrimBottom);
            return i;
        }
        private int Test(float x, float y)
        {
            if (PageDimensions.IsClose(x, y))
            {
                return 0;
            }
            else
            {
                if (x < y)
                {
                    return -1;
                }
                else if (x > y)
                {
                    return 1;
                }
                else
                {
                    // Reached when neither comparison holds, as with a NaN value that IsClose did
                    // not match; the fields then count as equal.
                    return 0;
                }
            }
        }
    }
}
