/*
 * Tests the project spec classes from start to finish. Each test builds V4 XML with the TestXml
 * helpers and loads it through ProjectSpecFactory.CreateFromXml, ProjectSpec.CreateFromXml or
 * LoadFromXml, then checks the resulting sections, page sizes and options. The round-trip tests
 * save a loaded spec with TestXml.Save, load that XML again and compare the result with the first
 * load. Other tests build specs in code, render preview bitmaps, or clone a spec and change the
 * copy to show that the original is untouched. The tests share no fields.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Xml;
using Xunit;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>Project specs: loading, saving, building in code, previews and copies.</summary>
	public class SpecTests
	{
		[Fact]
		public void V4BoundBookLoadsThroughTheFactory()
		{
			// The factory returns the base type. The ProjectType='BoundBook' attribute in
			// TestXml.BoundBook is what should select the bound book class.
			ProjectSpec Spec = ProjectSpecFactory.CreateFromXml(TestXml.Parse(TestXml.BoundBook));

			// Assert.IsType returns the value already cast, so the following asserts can use the
			// bound book members directly.
			BoundBookProjectSpec Book = Assert.IsType<BoundBookProjectSpec>(Spec);
			Assert.Equal("BB1", Book.ID);
			Assert.Equal("Book", Book.Name);
			Assert.Equal(200f, Book.PagesSection.PageSpec.Width);
			Assert.Equal(250f, Book.PagesSection.PageSpec.Height);
			Assert.Equal(20, Book.PagesSection.MinPages);
			Assert.Equal(100, Book.PagesSection.MaxPages);
			// The 420 width comes from the personalized OptionSection nested inside the Cover
			// section, not from the pages section.
			Assert.Equal(420f, Book.CoverSection.UserSection.PageSpec.Width);
		}

		/// <summary>
		/// Each case pairs a ProjectType attribute value with the class it should load as. The last
		/// case expects any type not listed to load as CustomProjectSpec.
		/// </summary>
		[Theory]
		[InlineData("PagePrint", typeof(PageProjectSpec))]
		[InlineData("Calendar", typeof(CalendarProjectSpec))]
		[InlineData("Card", typeof(CardProjectSpec))]
		[InlineData("CustomAlbumPage", typeof(CustomAlbumPageProjectSpec))]
		[InlineData("FlipBook", typeof(FlipBookProjectSpec))]
		[InlineData("Other", typeof(CustomProjectSpec))]
		public void EachProjectTypeLoadsAsItsSpecClassWithTheDefaultResolution(string ProjectType, Type SpecClass)
		{
			// The page is 254 by 203.2 millimetres, that is 10 by 8 inches times 25.4.
			ProjectSpec Spec = ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.PageSpec(ProjectType, "<Width>254</Width><Height>203.2</Height>")));

			Assert.IsType(SpecClass, Spec);
			// FindSectionByName is declared on the base class, so the result needs a cast. The
			// helper names its section "Pages" for every project type.
			PageSpec Page = ((UserSectionSpec)Spec.FindSectionByName("Pages")).PageSpec;
			Assert.Equal(254f, Page.Width);
			// Without a DefaultResolution element the page takes 300 dpi in dots per millimetre.
			Assert.Equal(MathSupport.ToDPMM(300f), Page.DefaultResolution, 3);
		}

		[Fact]
		public void EnglishValuesAreConvertedToMillimetres()
		{
			XmlElement xmlSpec = TestXml.Parse(TestXml.PageSpec("PagePrint", "<Width>10</Width><Height>8</Height><TrimLeft>0.125</TrimLeft>"));
			// The attribute is set after parsing, so the same PageSpec helper can produce a spec
			// in inches. Traced: 10 × 25.4 = 254, 8 × 25.4 = 203.2, and 0.125 × 25.4 = 3.175.
			xmlSpec.SetAttribute("MetricValues", "False");

			PageSpec Page = ((PageProjectSpec)ProjectSpecFactory.CreateFromXml(xmlSpec)).PagesSection.PageSpec;

			Assert.Equal(254f, Page.Width, 3);
			Assert.Equal(203.2f, Page.Height, 3);
			Assert.Equal(3.175f, Page.TrimLeft, 3);
			// The default resolution is expected to stay at 300 dpi and is not scaled along with
			// the lengths.
			Assert.Equal(MathSupport.ToDPMM(300f), Page.DefaultResolution, 3);
		}

		[Fact]
		public void LoadRefusesAFormatOtherThanV4()
		{
			XmlElement xmlSpec = TestXml.Parse(TestXml.PageSpec("Calendar", "<Width>1</Width><Height>1</Height>"));
			// The format is overwritten on the parsed element. LoadFromXml is then called on a new
			// instance directly, bypassing the factory.
			xmlSpec.SetAttribute("Format", "V3");

			Exception ex = Assert.Throws<Exception>(() => new CalendarProjectSpec().LoadFromXml(xmlSpec));
			// The check only requires that the error message names the expected format.
			Assert.Contains("V4", ex.Message);
		}

		[Fact]
		public void BoundBookRefusesACoverThatIsNotAnOptionSection()
		{
			// Changing the Cover section's SectionType from Option to Pages should make the whole
			// load fail.
			XmlElement xmlSpec = TestXml.Parse(TestXml.BoundBook);
			((XmlElement)xmlSpec.SelectSingleNode("Section[@Name='Cover']")).SetAttribute("SectionType", "Pages");

			Assert.Throws<Exception>(() => ProjectSpec.CreateFromXml(xmlSpec));
		}

		[Fact]
		public void MetricSaveLoadsBackUnchanged()
		{
			BoundBookProjectSpec Book = (BoundBookProjectSpec)ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.BoundBook));

			// Passing false saves in metric units, so no conversion happens on the way back.
			BoundBookProjectSpec Copy = (BoundBookProjectSpec)ProjectSpec.CreateFromXml(TestXml.Save(Book, false));

			Assert.Equal("Book", Copy.Name);
			// GiftBox comes from the ExcludedOrderOption element; Pen is not listed, so it stays
			// allowed.
			Assert.True(Copy.IsExcludedOrderOption("GiftBox"));
			Assert.False(Copy.IsExcludedOrderOption("Pen"));
			Assert.Equal(Book.PagesSection.PageSpec, Copy.PagesSection.PageSpec);
			Assert.Equal(PageBinding.StartLeft, Copy.PagesSection.PageBinding);
			// The gutter options must come back in document order. GutterWidth is 5 because that
			// is the width of the first option, Narrow.
			Assert.Equal(new[] { "Narrow", "Flat" }, Copy.PagesSection.GutterOptions.Select(go => go.Name));
			Assert.Equal(5f, Copy.PagesSection.GutterWidth);
			Assert.Equal(Book.CoverSection.UserSection.PageSpec, Copy.CoverSection.UserSection.PageSpec);
			Assert.Equal(WindowOption.Optional, Copy.CoverSection.StockSection.WindowOption);
		}

		[Fact]
		public void EnglishSaveLoadsBackTheSamePageAndTrimCutout()
		{
			// A 200 by 160 page with 5 mm trims on every side, and a trim cutout of an ellipse and
			// a triangle given at their own X and Y resolution.
			string sPage = "<Width>200</Width><Height>160</Height><TrimLeft>5</TrimLeft><TrimTop>5</TrimTop><TrimRight>5</TrimRight><TrimBottom>5</TrimBottom>" +
				"<CutoutTrim><XResolution>2.834646</XResolution><YResolution>2.834646</YResolution><svgelements>" +
				"<ellipse cx='283' cy='226' rx='200' ry='150'/><polygon points='20,20 500,20 500,400'/></svgelements></CutoutTrim>";
			PageProjectSpec Prints = (PageProjectSpec)ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.PageSpec("PagePrint", sPage)));

			// Passing true saves in English units, so every length goes to inches and back.
			XmlElement xmlSaved = TestXml.Save(Prints, true);
			PageProjectSpec Copy = (PageProjectSpec)ProjectSpec.CreateFromXml(xmlSaved);

			// The saved root should mark its values as non-metric.
			Assert.Equal("False", xmlSaved.GetAttribute("MetricValues"));
			Assert.Equal(Prints.PagesSection.PageSpec, Copy.PagesSection.PageSpec);
			Assert.True(PageDimensions.IsClose(Prints.PagesSection.PageSpec, Copy.PagesSection.PageSpec));
			// Cutout bounds are compared to 2 decimal places only, because a trip through inches
			// can shift the floats slightly.
			TestXml.AssertClose(TestXml.Bounds(Prints.PagesSection.PageSpec.GetTrimCutout()), TestXml.Bounds(Copy.PagesSection.PageSpec.GetTrimCutout()));
		}

		[Fact]
		public void SpecBuiltInCodeAnswersItsQueries()
		{
			BoundBookProjectSpec Book = new BoundBookProjectSpec();
			// A bound book built in code already has a Pages section and a Cover section, in that
			// order.
			Assert.Equal(new[] { "Pages", "Cover" }, Book.Sections.Select(s => s.Name));
			// Name lookup ignores case: "pages" and "COVER" still find the sections, while an
			// unknown name gives null.
			Assert.Same(Book.PagesSection, Book.FindSectionByName("pages"));
			Assert.Same(Book.CoverSection, Book.FindSectionByName("COVER"));
			Assert.Null(Book.FindSectionByName("Inside"));
			Assert.Same(Book.PagesSection, Book.GetPreviewSection());
			Assert.False(Book.IsExcludedOrderOption("GiftBox"));

			// A stock-only cover allows no personalized cover; a user section with pages allows it,
			// and requires it once its minimum is above zero.
			Book.CoverSection.SetStockSection(new StockCoverSectionSpec("Cover"));
			// A stock section alone is set, so a personalized cover is not allowed.
			Assert.False(Book.CoverSection.AllowsPersonalizedCover());
			UserSectionSpec Personalized = new UserSectionSpec("Cover");
			Personalized.MaxPages = 1;
			Book.CoverSection.SetUserSection(Personalized);
			Assert.True(Book.CoverSection.AllowsPersonalizedCover());
			Assert.False(Book.CoverSection.RequiresPersonalizedCover());
			Personalized.MinPages = 1;
			Assert.True(Book.CoverSection.RequiresPersonalizedCover());

			// GutterWidth is the first option's width; an empty list gains a zero "Default".
			Assert.Equal("Default", Book.PagesSection.GutterOptions.Single().Name);
			// Replaces the single "Default" option with two options.
			Book.PagesSection.SetGutterOptions(new[] { new GutterOption("Narrow", 5f, false), new GutterOption("Flat", 0f, true) });
			Assert.Equal(5f, Book.PagesSection.GutterWidth);
			// Setting GutterWidth writes into the first option rather than adding a new one.
			Book.PagesSection.GutterWidth = 6f;
			Assert.Equal(6f, Book.PagesSection.GutterOptions[0].Width);

			// A custom spec starts with no sections and accepts any added section.
			CustomProjectSpec Custom = new CustomProjectSpec();
			UserSectionSpec Inside = new UserSectionSpec("Inside");
			Custom.AddSectionSpec(new UserSectionSpec("Front"));
			Custom.AddSectionSpec(Inside);
			Assert.Equal(2, Custom.Sections.Length);
			Assert.Same(Inside, Custom.FindSectionByName("inside"));
			// No preview bitmap is expected here.
			Assert.Null(Custom.GetPreviewBitmap(100));
		}

		[Fact]
		public void SpecsWithFixedSectionsRefuseNewSections()
		{
			// A page spec's sections are fixed, so adding another one should throw.
			Assert.Throws<Exception>(() => new PageProjectSpec().AddSectionSpec(new UserSectionSpec("Extra")));
		}

		[Fact]
		public void PreviewIsScaledToItsLongerSide()
		{
			PageProjectSpec Prints = new PageProjectSpec();
			Prints.PagesSection.PageSpec = new PageSpec(10f, 8f);
			BoundBookProjectSpec Book = (BoundBookProjectSpec)ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.BoundBook));

			using (Bitmap bmpPrints = Prints.GetPreviewBitmap(200))
			using (Bitmap bmpBook = Book.GetPreviewBitmap(200))
			{
				// The longer side is scaled to the requested size. For prints, 10 by 8 becomes 200
				// by 160.
				Assert.Equal(new Size(200, 160), bmpPrints.Size);
				// The book preview uses its pages section, so 200 by 250 becomes 160 by 200.
				Assert.Equal(new Size(160, 200), bmpBook.Size);
			}
		}

		[Fact]
		public void PreviewOfACutoutPageShowsOnlyTheCutout()
		{
			// A 100 by 100 page at resolution 1, with a circle of radius 50 centred on the page as
			// its cutout.
			string sPage = "<Width>100</Width><Height>100</Height><Cutout><XResolution>1</XResolution><YResolution>1</YResolution>" +
				"<svgelements><circle cx='50' cy='50' r='50'/></svgelements></Cutout>";
			ProjectSpec Spec = ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.PageSpec("Card", sPage)));

			using (Bitmap bmpPreview = Spec.GetPreviewBitmap(100))
			{
				// Pixel (1,1) lies outside the circle and should be fully transparent; the centre
				// pixel should be opaque white.
				Assert.Equal(0, bmpPreview.GetPixel(1, 1).A);
				Assert.Equal(Color.White.ToArgb(), bmpPreview.GetPixel(50, 50).ToArgb());
			}
		}

		[Fact]
		public void CloneIsAFullIndependentCopy()
		{
			BoundBookProjectSpec Book = (BoundBookProjectSpec)ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.BoundBook));

			// Every part of the copy that is changed below (pages section, gutter, page trim,
			// cover user section) must be a separate object from the original.
			BoundBookProjectSpec Copy = (BoundBookProjectSpec)Book.Clone();
			Copy.PagesSection.MinPages = 2;
			Copy.PagesSection.GutterWidth = 9f;
			Copy.PagesSection.PageSpec.SetTrim(1f, 1f, 1f, 1f);
			Copy.CoverSection.UserSection.MaxPages = 3;

			// The copy keeps the loaded values that were not changed: the excluded option, the 4
			// mm margin and the stock cover material.
			Assert.True(Copy.IsExcludedOrderOption("GiftBox"));
			Assert.Equal(4f, Copy.PagesSection.PageSpec.MarginLeft);
			Assert.Equal("C2B", Copy.CoverSection.StockSection.Materials.Single().Code);
			// The original keeps MinPages 20, gutter 5, zero trim and a cover maximum of 1.
			Assert.Equal(20, Book.PagesSection.MinPages);
			Assert.Equal(5f, Book.PagesSection.GutterWidth);
			Assert.Equal(0f, Book.PagesSection.PageSpec.TrimLeft);
			Assert.Equal(1, Book.CoverSection.UserSection.MaxPages);
		}

		[Fact]
		public void StockCoverMaterialsAreReadFromTheStockCoverXml()
		{
			// The factory is handed a standalone OptionSection element. SectionType='StockCover'
			// should select the stock cover class.
			SectionSpec Section = SectionSpec.CreateFromXml(TestXml.Parse(
				"<OptionSection Name='Cover' SectionType='StockCover'>" + TestXml.CoverMaterial + "</OptionSection>"));

			ProductCoverMaterial Material = Assert.IsType<StockCoverSectionSpec>(Section).Materials.Single();
			Assert.Equal("C2B", Material.Code);
			Assert.Equal("C2B Stock #28 Cover", Material.Name);
			Assert.True(Material.Windowable);
			Assert.Equal(new[] { "White", "Blue" }, Material.CoverColors.Select(c => c.Name));
			// ToRGBString gives the colour as hex from R, G and B: 255,255,255 gives FFFFFF and
			// 0,0,255 gives 0000FF.
			Assert.Equal(new[] { "FFFFFF", "0000FF" }, Material.CoverColors.Select(c => c.ToRGBString()));
		}
	}
}
