/*
 * Models a project with exactly one user section named Pages, which is created empty at
 * construction and replaced on load. The pages section serves as the section list, the preview
 * section and the only name FindSectionByName knows. Loading needs a Section element named Pages
 * after the common fields, and saving appends one. Subclasses add sections by calling into these
 * methods first.
 */
using System;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider
{
	public class PageProjectSpec : ProjectSpec, ICloneable
	{
		public const string PagesSectionName = "Pages";

		//VARIABLES
		//---------------------------
		protected UserSectionSpec ssPages;


		//INITIALIZATION
		//----------------------------
		public PageProjectSpec()
		{
			// Creating the section here means Sections, SaveToXml and Clone work on a new object
			// before any load.
			ssPages = new UserSectionSpec(PagesSectionName);
		}



		//METHODS
		//---------------------------
		public override ProjectType ProjectType
		{
			get { return ProjectType.PagePrint; }
		}
		public override string PreviewSectionName
		{
			get { return PagesSectionName;}
		}
		public UserSectionSpec PagesSection
		{
			get { return ssPages; }
		}
		public override SectionSpec[] Sections
		{
			get
			{
				// A new one-element array on each call, so callers cannot change the spec through
				// it.
				SectionSpec[] lstSections = new SectionSpec[1];
				lstSections[0] = ssPages;
				return lstSections;
			}
		}
		public override SectionSpec GetPreviewSection()
		{
			return ssPages;
		}



		//SECTION ACCESSORS
		//---------------------------
		public override SectionSpec FindSectionByName(string SectionName)
		{
			// Case-insensitive match. Every other name returns null, and subclasses fall back to
			// this method.
			if (SectionName.ToLower() == PagesSectionName.ToLower()) return ssPages;
			return null;
		}


		
		//PERSISTENCE SUPPORT
		//-----------------------------
		public override void LoadFromXml(XmlElement xmlThis)
		{
			LoadFromXml(xmlThis, false);
		}
		public override void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			base.LoadFromXml(xmlThis, ConvertToMetric);

			//load the pages
			XmlNode xmlPages = xmlThis.SelectSingleNode("Section[@Name='Pages']");
			// The is-check also handles a null result, so a missing Pages element reaches the
			// throw.
			if (xmlPages is XmlElement)
			{
				// A fresh section replaces the constructor's one rather than loading into it.
				ssPages = new UserSectionSpec();
				ssPages.LoadFromXml((XmlElement)xmlPages, ConvertToMetric);
			}
			else
				throw new Exception("Expected section 'Pages' not found in XML.");
		}
		public override void SaveToXml(XmlElement xmlThis)
		{
			SaveToXml(xmlThis, false);
		}
		public override void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			base.SaveToXml(xmlThis, UseEnglishUnits);

			//write the pages section element
			XmlElement xmlSection = xmlThis.OwnerDocument.CreateElement("Section");
			// The section writes its own Name attribute, which the load XPath looks for.
			ssPages.SaveToXml(xmlSection, UseEnglishUnits);
			xmlThis.AppendChild(xmlSection);
		}


		//CLONING
		//--------------------
		public override object Clone()
		{
			PageProjectSpec ReturnVal = new PageProjectSpec();
			ReturnVal.InternalCopy(this);
			return ReturnVal;
		}
		protected override void InternalCopy(ProjectSpec Source)
		{
			base.InternalCopy(Source);
			//we know the source has to be the same type, if we're here (clone)
			ssPages = (UserSectionSpec)((PageProjectSpec)Source).ssPages.Clone();
		}
	}
}
