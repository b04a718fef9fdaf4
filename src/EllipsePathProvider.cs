using System.Drawing;
using System.Drawing.Drawing2D;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>Creates ellipse graphics paths.</summary>
	public class EllipsePathProvider : GraphicsPathProvider {
		/// <summary>The rectangle with which to create the path.</summary>
		private RectangleF				rcEllipse	= Rectangle.Empty;

		/// <summary>Constructs a default ellipse path provider.</summary>
		public EllipsePathProvider() {
		}

		/// <summary>Constructs an ellipse path provider and initializes the rectangle.</summary>
		public EllipsePathProvider(RectangleF Rect) {
			this.rcEllipse	= Rect;
		}

		/// <summary>Creates a graphics path from the rectangle.</summary>
		public override GraphicsPath CreatePath() {
			GraphicsPath		gp		= new GraphicsPath();
			// The caller owns the returned path and must dispose it. With the default empty
			// rectangle the path has no area.
			gp.AddEllipse(this.rcEllipse);
			return gp;
		}
	}
}
