using System;
using System.Collections.Generic;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Holds any number of sections, all read back as user sections, plus a preview section name
	/// taken from the XML or from an upgraded format-2 project.
	/// </summary>
	public class CustomProjectSpec : ProjectSpec
	{
		//VARIABLES
		//-------------------------
		protected List<SectionSpec> lstSections = new List<SectionSpec>();
		protected internal string sPreviewSectionName;
		
		//INITIALIZATION
		//------------------
		public CustomProjectSpec() : base()
		{
		}

		
		//SPEC METHODS
		//-----------------------
		public override ProjectType ProjectType
		{
			get { return ProjectType.Other; }
		}
		public override string PreviewSectionName
		{
			get { return sPreviewSectionName; }
		}
		public override void AddSectionSpec(SectionSpec NewSection)
		{
			lstSections.Add(NewSection);
		}
        public override SectionSpec[] Sections
        {
            get { return lstSections.ToArray(); }
        }



		//SECTION ACCESSORS
		//--------------------------
		public override SectionSpec FindSectionByName(string TargetName)
		{
			try
			{
				foreach (SectionSpec Section in lstSections)
					if (Section.Name.ToLower() == TargetName.ToLower()) return Section;
				return null;
			}
			catch (Exception ex)
			{
				ErrorService.Show(ex);
				return null;
			}
		}


		
		//PERSISTENCE SUPPORT
		//--------------------------
		public override void LoadFromXml(XmlElement xmlThis)
		{
			LoadFromXml(xmlThis, false);
		}
		public override void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			base.LoadFromXml(xmlThis, ConvertToMetric);
			sPreviewSectionName = XmlSupport.ReadText(xmlThis, "PreviewSectionName");



			//load the sections
			lstSections = new List<SectionSpec>();

			XmlElement[] lstSectionElements = XmlSupport.FindElements(xmlThis, "Section");
			foreach (XmlElement xmlSection in lstSectionElements)
			{
				UserSectionSpec SectionDef = new UserSectionSpec();
				SectionDef.LoadFromXml(xmlSection, ConvertToMetric);
				lstSections.Add(SectionDef);
			}
		}
		public override void SaveToXml(XmlElement xmlThis)
		{
			SaveToXml(xmlThis, false);
		}
		public override void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			base.SaveToXml(xmlThis, UseEnglishUnits);
			XmlSupport.WriteText(xmlThis, "PreviewSectionName", sPreviewSectionName);
			
			//save the sections
			foreach (UserSectionSpec SectionDef in lstSections)
			{
				//write the section element
				XmlElement xmlSection = xmlThis.OwnerDocument.CreateElement("Section");
				SectionDef.SaveToXml(xmlSection, UseEnglishUnits);
				xmlThis.AppendChild(xmlSection); 
			}
		}


		//CLONING
		//--------------------
		public override object Clone()
		{
			CustomProjectSpec ReturnVal = new CustomProjectSpec();
			ReturnVal.InternalCopy(this);
			return ReturnVal;
		}
		protected override void InternalCopy(ProjectSpec Source)
		{
			base.InternalCopy(Source);

			//we have to do this, because the it might not have the same preview section name
			sPreviewSectionName = Source.PreviewSectionName;

			//we know the source has to be the same type, if we're here (clone)
			SectionSpec NewSection;
			// Each section is cloned and appended, so the copy does not share section objects with
			// the source.
			foreach (SectionSpec Section in Source.Sections)
			{
				NewSection = (SectionSpec)Section.Clone();
				AddSectionSpec(NewSection);
			}
		}
	}
}
