using System;
using System.Drawing;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Defines the common dimensional attributes for a page unit, in metric terms
	/// </summary>
	public class PageDimensions
	{
		// Define the rate of acceptable inaccuracy (to account for unit round-tripping): English
		// saves round to ProjectSpec.EnglishSaveRounding decimals of an inch, up to 0.00127 mm.
		private static float Epsilon = 0.002f;

		/// <summary>
		/// Compare two dimension values and compute whether or not they come close to each
		/// other, within a reasonable degree of accuracy
		/// </summary>
		/// <param name="n1">The first value</param>
		/// <param name="n2">The second value</param>
		/// <returns>Returns true if the values are close to the same, else false</returns>
		public static bool IsClose(float n1, float n2)
		{
			// The test is inclusive, so values exactly 0.002 mm apart still count as equal; this
			// absorbs float drift from inch/millimetre round trips.
			return Math.Abs(n1 - n2) <= PageDimensions.Epsilon;
		}

		/// <summary>
		/// Compare two page dimension objects and compute whether or not they come close to each
		/// other, within a reasonable degree of accuracy
		/// </summary>
		/// <param name="Page1">Dimensions for page 1</param>
		/// <param name="Page2">Dimensions for page 2</param>
		/// <returns>Returns true if the values are close to the same, else false</returns>
		public static bool IsClose(PageDimensions Page1, PageDimensions Page2, bool IgnoreTrimBounds)
		{
			// Two null pages count as close and one null page never does, so callers may pass
			// nulls without checking first.
			bool bNull1 = object.ReferenceEquals(Page1, null);
			bool bNull2 = object.ReferenceEquals(Page2, null);
			if (bNull1 && bNull2)
				return true;
			if (bNull1 || bNull2)
				return false;

			if (!IsClose(Page1.nWidth, Page2.nWidth))
				return false;
			if (!IsClose(Page1.nHeight, Page2.nHeight))
				return false;

			// Only width, height and the four trim values take part here; margins are never
			// compared, unlike in Compare.
			if (!IgnoreTrimBounds)
			{
				if (!IsClose(Page1.nTrimLeft, Page2.nTrimLeft))
					return false;
				if (!IsClose(Page1.nTrimTop, Page2.nTrimTop))
					return false;
				if (!IsClose(Page1.nTrimRight, Page2.nTrimRight))
					return false;
				if (!IsClose(Page1.nTrimBottom, Page2.nTrimBottom))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Compare two page dimension objects and compute whether or not they come close to each
		/// other, within a reasonable degree of accuracy
		/// </summary>
		/// <param name="Page1">Dimensions for page 1</param>
		/// <param name="Page2">Dimensions for page 2</param>
		/// <returns>Returns true if the values are close to the same, else false</returns>
		public static bool IsClose(PageDimensions Page1, PageDimensions Page2)
		{
			// This is the strict form, so trim is always included in the comparison.
			return IsClose(Page1, Page2, false);
		}

		/// <summary>
		/// Page width in millimeters
		/// </summary>
		private float nWidth;

		/// <summary>
		/// Page height in millimeters
		/// </summary>
		private float nHeight;

		/// <summary>
		/// Left bleed/trim bounds in millimeters
		/// </summary>
		private float nTrimLeft;

		/// <summary>
		/// Top bleed/trim bounds in millimeters
		/// </summary>
		private float nTrimTop;

		/// <summary>
		/// Right trim bounds in millimeters
		/// </summary>
		private float nTrimRight;

		/// <summary>
		/// Bottom trim bounds in millimeters
		/// </summary>
		private float nTrimBottom;

		/// <summary>
		/// Safe area margin from left side in millimeters
		/// </summary>
		private float nMarginLeft;

		/// <summary>
		/// Safe area margin from top in millimeters
		/// </summary>
		private float nMarginTop;

		/// <summary>
		/// Safe area margin from right side in millimeters
		/// </summary>
		private float nMarginRight;

		/// <summary>
		/// Safe area margin from bottom in millimeters
		/// </summary>
		private float nMarginBottom;

		/// <summary>
		/// Constructor - sets up default landscape letter-sized values
		/// </summary>
		public PageDimensions()
		{
			// The default page is 11 x 8.5 inches, stored in millimetres. Trim and margins stay at
			// zero.
			nWidth = MathSupport.ToMillimeters(11);
			nHeight = MathSupport.ToMillimeters(8.5f);
		}

		/// <summary>
		/// Constructor that sets up a page size (in millimeters)
		/// </summary>
		/// <param name="NewWidth">New width, in millimeters</param>
		/// <param name="NewHeight">New height, in millimeters</param>
		public PageDimensions(float NewWidth, float NewHeight)
		{
			nWidth = NewWidth;
			nHeight = NewHeight;
		}

		/// <summary>
		/// Constructor that sets up a page size (in millimeters)
		/// </summary>
		/// <param name="TargetPage">Size to set up</param>
		public PageDimensions(SizeF TargetPage)
		{
			nWidth = TargetPage.Width;
			nHeight = TargetPage.Height;
		}

		/// <summary>
		/// Constructor that pre-sets all dimensions, using millimeters for all inputs
		/// </summary>
		/// <param name="NewWidth">Page width in millimeters</param>
		/// <param name="NewHeight">Page height in millimeters</param>
		/// <param name="NewTrimLeft">Left bleed/trim bounds in millimeters</param>
		/// <param name="NewTrimTop">Top bleed/trim bounds in millimeters</param>
		/// <param name="NewTrimRight">Right trim bounds in millimeters</param>
		/// <param name="NewTrimBottom">Bottom trim bounds in millimeters</param>
		public PageDimensions(float NewWidth, float NewHeight,
			float NewTrimLeft, float NewTrimTop, float NewTrimRight, float NewTrimBottom)
		{
			nWidth = NewWidth;
			nHeight = NewHeight;
			nTrimLeft = NewTrimLeft;
			nTrimTop = NewTrimTop;
			nTrimRight = NewTrimRight;
			nTrimBottom = NewTrimBottom;
		}

		/// <summary>
		/// Copy constructor - take an existing dimensions object and duplicate its size and trim
		/// </summary>
		/// <param name="Model">Dimensions to copy</param>
		public PageDimensions(PageDimensions Model)
		{
			// Only size and trim are copied. Margins stay at zero, so the copy can differ from the
			// model under Compare and Equals. Use Dup for a full copy. A null model throws.
			nWidth = Model.nWidth;
			nHeight = Model.nHeight;
			nTrimLeft = Model.nTrimLeft;
			nTrimTop = Model.nTrimTop;
			nTrimRight = Model.nTrimRight;
			nTrimBottom = Model.nTrimBottom;
		}

		/// <summary>
		/// Simplified summary of sizes and trim
		/// </summary>
		/// <returns>Returns a senseful string in current culture using current unit system</returns>
		public override string ToString()
		{
			string Description = string.Empty;

			// Non-metric regions scale millimetres by ToDPMM(1) for display. Metric regions use a
			// factor of 1 and show raw millimetres.
			string sUnits = "in";
			float nFactor = MathSupport.ToDPMM(1);
			if (MathSupport.IsMetricRegion)
			{
				sUnits = "mm";
				nFactor = 1;
			}

			// Get the highest trim, they should all be the same but just in case.
			float nHighestTrim = Math.Max(Math.Max(Math.Max(this.nTrimLeft, this.nTrimRight), this.nTrimTop), this.nTrimBottom);
			// Only the largest trim is shown. When any side differs, the label is marked
			// "(Asymmetric)" so the single number is not taken as uniform trim.
			if ((nHighestTrim != this.nTrimLeft) || (nHighestTrim != this.nTrimRight)
				|| (nHighestTrim != this.nTrimTop) || (nHighestTrim != this.nTrimBottom))
				Description = UIFormat.FormatString("Trim {0:0.##} {1} (Asymmetric)", FormatNumber(nHighestTrim * nFactor), sUnits);
			else if (nHighestTrim != 0)
				Description = UIFormat.FormatString("Trim {0:0.##} {1}", FormatNumber(nHighestTrim * nFactor), sUnits);
			else
				Description = "No trim";

			// Both the number and the unit come from the same region check, so a metric page reads
			// like "215.9 mm x 279.4 mm - No trim".
			return UIFormat.FormatString("{0:0.##} {3} x {1:0.##} {3} - {2}",
				FormatNumber(nWidth * nFactor), FormatNumber(nHeight * nFactor), Description, sUnits);
		}

		private string FormatNumber(float n)
		{
			// In non-metric regions, whole numbers print without decimals and other values are
			// tried as common fractions. Metric regions always fall through to two decimals.
			if (!MathSupport.IsMetricRegion)
			{
				int nRounded = (int)Math.Round(n);
				// Values within 0.01 of a whole number print as that integer. For example, 10.996
				// prints as "11".
				if(Math.Abs(n - nRounded) < 0.01f)
					return string.Format ("{0}", nRounded);

				// retry using fractions, if practical
				int i = (int)Math.Floor(n);
				float fractional = n - i;

				// Coarse denominators are tried first, so 0.5 prints as "1/2" rather than "8/16".
				// If no sixteenth fits, the value falls back to decimals.
				string sStringFraction = FormatFraction(fractional, 2);
				if(string.IsNullOrEmpty (sStringFraction))
					sStringFraction = FormatFraction(fractional, 4);
				if(string.IsNullOrEmpty (sStringFraction))
					sStringFraction = FormatFraction(fractional, 8);
				if(string.IsNullOrEmpty (sStringFraction))
					sStringFraction = FormatFraction(fractional, 16);

				if(!string.IsNullOrEmpty(sStringFraction))
				{
					// A fraction with no whole part is printed alone, so 0.25 prints as "1/4" and
					// not "0 1/4".
					if(i != 0)
						return string.Format ("{0} {1}", i, sStringFraction);
					return sStringFraction;
				}
			}
			
			return UIFormat.FormatString ("{0:0.##}", n);
		}

		/// <summary>
		/// Returns "n/d" when Target * Denominator is within 0.02 of an integer, and empty
		/// otherwise. For example, 0.375 * 8 = 3.0 gives "3/8".
		/// </summary>
		private string FormatFraction(float Target, int Denominator)
		{
			float fTemp = Target * Denominator;
			// Rounding can reach the denominator itself (0.999 * 2 rounds to 2, giving "2/2"). The
			// whole-number check in FormatNumber catches that first.
			int nNumerator = (int)Math.Round(fTemp);
			if(Math.Abs(fTemp - nNumerator) < 0.02f)
			{
				return string.Format ("{0}/{1}", nNumerator, Denominator);
			}
			return string.Empty;
		}

		/// <summary>
		/// Multiply all of the dimensions by the bias given, such that all dimensions
		/// are proportional to the source dimension
		/// </summary>
		/// <param name="Factor">Factor to scale all dimensions</param>
		public void Scale(float Factor)
		{
			this.Scale(Factor, Factor);
		}
		
		/// <summary>
		/// Multiply all of the dimensions by the bias given, such that all dimensions are scaled to the x-bias and y-bias factors given.
		/// </summary>
		/// <param name="ScaleX">X-Bias scale factor</param>
		/// <param name="ScaleY">Y-Bias scale factor</param>
		public void Scale(float ScaleX, float ScaleY)
		{
			// Horizontal quantities (width, left and right trim, left and right margins) use
			// ScaleX; vertical quantities use ScaleY.
			nWidth *= ScaleX;
			nHeight *= ScaleY;

			nTrimLeft *= ScaleX;
			nTrimRight *= ScaleX;

			nTrimTop *= ScaleY;
			nTrimBottom *= ScaleY;

			nMarginLeft *= ScaleX;
			nMarginRight *= ScaleX;

			nMarginTop *= ScaleY;
			nMarginBottom *= ScaleY;
		}

		/// <summary>
		/// Compares two PageDimensions equality
		/// </summary>
		/// <param name="obj">Object pointer to compare</param>
		/// <returns>True if they are close enough to each other</returns>
		public override bool Equals(object obj)
		{
			// Null and any object that is not a PageDimensions yield false through Compare.
			return this.Compare(obj as PageDimensions);
		}

		/// <summary>
		/// A null left side is handled here because x.Equals would otherwise throw. A null right
		/// side reaches Compare, which returns false.
		/// </summary>
		public static bool operator ==(PageDimensions x, PageDimensions y)
		{
			// I know this looks a little odd, but it allows one to compare a null object with a filled object without errors
			// and does simple reference compare on the content if null
			bool bNullX = object.ReferenceEquals (x, null);
			bool bNullY = object.ReferenceEquals (y, null);
			if(bNullX && bNullY)
			{
				return true;
			}
			else if(bNullX)
			{
				return false;
			}

			return x.Equals(y);
		}

		public static bool operator !=(PageDimensions x, PageDimensions y)
		{
			return !(x == y);
		}

		/// <summary>
		/// Compute a projected hashing for the PageDimensions
		/// </summary>
		/// <returns>Hashing value</returns>
		public override int GetHashCode()
		{
			// Values are truncated to hundredths of a millimetre. Two pages that Equals treats as
			// close can still hash differently across a 0.01 boundary, and margins are not hashed
			// at all.
			int nHash = (int)(this.nWidth * 100.0f);
			nHash = (nHash << 1) ^ (int)(this.nHeight * 100.0f);
			nHash = (nHash << 1) ^ (int)(this.nTrimLeft * 100.0f);
			nHash = (nHash << 1) ^ (int)(this.nTrimTop * 100.0f);
			nHash = (nHash << 1) ^ (int)(this.nTrimRight * 100.0f);
			nHash = (nHash << 1) ^ (int)(this.nTrimBottom * 100.0f);
			return nHash;
		}

		/// <summary>
		/// Compares the class with another object to see if they would be treated identically (close enough for this zero-length tests
		/// </summary>
		/// <param name="pd">Dimensions to compare with</param>
		/// <returns>True if all dimensions are close to each other, else false</returns>
		public bool Compare(PageDimensions pd)
		{
			// Unlike IsClose, every field is compared here, including all four margins.
			if (object.ReferenceEquals (pd, null))
			{
				return false;
			}

			// Make sure all dimensions match first
			if (!PageDimensions.IsClose(pd.nWidth, this.nWidth))
				return false;
			if (!PageDimensions.IsClose(pd.nHeight, this.nHeight))
				return false;
			if (!PageDimensions.IsClose(pd.nTrimLeft, this.nTrimLeft))
				return false;
			if (!PageDimensions.IsClose(pd.nTrimTop, this.nTrimTop))
				return false;
			if (!PageDimensions.IsClose(pd.nTrimRight, this.nTrimRight))
				return false;
			if (!PageDimensions.IsClose(pd.nTrimBottom, this.nTrimBottom))
				return false;
			if (!PageDimensions.IsClose(pd.nMarginLeft, this.nMarginLeft))
				return false;
			if (!PageDimensions.IsClose(pd.nMarginTop, this.nMarginTop))
				return false;
			if (!PageDimensions.IsClose(pd.nMarginRight, this.nMarginRight))
				return false;
			if (!PageDimensions.IsClose(pd.nMarginBottom, this.nMarginBottom))
				return false;

			return true;
		}

		/// <summary>
		/// Duplicate a PageDimensions object to an information-equal copy
		/// </summary>
		/// <returns>A PageDimensions object value-equal to this one</returns>
		public PageDimensions Dup()
		{
			// Handle basic size copy
			PageDimensions Copy = new PageDimensions(nWidth, nHeight);

			// Handle margin and trim copy
			Copy.nTrimLeft = nTrimLeft;
			Copy.nTrimTop = nTrimTop;
			Copy.nTrimRight = nTrimRight;
			Copy.nTrimBottom = nTrimBottom;

			Copy.nMarginLeft = nMarginLeft;
			Copy.nMarginTop = nMarginTop;
			Copy.nMarginRight = nMarginRight;
			Copy.nMarginBottom = nMarginBottom;
			return Copy;
		}

		/// <summary>
		/// Updates the bleed and trim dimensions of the page
		/// </summary>
		/// <param name="NewLeft">New left bleed</param>
		/// <param name="NewTop">New top bleed</param>
		/// <param name="NewRight">New right bleed</param>
		/// <param name="NewBottom">New bottom bleed</param>
		public void SetTrim(float NewLeft, float NewTop, float NewRight, float NewBottom)
		{
			nTrimLeft = NewLeft;
			nTrimTop = NewTop;
			nTrimRight = NewRight;
			nTrimBottom = NewBottom;
		}

		/// <summary>
		/// Updates the bleed and trim dimensions of the page
		/// </summary>
		/// <param name="Model">PageDimensions to copy trim from</param>
		public void SetTrim(PageDimensions Model)
		{
			// Values are copied through the Model's properties, so a null Model throws.
			this.nTrimLeft = Model.TrimLeft;
			this.nTrimTop = Model.TrimTop;
			this.nTrimRight = Model.TrimRight;
			this.nTrimBottom = Model.TrimBottom;
		}

		/// <summary>
		/// Updates the bleed and trim dimensions of the page, in english units
		/// </summary>
		/// <param name="NewLeft">New left bleed</param>
		/// <param name="NewTop">New top bleed</param>
		/// <param name="NewRight">New right bleed</param>
		/// <param name="NewBottom">New bottom bleed</param>
		public void SetTrimInches(float NewLeft, float NewTop, float NewRight, float NewBottom)
		{
			// The inputs are in inches, while the stored fields are always in millimetres.
			nTrimLeft = MathSupport.ToMillimeters(NewLeft);
			nTrimTop = MathSupport.ToMillimeters(NewTop);
			nTrimRight = MathSupport.ToMillimeters(NewRight);
			nTrimBottom = MathSupport.ToMillimeters(NewBottom);
		}

		/// <summary>
		/// Updates the safe margin dimensions of the page
		/// </summary>
		/// <param name="NewLeft">New left margin</param>
		/// <param name="NewTop">New top margin</param>
		/// <param name="NewRight">New right margin</param>
		/// <param name="NewBottom">New bottom margin</param>
		public void SetMargin(float NewLeft, float NewTop, float NewRight, float NewBottom)
		{
			nMarginLeft = NewLeft;
			nMarginTop = NewTop;
			nMarginRight = NewRight;
			nMarginBottom = NewBottom;
		}

		/// <summary>
		/// Updates the safe margin dimensions of the page
		/// </summary>
		/// <param name="Model">PageDimensions to copy margin from</param>
		public void SetMargin(PageDimensions Model)
		{
			this.nMarginLeft = Model.MarginLeft;
			this.nMarginTop = Model.MarginTop;
			this.nMarginRight = Model.MarginRight;
			this.nMarginBottom = Model.MarginBottom;
		}

		/// <summary>
		/// Updates the safe margin dimensions of the page, in english units
		/// </summary>
		/// <param name="NewLeft">New left margin</param>
		/// <param name="NewTop">New top margin</param>
		/// <param name="NewRight">New right margin</param>
		/// <param name="NewBottom">New bottom margin</param>
		public void SetMarginInches(float NewLeft, float NewTop, float NewRight, float NewBottom)
		{
			// The inputs are in inches, while the stored fields are always in millimetres.
			nMarginLeft = MathSupport.ToMillimeters(NewLeft);
			nMarginTop = MathSupport.ToMillimeters(NewTop);
			nMarginRight = MathSupport.ToMillimeters(NewRight);
			nMarginBottom = MathSupport.ToMillimeters(NewBottom);
		}

		/// <summary>
		/// Flips the page dimensions to match a 90-degree rotation
		/// </summary>
		public virtual void Flip()
		{
			float fTemp;

			// Flip width and height
			fTemp = this.nWidth;
			// After this step, old width becomes height, left pairs with top and right pairs with
			// bottom. Calling Flip twice restores the original values.
			this.nWidth = this.nHeight;
			this.nHeight = fTemp;

			// Flip trim left and top, and trim right and bottom
			fTemp = this.nTrimLeft;
			this.nTrimLeft = this.nTrimTop;
			this.nTrimTop = fTemp;

			fTemp = this.nTrimRight;
			this.nTrimRight = this.nTrimBottom;
			this.nTrimBottom = fTemp;

			// Flip margin left and top, and margin right and bottom
			fTemp = this.nMarginLeft;
			this.nMarginLeft = this.nMarginTop;
			this.nMarginTop = fTemp;

			fTemp = this.nMarginRight;
			this.nMarginRight = this.nMarginBottom;
			this.nMarginBottom = fTemp;
		}

		/// <summary>
		/// Publish page dimensions as a size structure (simplified accessor)
		/// </summary>
		public SizeF Size
		{
			get { return new SizeF(this.nWidth, this.nHeight); }
		}

		/// <summary>
		/// Page width in millimeters
		/// </summary>
		public float Width { get { return nWidth; } }

		/// <summary>
		/// Page height in millimeters
		/// </summary>
		public float Height { get { return nHeight; } }

		/// <summary>
		/// Left bleed/trim width in millimeters
		/// </summary>
		public float TrimLeft { get { return nTrimLeft; } }

		/// <summary>
		/// Top bleed/trim width in millimeters
		/// </summary>
		public float TrimTop { get { return nTrimTop; } }

		/// <summary>
		/// Right bleed/trim width in millimeters
		/// </summary>
		public float TrimRight { get { return nTrimRight; } }

		/// <summary>
		/// Bottom bleed/trim width in millimeters
		/// </summary>
		public float TrimBottom { get { return nTrimBottom; } }

		/// <summary>
		/// Left safe margin width in millimeters
		/// </summary>
		public float MarginLeft { get { return nMarginLeft; } }

		/// <summary>
		/// Top safe margin width in millimeters
		/// </summary>
		public float MarginTop { get { return nMarginTop; } }

		/// <summary>
		/// Right safe margin width in millimeters
		/// </summary>
		public float MarginRight { get { return nMarginRight; } }

		/// <summary>
		/// Bottom safe margin width in millimeters
		/// </summary>
		public float MarginBottom { get { return nMarginBottom; } }

		/// <summary>
		/// Simplified access to page aspect ratio
		/// </summary>
		public float AspectRatio { get { return nWidth / nHeight; } }

		/// <summary>
		/// Determines if this page has a different trim boundary than its rendering boundary
		/// </summary>
		public bool HasTrim { get { return this.PageBounds != this.TrimBounds; } }

		/// <summary>
		/// Boundaries of the page itself
		/// </summary>
		public RectangleF PageBounds { get { return new RectangleF(0.0f, 0.0f, nWidth, nHeight); } }

		/// <summary>
		/// Boundaries of the page that will be actually trimmed off
		/// </summary>
		public RectangleF TrimBounds
		{
			get
			{
				RectangleF rc = this.PageBounds;
				// The trim is inset from the page edges. If total trim exceeds the page size, the
				// whole page is returned instead of a negative rectangle.
				rc.X += nTrimLeft;
				rc.Y += nTrimTop;
				rc.Width -= (nTrimLeft + nTrimRight);
				rc.Height -= (nTrimTop + nTrimBottom);
				
				if(rc.Width < 0.0f || rc.Height < 0.0f)
					return this.PageBounds;
				return rc;
			}
		}

		/// <summary>
		/// Boundaries of the page that will be trimmed off, left page
		/// </summary>
		public RectangleF TrimBoundsLeft
		{
			get
			{
				RectangleF rc = this.PageBounds;
				// This currently yields the same rectangle as TrimBounds.
				rc.X += nTrimLeft;
				rc.Y += nTrimTop;
				rc.Width -= (nTrimLeft + nTrimRight);
				rc.Height -= (nTrimTop + nTrimBottom);
				
				if(rc.Width < 0.0f || rc.Height < 0.0f)
					return this.PageBounds;
				return rc;
			}
		}

		/// <summary>
		/// Boundaries of the page that will be trimmed off, right page
		/// </summary>
		public RectangleF TrimBoundsRight
		{
			get
			{
				RectangleF rc = this.PageBounds;
				// This is offset by the right trim rather than the left, mirroring the layout for
				// a facing page. The width still subtracts both sides.
				rc.X += nTrimRight;
				rc.Y += nTrimTop;
				rc.Width -= (nTrimLeft + nTrimRight);
				rc.Height -= (nTrimTop + nTrimBottom);
				
				if(rc.Width < 0.0f || rc.Height < 0.0f)
					return this.PageBounds;
				return rc;
			}
		}

		/// <summary>
		/// Loads this object from an XML element
		/// </summary>
		/// <param name="xmlThis">XMLElement to read from</param>
		public virtual void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		/// <summary>
		/// Loads this object from an XML element
		/// </summary>
		/// <param name="xmlThis">XMLElement to read from</param>
		/// <param name="ConvertToMetric">True to convert from inch-based dimensions to metric, false to skip</param>
		public virtual void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			// A missing element reads as 0, so an absent Width or Height leaves a zero-sized page.
			this.nWidth = XmlSupport.ReadText(xmlThis, "Width", 0.0f);
			this.nHeight = XmlSupport.ReadText(xmlThis, "Height", 0.0f);
			this.nTrimLeft = XmlSupport.ReadText(xmlThis, "TrimLeft", 0.0f);
			this.nTrimTop = XmlSupport.ReadText(xmlThis, "TrimTop", 0.0f);
			this.nTrimRight = XmlSupport.ReadText(xmlThis, "TrimRight", 0.0f);
			this.nTrimBottom = XmlSupport.ReadText(xmlThis, "TrimBottom", 0.0f);
			this.nMarginLeft = XmlSupport.ReadText(xmlThis, "MarginLeft", 0.0f);
			this.nMarginTop = XmlSupport.ReadText(xmlThis, "MarginTop", 0.0f);
			this.nMarginRight = XmlSupport.ReadText(xmlThis, "MarginRight", 0.0f);
			this.nMarginBottom = XmlSupport.ReadText(xmlThis, "MarginBottom", 0.0f);

			// Conversion happens after every value is read, so inch files become millimetres in
			// memory.
			if (ConvertToMetric)
			{
				this.nWidth = MathSupport.ToMillimeters(this.nWidth);
				this.nHeight = MathSupport.ToMillimeters(this.nHeight);
				this.nTrimLeft = MathSupport.ToMillimeters(this.nTrimLeft);
				this.nTrimTop = MathSupport.ToMillimeters(this.nTrimTop);
				this.nTrimRight = MathSupport.ToMillimeters(this.nTrimRight);
				this.nTrimBottom = MathSupport.ToMillimeters(this.nTrimBottom);
				this.nMarginLeft = MathSupport.ToMillimeters(this.nMarginLeft);
				this.nMarginTop = MathSupport.ToMillimeters(this.nMarginTop);
				this.nMarginRight = MathSupport.ToMillimeters(this.nMarginRight);
				this.nMarginBottom = MathSupport.ToMillimeters(this.nMarginBottom);
			}
		}

		/// <summary>
		/// Persists this object to an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to write to</param>
		public virtual void SaveToXml(XmlElement xmlThis)
		{
			this.SaveToXml (xmlThis, false);
		}

		/// <summary>
		/// Persists this object to an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to write to</param>
		/// <param name="UseEnglishUnits">Indicates whether or not to write persistent storage as english units</param>
		public virtual void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			if (UseEnglishUnits)
			{
				// Inch output is rounded by ProjectSpec.EnglishSaveRounding, so a
				// metric-to-inch-to-metric round trip may drift. IsClose's tolerance is meant to
				// absorb small differences.
				int nRounding = ProjectSpec.EnglishSaveRounding;
				XmlSupport.WriteText(xmlThis, "Width", PersistentFormat.ToString(MathSupport.ToInches(nWidth, nRounding)));
				XmlSupport.WriteText(xmlThis, "Height", PersistentFormat.ToString(MathSupport.ToInches(nHeight, nRounding)));
				XmlSupport.WriteText(xmlThis, "TrimLeft", PersistentFormat.ToString(MathSupport.ToInches(nTrimLeft, nRounding)));
				XmlSupport.WriteText(xmlThis, "TrimTop", PersistentFormat.ToString(MathSupport.ToInches(nTrimTop, nRounding)));
				XmlSupport.WriteText(xmlThis, "TrimRight", PersistentFormat.ToString(MathSupport.ToInches(nTrimRight, nRounding)));
				XmlSupport.WriteText(xmlThis, "TrimBottom", PersistentFormat.ToString(MathSupport.ToInches(nTrimBottom, nRounding)));
				XmlSupport.WriteText(xmlThis, "MarginLeft", PersistentFormat.ToString(MathSupport.ToInches(nMarginLeft, nRounding)));
				XmlSupport.WriteText(xmlThis, "MarginTop", PersistentFormat.ToString(MathSupport.ToInches(nMarginTop, nRounding)));
				XmlSupport.WriteText(xmlThis, "MarginRight", PersistentFormat.ToString(MathSupport.ToInches(nMarginRight, nRounding)));
				XmlSupport.WriteText(xmlThis, "MarginBottom", PersistentFormat.ToString(MathSupport.ToInches(nMarginBottom, nRounding)));
			}
			else
			{
				// Metric output writes the raw millimetre values without rounding.
				XmlSupport.WriteText(xmlThis, "Width", PersistentFormat.ToString(nWidth));
				XmlSupport.WriteText(xmlThis, "Height", PersistentFormat.ToString(nHeight));
				XmlSupport.WriteText(xmlThis, "TrimLeft", PersistentFormat.ToString(nTrimLeft));
				XmlSupport.WriteText(xmlThis, "TrimTop", PersistentFormat.ToString(nTrimTop));
				XmlSupport.WriteText(xmlThis, "TrimRight", PersistentFormat.ToString(nTrimRight));
				XmlSupport.WriteText(xmlThis, "TrimBottom", PersistentFormat.ToString(nTrimBottom));
				XmlSupport.WriteText(xmlThis, "MarginLeft", PersistentFormat.ToString(nMarginLeft));
				XmlSupport.WriteText(xmlThis, "MarginTop", PersistentFormat.ToString(nMarginTop));
				XmlSupport.WriteText(xmlThis, "MarginRight", PersistentFormat.ToString(nMarginRight));
				XmlSupport.WriteText(xmlThis, "MarginBottom", PersistentFormat.ToString(nMarginBottom));
			}
		}
	}
}
