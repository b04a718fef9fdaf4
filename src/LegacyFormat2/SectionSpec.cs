using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Xml;
using System.Windows.Forms;

namespace Obvivia.Interfaces.OrderProvider.LegacyFormat2
{
	/// <summary>
	/// This is a utility class for specifying a section of pages that are part of a larger project.
	/// Sections can represent a cover of a book, chapters, or any other concept of grouping pages.
	/// Sections have a name, number of pages, supported page sizes, and page binding type.
	/// </summary>
	public class SectionSpec
	{
		protected string sName;
		protected PageSpec objPage;
		protected StockCoverSpec objStockCover;
		protected int nMinPages;
		protected int nMaxPages;
		protected PageBinding nPageBinding;
		protected float nGutterWidth;
		protected bool bSupportsTemplateAutofill;
		protected bool bSupportsPhotoAutofill;
		protected bool bReadOnly;

		/// <summary>
		/// Constructs a default SectionSpec.
		/// </summary>
		public SectionSpec()
		{
			this.sName = string.Empty;
			this.objPage = new PageSpec();
			this.objStockCover = null;
			this.nMinPages = 0;
			this.nMaxPages = int.MaxValue;
			this.nPageBinding = PageBinding.None;
			this.nGutterWidth = 0.0F;
			this.bSupportsTemplateAutofill = false;
			this.bSupportsPhotoAutofill = false;
			this.bReadOnly = false;
		}

		/// <summary>
		/// Constructs a SectionSpec specifying the name, number of pages, and page binding type.
		/// </summary>
		/// <param name="Name">The name of the section.</param>
		/// <param name="MinPages">The minimum number of pages allowed.</param>
		/// <param name="MaxPages">The maximum number of pages allowed.</param>
		/// <param name="SectionBindingType">The type of binding to be used.</param>
		public SectionSpec(string Name, int MinPages, int MaxPages, PageBinding SectionBindingType)
		{
			this.sName = Name;
			this.objPage = new PageSpec();
			this.objStockCover = null;
			this.nMinPages = MinPages;
			this.nMaxPages = MaxPages;
			this.nPageBinding = SectionBindingType;
			this.nGutterWidth = 0.0F;
			this.bSupportsTemplateAutofill = false;
			this.bSupportsPhotoAutofill = false;
			this.bReadOnly = false;
		}

		/// <summary>
		/// Name of the section.  Used primarily as a label.
		/// </summary>
		public string Name
		{
			get { return this.sName; }
			set { this.sName = value; }
		}

		/// <summary>
		/// Page spec for the pages contained within this section.
		/// </summary>
		public PageSpec PageSpec
		{
			get { return this.objPage; }
			set { this.objPage = value; }
		}

		/// <summary>
		/// StockCoverSpec that specifies any available cover options this
		/// section supports.  If a hardcover book does not offer a dust jacket,
		/// then this property should be set to null.
		/// </summary>
		public StockCoverSpec StockCoverSpec
		{
			get { return this.objStockCover; }
			set { this.objStockCover = value; }
		}

		/// <summary>
		/// Minimum number of pages supported for this section.
		/// </summary>
		public int MinPages
		{
			get { return this.nMinPages; }
			set { this.nMinPages = value; }
		}

		/// <summary>
		/// Maximum number of pages supported for this section.
		/// </summary>
		public int MaxPages
		{
			get { return this.nMaxPages; }
			set { this.nMaxPages = value; }
		}

		/// <summary>
		/// Specifies the type of binding for this section.
		/// </summary>
		public PageBinding Binding
		{
			get { return this.nPageBinding; }
			set { this.nPageBinding = value; }
		}

		/// <summary>
		/// Specifies the gutter width for this section.  
		/// Gutter width is the distance from the spine between 
		/// the spine and the boundary between pages.  Used when fold-flat options are
		/// not offered for a project, and hence the gutter distance can not be 
		/// auto-calculated.
		/// </summary>
		public float GutterWidth
		{
			get { return this.nGutterWidth; }
			set { this.nGutterWidth = value; }
		}

