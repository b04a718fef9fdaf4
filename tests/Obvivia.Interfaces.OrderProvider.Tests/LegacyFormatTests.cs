/*
 * Tests conversion between the current specs and the two legacy formats. Format 2 project XML is
 * read into bound book, custom and calendar specs, current specs are downgraded to format 2 and
 * read back, and format 1 product XML becomes bound book or page specs. Version 1 projects must be
 * refused. The fixtures come from TestXml, and some tests edit them first to reach a fallback.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Xml;
using Obvivia.Interfaces.OrderProvider.LegacyFormat1;
using Xunit;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>Conversions from and to the two legacy formats.</summary>
	public class LegacyFormatTests
	{
		[Fact]
		public void Format2BoundBookUpgradesWithItsPagesAndCover()
		{
			// Calls the format 2 factory directly, without any detection of the format.
			ProjectSpec Spec = LegacyFormat2.ProjectSpecFactory.CreateFromXml(TestXml.Parse(TestXml.Format2BoundBook));

			BoundBookProjectSpec Book = Assert.IsType<BoundBookProjectSpec>(Spec);
			Assert.Equal("L2", Book.ID);
			Assert.Equal("L2", Book.PrintID);
			Assert.Equal(new SizeF(200f, 250f), Book.PagesSection.PageSpec.Size);
			Assert.Equal(60, Book.PagesSection.MaxPages);
			Assert.Equal(5f, Book.PagesSection.GutterWidth);
			// The binding, gutter and page limit must carry over from the format 2 section.
			Assert.Equal(PageBinding.StartLeft, Book.PagesSection.PageBinding);
			Assert.Equal(420f, Book.CoverSection.UserSection.PageSpec.Width);
			Assert.Equal("Spine", Book.CoverSection.UserSection.PageSpec.PageSegments.Single().Name);
			// The stock cover section must come out with a required window.
			Assert.Equal(WindowOption.Required, Book.CoverSection.StockSection.WindowOption);
		}

		[Fact]
		public void Format2PageWithoutResolutionGetsThe300DpiFallback()
		{
			XmlElement xmlProject = TestXml.Parse(TestXml.Format2BoundBook);
			XmlNode xmlResolution = xmlProject.SelectSingleNode("Section/Page/DefaultResolution");
			// Removes the page's DefaultResolution so that the fallback has to apply.
			xmlResolution.ParentNode.RemoveChild(xmlResolution);

			// This uses the general factory, which has to recognize format 2 XML by itself.
			BoundBookProjectSpec Book = (BoundBookProjectSpec)ProjectSpecFactory.CreateFromXml(xmlProject);

			// The 300 dpi fallback is stored in dots per millimetre.
			Assert.Equal(MathSupport.ToDPMM(300f), Book.PagesSection.PageSpec.DefaultResolution, 3);
		}

		[Fact]
		public void Format2CustomProjectKeepsItsPreviewSection()
		{
			// Template for one section; its arguments are the section name and the page width.
			string sSection = "<Section><Name>{0}</Name><Page><PageSize><Width>{1}</Width><Height>100</Height></PageSize></Page></Section>";
			XmlElement xmlProject = TestXml.Parse("<Project><ID>C1</ID><ProjectType>Other</ProjectType><PreviewSectionName>Back</PreviewSectionName>" +
				string.Format(sSection, "Front", 50) + string.Format(sSection, "Back", 80) + "</Project>");

			CustomProjectSpec Custom = Assert.IsType<CustomProjectSpec>(ProjectSpecFactory.CreateFromXml(xmlProject));

			Assert.Equal("Back", Custom.GetPreviewSection().Name);
			// The 100 pixel preview comes out 80 by 100, matching the 80 by 100 Back page rather
			// than the 50 wide Front page.
			using (Bitmap bmpPreview = Custom.GetPreviewBitmap(100))
				Assert.Equal(new Size(80, 100), bmpPreview.Size);
		}

		[Fact]
		public void DowngradedCalendarReloadsAsACalendar()
		{
			ProjectSpec Calendar = ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.PageSpec("Calendar", "<Width>300</Width><Height>200</Height><TrimLeft>3</TrimLeft>")));
			XmlElement xmlLegacy = TestXml.NewRoot("Project");

			// Writes the calendar into format 2 XML, which the general factory then reads back.
			ProjectSpec.SaveToFormat2Xml(Calendar, xmlLegacy);
			CalendarProjectSpec Copy = Assert.IsType<CalendarProjectSpec>(ProjectSpecFactory.CreateFromXml(xmlLegacy));

			Assert.Equal("P1", Copy.ID);
			Assert.Equal(Calendar.GetPreviewSection().Name, Copy.GetPreviewSection().Name);
			// The preview page before and after the round trip must be close in size.
			Assert.True(PageDimensions.IsClose(((UserSectionSpec)Calendar.GetPreviewSection()).PageSpec, Copy.PagesSection.PageSpec));
		}

		[Fact]
		public void DowngradedBoundBookKeepsItsPersonalizedCoverPage()
		{
			ProjectSpec Book = ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.BoundBook));

			LegacyFormat2.ProjectSpec Legacy = LegacyFormat2.ProjectSpecFactory.CreateDowngradeSpec(Book);

			Assert.Equal(LegacyFormat2.ProjectType.BoundBook, Legacy.ProjectType);
			Assert.Equal(new[] { "Pages", "Cover" }, Legacy.Sections.Select(s => s.Name));
			Assert.Equal(420f, Legacy.FindSectionByName("Cover").PageSpec.Width);
			// A flip book has no format 2 equivalent, so the downgrade gives null.
			Assert.Null(LegacyFormat2.ProjectSpecFactory.CreateDowngradeSpec(new FlipBookProjectSpec()));
		}

		[Fact]
		public void Format1PhotobookBecomesABoundBookWithCoverSegments()
		{
			ProjectSpec Spec = LegacyFormat1.ProjectSpecFactory.CreateFromXml(TestXml.Parse(TestXml.Format1Photobook));

			BoundBookProjectSpec Book = Assert.IsType<BoundBookProjectSpec>(Spec);
			Assert.Equal("PB1", Book.ID);
			// The format 1 resolution arrives in dots per millimetre.
			Assert.Equal(10f, Book.PagesSection.PageSpec.DefaultResolution, 3);
			Assert.Equal(80, Book.PagesSection.MaxPages);
			// The XML has no GutterWidth, so the photobook default of 6.35 mm applies.
			Assert.Equal(6.35f, Book.PagesSection.GutterWidth, 3);
			// The cover allows a personalized cover without requiring one and also keeps a stock
			// option.
			Assert.True(Book.CoverSection.AllowsPersonalizedCover());
			Assert.False(Book.CoverSection.RequiresPersonalizedCover());
			Assert.True(Book.CoverSection.HasStockSection);
			PageSegment[] lstSegments = Book.CoverSection.UserSection.PageSpec.PageSegments;
			Assert.Equal(new[] { "Back cover", "Spine", "Front cover" }, lstSegments.Select(s => s.Name));
			Assert.Equal(new RectangleF(10f, 10f, 200f, 250f), lstSegments[0].SegmentRectangle);
			// The back cover ends at x 210, and the front cover starts at 220, after the spine.
			Assert.Equal(220f, lstSegments[2].SegmentRectangle.Left);
		}

		[Fact]
		public void ProductSpecsSaveAndReloadTheirOwnXml()
		{
			PhotobookProductSpecs Photobook = new PhotobookProductSpecs();
			Photobook.LoadFromXml(TestXml.Parse(TestXml.Format1Photobook));
			XmlElement xmlSaved = TestXml.NewRoot("Product");

			// Saves under a fresh Product root, then reads that output back through the format 1
			// factory.
			Photobook.SaveToXml(xmlSaved);
			ProjectSpec Spec = LegacyFormat1.ProjectSpecFactory.CreateFromXml(xmlSaved);

			Assert.Equal("Photobook", xmlSaved.GetAttribute("ProductType"));
			BoundBookProjectSpec Book = Assert.IsType<BoundBookProjectSpec>(Spec);
			Assert.Equal(6.35f, Book.PagesSection.GutterWidth, 3);
			Assert.Equal(430f, Book.CoverSection.UserSection.PageSpec.Width);
		}

		[Fact]
		public void FixedPagePrintReadsTheOlderFlatLayout()
		{
			// Dimensions and Resolution sit directly under Product here rather than in a nested
			// layout.
			XmlElement xmlProduct = TestXml.Parse("<Product ProductType='FixedPagePrint' ID='F1' Name='Print'>" +
				"<Dimensions><Width>150</Width><Height>100</Height></Dimensions><Resolution>254</Resolution></Product>");
			FixedPageProductSpecs Fixed = new FixedPageProductSpecs();
			Fixed.LoadFromXml(xmlProduct);

			PageProjectSpec Prints = Assert.IsType<PageProjectSpec>(LegacyFormat1.ProjectSpecFactory.CreateProjectSpec(Fixed));

			Assert.Equal(new SizeF(150f, 100f), Prints.PagesSection.PageSpec.Size);
			// A fixed page print project needs at least one page.
			Assert.Equal(1, Prints.PagesSection.MinPages);
		}

		[Fact]
		public void Version1ProjectsAreRefused()
		{
			// Creating from version 1 XML must throw instead of returning a spec.
			Assert.Throws<Exception>(() => ProjectSpecFactory.LegacyCreateFromXmlVersion1(TestXml.Parse("<Project/>")));
		}
	}
}
