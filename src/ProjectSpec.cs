/*
 * Base for all project specs. It holds identity fields and an order-option exclusion list, and
 * knows how to rebuild the right subclass from XML. CreateFromXml reads the ProjectType attribute,
 * constructs the matching subclass and calls its LoadFromXml. Each override calls this class's
 * LoadFromXml first, which checks the Format attribute and reads the common fields before the
 * subclass reads its sections. SaveToXml writes in the same order. Clone in each subclass
 * constructs its own type and calls InternalCopy, and each level of InternalCopy chains to its
 * base.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Represents the model of data options associated with a specific variety of project.
	/// </summary>
	public abstract class ProjectSpec
	{
		/// <summary>
		/// SaveToXml writes this value and LoadFromXml demands an exact match with it. Because it
		/// is a mutable static, changing it at runtime affects both for all instances.
		/// </summary>
		public static string FORMAT_CURRENT = "V4";
		public static int EnglishSaveRounding = 4;
		
		//VARIABLES
		//-------------------------
		protected string sID;											//identifier that the online store can use to identify the product (like reference number)
		protected string sPrintID;										//identifier that can be displayed to the Customer on the printed book (and used for support identification)
		protected string sName;											//friendly Name of this project
		protected string sNewsUri;										//the news documentation for this product
		protected bool bRequiresTemplate;								//a custom template is required for the project.
		
		protected DateTime dtCreated;									//the last creation date
		protected DateTime dtModified;									//the last modification date
		/// <summary>
		/// Stays null until LoadFromXml or InternalCopy runs; IsExcludedOrderOption and SaveToXml
		/// both allow for null.
		/// </summary>
		protected List<string> lstExcludedOrderOptions;					//products of this type that cannot be applied to the project



		//INITIALIZATION
		//--------------------------
		public static ProjectSpec CreateFromXml(XmlElement xmlThis)
		{
			// MetricValues defaults to true, and SaveToXml only writes it (as False) when saving
			// English units. So XML without it loads unconverted, and MetricValues="False" gives
			// ConvertToMetric = true.
			bool MetricValues = XmlSupport.Read(xmlThis, "MetricValues", true);
			return CreateFromXml(xmlThis, !MetricValues);
		}
		public static ProjectSpec CreateFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			// The ProjectType attribute written by SaveToXml picks the subclass; a type with no
			// case below throws.
			string sType = xmlThis.GetAttribute("ProjectType");
			ProjectType TargetType =
				(ProjectType)(new ProjectTypeTranslator()).ConvertToObject(sType);

			switch (TargetType)
			{
				case ProjectType.BoundBook:
					BoundBookProjectSpec BoundBookSpec = new BoundBookProjectSpec();
					// Each branch builds an empty spec and lets its LoadFromXml fill it, so format
					// and required-section checks throw from here.
					BoundBookSpec.LoadFromXml(xmlThis, ConvertToMetric);
					return BoundBookSpec;

				case ProjectType.Calendar:
					CalendarProjectSpec CalendarSpec = new CalendarProjectSpec();
					CalendarSpec.LoadFromXml(xmlThis, ConvertToMetric);
					return CalendarSpec;

				case ProjectType.Other:
					CustomProjectSpec CustomSpec = new CustomProjectSpec();
					CustomSpec.LoadFromXml(xmlThis, ConvertToMetric);
					return CustomSpec;

				case ProjectType.PagePrint:
					PageProjectSpec PageSpec = new PageProjectSpec();
					PageSpec.LoadFromXml(xmlThis, ConvertToMetric);
					return PageSpec;

                case ProjectType.Card:
                    CardProjectSpec CardSpec = new CardProjectSpec();
                    CardSpec.LoadFromXml(xmlThis, ConvertToMetric);
                    return CardSpec;

                case ProjectType.CustomAlbumPage:
                    CustomAlbumPageProjectSpec CustomAlbumPageSpec = new CustomAlbumPageProjectSpec();
                    CustomAlbumPageSpec.LoadFromXml(xmlThis, ConvertToMetric);
                    return CustomAlbumPageSpec;

                case ProjectType.FlipBook:
                    FlipBookProjectSpec FlipBookSpec = new FlipBookProjectSpec();
                    FlipBookSpec.LoadFromXml(xmlThis, ConvertToMetric);
                    return FlipBookSpec;
               
				default:
					throw new Exception(string.Format("Unknown project type in XML ('{0}')", sType));
			}
		}

		/// <summary>
		/// Writes the project in the older format 2 layout; if the downgrade yields null, nothing
		/// is written.
		/// </summary>
		public static void SaveToFormat2Xml(ProjectSpec TargetSpec, XmlElement xmlThis)
		{
			//downgrade to the ver-2 spec and output it
			LegacyFormat2.ProjectSpec LegacySpec =
				LegacyFormat2.ProjectSpecFactory.CreateDowngradeSpec(TargetSpec);
			if (LegacySpec != null) LegacySpec.SaveToXml(xmlThis);
		}
	

		//METHODS
		//------------------------------
		public override string ToString()
		{
			// Produces text such as "Name ('ID', display type)".
			return string.Format("{0} ('{1}', '{2}')", 
									Name, 
									ID,
									(new ProjectTypeTranslator(ProjectType)).ConvertToDisplayString);
		}
		public bool IsExcludedOrderOption(string sProductID)
		{
			// Null means no exclusions. Contains uses ordinal string equality, so IDs must match
			// exactly, including case.
			if (lstExcludedOrderOptions == null) return false;
			else return lstExcludedOrderOptions.Contains(sProductID);
		}



		//PROPERTIES
		//------------------------
		public virtual string ID
		{
			get { return sID; }
			set { sID = value; }
		}
		public virtual string PrintID
		{
			get { return sPrintID; }
			set { sPrintID = value; }
		}
		public virtual string Name
		{
			get { return sName; }
			set { sName = value; }
		}
		public abstract ProjectType ProjectType
		{
			get;
		}
		public virtual string NewsURI
		{
			get { return sNewsUri; }
			set { sNewsUri = value; }
		}
		public virtual bool RequiresTemplate
		{
			get { return bRequiresTemplate; }
			set { bRequiresTemplate = value; }
		}
		public virtual bool Locked
		{
			// No project is locked at this level; subclasses may override.
			get { return false; }
		}
		public virtual SectionSpec GetPreviewSection()
		{
			// Resolves the abstract preview name through FindSectionByName, which returns null at
			// this level.
			return FindSectionByName(PreviewSectionName);
		}
		public abstract string PreviewSectionName
		{
			get;
		}
		public virtual SectionSpec[] Sections
		{
			// Subclasses with sections override this.
			get { return new SectionSpec[0]; }
		}



		//SECTION ACCESSORS
		//-----------------------------
		public virtual SectionSpec FindSectionByName(string SectionName)
		{
			return null;
		}
		public virtual void AddSectionSpec(SectionSpec NewSection)
		{
			// Fixed-layout projects reject new sections, so only overriding subclasses accept
			// them.
			throw new Exception("This class of project does not allow new sections to be added to it.");
		}
		public virtual System.Drawing.Bitmap GetPreviewBitmap(int MaxDimension)
		{
			// Each guard returns null, so a preview needs a name, a matching section, and that
			// section being a UserSectionSpec.
			if (string.IsNullOrEmpty(PreviewSectionName)) return null;
		
			SectionSpec Section = FindSectionByName(PreviewSectionName);
			if (Section == null) return null;
			if (!(Section is UserSectionSpec)) return null;

			UserSectionSpec UserSection = (UserSectionSpec)Section;
			return GetPreviewBitmap(MaxDimension, UserSection.PageSpec);
		}
		protected Bitmap GetPreviewBitmap(int MaxDimension, PageSpec Spec)
		{
			try
			{
				Bitmap bmpResult = null;
				float fScaling;
				// The longer trim side becomes MaxDimension; for trim 5 by 10 and MaxDimension
				// 100, fScaling is 10 and the bitmap is 50 by 100.
				if (Spec.TrimBounds.Width > Spec.TrimBounds.Height)
				{
					fScaling = MaxDimension / Spec.TrimBounds.Width;
				}
				else
				{
					fScaling = MaxDimension / Spec.TrimBounds.Height;
				}
				
				//generate the new bitmap
				int nNewWidth = (int)Math.Round(Spec.TrimBounds.Width * fScaling);
				int nNewHeight = (int)Math.Round(Spec.TrimBounds.Height * fScaling);

				Rectangle ThumbnailBounds = new Rectangle(0, 0, nNewWidth, nNewHeight);
				bmpResult = new Bitmap(ThumbnailBounds.Width, ThumbnailBounds.Height);

				//render the scaled representation
				using (Graphics gfx = Graphics.FromImage(bmpResult))
				{
					//render directly in trim regions or render to trim bounds region?
					if (Spec.TrimCutoutIsTrimBounds)
					{
						//fill the rectangle and show segments
						gfx.FillRectangle(Brushes.White, ThumbnailBounds);

						// Each segment is shifted by the trim origin so coordinates start at the
						// trim area's corner. For example, a segment at left 0.5 with trim left
						// 0.5 starts at x = 0 before scaling.
						foreach (PageSegment Segment in Spec.PageSegments)
						{
							RectangleF ScaledRect = Segment.SegmentRectangle;
							ScaledRect.Offset(-Spec.TrimBounds.Left, -Spec.TrimBounds.Top);

							Rectangle rectBounds = new Rectangle(
															(int)Math.Round(ScaledRect.Left * fScaling),
															(int)Math.Round(ScaledRect.Top * fScaling),
															(int)Math.Round(ScaledRect.Width * fScaling),
															(int)Math.Round(ScaledRect.Height * fScaling)
															);

							using (Pen SegmentPen = new Pen(Color.Silver, 1.0F))
							{
								SegmentPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
								gfx.DrawRectangle(SegmentPen, rectBounds);
							}
						}

						// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one
						// keeps the frame inside the bitmap.
						ThumbnailBounds.Width = ThumbnailBounds.Width - 1;
						ThumbnailBounds.Height = ThumbnailBounds.Height - 1;
						gfx.DrawRectangle(Pens.DimGray, ThumbnailBounds);
					}
					else
					{
						//display the final page shape.
						gfx.FillRectangle(Brushes.Transparent, ThumbnailBounds);

						//we make an inset margin so the outline fits inside the bitmap.
						float fRegionScaling = (bmpResult.Width - 4f)/(Spec.PageBounds.Width);
						// The cutout is offset by the negative trim insets so the trimmed page
						// starts at the origin before the 2-pixel translate.
						using (System.Drawing.Drawing2D.GraphicsPath gfxTrimCutout = 
							Spec.GetTrimCutout(-Spec.TrimLeft, -Spec.TrimTop, fRegionScaling))
						{
							gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
							gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
							gfx.TranslateTransform(2, 2);

							gfx.FillPath(Brushes.White, gfxTrimCutout);
							gfx.DrawPath(Pens.DimGray, gfxTrimCutout);
						}
					}
				}

				return bmpResult;
			}
			catch (Exception ex)
			{
				// Failures are logged and yield null rather than propagating.
				ErrorService.Log(ex);
				return null;
			}
		}



		//PERSISTENCE SUPPORT
		//---------------------------
		public virtual void LoadFromXml(XmlElement xmlThis)
		{
			LoadFromXml(xmlThis, false);
		}
		public virtual void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			//check the format
			string sFormat = xmlThis.GetAttribute("Format");
			// An exact match on the Format attribute is required; anything else throws before any
			// field is read.
			if (sFormat != FORMAT_CURRENT)
			{
				throw new Exception(string.Format("ProjectSpec XML is not in the expected format ('{0}').", FORMAT_CURRENT));
			}

			//read basic attributes
			sID = XmlSupport.ReadText(xmlThis, "ID");
			// The XML name PrinterID maps to sPrintID; SaveToXml writes the same name.
			sPrintID = XmlSupport.ReadText(xmlThis, "PrinterID");
			sName = XmlSupport.ReadText(xmlThis, "Name");			
			sNewsUri = XmlSupport.ReadText(xmlThis, "NewsUri");
			// A missing RequiresTemplate value reads as false.
			bRequiresTemplate = XmlSupport.ReadText(xmlThis, "RequiresTemplate", false);

			//read the exclusions
			lstExcludedOrderOptions = new List<string>();
			// The list is replaced on each load, so earlier exclusions are discarded. Elements
			// with an empty or missing ID are skipped.
			XmlElement[] lstExcludedOptions = XmlSupport.FindElements(xmlThis, "ExcludedOrderOption");
			foreach (XmlElement xmlExclusion in lstExcludedOptions)
			{
				string sExcludedID = xmlExclusion.GetAttribute("ID");
				if (!string.IsNullOrEmpty(sExcludedID)) lstExcludedOrderOptions.Add(sExcludedID);
			}
		}
		public virtual void SaveToXml(XmlElement xmlThis)
		{
			SaveToXml(xmlThis, false);
		}
		public virtual void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			//write the basic attributes
			xmlThis.SetAttribute("Format", FORMAT_CURRENT);
			xmlThis.SetAttribute("ProjectType", (new ProjectTypeTranslator(ProjectType)).ConvertToString);
			// Written only for English units, because CreateFromXml treats a missing value as
			// metric.
			if (UseEnglishUnits) xmlThis.SetAttribute("MetricValues", false.ToString());
			
			XmlSupport.WriteText(xmlThis, "ID", sID);
			XmlSupport.WriteText(xmlThis, "PrinterID", sPrintID);
			XmlSupport.WriteText(xmlThis, "Name", sName);			
			XmlSupport.WriteText(xmlThis, "NewsUri", sNewsUri);
			// bool.ToString writes True or False.
			XmlSupport.WriteText(xmlThis, "RequiresTemplate", bRequiresTemplate.ToString());

			//write the exclusions in the form LoadFromXml reads them
			if (lstExcludedOrderOptions == null) return;
			foreach (string sExcludedID in lstExcludedOrderOptions)
			{
				XmlElement xmlExclusion = xmlThis.OwnerDocument.CreateElement("ExcludedOrderOption");
				xmlExclusion.SetAttribute("ID", sExcludedID);
				xmlThis.AppendChild(xmlExclusion);
			}
		}



		//CLONING
		//---------------------------
		public virtual object Clone()
		{
			// The base has no concrete type to construct; each subclass overrides this.
			return null;
		}
		protected virtual void InternalCopy(ProjectSpec Source)
		{
			// These are reference or value assignments; the exclusion list is copied separately
			// below.
			sID = Source.sID;
			sPrintID = Source.sPrintID;
			sName = Source.sName;
			sNewsUri = Source.sNewsUri;
			bRequiresTemplate = Source.bRequiresTemplate;

			//make a deep copy of the exclusions list
			lstExcludedOrderOptions = new List<string>();

			// A new list is always created, so the clone never shares the source's list and never
			// holds null.
			if (Source.lstExcludedOrderOptions != null &&
				Source.lstExcludedOrderOptions.Count > 0)
			{
				lstExcludedOrderOptions.AddRange(Source.lstExcludedOrderOptions);
			}
		}
	}
}
