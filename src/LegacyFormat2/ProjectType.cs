namespace Obvivia.Interfaces.OrderProvider.LegacyFormat2
{
	/// <summary>
	/// Describes the type of project that the product is, for example:
	/// 
	/// BoundBook - Paper albums, hard cover contruction, and additional bound
	///             books not fitting any of the other types.
	/// PagePrint - Costom fixed and multi size page prints.
	/// Calendar  - Calendars, including free-standing, table top ... then there's
	///             wall calendar types to - but it would be very odd for user
	///             to order a wall calendar as a single panel with no gutter.
	/// Card      - Card types such as greeting cards.
	/// Other     - Products other than those specified.
	/// </summary>
	public enum ProjectType
	{
		/// <summary>
		/// Has fewer members than the current ProjectType, so values are not directly
		/// interchangeable.
		/// </summary>
		BoundBook, PagePrint,
		Calendar, Card, Other
	}
}
