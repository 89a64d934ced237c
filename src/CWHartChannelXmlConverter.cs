/*
 * Translates between HART channel XML documents and connection objects. Connect requests become
 * CWHartChannelConnectInfo objects, and communication references are pulled out of disconnect and
 * abort documents by XPath. Connect and disconnect responses are assembled as FDT strings from
 * attribute and element fragments built by CWHartCommXmlConverter. The transaction conversions
 * return null, and AddSchemata registers the HART communication schema from the data path.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using Jigfdt.Fdt100;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Tracer;

namespace ZenbeFen.Communication.Hart
{
	/// <summary>
	/// Summary description for CWHartChannelXmlConverter.
	/// </summary>
	public class CWHartChannelXmlConverter : BaseChannelXMLConverter
	{
		//-----------------------------------------------------------------------
		//	datas
		string _protocolId = BaseFunctions.GetCategoryGUID(BUSCATEGORIES.fdtcoHart);
		/// <summary>
		/// Starts as the HART category GUID and is replaced by whatever protocol id the latest
		/// ConvertConnectRequest received.
		/// </summary>
		public override string ProtocolId{get{return(_protocolId);}}
		//-----------------------------------------------------------------------
		//	methods
		//
		public CWHartChannelXmlConverter() : base()
		{
		}
		public override BaseChannelConnectInfo ConvertConnectRequest (IFdtCommunicationEvents callback, String invokeId,
																	  String protocolId, String strConnectRequest)
		{
			// The CWHartChannelConnectInfo constructor does all the parsing, so malformed numeric
			// attributes surface here as exceptions.
			_protocolId = protocolId;
			BaseChannelConnectInfo connectInfo = new CWHartChannelConnectInfo(callback, invokeId, protocolId, strConnectRequest);
			return (connectInfo);
		}

		public override BaseTransactionInfo ConvertTransactionRequest (String strTransactionRequest)
		{
			return(null);
		}
		public override BaseDisconnectInfo ConvertDisconnectRequest (String strDisconnectRequest)
		{
			return(null);
		}
		public override string GetCommRefInDisconnectRequest(string strXMLDisconnectDoc)
		{
			string	communicationReference = "";
	
			XmlSeeker dataSeeker = new XmlSeeker(strXMLDisconnectDoc);

			// Yields the attribute value, or an empty string when the request has no
			// communicationReference; GetCommRefInAbort works the same way on an Abort element.
			XmlNode xmlNodeDocument = dataSeeker.SelectSingleNode("//x:FDT/x:DisconnectRequest/@communicationReference");

			if(xmlNodeDocument != null)
				communicationReference = xmlNodeDocument.InnerXml;

			return(communicationReference);
		}
		public override String GetCommRefInTransactionRequest (String strTransactionRequest){return(null);}
		public override string GetCommRefInAbort(string strXMLAbortDoc)
		{
			string	communicationReference = "";
	
			XmlSeeker dataSeeker = new XmlSeeker(strXMLAbortDoc);

			XmlNode xmlNodeDocument = dataSeeker.SelectSingleNode("//x:FDT/x:Abort/@communicationReference");

			if(xmlNodeDocument != null)
				communicationReference = xmlNodeDocument.InnerXml;

			return(communicationReference);
		}
		public override String ConvertConnectResponse (BaseChannelConnectInfo connectInfo, bool bSuccess)
		{
			StringBuilder connectResponse = new StringBuilder();
			connectResponse.Append("<?xml version=\"1.0\"?>");
			connectResponse.Append("<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");

			// On success the ConnectResponse carries tag, preamble count, primary master as "1" or
			// "0" and the communication reference as attributes, followed by the long and short
			// address elements; a connectInfo of another type yields an FDT element with no child.
			if(bSuccess)
			{
				if(connectInfo is CWHartChannelConnectInfo)
				{
					CWHartChannelConnectInfo hartConnectInfo = (CWHartChannelConnectInfo)connectInfo;

					connectResponse.Append("<ConnectResponse ");
					connectResponse.Append(CWHartCommXmlConverter.BuildHARTTagAttributeFrame(hartConnectInfo.Tag));
					connectResponse.Append(CWHartCommXmlConverter.BuildHARTPreambleCountAttributeFrame(hartConnectInfo.PreambleCount.ToString()));
					connectResponse.Append(CWHartCommXmlConverter.BuildHARTPrimaryMasterAttributeFrame(hartConnectInfo.PrimaryMaster == true? "1" : "0"));
					connectResponse.Append(CWHartCommXmlConverter.BuildHARTCommunicationReferenceAttributeFrame(hartConnectInfo.CommRef));
					connectResponse.Append(">");
					// LongAddress is null when the connection uses no long address, and that null
					// is passed straight to the element builder.
					connectResponse.Append(CWHartCommXmlConverter.BuildHARTLongAddressElementFrame(hartConnectInfo.LongAddress));
					connectResponse.Append(CWHartCommXmlConverter.BuildHARTShortAddressElementFrame(hartConnectInfo.ShortAddress.ToString()));
					connectResponse.Append("</ConnectResponse>");
				}
			}
			else
			{
				// Failure writes a noConnection CommunicationError in the fdt namespace instead of
				// a response element.
				connectResponse.Append("<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\"/>");
			}

			connectResponse.Append("</FDT>");
			return (connectResponse.ToString());
		}
		public override String ConvertTransactionResponse (BaseTransactionInfo transactionInfo)
		{
			return (null);
		}
		public override String ConvertDisconnectResponse (BaseChannelConnectInfo disconnectInfo, bool bSuccess)
		{
			StringBuilder disconnectResponse = new StringBuilder();
			disconnectResponse.Append("<?xml version=\"1.0\"?>");
			disconnectResponse.Append("<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");

			// The response carries only the communication reference of the given connection info.
			if (bSuccess)
			{
				disconnectResponse.Append("<DisconnectResponse");
				disconnectResponse.Append(CWHartCommXmlConverter.BuildHARTCommunicationReferenceAttributeFrame(disconnectInfo.CommRef));
				disconnectResponse.Append(">");
				disconnectResponse.Append("</DisconnectResponse>"); 
			}
			else
			{
				disconnectResponse.Append("<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\"/>");
			}

			disconnectResponse.Append("</FDT>");
			return (disconnectResponse.ToString());
		}

		public override string AddSchemata(ref System.Xml.Schema.XmlSchemaCollection schemaCollection)
		{
			// Registers the schema under the namespace name FDTHARTCommunicationSchema from the
			// file in DataPath; the returned string is always null.
			schemaCollection.Add( "FDTHARTCommunicationSchema", System.IO.Path.Combine(base.DataPath, "FDTHARTCommunicationSchema.xml"));
			return null;
		}
	}
}
