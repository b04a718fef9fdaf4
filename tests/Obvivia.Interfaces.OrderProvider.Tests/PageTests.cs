/*
 * Tests how page dimensions compare, hash, sort, print, flip and scale, when a source page size
 * fits a target, and the outlines and XML of page specs. Equality and IsClose differ in whether
 * margins and trim count. The size check covers the tolerance, downsizing and aspect cases.
 * Segments and tab lists are loaded in inches, copied, saved and reloaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using Xunit;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>Page dimensions, size checks and page spec geometry.</summary>
	public class PageTests
	{
		[Fact]
		public void PageDimensionsCompareScaleFlipAndShow()
		{
			// A page of 254 by 203.2 with a 3.175 trim on every side.
			PageDimensions Page = new PageDimensions(254f, 203.2f, 3.175f, 3.175f, 3.175f, 3.175f);
			PageDimensions Near = Page.Dup();
			Near.SetTrim(3.176f, 3.175f, 3.175f, 3.175f);

			// A trim that differs by 0.001 still counts as equal.
			Assert.True(Page == Near);
			Assert.Equal(Page.GetHashCode(), Page.Dup().GetHashCode());
			// With true as the third argument, a page without trim still counts as close; without
			// it, the trim difference counts.
			Assert.True(PageDimensions.IsClose(Page, new PageDimensions(254f, 203.2f), true));
			Assert.False(PageDimensions.IsClose(Page, new PageDimensions(254f, 203.2f)));
			// Compare and Equals include the margins, which IsClose leaves out.
			Near.SetMargin(5f, 5f, 5f, 5f);
			Assert.True(PageDimensions.IsClose(Page, Near));
			Assert.False(Page.Equals(Near));
			// Comparing with null gives false rather than throwing.
			Assert.False(Page == null);
			Assert.Equal(3.175f, Page.TrimBounds.Left);
			// The trim height is 203.2 - 2 × 3.175 = 196.85.
			Assert.Equal(196.85f, Page.TrimBounds.Height, 3);
			// Shown in the region's units and number format; inches as whole numbers or fractions.
			Assert.Equal(MathSupport.IsMetricRegion ? string.Format("{0} mm x {1} mm - Trim {2} mm", 254, 203.2, 3.18) : "10 in x 8 in - Trim 1/8 in", Page.ToString());

			// Flip swaps width and height: 254 by 203.2 becomes 203.2 by 254.
			Near.Flip();
			Assert.Equal(new SizeF(203.2f, 254f), Near.Size);
			// Width 203.2 × 2 = 406.4 and height 254 × 0.5 = 127; the 5 mm margins become 10 and
			// 2.5.
			Near.Scale(2f, 0.5f);
			Assert.Equal(new SizeF(406.4f, 127f), Near.Size);
			Assert.Equal(10f, Near.MarginLeft);
			Assert.Equal(2.5f, Near.MarginTop);
		}

		[Fact]
		public void AsymmetricTrimIsMarkedAndSortingTakesTheFirstDifferingField()
		{
			PageDimensions Wide = new PageDimensions(300f, 200f);
			PageDimensions Trimmed = new PageDimensions(200f, 200f, 0f, 0f, 2f, 0f);
			PageDimensions Plain = new PageDimensions(200f, 200f);
			List<PageDimensions> lstPages = new List<PageDimensions> { Wide, Trimmed, Plain };

			// Plain and Trimmed share a size and differ first in trim, so Plain comes first; Wide
			// differs already in width and sorts last.
			lstPages.Sort(new PageSorter());

			Assert.Equal(new[] { Plain, Trimmed, Wide }, lstPages);
			// Only one side is trimmed, so the text marks the trim as asymmetric.
			Assert.Contains("(Asymmetric)", Trimmed.ToString());
			Assert.EndsWith("No trim", Plain.ToString());
		}

		[Theory]
		[InlineData(8.2f, 10.3f, false, true)]		// within the 5% tolerance
		[InlineData(12f, 15f, true, true)]			// same aspect, downsized
		[InlineData(12f, 15f, false, false)]		// downsizing not allowed
		[InlineData(10f, 10f, true, false)]			// other aspect
		[InlineData(20f, 25f, true, false)]			// would shrink by more than half
		[InlineData(4f, 5f, true, false)]			// smaller source would need enlarging
		public void SourceSizeFitsTheTargetDirectlyOrByDownsizing(float SourceWidth, float SourceHeight, bool AllowDownsizing, bool Compatible)
		{
			// Every case is checked against the same 8 by 10 target.
			PageDimensionChecker Checker = new PageDimensionChecker(new PageDimensions(8f, 10f));

			Assert.Equal(Compatible, Checker.IsCompatibleSize(new PageDimensions(SourceWidth, SourceHeight), AllowDownsizing));
		}

		[Fact]
		public void PageSpecOutlinesAreOffsetAndScaledToDeviceUnits()
		{
			PageSpec Page = new PageSpec(100f, 50f, 5f, 5f, 10f, 5f, 10f);

			// The page cutout is the plain 100 by 50 rectangle; the trim cutout is moved by -5, -5
			// and scaled by 2 into device units.
			using (GraphicsPath gpPage = Page.GetPageCutout())
			using (GraphicsPath gpTrim = Page.GetTrimCutout(-5f, -5f, 2f))
			using (GraphicsPath gpRight = Page.GetTrimCutoutRight())
			{
				Assert.Equal(new RectangleF(0f, 0f, 100f, 50f), gpPage.GetBounds());
				Assert.Equal(new RectangleF(0f, 0f, 170f, 80f), gpTrim.GetBounds());
				Assert.Equal(new RectangleF(10f, 5f, 85f, 40f), gpRight.GetBounds());
			}
			Assert.True(Page.TrimCutoutIsTrimBounds);
		}

		[Fact]
		public void SegmentsAndTabListsLoadSaveAndCopy()
		{
			XmlElement xmlPage = TestXml.Parse("<Page><Width>10</Width><Height>5</Height>" +
				"<Segment><Name>Left</Name><ViewRotation>90</ViewRotation><Rectangle><Left>0</Left><Top>0</Top><Width>5</Width><Height>5</Height></Rectangle></Segment>" +
				"<VerticalTabs><Tab>1</Tab><Tab/><Tab>2.5</Tab></VerticalTabs></Page>");
			PageSpec Page = new PageSpec();
			Page.LoadFromXml(xmlPage, true);

			// The empty Tab is skipped; inches become millimetres.
			Assert.Equal(new[] { 25.4f, 63.5f }, Page.VerticalTabList.Positions);
			PageSegment Segment = Page.PageSegments.Single();
			Assert.Equal(90, Segment.ViewRotation);
			// The 5 inch segment becomes 127 mm on each side.
			Assert.Equal(new RectangleF(0f, 0f, 127f, 127f), Segment.SegmentRectangle);

			PageSpec Copy = Page.Clone();
			// Changing the clone's segment must leave the original at 90, so segments are copied
			// rather than shared.
			Copy.PageSegments[0].ViewRotation = -180;
			Assert.Equal(90, Page.PageSegments[0].ViewRotation);
			XmlElement xmlSaved = TestXml.NewRoot("Page");
			// Saving and loading with the same flag must bring back the tabs and the changed
			// rotation.
			Copy.SaveToXml(xmlSaved, true);
			PageSpec Reloaded = new PageSpec();
			Reloaded.LoadFromXml(xmlSaved, true);
			Assert.Equal(new[] { 25.4f, 63.5f }, Reloaded.VerticalTabList.Positions);
			Assert.Equal(-180, Reloaded.PageSegments[0].ViewRotation);
		}

		[Fact]
		public void SegmentRefusesARotationThatIsNotAMultipleOf90()
		{
			PageSegment Segment = new PageSegment("Spine", new RectangleF(0f, 0f, 1f, 1f));

			// Setting 45 throws and leaves the rotation at its previous 0.
			Assert.Throws<Exception>(() => Segment.ViewRotation = 45);
			Assert.Equal(0, Segment.ViewRotation);
		}
	}
}
