/*
 * Translates WindowOption values to and from XML tokens that match the enum names. Parsing is
 * case-insensitive, and unknown or null text falls back to the value the translator holds, which
 * Default also returns.
 */
#region Using directives

using System;

#endregion

namespace Obvivia.Interfaces.OrderProvider
{
    class WindowOptionTranslator : XmlTranslator
    {
        WindowOption opt;
        /// <summary>
        /// NotAvailable is the held value when none is given, so it is also the default fallback.
        /// </summary>
        public WindowOptionTranslator()
        {
            opt = WindowOption.NotAvailable;
        }
        public WindowOptionTranslator(WindowOption Target)
        {
            opt = Target;
        }

        public override string ConvertToString
        {
            get
            {
                switch (opt)
                {
                    case WindowOption.NotAvailable:
                        return "NotAvailable";
                    case WindowOption.Optional:
                        return "Optional";
                    case WindowOption.Required:
                        return "Required";
                    // An unlisted value is written as NotAvailable.
                    default:
                        return "NotAvailable";
                }
            }
        }
        public override object ConvertToObject(string Target)
        {
            try
            {
                switch (Target.ToLower())
                {
                    case "notavailable":
                        return WindowOption.NotAvailable;
                    case "optional":
                        return WindowOption.Optional;
                    case "required":
                        return WindowOption.Required;
                    default:
                        // For example, "mandatory" returns the held value rather than an error.
                        return opt;
                }
            }
            catch
            {
                // Catches the exception from ToLower on a null Target.
                return opt;
            }
        }
        public override object Default
        {
            get
            {
                return opt;
            }
        }
    }
}
