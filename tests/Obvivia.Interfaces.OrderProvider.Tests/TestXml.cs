/*
 * Supplies spec XML strings and small helpers for the spec tests. Parse and NewRoot each create a
 * new XmlDocument, Save writes a spec under a fresh ProjectSpec root, and Bounds with AssertClose
 * compares path geometry within a tolerance. The BoundBook and CoverMaterial constants are V4 XML,
 * and CoverMaterial is also embedded inside BoundBook. The assembly attribute turns off parallel
 * test runs for the whole test assembly.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>Spec XML that the tests load, and XML and geometry helpers.</summary>
	static class TestXml
	{
		/// <summary>The bounds of a path, which is disposed.</summary>
		public static RectangleF Bounds(GraphicsPath Path)
		{
			// The using block disposes the path once its bounds are read, so callers can pass a
			// newly created path such as the result of GetTrimCutout inline.
			using (Path)
				return Path.GetBounds();
		}

		public static void AssertClose(RectangleF Expected, RectangleF Actual)
		{
			// The last argument is the number of decimal places compared, so differences below
			// about 0.005 pass.
			Assert.Equal(Expected.X, Actual.X, 2);
			Assert.Equal(Expected.Y, Actual.Y, 2);
			Assert.Equal(Expected.Width, Actual.Width, 2);
			Assert.Equal(Expected.Height, Actual.Height, 2);
		}

		public static XmlElement Parse(string Xml)
		{
			// Each call gets its own document, and the root element is returned so callers can
			// edit attributes on it before loading.
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(Xml);
			return xmlDoc.DocumentElement;
		}

		public static XmlElement NewRoot(string Name)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// AppendChild returns the node it appended, so the new root element is returned as it
			// sits in its document.
			return (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement(Name));
		}

		/// <summary>Saves the spec into a new element, in metric or English units.</summary>
		public static XmlElement Save(ProjectSpec Spec, bool UseEnglishUnits)
		{
			XmlElement xmlSpec = NewRoot("ProjectSpec");
			// The spec writes its content into the given root; with UseEnglishUnits true the tests
			// expect MetricValues='False' on it.
			Spec.SaveToXml(xmlSpec, UseEnglishUnits);
			return xmlSpec;
		}

		/// <summary>A V4 spec of the given type whose pages section has no DefaultResolution.</summary>
		public static string PageSpec(string ProjectType, string PageXml)
		{
			// ID and Name are always P1 and Prints, and the page element holds only the caller's
			// PageXml, so no DefaultResolution is present unless the caller adds one.
			return "<ProjectSpec Format='V4' ProjectType='" + ProjectType + "'><ID>P1</ID><Name>Prints</Name>" +
				"<Section Name='Pages' SectionType='Pages'><Page>" + PageXml + "</Page></Section></ProjectSpec>";
		}

		/// <summary>
		/// The Cover section is an Option section holding two alternatives with the same name: a
		/// stock cover with optional window and the material below, and a personalized pages
		/// section of 420 by 260 with 0 to 1 page. The pages section has two gutter options, Narrow
		/// at 5 and Flat at 0.
		/// </summary>
		public const string BoundBook =
			"<ProjectSpec Format='V4' ProjectType='BoundBook'><ID>BB1</ID><Name>Book</Name>" +
			"<ExcludedOrderOption ID='GiftBox'/>" +
			"<Section Name='Pages' SectionType='Pages'><Page><Width>200</Width><Height>250</Height>" +
			"<MarginLeft>4</MarginLeft><MarginTop>4</MarginTop></Page>" +
			"<MinPages>20</MinPages><MaxPages>100</MaxPages><PageBinding>StartLeft</PageBinding>" +
			"<GutterWidth Name='Narrow' LayFlat='False'>5</GutterWidth><GutterWidth Name='Flat' LayFlat='True'>0</GutterWidth></Section>" +
			"<Section Name='Cover' SectionType='Option'>" +
			"<OptionSection Name='Cover' SectionType='StockCover'><WindowOption>Optional</WindowOption>" + CoverMaterial + "</OptionSection>" +
			"<OptionSection Name='Cover' SectionType='Pages'><Page><Width>420</Width><Height>260</Height></Page>" +
			"<MinPages>0</MinPages><MaxPages>1</MaxPages></OptionSection>" +
			"</Section></ProjectSpec>";

		/// <summary>The cover material example of ProductCoverMaterial's own documentation.</summary>
		public const string CoverMaterial =
			"<CoverMaterial Code='C2B' Windowable='true'><Name>C2B Stock #28 Cover</Name>" +
			"<Color><Name>White</Name><R>255</R><G>255</G><B>255</B></Color>" +
			"<Color><Name>Blue</Name><R>0</R><G>0</G><B>255</B></Color></CoverMaterial>";

		/// <summary>A legacy format-2 bound book with a pages section and a stock-capable cover.</summary>
		public const string Format2BoundBook =
			"<Project><ID>L2</ID><Name>Legacy book</Name><ProjectType>BoundBook</ProjectType>" +
			"<Section><Name>Pages</Name><Page><PageSize><Width>200</Width><Height>250</Height></PageSize>" +
			"<DefaultResolution>11.811</DefaultResolution></Page>" +
			"<MinPages>20</MinPages><MaxPages>60</MaxPages><PageBinding>StartLeft</PageBinding><GutterWidth>5</GutterWidth></Section>" +
			"<Section><Name>Cover</Name><Page><PageSize><Width>420</Width><Height>260</Height></PageSize>" +
			"<Segment><Name>Spine</Name><Rectangle><Left>200</Left><Top>0</Top><Width>20</Width><Height>260</Height></Rectangle></Segment></Page>" +
			"<StockCover><WindowOption>Required</WindowOption></StockCover><MinPages>0</MinPages><MaxPages>1</MaxPages></Section>" +
			"</Project>";

		/// <summary>A legacy format-1 photobook without GutterWidth, whose cover is personalized or stock.</summary>
		public const string Format1Photobook =
			"<Product ProductType='Photobook' ID='PB1' Name='Photobook'>" +
			"<Page><Dimensions><Width>200</Width><Height>250</Height></Dimensions><Resolution>254</Resolution></Page>" +
			"<MinPageCount>20</MinPageCount><MaxPageCount>80</MaxPageCount>" +
			"<Cover><PersonalizedCover>Available</PersonalizedCover>" +
			"<Dimensions><Width>430</Width><Height>270</Height><TrimLeft>10</TrimLeft><TrimTop>10</TrimTop><TrimRight>10</TrimRight><TrimBottom>10</TrimBottom></Dimensions>" +
			"</Cover></Product>";
	}
}
