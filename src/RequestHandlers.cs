using System.Windows.Forms;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// A delegate for a request custom event.
	/// </summary>
	/// <param name="Host">The invoking user control that initiated the request.</param>
	public delegate void RequestCustomHandler (Control Host);

	/// <summary>
	/// A delegate for the request update event.
	/// </summary>
	/// <param name="Host">The invoking user control that initiated the request.</param>
	/// <param name="ForceUpdate">Whether the pricing and custom services should be updated without a user action.</param>
	public delegate void RequestUpdateHandler (Control Host, bool ForceUpdate);
}
