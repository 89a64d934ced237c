using System;
using Jigfdt.Fdt100;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Connection information of a channel, read from a connect request.
	/// </summary>
	public abstract class BaseChannelConnectInfo
	{
		protected IFdtCommunicationEvents _callBack;
		protected string _strInvokeId;
		protected string _strProtocolId;
		protected string _strConnectRequestDoc;
		private string _strCommRef;

		/// <summary>
		/// Communication reference of the connection.
		/// </summary>
		public string CommRef
		{
			get{ return(_strCommRef); }
			set{ _strCommRef = value; }
		}

		public BaseChannelConnectInfo(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string strConnectRequestDoc)
		{
			_callBack				= callBack;
			_strInvokeId			= invokeId;
			_strProtocolId			= protocolId;
			_strConnectRequestDoc	= strConnectRequestDoc;
		}
	}
}
