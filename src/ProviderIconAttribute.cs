using System;
using System.Drawing;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>Provides an abstract base class for attributes that provide an actual icon.</summary>
	public abstract class ProviderIconAttribute : System.Attribute {
		#region Protected constructor
		/// <summary>
		/// A protected constructor, so instances come only from concrete derived attributes.
		/// </summary>
		protected ProviderIconAttribute() {
		}
		#endregion

		#region Provider attribute methods and properties

		/// <summary>Gets the icon provided by the attribute.</summary>
		abstract public Image Icon	{ get; }

		#endregion
	}
}
