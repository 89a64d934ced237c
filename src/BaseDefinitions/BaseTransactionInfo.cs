using System;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Information of a transaction request of a channel.
	/// </summary>
	public abstract class BaseTransactionInfo
	{
	}
}
