using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Represents a horizontal line command within an SVG path.
	/// </summary>
	public class SVGSubpathHorizontal : SVGSubpath
	{
		#region Member Variables

		/// <summary>
		/// The length of the horizontal line
		/// </summary>
		protected float nLength;

		#endregion

		#region Methods

		/// <summary>
		/// Create a new SVGSubpathHorizontal
		/// </summary>
		/// <param name="Target">The target length of the line.</param>
		/// <param name="Relative">If <b>true</b> then the length is relative. Otherwise the length is absolute.</param>
		public SVGSubpathHorizontal(float Target, bool Relative)
		{
			bIsRelative = Relative;

			nLength = Target;
		}

		public override void Generate(SVGPath.DrawContext Context)
		{
			PointF ptCurrent = Context.Current;

			// Despite the name, an absolute value is a target X coordinate, not a length; only in
			// relative mode is it a signed offset, e.g. X 10 with 5 gives 15.
			float fNewX = bIsRelative ? ptCurrent.X + nLength : nLength;

			// Y is kept from the current point so the segment stays horizontal.
			Context.Add(new PointF(fNewX, ptCurrent.Y));
		}

		#endregion
	}
}
