/*
 * Extends the single-page project with a second, required cover section, so its Sections list
 * holds pages then cover. When loading, the base first reads the common fields and the Pages
 * section. Then it reads a Section element named Cover, whose type must be Option. Saving follows
 * the same order and appends the cover element after the pages element. Cloning builds a fresh
 * instance and deep-copies the cover through InternalCopy. The flip book, card, custom album page
 * and calendar specs below differ from the page spec only in ProjectType and Clone.
 */
using System;
using System.Drawing;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider
{
	public class BoundBookProjectSpec : PageProjectSpec
	{
		/// <summary>
		/// LoadFromXml spells 'Cover' separately in its XPath, so the two must stay equal for a
		/// saved cover to load back.
		/// </summary>
		public const string CoverSectionName = "Cover";

		//VARIABLES
		//-------------------------
		protected CoverOptionSectionSpec ssCover = new CoverOptionSectionSpec(CoverSectionName);

		//INITIALIZATION
		//------------------------------
		public BoundBookProjectSpec()
			: base()
		{
		}

		//METHODS
		//------------------------------
		public override SectionSpec[] Sections
		{
			get
			{
				// Builds a new array on each call, with pages at index 0 and the cover at 1, so
				// editing the returned array does not change the spec.
				SectionSpec[] lstSections = new SectionSpec[2];
				lstSections[0] = ssPages;
				lstSections[1] = ssCover;
				return lstSections;
			}
		}



		//SECTION ACCESSORS
		//-----------------------------
		public override SectionSpec FindSectionByName(string SectionName)
		{
			// Compares lower-cased names, so 'cover' or 'COVER' returns the cover. Any other name
			// falls through to the page spec, which only answers Pages. A null name throws here.
			if (SectionName.ToLower() == CoverSectionName.ToLower()) return ssCover;
            return base.FindSectionByName(SectionName);
        }

        public override ProjectType ProjectType
		{
			// SaveToXml writes this as the ProjectType attribute, which ProjectSpec.CreateFromXml
			// switches on to rebuild this class.
			get { return ProjectType.BoundBook; }
		}
		public CoverOptionSectionSpec CoverSection
		{
			get { return ssCover; }
			// Replaces the cover outright. Sections, SaveToXml and Clone read whatever is set
			// here, so after a null value SaveToXml and Clone throw.
			set { ssCover = value; }
		}
		/// <summary>
		/// Draws a plain page outline from the pages section's page size with a spine mark near the
		/// left edge, rather than the base version's trim-bound drawing.
		/// </summary>
		public override Bitmap GetPreviewBitmap(int MaxDimension)
		{
			try
			{
				Bitmap bmpResult = null;

				//determine how we'll fit this in the square
				float fScaling;
				PageSpec Spec = ssPages.PageSpec;
				// The longer side is scaled to MaxDimension. For an 8 by 10 page and MaxDimension
				// 100, fScaling is 10 and the bitmap is 80 by 100.
				if (Spec.Width > Spec.Height)
				{
					fScaling = MaxDimension / Spec.Width;
				}
				else
				{
					fScaling = MaxDimension / Spec.Height;
				}

				//generate the new bitmap
				int nNewWidth = (int)Math.Round(Spec.Width * fScaling);
				int nNewHeight = (int)Math.Round(Spec.Height * fScaling);

				Rectangle ThumbnailBounds = new Rectangle(0, 0, nNewWidth, nNewHeight);
				bmpResult = new Bitmap(ThumbnailBounds.Width, ThumbnailBounds.Height);

				//render the scaled representation
				using (Graphics gfx = Graphics.FromImage(bmpResult))
				{
					//fill the rectangle and show the bounds
					gfx.FillRectangle(Brushes.White, ThumbnailBounds);
					// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps
					// the right and bottom border inside the bitmap.
					ThumbnailBounds.Width = ThumbnailBounds.Width - 1;
					ThumbnailBounds.Height = ThumbnailBounds.Height - 1;
					gfx.DrawRectangle(Pens.DimGray, ThumbnailBounds);

					//draw the spine bound area
					int nLeftSpine = (int)Math.Round(0.04f * ThumbnailBounds.Width);
					// The spine is at x = round(0.04 × shrunken width), for example round(3.16) =
					// 3 for width 79. Each line runs from one pixel below the top border to one
					// pixel above the bottom border, so it does not overwrite the frame.
					Point ptTop = new Point(nLeftSpine, ThumbnailBounds.Top + 1);
					Point ptBottom = new Point(nLeftSpine, ThumbnailBounds.Bottom - 1);
					using (Pen SpinePen = new Pen(Color.FromArgb(220,220,200), 1.0F))
					{
						gfx.DrawLine(SpinePen, ptTop, ptBottom);
						// The second light line is two pixels to the right, at x = 5 in that
						// example.
						ptTop.Offset(2, 0);
						ptBottom.Offset(2, 0);
						gfx.DrawLine(SpinePen, ptTop, ptBottom);
					}

					using (Pen BorderPen = new Pen(Color.FromArgb(180, 180, 180), 1.0F))
					{
						// Stepping back one pixel puts the darker line between the two light ones,
						// at x = 4.
						ptTop.Offset(-1, 0);
						ptBottom.Offset(-1, 0);
						gfx.DrawLine(BorderPen, ptTop, ptBottom);
					}

				}

				return bmpResult;
			}
			catch (Exception ex)
			{
				// Any drawing failure is logged and yields null, so callers must cope with a
				// missing preview.
				ErrorService.Log(ex);
				return null;
			}
		}


		//PERSISTENCE SUPPORT
		//-------------------------
		public override void LoadFromXml(XmlElement xmlThis)
		{
			LoadFromXml(xmlThis, false);
		}
		public override void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			// The base reads the common fields and the Pages section and throws if Pages is
			// absent, so the cover is only read from XML that passed those checks.
			base.LoadFromXml(xmlThis, ConvertToMetric); 

			//load the cover
			XmlElement xmlCover = (XmlElement) xmlThis.SelectSingleNode("Section[@Name='Cover']");
			// A missing Cover element is an error rather than an empty cover.
			if (xmlCover != null)
			{
				string sSectionType = xmlCover.GetAttribute("SectionType");
				SectionType TargetType 
					= (SectionType)(new SectionTypeTranslator()).ConvertToObject(sSectionType);

				// Only the Option type is accepted and any other SectionType value throws. The
				// cover is rebuilt as a fresh object, so sub-sections from an earlier load do not
				// carry over.
				switch(TargetType)
				{
					case SectionType.Option:
						ssCover = new CoverOptionSectionSpec(CoverSectionName);
						ssCover.LoadFromXml(xmlCover, ConvertToMetric);
						break;
						
					default:
						throw new Exception(string.Format("Invalid section type in XML for cover section ('{0}')", sSectionType));
				}
			}
			else
				throw new Exception("Expected section 'Cover' not found in XML.");
		}
		public override void SaveToXml(XmlElement xmlThis)
		{
			SaveToXml(xmlThis, false);
		}
		public override void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			// Base first, so the pages element comes before the cover element. Loading finds each
			// one by its Name attribute, so the order is not needed for reading.
			base.SaveToXml(xmlThis, UseEnglishUnits); 

			//write the cover section element
			XmlElement xmlSection = xmlThis.OwnerDocument.CreateElement("Section");
			ssCover.SaveToXml(xmlSection, UseEnglishUnits);
			xmlThis.AppendChild(xmlSection); 
		}


		//CLONING
		//--------------------
		public override object Clone()
		{
			BoundBookProjectSpec ReturnVal = new BoundBookProjectSpec();
			// InternalCopy copies the base fields and the pages section before the cover.
			ReturnVal.InternalCopy(this);
			return ReturnVal;
		}
		/// <summary>
		/// Casts Source to BoundBookProjectSpec, so a source of any other type throws
		/// InvalidCastException. The cover is cloned, so the copy can be edited independently.
		/// </summary>
		protected override void InternalCopy(ProjectSpec Source)
		{
			base.InternalCopy(Source);

			//we know the source has to be the same type, if we're here (clone)
			ssCover = (CoverOptionSectionSpec)((BoundBookProjectSpec)(Source)).ssCover.Clone();
		}
	}


    //Flipbook Project is same as a page project, so we just use that
    public class FlipBookProjectSpec : PageProjectSpec
    {
        //INITIALIZATION
        //------------------------------
        public FlipBookProjectSpec()
            : base()
        {
        }

        //METHODS
        //------------------------------
        public override ProjectType ProjectType
        {
            // Only the type differs from a page project. It is saved as the ProjectType attribute,
            // which CreateFromXml maps back to this class.
            get { return ProjectType.FlipBook; }
        }
        public override void LoadFromXml(XmlElement xmlThis)
        {
            // Runs the inherited two-argument load with no unit conversion.
            LoadFromXml(xmlThis, false);
        }

        //CLONING
        //--------------------
        public override object Clone()
        {
            // Constructing this class rather than the base keeps the clone's ProjectType as
            // FlipBook.
            FlipBookProjectSpec ReturnVal = new FlipBookProjectSpec();
            ReturnVal.InternalCopy(this);
            return ReturnVal;
        }
        protected override void InternalCopy(ProjectSpec Source)
        {
            base.InternalCopy(Source);
        }
    }


    //Card Project is same as a page project, so we just use that
    public class CardProjectSpec : PageProjectSpec
    {
        //INITIALIZATION
        //------------------------------
        public CardProjectSpec()
            : base()
        {
        }

        //METHODS
        //------------------------------
        public override ProjectType ProjectType
        {
            // Saved as the ProjectType attribute that CreateFromXml maps back to CardProjectSpec.
            get { return ProjectType.Card; }
        }
 
        //CLONING
        //--------------------
        public override object Clone()
        {
            // InternalCopy is inherited, so the clone copies the common fields and a cloned pages
            // section.
            CardProjectSpec ReturnVal = new CardProjectSpec();
            ReturnVal.InternalCopy(this);
            return ReturnVal;
        }
    }


    //CustomAlbumPage ProjectSpec is same as a page project, so we just use that
    public class CustomAlbumPageProjectSpec : PageProjectSpec
    {
        //INITIALIZATION
        //------------------------------
        public CustomAlbumPageProjectSpec()
            : base()
        {
        }

        //METHODS
        //------------------------------
        public override ProjectType ProjectType
        {
            get { return ProjectType.CustomAlbumPage; }
        }

        //CLONING
        //--------------------
        public override object Clone()
        {
            // Constructing this class keeps the clone's ProjectType as CustomAlbumPage.
            CustomAlbumPageProjectSpec ReturnVal = new CustomAlbumPageProjectSpec();
            ReturnVal.InternalCopy(this);
            return ReturnVal;
        }
    }


    //Calendar ProjectSpec is same as a page project, so we just use that
    public class CalendarProjectSpec : PageProjectSpec
    {
        //INITIALIZATION
        //------------------------------
        public CalendarProjectSpec()
            : base()
        {
        }

        //METHODS
        //------------------------------
        public override ProjectType ProjectType
        {
            get { return ProjectType.Calendar; }
        }


        //CLONING
        //--------------------
        public override object Clone()
        {
            // Constructing this class keeps the clone's ProjectType as Calendar.
            CalendarProjectSpec ReturnVal = new CalendarProjectSpec();
            ReturnVal.InternalCopy(this);
            return ReturnVal;
        }
    }
}
