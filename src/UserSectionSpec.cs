using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// USER sections are editable sections that the user manages with AlbumArt.  This
	/// object extends SectionSpec to handle USER specific properties.
	/// </summary>
	public class UserSectionSpec : SectionSpec
	{
        // Specific data
        protected int nMinPages;
        /// <summary>
        /// Together with nMinPages this bounds the page count; LoadFromXml fills in Int32.MaxValue
        /// when the XML has no MaxPages, so an unset maximum means no upper limit rather than zero.
        /// </summary>
        protected int nMaxPages;
		protected PageBinding nPageBinding;
        /// <summary>
        /// Starts as an empty PageSpec so the property never returns null before LoadFromXml runs,
        /// but LoadFromXml replaces it and throws when the XML has no Page element.
        /// </summary>
        protected PageSpec specPage = new PageSpec();
        /// <summary>
        /// Kept in order: index 0 is the option GutterWidth reads and writes, and SaveToXml writes
        /// the options back in this order so a save and reload keeps the same first option.
        /// </summary>
        protected List<GutterOption> lstGutterOptions = new List<GutterOption>();
        protected RectangleF rcBarCode;
        protected bool bAllowTransparentBackground;
        protected bool bCreateWithTemplateAllowed;
        protected bool bPhotoAutofillAllowed;

        // To specify this section's page count as editable
		protected bool bPagesEditable = true;

		/// <summary>
		/// Constructs an empty section specification.
		/// </summary>
		public UserSectionSpec()
		{
		}

		/// <summary>
		/// Constructs a default section specification, but fills in the AlbumArt section signature.  This
		/// is the type of object that should be used to specify the AlbumArt section spec.
		/// </summary>
		/// <param name="TargetName">Module to retrieve spec from (probably 'AlbumArtPageBuilder')</param>
		public UserSectionSpec(string TargetName)
		: base(TargetName, false)
		{
		}

        /// <summary>
        /// Get the section type used to create this section
        /// </summary>
        public override SectionType SectionType
        {
            // Fixed per type, so code that branches on SectionType treats every UserSectionSpec as
            // a user section whatever it loaded.
            get { return SectionType.User; }
        }

        /// <summary>
        /// Gets or sets the page specification for this section.
        /// </summary>
        public PageSpec PageSpec
        {
            get { return specPage; }
            set { specPage = value; }
        }

        /// <summary>
        /// Returns true if this section is considered to be locked, otherwise false.  In the
        /// base SectionSpec class this will be false, but in derived classes it may be true such
        /// as in a StockSectionSpec.
        /// </summary>
        public virtual bool Locked
        {
            // Only returns the base class flag; nothing in this class sets it, so a user section
            // is only locked when the base constructor or base loading sets bLocked.
            get { return bLocked; }
        }

        /// <summary>
        /// Returns true if this section's number of pages can be edited by the user, otherwise false.
        /// </summary>
        public virtual bool PagesEditable
		{
			get { return bPagesEditable; }
			set { bPagesEditable = value; }
		}

		/// <summary>
		/// AlbumArt supports the ability for options (usually the default option) to be able to be created
		/// using an 'AlbumArtAlbum.dll' contained template.  If you want to enable this feature, then set this
		/// property to true, otherwise, false.
		/// </summary>
		public virtual bool CreateWithTemplateAllowed
		{
			get { return bCreateWithTemplateAllowed;	}
			set { bCreateWithTemplateAllowed = value;	}
		}

		/// <summary>
		/// AlbumArt supports the ability for options to be able to automatically map photos asscoiated with
		/// the job using the convention folderId + pageIndex.ext (which is present in a 
		/// user matrix spec).   If you want to deny this feature, then set this
		/// property to false, otherwise, set it to true.
		/// </summary>
		public virtual bool PhotoAutofillAllowed
		{
			get { return bPhotoAutofillAllowed;	}
			set { bPhotoAutofillAllowed = value;	}
		}

		public virtual bool AllowTransparentBackground
		{
			get { return bAllowTransparentBackground;	}
			set { bAllowTransparentBackground = value;	}
		}

        /// <summary>
        /// Minimum pages for this section (if not locked) - defaults to 1 if not specified.
        /// </summary>
        public int MinPages
        {
            get { return nMinPages; }
            set { nMinPages = value; }
        }

        /// <summary>
        /// Maximum pages for this section (if not locked) - defaults to Int32.MaxValue
        /// if not specified.
        /// </summary>
        public int MaxPages
        {
            get { return nMaxPages; }
            set { nMaxPages = value; }
        }

        /// <summary>
        /// Specifies the PageBinding setting allowed for this section.  A value of 'PageBinding.Any'
        /// is the value if the specification does not have this option set.  Any specific setting means
        /// that only documents with the matching binding method should be used for this section.  This
        /// actually works as a perfect filter except that PageBinding.Any provides the ability to do
        /// catalog style albums with multiple different page bindings (such as wire/saddle/perfect/spiral).
        /// </summary>
        public PageBinding PageBinding
        {
            get { return nPageBinding; }
            set { nPageBinding = value; }
        }


        /// <summary>
        /// Get or set the width of the first gutter option for this section
        /// </summary>
        public float GutterWidth
        {
            // Reading the width adds a zero width "Default" option when the list is empty, so a
            // getter call changes the list and a later save writes that extra GutterWidth element.
            get
            {
                if (lstGutterOptions.Count == 0) lstGutterOptions.Add(new GutterOption("Default", 0.0F, false));
                return lstGutterOptions[0].Width;
            }
            set
            {
                // Setting a width on an empty list also adds the "Default" option first, so the
                // assigned value always lands at index 0.
                if (lstGutterOptions.Count == 0) lstGutterOptions.Add(new GutterOption("Default", 0.0F, false));
                lstGutterOptions[0].Width = value;
            }
        }

        /// <summary>
        /// Get the list of allowable gutter width options for this section
        /// </summary>
        public GutterOption[] GutterOptions
        {
            // Returns a copy, so changing the array does not change the section; use
            // SetGutterOptions to replace the list. An empty list gets the "Default" entry here as
            // well.
            get
            {
                if (lstGutterOptions.Count == 0) lstGutterOptions.Add(new GutterOption("Default", 0.0F, false));
                return lstGutterOptions.ToArray();
            }
        }

        /// <summary>
        /// Set the list of allowable gutter width options for this section
        /// </summary>
        public void SetGutterOptions(IEnumerable<GutterOption> Options)
        {
            // Builds a new list instead of clearing the old one, so no array or list handed in
            // before shares storage with this section. A null argument makes AddRange throw after
            // the old options are already gone.
            lstGutterOptions = new List<GutterOption>(); 
            lstGutterOptions.AddRange(Options);
        }

        /// <summary>
        /// Specifies the rectangle of the barcode that is rendered on the closed cover
        /// of the book if the barcode setting is set to Barcoded (in page spec of the project).
        /// It is possible to change this property by overriding the member later on.  If a project
        /// wants to layout the barcode on the spine, or another section wants to customize this property
        /// or its value, it is possible to do that through this member.
        /// </summary>
        public RectangleF BarCodeRect
        {
            get { return rcBarCode; }
            set { rcBarCode = value; }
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

            // Load whether the pages are editable on this section
			this.bPagesEditable = XmlSupport.ReadText(xmlThis, "PagesEditable",  false);

            // Load Page specifications
            XmlNode xmlPageSpec = xmlThis.SelectSingleNode("Page");
			
            // Page is required: when it is missing or is not an element, loading stops with an
            // exception and the fields after this point keep their earlier values.
            if (xmlPageSpec is XmlElement)
            {
                this.specPage = new PageSpec();
                this.specPage.LoadFromXml((XmlElement)xmlPageSpec, ConvertToMetric);
            }
            else
            {
                throw new Exception("Expected section 'Page' not found in XML for SectionSpec.");
            }

            // Load min/max page count
            this.nMinPages = XmlSupport.ReadText(xmlThis, "MinPages", 1);
            // The defaults are 1 for MinPages and Int32.MaxValue for MaxPages; nothing here checks
            // that the minimum is not above the maximum.
            this.nMaxPages = XmlSupport.ReadText(xmlThis, "MaxPages", Int32.MaxValue);

            // Load page binding
            this.nPageBinding = (PageBinding)XmlSupport.ReadText(xmlThis, "PageBinding", new PageBindingTranslator());

			// Defaults to false, so an older XML without this element turns transparent
			// backgrounds off.
			this.bAllowTransparentBackground = XmlSupport.ReadText(xmlThis, "AllowTransparentBackground", false);

            // Load gutter width
			LoadGutterOptions(xmlThis, ConvertToMetric);
                
            // Load the barcode rectangle
            XmlNode xmlBarCode = xmlThis.SelectSingleNode("BarCodeRect");
            // With no BarCodeRect element the rectangle is reset to RectangleF.Empty rather than
            // keeping a value set before the load.
            if (xmlBarCode is XmlElement) this.rcBarCode = XmlSupport.ReadText(((XmlElement)xmlBarCode), RectangleF.Empty);
			else this.rcBarCode = RectangleF.Empty;

            // Does this section allow "Create with Template" feature of user pages engine
            this.bCreateWithTemplateAllowed = XmlSupport.ReadText(xmlThis, "CreateWithTemplateAllowed", true);

            // Does this section allow photo auto-filling
            this.bPhotoAutofillAllowed = XmlSupport.ReadText(xmlThis, "PhotoAutofillAllowed", true);

            // Convert the barcode rengle to millimeters if the original XML was in English
            if (ConvertToMetric) this.rcBarCode = MathSupport.ToMillimeters(this.rcBarCode);
        }


        /// <summary>
        /// Replaces the whole list on every load, so loading twice does not stack options. An XML
        /// with no GutterWidth elements leaves the list empty until a gutter getter adds "Default".
        /// </summary>
        private void LoadGutterOptions(XmlElement xmlThis, bool ConvertToMetric)
        {
            lstGutterOptions = new List<GutterOption>(); 
            
            // look for gutter options first (new format)
            foreach (XmlElement xmlGutter in XmlSupport.FindElements(xmlThis, "GutterWidth"))
            {
                // An option without a Name attribute gets an empty name instead of failing.
                string sName = XmlSupport.Read(xmlGutter, "Name", string.Empty);
                // The element text is the width; text that is missing falls back to 0.
                float fWidth = XmlSupport.ReadText(xmlGutter, 0.0F);
                bool bLayFlat = XmlSupport.Read(xmlGutter, "LayFlat", false); 
                // Each width is converted on its own here because the barcode conversion at the
                // end of LoadFromXml covers only the rectangle; for example 0.5 inch gives 12.7
                // mm.
                if (ConvertToMetric) fWidth = MathSupport.ToMillimeters(fWidth);               
                GutterOption go = new GutterOption(sName, fWidth, bLayFlat);
                lstGutterOptions.Add(go);
            }            
        }


        /// <summary>
        /// Save this object to the provided XmlElement
        /// </summary>
        /// <param name="xmlThis">XmlElement of this project</param>
        public override void SaveToXml(XmlElement xmlThis)
        {
            // The one-argument form always saves in metric units.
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

            // Save whether the pages are editable on this section
            XmlSupport.WriteText(xmlThis, "PagesEditable",  this.bPagesEditable.ToString());

            // Save the Page XML
            XmlElement xmlPageSpec = xmlThis.OwnerDocument.CreateElement("Page");
            // The page spec is filled in before it is appended, so its child elements are already
            // in place when the Page element joins the document.
            this.specPage.SaveToXml(xmlPageSpec, UseEnglishUnits);
            xmlThis.AppendChild(xmlPageSpec);

            // Save min/max pages
            XmlSupport.WriteText(xmlThis, "MinPages", this.nMinPages.ToString());
            // Written as plain numbers, so an open maximum is stored as Int32.MaxValue and loads
            // back to the same value.
            XmlSupport.WriteText(xmlThis, "MaxPages", this.nMaxPages.ToString());

            // Save page binding
            XmlSupport.WriteText(xmlThis, "PageBinding", new PageBindingTranslator(this.nPageBinding));

			// Booleans are written with bool.ToString, which gives "True" or "False".
			XmlSupport.WriteText(xmlThis, "AllowTransparentBackground", this.bAllowTransparentBackground.ToString());

            // Save gutter width
            foreach (GutterOption go in this.lstGutterOptions)
            {
                // One GutterWidth element per option, in list order, matching the repeated
                // elements that LoadGutterOptions reads back.
                XmlElement xmlGutterWidth = xmlThis.OwnerDocument.CreateElement("GutterWidth");
                xmlGutterWidth.SetAttribute("Name", go.Name);

                string s;
                // Widths are kept in millimetres in memory, so English output converts them with
                // ProjectSpec.EnglishSaveRounding; 12.7 mm saves as 0.5 inch before any rounding.
                if (UseEnglishUnits) s = PersistentFormat.ToString(MathSupport.ToInches(go.Width, ProjectSpec.EnglishSaveRounding));
                else s = PersistentFormat.ToString(go.Width);
                XmlSupport.WriteText(xmlGutterWidth, s);                
                xmlGutterWidth.SetAttribute("LayFlat", go.LayFlat.ToString());
                xmlThis.AppendChild(xmlGutterWidth);
            }

            // Save barcode rectangle
            XmlElement xmlBarCode = xmlThis.OwnerDocument.CreateElement("BarCodeRect");
			// Same unit rule as the gutter widths; an empty rectangle is still written, so each
			// save produces a BarCodeRect element.
			if (UseEnglishUnits) XmlSupport.WriteText(xmlBarCode, MathSupport.ToInches(this.rcBarCode, ProjectSpec.EnglishSaveRounding));
			else XmlSupport.WriteText(xmlBarCode, this.rcBarCode);
			xmlThis.AppendChild(xmlBarCode);

            // Does this section allow "Create with Template" feature of user pages engine
            XmlSupport.WriteText(xmlThis, "CreateWithTemplateAllowed", this.bCreateWithTemplateAllowed.ToString());

            // Does this section allow photo auto-filling
            XmlSupport.WriteText(xmlThis, "PhotoAutofillAllowed", this.bPhotoAutofillAllowed.ToString());
        }

        /// <summary>
        /// Provide explicit cloning support for this section specification class to allow any section specification
        /// to be cloned from a base type object, if Clone() were attempted on the base type object, then the default data with
        /// this derived type would be cloned - not this particular object instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Builds the exact derived type and then copies fields, so a clone made through a
            // SectionSpec reference still keeps the user section data.
            UserSectionSpec result = new UserSectionSpec();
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
            UserSectionSpec uSource = (UserSectionSpec) Source;

            this.bPagesEditable = uSource.bPagesEditable;
            // The page spec is cloned rather than shared, so editing the copy's page settings
            // leaves the source unchanged.
            this.specPage = uSource.specPage.Clone();
            this.nMinPages = uSource.nMinPages;
            this.nMaxPages = uSource.nMaxPages;
            this.nPageBinding = uSource.nPageBinding;
            this.bAllowTransparentBackground = uSource.bAllowTransparentBackground;            
            // Reads the source through the GutterOptions getter, so a source with an empty list
            // gains a "Default" option and the copy gets it too. Each option is copied, since
            // GutterWidth changes the first option in place.
            SetGutterOptions(Array.ConvertAll(uSource.GutterOptions, go => new GutterOption(go.Name, go.Width, go.LayFlat)));
            this.rcBarCode = uSource.rcBarCode;
            this.bCreateWithTemplateAllowed = uSource.bCreateWithTemplateAllowed;
            this.bPhotoAutofillAllowed = uSource.bPhotoAutofillAllowed;
        }
	}  // END OF TYPE
} // END OF NAMESPACE
