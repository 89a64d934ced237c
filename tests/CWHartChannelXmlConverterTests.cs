/*
 * Tests CWHartChannelXmlConverter on whole FDT documents. They cover reading connect requests in
 * the HART form and in a flat-attribute form, rejecting a short address that does not fit, and
 * building connect and disconnect responses and error frames. Parse loads a response and selects
 * one element with x bound to the HART communication namespace and fdt to the FDT data types
 * namespace, so checks go by namespace rather than by the prefixes the converter writes. The
 * schemata test needs the Data folder beside the test assembly.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Xunit;

using ZenbeFen.Communication.Hart;

namespace ZenbeFen.Communication.Hart.Tests
{
	public class CWHartChannelXmlConverterTests
	{
		/// <summary>
		/// The same text that BaseFunctions returns for the HART bus category.
		/// </summary>
		private const string cstrHartProtocolId = "036D1498-387B-11D4-86E1-00E0987270B9";
		private const string cstrFDTOpen = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
		/// <summary>
		/// The tag holds an escaped ampersand, so the expected Tag "PT&amp;101" shows the value is
		/// unescaped on reading; the response test parses it back, so it must be escaped again on
		/// writing. primaryMaster "TRUE" in upper case and longFrameRequired "1" are both expected
		/// to read as true.
		/// </summary>
		private const string cstrHartRequest = cstrFDTOpen
			+ "<ConnectRequest fdt:tag=\"PT&amp;101\" preambleCount=\"5\" primaryMaster=\"TRUE\" longFrameRequired=\"1\">"
			+ "<ShortAddress shortAddress=\"3\"/>"
			+ "<LongAddress manufacturerId=\"38\" deviceTypeId=\"6\" address1=\"1\" address2=\"2\" address3=\"200\"/>"
			+ "</ConnectRequest></FDT>";

		private CWHartChannelXmlConverter _converter = new CWHartChannelXmlConverter();

		private CWHartChannelConnectInfo Connect(string strConnectRequest)
		{
			// The callback is null and the invoke id is "1", as in the example program.
			return((CWHartChannelConnectInfo)_converter.ConvertConnectRequest(null, "1", _converter.ProtocolId, strConnectRequest));
		}

		private XmlElement Parse(string strXml, string strXPath)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(strXml);
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
			namespaceManager.AddNamespace("x", "x-schema:FDTHARTCommunicationSchema.xml");
			namespaceManager.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
			// Returns null when the path matches nothing or matches a node that is not an element.
			return(xmlDocument.SelectSingleNode(strXPath, namespaceManager) as XmlElement);
		}

		[Fact]
		public void ConnectRequestInHartFormIsRead()
		{
			CWHartChannelConnectInfo connectInfo = Connect(cstrHartRequest);

			Assert.Equal(3, connectInfo.ShortAddress);
			Assert.Equal("PT&101", connectInfo.Tag);
			Assert.Equal(5, connectInfo.PreambleCount);
			Assert.True(connectInfo.PrimaryMaster);
			Assert.True(connectInfo.LongFrameRequired);
			Assert.Equal(new byte[] { 38, 6, 1, 2, 200 }, connectInfo.LongAddress);
			Assert.False(String.IsNullOrEmpty(connectInfo.CommRef));
		}

		[Fact]
		public void ConnectRequestWithPlainAttributesInOtherNamespaceIsRead()
		{
			// The ConnectRequest sits in another default namespace and carries every value as a
			// plain attribute. The expected results show that these attributes are still read,
			// that longTag becomes Tag, and that primaryMaster "yes" reads as false.
			CWHartChannelConnectInfo connectInfo = Connect(cstrFDTOpen + "<ConnectRequest xmlns=\"urn:other\" shortAddress=\"9\""
				+ " longTag=\"LONG\" shortTag=\"SHORT\" ipAddress=\"10.0.0.1\" ipVersion=\"4\" port=\"5094\" networkID=\"2\""
				+ " addressingMode=\"longTag\" primaryMaster=\"yes\" longAddressByte1=\"1\" longAddressByte2=\"2\""
				+ " longAddressByte3=\"3\" longAddressByte4=\"4\" longAddressByte5=\"5\"/></FDT>");

			Assert.Equal(9, connectInfo.ShortAddress);
			Assert.Equal("LONG", connectInfo.Tag);
			Assert.Equal("SHORT", connectInfo.ShortTag);
			Assert.Equal("10.0.0.1", connectInfo.IpAddress);
			Assert.Equal("4", connectInfo.IpVersion);
			// Port is unsigned, hence the literal 5094u.
			Assert.Equal(5094u, connectInfo.Port);
			Assert.Equal(2, connectInfo.NetworkId);
			Assert.Equal(CWHartChannelConnectInfo.AddressingMode.longTag, connectInfo.CurrentAddressingMode);
			Assert.False(connectInfo.PrimaryMaster);
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, connectInfo.LongAddress);
		}

		[Fact]
		public void ShortAddressOutOfRangeThrows()
		{
			// 300 is beyond a byte's 255, and the OverflowException is expected to come out of
			// ConvertConnectRequest.
			Assert.Throws<OverflowException>(() => Connect(cstrFDTOpen + "<ConnectRequest><ShortAddress shortAddress=\"300\"/></ConnectRequest></FDT>"));
		}

		[Fact]
		public void ConnectResponseCarriesTheConnection()
		{
			CWHartChannelConnectInfo connectInfo = Connect(cstrHartRequest);

			// On success the response carries the tag, the preamble count, primaryMaster as "1",
			// the communication reference, and both address elements as children.
			XmlElement response = Parse(_converter.ConvertConnectResponse(connectInfo, true), "/x:FDT/x:ConnectResponse");
			Assert.Equal("PT&101", response.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml"));
			Assert.Equal("5", response.GetAttribute("preambleCount"));
			Assert.Equal("1", response.GetAttribute("primaryMaster"));
			Assert.Equal(connectInfo.CommRef, response.GetAttribute("communicationReference"));
			Assert.Equal("200", ((XmlElement)response["LongAddress"]).GetAttribute("address3"));
			Assert.Equal("3", ((XmlElement)response["ShortAddress"]).GetAttribute("shortAddress"));

			// A request with only a short address gives no LongAddress child and primaryMaster
			// "0".
			connectInfo = Connect(cstrFDTOpen + "<ConnectRequest><ShortAddress shortAddress=\"4\"/></ConnectRequest></FDT>");
			response = Parse(_converter.ConvertConnectResponse(connectInfo, true), "/x:FDT/x:ConnectResponse");
			Assert.Null(response["LongAddress"]);
			Assert.Equal("0", response.GetAttribute("primaryMaster"));
			Assert.Equal("4", ((XmlElement)response["ShortAddress"]).GetAttribute("shortAddress"));

			// On failure the FDT element holds an FDT data types CommunicationError with the value
			// noConnection in place of a ConnectResponse.
			XmlElement error = Parse(_converter.ConvertConnectResponse(connectInfo, false), "/x:FDT/fdt:CommunicationError");
			Assert.Equal("noConnection", error.GetAttribute("communicationError"));
		}

		[Fact]
		public void DisconnectResponseCarriesTheCommunicationReference()
		{
			CWHartChannelConnectInfo connectInfo = Connect(cstrHartRequest);

			XmlElement response = Parse(_converter.ConvertDisconnectResponse(connectInfo, true), "/x:FDT/x:DisconnectResponse");
			Assert.Equal(connectInfo.CommRef, response.GetAttribute("communicationReference"));
			XmlElement error = Parse(_converter.ConvertDisconnectResponse(connectInfo, false), "/x:FDT/fdt:CommunicationError");
			Assert.Equal("noConnection", error.GetAttribute("communicationError"));
		}

		[Fact]
		public void CommunicationReferenceIsReadFromDisconnectRequestAndAbort()
		{
			Assert.Equal("ref-1", _converter.GetCommRefInDisconnectRequest(cstrFDTOpen + "<DisconnectRequest communicationReference=\"ref-1\"/></FDT>"));
			Assert.Equal("ref-2", _converter.GetCommRefInAbort(cstrFDTOpen + "<Abort communicationReference=\"ref-2\"/></FDT>"));
			// A missing communicationReference attribute gives the empty string, not null.
			Assert.Equal("", _converter.GetCommRefInDisconnectRequest(cstrFDTOpen + "<DisconnectRequest/></FDT>"));
			Assert.Equal("", _converter.GetCommRefInAbort(cstrFDTOpen + "<Abort/></FDT>"));
		}

		[Fact]
		public void ProtocolIdIsHartBeforeAnyRequest()
		{
			// A fresh converter is used, so the value cannot come from an earlier
			// ConvertConnectRequest.
			Assert.Equal(cstrHartProtocolId, new CWHartChannelXmlConverter().ProtocolId);
		}

		[Fact]
		public void AddSchemataAddsTheHartSchema()
		{
#pragma warning disable CS0618
			// XmlSchemaCollection is obsolete, hence the suppressed warning; the test expects
			// AddSchemata to return null and the collection to hold the HART schema afterwards.
			XmlSchemaCollection schemaCollection = new XmlSchemaCollection();
#pragma warning restore CS0618
			_converter.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");

			Assert.Null(_converter.AddSchemata(ref schemaCollection));
			Assert.True(schemaCollection.Contains("FDTHARTCommunicationSchema"));
		}
	}
}
