using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Represents a vertical line command within an SVG path.
	/// </summary>
	public class SVGSubpathVertical : SVGSubpath
	{
		#region Member Variables

		/// <summary>
		/// The length of the vertical line.
		/// </summary>
		protected float nLength;

		#endregion

		#region Methods

		/// <summary>
		/// Create a SVGSubpathVertical
		/// </summary>
		/// <param name="Target">The target length of the line.</param>
		/// <param name="Relative">Is the line relative to the previous point?</param>
		public SVGSubpathVertical(float Target, bool Relative)
		{
			bIsRelative = Relative;
			nLength = Target;
		}

		public override void Generate(SVGPath.DrawContext Context)
		{
			PointF ptCurrent = Context.Current;

			// Absolute mode treats the value as a target Y coordinate; relative mode adds it, e.g.
			// Y 20 with -4 gives 16.
			float fNewY = bIsRelative ? ptCurrent.Y + nLength : nLength;

			// X is kept from the current point so the segment stays vertical.
			Context.Add(new PointF(ptCurrent.X, fNewY));
		}

		#endregion
	}
}
