using System;


namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Provides access to the render properties of the section.
	/// </summary>
	public class SectionRenderSpec : ICloneable
	{
		#region Member Variables

		/// <summary>
		/// Defines the render file type.
		/// </summary>
		protected RenderFileType nRenderFileType;

		/// <summary>
		/// Defines the type of image that is to be rendered.
		/// </summary>
		protected RenderImageType nRenderImageType;

		/// <summary>
		/// Defines the quality of the rendered image.
		/// </summary>
		protected int nImageQuality = 100;

		/// <summary>
		/// Defines whether gutter data needs to be rendered.
		/// </summary>
		protected bool bRenderGutterData;

		/// <summary>
		/// Defines the information about the logo page.
		/// </summary>
		private LogoPage objLogoPage;

		/// <summary>
		/// Defines whether a full logo sheet is to be rendered.
		/// </summary>
		private bool bFullLogoSheet;
		#endregion Member Variables



		#region Constructor

		/// <summary>
		/// Create an instance of the <code>SectionRenderSpec</code>.
		/// </summary>
		public SectionRenderSpec()
		{
		}
		#endregion Constructor


		#region Public Methods
		/// <summary>
		/// The render file type to be created when the physical image is rendered.
		/// </summary>
		public RenderFileType FileType
		{
			get { return nRenderFileType; }
			set { nRenderFileType = value; }
		}

		/// <summary>
		/// The image type to be used when the product image is rendered. Only
		/// relevant when the FileType is either IndividualPDF or MultiPagePDF.
		/// </summary>
		public RenderImageType ImageType
		{
			get { return nRenderImageType; }
			set { nRenderImageType = value; }
		}

		/// <summary>
		/// The image quality of the rendered image if it is controllable. Only
		/// relevant when the image file type is either JPG or TIFF.
		/// </summary>
		public int ImageQuality
		{
			get { return nImageQuality; }
			set { nImageQuality = value; }
		}

		/// <summary>
		/// Determines whether gutter data is to be rendered. This effects image
		/// height as the height grows by the depth of the gutter.
		/// </summary>
		public bool RenderGutterData
		{
			get { return bRenderGutterData; }
			set { bRenderGutterData = value; }
		}

		/// <summary>
		/// Accesses the logo page information.
		/// </summary>
		public LogoPage LogoPage
		{
			get { return objLogoPage; }
			set { objLogoPage = value; }
		}

		/// <summary>
		/// Accesses the full logo sheet parameter.
		/// </summary>
		public bool FullLogoSheet
		{
			get { return bFullLogoSheet; }
			set { bFullLogoSheet = value; }
		}
		#endregion Public Methods


		#region ICloneable Members

		/// <summary>
		/// Clone the <code>SectionRenderSpec</code>.
		/// </summary>
		/// <returns>
		/// A deep copy of the <code>SectionRenderSpec</code> instance.
		/// </returns>
		public object Clone()
		{
			SectionRenderSpec toReturn = new SectionRenderSpec();

			// Copies all fields into a fresh instance; the logo page is cloned separately so the
			// copy does not share it.
			toReturn.InternalCopy(this);

			return toReturn;
		}

		#region Private Methods

		/// <summary>
		/// Performs an internal copy of the target instance.
		/// </summary>
		/// <param name="Source">Copies the source parameters to this instance.</param>
		private void InternalCopy(SectionRenderSpec Source)
		{
			// A null source leaves the new instance at defaults, ImageQuality 100 and no logo
			// page.
			if (Source != null)
			{
				nRenderFileType = Source.nRenderFileType;
				nRenderImageType = Source.nRenderImageType;
				nImageQuality = Source.nImageQuality;
				bRenderGutterData = Source.bRenderGutterData;

				// If there is logo page defined, copy that as well.
				if (Source.objLogoPage != null)
				{
					// Cloned rather than shared so tag line edits on the copy stay off the
					// original.
					objLogoPage = (LogoPage)Source.objLogoPage.Clone();
				}

				// Copied whether or not a logo page exists; the two settings are independent.
				bFullLogoSheet = Source.bFullLogoSheet;
			}
		}
		#endregion Private Methods

		#endregion ICloneable Members
	}
}
