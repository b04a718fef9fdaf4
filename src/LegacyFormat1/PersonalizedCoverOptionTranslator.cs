using System;

namespace Obvivia.Interfaces.OrderProvider.LegacyFormat1 {
	/// <summary>
	/// Translates PersonalizedCoverOption for xml persistence.
	/// </summary>
	class PersonalizedCoverOptionTranslator : XmlTranslator {
		#region Instance variables
		private PersonalizedCoverOption			pco;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a personalized cover option translator.
		/// </summary>
		/// <param name="Target">The target type of the translator.</param>
		public PersonalizedCoverOptionTranslator(PersonalizedCoverOption Target) {
			this.pco	= Target;
		}
		#endregion

		#region XmlTranslator Members

		/// <summary>
		/// Gets a string suitable for xml persistence.
		/// </summary>
		public override string ConvertToString {
			get {
				// Any value not listed is written as "Available".
				switch (this.pco) {
					case PersonalizedCoverOption.Available:
						return "Available";
					case PersonalizedCoverOption.NotAvailable:
						return "NotAvailable";
					case PersonalizedCoverOption.Required:
						return "Required";
					default:
						return "Available";
				}
			}
		}

		/// <summary>
		/// Gets an appropriately typed object from an xml persisted string.
		/// </summary>
		/// <param name="Target">The xml persisted string to convert.</param>
		public override object ConvertToObject(string Target) {
			object			objRetVal;
			try {
				// Matching ignores case; an unknown string, or null through the caught exception,
				// yields the value given at construction.
				switch (Target.ToLower()) {
					case "available":
						objRetVal	= PersonalizedCoverOption.Available;
						break;
					case "notavailable":
						objRetVal	= PersonalizedCoverOption.NotAvailable;
						break;
					case "required":
						objRetVal	= PersonalizedCoverOption.Required;
						break;
					default:
						objRetVal	= this.pco;
						break;
				}
			}
			catch {
				objRetVal			= this.pco;
			}
			return objRetVal;
		}

		/// <summary>
		/// Gets the default value - to be used when the xml string could not be converted.
		/// </summary>
		public override object Default {
			get {
				return this.pco;
			}
		}

		#endregion
	}
}
