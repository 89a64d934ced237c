using System;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Base of the converters that build the XML frames of a communication protocol.
	/// </summary>
	public abstract class BaseCommXMLConverter
	{
		/// <summary>
		/// "1" or "true" in any case is true, anything else false.
		/// </summary>
		public static bool GetBoolean(string strValue)
		{
			return(strValue == "1" || String.Equals(strValue, "true", StringComparison.OrdinalIgnoreCase));
		}
	}
}
