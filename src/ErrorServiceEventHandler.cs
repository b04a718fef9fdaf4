using System;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Delegate for services.
	/// </summary>
	/// <param name="ex">The exception itself.</param>
	internal delegate void ErrorServiceEventHandler(Exception ex);
}
