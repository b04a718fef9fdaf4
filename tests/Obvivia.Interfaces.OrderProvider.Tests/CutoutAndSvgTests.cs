/*
 * Tests that cutouts built from SVG elements keep their bounds through loading, saving, reloading
 * and cloning, and that SVG path data becomes the expected GraphicsPath, covering repeated
 * arguments, numbers that start with a period, arcs, closing and relative moves. They also check
 * that the CSS tokenizer reads each kind of token and gives back what it fails to read. Two shape
 * providers and the MathSupport conversions, clamps and line test are covered as well. Most
 * geometry checks compare path bounds through TestXml helpers.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using Obvivia.Interfaces.OrderProvider.SVG;
using Xunit;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>Cutouts, SVG path data, the CSS tokenizer, shape providers and math helpers.</summary>
	public class CutoutAndSvgTests
	{
		/// <summary>
		/// Wraps the path data in a path element, loads it into a new SVGPathProvider and returns
		/// the path it builds, so each test can state its input as a plain d string.
		/// </summary>
		static GraphicsPath SvgPath(string PathData)
		{
			SVGPathProvider Provider = new SVGPathProvider();
			Provider.LoadFromXml(TestXml.Parse("<path d='" + PathData + "'/>"));
			return Provider.CreatePath();
		}

		[Fact]
		public void CutoutLoadsSvgShapesAndSavesThemAsGraphicsPathElements()
		{
			XmlElement xmlCutout = TestXml.Parse("<Cutout><OffsetLeft>10</OffsetLeft><XResolution>2</XResolution><YResolution>2</YResolution><svgelements>" +
				"<circle cx='20' cy='20' r='10'/><ellipse cx='100' cy='40' rx='20' ry='10'/>" +
				"<polygon points='0,60 40,60 40,80'/><path d='M60 60 L80 60 L80 90 Z'/></svgelements></Cutout>");
			Cutout Shape = new Cutout();
			Shape.LoadFromXml(xmlCutout);
			// Each point p maps to (p + origin) / resolution.
			RectangleF rcExpected = new RectangleF(5f, 5f, 60f, 40f);
			// The shapes span x 0 to 120 and y 10 to 90; adding OffsetLeft 10 and dividing by
			// resolution 2 gives x 5 to 65 and y 5 to 45, which is the expected rectangle.
			TestXml.AssertClose(rcExpected, TestXml.Bounds(Shape.GetGraphicsPath()));

			// Runs the save and reload once for each value of the bEnglish flag, and the bounds
			// must match both times.
			foreach (bool bEnglish in new[] { false, true })
			{
				XmlElement xmlSaved = TestXml.NewRoot("Cutout");
				Shape.SaveToXml(xmlSaved, bEnglish);
				// On saving, the circle and the ellipse both become gpellipse, the polygon becomes
				// gppolygon and the path becomes gppath, in source order.
				Assert.Equal(new[] { "gpellipse", "gpellipse", "gppolygon", "gppath" },
					xmlSaved.SelectSingleNode("gpelements").ChildNodes.Cast<XmlNode>().Select(n => n.Name));
				Cutout Reloaded = new Cutout();
				Reloaded.LoadFromXml(xmlSaved, bEnglish);
				TestXml.AssertClose(rcExpected, TestXml.Bounds(Reloaded.GetGraphicsPath()));
			}
			// The clone must keep the same geometry as the cutout it came from.
			TestXml.AssertClose(rcExpected, TestXml.Bounds(((Cutout)Shape.Clone()).GetGraphicsPath()));
		}

		[Fact]
		public void SvgPathDataBecomesAGraphicsPath()
		{
			// H, V, a relative h and z trace a 10 by 20 box from the origin.
			TestXml.AssertClose(new RectangleF(0f, 0f, 10f, 20f), TestXml.Bounds(SvgPath("M0,0 H10 V20 h-10 z")));
			// Curves are flattened to within a quarter unit.
			RectangleF rcCurve = TestXml.Bounds(SvgPath("M0 0 Q10 -10 20 0"));
			Assert.Equal(20f, rcCurve.Width);
			// The quadratic curve from (0,0) through control (10,-10) to (20,0) peaks at y -5 when
			// t is 0.5, and its flattened form may fall short of that by up to a quarter unit.
			Assert.InRange(rcCurve.Top, -5f, -4.75f);
			// A sweep of radius 10 from (0,10) to (20,10) is the half circle around (10,10), whose
			// top is at y 0.
			RectangleF rcArc = TestXml.Bounds(SvgPath("M0 10 A10 10 0 0 1 20 10"));
			Assert.Equal(20f, rcArc.Width, 2);
			Assert.InRange(rcArc.Top, 0f, 0.25f);
		}

		[Fact]
		public void ArcWithAZeroRadiusIsALineAndArcToItsStartIsLeftOut()
		{
			// The arc with an x radius of 0 becomes a straight line to (10,0), and the second arc
			// ends where it starts, so it adds no points.
			using (GraphicsPath gpPath = SvgPath("M0 0 A0 5 0 0 1 10 0 A5 5 0 0 1 10 0"))
				Assert.Equal(new[] { new PointF(0f, 0f), new PointF(10f, 0f) }, gpPath.PathPoints);
		}

		[Fact]
		public void RepeatedArgumentsRepeatTheCommand()
		{
			using (GraphicsPath gpPath = SvgPath("M0 0 L10 0 10 10 Z"))
			{
				// The extra coordinate pair after L draws a second line, and Z only marks the last
				// point without adding one.
				Assert.Equal(new[] { new PointF(0f, 0f), new PointF(10f, 0f), new PointF(10f, 10f) }, gpPath.PathPoints);
				// Masks out the CloseSubpath bit of the last point type, since other type bits may
				// be set with it.
				Assert.Equal((byte)PathPointType.CloseSubpath, (byte)(gpPath.PathTypes.Last() & (byte)PathPointType.CloseSubpath));
			}
			// Repeated relative pairs are taken from the current point, so l10 0 0 10 ends at
			// (10,10).
			TestXml.AssertClose(new RectangleF(0f, 0f, 10f, 10f), TestXml.Bounds(SvgPath("m0 0 l10 0 0 10 z")));
			// Pairs after a move are drawn as lines, giving a box from (10,10) to (20,20).
			TestXml.AssertClose(new RectangleF(10f, 10f, 10f, 10f), TestXml.Bounds(SvgPath("M10 10 20 20")));
		}

		[Fact]
		public void NumbersMayStartWithTheirPeriod()
		{
			TestXml.AssertClose(new RectangleF(0f, 0f, 0.5f, 0.5f), TestXml.Bounds(SvgPath("M0 0 L.5 .5")));
			// The second period starts a new number, so 1.5.5 is read as 1.5 followed by .5.
			TestXml.AssertClose(new RectangleF(0f, 0f, 1.5f, 0.5f), TestXml.Bounds(SvgPath("M0 0 L1.5.5")));
		}

		[Fact]
		public void PathThatGoesOutAndBackKeepsBothLines()
		{
			// The third line returns to the origin, and the line down to (0,10) must still follow
			// it.
			TestXml.AssertClose(new RectangleF(0f, 0f, 10f, 10f), TestXml.Bounds(SvgPath("M0 0 L10 0 L0 0 L0 10")));
		}

		[Fact]
		public void PolygonPointsMaySeparateTheirNumbersWithCommasOrWhitespace()
		{
			PointF[] ptsFirst = null;
			// The three spellings put commas between pairs, whitespace everywhere, or commas
			// everywhere.
			foreach (string sPoints in new[] { "0,0 10,0 10,10", "0 0 10 0 10 10", "0,0,10,0,10,10" })
			{
				Cutout Shape = new Cutout();
				Shape.LoadFromXml(TestXml.Parse("<Cutout><XResolution>1</XResolution><YResolution>1</YResolution><svgelements><polygon points='" + sPoints + "'/></svgelements></Cutout>"));
				PointF[] ptsPolygon;
				using (GraphicsPath gpPolygon = Shape.GetGraphicsPath())
					ptsPolygon = gpPolygon.PathPoints;
				// Keeps the first result as the reference that each later separator style must
				// match.
				ptsFirst = ptsFirst ?? ptsPolygon;
				Assert.Equal(ptsFirst, ptsPolygon);
			}
			// libgdiplus repeats the first point to close the polygon.
			Assert.Equal(new[] { new PointF(0f, 0f), new PointF(10f, 0f), new PointF(10f, 10f) }, ptsFirst.Take(3));
		}

		[Fact]
		public void RelativeMoveAfterCloseStartsFromTheSubpathStart()
		{
			// After z the current point goes back to the subpath start (0,0), so m5 5 moves to
			// (5,5); the triangle's first three points are skipped.
			using (GraphicsPath gpPath = SvgPath("M0 0 L10 0 L10 10 z m5 5 l1 0"))
			{
				Assert.Equal(new[] { new PointF(5f, 5f), new PointF(6f, 5f) }, gpPath.PathPoints.Skip(3));
			}
		}

		[Fact]
		public void CssParserTokenizesItsInput()
		{
			CSSParser Parser = new CSSParser("  -1.5e2 font-size: 'a \\'b' !important #ff8000 #abc url(");

			// A read that fails gives its characters back, the first read too.
			Assert.False(Parser.ParseChar('+'));
			// Leading whitespace is skipped, and the sign and exponent are both read, so -1.5e2
			// gives -150.
			Assert.Equal(-150f, Parser.ParseNumber());
			Assert.Equal("font-size", Parser.ParseSymbol());
			// The failed read for ';' leaves the colon in place for the next call.
			Assert.False(Parser.ParseChar(';'));
			Assert.True(Parser.ParseChar(':'));
			// The escaped quote inside the single-quoted literal comes back as a plain quote.
			Assert.Equal("a 'b", Parser.ParseLiteral());
			Assert.True(Parser.ParseImportant());
			Color clrFound = Color.Empty;
			Assert.True(Parser.ParseColor(ref clrFound));
			Assert.Equal(Color.FromArgb(255, 128, 0), clrFound);
			Assert.True(Parser.ParseColor(ref clrFound));
			// The three-digit form doubles each digit, so #abc gives aa, bb and cc.
			Assert.Equal(Color.FromArgb(0xaa, 0xbb, 0xcc), clrFound);
			// At url( there is no number to read, so ParseNumber returns NaN instead of throwing.
			Assert.True(float.IsNaN(Parser.ParseNumber()));
			// The pattern must match exactly; uri( fails and leaves url( to be read next.
			Assert.False(Parser.ParsePattern("uri("));
			Assert.True(Parser.ParsePattern("url("));
			Assert.True(Parser.EOS);
		}

		[Fact]
		public void CssParserLeavesUnitsAndOddColoursAndEndsAnOpenLiteral()
		{
			// The unit after a number is left for ParseSymbol, a four-digit hex colour is refused
			// and left unread, and a literal with no closing quote ends at the end of the input.
			CSSParser Parser = new CSSParser("12em #ff80 'open");
			Assert.Equal(12f, Parser.ParseNumber());
			Assert.Equal("em", Parser.ParseSymbol());
			Color clrFound = Color.Empty;
			Assert.False(Parser.ParseColor(ref clrFound));
			Assert.True(Parser.ParsePattern("#ff80"));
			Assert.Equal("open", Parser.ParseLiteral());
			Assert.True(Parser.EOS);
		}

		[Fact]
		public void ShapeProvidersFillTheirRectangle()
		{
			RectangleF rcShape = new RectangleF(1f, 2f, 30f, 40f);

			// Both providers must cover exactly the rectangle they are given.
			TestXml.AssertClose(rcShape, TestXml.Bounds(new EllipsePathProvider(rcShape).CreatePath()));
			TestXml.AssertClose(rcShape, TestXml.Bounds(new RectanglePathProvider(rcShape).CreatePath()));
		}

		[Fact]
		public void MathSupportConvertsUnitsAndMeasuresGeometry()
		{
			// 8.5 inches at 25.4 mm per inch is 215.9 mm.
			Assert.Equal(215.9f, MathSupport.ToMillimeters(8.5f), 3);
			// 100 mm is 3.937 inches, rounded to the 2 decimals asked for.
			Assert.Equal(3.94f, MathSupport.ToInches(100f, 2));
			Assert.Equal(new RectangleF(1f, 2f, 3f, 4f), MathSupport.ToInches(MathSupport.ToMillimeters(new RectangleF(1f, 2f, 3f, 4f)), 4));
			Assert.Equal(300f, MathSupport.ToDPI(MathSupport.ToDPMM(300f)), 3);
			// Gives the power of two at or above the input rather than the logarithm: 5 gives 8,
			// and 8 stays 8.
			Assert.Equal(8, MathSupport.Log2RoundUp(5));
			Assert.Equal(8, MathSupport.Log2RoundUp(8));
			Assert.Equal(5f, MathSupport.Distance(new PointF(0f, 0f), new PointF(3f, 4f)));
			// A factor above 1 extrapolates: 10 + 1.5 × (20 - 10) = 25.
			Assert.Equal(25f, MathSupport.Lerp(10f, 20f, 1.5f));
			Assert.Equal(255, MathSupport.ClampToByte(300.0));
			Assert.Equal(2, MathSupport.Clamp(5, 0, 2));
			Assert.Equal(90f, MathSupport.RadiansToDegress(MathSupport.DegressToRadians(90f)), 3);
			// The widths differ by 0.05, which is within the 0.1 tolerance.
			Assert.True(MathSupport.AlmostEqual(new SizeF(1f, 1f), new SizeF(1.05f, 1f), 0.1f));
		}

		[Fact]
		public void PointNearALineIsWithinASquareEndedBandAroundIt()
		{
			PointF ptStart = new PointF(10f, 10f);
			PointF ptEnd = new PointF(0f, 0f);

			// (5,6) is |5 - 6| / √2 ≈ 0.71 from the line y = x, inside width 1, while (5,7) is
			// about 1.41 away.
			Assert.True(MathSupport.IsCloseToLine(new PointF(5f, 6f), ptStart, ptEnd, 1f));
			Assert.False(MathSupport.IsCloseToLine(new PointF(5f, 7f), ptStart, ptEnd, 1f));
			// (10.5,10.5) is 0.71 past the end point along the line and still counts; (12,12) is
			// about 2.83 past it.
			Assert.True(MathSupport.IsCloseToLine(new PointF(10.5f, 10.5f), ptStart, ptEnd, 1f));
			Assert.False(MathSupport.IsCloseToLine(new PointF(12f, 12f), ptStart, ptEnd, 1f));
			// Start and end are the same point here, and a point 0.71 from it still counts.
			Assert.True(MathSupport.IsCloseToLine(new PointF(0.5f, -0.5f), ptEnd, ptEnd, 1f));
		}
	}
}
