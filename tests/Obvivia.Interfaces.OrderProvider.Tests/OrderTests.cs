/*
 * Tests that an order keeps its spec, its sections, their files and their render settings, and
 * that copying an order leaves nothing shared with the original. NewOrder builds the same order
 * for each test: a Pages section with two files, a PDF render spec with a logo page and a tag
 * line, and an empty Cover section. The tests then compare the original with a copy that has been
 * changed.
 */
using System.Drawing;
using System.Linq;
using Xunit;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>Orders, their sections and render settings.</summary>
	public class OrderTests
	{
		/// <summary>
		/// Builds a fresh order for each test, so no test sees another's changes.
		/// </summary>
		static OrderWrapperEx NewOrder()
		{
			SectionRenderSpec RenderSpec = new SectionRenderSpec();
			RenderSpec.FileType = RenderFileType.MultiPagePDF;
			RenderSpec.ImageType = RenderImageType.JPG;
			RenderSpec.ImageQuality = 90;
			// The logo bitmap is 4 by 2 pixels, and the copy test checks that size.
			RenderSpec.LogoPage = new LogoPage(new Bitmap(4, 2), new RectangleF(0f, 0f, 40f, 20f));
			RenderSpec.LogoPage.AddTagLine(new TagLine("Made with care", 12f, new RectangleF(0f, 20f, 40f, 5f), ContentAlignment.MiddleCenter));
			OrderSection Pages = new OrderSection("Pages", RenderSpec);
			Pages.AddFile("page1.jpg");
			Pages.AddFile("page2.jpg");
			// The page counts are set apart from the file list, so two files can stand for two
			// user pages out of four in total.
			Pages.UserPageCount = 2;
			Pages.TotalPageCount = 4;

			OrderWrapperEx Order = new OrderWrapperEx("Order 1", ProjectSpec.CreateFromXml(TestXml.Parse(TestXml.BoundBook)));
			Order.AddSection(Pages);
			Order.AddSection(new OrderSection("Cover", new SectionRenderSpec()));
			Order.ThumbnailFile = "thumb.png";
			Order.OrderFilesEncrypted = true;
			return Order;
		}

		[Fact]
		public void OrderHoldsItsSpecSectionsAndRenderSettings()
		{
			OrderWrapperEx Order = NewOrder();

			Assert.Equal("Order 1", Order.OrderName);
			Assert.Equal("BB1", Order.ProjectSpec.ID);
			Assert.Equal(new[] { "Pages", "Cover" }, Order.Sections.Select(s => s.Name));
			OrderSection Pages = Order.FindSectionByName("Pages");
			Assert.Equal(new[] { "page1.jpg", "page2.jpg" }, Pages.Filenames);
			Assert.Equal(4, Pages.TotalPageCount);
			Assert.Equal(RenderFileType.MultiPagePDF, Pages.RenderSpec.FileType);
			Assert.Equal("Made with care", Pages.RenderSpec.LogoPage.TagLines.Single().Message);
			// Section lookup is case-sensitive, so pages finds nothing.
			Assert.Null(Order.FindSectionByName("pages"));
			// A render spec that was never set keeps its default image quality of 100.
			Assert.Equal(100, Order.FindSectionByName("Cover").RenderSpec.ImageQuality);
		}

		[Fact]
		public void CopiedOrderIsIndependentOfTheOriginal()
		{
			OrderWrapperEx Order = NewOrder();

			// The copy constructor must duplicate the spec, the sections, the file lists, the
			// render specs, the tag lines and the logo image.
			OrderWrapperEx Copy = new OrderWrapperEx(Order);
			OrderSection Pages = Copy.FindSectionByName("Pages");
			// Every change to the copy in the next lines must leave the original untouched, as the
			// asserts check.
			Pages.AddFile("page3.jpg");
			Pages.RenderSpec.ImageQuality = 50;
			Pages.RenderSpec.LogoPage.TagLines[0].Message = "Changed";
			Pages.RenderSpec.LogoPage.AddTagLine(new TagLine());
			Copy.OrderName = "Order 2";

			Assert.Equal("thumb.png", Copy.ThumbnailFile);
			Assert.True(Copy.OrderFilesEncrypted);
			Assert.NotSame(Order.ProjectSpec, Copy.ProjectSpec);
			Assert.Equal("Order 1", Order.OrderName);
			Assert.Equal("BB1", Copy.ProjectSpec.ID);
			Assert.Equal(new[] { "Pages", "Cover" }, Copy.Sections.Select(s => s.Name));
			Assert.Equal(3, Pages.Filenames.Length);
			Assert.Equal(2, Pages.UserPageCount);
			OrderSection Original = Order.FindSectionByName("Pages");
			Assert.Equal(2, Original.Filenames.Length);
			Assert.Equal(90, Original.RenderSpec.ImageQuality);
			Assert.Equal("Made with care", Original.RenderSpec.LogoPage.TagLines.Single().Message);
			// The logo images are separate objects of the same size, so disposing one does not
			// affect the other.
			Assert.NotSame(Original.RenderSpec.LogoPage.LogoImage, Pages.RenderSpec.LogoPage.LogoImage);
			Assert.Equal(new Size(4, 2), Pages.RenderSpec.LogoPage.LogoImage.Size);
		}
	}
}
