using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Represents a Move command within an SVG path.
	/// </summary>
	public class SVGSubpathMove : SVGSubpath
	{
		#region Private Member Variables

		/// <summary>
		/// Stored as given; when relative it is an offset added to the current point at generation
		/// time, not at construction.
		/// </summary>
		PointF pt;

		bool bStartsFigure;

		#endregion

		#region Methods

		/// <summary>
		/// Create the SVGSubpathMove
		/// </summary>
		/// <param name="Target">The new point for the move command.</param>
		/// <param name="Relative">Is the point relative?</param>
		/// <param name="StartsFigure">Does this subpath start a figure?</param>
		public SVGSubpathMove(PointF Target, bool Relative, bool StartsFigure)
		{
			bIsRelative = Relative;
			pt = Target;
			bStartsFigure = StartsFigure;
		}

		// Inherited from SVGSubpath
		public override void Generate(SVGPath.DrawContext Context)
		{
			if (bIsRelative)
			{
				// The offset is resolved against the context's current point when Generate runs,
				// so the same instance yields different absolute points in different positions.
				Context.Move(Points.Add(Context.Current, pt), bStartsFigure);
			}
			else
			{
				Context.Move(pt, bStartsFigure);
			}
		}

		#endregion
	}
}
