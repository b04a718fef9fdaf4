/*
 * Every virtual member throws through StockError, so a subclass must override each conversion it
 * uses; the null returns are never reached.
 */
using System;

namespace Obvivia.Interfaces.OrderProvider
{
	class XmlTranslator
	{
		void StockError()
		{
			throw new Exception("Conversion of this ENUM type is not supported.");
		}

		public virtual string ConvertToString
		{ get { StockError(); return null; } }

		public virtual object ConvertToObject(string Target)
		{
			StockError();
			return null;
		}

		public virtual object Default
		{ get { StockError(); return null; } }
	}
}