		/// <summary>
		/// Specifies that this section supports the use of templates with auto-fill capability.  
		/// This property takes into account both local and remote capability.  If the local 
		/// customer supports this option, but the remote printer doe not, this value will be false.
		/// </summary>
		public bool SupportsTemplateAutofill
		{
			get { return this.bSupportsTemplateAutofill; }
			set { this.bSupportsTemplateAutofill = value; }
		}

		/// <summary>
		/// Same load default as SupportsTemplateAutofill: true when the element is missing and
		/// false after construction.
		/// </summary>
		public bool SupportsPhotoAutofill
		{
			get { return this.bSupportsPhotoAutofill; }
			set { this.bSupportsPhotoAutofill = value; }
		}

		/// <summary>
		/// Specifies that the section is read-only.  This will cause the Pages collection to be readonly as well.
		/// </summary>
		public bool ReadOnly
		{
			get { return this.bReadOnly; }
			set { this.bReadOnly = value; }
		}

		/// <summary>
		/// Constructs a SectionSpec object from a source information element.  
		/// Designed to support reading OrderProvider format documents.
		/// </summary>
		/// <param name="xmlThis">The XML element from which the section specification should be constructed.</param>
		public void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			this.sName = XmlSupport.ReadText(xmlThis, "Name");

			XmlNode xnPage = xmlThis.SelectSingleNode("Page");

			if (xnPage is XmlElement)
			{
				// A fresh PageSpec is made only when a Page element exists. Otherwise the current
				// one, possibly the default, stays.
				this.objPage = new PageSpec();
				this.objPage.LoadFromXml((XmlElement)xnPage, ConvertToMetric);
			}

			XmlNode xnStockCover = xmlThis.SelectSingleNode("StockCover");

			// When the StockCover element is absent, any earlier cover spec is kept, not cleared.
			// SaveToXml omits the element for null, so a round trip keeps null.
			if (xnStockCover is XmlElement)
			{
				this.objStockCover = new StockCoverSpec();
				this.objStockCover.LoadFromXml((XmlElement)xnStockCover, ConvertToMetric);
			}

			// The minimum defaults to 1 on load but to 0 in the constructors, so a section saved
			// and reloaded without MinPages changes its minimum.
			this.nMinPages = XmlSupport.ReadText(xmlThis, "MinPages", 1);
			this.nMaxPages = XmlSupport.ReadText(xmlThis, "MaxPages", int.MaxValue);
			this.nPageBinding = (PageBinding)XmlSupport.ReadText(xmlThis, "PageBinding", new PageBindingTranslator());
			this.nGutterWidth = XmlSupport.ReadText(xmlThis, "GutterWidth", 0.0F);
			// Both autofill flags default to true when missing, while the constructors set them
			// false.
			this.bSupportsTemplateAutofill = XmlSupport.ReadText(xmlThis, "SupportsTemplateAutofill", true);
			this.bSupportsPhotoAutofill = XmlSupport.ReadText(xmlThis, "SupportsPhotoAutofill", true);
			this.bReadOnly = XmlSupport.ReadText(xmlThis, "ReadOnly", false);

			if (ConvertToMetric)
			{
				// Gutter width is converted here after reading. It is stored as read, so a file
				// written after a metric load holds millimetres.
				this.nGutterWidth = MathSupport.ToMillimeters(this.nGutterWidth);
			}
		}

