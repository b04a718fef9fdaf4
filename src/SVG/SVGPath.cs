using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Describes an SVG path.
	/// </summary>
	public class SVGPath:ICloneable
	{
        /// <summary>
        /// The parser is set only while LoadFromXml runs; the Read helpers depend on it being set.
        /// </summary>
        private CSSParser parser;

		private string sDValue = string.Empty;
		private List<SVGSubpath> lst = new List<SVGSubpath>();
        private float nFlatness = 0.25f;

        /// <summary>
        /// Represents the drawing context of a path.  As SVGSubpath instances process themselves, they use
        /// the context to update the drawing state.
        /// </summary>
        /// <remarks>
        /// The context dispatches drawing operations to the real graphics path, including line flatening.
        /// </remarks>
        public class DrawContext:IDisposable
        {
            private PointF ptCurrent = PointF.Empty;
            private PointF ptStart = PointF.Empty;
            private PointF ptControl = PointF.Empty;

            public PointF Current
            {
                get
                {
                    return ptCurrent;
                }
            }

            public PointF Control
            {
                get
                {
                    return ptControl;
                }
            }

            /// <summary>
            /// Pending points not yet written to the graphics path; the first entry is the start of
            /// the line currently being merged.
            /// </summary>
            List<PointF> lst = new List<PointF>();
            bool bFigureOpen = false;
            public float Flatness = 0.1f;
            float nFlat;

            GraphicsPath gp;

            public DrawContext(float TargetFlatness)
            {
                // Starts with the origin so the first segment has an anchor point before any move.
                lst.Add(ptStart);
                gp = new GraphicsPath();
                nFlat = TargetFlatness;
            }

            ~DrawContext()
            {
                try
                {
                    Dispose(false);
                }
                catch
                {
                }
            }

            public void Dispose()
            {
                try
                {
                    Dispose(true);
                }
                catch
                {
                }
            }

            /// <summary>
            /// Only the graphics path is owned here; after ReleasePath gp is null and the caller
            /// owns the path.
            /// </summary>
            protected void Dispose(bool Disposing)
            {
                if (gp != null)
                    gp.Dispose();
                gp = null;
            }

            /// <summary>
            /// Detaches the generated graphics path from this context and returns it.
            /// </summary>
            /// <returns></returns>
            public GraphicsPath ReleasePath()
            {
                GraphicsPath ret = gp;
                gp = null;
                return ret;
            }

            /// <summary>
            /// Creates a transform scope that is only used while the scope is open.
            /// </summary>
            /// <param name="m">The transform</param>
            /// <remarks>
            /// The transform is applied to the current and control points of the current drawing state as well
            /// as the underlying graphics path.
            /// </remarks>
            /// <returns></returns>
            public TransformScope Transform(Matrix m)
            {
                return new TransformScope(this, m);
            }

            /// <summary>
            /// Transforms the current and control points of the context, as well as the underlying graphics path.
            /// </summary>
            /// <param name="m"></param>
            private void ApplyTransform(Matrix m)
            {
                // Pending points are transformed too, so points added before and after a transform
                // share one coordinate space.
                PointF[] pts = lst.ToArray();
                m.TransformPoints(pts);
                lst.Clear();
                lst.AddRange(pts);
                pts = new PointF[3] { ptStart, ptCurrent, ptControl };
                m.TransformPoints(pts);
                ptStart = pts[0];
                ptCurrent = pts[1];
                ptControl = pts[2];
                // The path built so far is transformed in place; TransformScope undoes it by
                // applying the inverse.
                gp.Transform(m);
            }

            /// <summary>
            /// Flushes any pending points to the underlying graphics path.
            /// </summary>
            /// <returns>The current point</returns>
            public PointF Flush()
            {
                if (lst.Count == 0)
                    return ptStart;
                PointF ret = lst[lst.Count - 1];

                // A single pending point is only a position and adds no line.
                if (lst.Count >= 2)
                {
                    if (bFigureOpen == false)
                    {
                        bFigureOpen = true;
                        gp.StartFigure();
                    }

                    PointF ptFirst = lst[0];
                    // All pending points are within flatness of the line from the first to the
                    // last, so one straight line stands for them all.
                    gp.AddLine(ptFirst, ret);
                }

                lst.Clear();
                return ret;
            }

            /// <summary>
            /// Returns whether or not a particular point is withing the flattness distance of
            /// the current subpath we are building.
            /// </summary>
            /// <param name="pt2"></param>
            /// <returns></returns>
            /// <remarks>
            /// This method uses a perpendicular line from the first point through the line to 
            /// the first pending point to decide whether or not the line is within flatness limits.
            /// We only need to check the midpoints and onwards since both ends are implicitly in flatness
            /// already by the flattening algorithm.
            /// </remarks>
            private bool WithinFlatness(PointF pt2)
            {
                // With fewer than two pending points there is no middle point to test.
                if (lst.Count < 2)
                    return true;

                PointF pt1 = lst[0];
                float A = pt2.X - pt1.X;
                float B = pt2.Y - pt1.Y;
                // If pt2 equals pt1 there is no line to measure against, and the path has come
                // back on itself, so the point is not flat and the pending lines are kept.
                float d = (float)Math.Sqrt(A * A + B * B);
                if (d == 0)
                    return false;

                for (int i = 1; i < lst.Count; i++)
                {
                    PointF ptmid = lst[i];

                    // Cross product divided by length gives the distance of ptmid from the line
                    // pt1 to pt2. For example, with pt1 (0,0), pt2 (10,0) and ptmid (5,1), the
                    // distance is 1.
                    float dist = (A * (pt1.Y - ptmid.Y) - (pt1.X - ptmid.X) * B) / d;
                    if (dist < 0)
                        dist = -dist;
                    // nFlat from the constructor is used here; the public Flatness field is not
                    // read.
                    if (dist > nFlat)
                        return false;
                }

                return true;
            }

            /// <summary>
            /// Adds a point to the current subpath, flushing out the last point to the underlying graphics path
            /// if necessary to preserve flatness.
            /// </summary>
            /// <param name="Target"></param>
            public void Add(PointF Target)
            {
                if (WithinFlatness(Target) == false)
                    lst.Add(Flush());

                lst.Add(Target);
                ptCurrent = Target;
                ptControl = Target;
            }

            /// <summary>
            /// Adds a bezier point to the pending list.
            /// </summary>
            /// <param name="Target"></param>
            /// <param name="TargetControl"></param>
            public void Add(PointF Target, PointF TargetControl)
            {
                Add(Target);
                // Add resets the control point to the target, so the bezier control is set only
                // after it.
                ptControl = TargetControl;
            }

            /// <summary>
            /// Updates the drawing context in preperation of a movement command.
            /// </summary>
            /// <param name="Target">Target half of the movement command (usually the pordinates)</param>
            /// <param name="StartFigure">True if the movement also induces a figure open after the movement completes</param>
            public void Move(PointF Target, bool StartFigure)
            {
                // Pending lines are written before the move so they stay in the earlier figure.
                Flush();
                if (StartFigure)
                {
                    // The new figure starts on the next Flush that has at least two points, so a
                    // bare move opens no empty figure.
                    bFigureOpen = false;
                }
                // Every move, the first of the path too, sets the point a close returns to.
                ptStart = Target;
                lst.Add(Target);
                ptCurrent = Target;
                ptControl = Target;
            }

            /// <summary>
            /// Forces a figure closure
            /// </summary>
            public void CloseFigure()
            {
                Flush();
                gp.CloseFigure();
                bFigureOpen = false;
                // Closing a subpath returns the current point to its start.
                Move(ptStart, true);
            }
            
            /// <summary>
            /// Returns the point that serves as the quadratic bezier control point of the shorthand
            /// quad-bezier (T) operation
            /// </summary>
            public PointF MirrorControl
            {
                get
                {
                    // Reflects the last control point through the current point. For example,
                    // current (10,10) with control (8,6) gives (12,14).
                    return Points.Add(ptCurrent, Points.Subtract(ptCurrent, ptControl));
                }
            }

            /// <summary>
            /// Implements an IDisposable drawing context transform
            /// </summary>
            /// <remarks>
            /// Because this is an IDisposable object, it can very safely be used in a using( ... ) block
            /// </remarks>
            public class TransformScope:IDisposable
            {
                DrawContext ctx;
                Matrix m;
                /// <summary>
                /// Starts as disposed so that if ApplyTransform throws in the constructor, the
                /// finalizer does not invert a transform that was never applied.
                /// </summary>
                bool bDisposed = true;

                /// <summary>
                /// Constructs a new, IDisposable-based transform scope
                /// </summary>
                /// <param name="Host">The drawing context</param>
                /// <param name="Target">The Transform</param>
                public TransformScope(DrawContext Host, Matrix Target)
                {
                    ctx = Host;
                    m = Target;
                    ctx.ApplyTransform(m);
                    bDisposed = false;
                }

				/// <summary>
				/// Destructor
				/// </summary>
				~TransformScope()
				{
					try
					{
						Dispose(false);
					}
					catch
					{
					}
				}
				
				/// <summary>
				/// Implements IDisposable.
				/// </summary>
                public void Dispose()
                {
					try
					{
						Dispose(true);
					}
					catch
					{
					}
                }
				
				/// <summary>
				/// Disposes this object
				/// </summary>
				/// <param name="Disposing"></param>
				protected void Dispose(bool Disposing)
				{
					if(bDisposed==false)
					{
						bDisposed = true;
	                    // Inverts the caller's matrix in place, so that matrix is changed once the
	                    // scope ends.
	                    m.Invert();
						ctx.ApplyTransform(m);
					}
				}
			}
        }

		/// <summary>
		/// Constructs a new SVGPath object
		/// </summary>
		public SVGPath()
		{
		}

		/// <summary>
		/// Parses Xml
		/// </summary>
		/// <param name="xmlThis"></param>
		/// <returns></returns>
		public bool LoadFromXml(XmlElement xmlThis)
		{
			sDValue = xmlThis.GetAttribute("d");
			// A missing d attribute also returns an empty string, so the path is rejected and
			// nothing is parsed.
			if(sDValue==string.Empty)
				return false;

            // Starts as a close, which takes no arguments, so numbers before any command are
            // read as a command and refused.
            char last = 'Z';

            try
            {
                string d = sDValue.Trim();
                // Commas become spaces so the number parser only has to split on whitespace.
                d = d.Replace(',', ' ');

                parser = new CSSParser(d);

                while (true)
                {
                    // A group of numbers after a command's arguments repeats that command (after
                    // M or m as L or l); anything else is read as the next command.
                    parser.SkipWhitespace();
                    char next = parser[parser.CurrentElement.Offset];
                    if (!(char.IsDigit(next) || next == '-' || next == '+' || next == '.') || char.ToUpper(last) == 'Z')
                        last = parser.ParseChar();
                    // A zero character marks the end of input.
                    if (last == 0)
                        break;
                    // Lower-case SVG commands take coordinates relative to the current point.
                    bool bRelative = char.IsLower(last);

                    switch(last)
                    {
                        case 'A':   //Elliptical arc drawing operation
                        case 'a':
                            // Arguments are read left to right in SVG order: rx, ry, rotation,
                            // large-arc flag, sweep flag, end point.
                            lst.Add(new SVGSubpathEllipse(ReadNumber(), ReadNumber(), ReadNumber(), ReadFlag(), ReadFlag(), ReadPoint(), bRelative));
                            break;

                        case 'C':   //Cubic (2-point control) bezier drawing operation
                        case 'c':
                            lst.Add(new SVGSubpathCubicBezier(ReadPoint(), ReadPoint(), ReadPoint(),bRelative));
                            break;

                        case 'H':   //Single-value paramenter movement operations
                        case 'h':
                            lst.Add(new SVGSubpathHorizontal(ReadNumber(), bRelative));
                            break;

                        case 'L':   //Line drawing operation
                        case 'l': 
                            lst.Add(new SVGSubpathLine(ReadPoint(),bRelative));
                            break;

                        case 'M':   //Movement operations
                        case 'm':
                            // Only a move that is not the first command opens a new figure.
                            lst.Add(new SVGSubpathMove(ReadPoint(), bRelative, lst.Count!=0));

                            //Need to fixup move-relatives
                            if(bRelative)
                                last = 'l';
                            else
                                last = 'L';
                            break;

                        case 'Q':   //Quadratic (1-point control) drawing operation
                        case 'q':
                            lst.Add(new SVGSubpathQradraticBezier(ReadPoint(),ReadPoint(),bRelative));
                            break;

                        case 'S':   //Cubic (1-point control, sans-start control) bezier drawing operation
                        case 's':
                            lst.Add(new SVGSubpathCubicBezier(ReadPoint(), ReadPoint(), bRelative));
                            break;

                        case 'T':   //Quadratic (implied control) drawing operation
                        case 't':
                            lst.Add(new SVGSubpathQradraticBezier(ReadPoint(), bRelative));
                            break;

                        case 'V':   //Vertical line
                        case 'v':
                            lst.Add(new SVGSubpathVertical(ReadNumber(), bRelative));
                            break;

                        case 'Z':   //Close path
                        case 'z':
                            lst.Add(new SVGSubpathClose());
                            break;

                        default:
                            throw new Exception(string.Format("Unexpected path command '{0}' detected.", last));
                    }
                }
            }
            finally
            {
                // Reset in finally so a failed parse does not keep the parser.
                parser = null;
            }

			return true;
		}

		/// <summary>
		/// Saves this object back to XML
		/// </summary>
		/// <param name="xmlThis"></param>
		public void SaveToXml(XmlElement xmlThis)
		{
			xmlThis.SetAttribute("d",sDValue);
		}

        private float ReadNumber()
        {
            return parser.ParseNumber();
        }

        private PointF ReadPoint()
        {
            return new PointF(ReadNumber(), ReadNumber());
        }

        private bool ReadFlag()
        {
            float flag = ReadNumber();
            // SVG flags are 0 or 1; any value other than zero is treated as true.
            return flag != 0;
        }

        /// <summary>
        /// Creates an actual GraphicsPath object that follows the instructions in the path declaration.
        /// </summary>
        /// <returns></returns>
        public GraphicsPath CreatePath()
        {
            using (DrawContext context = new DrawContext(nFlatness))
            {
                foreach (SVGSubpath sp in lst)
                    sp.Generate(context);
                // The last pending points are written out before the path is released; without
                // this the final segment is lost.
                context.Flush();

                // The path is detached before the using block ends, so disposing the context does
                // not dispose the returned path.
                return context.ReleasePath();
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Returns a duplicate of this object
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            SVGPath ret = new SVGPath();
            ret.nFlatness = this.nFlatness;
            // The list is new but the subpath objects in it are shared with the original.
            ret.lst = new List<SVGSubpath>(this.lst);
            ret.sDValue = this.sDValue;
            
            return ret;
        }

        #endregion
    }

    /// <summary>
    /// Represents an SVG path subpath.  Subclassed for various subpath types.
    /// </summary>
    /// <remarks>
    /// Every subpath method takes care of generating the path between two points based on the
    /// nature of the path instruction.  The context provides update operations that control the
    /// target graphics path as well as the state of the instruction.
    /// </remarks>
    public abstract class SVGSubpath
    {
        /// <summary>
        /// Target is relative?
        /// </summary>
        protected bool bIsRelative = false;

        /// <summary>
        /// When overriden, implements actual path generation
        /// </summary>
        /// <param name="Context">Context that defines drawing state</param>
        public abstract void Generate(SVGPath.DrawContext Context);
    }
}
