/*
 * Maps a ProductType to and from the text names used in XML, falling back to the wrapped value
 * when the input is not recognised.
 */
namespace Obvivia.Interfaces.OrderProvider.LegacyFormat1
{
    internal class ProductTypeTranslator : XmlTranslator
    {
        ProductType pt;

        public ProductTypeTranslator(ProductType Target)
        {
            pt = Target;
        }

        public override string ConvertToString
        {
            get
            {
                switch (pt)
                {
                    case ProductType.FixedPagePrint: return ("FixedPagePrint");
                    case ProductType.CustomPagePrint: return ("CustomPagePrint");
                    case ProductType.Photobook: return ("Photobook");
                    // Any value outside the three named cases is written as Photobook.
                    default: return ("Photobook");
                }
            }
        }

        public override object ConvertToObject(string Target)
        {
            try
            {
                // Matching ignores letter case. A null Target throws inside the try and, like any
                // unknown name, yields the wrapped value pt.
                switch (Target.ToLower())
                {
                    case "fixedpageprint": return (ProductType.FixedPagePrint);
                    case "custompageprint": return (ProductType.CustomPagePrint);
                    case "photobook": return (ProductType.Photobook);
                    default: return (pt);
                }
            }
            catch
            {
                return (pt);
            }
        }

        /// <summary>
        /// Default is the value passed to the constructor.
        /// </summary>
        public override object Default
        {
            get
            {
                return (pt);
            }
        }
    }
}
