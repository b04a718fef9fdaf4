using System;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// A generic exception delegate that provides the message from the exception.
	/// </summary>
	/// <param name="Message">The message from the exception.</param>
	internal delegate void MessageEventHandler(String Message);
}
