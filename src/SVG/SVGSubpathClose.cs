using System.Drawing.Drawing2D;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Represents a Close command within an SVG path.
	/// </summary>
	public class SVGSubpathClose : SVGSubpath
	{
		#region Methods

		/// <summary>
		/// Creates a SVGSubpathClose.
		/// </summary>
		public SVGSubpathClose()
		{
		}

		// Inherited from SVGSubpath
		public override void Generate(SVGPath.DrawContext Context)
		{
			// Takes no coordinates, so the outcome depends only on the context's figure state when
			// this runs.
			Context.CloseFigure();
		}

		#endregion
	}
}
