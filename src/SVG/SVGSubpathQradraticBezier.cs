using System;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Represents a quadratic bezier command within an SVG path.
	/// </summary>
	public class SVGSubpathQradraticBezier : SVGSubpath
	{
		#region Member Variables

		/// <summary>
		/// Set by the shorthand constructor; the control point is then taken from the context
		/// rather than from ptControl.
		/// </summary>
		bool bUseMirror;

		/// <summary>
		/// The control point of the path.
		/// </summary>
		PointF ptControl;

		/// <summary>
		/// The end point of the path.
		/// </summary>
		PointF ptEnd;
		#endregion

		#region Constructor

		/// <summary>
		/// Create a SVGSubpathQradraticBezier command.
		/// </summary>
		public SVGSubpathQradraticBezier(PointF TargetC, PointF Target1, bool Relative)
		{
			bUseMirror = false;
			bIsRelative = Relative;

			ptControl = TargetC;
			ptEnd = Target1;
		}

		/// <summary>
		/// Create a SVGSubpathQradraticBezier with a mirrored control point.
		/// </summary>
		/// <param name="Target1">The end point of the path.</param>
		/// <param name="Relative">Is the path relative or absolute?</param>
		public SVGSubpathQradraticBezier(PointF Target1, bool Relative)
		{
			bUseMirror = true;
			bIsRelative = Relative;

			ptEnd = Target1;
		}
		#endregion

		#region Methods

		public override void Generate (SVGPath.DrawContext Context)
		{
			PointF ptCurrent = Context.Current;

			// Determine crontol point 0
			PointF ptControlPoint0;
			if (bUseMirror)
			{
				// Mirror the last control point to get the new control point.
				ptControlPoint0 = Context.MirrorControl;
			}
			else    // Relative or Absolute
			{

				// The control point is offset from the segment's start point, like the end point
				// below.
				ptControlPoint0 = bIsRelative ? Points.Add(ptCurrent, ptControl) : ptControl;
			}

			// Determine the end point.
			PointF ptDestination = bIsRelative ? Points.Add(ptCurrent, ptEnd) : ptEnd;

		   /*
			Now actually calculate the bezier curve. Without using native code, do not 
			count on the Graphics class having a quadratic bezier method. The quadratic
			bezier can be calculated using the following paramaterisation:

			Denote the control points as P0, P1 and P2. The point P0 is the current
			point and P2 is the destination point. The the quadratic bezier curve can
			be calculated for a value t between 0 and 1 using the following:

			Point(t) = P0  + (2 * t * (P1 - P0)) + (t * t * (P2 - 2 * P1 + P0 ))

			This further expands to:

			Point(t) = ((1 - t * 1 - t) * P0) + (2 * t * (1- t) * P1) + (t*t*P2)

			P0 and P2 are the current and destination points.
			*/

			/*			
			  To calculate the number of points to draw the curve we use the
			  distance from P0 to P2 directly.
			*/
			float fLength = Points.Distance(ptCurrent, ptDestination);

			// Now calculate the lenght and desired resoltion to determine the number
			// of points.
			float fDesiredResolution = 1f;
			int nPoints = (int)Math.Floor(fLength / fDesiredResolution);
			// Keeps at least one interior sample for very short curves.
			if (nPoints < 3)
			{
				nPoints = 3;
			}

			// Step value. No need to calculate this initial value
			float fStep = 1.0f / (nPoints  - 1);
			float fT = fStep;
			
			// No need to include 0 as this is the current point.
			// No need to include 1 as this will be handled in code after loop.
			while ((1.0f - fT) > 5e-06)
			{
				// Calculate the three coefficients
				float k1, k2, k3;
				k1 = (1.0f - fT) * (1.0f - fT);
				k2 = 2 * (1.0f - fT) * fT;
				k3 = fT * fT;

				// Calculate the components of the point.
				float fX, fY;
				fX = k1 * ptCurrent.X + k2 * ptControlPoint0.X + k3 * ptDestination.X;
				fY = k1 * ptCurrent.Y + k2 * ptControlPoint0.Y + k3 * ptDestination.Y;
   

				PointF ptNew = new PointF(fX, fY);
				Context.Add(ptNew);
				fT += fStep;
			}

			// Add the last point. Add the control point to set the direction
			// of the endpoing accurately.
			Context.Add(ptDestination, ptControlPoint0);
		}

		#endregion
	}
}
