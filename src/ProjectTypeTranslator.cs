/*
 * Translates ProjectType values to and from the text tokens used in XML. The translator holds one
 * value that serves as the default and as the fallback when text cannot be parsed. ConvertToString
 * writes the held value's token, ConvertToObject reads any token case-insensitively, and
 * ConvertToDisplayString gives a spaced label for the same value.
 */
#region Using directives

using System;

#endregion

namespace Obvivia.Interfaces.OrderProvider
{
    class ProjectTypeTranslator : XmlTranslator
    {
        ProjectType pt;
        /// <summary>
        /// Without a target the held value is Other, which also becomes the fallback for unknown
        /// text.
        /// </summary>
        public ProjectTypeTranslator()
        {
            pt = ProjectType.Other;
        }
        public ProjectTypeTranslator(ProjectType Target)
        {
            pt = Target;
        }
        public override string ConvertToString
        {
            get
            {
                switch (pt)
                {
                    case ProjectType.BoundBook:
                        return "BoundBook";
                    case ProjectType.Other:
                        return "Other";
                    case ProjectType.PagePrint:
                        return "PagePrint";
                    case ProjectType.Calendar:
                        return "Calendar";
                    case ProjectType.Card:
                        return "Card";
                    case ProjectType.CustomAlbumPage:
                        return "CustomAlbumPage";
                    case ProjectType.FlipBook:
                        return "FlipBook";
                    // An unlisted enum value, such as an integer cast to ProjectType, is written
                    // as Other.
                    default:
                        return "Other";
                }
            }
        }
        public override object ConvertToObject(string Target)
        {
            try
            {
                // Lowercasing makes matching case-insensitive, so "BOUNDBOOK" and "BoundBook" both
                // map to BoundBook.
                switch (Target.ToLower())
                {
                    case "boundbook":
                        return ProjectType.BoundBook;
                    case "other":
                        return ProjectType.Other;
                    case "pageprint":
                        return ProjectType.PagePrint;
                    case "calendar":
                        return ProjectType.Calendar;
                    case "card":
                        return ProjectType.Card;
                    case "customalbumpage":
                        return ProjectType.CustomAlbumPage;
                    case "flipbook":
                        return ProjectType.FlipBook;
                    // Unrecognised text returns the held value rather than failing, so a
                    // translator built with Calendar turns "poster" into Calendar.
                    default:
                        return pt;
                }
            }
            catch
            {
                // A null Target throws on ToLower and lands here, also returning the held value.
                return pt;
            }
        }
        public override object Default
        {
            get
            {
                return pt;
            }
        }
        /// <summary>
        /// These labels are for showing to people, not for XML. They do not round-trip through
        /// ConvertToObject, since "Bound Book" with its space matches no case.
        /// </summary>
        public string ConvertToDisplayString
        {
            get
            {
                switch (pt)
                {
                    case ProjectType.BoundBook:
                        return "Bound Book";
                    case ProjectType.Other:
                        return "Other";
                    case ProjectType.PagePrint:
                        return "Page Print";
                    case ProjectType.Calendar:
                        return "Calendar";
                    case ProjectType.Card:
                        return "Card";
                    case ProjectType.CustomAlbumPage:
                        return "Custom Album Page";
                    case ProjectType.FlipBook:
                        return "Flip Book";
                    default:
                        return "Other";
                }
            }
        }
    }
}
