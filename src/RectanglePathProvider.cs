using System.Drawing;
using System.Drawing.Drawing2D;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>Creates rectangular graphics paths.</summary>
	public class RectanglePathProvider : GraphicsPathProvider {
		/// <summary>The rectangle with which to create the path.</summary>
		private RectangleF				rcPath	= Rectangle.Empty;

		/// <summary>Constructs a default rectangle path provider.</summary>
		public RectanglePathProvider() {
		}

		/// <summary>Constructs a rectangle path provider and initializes the rectangle.</summary>
		public RectanglePathProvider(RectangleF Rect) {
			this.rcPath			= Rect;
		}

		/// <summary>Creates a graphics path from the rectangle.</summary>
		public override GraphicsPath CreatePath() {
			GraphicsPath		gp		= new GraphicsPath();
			// The caller owns the returned path and must dispose it. With the default empty
			// rectangle the path has no area.
			gp.AddRectangle(this.rcPath);
			return gp;
		}
	}
}
