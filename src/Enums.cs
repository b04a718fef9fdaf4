namespace Obvivia.Interfaces.OrderProvider
{
	public enum PageBinding
	{
		/// <summary>
		/// The declared order fixes the numeric values; inserting a member shifts the numbers of
		/// those after it.
		/// </summary>
		None,			// Front and back are taken as a single page.
		StartLeft,		// Front and back are taken as separate pages, left edge deleted at start
		StartTop,		// Front and back are taken as separate pages, top edge deleted at start
		StartRight,		// Front and back are taken as separate pages, right edge deleted at start
		StartBottom,	// Front and back are taken as separate pages, bottom edge deleted at start
		/// <summary>
		/// The All values apply to every page, the Start values only to the opening pages.
		/// </summary>
		AllLeft,		// All pages have left edge deleted..
		AllTop,			// All pages have top edge deleted.
		AllRight,		// All pages have right edge deleted.
		AllBottom		// All pages have bottom edge deleted.
	}

	public enum ProductInformationStatus
	{
		Ready,			// Product information is ready to be used.
		Error			// An error occured while rendering the product information.
	}

	public enum ProductUpdateStatus
	{
		NotRequested,	// The product updated has not been requested.
		Waiting,		// The product update has been requested, waiting for a response.
		Ready,			// The product update is ready to be used.
		Error			// An error occured while updating the product.
	}

	public enum ProjectType
	{
		BoundBook,		// The product is a bound book such as a paper album of hard cover book.
		PagePrint,		// The product is single continues print such as a single page poster.
		Calendar,		// The product is a calendar.
		Card,			// The product is a card such as greeting card of invitation.
		CustomAlbumPage,// The product is a page that is to be used in a custom album.
		FlipBook,		// The product is a flip book.
		Other			// Unknown product type.
	}

	public enum RenderFileType
	{
		/// <summary>
		/// Image type and quality apply to each produced file.
		/// </summary>
		Image,			// Render an image for each fold.
		IndividualPDF,	// Render an individual PDF per fold.
		MultiPagePDF	// Render a multi-page PDF, one for each fold.
	}

	public enum RenderImageType
	{
		/// <summary>
		/// Only JPG and TIFF use ImageQuality.
		/// </summary>
		JPG,			// Render product image as JPEG.
		PNG,			// Render product image as PNG.
		TIFF			// Render product image as TIFF.
	}

	public enum SectionType
	{
		/// <summary>
		/// General describes the whole product, not one page or panel.
		/// </summary>
		General,		// The section describes a general section that binds the product. Not an individual page or panel.
		Option,			// The section describes a possible collection of pages or panels that can be chosen from.
		User,			// The section describes user chosen pages or panels.
		Stock			// The section describes stock pages or panels.
	}

	/// <summary>
	/// Defines the version of the spec when the spec file is parsed.
	/// </summary>
	public enum SpecFormat
	{
		/// <summary>
		/// Indicates that the spec file is in version 3 format.
		/// </summary>
		Version3,

		/// <summary>
		/// Indicates that the spec file is in version 4 format.
		/// </summary>
		Version4,
	}

	/// <summary>
	/// Defines the different spec sources:
	/// 
	/// <list type="bullet">
	/// <item><code>User</code> -- The user has supplied the spec.</item>
	/// <item><code>Provider</code> -- The provider has supplied the spec.</item>
	/// <item><code>System</code> -- The system has supply an intial spec for use by the provider.</item>
	/// </list>
	/// </summary>
	public enum SpecSource
	{
		/// <summary>
		/// The user has supplied the spec.
		/// </summary>
		User,

		/// <summary>
		/// The provider has supplied the spec.
		/// </summary>
		Provider,

		/// <summary>
		/// The system has supply an intial spec for use by the provider.
		/// </summary>
		System
	}

	/// <summary>
	/// Defines the different window options:
	/// 
	/// <list type="bullet">
	/// <item><code>NotAvailable</code> -- Windows are not available on the product.</item>
	/// <item><code>Optional</code> -- Windows are available as an option for the product.</item>
	/// <item><code>Required</code> -- Windows are required for the product.</item>
	/// </list>
	/// </summary>
	public enum WindowOption
	{
		/// <summary>
		/// Windows are not available on the product.
		/// </summary>
		NotAvailable,

		/// <summary>
		/// Windows are available as an option for the product.
		/// </summary>
		Optional,

		/// <summary>
		/// Windows are required for the product.
		/// </summary>
		Required
	}
}
