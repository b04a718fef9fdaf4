/*
 * Legacy window options, with the same members and order as the current WindowOption enum.
 */
namespace Obvivia.Interfaces.OrderProvider.LegacyFormat2
{
	public enum WindowOption
	{
		NotAvailable, Optional,
		Required
	}
}
