/*
 * Runs the HART channel converter and bus information end to end on two input files and prints
 * each result to the console. Main checks that exactly two arguments are given and turns any
 * exception from Run into an error message and exit code 1. Run first reads the connect request
 * into connection info and builds a connect response, a communication connect info, disconnect and
 * abort frames and a disconnect response from it. It then loads the schemata from the Data folder
 * beside the program. Finally it writes bus information into the parameters document and reads it
 * back through XmlParameters.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication.Hart;

namespace ZenbeFen.Communication.Hart.Example
{
	/// <summary>
	/// Does the caller's part: runs each job of the HART converter and bus information on a connect
	/// request file and a parameters file, and prints the results.
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			// Any count other than two prints the usage line and returns 1 before any file is
			// opened.
			if(args.Length != 2)
			{
				Console.Error.WriteLine("usage: Example <connect request file> <parameters file>");
				return(1);
			}
			try
			{
				Run(args[0], args[1]);
			}
			catch(Exception exception)
			{
				// Only the message is printed, so file, XML and conversion failures all end the
				// same way, with exit code 1.
				Console.Error.WriteLine("error: " + exception.Message);
				return(1);
			}
			return(0);
		}

		private static void Run(string strConnectRequestFile, string strParametersFile)
		{
			// connect request to connection info and connect response
			string strConnectRequest = File.ReadAllText(strConnectRequestFile);
			CWHartChannelXmlConverter converter = new CWHartChannelXmlConverter();
			// The callback is null and the invoke id is fixed at "1"; the protocol id is taken
			// from the converter's own ProtocolId.
			CWHartChannelConnectInfo connectInfo = (CWHartChannelConnectInfo)converter.ConvertConnectRequest(null, "1",
																	converter.ProtocolId, strConnectRequest);
			// LongAddress may be null, which FormatBytes prints as "null" and the branch below
			// uses to choose a constructor.
			byte[] longAddress = connectInfo.LongAddress;
			Console.WriteLine("ShortAddress: " + connectInfo.ShortAddress + ", LongAddress: " + FormatBytes(longAddress)
							  + ", Tag: " + connectInfo.Tag + ", PreambleCount: " + connectInfo.PreambleCount);
			Console.WriteLine("ConnectResponse: " + converter.ConvertConnectResponse(connectInfo, true));

			// communication connect info
			CWHartCommConnectInfo commConnectInfo;
			// The array is indexed up to 4, so a non-null long address needs at least five bytes;
			// the CWHartCommConnectInfo test shows these five come back in the same order.
			if(longAddress != null)
				commConnectInfo = new CWHartCommConnectInfo(connectInfo.ShortAddress, longAddress[0], longAddress[1], longAddress[2],
															longAddress[3], longAddress[4], strConnectRequest, "1");
			else
				commConnectInfo = new CWHartCommConnectInfo(connectInfo.ShortAddress, strConnectRequest, "1");
			// With the short-address constructor LongAddress stays null.
			Console.WriteLine("CommConnectInfo LongAddress: " + FormatBytes(commConnectInfo.LongAddress)
							  + ", LongFrameRequired: " + commConnectInfo.LongFrameRequired);

			// disconnect and abort
			string strFDTFrame = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\"><{0} communicationReference=\"" + connectInfo.CommRef + "\"/></FDT>";
			// String.Format puts the element name at {0}, so one template serves both
			// DisconnectRequest and Abort, each carrying the reference that the connect request
			// produced.
			Console.WriteLine("DisconnectRequest reference: " + converter.GetCommRefInDisconnectRequest(String.Format(strFDTFrame, "DisconnectRequest")));
			Console.WriteLine("Abort reference: " + converter.GetCommRefInAbort(String.Format(strFDTFrame, "Abort")));
			Console.WriteLine("DisconnectResponse: " + converter.ConvertDisconnectResponse(connectInfo, true));

			// schemata
			XmlSchemaCollection schemaCollection = new XmlSchemaCollection();
			// DataPath has to be set before AddSchemata, because it names the folder of the schema
			// files; here that is the Data folder next to the running assembly.
			converter.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
			// The collection is passed by ref, and the printed Contains check shows whether the
			// HART schema was added to it.
			converter.AddSchemata(ref schemaCollection);
			Console.WriteLine("Schema FDTHARTCommunicationSchema in collection: " + schemaCollection.Contains("FDTHARTCommunicationSchema"));

			// bus information
			XmlDocument xmlParameters = new XmlDocument();
			xmlParameters.Load(strParametersFile);
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlParameters.NameTable);
			// The fdt prefix binds the FDT data types namespace for the XPath below; a file whose
			// BusInformation element uses another namespace URI gives a null node here.
			namespaceManager.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
			CWHartBusInformation busInformation = new CWHartBusInformation();
			// Tracer, schema path and data path are passed as null; only the document and the bus
			// information node are used by this call.
			busInformation.AddBusInformationToParameters(ref xmlParameters, xmlParameters.SelectSingleNode("//fdt:BusInformation", namespaceManager),
														 null, null, null);
			Console.WriteLine("Parameters: " + xmlParameters.OuterXml);

			// The parameters are parsed again from the updated document's text, so the read-back
			// sees the SlaveAddress and tag that were just written.
			XmlParameters parameters = new XmlParameters(xmlParameters.OuterXml, null, null, null);
			busInformation.RetrieveBusInformationFromParameters(parameters);
			Console.WriteLine("BusAddress: " + busInformation.BusAddress
							  + ", " + CWHartBusInformation._cstrBusAddressVariableName + ": " + parameters.GetParameter(CWHartBusInformation._cstrBusAddressVariableName)
							  + ", " + CWHartBusInformation._cstrTagVariableName + ": " + parameters.GetParameter(CWHartBusInformation._cstrTagVariableName));
		}

		private static string FormatBytes(byte[] bytes)
		{
			// BitConverter gives hyphen-separated hex, so the bytes 38 and 6 print as 26-06.
			return(bytes == null ? "null" : BitConverter.ToString(bytes));
		}
	}
}
