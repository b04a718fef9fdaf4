/*
 * Converts legacy product specs into project specs. CreateFromXml reads the product type from the
 * element, loads the matching product-spec class from that same element and passes it to one of
 * three builder methods; CreateProjectSpec does the same dispatch for specs already in memory.
 * Fixed and custom prints become unbound page projects with one page at least and no upper page
 * limit. Photobooks become bound-book projects whose cover section holds a user-designed cover, a
 * stock cover, or both, depending on the cover option.
 */
using System;
using System.Drawing;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider.LegacyFormat1 {
	/// <summary>Creates project specs from product specs.</summary>
	public class ProjectSpecFactory {

		/// <summary>Creates a project spec from a product spec whose type is retrieved from an xml element.</summary>
		public static ProjectSpec CreateFromXml(System.Xml.XmlElement xmlThis) {
			ProductType				ptType	= ProductType.Photobook;
			// Any failure while reading the type, including one from the translator, is rethrown
			// as a single generic exception that does not carry the original one.
			try { 
				ptType					= (ProductType)XmlSupport.Read(xmlThis, "ProductType", new ProductTypeTranslator(ProductType.Photobook));
			}
			catch {
				throw new Exception("Invalid product type value specified in xml.");
			}

			// Each branch loads the whole element into the product-spec class for that type, so
			// the element must hold that type's fields and not only "ProductType".
			switch (ptType) {
				case ProductType.FixedPagePrint:
					FixedPageProductSpecs	fpps	= new FixedPageProductSpecs();
					fpps.LoadFromXml(xmlThis);
					return ProjectSpecFactory.CreateFixedProjectSpec(fpps);
				case ProductType.CustomPagePrint:
					CustomPageProductSpecs	cpps	= new CustomPageProductSpecs();
					cpps.LoadFromXml(xmlThis);
					return ProjectSpecFactory.CreateCustomProjectSpec(cpps);
				case ProductType.Photobook:
					PhotobookProductSpecs	bpps	= new PhotobookProductSpecs();
					bpps.LoadFromXml(xmlThis);
					return ProjectSpecFactory.CreateBookProjectSpec(bpps);
				default:
					throw new Exception("Invalid product type specified in xml.");
			}
		}

		/// <summary>Creates a project spec based on a product spec.</summary>
		/// <param name="Source">The product spec to use as the basis for the project spec.</param>
		public static ProjectSpec CreateProjectSpec(ProductSpecs Source) {
			// The casts rely on TypeOfProduct matching the object's real class; a mismatch throws
			// InvalidCastException instead of reaching the default branch.
			switch (Source.TypeOfProduct) {
				case ProductType.FixedPagePrint:
					return ProjectSpecFactory.CreateFixedProjectSpec((FixedPageProductSpecs)Source);
				case ProductType.CustomPagePrint:
					return ProjectSpecFactory.CreateCustomProjectSpec((CustomPageProductSpecs)Source);
				case ProductType.Photobook:
					return ProjectSpecFactory.CreateBookProjectSpec((PhotobookProductSpecs)Source);
				default:
					throw new Exception("Unknown product type.");
			}
		}

		/// <summary>Creates a fixed page project spec from a product spec.</summary>
		/// <param name="ProductSpecs">The product spec to use as the basis for the project spec.</param>
		public static ProjectSpec CreateFixedProjectSpec(FixedPageProductSpecs ProductSpecs) {
			PageProjectSpec		ppsRetVal		= new PageProjectSpec();
			ppsRetVal.ID															= ProductSpecs.ID;
			ppsRetVal.Name															= ProductSpecs.Name;
			ppsRetVal.RequiresTemplate												= false;

			ProductPageDimensions									ppdPage			= ProductSpecs.Page.Dimensions;
			PageSpec	psPage			= new PageSpec(ppdPage.Width, ppdPage.Height, ppdPage.TrimLeft, ppdPage.TrimTop, ppdPage.TrimRight, ppdPage.TrimBottom, ProductSpecs.Page.Resolution);
			ppsRetVal.PagesSection.PageSpec											= psPage;
			// Only the fixed-page builder sets PagesEditable; the custom-page builder leaves it at
			// PageProjectSpec's own default.
			ppsRetVal.PagesSection.PagesEditable									= true;
			ppsRetVal.PagesSection.PageBinding										= PageBinding.None;
			ppsRetVal.PagesSection.GutterWidth										= 0.0f;
			// int.MaxValue removes any upper page limit, so a project can hold any number of pages
			// from 1 upward.
			ppsRetVal.PagesSection.MaxPages											= int.MaxValue;
			ppsRetVal.PagesSection.MinPages											= 1;
			return ppsRetVal;
		}

		/// <summary>Creates a custom page project spec from a product spec.</summary>
		/// <param name="ProductSpecs">The product spec to use as the basis for the project spec.</param>
		public static ProjectSpec CreateCustomProjectSpec(CustomPageProductSpecs ProductSpecs) {
			PageProjectSpec		ppsRetVal		= new PageProjectSpec();
			ppsRetVal.ID															= ProductSpecs.ID;
			ppsRetVal.Name															= ProductSpecs.Name;
			ppsRetVal.RequiresTemplate												= false;

			ProductPageDimensions									ppdPage			= ProductSpecs.Page.Dimensions;
			PageSpec	psPage			= new PageSpec(ppdPage.Width, ppdPage.Height, ppdPage.TrimLeft, ppdPage.TrimTop, ppdPage.TrimRight, ppdPage.TrimBottom, ProductSpecs.Page.Resolution);
			ppsRetVal.PagesSection.PageSpec											= psPage;
			ppsRetVal.PagesSection.PageBinding										= PageBinding.None;
			ppsRetVal.PagesSection.GutterWidth										= 0.0f;
			ppsRetVal.PagesSection.MaxPages											= int.MaxValue;
			ppsRetVal.PagesSection.MinPages											= 1;
			return ppsRetVal;
		}
		
		/// <summary>Creates a bound book project spec from a product spec.</summary>
		/// <param name="ProductSpecs">The product spec to use as the basis for the project spec.</param>
		public static ProjectSpec CreateBookProjectSpec(PhotobookProductSpecs ProductSpecs) {
			BoundBookProjectSpec							bbpsRetVal		= new BoundBookProjectSpec();
			StockCoverSectionSpec		scssCover		= null;
			UserSectionSpec			ussCover		= null;
			bbpsRetVal.ID															= ProductSpecs.ID;
			bbpsRetVal.Name															= ProductSpecs.Name;
			bbpsRetVal.RequiresTemplate												= false;

			ProductPageDimensions									ppdPage			= ProductSpecs.Page.Dimensions;
			PageSpec	psPage			= new PageSpec(ppdPage.Width, ppdPage.Height, ppdPage.TrimLeft, ppdPage.TrimTop, ppdPage.TrimRight, ppdPage.TrimBottom, ProductSpecs.Page.Resolution);
			bbpsRetVal.PagesSection.PageSpec										= psPage;
			// Books bind starting from the left page and take gutter and page-count limits from
			// the product, unlike the unbound print projects.
			bbpsRetVal.PagesSection.PageBinding										= PageBinding.StartLeft;
			bbpsRetVal.PagesSection.GutterWidth										= ProductSpecs.GutterWidth;
			bbpsRetVal.PagesSection.MaxPages										= ProductSpecs.MaxPageCount;
			bbpsRetVal.PagesSection.MinPages										= ProductSpecs.MinPageCount;

			bool												blnPersonalized	= false;
			bool												blnStock		= false;
			// Available enables both cover kinds, NotAvailable only the stock cover, and Required
			// only the user cover. Any other value leaves both false, so the cover section gets
			// two nulls.
			switch (ProductSpecs.Cover.CoverOption) {
				case PersonalizedCoverOption.Available:
					blnPersonalized		= true;
					blnStock			= true;
					break;
				case PersonalizedCoverOption.NotAvailable:
					blnPersonalized		= false;
					blnStock			= true;
					break;
				case PersonalizedCoverOption.Required:
					blnPersonalized		= true;
					blnStock			= false;
					break;
			}
			if (blnPersonalized) {
				ProductPageDimensions					ppdCover		= ProductSpecs.Cover.Dimensions;
				// The cover page uses the inner pages' resolution, since the cover dimensions
				// supply only the size and trims.
				PageSpec	psCover			= new PageSpec(ppdCover.Width, ppdCover.Height, ppdCover.TrimLeft, ppdCover.TrimTop, ppdCover.TrimRight, ppdCover.TrimBottom, ProductSpecs.Page.Resolution);
				ussCover										= new UserSectionSpec("Cover");
				ussCover.PagesEditable							= true;
				ussCover.PageSpec								= psCover;
				ussCover.PageBinding							= PageBinding.None;
				ussCover.GutterWidth							= 0.0f;
				// When a stock cover is also offered, the user cover may be left out (0 pages);
				// when it is required, exactly one cover page must exist.
				ussCover.MinPages								= blnStock ? 0 : 1;
				ussCover.MaxPages								= 1;

				// For a 500-wide cover with trims of 5 and a 240x300 page, the back cover is
				// (5,5,240,300) and the front cover moves to x = 500-240-5 = 255, giving
				// (255,5,240,300).
				RectangleF			rcBackCover						= new RectangleF(new PointF(ppdCover.TrimLeft, ppdCover.TrimTop), ppdPage.Size);
				RectangleF			rcFrontCover					= new RectangleF(new PointF(0.0f, 0.0f), ppdPage.Size);
				rcFrontCover.Offset(ppdCover.Width - rcFrontCover.Width - ppdCover.TrimRight, ppdCover.TrimTop);
				// The spine fills the gap between the two covers: in the example it starts at x
				// 245 with width 255-245 = 10 and the page's height of 300.
				RectangleF			rcFold							= new RectangleF(rcBackCover.Right, rcBackCover.Top, rcFrontCover.Left - rcBackCover.Right, rcFrontCover.Height);
				// A negative inflate trims the spine by ToMillimeters(0.078125f) on both its left
				// and right edges, so its width shrinks by twice that amount.
				rcFold.Inflate(-MathSupport.ToMillimeters(0.078125f), 0.0f);
				
				// The segments are added in back, spine, front order, left to right across the
				// flat cover.
				psCover.AddPageSegment(new PageSegment("Back cover", rcBackCover));
				psCover.AddPageSegment(new PageSegment("Spine", rcFold));
				psCover.AddPageSegment(new PageSegment("Front cover", rcFrontCover));
			}
			if (blnStock) {
				scssCover										= new StockCoverSectionSpec("Cover");
				// WindowRequired is checked first, so it wins over Windowable. When neither is
				// set, the window option, rectangle and closed size stay at their defaults.
				if (ProductSpecs.Cover.WindowRequired) {
					scssCover.WindowOption							= WindowOption.Required;
					scssCover.WindowRect							= ProductSpecs.Cover.WindowRectangle;
					// The closed cover size equals the inner page size, which places the window
					// rectangle on a single closed cover face.
					scssCover.ClosedCoverSize						= psPage.Size;
				}
				else if (ProductSpecs.Cover.Windowable) {
					scssCover.WindowOption							= WindowOption.Optional;
					scssCover.WindowRect							= ProductSpecs.Cover.WindowRectangle;
					scssCover.ClosedCoverSize						= psPage.Size;
				}
			}

			// Either argument may be null, depending on the cover option above.
			bbpsRetVal.CoverSection									= new CoverOptionSectionSpec("Cover", ussCover, scssCover);
			return bbpsRetVal;
		}

		#region Construction

		/// <summary>Constructs a project spec factory.</summary>
		public ProjectSpecFactory() {
		}

		#endregion
	}
}
