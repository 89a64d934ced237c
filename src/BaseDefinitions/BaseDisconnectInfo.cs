using System;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Information of a disconnect request of a channel.
	/// </summary>
	public abstract class BaseDisconnectInfo
	{
	}
}
