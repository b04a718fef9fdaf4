namespace Obvivia.Interfaces.OrderProvider.LegacyFormat1
{
	/// <summary>
	/// If specified, determines whether the end user can request a
	/// personalized cover.  Required means that the personalized cover
	/// is mandatory.  Available means that the option is offered but
	/// not mandator.  NotAvailable means that the option is not offered.
	/// </summary>
	public enum PersonalizedCoverOption
	{
		/// <summary>
		/// Order sets the numeric values; legacy data may rely on them.
		/// </summary>
		NotAvailable, Available,
		Required
	}

	/// <summary>
	/// Determines the type of product.
	/// </summary>
	public enum ProductType
	{
		/// <summary>
		/// Member order fixes numeric values; appending new members keeps old values stable.
		/// </summary>
		FixedPagePrint, CustomPagePrint,
		Photobook
	}
}
