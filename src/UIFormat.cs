using System;
using System.Globalization;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Formatting class for text and number I/O.
	/// </summary>
	/// <remarks>The formatting class provides a central location
	/// for data-oriented input and output conversions.  The Microsoft
	/// .NET Framework provides convenient conversion for culture-specific
	/// data.
	/// </remarks>
	///
	/// <example>The example below will display a formatted measurement
	/// based on the user's active culture information.
	/// <code>
	/// float f = 45.23f;
	/// textbox.Text = "Measurement: " + UIFormat.ToString( f );
	/// </code>
	///
	/// The example below will parse a float from a form input:
	/// <code>
	/// float f;
	/// bool bResult;
	///
	/// bResult = UIFormat.TryParseFloat( textbox.Text, out f );
	/// if ( !bResult )
	///     MessageBox.Show( "Invalid input format" );
	/// </code>
	/// </example>
	internal class UIFormat
	{
		// Static properties
		public static NumberFormatInfo NumberFormat
		{
			get
			{
				// Read on each call, so changes to the thread's current culture apply at once.
				return System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
			}
		}

		// Static methods

		/// <summary>
		/// Converts a string value to a single-precision floating point value,
		/// using the active culture.
		/// </summary>
		public static float ConvertToSingle( string Value )
		{
			// Throws FormatException or OverflowException on bad input. Use TryParseFloat for user
			// text.
			return Single.Parse( Value, NumberFormat );
		}

		public static double ConvertToDouble( string Value )
		{
			return Double.Parse( Value, NumberFormat );
		}

		/// <summary>
		/// Returns the supplied single-precision value as a string, 
		/// using the active culture.
		/// </summary>
		public static string ToString( Single Value )
		{
			return Value.ToString( NumberFormat );
		}

		public static string ToString( Double Value )
		{
			return Value.ToString( NumberFormat );
		}

		/// <summary>
		/// Returns the supplied single-precision value as a string, 
		/// using the active culture, and the supplied format string
		/// as the format specifier.
		/// </summary>
		public static string ToString( Single Value, string Format )
		{
			return Value.ToString( Format, NumberFormat );
		}

		public static string ToString( Double Value, string Format )
		{
			return Value.ToString( Format, NumberFormat );
		}

		/// <summary>
		/// Gets the active number decimal separator character.
		/// </summary>
		/// <remarks>This is typically a dot or a comma.
		/// </remarks>
		public static char NumberDecimalSeparator
		{
			get
			{
				// Only the first character is returned, even for cultures whose separator is
				// longer.
				return NumberFormat.NumberDecimalSeparator[ 0 ];
			}
		}

		public static bool TryParseFloat( string InputText, out float F )
		{
			NumberStyles ns;

			// No thousands separators or exponents are allowed, so "1,000.5" in an en-US culture
			// fails.
			ns = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
				NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;

			return Single.TryParse( InputText, ns, NumberFormat, out F );
		}

		public static bool TryParseSingle( string InputText, out float S )
		{
			NumberStyles ns;

			ns = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
				NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;

			return Single.TryParse( InputText, ns, NumberFormat, out S );
		}

		public static string FormatString( string Format, params object[] args )
		{
			return string.Format( NumberFormat, Format, args );
		}
	}

	internal class Points
	{
		/// <summary>
		/// Projects the target onto the line: point + dot(target - point, unit) * unit. Point
		/// (0,0), direction (2,0), target (3,4) gives (3,0). A zero direction gives NaN.
		/// </summary>
		public static PointF ClosestLinePoint( PointF LinePoint, PointF LineDirection, PointF TargetPoint )
		{
			LineDirection = Points.Normalize( LineDirection );
			PointF pt = Points.Subtract( TargetPoint, LinePoint );

			float n = Points.Dot( LineDirection, pt );
			pt = Points.Multiply( LineDirection, n );
			pt = Points.Add( pt, LinePoint );

			return pt;
		}


		public static float Length( PointF pt )
		{
			return ( float ) Math.Sqrt( pt.X * pt.X + pt.Y * pt.Y );
		}

		public static float Distance( PointF pt1, PointF pt2 )
		{
			return Points.Length( Points.Subtract( pt1, pt2 ) );
		}

		public static PointF Subtract( PointF pt1, PointF pt2 )
		{
			return new PointF( pt1.X - pt2.X, pt1.Y - pt2.Y );
		}

		public static PointF Add( PointF pt1, PointF pt2 )
		{
			return new PointF( pt2.X + pt1.X, pt2.Y + pt1.Y );
		}

		public static PointF Multiply( PointF pt, float n )
		{
			return new PointF( pt.X * n, pt.Y * n );
		}

		public static PointF Scale( PointF pt, SizeF scale )
		{
			return new PointF( pt.X * scale.Width, pt.Y * scale.Height );
		}

		/// <summary>
		/// Moves End further away from Start by Amount. Start (0,0), End (3,4), Amount 5 gives
		/// (6,8).
		/// </summary>
		public static PointF Extend( PointF Start, PointF End, float Amount )
		{
			PointF pt;
			PointF ptResult;

			pt = Points.Normalize( Points.Subtract( End, Start ) );
			ptResult = Points.Add( Points.Multiply( pt, Amount ), End );
			return ptResult;
		}

		public static PointF Normalize( PointF pt )
		{
			float r;

			r = ( float ) Math.Sqrt( pt.X * pt.X + pt.Y * pt.Y );

			// Unit vectors come back unchanged. A zero vector divides by zero and gives NaN.
			if ( r == 1.0f )
				return pt;

			return new PointF( pt.X / r, pt.Y / r );
		}

		/// <summary>
		/// Maps points into the unit square of their bounds. Points (2,2) and (4,6) give (0,0) and
		/// (1,1). If all X or all Y values are equal, the scale is infinite and the results are
		/// NaN. Elements must be PointF or the foreach throws.
		/// </summary>
		public static System.Collections.ArrayList Normalize( System.Collections.ArrayList TargetPoints, out RectangleF BoundingRectangle )
		{
			float			dblMinX = float.MaxValue;
			float			dblMaxX = float.MinValue;
			float			dblMinY = float.MaxValue;
			float			dblMaxY = float.MinValue;
			PointF			pt;
			float			dblBoundingWidth;
			float			dblBoundingHeight;

			// First calculate the bounding limit of the polygon
			foreach ( PointF q in TargetPoints )
			{
				if ( q.X < dblMinX )
					dblMinX = q.X;
				if ( q.Y < dblMinY )
					dblMinY = q.Y;
				if ( q.X > dblMaxX )
					dblMaxX = q.X;
				if ( q.Y > dblMaxY )
					dblMaxY = q.Y;
			}

			dblBoundingWidth = dblMaxX - dblMinX;
			dblBoundingHeight = dblMaxY - dblMinY;

			BoundingRectangle = new RectangleF( dblMinX, dblMinY, dblBoundingWidth, dblBoundingHeight );

			pt = BoundingRectangle.Location;
			// Done with reciprocals, so each point needs multiplies only.
			SizeF scale = new SizeF( 1.0f / BoundingRectangle.Width, 1.0f / BoundingRectangle.Height );

			System.Collections.ArrayList alist = new System.Collections.ArrayList();

			foreach ( PointF qq in TargetPoints )
				alist.Add( Points.Scale( Points.Subtract( qq, pt ), scale ) );

			return alist;
		}

		public static System.Collections.ArrayList Denormalize( System.Collections.ArrayList TargetPoints, SizeF BoundingSize )
		{
			return Points.Denormalize( TargetPoints, new RectangleF( new PointF( 0, 0 ), BoundingSize ) );
		}

		/// <summary>
		/// Reverse of Normalize: point * size + location.
		/// </summary>
		public static System.Collections.ArrayList Denormalize( System.Collections.ArrayList TargetPoints, RectangleF BoundingRectangle )
		{
			PointF pt = BoundingRectangle.Location;
			SizeF size = BoundingRectangle.Size;

			System.Collections.ArrayList alist = new System.Collections.ArrayList();

			foreach ( PointF q in TargetPoints )
				alist.Add( Points.Add( Points.Scale( q, size ), pt ) );

			return alist;
		}

		public static float Dot( PointF pt1, PointF pt2 )
		{
			return pt1.X * pt2.X + pt1.Y * pt2.Y;
		}

		/// <summary>
		/// Converts an array of vertex points into an array of line segment points.
		/// </summary>
		/// <param name="VertexPoints">Vertex points to extrapolate.</param>
		/// <remarks><para>The return points are a pair of points, where the first
		/// point represents the start point of a line segment the second 
		/// represents the end point of a line segment
		/// such that the returned point array has twice as many entries
		/// as the supplied point array.</para>
		/// <para>If the supplied point array is polygonal, then the returned
		/// point array represents lines that will form the outline of 
		/// the polygon.</para>
		/// </remarks>
		public static PointF[] VertexPointsToLinePoints( PointF[] VertexPoints )
		{
			// Gives n segment pairs, closing with the segment from the last vertex back to the
			// first. Three vertices give six points. An empty array throws at VertexPoints[0].
			int n = VertexPoints.GetLength( 0 );
			PointF[] ptLines = new PointF[ n * 2 ];
			PointF ptStart = VertexPoints[ 0 ];
			PointF ptTemp = ptStart;
			int i;

			for ( i=1; i<n; i++ )
			{
				int k = i - 1;
				ptLines[ k * 2 ] = ptTemp;
				ptTemp = VertexPoints[ i ];
				ptLines[ k * 2 + 1 ] = ptTemp;
			}

			ptLines[ n * 2 - 2 ] = ptTemp;
			ptLines[ n * 2 - 1 ] = ptStart;
			return ptLines;
		}

		/// <summary>
		/// Gets the center-of-mass point for the array of points.
		/// </summary>
		public static PointF Center( PointF[] Points )
		{
			float dblCount = 0;
			float dblX = 0;
			float dblY = 0;

			foreach ( PointF p in Points )
			{
				dblCount += 1.0f;
				dblX += p.X;
				dblY += p.Y;
			}

			// The plain mean of the vertices, not an area-weighted centroid. An empty array gives
			// NaN.
			return new PointF( dblX / dblCount, dblY / dblCount );
		}

		public static RectangleF Construct( PointF[] pts )
		{
			float	left;
			float	right;
			float	top;
			float	bottom;

			// Fewer than two points throws, but two equal points are allowed and give a zero-size
			// rectangle.
			if ( pts.GetLength( 0 ) < 2 )
				throw new Exception( "At least two points are required to define a rectangle." );

			left = Single.MaxValue;
			right = Single.MinValue;
			top = Single.MaxValue;
			bottom = Single.MinValue;

			foreach ( PointF p in pts )
			{
				if ( p.X < left )
					left = p.X;
				if ( p.X > right )
					right = p.X;
				if ( p.Y < top )
					top = p.Y;
				if ( p.Y > bottom )
					bottom = p.Y;
			}

			return RectangleF.FromLTRB( left, top, right, bottom );
		}
	}
}
