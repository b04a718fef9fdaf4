using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Represents a Line To command within an SVG path.
	/// </summary>
	public class SVGSubpathLine : SVGSubpath
	{
		#region Member Variables

		/// <summary>
		/// The point to which the line is drawn.
		/// </summary>
		protected PointF pt;

		#endregion

		#region Methods

		/// <summary>
		/// Create a SVGSubpathLine
		/// </summary>
		/// <param name="Target">The point to which the line is drawn.</param>
		/// <param name="Relative">If <b>true</b> then the point is relative. Otherwise the point is absolute.</param>
		public SVGSubpathLine(PointF Target, bool Relative)
		{
			bIsRelative = Relative;

			pt = Target;
		}

		public override void Generate (SVGPath.DrawContext Context)
		{
			// A relative target is an offset from the context's current point at generation time;
			// an absolute one is used unchanged.
			PointF ptNew = bIsRelative ? Points.Add(Context.Current, pt) : pt;

			// Adds one point, so the line runs from whatever point the context currently holds.
			Context.Add(ptNew);
		}

		#endregion
	}
}
