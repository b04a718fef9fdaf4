namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// A gutter option has the following high-level properties
	/// - a gutter option has a name for displaying in the UI.
	/// - a gutter option has a width, which is used in the page setups.
	/// - a gutter option specifies lay-flat or not, which is used in both page setups and cover window calculations.
	/// </summary>
	public class GutterOption
	{
		public string Name;
		public float Width;
		public bool LayFlat;

		/// <summary>
		/// Width is stored as given. The class does not convert units.
		/// </summary>
		public GutterOption( string NewName, float NewWidth, bool NewLayFlat )
		{
			this.Name = NewName;
			this.Width = NewWidth;
			this.LayFlat = NewLayFlat;
		}

		public override string ToString()
		{
			// Returns only the name, so lists in the UI show the name of the gutter option.
			return this.Name;
		}
	}
}
