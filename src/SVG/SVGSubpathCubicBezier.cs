using System;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	///  Represents a cubic bezier command command within an SVG path.
	/// </summary>
	public class SVGSubpathCubicBezier : SVGSubpath
	{
		#region Member Variables

		/// <summary>
		/// True only for the shorthand form, where the first control point comes from the context
		/// instead of from the stored field.
		/// </summary>
		bool bUseMirror;

		/// <summary>
		/// First control point of the bezier.;
		/// </summary>
		PointF ptControl0;

		/// <summary>
		/// Second control point of the bezier.
		/// </summary>
		PointF ptControl1;

		/// <summary>
		/// The end point of the bezier.
		/// </summary>
		PointF ptEnd;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes an instance of the <code>SVGSubpathCubicBezier</code> class.
		/// </summary>
		/// <param name="TargetC0">First control point of the bezier.</param>
		/// <param name="TargetC1">Second control point of the bezier.</param>
		/// <param name="Target1">The end point of the bezier.</param>
		/// <param name="Relative">Is the bezier relative?</param>
		public SVGSubpathCubicBezier(PointF TargetC0, PointF TargetC1, PointF Target1, bool Relative)
		{
			bUseMirror = false;
			bIsRelative = Relative;

			ptControl0 = TargetC0;
			ptControl1 = TargetC1;
			ptEnd = Target1;
		}

		/// <summary>
		/// Creates a SVGSubpathCubicBezier instance with a control control point derived from the last bezier
		/// </summary>
		/// <param name="TargetC1">Second control point of the bezier.</param>
		/// <param name="Target1">The end point of the bezier.</param>
		/// <param name="Relative">Is the bezier relative?</param>
		public SVGSubpathCubicBezier(PointF TargetC1, PointF Target1, bool Relative)
		{
			// ptControl0 is left unset here; Generate reads the context's mirror control instead.
			bUseMirror = true;
			bIsRelative = Relative;

			ptControl1 = TargetC1;
			ptEnd = Target1;
		}

		#endregion

		#region Methods

		public override void Generate(SVGPath.DrawContext Context)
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

				// Every relative value is offset from the same start point, not from the previous
				// control point.
				ptControlPoint0 = bIsRelative ? Points.Add(ptCurrent, ptControl0) : ptControl0;
			}

			// Determine controlpoint 1.
			PointF ptControlPoint1 = bIsRelative ? Points.Add(ptCurrent, ptControl1) : ptControl1;

			// Determine the end point.
			PointF ptBezierEnd = bIsRelative ? Points.Add(ptCurrent, ptEnd) : ptEnd;



			/*			
			 It can be shown that x1,y1 x3,y3 are on the curve
			  but the X2,Y2 is not.  The parametric form of the cubic bezier 
			  curve given control points P0 (x1,y1), P1 (x2,y2), P2 (x3, y3),
			  P3 (x4, y4) is:
		
			 x = x1*k1 + x2*k2 + x3*k3 + x4*k4
			 y = y1*k1 + y2*k2 + y3*k3 + y4*k4
			 
			 where k1 = (1-t)(1-t)(1-t)
			       k2 = 3(1-t)(1-t)t
			       k3 = 3(1-t)t t
			       k4 = t t t.
			*/

			/*
			  We calculate the number of points to draw the curve between.
			  
			  One method is the average of the next distance and the 
			  distance to the 0 control point. If the number of control
			  points are large then to far less points are drawn, anything
			  that has many flat sections. Therefore also the average of
			  direct chord distance of the poits P0 and P3 is calcualted.
			  The maximum of these two averages is used.
			*/
			float fDistanceCurve = Points.Distance(ptCurrent, ptControlPoint0) +
				Points.Distance(ptControlPoint0, ptControlPoint1) +
				Points.Distance(ptControlPoint1, ptBezierEnd);

			// The straight distance between endpoints, a lower bound on the true length.
			float fDistanceChord = Points.Distance(ptCurrent, ptBezierEnd);

			// Averages the control polygon length, an upper bound, with the chord, a lower bound,
			// e.g. polygon 30 and chord 18 give 24, so 8 steps.
			float fLength = fDistanceCurve / 2f  + fDistanceChord / 2f;

			// Now calculate the lenght and desired resoltion to determine the number
			// of points.
			float fDesiredResolution = 3f;
			int nPoints = (int)Math.Floor(fLength / fDesiredResolution);
			// Three is the minimum so even very short curves get an interior sample.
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
				float fTInverse = 1.0f - fT;
				float k1 = fTInverse * fTInverse * fTInverse;
				float k2 = 3 * fT * fTInverse * fTInverse;
				float k3 = 3 * fT * fT * fTInverse;
				float k4 = fT * fT * fT;


				float fX = k1 * ptCurrent.X + k2 * ptControlPoint0.X +
					k3 * ptControlPoint1.X + k4 * ptBezierEnd.X;
   				float fY = k1 * ptCurrent.Y + k2 * ptControlPoint0.Y +
					k3 * ptControlPoint1.Y + k4 * ptBezierEnd.Y;
   

				PointF ptNew = new PointF(fX, fY);
				Context.Add(ptNew);
				fT += fStep;
			}

			// Add the last point. Add the control point to set the direction
			// of the endpoing accurately.
			Context.Add(ptBezierEnd, ptControlPoint1);
		}

		#endregion
	}
}
