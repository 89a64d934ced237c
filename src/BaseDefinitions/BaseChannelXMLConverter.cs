using System;
using System.Xml.Schema;
using Jigfdt.Fdt100;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Base of the converters between the XML documents of a channel and its connection information.
	/// </summary>
	public abstract class BaseChannelXMLConverter
	{
		private string _strDataPath;

		/// <summary>
		/// Folder of the schema files, set by the caller.
		/// </summary>
		public string DataPath
		{
			get{ return(_strDataPath); }
			set{ _strDataPath = value; }
		}

		public abstract string ProtocolId{get;}

		public abstract BaseChannelConnectInfo ConvertConnectRequest(IFdtCommunicationEvents callback, String invokeId,
																	 String protocolId, String strConnectRequest);
		public abstract BaseTransactionInfo ConvertTransactionRequest(String strTransactionRequest);
		public abstract BaseDisconnectInfo ConvertDisconnectRequest(String strDisconnectRequest);
		public abstract string GetCommRefInDisconnectRequest(string strXMLDisconnectDoc);
		public abstract String GetCommRefInTransactionRequest(String strTransactionRequest);
		public abstract string GetCommRefInAbort(string strXMLAbortDoc);
		public abstract String ConvertConnectResponse(BaseChannelConnectInfo connectInfo, bool bSuccess);
		public abstract String ConvertTransactionResponse(BaseTransactionInfo transactionInfo);
		public abstract String ConvertDisconnectResponse(BaseChannelConnectInfo disconnectInfo, bool bSuccess);
		public abstract string AddSchemata(ref XmlSchemaCollection schemaCollection);
	}
}
