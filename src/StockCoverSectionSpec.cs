using System;
using System.Drawing;
using System.Xml;

using System.Collections.Generic;

namespace Obvivia.Interfaces.OrderProvider
{
    /// <summary>
    /// This object extends SectionSpec to handle STOCK specific properties.
    /// </summary>
    public class StockCoverSectionSpec : SectionSpec
	{
        // Specific data
        protected WindowOption nWindowOption;
        /// <summary>
        /// All size fields start empty, so a missing element on load keeps the empty value or
        /// whatever was set before.
        /// </summary>
        protected SizeF szClosedCover = SizeF.Empty;
        protected RectangleF rcWindow = RectangleF.Empty;
        protected PointF ptPageOffset = PointF.Empty;
        /// <summary>
        /// Loading only appends to this list, so calling LoadFromXml twice on the same object
        /// repeats every material.
        /// </summary>
        protected List<ProductCoverMaterial> listMaterials = new List<ProductCoverMaterial>();

        /// <summary>
        /// Constructs an empty section specification.
        /// </summary>
        public StockCoverSectionSpec()
		{
		}

        /// <summary>
        /// Constructs a default section specification, but fills in the stock section signature as non-locked.  This
        /// is the type of object that should be used to specify the stock section spec.
        /// </summary>
        /// <param name="TargetName">Target name of OrderProvider to retrieve the spec from</param>
        public StockCoverSectionSpec(string TargetName)
            : this(TargetName, false)
        {
        }

        /// <summary>
        /// Constructs a section specification, but fills in the stock section signature.  This
        /// is the type of object that should be used to specify the stock section spec.
        /// </summary>
        /// <param name="TargetName">Target name of OrderProvider to retrieve the spec from</param>
        /// <param name="Locked">Flag for whether stock cover section is locked</param>
        public StockCoverSectionSpec(string TargetName, bool Locked)
            : base(TargetName, Locked)
        {
        }

        /// <summary>
        /// Gets the section type used to create this section
        /// </summary>
        public override SectionType SectionType
        {
            // Fixed per type: every StockCoverSectionSpec reports itself as a stock section.
            get { return SectionType.Stock; }
        }

        /// <summary>
        /// Gets or sets the physical width/height of the closed-cover half of the 
        /// cover when closed.  This property is only used with
        /// flat closed cover setting on this section spec and is not used on doubled.
        /// </summary>
        public SizeF ClosedCoverSize
        {
            // Stored in millimetres once loaded with ConvertToMetric; SaveToXml converts back to
            // inches only when asked.
            get { return szClosedCover; }
            set { szClosedCover = value; }
        }

        /// <summary>
        /// A WindowOption value of None means that the stock cover has no window and
        /// the images must be 100% custom formatted.  A value of Windowed means that
        /// the stock cover has a fixed visible window of a material inside, and images
        /// can be added at certain places.  A value of FullCover means that the pages
        /// can be rendered at any place, because no window cutouts exist.
        /// </summary>
        public WindowOption WindowOption
        {
            get { return nWindowOption; }
            set { nWindowOption = value; }
        }

        /// <summary>
        /// Specifies the rectangle of the window on this cover in relation to
        /// the grid that is described in the Page spec for this cover section.
        /// </summary>
        public RectangleF WindowRect
        {
            get { return rcWindow; }
            set { rcWindow = value; }
        }

        /// <summary>
        /// Specifies the position in which this cover should attach itself to
        /// the cover document given in the Page spec.   The offset is returned
        /// or set as an offset from the origin of the cover document (top-left).
        /// </summary>
        public PointF PageOffset
        {
            get { return ptPageOffset; }
            set { ptPageOffset = value; }
        }

        /// <summary>
        /// Gets list of ProductCoverMaterial objects tied to this project cover
        /// stock section.  The 'material' object defines the colors and window
        /// settings for the cover stock itself.
        /// </summary>
        public List<ProductCoverMaterial> Materials
        {
            // Returns the live list, so callers can add or remove materials directly. SaveToXml
            // does not write materials.
            get { return listMaterials; }
        }

  
       /// <summary>
        /// Load this spec from the supplied XML
        /// </summary>
        /// <param name="xmlThis"></param>
        public override void LoadFromXml(XmlElement xmlThis)
        {
            LoadFromXml(xmlThis, false);
        }

