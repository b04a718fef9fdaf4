using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Represents an ellipse command within an SVG path.
	/// </summary>
	public class SVGSubpathEllipse : SVGSubpath
	{
		#region Member Variables

		/// <summary>
		/// The ending point of the ellipse command.
		/// </summary>
		PointF pt;

		/// <summary>
		/// Is the arc to be drawn the large arc or small arc?
		/// </summary>
		bool bLargeArc;

		/// <summary>
		/// Determine whether the ellipse should be drawn with sweep.
		/// </summary>
		bool bSweep;

		/// <summary>
		/// The rotation of the ellipse, in degrees.
		/// </summary>
		float nPhi;

		/// <summary>
		/// Horizontal radius of the ellipse.
		/// </summary>
		float nRx;

		/// <summary>
		/// Vertical radius of the ellipse.
		/// </summary>
		float nRy;

		#endregion

		#region Methods 

		/// <summary>
		/// Create a SVGSubpathEllipse
		/// </summary>
		/// <param name="TargetRX">The horizontal radius of the ellipse.</param>
		/// <param name="TargetRY">The verticle radius of the ellipse.</param>
		/// <param name="TargetPhi">The rotation of the ellipse.</param>
		/// <param name="TargetLarge">Should the ellipse be drawn with a large arc?</param>
		/// <param name="TargetSweep">Should the ellipse be drawn with sweep?</param>
		/// <param name="TargetEnd">The end of the path segment.</param>
		/// <param name="Relative">Is the path relative?</param>
		public SVGSubpathEllipse(float TargetRX, float TargetRY, float TargetPhi, bool TargetLarge, bool TargetSweep,
													PointF TargetEnd, bool Relative)
		{
			bIsRelative = Relative;

			nRx = TargetRX;
			nRy = TargetRY;
			nPhi = TargetPhi;
			bLargeArc = TargetLarge;
			bSweep = TargetSweep;
			pt = TargetEnd;
		}

		public override void Generate(SVGPath.DrawContext Context)
		{
			PointF ptCurrent = Context.Current;

			PointF ptTarget = pt;

			// Make relative is nessesary.
			if (bIsRelative)
			{
				// The end point must be absolute before the chord midpoint and center are derived
				// from it.
				ptTarget = Points.Add(ptCurrent, ptTarget);
			}

			// As SVG requires, an arc that ends where it starts is left out, and one with a zero
			// radius is a straight line to its end point.
			if (ptTarget == ptCurrent)
				return;
			if (nRx == 0 || nRy == 0)
			{
				Context.Add(ptTarget);
				return;
			}

			// Values that matter.
			// bLargeArc, bSweep
			// p1 = point 1 = current
			// p2 = point 2 = end point after relativeness sorted out.
			// Rx, Ry = as supplied or calculted from step 3.
			// Phi - as supplied.

			float x1 = ptCurrent.X;
			float y1 = ptCurrent.Y;
			float x2 = ptTarget.X;
			float y2 = ptTarget.Y;
			float rx = nRx;
			float ry = nRy;
			float phi = nPhi;
			float cx;
			float cy;
			float theta1;
			float dtheta;

			// Step #5 : Convert to center parameterisation

			/*
			   5.3.1 Compute (x1', y1').  
			  
			  The transformed coordinates (x1',y1') represent the point (x1,y1) in a new coordinate 
			  system that is centered on the midpoint of the chord and rotated by angle phi.
			  
			  First translate: 
			  x = (x1 - x2) / 2; 
			  y = (y1 - y2) / 2;
			  
			  Then rotate:
			  (x1' )   =    cos(phi)   sin(phi)      x
			  (y1' )       -sin(phi)    cos(phi)      y
			*/


			float x = (x1 - x2) / 2.0f;
			float y = (y1 - y2) / 2.0f;

			// If phi value greater than 360 the trig functions don't like it.
			phi %= 360.0f;
			float phiInRadians = MathSupport.DegressToRadians(phi);
			float cosphi = (float) Math.Cos(phiInRadians);
			float sinphi = (float)Math.Sin(phiInRadians);

			// Rotates the half-chord into the ellipse's own axes; x1p and y1p are the start point
			// relative to the chord midpoint in that frame.
			float x1p = cosphi * x + sinphi * y;
			float y1p = -sinphi * x + cosphi * y;

			// Step #2: Ensure radii are positive
			rx = Math.Abs(rx);
			// Negative radii would flip the center computation, so only their magnitudes are used.
			ry = Math.Abs(ry);

			// Step #3: Ensure radii are sufficently large
			float rxsq = rx * rx;
			float rysq = ry * ry;
			float x1psq = x1p * x1p;
			float y1psq = y1p * y1p;
			float lambda = ((x1psq / rxsq)) + ((y1psq / rysq));
			// Lambda above 1 means the radii cannot span the chord; scaling both by sqrt(lambda)
			// makes the ellipse just reach, e.g. lambda 4 doubles both radii.
			if (lambda > 1.0f)
			{
				float lambdaRoot = (float)Math.Sqrt(lambda);

				rx *= lambdaRoot;
				ry *= lambdaRoot;
				rxsq = rx * rx;
				rysq = ry * ry;
			}

			// Equal large-arc and sweep flags select the center on the opposite side of the chord.
			float sign = (bLargeArc == bSweep) ? -1 : 1;
			float sum = ((rxsq * rysq) - (rxsq * y1psq) - (rysq * x1psq)) / ((rxsq * y1psq) + (rysq * x1psq));
			// Rounding can push the radicand slightly negative after radius scaling; clamping to
			// zero places the center on the chord midpoint instead of yielding NaN.
			sum = (sum < 0.0f) ? 0.0f : sum;
			float coeff = sign * (float)Math.Sqrt(sum);
			float cxp = coeff * (rx * y1p / ry);
			float cyp = coeff * -(ry * x1p / rx);

			float sx2 = (x1 + x2) / 2.0f;
			float sy2 = (y1 + y2) / 2.0f;
			// Rotates the center back out of the ellipse frame and shifts it to the chord
			// midpoint.
			cx = sx2 + ((cosphi * cxp) - (sinphi * cyp));
			cy = sy2 + ((sinphi * cxp) + (cosphi * cyp));

			float ux = (x1p - cxp) / rx;
			float uy = (y1p - cyp) / ry;
			float vx = (-x1p - cxp) / rx;
			float vy = (-y1p - cyp) / ry;
			float n = (float)Math.Sqrt((ux * ux) + (uy * uy));
			float p = ux;

			// Make sure this isn't a large number, and include the sign.
			sign = (uy < 0) ? -1 : 1;
			// Acos only returns 0 to 180 degrees, so the sign of uy restores the lower half-plane.
			theta1 = sign * (float)Math.Acos(p/n);
			theta1 = MathSupport.RadiansToDegress(theta1);


			/*
			  5.1.4 Step #4: Compute dtheta.
			  General Calculation:
			  Calculate dtheta subtended by the arc using the theta1 and theta 2 values calculated using the algorithm in 5.1.3
			  
			  if fSweep == false and dtheta > 0 
			  dtheta = dtheta - 360 
			  if fSweep == true and dtheta < 0 
			  dtheta = dtheta + 360 
			*/

			/*		
			 F.6.5.6   Step 4: Compute θ1 and dθ.
			  The final unknown is the sweep angle, θ1. It is computed by starting at the unit
			  vector and sweeping by θ1. We can compute θ1 as follows:
			  dθ = arccos[((ux * vx + uy * vy))/(sqrt(ux * ux + uy * uy) sqrt(vx * vx + vy * vy))]
			*/
			n = (float)Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
			p = ux * vx + uy * vy;
			// The sign of the cross product gives the direction from the start vector to the end
			// vector.
			sign = (ux * vy - uy * vx < 0) ? -1 : 1;
			dtheta = sign * (float)Math.Acos(p/n);
			dtheta = MathSupport.RadiansToDegress (dtheta);

			// Forces the sweep direction to match the flag: clockwise flag false needs a negative
			// angle, true needs a positive one.
			if (!bSweep && dtheta > 0)
			{
				dtheta -= 360.0f;
			}
			else if (bSweep && dtheta < 0)
			{
				dtheta += 360.0f;
			}
			// Keeps the angle inside one turn in either direction while keeping its sign.
			dtheta %= 360.0f;
			theta1 %= 360.0f;

			// Apply a transformation. Should be able to push back onto the context straight away.
			Matrix m = new Matrix();
			// The matrix maps the ellipse center to the origin, then undoes phi; the points below
			// are computed around the origin in unrotated axes.
			m.Translate(-cx, -cy);
			m.Rotate(-phi, MatrixOrder.Append);
			
			// Now begin drawing these points.
			// Need to estimate the length of the arc to get a number of points
			float fLength = (float) Math.PI * (rx + ry);
			float fDesiredResolution = 3f;
			int nPoints = (int) Math.Floor(fLength / fDesiredResolution);
			// At least three steps so tiny arcs still bend instead of collapsing to a straight
			// segment.
			if (nPoints < 3)
			{
				nPoints = 3;
			}
			float fStepAngle = MathSupport.DegressToRadians(dtheta / nPoints);

			using (Context.Transform(m))
			{
				float fCurrentAngle = MathSupport.DegressToRadians(theta1);
				PointF ptEllipsePoint;
				// Runs nPoints + 1 times so both the start and end angles are emitted.
				for (int nPoint = 0; nPoint <= nPoints; nPoint++)
				{
					ptEllipsePoint = new PointF(
						rx * (float)Math.Cos(fCurrentAngle),
						ry * (float)Math.Sin(fCurrentAngle));

					Context.Add(ptEllipsePoint);
					fCurrentAngle += fStepAngle;
				}
			}
			m.Dispose();
		}
		#endregion
	}
}
