/*
 * Holds the connect request document and invoke id that each communication connection info keeps
 * from its construction.
 */
using System;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Connection information of a communication.
	/// </summary>
	public abstract class BaseCommConnectInfo
	{
		protected string _strConnectRequestDoc;
		protected string _strInvokeId;

		public BaseCommConnectInfo(string strConnectRequestDoc, string strInvokeId)
		{
			_strConnectRequestDoc	= strConnectRequestDoc;
			_strInvokeId			= strInvokeId;
		}
	}
}
