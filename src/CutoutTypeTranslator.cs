using System;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>
	/// Translates cutout types for xml persistence.
	/// </summary>
	class CutoutTypeTranslator : XmlTranslator {
		#region Instance variables
		private CutoutType		ct;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a cutout type translator.
		/// </summary>
		public CutoutTypeTranslator() {
			this.ct		= CutoutType.Rectangle;
		}

		/// <summary>
		/// Constructs a cutout type translator.
		/// </summary>
		/// <param name="Target">The target type of the translator.</param>
		public CutoutTypeTranslator(CutoutType Target) {
			this.ct		= Target;
		}
		#endregion

		#region XmlTranslator Members

		/// <summary>
		/// Gets a string suitable for xml persistence.
		/// </summary>
		public override string ConvertToString {
			get {
				// Every value not listed, and Rectangle itself, is written as the rectangle node
				// name.
				switch (this.ct) {
					case CutoutType.Ellipse:
						return Cutout.NODE_GPELLIPSE;
					case CutoutType.Path:
						return Cutout.NODE_GPPATH;
					case CutoutType.Polygon:
						return Cutout.NODE_GPPOLYGON;
					case CutoutType.Rectangle:
						return Cutout.NODE_GPRECT;
					default:
						return Cutout.NODE_GPRECT;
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
				// Names are compared after lowercasing. An unknown name falls back to the type
				// given at construction, and so does a null input, whose NullReferenceException is
				// caught.
				switch (Target.ToLower()) {
					case Cutout.NODE_GPELLIPSE:
						objRetVal	= CutoutType.Ellipse;
						break;
					case Cutout.NODE_GPPATH:
						objRetVal	= CutoutType.Path;
						break;
					case Cutout.NODE_GPPOLYGON:
						objRetVal	= CutoutType.Polygon;
						break;
					case Cutout.NODE_GPRECT:
						objRetVal	= CutoutType.Rectangle;
						break;
					default:
						objRetVal	= this.ct;
						break;
				}
			}
			catch {
				objRetVal			= this.ct;
			}
			return objRetVal;
		}

		/// <summary>
		/// Gets the default value - to be used when the xml string could not be converted.
		/// </summary>
		public override object Default {
			get {
				return this.ct;
			}
		}

		#endregion
	}
}
