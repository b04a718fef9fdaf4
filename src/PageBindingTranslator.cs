using System;

namespace Obvivia.Interfaces.OrderProvider
{
	#region PageBindingTranslator Implementation
	/// <summary>
	/// Facilitates the conversion between a PageBinding enumeration and a
	/// resource string to be used in its place -- if required.
	/// </summary>
	class PageBindingTranslator : XmlTranslator
	{
		#region Private Members

		/// <summary>
		/// The page binding this translator represents.
		/// </summary>
		PageBinding bt;

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a PageBindingTranslator for the None page binding.
		/// </summary>
		public PageBindingTranslator()
		{
			// None is both the initial binding and the fallback for unknown input.
			bt = PageBinding.None;
		}

		/// <summary>
		/// Creates a PageBindingTranslator for the specified page binding.
		/// </summary>
		/// <param name="Target">The page binding to represent.</param>
		public PageBindingTranslator(PageBinding Target)
		{
			bt = Target;
		}

		#endregion

		#region OrderProviderTranslator Implementation

		/// <summary>
		/// Converts an instance of PageBinding to a string.
		/// </summary>
		public override string ConvertToString
		{
			get
			{
				// Strings match member names, so ConvertToObject reads them back.
				switch (bt)
				{
					case PageBinding.None:
						return "None";
					case PageBinding.StartBottom:
						return "StartBottom";
					case PageBinding.StartLeft:
						return "StartLeft";
					case PageBinding.StartRight:
						return "StartRight";
					case PageBinding.StartTop:
						return "StartTop";
					case PageBinding.AllBottom:
						return "AllBottom";
					case PageBinding.AllLeft:
						return "AllLeft";
					case PageBinding.AllRight:
						return "AllRight";
					case PageBinding.AllTop:
						return "AllTop";
					// An out-of-range numeric value is written as None, not as its number.
					default:
						return "None";
				}
			}
		}

		/// <summary>
		/// Parses a name into an instance of PageBinding if possible.
		/// </summary>
		/// <param name="Target">The name to parse.</param>
		/// <returns>An instance of the PageBinding on success.</returns>
		public override object ConvertToObject(string Target)
		{
			try
			{
				// Lowercasing makes parsing case insensitive; a null target throws and falls to
				// the catch.
				switch (Target.ToLower())
				{
					case "none":
						return PageBinding.None;
					case "startbottom":
						return PageBinding.StartBottom;
					case "startleft":
						return PageBinding.StartLeft;
					case "startright":
						return PageBinding.StartRight;
					case "starttop":
						return PageBinding.StartTop;
					case "allbottom":
						return PageBinding.AllBottom;
					case "allleft":
						return PageBinding.AllLeft;
					case "allright":
						return PageBinding.AllRight;
					case "alltop":
						return PageBinding.AllTop;
					default:
						// Unknown names return the translator's own binding, not None, so the
						// default passed in decides the fallback.
						return (bt);
				}
			}
			catch
			{
				// Returns the default instead of throwing, so bad input never aborts a load.
				return (bt);
			}
		}

		/// <summary>
		/// The default value of the translator.  Set in the constructor.
		/// </summary>
		public override object Default
		{
			get
			{
				return bt;
			}
		}

		#endregion
	}
	#endregion
}
