using System;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider {

  /// <summary>
  ///    Support methods regarding units conversions
  /// </summary>
  public class MathSupport {

    /// <summary>
    /// True when the current region measures in metric units; read from the culture's region, so it
    /// changes with the user's settings, not with any order data.
    /// </summary>
    public static bool IsMetricRegion
    {
      get
      {
        return System.Globalization.RegionInfo.CurrentRegion.IsMetric;
      }
    }

    /// <summary>
    ///    Millimeters/inch conversion constant
    /// </summary>
    public static float MillimetersPerInch {
      get {
        return 25.4f;
      }
    }
    /// <summary>
    ///    Millimeters/Point conversion
    /// </summary>
    public static float MillimetersPerPoint {
      get {
        // One point is 1/72 inch, so 25.4 / 72 gives about 0.352778 mm.
        return 0.352778f;
      }
    }

    #region Convert to millimeters
    /// <summary>
    ///    Converts inches to millimeters
    /// </summary>
    public static float ToMillimeters(float ValueInInches) {
      // The product is computed in double and narrowed back to float, so 1 inch gives 25.4 mm and
      // 8.5 inches gives 215.9 mm.
      return (float)(ValueInInches * 25.4);
    }
    /// <summary>
    ///    Converts inches to millimeters
    /// </summary>
    public static PointF ToMillimeters(PointF PointInInches) {
      return new PointF(ToMillimeters(PointInInches.X), ToMillimeters(PointInInches.Y));
    }
    /// <summary>
    ///    Converts inches to millimeters
    /// </summary>
    public static SizeF ToMillimeters(SizeF SizeInInches) {
      return new SizeF(ToMillimeters(SizeInInches.Width), ToMillimeters(SizeInInches.Height));
    }
    /// <summary>
    ///    Converts inches to millimeters.
    /// </summary>
    public static RectangleF ToMillimeters(RectangleF RectangleInInches) {
      return new RectangleF(ToMillimeters(RectangleInInches.X), ToMillimeters(RectangleInInches.Y), ToMillimeters(RectangleInInches.Width), ToMillimeters(RectangleInInches.Height));
    }
    #endregion Convert to millimeters

    #region Convert to inches

    /// <summary>
    ///    Converts millimeters to inches
    /// </summary>
    public static float ToInches(float ValueInMM) {
      return (float)(ValueInMM / 25.4);
    }
    /// <summary>
    ///    Converts millimeters to inches
    /// </summary>
    public static float ToInches(float ValueInMM, int Round) {
      // Round is a count of decimal digits, so 100 mm with Round 2 gives 3.94 inches where the
      // plain overload gives about 3.937008.
      return (float)Math.Round((float)(ValueInMM / 25.4), Round);
    }
    /// <summary>
    ///    Converts millimeters to inches
    /// </summary>
    public static PointF ToInches(PointF PT) {
      return new PointF(ToInches(PT.X), ToInches(PT.Y));
    }
    /// <summary>
    ///    Converts millimeters to inches
    /// </summary>
    public static PointF ToInches(PointF PT, int Round) {
      return new PointF(ToInches(PT.X, Round), ToInches(PT.Y, Round));
    }
    /// <summary>
    ///    Converts millimeters to inches
    /// </summary>
    public static SizeF ToInches(SizeF Size) {
      return new SizeF(ToInches(Size.Width), ToInches(Size.Height));
    }
    /// <summary>
    ///    Converts millimeters to inches
    /// </summary>
    public static SizeF ToInches(SizeF Size, int Round) {
      return new SizeF(ToInches(Size.Width, Round), ToInches(Size.Height, Round));
    }
    /// <summary>
    ///    Converts millimeters to inches.
    /// </summary>
    public static RectangleF ToInches(RectangleF RC) {
      return new RectangleF(ToInches(RC.X), ToInches(RC.Y), ToInches(RC.Width), ToInches(RC.Height));
    }
    /// <summary>
    ///    Converts millimeters to inches.
    /// </summary>
    public static RectangleF ToInches(RectangleF RC, int Round) {
      return new RectangleF(ToInches(RC.X, Round), ToInches(RC.Y, Round), ToInches(RC.Width, Round), ToInches(RC.Height, Round));
    }

    #endregion Convert to inches

    #region DPI & DPMM

    /// <summary>
    ///    Converts dots per inch to dots per millimeter
    /// </summary>
    public static float ToDPMM(float DPI) {
      // A 300 DPI image gives about 11.81 dots per millimetre, and ToDPI reverses it.
      return (float)(DPI / 25.4);
    }
    /// <summary>
    ///    Converts dots per millimeter to dots per inch
    /// </summary>
    public static float ToDPI(float DPMM) {
      return (float)(DPMM * 25.4);
    }

    #endregion


    #region Math

    /// <summary>
    /// Calculates the next power of two above or equal x
    /// </summary>
    public static int Log2RoundUp(int x) {
      // Zero and one both map to 1, so the result is never below 1. For 5, the highest bit of 4 is
      // bit 2, giving 1 << 3 = 8; an exact power such as 8 stays 8.
      if (x == 0)
        return 1;
      if (x == 1)
        return 1;
      return 1 << (HighestBit(x - 1) + 1);
    }
    /// <summary>
    /// Calculates the most significant bit in x
    /// </summary>
    static int HighestBit(int x) {
      // Only bits 0 to 30 are scanned, so the sign bit of a negative value is ignored and zero
      // returns bit 0.
      if (x == 0)
        return 0;

      int Bit = 0, HighestBit = 0;
      while (Bit <= 30) {
        if ((x & (1 << Bit)) != 0)
          HighestBit = Bit;
        Bit++;
      }
      return HighestBit;
    }

    /// <summary>
    /// Distance between two points
    /// </summary>
    public static float Distance(PointF a, PointF b) {
      return Magnitude(new PointF(a.X - b.X, a.Y - b.Y));
    }

    public static float Magnitude(PointF p) {
      return (float)Math.Sqrt(p.X * p.X + p.Y * p.Y);
    }



    public static double Clamp(double x, double min, double max) {
      // No check that min is not above max; when it is, any x below min comes back as min.
      return x < min ? min : (x > max ? max : x);
    }
    public static float Clamp(float x, float min, float max) {
      return x < min ? min : (x > max ? max : x);
    }
    public static int Clamp(int x, int min, int max) {
      return x < min ? min : (x > max ? max : x);
    }
    public static byte ClampToByte(double x) {
      if (x > 255)
        return 255;
      else if (x < 0)
        return 0;
      // The range checks come first, so the cast only truncates the fraction, turning 12.9 into
      // 12, and never wraps a value around.
      return (byte)x;
    }
    public static byte ClampToByte(float x) {
      if (x > 255)
        return 255;
      else if (x < 0)
        return 0;
      return (byte)x;
    }
    public static byte ClampToByte(int x) {
      if (x > 255)
        return 255;
      else if (x < 0)
        return 0;
      return (byte)x;
    }

    /// <summary>
    /// Linear interpolation
    /// </summary>
    public static float Lerp(float from, float to, float frac) {
      // Frac is not clamped, so values outside 0..1 extrapolate; from 10 to 20 with frac 1.5 gives
      // 25.
      return from * (1 - frac) + to * frac;
    }
    /// <summary>
    /// Linear interpolation
    /// </summary>
    public static double Lerp(double from, double to, double frac) {
      return from * (1 - frac) + to * frac;
    }
    /// <summary>
    /// Linear interpolation
    /// </summary>
    public static PointF Lerp(PointF from, PointF to, float frac) {
      return new PointF(Lerp(from.X, to.X, frac), Lerp(from.Y, to.Y, frac));
    }


    /// <summary>
    /// Checks whether the point is within CloseDistance of a certain line.
    /// </summary>
    public static bool IsCloseToLine(PointF ptTest, PointF pt1, PointF pt2, float CloseDistance) {

      float tx, ty, lix, liy;	// to is opposite the line from, to/from shouldn't be confused with x/y
      // The endpoint with the smaller X becomes the origin end, so the segment always runs towards
      // increasing X after translation.
      if (pt1.X < pt2.X) {
        tx = pt1.X; ty = pt1.Y;
        lix = pt2.X; liy = pt2.Y;
      }
      else {
        tx = pt2.X; ty = pt2.Y;
        lix = pt1.X; liy = pt1.Y;
      }
      float x = ptTest.X, y = ptTest.Y;

      // Flip the the points on the x axis to remove extra work
      // Since we want to see if x is <= CloseDistance away from our
      // Line, it's just as easy to flip the test point on the x-axis
      // Than it is to negate the value CloseDistance

      if (ty > liy) {
        // Mirroring the segment and the test point together keeps the segment going upward without
        // changing the distance being measured.
        ty = -ty;
        liy = -liy;
        y = -ptTest.Y;
      }

      lix -= tx;
      liy -= ty;
      x -= tx;
      y -= ty;
      tx = 0f;
      ty = 0f;	// Translate all the points so that our tx, ty is at 0,0

      // Normalize the "from" vector so that we can project the other
      // points onto it so that we can find the shortest distance
      float magtr = (float)Math.Sqrt((lix * lix) + (liy * liy));
      // A segment of near-zero length is treated as a point, and the test becomes a square of
      // half-width CloseDistance around it.
      if (magtr <= 0.00001)	// lets not divide by zero
      {
        // lix and liy are basically zero, so we'll have to do our distance
        // check using the distance from tx,ty to x,y
        if (Math.Abs(tx - x) < CloseDistance && Math.Abs(ty - y) < CloseDistance)
          return true;
        return false;
      }
      float ux = lix / magtr;
      float uy = liy / magtr;
      // Dotting the segment with its own unit vector gives its length, so after this the segment
      // lies on the positive X axis from 0 to lix.
      lix = lix * ux + liy * uy;
      liy = 0;

      // (lix,liy) is now the length of the orthogonal projection of tr onto
      // the line from.  (tx,ty) has been translated to (0,0)

      float tux = x * ux + y * uy;
      // The test point is rotated into the same frame: ux is its position along the segment and uy
      // its perpendicular distance from it.
      uy = -(x * uy) + y * ux;
      ux = tux;

      // (ux,uy) is the orhogonal projection of the point (x,y) onto tr
      // after it has been translated and rotated so that tr is just
      // the horizontal line (lix,liy).

      if (ux < -CloseDistance)	// It's past the tr point
        return false;
      // CloseDistance is allowed beyond each end, so the accepted area is a rectangle around the
      // segment with square ends, not rounded ones.
      if (ux > lix + CloseDistance)	// It's past the from point
        return false;
      if (Math.Abs(uy) > CloseDistance)	// It's too far away from the line
        return false;
      return true;
    }
    #endregion Math

    #region Direction related methods
    /// <summary>
    ///    Converts an angle from radians to degress
    /// </summary>
    public static float RadiansToDegress(float nRadians) {
      return nRadians * 180f / (float)Math.PI;
    }

    /// <summary>
    ///    Converts an angle from degress to radians
    /// </summary>
    public static float DegressToRadians(float nDegrees) {
      return nDegrees * (float)Math.PI / 180f;
    }

    #endregion

    #region Equalitites with epsilon
    public static bool AlmostEqual(float A, float B, float Epsilon) {
      // The comparison is strict, so a difference exactly equal to Epsilon does not count as
      // equal.
      return Math.Abs(A - B) < Epsilon;
    }
    public static bool AlmostEqual(PointF A, PointF B, float Epsilon) {
      return AlmostEqual(A.X, B.X, Epsilon) && AlmostEqual(A.Y, B.Y, Epsilon);
    }
    public static bool AlmostEqual(SizeF A, SizeF B, float Epsilon) {
      return AlmostEqual(A.Width, B.Width, Epsilon) && AlmostEqual(A.Height, B.Height, Epsilon);
    }
    #endregion Equalitites with epsilon

  }
}
