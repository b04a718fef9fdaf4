using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Defines an intended output page size.  The class stores some data natively in metric (to avoid complex conversion steps)
	/// and is internally stored in the actual physical dimensions that a page will be rendered to.
	/// 
	/// It extends the PageDimensions object to include C4-specific attributes.
	/// </summary>
	public class PageSpec : PageDimensions
	{
		/// <summary>
		/// Container for storing the page segmentation for better GUI representative rendering
		/// and GUI logic
		/// </summary>
		protected List<PageSegment> listSegments = new List<PageSegment>();

		/// <summary>
		/// DPMM that the page is accepting by default
		/// </summary>
		protected float nDefaultResolution;

		/// <summary>
		/// Defines a graphics path of the page cutout.  Null indicates there is no cutout.
		/// </summary>
		protected Cutout objCutoutPage;

		/// <summary>
		/// Defines a graphics path of the page trim cutout.  Null indicates there is no cutout.
		/// </summary>
		protected Cutout objCutoutTrim;

		/// <summary>
		/// Defines a list of tabs along a horizontal fold
		/// </summary>
		protected PageTabList objHorizontalTabs = new PageTabList();

		/// <summary>
		/// Defines the list of tabs along a vertical fold
		/// </summary>
		protected PageTabList objVerticalTabs = new PageTabList();

		/// <summary>
		/// Constructor
		/// </summary>
		public PageSpec()
		{
		}

		/// <summary>
		/// Constructor initializing the page dimension
		/// </summary>
		/// <param name="ModelDimensions">Dimensions to use for initializing the page dimension</param>
		public PageSpec(PageDimensions ModelDimensions) : base(ModelDimensions)
		{
		}

		/// <summary>
		/// Constructor initializing the page dimension
		/// </summary>
		/// <param name="NewWidth">Width in millimeters</param>
		/// <param name="NewHeight">Height in millimeters</param>
		public PageSpec(float NewWidth, float NewHeight) : base(NewWidth, NewHeight)
		{
			// The resolution is stored in dots per millimetre. Here it defaults to the equivalent
			// of 300 dpi. Other constructors without a resolution leave it at 0.
			this.nDefaultResolution = MathSupport.ToDPMM(300f);
		}

		/// <summary>
		/// Constructor initializing the page dimension, in millimeters
		/// </summary>
		/// <param name="NewWidth">Width</param>
		/// <param name="NewHeight">Height</param>
		/// <param name="NewDpmm">Default resolution</param>
		public PageSpec(float NewWidth, float NewHeight, float NewDpmm) : base(NewWidth, NewHeight)
		{
			this.nDefaultResolution = NewDpmm;
		}

		/// <summary>
		/// Constructor initializing the page dimension, in millimeters
		/// </summary>
		/// <param name="NewPageSize">Width and height</param>
		public PageSpec(SizeF NewPageSize) : base(NewPageSize)
		{
		}

		/// <summary>
		/// Constructor initializing the page dimension, in millimeters
		/// </summary>
		/// <param name="NewPageSize">Width and height</param>
		/// <param name="NewDpmm">Default resolution</param>
		public PageSpec(SizeF NewPageSize, float NewDpmm)
			: base(NewPageSize)
		{
			this.nDefaultResolution = NewDpmm;
		}

		/// <summary>
		/// Constructor that pre-sets all page dimensions and resolutions, in millimeters
		/// </summary>
		/// <param name="NewWidth">Page width in millimeters</param>
		/// <param name="NewHeight">Page height in millimeters</param>
		/// <param name="NewTrimLeft">Left bleed/trim bounds in millimeters</param>
		/// <param name="NewTrimTop">Top bleed/trim bounds in millimeters</param>
		/// <param name="NewTrimRight">Right trim bounds in millimeters</param>
		/// <param name="NewTrimBottom">Bottom trim bounds in millimeters</param>
		public PageSpec(float NewWidth, float NewHeight,
			float NewTrimLeft, float NewTrimTop, float NewTrimRight, float NewTrimBottom,
			float NewResolution) : base(NewWidth, NewHeight, NewTrimLeft, NewTrimTop, NewTrimRight, NewTrimBottom)
		{
			this.nDefaultResolution = NewResolution;
		}

		/// <summary>
		/// Produces a full copy of the PageSpec
		/// </summary>
		/// <returns>A PageSpec that is a full copy of this one</returns>
		public PageSpec Clone()
		{
			PageSpec Copy = new PageSpec(Width, Height, TrimLeft, TrimTop, TrimRight, TrimBottom, DefaultResolution);
			// The constructor takes no safe margins, so they are copied on their own.
			Copy.SetMargin(this);
			// Segments, cutouts and tab lists are cloned rather than shared, so changes to the
			// copy do not reach this page.
			foreach(PageSegment seg in listSegments)
			{
				PageSegment segThis = (PageSegment)seg.Clone();
				Copy.AddPageSegment(segThis);
			}
			if(objCutoutPage != null)
			{
				Copy.objCutoutPage = (Cutout)objCutoutPage.Clone();
			}
			if(objCutoutTrim != null)
			{
				Copy.objCutoutTrim = (Cutout)objCutoutTrim.Clone();
			}
			if(objHorizontalTabs != null)
			{
				Copy.objHorizontalTabs = (PageTabList)objHorizontalTabs.Clone();
			}
			if(objVerticalTabs != null)
			{
				Copy.objVerticalTabs = (PageTabList)objVerticalTabs.Clone();
			}
			return Copy;
		}

		/// <summary>
		/// Default resolution that the page should be accepting
		/// </summary>
		public float DefaultResolution
		{
			get { return this.nDefaultResolution; }
			set { this.nDefaultResolution = value; }
		}

		/// <summary>
		/// Define the page segments that exist on this page
		/// </summary>
		public virtual PageSegment[] PageSegments
		{
			get { return this.listSegments.ToArray (); }
		}

		/// <summary>
		/// Accessor for page cutout when the entire visible area is cut out
		/// </summary>
		public bool PageCutoutIsPageBounds
		{
			get
			{
				// True means no cutout shape is set, so the rectangular page bounds stand in.
				return objCutoutPage == null;
			}
		}

		/// <summary>
		/// Accessor for trim cutout when the entire visible area is cut out for trim
		/// </summary>
		public bool TrimCutoutIsTrimBounds
		{
			get
			{
				// A page cutout also overrides trim, so the trim is rectangular only when neither
				// cutout exists.
				return objCutoutTrim == null && objCutoutPage == null;
			}
		}

		/// <summary>
		/// Access the list of horizontal tabs available (dashed lines extending from a fold placed at a vertical location)
		/// </summary>
		public PageTabList HorizontalTabList
		{
			get { return this.objHorizontalTabs; }
		}

		/// <summary>
		/// Access the list of vertical tabs available (dashed lines extending from a fold placed at a horizontal location)
		/// </summary>
		public PageTabList VerticalTabList
		{
			get { return this.objVerticalTabs; }
		}

		/// <summary>
		/// Retrieves a page cutout graphics path.  In the case of no cutout, the nominal page bounds are used.
		/// </summary>
		/// <returns>A GraphicsPath containing the page cutout or page bounds</returns>
		public GraphicsPath GetPageCutout()
		{
			if(objCutoutPage != null)
			{
				return objCutoutPage.GetGraphicsPath();
			}
			else
			{
				GraphicsPath result = new GraphicsPath();
				result.AddRectangle(this.PageBounds);
				return result;
			}
		}

		/// <summary>
		/// Retrieves a page cutout graphics path.  In the case of no cutout, the trim bounds are used.
		/// </summary>
		/// <returns>A GraphicsPath containing the page cutout or trim bounds</returns>
		public GraphicsPath GetPageCutout(float OffsetX, float OffsetY, float Dpmm)
		{
			GraphicsPath result;
			if(objCutoutPage != null)
			{
				result = objCutoutPage.GetGraphicsPath();
			}
			else
			{
				result = new GraphicsPath();
				// With no cutout, this uses trim bounds, unlike the parameterless overload, which
				// uses the full page bounds.
				result.AddRectangle(this.TrimBounds);
			}

			// apply transformation
			Matrix mat = new Matrix();
			// Translation is applied before scaling, so the offsets are in millimetres and the
			// result is in device units. For example, an offset of 2 at Dpmm 10 moves the path 20
			// units.
			mat.Translate(OffsetX, OffsetY, MatrixOrder.Append);
			mat.Scale(Dpmm, Dpmm, MatrixOrder.Append);

			result.Transform(mat);
			mat.Dispose();

			return result;
		}

		/// <summary>
		/// Retrieves a trim cutout graphics path.  In the case of no cutout, the trim bounds are used.
		/// </summary>
		/// <returns>A GraphicsPath containing the trim cutout, page cutout or trim bounds</returns>
		public GraphicsPath GetTrimCutout()
		{
			if(objCutoutTrim != null)
			{
				// Priority order is the trim cutout, then the page cutout, then the rectangular
				// trim bounds.
				return objCutoutTrim.GetGraphicsPath();
			}
			else if(objCutoutPage != null)
			{
				return objCutoutPage.GetGraphicsPath();
			}
			else
			{
				GraphicsPath result = new GraphicsPath();
				result.AddRectangle(this.TrimBounds);
				return result;
			}
		}

		/// <summary>
		/// Retrieves a trim cutout graphics path for a right page.  In the case of no cutout, the right page trim bounds are used.
		/// </summary>
		/// <returns>A GraphicsPath containing the trim cutout, page cutout or right page trim bounds</returns>
		public GraphicsPath GetTrimCutoutRight()
		{
			if(objCutoutTrim != null)
			{
				return objCutoutTrim.GetGraphicsPath();
			}
			else if(objCutoutPage != null)
			{
				return objCutoutPage.GetGraphicsPath();
			}
			else
			{
				GraphicsPath result = new GraphicsPath();
				result.AddRectangle(this.TrimBoundsRight);
				return result;
			}
		}

		/// <summary>
		/// Retrieves a trim cutout graphics path.  In the case of no cutout, the trim bounds are used.
		/// </summary>
		/// <returns>A GraphicsPath containing the trim cutout, page cutout or trim bounds</returns>
		public GraphicsPath GetTrimCutout(float OffsetX, float OffsetY, float Dpmm)
		{
			GraphicsPath result;
			if(objCutoutTrim != null)
			{
				result = objCutoutTrim.GetGraphicsPath();
			}
			else if(objCutoutPage != null)
			{
				result = objCutoutPage.GetGraphicsPath();
			}
			else
			{
				result = new GraphicsPath();
				result.AddRectangle(this.TrimBounds);
			}

			// apply transformation
			Matrix mat = new Matrix();
			// As in GetPageCutout, the offsets are applied in millimetres, then everything is
			// scaled by Dpmm.
			mat.Translate(OffsetX, OffsetY, MatrixOrder.Append);
			mat.Scale(Dpmm, Dpmm, MatrixOrder.Append);

			result.Transform(mat);
			mat.Dispose();

			return result;
		}

		/// <summary>
		/// Add a segment entry to the page
		/// </summary>
		/// <param name="NewSegment">Segment to add</param>
		public void AddPageSegment(PageSegment NewSegment)
		{
			this.listSegments.Add(NewSegment);
		}

		/// <summary>
		/// Load the object from a given XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to load from</param>
		public override void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		/// <summary>
		/// Load the object from a given XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to load from</param>
		/// <param name="ConvertToMetric">True to convert from inch-based dimensions to metric, false to skip</param>
		public override void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			base.LoadFromXml (xmlThis, ConvertToMetric);
			if(ConvertToMetric)
			{
				// Inch files store the resolution as dpi, with a default of 300, and it is
				// converted to dots per millimetre. Metric files already hold dots per millimetre.
				this.nDefaultResolution = XmlSupport.ReadText (xmlThis, "DefaultResolution", 300.0f);
				this.nDefaultResolution = MathSupport.ToDPMM(this.nDefaultResolution);
			}
			else
			{
				this.nDefaultResolution = XmlSupport.ReadText (xmlThis, "DefaultResolution", MathSupport.ToDPMM(300.0f));
			}
			// Segments are replaced rather than appended, so loading twice does not duplicate
			// them.
			this.listSegments = new List<PageSegment>();
			XmlElement[] p = XmlSupport.FindElements(xmlThis, "Segment");
			foreach(XmlElement pThis in p)
			{
				PageSegment seg = new PageSegment();
				seg.LoadFromXml(pThis, ConvertToMetric);
				this.listSegments.Add(seg);
			}

			// Look for a cutout
			XmlNode resultNode = xmlThis.SelectSingleNode ("Cutout");
			// Cutouts and tab lists are replaced only when their element exists. Otherwise, any
			// existing value on this object is kept rather than cleared.
			if (resultNode is XmlElement)
			{
				this.objCutoutPage = new Cutout ();
				this.objCutoutPage.LoadFromXml ((XmlElement)resultNode, ConvertToMetric);
			}
			// Look for a trim cutout
			resultNode = xmlThis.SelectSingleNode ("CutoutTrim");
			if (resultNode is XmlElement)
			{
				this.objCutoutTrim = new Cutout ();
				this.objCutoutTrim.LoadFromXml ((XmlElement)resultNode, ConvertToMetric);
			}
			// Look for horizontal pagefold tabs
			resultNode = xmlThis.SelectSingleNode("HorizontalTabs");
			if(resultNode is XmlElement)
			{
				this.objHorizontalTabs = new PageTabList();
				this.objHorizontalTabs.LoadFromXml((XmlElement)resultNode, ConvertToMetric);
			}
			// Look for vertical pagefold tabs
			resultNode = xmlThis.SelectSingleNode("VerticalTabs");
			if(resultNode is XmlElement)
			{
				this.objVerticalTabs = new PageTabList();
				this.objVerticalTabs.LoadFromXml((XmlElement)resultNode, ConvertToMetric);
			}
		}

		/// <summary>
		/// Persists this object to an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to write to</param>
		public override void SaveToXml(XmlElement xmlThis)
		{
			this.SaveToXml (xmlThis, false);
		}

		/// <summary>
		/// Persists this object to an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to write to</param>
		/// <param name="UseEnglishUnits">Indicates whether or not to write persistent storage as english units</param>
		public override void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			base.SaveToXml(xmlThis, UseEnglishUnits);
			if (UseEnglishUnits)
			{
				// Resolution is saved as dpi in inch files, mirroring the conversion in
				// LoadFromXml.
				XmlSupport.WriteText(xmlThis, "DefaultResolution", PersistentFormat.ToString(MathSupport.ToDPI(this.nDefaultResolution)));
			}
			else
			{
				XmlSupport.WriteText (xmlThis, "DefaultResolution", PersistentFormat.ToString(this.nDefaultResolution));
			}
			// Child elements are appended each time, so saving twice into the same element writes
			// duplicate segments.
			foreach(PageSegment segThis in this.listSegments)
			{
				XmlElement xmlSegment = xmlThis.OwnerDocument.CreateElement("Segment");
				segThis.SaveToXml(xmlSegment, UseEnglishUnits);
				xmlThis.AppendChild (xmlSegment);
			}

			// Save a cutout if we have one
			if(this.objCutoutPage != null)
			{
				XmlElement xmlCut = xmlThis.OwnerDocument.CreateElement("Cutout");
				this.objCutoutPage.SaveToXml (xmlCut, UseEnglishUnits);
				xmlThis.AppendChild(xmlCut);
			}
			
			// Save a trim cutout if we have one
			if(this.objCutoutTrim != null)
			{
				XmlElement xmlCut = xmlThis.OwnerDocument.CreateElement("CutoutTrim");
				this.objCutoutTrim.SaveToXml(xmlCut, UseEnglishUnits);
				xmlThis.AppendChild(xmlCut);
			}

			// Save horizontal tabs if we have them
			if(this.objHorizontalTabs != null)
			{
				XmlElement xmlTabs = xmlThis.OwnerDocument.CreateElement ("HorizontalTabs");
				this.objHorizontalTabs.SaveToXml(xmlTabs, UseEnglishUnits);
				xmlThis.AppendChild(xmlTabs);
			}

			// Save vertical tabs if we have them
			if(this.objVerticalTabs != null)
			{
				XmlElement xmlTabs = xmlThis.OwnerDocument.CreateElement ("VerticalTabs");
				this.objVerticalTabs.SaveToXml(xmlTabs, UseEnglishUnits);
				xmlThis.AppendChild(xmlTabs);
			}
		}
	}
}
