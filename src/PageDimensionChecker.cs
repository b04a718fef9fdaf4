/*
 * Decides whether a source page can be used for a fixed target page size. A checker holds the
 * target dimensions, a size tolerance and a maximum downsize fraction. IsCompatibleSize hands
 * these to IsWorkablePageSize. That method accepts a source whose width and height each lie within
 * tolerance of the target. When downsizing is allowed, it also accepts a larger source with a
 * matching aspect ratio that shrinks by no more than the downsize fraction on either side.
 * Exceptions are reported through ErrorService and answered as false.
 */
#region Using directives

using System;
using System.Drawing;

#endregion

namespace Obvivia.Interfaces.OrderProvider
{
    public class PageDimensionChecker
    {
        float nPageSizeTolerance;
        float nMaxDownsizePercentage;
        PageDimensions objDim;

        /// <summary>
        /// Shared defaults that only the single-argument constructor reads, at construction time,
        /// so changing them later does not alter checkers already built.
        /// </summary>
        public static float DefaultPageSizeTolerance = 0.05f;
        public static float DefaultMaxDownsizePercentage = 0.5f;

        public PageDimensionChecker(PageDimensions TargetDimensions, float TargetPageSizeTolerance, float TargetMaxDownsizePercentage)
        {
            nPageSizeTolerance = TargetPageSizeTolerance;
            nMaxDownsizePercentage = TargetMaxDownsizePercentage;
            objDim = TargetDimensions;
        }
        public PageDimensionChecker(PageDimensions TargetDimensions)
        {
            nPageSizeTolerance = PageDimensionChecker.DefaultPageSizeTolerance;
            nMaxDownsizePercentage = PageDimensionChecker.DefaultMaxDownsizePercentage;
            objDim = TargetDimensions;
        }

        /// <summary>
        /// Allows downsizing, so a proportionally larger source can pass.
        /// </summary>
        public bool IsCompatibleSize(PageDimensions SourcePageSize)
        {
            return IsCompatibleSize(SourcePageSize, true);
        }
        public bool IsCompatibleSize(PageDimensions SourcePageSize, bool AllowDownsizing)
        {
            return IsWorkablePageSize(objDim, SourcePageSize, AllowDownsizing);
        }

        /// <summary>
        /// Builds target dimensions from the spec's Size and checks with downsizing allowed.
        /// </summary>
        private bool IsWorkablePageSize(PageSpec ToPageSize, PageDimensions FromPageSize)
        {
            PageDimensions objToPageSize = new PageDimensions(ToPageSize.Size);
            return IsWorkablePageSize(objToPageSize, FromPageSize, true);
        }
        private bool IsWorkablePageSize(PageDimensions ToPageSize, PageDimensions FromPageSize)
        {
            return IsWorkablePageSize(ToPageSize, FromPageSize, true);
        }
        private bool IsWorkablePageSize(PageDimensions ToPageSize, PageDimensions FromPageSize, bool AllowDownsizing)
        {
            try
            {
                // The fit test comes first; a source within tolerance passes whether or not
                // downsizing is allowed.
                if (WithinTolerance(ToPageSize.Size, FromPageSize.Size, this.nPageSizeTolerance))
                {
                    return true;
                }
                else
                {
                    if (AllowDownsizing && AspectWithinTolerance(ToPageSize.Size, FromPageSize.Size, this.nPageSizeTolerance))
                    {
                        // Only a source of larger area can be downsized; a smaller or equal-area
                        // one fails here even with a matching aspect.
                        if (ToPageSize.Width * ToPageSize.Height < FromPageSize.Width * FromPageSize.Height)
                        {
                            // Each side may shrink by at most nMaxDownsizePercentage. With the 0.5
                            // default, target 100x150 against source 200x300 passes, since 100 is
                            // not below 100 and 150 is not below 150. Source 220x330 fails because
                            // 100 < 110.
                            if (ToPageSize.Width < FromPageSize.Width * (1f - this.nMaxDownsizePercentage))
                            {
                                return false;
                            }
                            else if (ToPageSize.Height < FromPageSize.Height * (1f - this.nMaxDownsizePercentage))
                            {
                                return false;
                            }
                            else // We can downsize from the source
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // Source is smaller or within tolerance
                            return false;
                        }
                    }
                    else
                    {
                        // Downsize rule does not apply
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorService.Show(ex);
                return false;
            }
        }
        private bool WithinTolerance(SizeF SizeA, SizeF SizeB, float Tolerance)
        {
            try
            {
                // The allowed deviation is a fraction of SizeA, the target, so the test is not
                // symmetric: target 200x300 at 0.05 permits 10 on width and 15 on height, so
                // source 205x290 passes.
                if (Math.Abs(SizeA.Width - SizeB.Width) > SizeA.Width * Tolerance)
                {
                    return false;
                }
                if (Math.Abs(SizeA.Height - SizeB.Height) > SizeA.Height * Tolerance)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorService.Show(ex);
                return false;
            }
        }
        private bool AspectWithinTolerance(SizeF SizeA, SizeF SizeB, float Tolerance)
        {
            try
            {
                // A zero height would give an infinite or NaN aspect, so it fails the aspect test
                // outright.
                if (SizeA.Height == 0 || SizeB.Height == 0) { return false; }
                float nAspectA = SizeA.Width / SizeA.Height;
                float nAspectB = SizeB.Width / SizeB.Height;
                // The gap is relative to the target aspect: 200x300 gives 0.667, so at 0.05 the
                // other aspect must lie within about 0.033 of it.
                if (Math.Abs(nAspectA - nAspectB) > nAspectA * Tolerance)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorService.Show(ex);
                return false;
            }
        }
    }
}
