using System;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Defines a tag line to be rendered within a logo page render.
	/// </summary>
	public class TagLine : ICloneable
	{
		#region Member Variables
		/// <summary>
		/// The actual message.
		/// </summary>
		private string sMessage;

		/// <summary>
		/// The font size.
		/// </summary>
		private float fFontSize;

		/// <summary>
		/// The draw rectangle.
		/// </summary>
		private RectangleF rcDraw;

		/// <summary>
		/// The alignment of the text.
		/// </summary>
		private ContentAlignment alignText;
		#endregion Member Variables

		#region Constructors
		/// <summary>
		/// Initializes an instance of the <code>TagLine</code> class.
		/// </summary>
		public TagLine()
		{
		}

		/// <summary>
		/// Initializes an instance of the <code>TagLine</code> class.
		/// </summary>
		/// <param name="Message">The message to render.</param>
		/// <param name="FontSize">The font size.</param>
		/// <param name="DrawRectangle">The draw boundary.</param>
		/// <param name="TextAlign">The alignment of the text.</param>
		public TagLine(string Message, float FontSize, RectangleF DrawRectangle,
			ContentAlignment TextAlign)
		{
			// The message is stored as given; null is accepted.
			sMessage	= Message;
			fFontSize	= FontSize;
			rcDraw		= DrawRectangle;
			alignText	= TextAlign;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Accesses the message.
		/// </summary>
		public string Message
		{
			get { return sMessage; }
			set { sMessage = value; }
		}

		/// <summary>
		/// Accesses the font size.
		/// </summary>
		public float FontSize
		{
			get { return fFontSize; }
			set { fFontSize = value; }
		}

		/// <summary>
		/// Accesses the draw rectangle.
		/// </summary>
		public RectangleF DrawRectangle
		{
			get { return rcDraw; }
			set { rcDraw = value; }
		}

		/// <summary>
		/// Accesses the alignment.
		/// </summary>
		public ContentAlignment TextAlign
		{
			get { return alignText; }
			set { alignText = value; }
		}
		#endregion Properties

		#region ICloneable Members
		/// <summary>
		/// Clone the <code>TagLine</code>.
		/// </summary>
		/// <returns>
		/// A deep copy of the <code>TagLine</code> instance.
		/// </returns>
		public object Clone()
		{
			TagLine toReturn = new TagLine();

			toReturn.InternalCopy(this);

			return toReturn;
		}

		#region Private Methods
		/// <summary>
		/// Performs an internal copy of the target instance.
		/// </summary>
		/// <param name="Source">Copies the source parameters to this instance.</param>
		private void InternalCopy(TagLine Source)
		{
			// All fields are values or an immutable string, so plain assignment makes an
			// independent copy.
			sMessage	= Source.sMessage;
			fFontSize	= Source.fFontSize;
			rcDraw		= Source.rcDraw;
			alignText	= Source.alignText;
		}
		#endregion Private Methods
		#endregion ICloneable Members
	}
}