		/// <summary>
		/// Constructs an information element and appends it to an existing XML element.  
		/// </summary>
		/// <param name="xmlThis">The XML element to which to append a new element.
		/// The xmlThis element must belong to an XmlDocument, as it is needed to create the new element using the document factory.</param>
		public void SaveToXml(XmlElement xmlThis)
		{
			XmlSupport.WriteText(xmlThis, "Name", this.sName);

			// This uses OwnerDocument, so xmlThis must belong to a document. objPage must not be
			// null, since it is saved without a check.
			XmlElement xePage = xmlThis.OwnerDocument.CreateElement("Page");
			this.objPage.SaveToXml(xePage);
			xmlThis.AppendChild(xePage);

			if (this.objStockCover != null)
			{
				XmlElement xeStockCover = xmlThis.OwnerDocument.CreateElement("StockCover");
				this.objStockCover.SaveToXml(xeStockCover);
				xmlThis.AppendChild(xeStockCover);
			}

			XmlSupport.WriteText(xmlThis, "MinPages", this.nMinPages.ToString());
			XmlSupport.WriteText(xmlThis, "MaxPages", this.nMaxPages.ToString());
			XmlSupport.WriteText(xmlThis, "PageBinding", new PageBindingTranslator(this.nPageBinding));
			// Floats are written through PersistentFormat, while the integers and booleans use
			// plain ToString.
			XmlSupport.WriteText(xmlThis, "GutterWidth", PersistentFormat.ToString(this.nGutterWidth));
			XmlSupport.WriteText(xmlThis, "SupportsTemplateAutofill", this.bSupportsTemplateAutofill.ToString());
			XmlSupport.WriteText(xmlThis, "SupportsPhotoAutofill", this.bSupportsPhotoAutofill.ToString());
			XmlSupport.WriteText(xmlThis, "ReadOnly", this.bReadOnly.ToString());
		}
	}

	/// <summary>
	/// Defines the dimensions of a page.  The page size, measured in points, actually defines the
	/// dimensions of the "midpage" rather than the page itself.  The midpage is the page visible when the page
	/// is rendered through RTS.  the page defined is the page that includes the bleed.  Since the "trim" line 
	/// is located some distance from the midpage size, a rectangle definition comprising trim offsets from the edges of the midpage
	/// is defined.  Note that the trim offsets can be negative, indicating the midpage includes spacing beyond the trimmed area.
	/// </summary>
	public class PageSizeSpec
	{
		private float nWidth; //!< Midpage width
		private float nHeight; //!< Midpage height
		private float nTrimLeft; //!< Distance from left edge of midpage to trim edge of page.  May be negative.
		private float nTrimTop; //!< Distance from top edge of midpage to trim edge of page.  May be negative.
		private float nTrimRight; //!< Distance from right edge of midpage to trim edge of page.  May be negative.
		private float nTrimBottom; //!< Distance from bottom edge of midpage to trim edge of page.  May be negative.

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PageSizeSpec()
		{
		}

		/// <summary>
		/// Creates a page size spec from points.
		/// </summary>
		/// <param name="NewWidth">The width of the midpage.</param>
		/// <param name="NewHeight">The height of the midpage.</param>
		/// <param name="NewLeft">The distance from the left edge of the midpage to the left edge of the trimmed area.</param>
		/// <param name="NewTop">The distance from the top edge of the midpage to the top edge of the trimmed area.</param>
		/// <param name="NewRight">The distance from the right of the midpage to the right edge of the trimmed area.</param>
		/// <param name="NewBottom">The distance from the bottom of the midpage to the bottom edge of the trimmed area.</param>
		public PageSizeSpec(float NewWidth, float NewHeight, float NewLeft, float NewTop, float NewRight, float NewBottom)
		{
			this.nWidth = NewWidth;
			this.nHeight = NewHeight;
			this.nTrimLeft = NewLeft;
			this.nTrimTop = NewTop;
			this.nTrimRight = NewRight;
			this.nTrimBottom = NewBottom;
		}

		/// <summary>
		/// Creates a page size spec from points with a SizeF TargetPage.
		/// </summary>
		/// <param name="TargetPage">A structure that defines the size of the midpage.</param>
		/// <param name="NewLeft">The distance from the left edge of the midpage to the left edge of the trimmed area.</param>
		/// <param name="NewTop">The distance from the top edge of the midpage to the top edge of the trimmed area.</param>
		/// <param name="NewRight">The distance from the right of the midpage to the right edge of the trimmed area.</param>
		/// <param name="NewBottom">The distance from the bottom of the midpage to the bottom edge of the trimmed area.</param>
		public PageSizeSpec(SizeF TargetPage, float NewLeft, float NewTop, float NewRight, float NewBottom)
		{
			this.nWidth = TargetPage.Width;
			this.nHeight = TargetPage.Height;
			this.nTrimLeft = NewLeft;
			this.nTrimTop = NewTop;
			this.nTrimRight = NewRight;
			this.nTrimBottom = NewBottom;
		}


		/// <summary>
		/// Determines if a PageSize object is exactly the same as another one.
		/// </summary>
		/// <param name="obj">Any object, hopefully a PageSize.</param>
		/// <returns>
		/// True if other is a PageSize and all values are equal.  Otherwise returns False.
		/// </returns>
		public override bool Equals(object obj)
		{
			// The check uses "is", so a subclass instance can be equal to a PageSizeSpec while the
			// reverse comparison uses the subclass's own Equals.
			if (!(obj is PageSizeSpec)) return false;

			PageSizeSpec r = (PageSizeSpec)obj;

			if (r.nWidth != this.nWidth) return false;
			if (r.nHeight != this.nHeight) return false;
			if (r.nTrimLeft != this.nTrimLeft) return false;
			if (r.nTrimTop != this.nTrimTop) return false;
			if (r.nTrimRight != this.nTrimRight) return false;
			if (r.nTrimBottom != this.nTrimBottom) return false;

			return true;
		}

		public static bool operator ==(PageSizeSpec x, PageSizeSpec y)
		{
			// Two null references are equal, and null on the left is unequal to anything else.
			// Null on the right falls through to Equals, which returns false for null.
			if (object.ReferenceEquals(x, null) && object.ReferenceEquals(y, null)) return true;
			if (object.ReferenceEquals(x, null)) return false;
			return x.Equals(y);
		}

		public static bool operator !=(PageSizeSpec x, PageSizeSpec y)
		{
			return !(x == y);
		}

		/// <summary>
		/// Generate a hash code for the class, based on all properties.
		/// </summary>
		public override int GetHashCode()
		{
			// Each value is scaled by 100 and truncated before mixing, so values that differ only
			// below 0.01 hash alike. That is allowed, because Equals still compares exact floats.
			int Result = (int)(nWidth * 100);
			// Each shift moves earlier values one bit left, and bits shifted past 32 are dropped,
			// so large sizes lose their leading terms.
			Result = (Result << 1) ^ (int)(nHeight * 100);
			Result = (Result << 1) ^ (int)(nTrimLeft * 100);
			Result = (Result << 1) ^ (int)(nTrimTop * 100);
			Result = (Result << 1) ^ (int)(nTrimRight * 100);
			Result = (Result << 1) ^ (int)(nTrimBottom * 100);
			return Result;
		}

		/// <summary>
		/// Creates a duplicate copy of a PageSize object.
		/// </summary>
		public PageSizeSpec Dup()
		{
			// -- all property attributes are of primitive types
			PageSizeSpec Result = new PageSizeSpec(nWidth, nHeight, nTrimLeft, nTrimTop, nTrimRight, nTrimBottom);
			return Result;
		}

		public SizeF Size
		{
			get { return new SizeF(nWidth, nHeight); }
		}

		public float Width
		{
			get { return nWidth; }
			set { nWidth = value; }
		}

		public float Height
		{
			get { return nHeight; }
			set { nHeight = value; }
		}

		public float TrimLeft
		{
			get { return nTrimLeft; }
			set { nTrimLeft = value; }
		}

		public float TrimTop
		{
			get { return nTrimTop; }
			set { nTrimTop = value; }
		}

		public float TrimRight
		{
			get { return nTrimRight; }
			set { nTrimRight = value; }
		}

		public float TrimBottom
		{
			get { return nTrimBottom; }
			set { nTrimBottom = value; }
		}

		public float AspectRatio
		{
			// A zero height gives Infinity or NaN, not an exception, because this is float
			// division.
			get { return nWidth / nHeight; }
		}

		public RectangleF PageBounds
		{
			get { return new RectangleF(0, 0, nWidth, nHeight); }
		}

		public RectangleF TrimBounds
		{
			get
			{
				// Negative trim offsets move the trim edge outside the midpage, which makes the
				// returned rectangle larger than PageBounds.
				RectangleF rc = PageBounds;
				rc.X = rc.X + nTrimLeft;
				rc.Y = rc.Y + nTrimTop;
				rc.Width = rc.Width - (nTrimLeft + nTrimRight);
				rc.Height = rc.Height - (nTrimTop + nTrimBottom);

				// If the trim offsets together exceed the page in either direction, the whole
				// midpage is returned instead of a rectangle with negative size. For example, a
				// 100 wide page with TrimLeft 60 and TrimRight 50 gives PageBounds.
				if (rc.Width < 0 || rc.Height < 0) return PageBounds;
				return rc;
			}
		}

		/// <summary>
		/// Constructs a PageSizeSpec object from a source information element.  
		/// Designed to support reading OrderProvider format documents.
		/// </summary>
		/// <param name="xmlThis">The XML element from which the PageSizeSpec should be constructed.</param>
		public void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			this.nWidth = XmlSupport.ReadText(xmlThis, "Width", 0.0F);
			this.nHeight = XmlSupport.ReadText(xmlThis, "Height", 0.0F);
			this.nTrimLeft = XmlSupport.ReadText(xmlThis, "TrimLeft", 0.0F);
			this.nTrimTop = XmlSupport.ReadText(xmlThis, "TrimTop", 0.0F);
			this.nTrimRight = XmlSupport.ReadText(xmlThis, "TrimRight", 0.0F);
			this.nTrimBottom = XmlSupport.ReadText(xmlThis, "TrimBottom", 0.0F);

			if (ConvertToMetric)
			{
				this.nWidth = MathSupport.ToMillimeters(this.nWidth);
				this.nHeight = MathSupport.ToMillimeters(this.nHeight);
				this.nTrimLeft = MathSupport.ToMillimeters(this.nTrimLeft);
				this.nTrimTop = MathSupport.ToMillimeters(this.nTrimTop);
				this.nTrimRight = MathSupport.ToMillimeters(this.nTrimRight);
				this.nTrimBottom = MathSupport.ToMillimeters(this.nTrimBottom);
			}
		}
		/// <summary>
		/// Constructs an information element and appends it to an existing XML element.  
		/// </summary>
		/// <param name="xmlThis">The XML element to which to append a new element.
		/// The xmlThis element must belong to an XmlDocument, as it is needed to create the new element using the document factory.</param>
		public void SaveToXml(XmlElement xmlThis)
		{
			XmlSupport.WriteText(xmlThis, "Width", PersistentFormat.ToString(this.nWidth));
			XmlSupport.WriteText(xmlThis, "Height", PersistentFormat.ToString(this.nHeight));
			XmlSupport.WriteText(xmlThis, "TrimLeft", PersistentFormat.ToString(this.nTrimLeft));
			XmlSupport.WriteText(xmlThis, "TrimTop", PersistentFormat.ToString(this.nTrimTop));
			XmlSupport.WriteText(xmlThis, "TrimRight", PersistentFormat.ToString(this.nTrimRight));
			XmlSupport.WriteText(xmlThis, "TrimBottom", PersistentFormat.ToString(this.nTrimBottom));
		}
	}

	/// <summary>
	/// PageSpec defines a single page size.
	/// </summary>
	public class PageSpec
	{
		protected float nDefaultResolution;
		protected PageSizeSpec size = new PageSizeSpec();
		protected List<PageSegment> listSegments = new List<PageSegment>();

		public PageSpec()
		{
		}

		public PageSpec(PageSizeSpec Size)
		{
			// The given object is kept by reference, so later changes made through this PageSpec's
			// Width or Trim setters also change the caller's instance.
			this.size = Size;
		}

		public PageSpec(float Width, float Height, float TrimLeft, float TrimTop, float TrimRight, float TrimBottom)
		{
			this.size = new PageSizeSpec(Width, Height, TrimLeft, TrimTop, TrimRight, TrimBottom);
		}

		public PageSpec(SizeF PageSize, float TrimLeft, float TrimTop, float TrimRight, float TrimBottom)
		{
			// This builds the same spec as the SizeF overload of PageSizeSpec.
			this.size = new PageSizeSpec(PageSize.Width, PageSize.Height, TrimLeft, TrimTop, TrimRight, TrimBottom);
		}

		public PageSpec Clone()
		{
			PageSpec Result = new PageSpec();
			// A new PageSizeSpec is built so that the clone does not share the size object with
			// this instance. Each PageSegment is rebuilt for the same reason.
			Result.SizeSpec = new PageSizeSpec(SizeSpec.Size, SizeSpec.TrimLeft, SizeSpec.TrimTop, SizeSpec.TrimRight, SizeSpec.TrimBottom);
			
			Result.DefaultResolution = DefaultResolution;
			foreach (PageSegment s in PageSegments)
			{
				Result.PageSegments.Add(new PageSegment(s.Name, s.SegmentRectangle));
			}
			return Result;
		}

		public PageSizeSpec SizeSpec
		{
			get { return size; }
			set { size = value; }
		}

		public float Width
		{
			get { return size.Width; }
			set { size.Width = value; }
		}

		public float Height
		{
			get { return size.Height; }
			set { size.Height = value; }
		}

		public float TrimLeft
		{
			get { return size.TrimLeft; }
			set { size.TrimLeft = value; }
		}

		public float TrimTop
		{
			get { return size.TrimTop; }
			set { size.TrimTop = value; }
		}

		public float TrimRight
		{
			get { return size.TrimRight; }
			set { size.TrimRight = value; }
		}

		public float TrimBottom
		{
			get { return size.TrimBottom; }
			set { size.TrimBottom = value; }
		}

		public float DefaultResolution
		{
			get { return nDefaultResolution; }
			set { nDefaultResolution = value; }
		}

		public List<PageSegment> PageSegments
		{
			get { return this.listSegments; }
			set { this.listSegments = value; }
		}

		public void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			XmlNode xn = xmlThis.SelectSingleNode("PageSize");

			if (xn is XmlElement)
			{
				// The existing size object is loaded in place. A missing PageSize element leaves
				// the earlier size untouched.
				this.size.LoadFromXml((XmlElement)xn, ConvertToMetric);
			}

			// With conversion, the stored value and the 300 fallback are both read as dots per
			// inch and converted afterwards. Without conversion, the stored value is taken as it
			// stands and only the fallback is converted.
			if( ConvertToMetric )
			{
				this.nDefaultResolution = XmlSupport.ReadText(xmlThis, "DefaultResolution", 300.0F);
				this.nDefaultResolution = MathSupport.ToDPMM(this.nDefaultResolution);
			}
			else
			{
				this.nDefaultResolution = XmlSupport.ReadText(xmlThis, "DefaultResolution", MathSupport.ToDPMM(300.0F));
			}

			// Values above 50 are treated as dots per inch, not dots per millimetre, so they are
			// replaced with the 300 dpi default converted to dots per millimetre. Resolutions are
			// therefore kept per millimetre whether or not ConvertToMetric is set.
			if (this.nDefaultResolution > 50)
				this.nDefaultResolution = MathSupport.ToDPMM(300.0F);

			// The segment list is replaced rather than added to, so loading twice does not
			// duplicate segments. A list previously handed out by PageSegments is no longer the
			// one in use.
			this.listSegments = new List<PageSegment>();
			XmlElement[] xea = XmlSupport.FindElements(xmlThis, "Segment");


			foreach (XmlElement xeEach in xea)
			{
				PageSegment s = new PageSegment();
				s.LoadFromXml(xeEach, ConvertToMetric);

				this.listSegments.Add(s);
			}
		}

		public void SaveToXml(XmlElement xmlThis)
		{
			XmlElement xePageSize = xmlThis.OwnerDocument.CreateElement("PageSize");
			this.size.SaveToXml(xePageSize);
			xmlThis.AppendChild(xePageSize);

			XmlSupport.WriteText(xmlThis, "DefaultResolution", PersistentFormat.ToString(this.nDefaultResolution));

			foreach (PageSegment e in this.listSegments)
			{
				XmlElement xeSegment = xmlThis.OwnerDocument.CreateElement("Segment");
				e.SaveToXml(xeSegment);
				xmlThis.AppendChild(xeSegment);
			}
		}
	}

	public class PageSegment
	{
		protected string sName;
		protected RectangleF rcSegment;

		public PageSegment()
		{
			this.sName = string.Empty;
			this.rcSegment = RectangleF.Empty;
		}

		public PageSegment(string Name, RectangleF SegmentRectangle)
		{
			this.sName = Name;
			this.rcSegment = SegmentRectangle;
		}

		public string Name
		{
			get { return this.sName; }
			set { this.sName = value; }
		}

		public RectangleF SegmentRectangle
		{
			get { return this.rcSegment; }
			set { this.rcSegment = value; }
		}

		public void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			this.sName = XmlSupport.ReadText(xmlThis, "Name");

			XmlNode xn = xmlThis.SelectSingleNode("Rectangle");

			if (xn is XmlElement)
			{
				// If the Rectangle element is absent, the rectangle keeps its earlier value, which
				// is Empty for a new segment. It is still passed through the metric conversion.
				this.rcSegment = XmlSupport.ReadText((XmlElement)xn, RectangleF.Empty);
			}

			if (ConvertToMetric)
			{
				rcSegment = MathSupport.ToMillimeters(rcSegment);				
			}
		}

		public void SaveToXml(XmlElement xmlThis)
		{
			XmlSupport.WriteText(xmlThis, "Name", this.sName);

			XmlElement xeRect = xmlThis.OwnerDocument.CreateElement("Rectangle");
			XmlSupport.WriteText(xeRect, this.rcSegment);
			xmlThis.AppendChild(xeRect);

		}
	}

	public class StockCoverSpec
	{
		protected SizeF szClosedCover;
		protected WindowOption nWindowOption;
		protected RectangleF rcWindow;
		protected PointF ptPageOffset;

		public StockCoverSpec()
		{
			this.szClosedCover = SizeF.Empty;
			this.nWindowOption = WindowOption.NotAvailable;
			this.rcWindow = RectangleF.Empty;
			this.ptPageOffset = PointF.Empty;
		}

		public SizeF ClosedCoverSize
		{
			get { return this.szClosedCover; }
			set { this.szClosedCover = value; }
		}

		public WindowOption WindowOption
		{
			get { return this.nWindowOption; }
			set { this.nWindowOption = value; }
		}

		public RectangleF WindowRect
		{
			get { return this.rcWindow; }
			set { this.rcWindow = value; }
		}

		public PointF PageOffset
		{
			get { return this.ptPageOffset; }
			set { this.ptPageOffset = value; }
		}

		public void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			XmlNode xn = xmlThis.SelectSingleNode("ClosedCoverSize");

			if (xn is XmlElement)
			{
				this.szClosedCover = XmlSupport.ReadText((XmlElement)xn, SizeF.Empty);
			}
			// An unknown or missing WindowOption comes back as NotAvailable through the
			// translator's default.
			this.nWindowOption = (WindowOption)XmlSupport.ReadText(xmlThis, "WindowOption", new WindowOptionTranslator());

			xn = xmlThis.SelectSingleNode("Window");

			if (xn is XmlElement)
			{
				this.rcWindow = XmlSupport.ReadText((XmlElement)xn, RectangleF.Empty);
			}

			xn = xmlThis.SelectSingleNode("PageOffset");

			if (xn is XmlElement)
			{
				this.ptPageOffset = XmlSupport.ReadText((XmlElement)xn, PointF.Empty);
			}

			// The conversion also applies to values that were not present in the file, which only
			// matters for values already set before loading.
			if (ConvertToMetric)
			{
				this.rcWindow = MathSupport.ToMillimeters(this.rcWindow);
				this.szClosedCover = MathSupport.ToMillimeters(this.szClosedCover);
				this.ptPageOffset = MathSupport.ToMillimeters(this.ptPageOffset);
			}
		}

		public void SaveToXml(XmlElement xmlThis)
		{
			XmlElement xeCoverSize = xmlThis.OwnerDocument.CreateElement("ClosedCoverSize");
			XmlSupport.WriteText(xeCoverSize, this.szClosedCover);
			xmlThis.AppendChild(xeCoverSize);

			XmlSupport.WriteText(xmlThis, "WindowOption", new WindowOptionTranslator(this.nWindowOption));

			// The Window and PageOffset elements are always written, even when empty, so loading
			// them back restores the same values.
			XmlElement xeWindow = xmlThis.OwnerDocument.CreateElement("Window");
			XmlSupport.WriteText(xeWindow, this.rcWindow);
			xmlThis.AppendChild(xeWindow);

			XmlElement xePageOffset = xmlThis.OwnerDocument.CreateElement("PageOffset");
			XmlSupport.WriteText(xePageOffset, this.ptPageOffset);
			xmlThis.AppendChild(xePageOffset);
		}
	}
	#region Translators

	class WindowOptionTranslator : XmlTranslator
	{
		WindowOption opt;

		public WindowOptionTranslator()
		{
			opt = WindowOption.NotAvailable;
		}

		public WindowOptionTranslator(WindowOption Target)
		{
			opt = Target;
		}

		public override string ConvertToString
		{
			get
			{
				switch (this.opt)
				{
					case WindowOption.NotAvailable: return "NotAvailable";
					case WindowOption.Optional: return "Optional";
					case WindowOption.Required: return "Required";
					// Values outside the enum are written as NotAvailable, so they read back as
					// NotAvailable.
					default: return "NotAvailable";
				}
			}
		}

		public override object ConvertToObject(string Target)
		{
			try
			{
				// ToLower makes the match ignore case. A null Target throws inside the try and
				// falls back to the constructed value, just as an unmatched string does.
				switch (Target.ToLower())
				{
					case "notavailable": return WindowOption.NotAvailable;
					case "optional": return WindowOption.Optional;
					case "required": return WindowOption.Required;
				}
			}
			catch
			{
				/* ignore errors */
			}
			// Unrecognised text returns the value the translator was built with, so a translator
			// built with its default constructor returns NotAvailable.
			return this.opt;
		}


		public override object Default
		{
			get { return this.opt; }
		}
	}

	class ProjectTypeTranslator : XmlTranslator
	{
		ProjectType pt;

		public ProjectTypeTranslator()
		{
			pt = ProjectType.Other;
		}

		public ProjectTypeTranslator(ProjectType Target)
		{
			pt = Target;
		}

		public override string ConvertToString
		{
			get
			{
				switch (this.pt)
				{
					case ProjectType.BoundBook: return "BoundBook";
					case ProjectType.Other: return "Other";
					case ProjectType.PagePrint: return "PagePrint";
					case ProjectType.Calendar: return "Calendar";
					case ProjectType.Card: return "Card";
					// Unknown enum values are written as Other, which is also the fallback when
					// reading.
					default: return "Other";
				}
			}
		}

		public override object ConvertToObject(string Target)
		{
			try
			{
				switch (Target.ToLower())
				{
					case "boundbook": return ProjectType.BoundBook;
					case "other": return ProjectType.Other;
					case "pageprint": return ProjectType.PagePrint;
					case "calendar": return ProjectType.Calendar;
					case "card": return ProjectType.Card;
				}
			}
			catch
			{
				/* ignore errors */
			}
			return this.pt;
		}


		public override object Default
		{
			get { return this.pt; }
		}
	}
	#endregion
}
