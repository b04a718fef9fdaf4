/*
 * Defines a named project section with a locked flag and the XML round-trip for it. The section's
 * type is written as an attribute, and CreateFromXml maps it back to a user or stock section.
 * CoverOptionSectionSpec holds an optional user section and an optional stock section, each stored
 * as an OptionSection child and found again by its SectionType attribute. Cloning constructs the
 * matching type and then calls the InternalCopy chain, which deep-clones the sub-sections.
 */
using System;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Represents the definition and options for a section in a project.
	/// </summary>
	public class SectionSpec : ICloneable
	{
		//VARIABLES
		//---------------------------
		protected string sName;
		/// <summary>
		/// Read and written as a Locked value by the XML methods and copied by InternalCopy.
		/// </summary>
		protected bool bLocked;
		

		
		//INITIALIZATION
		//---------------------------------
		public static SectionSpec CreateFromXml(XmlElement xmlThis)
		{
			// Loads without unit conversion.
			return CreateFromXml(xmlThis, false);
		}
		public static SectionSpec CreateFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			SectionSpec NewSpec;

			// Reads the attribute written by SaveToXml. Only the User and Stock types are built
			// here, and any other value, including Option, throws.
			string sType = xmlThis.GetAttribute("SectionType");
			SectionType TargetType =
				(SectionType)(new SectionTypeTranslator()).ConvertToObject(sType);

			switch (TargetType)
			{
				case SectionType.User:
					NewSpec = new UserSectionSpec();
					NewSpec.LoadFromXml(xmlThis, ConvertToMetric);
					break;

				case SectionType.Stock:
					NewSpec = new StockCoverSectionSpec();
					NewSpec.LoadFromXml(xmlThis, ConvertToMetric);
					break;

				default:
					throw new Exception(string.Format("Unknown section type in XML ('{0}')", sType));
			}

			return NewSpec;
		}

		/// <summary>
		/// Leaves the name and locked flag unset until LoadFromXml or InternalCopy fills them.
		/// </summary>
		protected SectionSpec()
		{
		}
		public SectionSpec(string TargetName)
			: this(TargetName, false)
		{
		}
		public SectionSpec(string TargetName, bool Locked)
		{
			sName = TargetName;
			bLocked = Locked;
		}



		//METHODS
		//--------------------------
		public virtual SectionType SectionType
		{
			// Subclasses override this so SaveToXml records their own type.
			get { return SectionType.General; }
		}
		public string Name
		{
			get { return sName; }
			set { sName = value; }
		}



		//PERSISTENCE SUPPORT
		//------------------------------
		public virtual void LoadFromXml(XmlElement xmlThis)
		{
			LoadFromXml(xmlThis, false);
		}
		public virtual void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			// The name comes from an attribute, and Locked defaults to false when absent.
			sName = xmlThis.GetAttribute("Name");
			bLocked = XmlSupport.ReadText(xmlThis, "Locked", false);
		}
		public virtual void SaveToXml(XmlElement xmlThis)
		{
			SaveToXml(xmlThis, false);
		}
		public virtual void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			xmlThis.SetAttribute("Name", sName);
			// Goes through the virtual property, so each subclass saves its own type string.
			xmlThis.SetAttribute("SectionType", (new SectionTypeTranslator(SectionType)).ConvertToString);
			XmlSupport.WriteText(xmlThis, "Locked", bLocked.ToString());
		}


		//CLONING
		//-------------------
		public virtual object Clone()
		{
			// Creates a plain SectionSpec, so a subclass without its own Clone would lose its type
			// here.
			SectionSpec ReturnVal = new SectionSpec();
			ReturnVal.InternalCopy(this);
			return ReturnVal;
		}
		protected virtual void InternalCopy(SectionSpec Source)
		{
			sName = Source.sName;
			bLocked = Source.bLocked;
		}
	}


	/// <summary>
	/// Represents a section that is part of the Cover Spec of a project
	/// </summary>
	public class CoverOptionSectionSpec : SectionSpec
	{
		//VARIABLES
		//------------------------
		protected UserSectionSpec ssUser;
		protected StockCoverSectionSpec ssStock;


		//INITIALIZATION
		//------------------------
		public CoverOptionSectionSpec(string NewName, UserSectionSpec NewUserSection, StockCoverSectionSpec NewStockSection)
			: base(NewName)
		{
			// Either argument may be null; the Has properties report which are present.
			ssUser = NewUserSection;
			ssStock = NewStockSection;
		}
		public CoverOptionSectionSpec(string TargetName)
			: base(TargetName)
		{
		}


		//METHODS
		//-----------------------
		public override SectionType SectionType
		{
			get { return SectionType.Option; }
		}
		public virtual bool HasUserSection
		{
			get { return ssUser != null; }
		}
		public virtual bool HasStockSection
		{
			get { return ssStock != null; }
		}
		public virtual UserSectionSpec UserSection
		{
			get { return ssUser; }
		}
		public virtual StockCoverSectionSpec StockSection
		{
			get { return ssStock; }
		}



		//SPEC METHODS
		//-------------------------------
		public virtual void SetUserSection(UserSectionSpec UserSpec)
		{
			ssUser = UserSpec;
		}
		public virtual void SetStockSection(StockCoverSectionSpec StockSpec)
		{
			ssStock = StockSpec;
		}

		//create custom covers if there is a UserSection with a max pages > 0
		public virtual bool AllowsPersonalizedCover()
		{
			// A cover with MinPages 0 and MaxPages 2 allows personalization but does not require
			// it; with no user section, both checks are false.
			return (HasUserSection && ssUser.MaxPages > 0);
		}

		//if the UserSection exists and has a min pages > 0 then user must customize their cover
		public virtual bool RequiresPersonalizedCover()
		{
			return (HasUserSection && ssUser.MinPages > 0);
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


			//load the user section
			string sSectionType = (new SectionTypeTranslator(SectionType.User)).ConvertToString;
			// Looks for an OptionSection child whose SectionType is the User string. If none is
			// found, ssUser keeps its current value.
			XmlNode xmlUserChild = xmlThis.SelectSingleNode(string.Format("OptionSection[@SectionType='{0}']", sSectionType));
			if (xmlUserChild is XmlElement)
			{
				ssUser = new UserSectionSpec();
				ssUser.LoadFromXml((XmlElement)xmlUserChild, ConvertToMetric);
			}

			//load the stock section
			sSectionType = (new SectionTypeTranslator(SectionType.Stock)).ConvertToString;
			// Same lookup for the Stock type. Each child is found by its attribute, so the order
			// of the children does not matter.
			XmlNode xmlStockChild = xmlThis.SelectSingleNode(string.Format("OptionSection[@SectionType='{0}']", sSectionType));
			if (xmlStockChild is XmlElement)
			{
				ssStock = new StockCoverSectionSpec();
				ssStock.LoadFromXml((XmlElement)xmlStockChild, ConvertToMetric);
			}
		}
		public override void SaveToXml(XmlElement xmlThis)
		{
			SaveToXml(xmlThis, false);
		}
		public override void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			base.SaveToXml(xmlThis, UseEnglishUnits);

			//save the stock section first
			if (ssStock != null)
			{
				// The stock child is written before the user child; LoadFromXml finds each by
				// type, so this order is not needed for reading.
				XmlElement xmlStockSpec = xmlThis.OwnerDocument.CreateElement("OptionSection");
				ssStock.SaveToXml(xmlStockSpec, UseEnglishUnits);
				xmlThis.AppendChild(xmlStockSpec);
			}
			if (ssUser != null)
			{
				//write the user section element
				XmlElement xmlUserSpec = xmlThis.OwnerDocument.CreateElement("OptionSection");
				ssUser.SaveToXml(xmlUserSpec, UseEnglishUnits);
				xmlThis.AppendChild(xmlUserSpec);
			}
		}


		//CLONING
		//----------------
		public override object Clone()
		{
			// Constructing with Name keeps the type; InternalCopy then copies the name and the
			// locked flag again.
			CoverOptionSectionSpec ReturnVal = new CoverOptionSectionSpec(Name);
			ReturnVal.InternalCopy(this);
			return ReturnVal;
		}
		protected override void InternalCopy(SectionSpec Source)
		{
			base.InternalCopy(Source);

			// Casts Source to CoverOptionSectionSpec, so any other section type throws
			// InvalidCastException.
			CoverOptionSectionSpec TargetSource = (CoverOptionSectionSpec)Source;
			// Each present sub-section is cloned, so the copy does not share it; absent ones stay
			// null.
			if (TargetSource.ssUser != null) ssUser = (UserSectionSpec)TargetSource.ssUser.Clone();
			if (TargetSource.ssStock != null) ssStock = (StockCoverSectionSpec)TargetSource.ssStock.Clone();
		}
	}
}
