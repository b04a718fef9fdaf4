/*
 * Translates SectionType values to and from XML tokens. The translator holds one value, which
 * ConvertToString writes and which ConvertToObject and Default return when text is unknown or
 * null.
 */
#region Using directives

using System;

#endregion

namespace Obvivia.Interfaces.OrderProvider
{
    class SectionTypeTranslator : XmlTranslator
    {
        SectionType st;
        /// <summary>
        /// User is the fallback when no target is given.
        /// </summary>
        public SectionTypeTranslator()
        {
            st = SectionType.User;
        }
        public SectionTypeTranslator(SectionType Target)
        {
            st = Target;
        }

        public override string ConvertToString
        {
            get
            {
                switch (st)
                {
                    // The tokens differ from the enum names: User is written as Pages and Stock as
                    // StockCover, and ConvertToObject maps them back.
                    case SectionType.User:
                        return "Pages";
                    case SectionType.Stock:
                        return "StockCover";
                    case SectionType.General:
                        return "General";
                    case SectionType.Option:
                        return "Option";
                    default:
                        return "Pages";
                }
            }
        }
        public override object ConvertToObject(string Target)
        {
            try
            {
                switch (Target.ToLower())
                {
                    case "pages":
                        return SectionType.User;
                    case "stockcover":
                        return SectionType.Stock;
                    case "general":
                        return SectionType.General;
                    case "option":
                        return SectionType.Option;
                    default:
                        // Unknown text yields the held value; a null Target throws on ToLower, and
                        // the catch returns the same value.
                        return st;
                }
            }
            catch
            {
                return st;
            }
        }
        public override object Default
        {
            get
            {
                return st;
            }
        }
    }
}
