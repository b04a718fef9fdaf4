using System.Drawing.Drawing2D;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>
	/// The base class for graphics path providers.
	/// </summary>
	public abstract class GraphicsPathProvider {
		/// <summary>Creates the appropriate graphics path.</summary>
		public abstract GraphicsPath CreatePath();
	}
}
