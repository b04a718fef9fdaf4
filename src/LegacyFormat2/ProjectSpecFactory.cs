/*
 * Converts between legacy format 2 project specs and the current OrderProvider project spec
 * classes. CreateFromXml loads a legacy ProjectSpec from XML, then dispatches on its type to a
 * builder that copies identity fields and maps the legacy "Pages" section, plus "Cover" for bound
 * books, into the new spec's predefined sections; Other projects copy every section instead.
 * CreateDowngradeSpec goes the other way, rebuilding a legacy spec with one legacy SectionSpec per
 * handled new section. Upgrade failures are shown in a message box and yield null, and unmatched
 * types give null in both directions.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider.LegacyFormat2 {
  public class ProjectSpecFactory {

    /// <summary>
    /// Each builder catches its own exceptions and shows a MessageBox, so null here means either an
    /// unmatched type or a failed conversion. The one-argument LoadFromXml means no metric
    /// conversion is requested.
    /// </summary>
    public static Obvivia.Interfaces.OrderProvider.ProjectSpec CreateFromXml(XmlElement xmlThis) {
      ProjectSpec psOld = new ProjectSpec();
      psOld.LoadFromXml(xmlThis);
      switch (psOld.ProjectType) {
        case ProjectType.BoundBook:
          return CreateBoundBookProject(psOld);
        case ProjectType.Calendar:
          return CreateCalendarProject(psOld);
        case ProjectType.Other:
          return CreateOtherProject(psOld);
        case ProjectType.PagePrint:
          return CreatePagePrintProject(psOld);
        case ProjectType.Card:
          return CreateCardProject(psOld);
        default:
          return null;
      }
    }


    /// <summary>
    /// The casts assume the runtime class matches the ProjectType value; a mismatch throws
    /// InvalidCastException, which nothing here catches. Any type without a case gives null.
    /// </summary>
    public static ProjectSpec CreateDowngradeSpec(Obvivia.Interfaces.OrderProvider.ProjectSpec SourceSpec) {
      switch (SourceSpec.ProjectType) {
        case Obvivia.Interfaces.OrderProvider.ProjectType.BoundBook:
          return CreateDowngradeBoundBook((BoundBookProjectSpec)SourceSpec);
        case Obvivia.Interfaces.OrderProvider.ProjectType.Calendar:
          return CreateDowngradeCalendar((CalendarProjectSpec)SourceSpec);
        case Obvivia.Interfaces.OrderProvider.ProjectType.Card:
          return CreateDowngradeCard((CardProjectSpec)SourceSpec);
        case Obvivia.Interfaces.OrderProvider.ProjectType.PagePrint:
          return CreateDowngradePagePrint((PageProjectSpec)SourceSpec);
        default:
          return null;
      }
    }

    #region Subroutines

    private static Obvivia.Interfaces.OrderProvider.ProjectSpec CreatePagePrintProject(ProjectSpec psOld) {
      try {
        PageProjectSpec nps = new PageProjectSpec();
        nps.ID = psOld.ID;
        // The legacy spec has no separate print identifier, so its ID fills both ID and PrintID.
        nps.PrintID = psOld.ID;
        nps.Name = psOld.Name;
        nps.NewsURI = psOld.NewsURI;
        nps.RequiresTemplate = psOld.RequiresTemplate;
        // The name match is case-sensitive; a missing section is thrown and turned into the
        // message box and null result in the catch below.
        SectionSpec secOld = psOld.FindSectionByName("Pages");
        if (secOld == null) {
          throw new Exception("Legacy project XML does not contain required section 'Pages'.");
        }
        // Fills the PagesSection object the new spec already owns rather than creating a section.
        SetNewUserSectionSpec(secOld, nps.PagesSection);
        return nps;
      } catch (Exception ex) {
        MessageBox.Show(string.Format("Error in LegacyFormat2.CreatePagePrintProject [{0}].", ex.Message));
        return null;
      }
    }

    private static Obvivia.Interfaces.OrderProvider.ProjectSpec CreateBoundBookProject(ProjectSpec psOld) {
      try {
        BoundBookProjectSpec nps = new BoundBookProjectSpec();
        nps.ID = psOld.ID;
        nps.PrintID = psOld.ID;
        nps.Name = psOld.Name;
        nps.NewsURI = psOld.NewsURI;
        nps.RequiresTemplate = psOld.RequiresTemplate;
        SectionSpec secOld = psOld.FindSectionByName("Pages");
        if (secOld == null) {
          throw new Exception("Legacy project XML does not contain required section 'Pages'.");
        }
        SetNewUserSectionSpec(secOld, nps.PagesSection);
        // Cover is looked up only after Pages succeeded, so a project missing both reports only
        // Pages.
        secOld = psOld.FindSectionByName("Cover");
        if (secOld == null) {
          throw new Exception("Legacy project XML does not contain required section 'Cover'.");
        }
        // How the cover is filled depends on the runtime class of CoverSection; see
        // SetNewCoverSectionSpec.
        SetNewCoverSectionSpec(secOld, nps.CoverSection);
        return nps;
      } catch (Exception ex) {
        MessageBox.Show(string.Format("Error in LegacyFormat2.CreateBoundBookProject [{0}].", ex.Message));
        return null;
      }
    }

    private static Obvivia.Interfaces.OrderProvider.ProjectSpec CreateOtherProject(ProjectSpec psOld) {
      try {
        CustomProjectSpec nps = new CustomProjectSpec();
        nps.ID = psOld.ID;
        nps.PrintID = psOld.ID;
        nps.Name = psOld.Name;
        nps.NewsURI = psOld.NewsURI;
        nps.RequiresTemplate = psOld.RequiresTemplate;
        // Of the five upgrade builders, only this one carries PreviewSectionName over, assigning
        // the field directly.
        nps.sPreviewSectionName = psOld.PreviewSectionName;
        // Every legacy section becomes a UserSectionSpec with the same name, kept in legacy order;
        // no section is required, so an empty legacy list gives a custom project with no sections.
        foreach (SectionSpec secOld in psOld.Sections) {
          UserSectionSpec secNew = new UserSectionSpec(secOld.Name);
          SetNewUserSectionSpec(secOld, secNew);
          nps.AddSectionSpec(secNew);
        }
        return nps;
      } catch (Exception ex) {
        MessageBox.Show(string.Format("Error in LegacyFormat2.CreateOtherProject [{0}].", ex.Message));
        return null;
      }
    }

    private static Obvivia.Interfaces.OrderProvider.ProjectSpec CreateCalendarProject(ProjectSpec psOld) {
      try {
        CalendarProjectSpec nps = new CalendarProjectSpec();
        nps.ID = psOld.ID;
        nps.PrintID = psOld.ID;
        nps.Name = psOld.Name;
        nps.NewsURI = psOld.NewsURI;
        nps.RequiresTemplate = psOld.RequiresTemplate;
        // As with page-print and card projects, only the Pages section is carried over; any other
        // legacy sections are ignored.
        SectionSpec secOld = psOld.FindSectionByName("Pages");
        if (secOld == null) {
          throw new Exception("Legacy project XML does not contain required section 'Pages'.");
        }
        SetNewUserSectionSpec(secOld, nps.PagesSection);
        return nps;
      } catch (Exception ex) {
        MessageBox.Show(string.Format("Error in LegacyFormat2.CreateCalendarProject [{0}].", ex.Message));
        return null;
      }
    }

    private static Obvivia.Interfaces.OrderProvider.ProjectSpec CreateCardProject(ProjectSpec psOld) {
      try {
        CardProjectSpec nps = new CardProjectSpec();
        nps.ID = psOld.ID;
        nps.PrintID = psOld.ID;
        nps.Name = psOld.Name;
        nps.NewsURI = psOld.NewsURI;
        nps.RequiresTemplate = psOld.RequiresTemplate;
        SectionSpec secOld = psOld.FindSectionByName("Pages");
        if (secOld == null) {
          throw new Exception("Legacy project XML does not contain required section 'Pages'.");
        }
        SetNewUserSectionSpec(secOld, nps.PagesSection);
        return nps;
      } catch (Exception ex) {
        MessageBox.Show(string.Format("Error in LegacyFormat2.CreateCardProject [{0}].", ex.Message));
        return null;
      }
    }

    /// <summary>
    /// Maps field by field, renaming the autofill flags and inverting ReadOnly into PagesEditable,
    /// so a legacy ReadOnly of true gives PagesEditable false. The page spec is rebuilt, then each
    /// segment is copied by name and rectangle in order. A null legacy PageSpec throws at ps.Width;
    /// every upgrade path reaches this inside a builder's try, so that ends in the message box and
    /// null.
    /// </summary>
    private static void SetNewUserSectionSpec(SectionSpec LegacySection, UserSectionSpec NewSection) {
      NewSection.CreateWithTemplateAllowed = LegacySection.SupportsTemplateAutofill;
      NewSection.GutterWidth = LegacySection.GutterWidth;
      NewSection.MaxPages = LegacySection.MaxPages;
      NewSection.MinPages = LegacySection.MinPages;
      NewSection.PageBinding = LegacySection.Binding;
      NewSection.PagesEditable = !LegacySection.ReadOnly;
      PageSpec ps = LegacySection.PageSpec;
      // Constructor order is width, height, left, top, right, bottom trims, then default
      // resolution.
      Obvivia.Interfaces.OrderProvider.PageSpec nps = new Obvivia.Interfaces.OrderProvider.PageSpec(ps.Width, ps.Height,
              ps.TrimLeft, ps.TrimTop, ps.TrimRight, ps.TrimBottom, ps.DefaultResolution);
      foreach (PageSegment psOld in ps.PageSegments) {
        Obvivia.Interfaces.OrderProvider.PageSegment psNew = new Obvivia.Interfaces.OrderProvider.PageSegment(psOld.Name, psOld.SegmentRectangle);
        nps.AddPageSegment(psNew);
      }
      NewSection.PageSpec = nps;
      NewSection.PhotoAutofillAllowed = LegacySection.SupportsPhotoAutofill;
    }

    /// <summary>
    /// A user cover gets the page mapping; an option cover gets a new user section and a new stock
    /// section, both named "Cover" and both built from the same legacy section; a stock cover gets
    /// only the stock fields. A cover of any other class is left unchanged.
    /// </summary>
    private static void SetNewCoverSectionSpec(SectionSpec LegacySection, Obvivia.Interfaces.OrderProvider.SectionSpec NewCoverSection) {
      if (NewCoverSection is UserSectionSpec) {
        UserSectionSpec nss = (UserSectionSpec)NewCoverSection;
        SetNewUserSectionSpec(LegacySection, nss);
      } else if (NewCoverSection is CoverOptionSectionSpec) {
        CoverOptionSectionSpec cos = (CoverOptionSectionSpec)NewCoverSection;
        UserSectionSpec nss = new UserSectionSpec("Cover");
        SetNewUserSectionSpec(LegacySection, nss);
        cos.SetUserSection(nss);
        StockCoverSectionSpec scss = new StockCoverSectionSpec("Cover");
        SetNewStockSectionSpec(LegacySection, scss);
        cos.SetStockSection(scss);
      } else if (NewCoverSection is StockCoverSectionSpec) {
        SetNewStockSectionSpec(LegacySection, (StockCoverSectionSpec)NewCoverSection);
      }
    }

    /// <summary>
    /// Copies nothing when the legacy section has no StockCoverSpec, leaving the stock section's
    /// own defaults. WindowOption crosses enum types by a numeric cast, so it depends on both enums
    /// sharing values.
    /// </summary>
    private static void SetNewStockSectionSpec(SectionSpec LegacySection, StockCoverSectionSpec NewStockSection) {
      if (LegacySection.StockCoverSpec != null) {
        NewStockSection.ClosedCoverSize = LegacySection.StockCoverSpec.ClosedCoverSize;
        // The name is forced to "Cover" whatever the legacy section was called.
        NewStockSection.Name = "Cover";
        NewStockSection.PageOffset = LegacySection.StockCoverSpec.PageOffset;
        NewStockSection.WindowOption = (Obvivia.Interfaces.OrderProvider.WindowOption)LegacySection.StockCoverSpec.WindowOption;
        NewStockSection.WindowRect = LegacySection.StockCoverSpec.WindowRect;
      }
    }

    /// <summary>
    /// Bound books are the only downgrade that handles Option and Stock sections; a section whose
    /// type has no case leaves css null and is dropped. PrintID has no legacy field and is not
    /// carried back.
    /// </summary>
    private static ProjectSpec CreateDowngradeBoundBook(BoundBookProjectSpec SourceSpec) {
      ProjectSpec NewSpec = new ProjectSpec(SourceSpec.ID, SourceSpec.Name);
      NewSpec.NewsURI = SourceSpec.NewsURI;
      NewSpec.PreviewSectionName = SourceSpec.PreviewSectionName;
      NewSpec.ProjectType = ProjectType.BoundBook;
      NewSpec.RequiresTemplate = SourceSpec.RequiresTemplate;
      foreach (Obvivia.Interfaces.OrderProvider.SectionSpec CurSec in SourceSpec.Sections) {
        SectionSpec css = null;
        // General sections keep only their name; User sections carry full page details.
        switch (CurSec.SectionType) {
          case SectionType.General:
            css = CreateDowngradeGeneralSection(CurSec);
            break;
          case SectionType.Option:
            css = CreateDowngradeOptionSection((CoverOptionSectionSpec)CurSec);
            break;
          case SectionType.Stock:
            css = CreateDowngradeStockSection((StockCoverSectionSpec)CurSec);
            break;
          case SectionType.User:
            css = CreateDowngradeUserSection((UserSectionSpec)CurSec);
            break;
        }
        if (css != null) {
          NewSpec.Sections.Add(css);
        }
      }
      return NewSpec;
    }

    /// <summary>
    /// Calendar, card and page-print downgrades handle only General and User sections; any Option
    /// or Stock section in them is skipped.
    /// </summary>
    private static ProjectSpec CreateDowngradeCalendar(CalendarProjectSpec SourceSpec) {
      ProjectSpec NewSpec = new ProjectSpec(SourceSpec.ID, SourceSpec.Name);
      NewSpec.NewsURI = SourceSpec.NewsURI;
      NewSpec.PreviewSectionName = SourceSpec.PreviewSectionName;
      NewSpec.ProjectType = ProjectType.Calendar;
      NewSpec.RequiresTemplate = SourceSpec.RequiresTemplate;
      foreach (Obvivia.Interfaces.OrderProvider.SectionSpec CurSec in SourceSpec.Sections) {
        SectionSpec css = null;
        switch (CurSec.SectionType) {
          case SectionType.General:
            css = CreateDowngradeGeneralSection(CurSec);
            break;
          case SectionType.User:
            css = CreateDowngradeUserSection((UserSectionSpec)CurSec);
            break;
        }
        if (css != null) {
          NewSpec.Sections.Add(css);
        }
      }
      return NewSpec;
    }

    private static ProjectSpec CreateDowngradeCard(CardProjectSpec SourceSpec) {
      ProjectSpec NewSpec = new ProjectSpec(SourceSpec.ID, SourceSpec.Name);
      NewSpec.NewsURI = SourceSpec.NewsURI;
      NewSpec.PreviewSectionName = SourceSpec.PreviewSectionName;
      NewSpec.ProjectType = ProjectType.Card;
      NewSpec.RequiresTemplate = SourceSpec.RequiresTemplate;
      foreach (Obvivia.Interfaces.OrderProvider.SectionSpec CurSec in SourceSpec.Sections) {
        SectionSpec css = null;
        switch (CurSec.SectionType) {
          case SectionType.General:
            css = CreateDowngradeGeneralSection(CurSec);
            break;
          case SectionType.User:
            css = CreateDowngradeUserSection((UserSectionSpec)CurSec);
            break;
        }
        if (css != null) {
          NewSpec.Sections.Add(css);
        }
      }
      return NewSpec;
    }

    private static ProjectSpec CreateDowngradePagePrint(PageProjectSpec SourceSpec) {
      ProjectSpec NewSpec = new ProjectSpec(SourceSpec.ID, SourceSpec.Name);
      NewSpec.NewsURI = SourceSpec.NewsURI;
      NewSpec.PreviewSectionName = SourceSpec.PreviewSectionName;
      NewSpec.ProjectType = ProjectType.PagePrint;
      NewSpec.RequiresTemplate = SourceSpec.RequiresTemplate;
      foreach (Obvivia.Interfaces.OrderProvider.SectionSpec CurSec in SourceSpec.Sections) {
        SectionSpec css = null;
        switch (CurSec.SectionType) {
          case SectionType.General:
            css = CreateDowngradeGeneralSection(CurSec);
            break;
          case SectionType.User:
            css = CreateDowngradeUserSection((UserSectionSpec)CurSec);
            break;
        }
        if (css != null) {
          NewSpec.Sections.Add(css);
        }
      }
      return NewSpec;
    }

    /// <summary>
    /// The legacy section gets only a name; every other field keeps SectionSpec's defaults.
    /// </summary>
    private static SectionSpec CreateDowngradeGeneralSection(Obvivia.Interfaces.OrderProvider.SectionSpec SourceSection) {
      SectionSpec NewGenSec = new SectionSpec();
      NewGenSec.Name = SourceSection.Name;
      return NewGenSec;
    }

    /// <summary>
    /// Reverses SetNewUserSectionSpec: PagesEditable false becomes ReadOnly true, so a round trip
    /// keeps the flag, and the autofill flags map back to their legacy names.
    /// </summary>
    private static SectionSpec CreateDowngradeUserSection(UserSectionSpec SourceSection) {
      SectionSpec NewUserSec = new SectionSpec();
      NewUserSec.Name = SourceSection.Name;
      NewUserSec.Binding = SourceSection.PageBinding;
      NewUserSec.GutterWidth = SourceSection.GutterWidth;
      NewUserSec.MaxPages = SourceSection.MaxPages;
      NewUserSec.MinPages = SourceSection.MinPages;
      NewUserSec.PageSpec = CreateDowngradePageSpec(SourceSection.PageSpec);
      NewUserSec.ReadOnly = !SourceSection.PagesEditable;
      NewUserSec.SupportsPhotoAutofill = SourceSection.PhotoAutofillAllowed;
      NewUserSec.SupportsTemplateAutofill = SourceSection.CreateWithTemplateAllowed;
      return NewUserSec;
    }

    /// <summary>
    /// Built through property setters, with segments appended to the PageSegments list in source
    /// order. A null SourcePS throws NullReferenceException, which no downgrade method catches.
    /// </summary>
    private static PageSpec CreateDowngradePageSpec(Obvivia.Interfaces.OrderProvider.PageSpec SourcePS) {
      PageSpec NewPS = new PageSpec();
      NewPS.DefaultResolution = SourcePS.DefaultResolution;
      NewPS.Height = SourcePS.Height;
      NewPS.TrimBottom = SourcePS.TrimBottom;
      NewPS.TrimLeft = SourcePS.TrimLeft;
      NewPS.TrimRight = SourcePS.TrimRight;
      NewPS.TrimTop = SourcePS.TrimTop;
      NewPS.Width = SourcePS.Width;
      foreach (Obvivia.Interfaces.OrderProvider.PageSegment CurSeg in SourcePS.PageSegments) {
        PageSegment OldSeg = new PageSegment(CurSeg.Name, CurSeg.SegmentRectangle);
        NewPS.PageSegments.Add(OldSeg);
      }
      return NewPS;
    }

    /// <summary>
    /// Only the name survives; closed cover size, page offset and window settings have no legacy
    /// target here and are dropped.
    /// </summary>
    private static SectionSpec CreateDowngradeStockSection(StockCoverSectionSpec SourceSection) {
      SectionSpec NewSec = new SectionSpec();
      NewSec.Name = SourceSection.Name;
      return NewSec;
    }

    /// <summary>
    /// Prefers the user section, then the stock section, then a name-only section from the option
    /// itself. An option holding both keeps only the user page details, and the stock branch keeps
    /// just a name.
    /// </summary>
    private static SectionSpec CreateDowngradeOptionSection(CoverOptionSectionSpec SourceSection) {
      if (SourceSection.HasUserSection) {
        return CreateDowngradeUserSection(SourceSection.UserSection);
      } else if (SourceSection.HasStockSection) {
        return CreateDowngradeStockSection(SourceSection.StockSection);
      } else {
        return CreateDowngradeGeneralSection(SourceSection);
      }
    }

    #endregion Subroutines

  }
}