        /// <summary>
        /// Load the specification for this section
        /// </summary>
        /// <param name="xmlThis">XmlElement containing the section information</param>
        /// <param name="ConvertToMetric">If true, values will be converted to metric if EnglishUnits is true</param>
        public override void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
        {
            // Load base class first
            base.LoadFromXml(xmlThis, ConvertToMetric);

            // Load closed cover dimension
            XmlNode xmlClosedCoverSize = xmlThis.SelectSingleNode("ClosedCoverSize");
            // Unlike the barcode in user sections, a missing element keeps the current value
            // instead of resetting it.
            if (xmlClosedCoverSize is XmlElement) this.szClosedCover = XmlSupport.ReadText(((XmlElement)xmlClosedCoverSize), SizeF.Empty);

            // Load window options
            this.nWindowOption = (WindowOption)XmlSupport.ReadText(xmlThis, "WindowOption", new WindowOptionTranslator());

            // Load window
            XmlNode xmlWindow = xmlThis.SelectSingleNode("Window");
            // The window rectangle is read as it appears in the XML; the conversion to metric
            // happens later in this method.
            if (xmlWindow is XmlElement) this.rcWindow = XmlSupport.ReadText(((XmlElement)xmlWindow), RectangleF.Empty);

            // Load page offset
            XmlNode xmlPageOffset = xmlThis.SelectSingleNode("PageOffset");
            // A missing PageOffset keeps the current offset.
            if (xmlPageOffset is XmlElement) this.ptPageOffset = XmlSupport.ReadText(((XmlElement)xmlPageOffset), PointF.Empty);

            // Load cover colors
            foreach (XmlElement xmlCoverMaterial in xmlThis.SelectNodes("CoverMaterial"))
            {
                // Each CoverMaterial child gets its own object, loaded from its own element.
                ProductCoverMaterial coverMaterial = new ProductCoverMaterial();
                coverMaterial.LoadFromXml(xmlCoverMaterial);
                this.listMaterials.Add(coverMaterial);
            }

            // Convert to millimeters if needed
            if (ConvertToMetric)
            {
                // The conversion comes after all three values are read, so values that were not in
                // the XML are converted as well; an empty value stays at zero.
                this.rcWindow = MathSupport.ToMillimeters(this.rcWindow);
                this.szClosedCover = MathSupport.ToMillimeters(this.szClosedCover);
                this.ptPageOffset = MathSupport.ToMillimeters(this.ptPageOffset);
            }
        }

        /// <summary>
        /// Save this object to the provided XmlElement
        /// </summary>
        /// <param name="xmlThis">XmlElement of this project</param>
        public override void SaveToXml(XmlElement xmlThis)
        {
            SaveToXml(xmlThis, false);
        }

        /// <summary>
        /// Save this object to the provided XmlElement
        /// </summary>
        /// <param name="xmlThis">XmlElement of this project</param>
        /// <param name="UseEnglishUnits">Flag for saving file with English or metric units</param>
        public override void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
        {
            // Save base class first
            base.SaveToXml(xmlThis, UseEnglishUnits);

            // Save closed cover dimentions
            XmlElement xmlClosedCoverSize = xmlThis.OwnerDocument.CreateElement("ClosedCoverSize");
            // Saved in millimetres unless English units are requested; the empty size is still
            // written, so the element always appears.
            if (UseEnglishUnits) XmlSupport.WriteText(xmlClosedCoverSize, MathSupport.ToInches(this.szClosedCover, ProjectSpec.EnglishSaveRounding));
            else XmlSupport.WriteText(xmlClosedCoverSize, this.szClosedCover);
            xmlThis.AppendChild(xmlClosedCoverSize);

            // Save window options
            XmlSupport.WriteText(xmlThis, "WindowOption", new WindowOptionTranslator(this.nWindowOption));

            // Save window
            XmlElement xmlWindow = xmlThis.OwnerDocument.CreateElement("Window");
            // Same rounding as the other English values, so a load followed by a save in English
            // units can shift values by that rounding.
            if (UseEnglishUnits) XmlSupport.WriteText(xmlWindow, MathSupport.ToInches(this.rcWindow, ProjectSpec.EnglishSaveRounding));
            else XmlSupport.WriteText(xmlWindow, this.rcWindow);
            xmlThis.AppendChild(xmlWindow);

            // Save page offset
            XmlElement xmlPageOffset = xmlThis.OwnerDocument.CreateElement("PageOffset");
            if (UseEnglishUnits) XmlSupport.WriteText(xmlPageOffset, MathSupport.ToInches(this.ptPageOffset, ProjectSpec.EnglishSaveRounding));
            else XmlSupport.WriteText(xmlPageOffset, this.ptPageOffset);
            xmlThis.AppendChild(xmlPageOffset);
        }

