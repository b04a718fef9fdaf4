using System;
using System.Drawing;
using System.Collections.Generic;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Defines the information about the logo page.
	/// </summary>
	public class LogoPage : ICloneable
	{
		#region Member Variables
		/// <summary>
		/// The image of the logo.
		/// </summary>
		private Image imgLogo;

		/// <summary>
		/// The boundary to be used by the logo.
		/// </summary>
		private RectangleF rcLogo;

		/// <summary>
		/// The list of tag lines that are part of the rendering of the logo page.
		/// </summary>
		private List<TagLine> listLines;
		#endregion Member Variables

		#region Constructors
		/// <summary>
		/// Initializes an instance of the <code>LogoPage</code> class.
		/// </summary>
		public LogoPage()
		{
			// The list always exists, so TagLines returns an empty array instead of null.
			listLines = new List<TagLine>();
		}

		/// <summary>
		/// Initializes an instance of the <code>LogoPage</code> class.
		/// </summary>
		/// <param name="LogoImage">The logo image to be rendered.</param>
		/// <param name="LogoRectangle">The boundary for the logo image.</param>
		public LogoPage(Image LogoImage, RectangleF LogoRectangle)
		{
			imgLogo = LogoImage;
			rcLogo = LogoRectangle;
			listLines = new List<TagLine>();
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Adds a tag line to render.
		/// </summary>
		/// <param name="Line">The tag line to add.</param>
		public void AddTagLine(TagLine Line)
		{
			// Null and duplicate lines are accepted and kept in insertion order.
			listLines.Add(Line);
		}

		/// <summary>
		/// Clears the tag lines to render.
		/// </summary>
		public void ClearTagLines()
		{
			listLines.Clear();
		}
		#endregion Methods

		#region Properties
		/// <summary>
		/// Accesses the logo image.
		/// </summary>
		public Image LogoImage
		{
			get { return imgLogo; }
			set { imgLogo = value; }
		}

		/// <summary>
		/// Accesses the logo rectangle.
		/// </summary>
		public RectangleF LogoRectangle
		{
			get { return rcLogo; }
			set { rcLogo = value; }
		}

		/// <summary>
		/// Accesses the list of tag lines.
		/// </summary>
		public TagLine[] TagLines
		{
			get
			{
				// Returns a copy, so changing the array does not change this page; use AddTagLine
				// and ClearTagLines instead.
				TagLine[] lines = new TagLine[listLines.Count];
				listLines.CopyTo(lines);
				return lines;
			}
		}
		#endregion Properties

		#region ICloneable Members
		/// <summary>
		/// Clone the <code>LogoPage</code>.
		/// </summary>
		/// <returns>
		/// A deep copy of the <code>LogoPage</code> instance.
		/// </returns>
		public object Clone()
		{
			// The default constructor supplies the empty list the copy appends to.
			LogoPage toReturn = new LogoPage();

			toReturn.InternalCopy(this);

			return toReturn;
		}

		#region Private Methods
		/// <summary>
		/// Performs an internal copy of the target instance.
		/// </summary>
		/// <param name="Source">Copies the source parameters to this instance.</param>
		private void InternalCopy(LogoPage Source)
		{
			// Clone the logo first.
			imgLogo = Source.imgLogo != null ? (Image) Source.imgLogo.Clone() : null;

			// Copy the rectangle.
			rcLogo = Source.rcLogo;

			// Next, clone each tag.
			foreach (TagLine line in Source.listLines)
			{
				// Each line is cloned, so the copy never shares tag lines; a null entry would
				// throw here.
				this.AddTagLine((TagLine) line.Clone());
			}
		}
		#endregion Private Methods

		#endregion ICloneable Members
	}
}
