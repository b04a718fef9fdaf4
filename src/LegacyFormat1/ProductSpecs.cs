using System;
using System.Drawing;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider.LegacyFormat1
{
	/// <summary>
	/// Base description of a product.
	/// </summary>
	public abstract class ProductSpecs
	{
		/// <summary>
		/// Returns the type of this product specification.  A product's type determines it's capabilities,
		/// as well as how it's downloader has to operate.
		/// </summary>
		/// <remarks>
		/// Implementors of this class should always define a static value and return that from this property.
		/// </remarks>
		abstract public ProductType TypeOfProduct
		{
			get;
		}
		protected string sID;
		protected string sName;
		protected Image imgPreview;

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		public ProductSpecs()
		{
		}

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		/// <param name="TargetID">ID of target product</param>
		/// <param name="TargetName">Product name</param>
		public ProductSpecs(string TargetID,string TargetName)
			: this(TargetID,TargetName,null)
		{
		}

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		/// <param name="TargetID">ID of target product</param>
		/// <param name="TargetName">Product name</param>
		/// <param name="PreviewImage">Optional preview image</param>
		public ProductSpecs(string TargetID,string TargetName,Image PreviewImage)
		{
			sID = TargetID;
			sName = TargetName;
			if(PreviewImage==null)
				imgPreview = null;
			else
				imgPreview = (Image)PreviewImage.Clone();
		}

		/// <summary>
		/// Returns the unique ID of this product.
		/// </summary>
		public string ID
		{
			get
			{
				return sID;
			}
		}

		/// <summary>
		/// Returns the name of this product
		/// </summary>
		public string Name
		{
			get
			{
				return sName;
			}
		}

		/// <summary>
		/// Returns the optional preview image.
		/// </summary>
		public Image PreviewImage
		{
			get
			{
				return imgPreview;
			}
		}

		/// <summary>
		/// Loads this object from xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public virtual void LoadFromXml(XmlElement xmlThis)
		{
			sID = xmlThis.GetAttribute("ID");
			sName = xmlThis.GetAttribute("Name");

			imgPreview = XmlSupport.ReadImage(xmlThis,"PreviewImage");
		}

		/// <summary>
		/// Writes this product's information to xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public virtual void SaveToXml(XmlElement xmlThis)
		{
			XmlSupport.Write(xmlThis,"ProductType",new ProductTypeTranslator(TypeOfProduct));
			
			xmlThis.SetAttribute("ID",sID);
			xmlThis.SetAttribute("Name",sName);
			
			if(imgPreview!=null)
			{
				XmlSupport.WriteImage(xmlThis,"PreviewImage",imgPreview);
			}
		}
	}

	/// <summary>
	/// Describes a simple fixed-page size product
	/// </summary>
	public class FixedPageProductSpecs:ProductSpecs
	{
		/// <summary>
		/// Describes the page of this product
		/// </summary>
		protected PageDescription pdPage;

		/// <summary>
		/// Constructs a new FixedPageProductSpecs object.
		/// </summary>
		public FixedPageProductSpecs()
		{
		}

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		/// <param name="TargetID">ID of target product</param>
		/// <param name="TargetName">Product name</param>
		/// <param name="TargetPage">Page description of target product</param>
		public FixedPageProductSpecs(string TargetID,string TargetName,PageDescription TargetPage)
			: this(TargetID,TargetName,TargetPage,null)
		{
		}

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		/// <param name="TargetID">ID of target product</param>
		/// <param name="TargetName">Product name</param>
		/// <param name="TargetPage">Page description of target product</param>
		/// <param name="PreviewImage">Optional preview image</param>
		public FixedPageProductSpecs(string TargetID,string TargetName,PageDescription TargetPage,Image PreviewImage)
			:base(TargetID,TargetName,PreviewImage)
		{
			pdPage = TargetPage;
		}

		/// <summary>
		/// Returns the page description that describes this product.
		/// </summary>
		public PageDescription Page
		{
			get
			{
				return pdPage;
			}
		}

		/// <summary>
		/// Returns ProductType.FixedPagePrint
		/// </summary>
		public override ProductType TypeOfProduct
		{
			get
			{
				return ProductType.FixedPagePrint;
			}
		}

		/// <summary>
		/// Loads in an FixedPageProductSpecs object from Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public override void LoadFromXml(XmlElement xmlThis)
		{
			// A Page child whose dimensions load as 0x0 counts as a placeholder, so the fields are
			// then reread from this element itself in the older flat layout.
			bool bNeedsLegacySupport=false;
			
			// Base fields load first, so ID, Name and the preview image are set even when the page
			// falls back to the older layout.
			base.LoadFromXml (xmlThis);

			//New style
			XmlNode nodePage = xmlThis.SelectSingleNode("Page");
			if(nodePage is XmlElement)
			{
				pdPage = new PageDescription();
				pdPage.LoadFromXml((XmlElement)nodePage);
				
				// SizeF.Empty equality needs both width and height to be exactly zero; a page with
				// only one zero side is kept as loaded.
				if(pdPage.Dimensions.Size==SizeF.Empty)
					//Empty page dimensions are only a placeholder,
					//so the old style is still needed.
					bNeedsLegacySupport = true;
			}
			else
				bNeedsLegacySupport = true;

			if(bNeedsLegacySupport)
			{
				//Old style
				pdPage = new PageDescription();
				// The older layout keeps Dimensions and Resolution directly under the product
				// element, so the same loader reads them here.
				pdPage.LoadFromXml(xmlThis);
			}
		}

		/// <summary>
		/// Writes out an FixedPageProductSpecs object in XML
		/// </summary>
		/// <param name="xmlThis"></param>
		public override void SaveToXml(XmlElement xmlThis)
		{
			base.SaveToXml (xmlThis);

			// Saving always writes the newer Page child, so a product loaded from the older layout
			// is written back in the newer one.
			XmlElement xmlPage = xmlThis.OwnerDocument.CreateElement("Page");
			pdPage.SaveToXml(xmlPage);
			xmlThis.AppendChild(xmlPage);
		}
	}

	/// <summary>
	/// Describes a product that can take any single page size as input
	/// </summary>
	public class CustomPageProductSpecs:ProductSpecs
	{
		/// <summary>
		/// Describes the page of this product
		/// </summary>
		protected PageDescription pdPage = null;

		/// <summary>
		/// Minimum size of page (Inches)
		/// </summary>
		protected SizeF szMinPageSize;

		/// <summary>
		/// Maximum size of page (InIches)
		/// </summary>
		protected SizeF szMaxPageSize;

		/// <summary>
		/// Constructs a new CustomPageProductSpecs object.
		/// </summary>
		public CustomPageProductSpecs()
		{
			// Defaults apply only to this constructor; LoadFromXml keeps them when MinSize or
			// MaxSize is absent.
			szMinPageSize = new SizeF(2,2);
			szMaxPageSize = new SizeF(12,12);
		}

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		/// <param name="TargetID">ID of target product</param>
		/// <param name="TargetName">Product name</param>
		/// <param name="MinPageSize">Minimum page dimensions</param>
		/// <param name="MaxPageSize">Maximum page dimensions</param>
		public CustomPageProductSpecs(string TargetID,string TargetName,SizeF MinPageSize,SizeF MaxPageSize)
			: this(TargetID,TargetName,MinPageSize,MaxPageSize,null)
		{
		}

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		/// <param name="TargetID">ID of target product</param>
		/// <param name="TargetName">Product name</param>
		/// <param name="MinPageSize">Minimum page dimensions</param>
		/// <param name="MaxPageSize">Maximum page dimensions</param>
		/// <param name="PreviewImage">Optional preview image</param>
		public CustomPageProductSpecs(string TargetID,string TargetName,SizeF MinPageSize,SizeF MaxPageSize,Image PreviewImage)
			:base(TargetID,TargetName,PreviewImage)
		{
			szMinPageSize = MinPageSize;
			szMaxPageSize = MaxPageSize;
		}

		/// <summary>
		/// Minimum photo size
		/// </summary>
		public SizeF MinPageSize
		{
			get
			{
				return szMinPageSize;
			}
		}

		/// <summary>
		/// Maximum photo size
		/// </summary>
		public SizeF MaxPageSize
		{
			get
			{
				return szMaxPageSize;
			}
		}

		/// <summary>
		/// Returns the page description that describes this product.
		/// </summary>
		public PageDescription Page
		{
			get
			{
				return pdPage;
			}
		}

		/// <summary>
		/// Sets the actual page size input by the end user
		/// </summary>
		/// <param name="PageSize">Size of page</param>
		public void SetCurrentPageSize(SizeF PageSize)
		{
			// Resolution is fixed at 300 DPI here, and any trims set earlier are lost because a
			// new dimensions object replaces the old one.
			pdPage = new PageDescription(new ProductPageDimensions(PageSize),300);
		}

		/// <summary>
		/// Updates the trims on the page this describes
		/// </summary>
		/// <param name="Left"></param>
		/// <param name="Top"></param>
		/// <param name="Right"></param>
		/// <param name="Bottom"></param>
		public void SetTrim(float Left,float Top,float Right,float Bottom)
		{
			// Requires SetCurrentPageSize or a loaded Page first; pdPage starts as null.
			pdPage.Dimensions.SetTrim(Left,Top,Right,Bottom);
		}

		/// <summary>
		/// Updates the trims on the page this describes
		/// </summary>
		/// <param name="Left"></param>
		/// <param name="Top"></param>
		/// <param name="Right"></param>
		/// <param name="Bottom"></param>
		public void SetTrimInches(float Left,float Top,float Right,float Bottom)
		{
			pdPage.Dimensions.SetTrimInches(Left,Top,Right,Bottom);
		}

		/// <summary>
		/// Returns ProductType.CustomPagePrint
		/// </summary>
		public override ProductType TypeOfProduct
		{
			get
			{
				return ProductType.CustomPagePrint;
			}
		}

		/// <summary>
		/// Loads an instance of this object from Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public override void LoadFromXml(XmlElement xmlThis)
		{
			//Load base
			base.LoadFromXml (xmlThis);

			XmlNode nodeMinSize = xmlThis.SelectSingleNode("MinSize");
			if(nodeMinSize is XmlElement)
			{
				// The current value is passed as the fallback, so an unreadable MinSize leaves the
				// earlier minimum in place.
				szMinPageSize = XmlSupport.ReadText((XmlElement)nodeMinSize,szMinPageSize);
			}

			XmlNode nodeMaxSize = xmlThis.SelectSingleNode("MaxSize");
			if(nodeMaxSize is XmlElement)
			{
				szMaxPageSize = XmlSupport.ReadText((XmlElement)nodeMaxSize,szMaxPageSize);
			}

			XmlNode nodePage = xmlThis.SelectSingleNode("Page");
			if(nodePage is XmlElement)
			{
				pdPage = new PageDescription();
				pdPage.LoadFromXml((XmlElement)nodePage);
			}
		}

		/// <summary>
		/// Writes an XML representation of this object out
		/// </summary>
		/// <param name="xmlThis"></param>
		public override void SaveToXml(XmlElement xmlThis)
		{
			//Save base
			base.SaveToXml (xmlThis);

			XmlElement xmlMinSize = xmlThis.OwnerDocument.CreateElement("MinSize");
			XmlSupport.WriteText(xmlMinSize,szMinPageSize);
			xmlThis.AppendChild(xmlMinSize);

			XmlElement xmlMaxSize = xmlThis.OwnerDocument.CreateElement("MaxSize");
			XmlSupport.WriteText(xmlMaxSize,szMaxPageSize);
			xmlThis.AppendChild(xmlMaxSize);

			// The page is optional for this product type, because the user picks its size later,
			// so no Page element is written until one is set.
			if(pdPage!=null)
			{
				XmlElement xmlPage = xmlThis.OwnerDocument.CreateElement("Page");
				pdPage.SaveToXml(xmlPage);
				xmlThis.AppendChild(xmlPage);
			}
		}
	}

	/// <summary>
	/// Describes a photobook product
	/// </summary>
	public class PhotobookProductSpecs:FixedPageProductSpecs
	{
		private CoverDescription cdCover;		//Describes the cover
		private int nMinPageCount;				//Minimum number of internal pages
		private int nMaxPageCount;				//Maximum number of internal pages
		private float fGutterWidth;				//Width of gutter between spreads

		/// <summary>
		/// Constructs a photobook product
		/// </summary>
		public PhotobookProductSpecs()
		{
		}

		/// <summary>
		/// Constructs a new ProductSpecs descriptor.
		/// </summary>
		/// <param name="TargetID">ID of target product</param>
		/// <param name="TargetName">Product name</param>
		/// <param name="TargetPage">Page description of target product</param>
		/// <param name="TargetCover">Cover description of target product</param>
		/// <param name="MinPages">Minimum internal page count (excluding covers)</param>
		/// <param name="MaxPages">Maximum internal page count (excluding covers)</param>
		/// <param name="PreviewImage">Optional preview image</param>
		public PhotobookProductSpecs(string TargetID,string TargetName,PageDescription TargetPage,CoverDescription TargetCover,
			int MinPages,int MaxPages,Image PreviewImage)
			:base(TargetID,TargetName,TargetPage,PreviewImage)
		{
			cdCover = TargetCover;
			nMinPageCount = MinPages;
			nMaxPageCount = MaxPages;
		}

		/// <summary>
		/// Returns the product name
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return sName;
		}

		/// <summary>
		/// Returns ProductType.Photobook
		/// </summary>
		public override ProductType TypeOfProduct
		{
			get
			{
				return ProductType.Photobook;
			}
		}

		/// <summary>
		/// Returns a Cover description
		/// </summary>
		public CoverDescription Cover
		{
			get
			{
				return cdCover;
			}
		}

		/// <summary>
		/// Returns the minimum number of internal pages (excluding covers) that this product
		/// defines.
		/// </summary>
		public int MinPageCount
		{
			get
			{
				return nMinPageCount;
			}
		}

		/// <summary>
		/// Returns the maximum number of internal pages (excluding covers) that this product
		/// defines.
		/// </summary>
		public int MaxPageCount
		{
			get
			{
				return nMaxPageCount;
			}
		}

		/// <summary>
		/// Returns or Sets the width of the gutter between pages.
		/// </summary>
		public float GutterWidth
		{
			set
			{
				fGutterWidth = value;
			}
			get
			{
				return fGutterWidth;
			}
		}

		/// <summary>
		/// Writes out a photobook description to XML
		/// </summary>
		/// <param name="xmlThis"></param>
		public override void SaveToXml(XmlElement xmlThis)
		{
			base.SaveToXml (xmlThis);

			// Counts are written with ToString and read back as numbers with defaults of 20 and
			// 100 pages when missing.
			XmlSupport.WriteText(xmlThis,"MinPageCount",nMinPageCount.ToString());
			XmlSupport.WriteText(xmlThis,"MaxPageCount",nMaxPageCount.ToString());
			// PersistentFormat is used for floats so the text reads back the same whatever the
			// current culture is.
			XmlSupport.WriteText(xmlThis,"GutterWidth",PersistentFormat.ToString(fGutterWidth));
			if(cdCover!=null)
			{
				XmlElement xmlCover = xmlThis.OwnerDocument.CreateElement("Cover");
				cdCover.SaveToXml(xmlCover);
				xmlThis.AppendChild(xmlCover);
			}
		}

		/// <summary>
		/// Loads a photobook description from XML
		/// </summary>
		/// <param name="xmlThis"></param>
		public override void LoadFromXml(XmlElement xmlThis)
		{
			base.LoadFromXml (xmlThis);

			nMinPageCount = XmlSupport.ReadText(xmlThis, "MinPageCount", 20);
			nMaxPageCount = XmlSupport.ReadText(xmlThis, "MaxPageCount", 100);
			// A missing GutterWidth falls back to 6.35; this default is applied only on load, and
			// the constructors leave the gutter at zero.
			fGutterWidth = XmlSupport.ReadText(xmlThis, "GutterWidth", 6.35f);
			XmlNode nodeCover = xmlThis.SelectSingleNode("Cover");
			if(nodeCover is XmlElement)
			{
				cdCover = new CoverDescription();
				cdCover.LoadFromXml((XmlElement)nodeCover);
			}
		}
	}

	/// <summary>
	/// Describes a page
	/// </summary>
	public class PageDescription
	{
		private ProductPageDimensions ppdPage;	//Page dimensions
		/// <summary>
		/// Stored in dots per inch; the Resolution property converts it to dots per millimetre.
		/// </summary>
		private float nResolutionDPI = 300;		//Recommended resolution

		/// <summary>
		/// Constructs a new uninitalized PageDescription object
		/// </summary>
		public PageDescription()
		{
		}

		/// <summary>
		/// Constructs a new page description object
		/// </summary>
		/// <param name="Dimensions">Dimensions of page</param>
		/// <param name="TargetResolutionDPI">Resolution, in DPI, of target page</param>
		public PageDescription(ProductPageDimensions Dimensions,float TargetResolutionDPI)
		{
			ppdPage = Dimensions;
			nResolutionDPI = TargetResolutionDPI;
		}

		/// <summary>
		/// Returns the dimensions of this page
		/// </summary>
		public ProductPageDimensions Dimensions
		{
			get
			{
				return ppdPage;
			}
		}

		/// <summary>
		/// Returns the resolution of this page specification in dots per millimetre
		/// </summary>
		public float Resolution
		{
			get
			{
				return MathSupport.ToDPMM(nResolutionDPI);
			}
		}

		/// <summary>
		/// Saves this PageDescription to Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public void SaveToXml(XmlElement xmlThis)
		{
			XmlElement xmlDims = xmlThis.OwnerDocument.CreateElement("Dimensions");
			// Requires dimensions to be set; a description built with the parameterless
			// constructor and never loaded has none.
			ppdPage.SaveToXml(xmlDims);
			xmlThis.AppendChild(xmlDims);

			XmlSupport.WriteText(xmlThis,"Resolution",PersistentFormat.ToString(nResolutionDPI));
		}

		/// <summary>
		/// Loads a PageDescription from Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public void LoadFromXml(XmlElement xmlThis)
		{
			XmlNode nodeDims = xmlThis.SelectSingleNode("Dimensions");
			if(nodeDims is XmlElement)
			{
				ppdPage = new ProductPageDimensions();
				ppdPage.LoadFromXml((XmlElement)nodeDims);
			}
			// The current DPI is the fallback, so a missing Resolution keeps 300 or whatever the
			// constructor set.
			nResolutionDPI = XmlSupport.ReadText(xmlThis,"Resolution",nResolutionDPI);
		}
	}

	/// <summary>
	/// Describes a cover description to be filled into a photobook
	/// </summary>
	public class CoverDescription
	{
		private ProductPageDimensions ppdCover; //Page dimensions of this cover
		private PersonalizedCoverOption optPersonalizable;		//Whether or not this cover can be personalized
		private bool bWindowable = false;		//Whether or not a window can be added to this cover
		private bool bWindowRequired = false;	//Whether or not a window is required on this cover (mutually exclusive w/ personalizable)
		/// <summary>
		/// An empty rectangle marks a cover with no window; Windowable is stored on its own and is
		/// not derived from it.
		/// </summary>
		private RectangleF rcWindow;			//The geometry of the window on this cover
											//	(0.0,0.0,0.0,0.0) indicates this cover is not windowed
		private PointF ptPageWindowOffset;		//Offset from page (0,0) of the window location on pages in the drawable area
		private float nResolution = 300;		//Recommended resolution of result images

		/// <summary>
		/// Constructs a new CoverDescription object
		/// </summary>
		public CoverDescription()
		{
		}

		/// <summary>
		/// Constructs a new CoverDescription object
		/// </summary>
		/// <param name="Dimensions">Page dimensions of unfolded cover</param>
		/// <param name="TargetResolution">Target resolution in dots per inch</param>
		/// <param name="CoverOption">Whether or not this cover can be personalized by the end user</param>
		public CoverDescription(ProductPageDimensions Dimensions,float TargetResolution,PersonalizedCoverOption CoverOption)
		{
			ppdCover = Dimensions;
			optPersonalizable = CoverOption;
			bWindowable = false;
			bWindowRequired = false;
			nResolution = TargetResolution;
		}

		/// <summary>
		/// Constructs a new CoverDescription object
		/// </summary>
		/// <param name="Dimensions">Page dimensions of unfolded cover</param>
		/// <param name="TargetResolution">Target resolution in dots per inch</param>
		/// <param name="CoverOption">Whether or not this cover can be personalized by the end user</param>
		/// <param name="WindowRectangle">Size and offset of cover window within product's internal pages</param>
		/// <param name="WindowOffset">Offset of cover window from 0,0 of internal page's printable region</param>
		public CoverDescription(ProductPageDimensions Dimensions,float TargetResolution,PersonalizedCoverOption CoverOption,RectangleF WindowRectangle,PointF WindowOffset)
			:this(Dimensions,TargetResolution,CoverOption)
		{
			rcWindow = WindowRectangle;
			ptPageWindowOffset = WindowOffset;
			bWindowable = true;
			bWindowRequired = false;
			nResolution = TargetResolution;
		}

		/// <summary>
		/// Returns the dimensions of this cover
		/// </summary>
		public ProductPageDimensions Dimensions
		{
			get
			{
				return ppdCover;
			}
		}

		/// <summary>
		/// Returns the Personalization option available for this cover
		/// </summary>
		public PersonalizedCoverOption CoverOption
		{
			get
			{
				return optPersonalizable;
			}
		}

		/// <summary>
		/// Returns whether or not a window can be cut into this cover
		/// </summary>
		public bool Windowable
		{
			get
			{
				return bWindowable;
			}
		}

		/// <summary>
		/// Returns or Sets whether or not cover is required to have a window cut
		/// </summary>
		public bool WindowRequired
		{
			get
			{
				return bWindowRequired;
			}
			set
			{
				bWindowRequired = value;
			}
		}

		/// <summary>
		/// Returns the size of the window on this cover in Inches coordinates
		/// </summary>
		public RectangleF WindowRectangle
		{
			get
			{
				return rcWindow;
			}
		}

		/// <summary>
		/// Returns the offset of the cover window from content area on the page
		/// </summary>
		/// <remarks>This returns the top-left position of window in inches coordinates</remarks>
		public PointF PageWindowOffset
		{
			get
			{
				return ptPageWindowOffset;
			}
		}
		
		/// <summary>
		/// Returns the recommended resolution of this cover in dots per inch.
		/// </summary>
		public float Resolution
		{
			get
			{
				return nResolution;
			}
		}

		/// <summary>
		/// Saves this object to Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public void SaveToXml(XmlElement xmlThis)
		{
			// The option is written as PersonalizedCover; the older Personalizable boolean is only
			// read, never written.
			XmlSupport.WriteText(xmlThis,"PersonalizedCover",new PersonalizedCoverOptionTranslator(optPersonalizable));
			XmlSupport.WriteText(xmlThis,"Windowable",bWindowable.ToString());
			XmlSupport.WriteText(xmlThis,"WindowRequired",bWindowRequired.ToString());

			XmlElement xmlWindow = xmlThis.OwnerDocument.CreateElement("Window");
			XmlSupport.WriteText(xmlWindow,rcWindow);
			xmlThis.AppendChild(xmlWindow);

			XmlElement xmlWindowOffset = xmlThis.OwnerDocument.CreateElement("WindowOffset");
			XmlSupport.WriteText(xmlWindowOffset,ptPageWindowOffset);
			xmlThis.AppendChild(xmlWindowOffset);

			XmlElement xmlDimensions = xmlThis.OwnerDocument.CreateElement("Dimensions");
			// Requires cover dimensions; a CoverDescription built with the parameterless
			// constructor and never loaded has none.
			ppdCover.SaveToXml(xmlDimensions);
			xmlThis.AppendChild(xmlDimensions);

			XmlSupport.WriteText(xmlThis,"Resolution",PersistentFormat.ToString(nResolution));
		}

		/// <summary>
		/// Loads an instance of this object from Xml input
		/// </summary>
		/// <param name="xmlThis"></param>
		public void LoadFromXml(XmlElement xmlThis)
		{
			string sOption = XmlSupport.ReadText(xmlThis,"PersonalizedCover");
			// An empty or missing PersonalizedCover means the XML came from the older service,
			// which only had the Personalizable true/false flag.
			if(string.IsNullOrEmpty(sOption))
			{
				//Backwards compatibility with older service

				bool bPersonalizable = XmlSupport.ReadText(xmlThis,"Personalizable",false);
				if(bPersonalizable)
					optPersonalizable = PersonalizedCoverOption.Available;
				else
					optPersonalizable = PersonalizedCoverOption.NotAvailable;
			}
			else
			{
				// The translator is built with NotAvailable only to reach ConvertToObject; the
				// option comes from sOption.
				PersonalizedCoverOptionTranslator translator = new PersonalizedCoverOptionTranslator(PersonalizedCoverOption.NotAvailable);
				optPersonalizable = (PersonalizedCoverOption)translator.ConvertToObject(sOption);
			}
			bWindowable = XmlSupport.ReadText(xmlThis,"Windowable",false);
			bWindowRequired = XmlSupport.ReadText(xmlThis,"WindowRequired",false);
			XmlNode nodeWindow = xmlThis.SelectSingleNode("Window");
			if(nodeWindow is XmlElement)
			{
				rcWindow = XmlSupport.ReadText((XmlElement)nodeWindow,RectangleF.Empty);
			}
			XmlNode nodeWindowOffset = xmlThis.SelectSingleNode("WindowOffset");
			if(nodeWindowOffset is XmlElement)
			{
				ptPageWindowOffset = XmlSupport.ReadText((XmlElement)nodeWindowOffset,PointF.Empty);
			}
			XmlNode nodeDimensions = xmlThis.SelectSingleNode("Dimensions");
			if(nodeDimensions is XmlElement)
			{
				ppdCover = new ProductPageDimensions();
				ppdCover.LoadFromXml((XmlElement)nodeDimensions);
			}
			nResolution = XmlSupport.ReadText(xmlThis,"Resolution",nResolution);
		}
	}

	/// <summary>
	/// Defines the page dimensions of a page of a product
	/// </summary>
	public class ProductPageDimensions
	{
		private float nWidth;		//Width of page
		private float nHeight;		//Height of page

		//Trim zones (millimeters)
		private float nTrimLeft;
		private float nTrimTop;
		private float nTrimRight;
		private float nTrimBottom;

		/// <summary>
		/// Default constructor -- uses typical page size
		/// </summary>
		public ProductPageDimensions()
		{
            // Default size is 11 x 8.5 inches stored in millimetres, about 279.4 x 215.9.
            nWidth = MathSupport.ToMillimeters(11.0f);
            nHeight = MathSupport.ToMillimeters(8.5f);
        }

		/// <summary>
		/// Parameterized constructor
		/// </summary>
		/// <param name="NewWidth">Width of page, in millimeters</param>
		/// <param name="NewHeight">Height of page, in millimeters</param>
		public ProductPageDimensions(float NewWidth,float NewHeight)
		{
			nWidth = NewWidth;
			nHeight = NewHeight;
		}

		/// <summary>
		/// Parameterized constructor
		/// </summary>
		/// <param name="TargetPage">Dimensions of target page</param>
		public ProductPageDimensions(SizeF TargetPage)
		{
			nWidth = TargetPage.Width;
			nHeight = TargetPage.Height;
		}

		/// <summary>
		/// Equality
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// A null argument fails this type test, so Equals(null) returns false.
			if(obj is ProductPageDimensions==false)
				return false;
			ProductPageDimensions ppd = (ProductPageDimensions)obj;

			// Exact float comparison; values that differ only by rounding, such as after an inch
			// to millimetre conversion, are unequal.
			if(ppd.nWidth!=nWidth)
				return false;
			if(ppd.nHeight!=nHeight)
				return false;
			if(ppd.nTrimLeft!=nTrimLeft)
				return false;
			if(ppd.nTrimTop!=nTrimTop)
				return false;
			if(ppd.nTrimRight!=nTrimRight)
				return false;
			if(ppd.nTrimBottom!=nTrimBottom)
				return false;

			return true;
		}

		/// <summary>
		/// Default equals override
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public static bool operator ==(ProductPageDimensions x,ProductPageDimensions y)
		{
			//If both are null or the same instance, they are equal
			if(object.ReferenceEquals(x,null) && object.ReferenceEquals(y,null))
				return true;
			// With x null and y not null the result is false; a null y with x set is handled by
			// Equals.
			if(object.ReferenceEquals(x,null))
				return false;
			return x.Equals(y);
		}

		/// <summary>
		/// Inverse operator
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public static bool operator !=(ProductPageDimensions x,ProductPageDimensions y)
		{
			return !(x==y);
		}

		/// <summary>
		/// Returns a hash code for this object
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Each field is scaled to hundredths of a millimetre and truncated, so values equal
			// under Equals always give the same hash. For example, a width of 279.4 gives 27940.
			int hash = (int)(nWidth*100);
			// The shift is applied before the XOR because the shift operator binds tighter, so
			// each field moves the earlier ones one bit left.
			hash=hash<<1 ^ (int)(nHeight*100);
			hash=hash<<1 ^ (int)(nTrimLeft*100);
			hash=hash<<1 ^ (int)(nTrimTop*100);
			hash=hash<<1 ^ (int)(nTrimRight*100);
			hash=hash<<1 ^ (int)(nTrimBottom*100);
			return hash;
		}

		/// <summary>
		/// Duplicates a ProductPageDimensions instance
		/// </summary>
		/// <returns></returns>
		public ProductPageDimensions Dup()
		{
			ProductPageDimensions ppd = new ProductPageDimensions(nWidth,nHeight);
			ppd.nTrimLeft = nTrimLeft;
			ppd.nTrimTop = nTrimTop;
			ppd.nTrimRight = nTrimRight;
			ppd.nTrimBottom = nTrimBottom;
			return ppd;
		}

		/// <summary>
		/// Updates the trim zones on this page
		/// </summary>
		/// <param name="NewLeft">New left trim</param>
		/// <param name="NewTop">New top trim</param>
		/// <param name="NewRight">New right trim</param>
		/// <param name="NewBottom">New bottom trim</param>
		public void SetTrim(float NewLeft,float NewTop,float NewRight,float NewBottom)
		{
			nTrimLeft = NewLeft;
			nTrimTop = NewTop;
			nTrimRight = NewRight;
			nTrimBottom = NewBottom;
		}

		/// <summary>
		/// Updates the trim zones on this page from another set of trim zones
		/// </summary>
		/// <param name="Model">Model object</param>
		public void SetTrim(ProductPageDimensions Model)
		{
			nTrimLeft = Model.TrimLeft;
			nTrimTop = Model.TrimTop;
			nTrimRight = Model.TrimRight;
			nTrimBottom = Model.TrimBottom;
		}

		/// <summary>
		/// Sets the trim using Inches coordinates
		/// </summary>
		/// <param name="NewLeft"></param>
		/// <param name="NewTop"></param>
		/// <param name="NewRight"></param>
		/// <param name="NewBottom"></param>
		public void SetTrimInches(float NewLeft,float NewTop,float NewRight,float NewBottom)
		{
			// Trims are always stored in millimetres, so inch values are converted here. For
			// example, 0.125 in becomes 3.175 mm.
			nTrimLeft = MathSupport.ToMillimeters(NewLeft);
			nTrimTop = MathSupport.ToMillimeters(NewTop);
			nTrimRight = MathSupport.ToMillimeters(NewRight);
			nTrimBottom = MathSupport.ToMillimeters(NewBottom);
		}

		/// <summary>
		/// Returns the size of the page in millimetres
		/// </summary>
		public SizeF Size
		{
			get
			{
				return new SizeF(nWidth,nHeight);
			}
		}
		
		/// <summary>
		/// Returns the width of the page in millimetres
		/// </summary>
		public float Width
		{
			get
			{
				return nWidth;
			}
		}

		/// <summary>
		/// Returns the height of the page in millimetres
		/// </summary>
		public float Height
		{
			get
			{
				return nHeight;
			}
		}

		/// <summary>
		/// Returns the left trim zone in millimetres
		/// </summary>
		public float TrimLeft
		{
			get
			{
				return nTrimLeft;
			}
		}

		/// <summary>
		/// Returns the top trim zone in millimetres
		/// </summary>
		public float TrimTop
		{
			get
			{
				return nTrimTop;
			}
		}

		/// <summary>
		/// Returns the right trim zone in millimetres
		/// </summary>
		public float TrimRight
		{
			get
			{
				return nTrimRight;
			}
		}

		/// <summary>
		/// Returns the bottom trim zone in millimetres
		/// </summary>
		public float TrimBottom
		{
			get
			{
				return nTrimBottom;
			}
		}

		/// <summary>
		/// Returns the Width:Height (diviser by zero possible!)
		/// </summary>
		public float AspectRatio
		{
			get
			{
				// Height zero gives infinity or NaN instead of an exception, because this is float
				// division.
				return nWidth/nHeight;
			}
		}

		/// <summary>
		/// Returns the whole page boundaries in mm
		/// </summary>
		public RectangleF PageBounds
		{
			get
			{
				return new RectangleF(0, 0, nWidth, nHeight);
			}
		}

		/// <summary>
		/// Returns the area available for printing -- the head-trimmed image boundaries in mm
		/// </summary>
		public RectangleF TrimBounds
		{
			get
			{
				RectangleF rc = PageBounds;
				rc.X += nTrimLeft;
				rc.Y += nTrimTop;
				// Both opposite trims come off the size, while X and Y move by only the left and
				// top trims.
				rc.Width -= (nTrimLeft + nTrimRight);
				rc.Height -= (nTrimTop + nTrimBottom);
				// Trims wider or taller than the page give the whole page back instead of a
				// negative rectangle.
				if(rc.Width<0 || rc.Height<0)
					return PageBounds;
				return rc;
			}
		}

		/// <summary>
		/// Loads a ProductPageDimensions object from Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public void LoadFromXml(XmlElement xmlThis)
		{
			// Missing fields load as zero, which FixedPageProductSpecs treats as a placeholder
			// page.
			nWidth = XmlSupport.ReadText(xmlThis,"Width",0f);
			nHeight = XmlSupport.ReadText(xmlThis,"Height",0f);
			nTrimLeft = XmlSupport.ReadText(xmlThis,"TrimLeft",0f);
			nTrimTop = XmlSupport.ReadText(xmlThis,"TrimTop",0f);
			nTrimRight = XmlSupport.ReadText(xmlThis,"TrimRight",0f);
			nTrimBottom = XmlSupport.ReadText(xmlThis,"TrimBottom",0f);
		}

		/// <summary>
		/// Writes an instance of this object to Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		public void SaveToXml(XmlElement xmlThis)
		{
			XmlSupport.WriteText(xmlThis,"Width",PersistentFormat.ToString(nWidth));
			XmlSupport.WriteText(xmlThis,"Height",PersistentFormat.ToString(nHeight));
			XmlSupport.WriteText(xmlThis,"TrimLeft",PersistentFormat.ToString(nTrimLeft));
			XmlSupport.WriteText(xmlThis,"TrimTop",PersistentFormat.ToString(nTrimTop));
			XmlSupport.WriteText(xmlThis,"TrimRight",PersistentFormat.ToString(nTrimRight));
			XmlSupport.WriteText(xmlThis,"TrimBottom",PersistentFormat.ToString(nTrimBottom));
		}
	}
}