        /// <summary>
        /// Provide explicit cloning support for this section specification class to allow any section specification
        /// to be cloned from a base type object, if Clone() were attempted on the base type object, then the default data with
        /// this derived type would be cloned - not this particular object instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Constructed empty and then filled by InternalCopy, so the clone keeps the derived
            // type.
            StockCoverSectionSpec result = new StockCoverSectionSpec();
            result.InternalCopy(this);
            return result;
        }

        /// <summary>
        /// Provide member-wise copying from another section spec to this object.
        /// </summary>
        /// <param name="Source">Object to copy from</param>
        protected override void InternalCopy(SectionSpec Source)
        {	
            // Base class
            base.InternalCopy (Source);

            // Derived class
            StockCoverSectionSpec ssSource = (StockCoverSectionSpec) Source;

            // All of these are value types, so plain assignment gives an independent copy.
            this.szClosedCover = ssSource.szClosedCover;
            this.nWindowOption = ssSource.nWindowOption;
            this.rcWindow = ssSource.rcWindow;
            this.ptPageOffset = ssSource.ptPageOffset;
            // The clone gets its own list of the source's materials.
            this.listMaterials = new List<ProductCoverMaterial>(ssSource.listMaterials);
        }      
    }

    /// <summary>
    /// This class represents a known cover material that the project supports.  Since
    /// the stock cover layout section supports this notion, this object is added as
    /// an ancillary helper to project spec and stock layout section spec classes to
    /// allow them to see what covers are available.
    /// </summary>
    /// <devdoc>
    /// Example XML based on this object's structure:
    /// <![CDATA[
    /// <CoverMaterial Code="C2B" Windowable="true">
    ///     <Name>C2B Stock #28 Cover</Name>
    ///     <Color>
    ///         <Name>White</Name>
    ///         <R>255</R>
    ///         <G>255</G>
    ///         <B>255</B>
    ///     </Color>
    ///     <Color>
    ///         <Name>Blue</Name>
    ///         <R>0</R>
    ///         <G>0</G>
    ///         <B>255</B>
    ///     </Color>
    /// </CoverMaterial>
    /// ]]>
    /// </devdoc>
    public class ProductCoverMaterial
    {
        /// <summary>
        /// Set only by the constructor or LoadFromXml; there are no public setters.
        /// </summary>
        string sCode;
        string sName;
        bool bWindowable;
        List<ProductCoverColor> listColors;

        /// <summary>
        /// Constructs an empty project cover material object.
        /// </summary>
        public ProductCoverMaterial()
        {
            // The list is created here so AddColor and CoverColors work before any load.
            this.listColors = new List<ProductCoverColor>();
        }

        /// <summary>
        /// Constructs an empty project cover material object with code, name, and windowable set.
        /// </summary>
        /// <param name="Code">Code to use as cover material's code</param>
        /// <param name="Name">Name of the cover material</param>
        /// <param name="Windowable">true if this cover material type supports windowable covers, false otherwise</param>
        public ProductCoverMaterial(string Code, string Name, bool Windowable)
        {
            this.sCode = Code;
            this.sName = Name;
            this.bWindowable = Windowable;
            this.listColors = new List<ProductCoverColor>();
        }

        /// <summary>
        /// Displays a string representation of this object
        /// </summary>
        public override string ToString()
        {
            // Name can be null on an object built with the empty constructor, and then this
            // returns null.
            return Name;
        }

        #region Properties

        /// <summary>
        /// Gets the code used to identify this material
        /// </summary>
        public string Code
        {
            get { return sCode; }
        }

        /// <summary>
        /// Gets the description of this cover material
        /// </summary>
        public string Name
        {
            get { return sName; }
        }

        /// <summary>
        /// Gets whether this material stock can be windowed with a stock cover
        /// </summary>
        public bool Windowable
        {
            get { return bWindowable; }
        }

        /// <summary>
        /// Append a cover color
        /// </summary>
        /// <param name="Color"></param>
        public void AddColor(ProductCoverColor Color)
        {
            // Colors with the same name are not merged; every call appends.
            listColors.Add(Color);
        }

        /// <summary>
        /// Gets the list of ProductCoverColor objects - each represent an allowed color
        /// for this stock cover material.
        /// </summary>
        public ProductCoverColor[] CoverColors
        {
            // Returns a copy of the array, so callers can only add colors through AddColor.
            get { return listColors.ToArray(); }
        }

        #endregion

        #region Save/load methods

        /// <summary>
        /// Loads this object from the given XML element
        /// </summary>
        /// <param name="xmlThis">XML element to load from</param>
        public void LoadFromXml(XmlElement xmlThis)
        {
            // Load basic attributes
            sCode = xmlThis.GetAttribute("Code");
            // Code and Windowable come from attributes, while Name comes from a child element,
            // matching the example XML.
            sName = XmlSupport.ReadText(xmlThis, "Name");
            // Defaults to false when the attribute is missing.
            bWindowable = XmlSupport.Read(xmlThis, "Windowable", false);

            // Load color
            foreach (XmlElement xmlColor in xmlThis.SelectNodes("Color"))
            {
                // The list is not cleared first, so a second load appends to the colors already
                // held.
                ProductCoverColor coverColor = new ProductCoverColor();
                coverColor.LoadFromXml(xmlColor);
                this.listColors.Add(coverColor);
            }
        }

        #endregion
    }

    /// <summary>
    /// This class is used to define a cover color name and actual color value for use by the
    /// stock cover section and the project spec.
    /// </summary>
    public class ProductCoverColor
    {
        /// <summary>
        /// Set only by the constructors or LoadFromXml.
        /// </summary>
        string sName;
        Color clrCover;

        /// <summary>
        /// Construct an empty cover color object
        /// </summary>
        public ProductCoverColor()
        {
        }

        /// <summary>
        /// Construct a cover color object with specified name and color.
        /// </summary>
        /// <param name="Name">Name of the color to use - descriptive name for color users</param>
        /// <param name="CoverColor">Actual RGB color value associated with the name</param>
        public ProductCoverColor(string Name, Color CoverColor)
        {
            this.sName = Name;
            this.clrCover = CoverColor;
        }

        /// <summary>
        /// Displays a string representation of this object
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #region Properties

        /// <summary>
        /// Gets the name of this cover color
        /// </summary>
        public string Name
        {
            get { return sName; }
        }

        /// <summary>
        /// Gets the RGB color value of this cover color
        /// </summary>
        public Color Color
        {
            get { return clrCover; }
        }

        /// <summary>
        /// Convert cover color RGB value to a solid 6 character hex string assuming
        /// no alpha value (RRGGBB).
        /// </summary>
        public string ToRGBString()
        {
            // Alpha is left out: opaque white gives "FFFFFF" and pure blue gives "0000FF".
            return String.Format("{0}{1}{2}", clrCover.R.ToString("X2"), clrCover.G.ToString("X2"), clrCover.B.ToString("X2"));
        }

        #endregion

        #region Save/load methods

        /// <summary>
        /// Loads this object from the given XML element
        /// </summary>
        /// <param name="xmlThis">XML element to load from</param>
        public void LoadFromXml(XmlElement xmlThis)
        {
            // Load basic attributes
            sName = XmlSupport.ReadText(xmlThis, "Name");

            // Load RGB color value
            int r = XmlSupport.ReadText(xmlThis, "R", 0);
            // A missing channel counts as 0, so a Color with only R of 255 loads as pure red.
            int g = XmlSupport.ReadText(xmlThis, "G", 0);
            int b = XmlSupport.ReadText(xmlThis, "B", 0);
            // Color.FromArgb throws when a channel is outside 0 to 255, so out-of-range XML stops
            // loading this color.
            clrCover = Color.FromArgb(r, g, b);
        }

        #endregion    
    }
}
