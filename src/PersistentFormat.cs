using System.Globalization;
using System.Windows.Forms;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>Provides a culture-independent formatting class.</summary>
	class PersistentFormat {
		/// <summary>
		/// Parses a single using the invariant culture.
		/// </summary>
		public static float ParseSingle(string Value) {
			float		retVal;
			// The invariant culture is tried first, then the current culture. Text that neither
			// can parse, and null, becomes 0 rather than throwing.
			if (!float.TryParse(Value, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out retVal))
				if (!float.TryParse(Value, out retVal))
					retVal	= 0.0f;
			return retVal;
		}

		/// <summary>Converts the numeric value of this instance to its
		/// equivalent string representation, using the invariant culture.</summary>
		public static string ToString(float Value) {
			// Invariant formatting keeps "." as the decimal separator, so files can be exchanged
			// between locales.
			return Value.ToString(NumberFormatInfo.InvariantInfo);
		}

		/// <summary>Converts the numeric value of this instance to its
		/// equivalent string representation, using the invariant culture.</summary>
		public static string ToString(double Value) {
			return Value.ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
