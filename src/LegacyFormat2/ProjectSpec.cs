/*
 * Holds one project definition in the legacy format 2 layout: identity, type, template flag, news
 * link, preview section name and an ordered list of section specs. LoadFromXml fills it from child
 * elements through XmlSupport and replaces the section list with a new SectionSpec for each
 * "Section" element. SaveToXml writes the same element names back and appends one "Section" child
 * per section. FindSectionByName is the lookup the factory uses to pull named sections out after
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider.LegacyFormat2 {
  public class ProjectSpec {

    protected string sID;
    protected string sName;
    protected ProjectType pt;
    protected bool bRequiresTemplate;
    protected List<SectionSpec> listSections;
    protected string sNewsUri;
    protected string sPreviewSectionName;

    /// <summary>
    /// Starts with empty strings, type Other and an empty section list, so getters return no null
    /// until a setter stores one.
    /// </summary>
    public ProjectSpec() {
      sID = string.Empty;
      sName = string.Empty;
      pt = ProjectType.Other;
      bRequiresTemplate = false;
      listSections = new List<SectionSpec>();
      sNewsUri = string.Empty;
      sPreviewSectionName = string.Empty;
    }

    /// <summary>
    /// Same defaults as the parameterless constructor, but ID and name are stored exactly as
    /// passed, null included.
    /// </summary>
    public ProjectSpec(string ID, string Name) {
      sID = ID;
      sName = Name;
      pt = ProjectType.Other;
      bRequiresTemplate = false;
      listSections = new List<SectionSpec>();
      sNewsUri = string.Empty;
      sPreviewSectionName = string.Empty;
    }

    public string ID {
      get { return sID; }
      set { sID = value; }
    }
    public string Name {
      get { return sName; }
      set { sName = value; }
    }
    public ProjectType ProjectType {
      get { return pt; }
      set { pt = value; }
    }
    public bool RequiresTemplate {
      get { return bRequiresTemplate; }
      set { bRequiresTemplate = value; }
    }
    /// <summary>
    /// Returns the live list, so callers that add to it, as the downgrade code does, change this
    /// spec directly; the setter swaps the reference.
    /// </summary>
    public List<SectionSpec> Sections {
      get { return listSections; }
      set { listSections = value; }
    }
    public string NewsURI {
      get { return sNewsUri; }
      set { sNewsUri = value; }
    }
    public string PreviewSectionName {
      get { return sPreviewSectionName; }
      set { sPreviewSectionName = value; }
    }

    /// <summary>
    /// Returns the first section whose Name equals TargetName by case-sensitive ordinal comparison,
    /// or null when none matches. Any exception, such as a null list after Sections was set to
    /// null, goes to ErrorService.Show and also yields null, so callers cannot tell a missing
    /// section from a failure.
    /// </summary>
    public SectionSpec FindSectionByName(string TargetName) {
      try {
        foreach (SectionSpec SecSpec in listSections) {
          if (SecSpec.Name == TargetName)
            return SecSpec;
        }
        return null;
      } catch (Exception ex) {
        ErrorService.Show(ex);
        return null;
      }
    }

    /// <summary>
    /// ConvertToMetric defaults to false here; it is only passed on to each section's own loader.
    /// </summary>
    public void LoadFromXml(XmlElement xmlThis) {
      LoadFromXml(xmlThis, false);
    }

    public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric) {
      this.ID = XmlSupport.ReadText(xmlThis, "ID");
      this.Name = XmlSupport.ReadText(xmlThis, "Name");
      this.NewsURI = XmlSupport.ReadText(xmlThis, "NewsUri");
      this.PreviewSectionName = XmlSupport.ReadText(xmlThis, "PreviewSectionName");
      // The translator overload returns an object, which is cast back to ProjectType.
      this.ProjectType = (ProjectType)XmlSupport.ReadText(xmlThis, "ProjectType", new ProjectTypeTranslator());
      this.RequiresTemplate = XmlSupport.ReadText(xmlThis, "RequiresTemplate", false);
      // The list is replaced rather than cleared, so loading twice does not duplicate sections,
      // while a list taken earlier through Sections keeps its old entries.
      this.listSections = new List<SectionSpec>();
      XmlElement[] eleSecs = XmlSupport.FindElements(xmlThis, "Section");
      foreach (XmlElement eleSection in eleSecs) {
        SectionSpec NewSection = new SectionSpec();
        NewSection.LoadFromXml(eleSection, ConvertToMetric);
        listSections.Add(NewSection);
      }
    }

    /// <summary>
    /// xmlThis must belong to a document, since OwnerDocument creates the section elements.
    /// RequiresTemplate is written with bool.ToString as "True" or "False". Each call appends one
    /// Section child per section without removing existing children.
    /// </summary>
    public void SaveToXml(XmlElement xmlThis) {
      XmlSupport.WriteText(xmlThis, "ID", sID);
      XmlSupport.WriteText(xmlThis, "Name", sName);
      XmlSupport.WriteText(xmlThis, "NewsUri", sNewsUri);
      XmlSupport.WriteText(xmlThis, "PreviewSectionName", sPreviewSectionName);
      XmlSupport.WriteText(xmlThis, "ProjectType", new ProjectTypeTranslator(pt));
      XmlSupport.WriteText(xmlThis, "RequiresTemplate", bRequiresTemplate.ToString());
      foreach (SectionSpec secSpec in this.listSections) {
        XmlElement xmlSection = xmlThis.OwnerDocument.CreateElement("Section");
        secSpec.SaveToXml(xmlSection);
        xmlThis.AppendChild(xmlSection);
      }
    }
  }
}
