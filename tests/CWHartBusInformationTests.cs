/*
 * Tests that CWHartBusInformation moves the bus address and tag between named Parameter elements
 * and the FDT bus information parts of a parameters document, in both directions.
 * AddBusInformation wraps the given Parameter elements in a document that holds an empty
 * fdt:BusInformation node and runs the add step on it. The returned document is then searched for
 * the SlaveAddress and DtmDevice values that were written.
 */
using System;
using System.Xml;
using Xunit;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication.Hart;

namespace ZenbeFen.Communication.Hart.Tests
{
	public class CWHartBusInformationTests
	{
		private const string cstrFDTDataTypesNamespace = "x-schema:FDTDataTypesSchema.xml";

		/// <summary>
		/// xUnit creates a new instance of the test class for each test, so every test starts with
		/// a fresh CWHartBusInformation.
		/// </summary>
		private CWHartBusInformation _busInformation = new CWHartBusInformation();

		private XmlDocument AddBusInformation(string strParameters)
		{
			XmlDocument xmlParameters = new XmlDocument();
			// The fdt prefix is declared on the root so the lookup by the qualified name
			// fdt:BusInformation finds the node; no SlaveAddress is built here, so a test that
			// finds one shows it was added.
			xmlParameters.LoadXml("<DtmParameters xmlns:fdt=\"" + cstrFDTDataTypesNamespace + "\"><DtmDevice><fdt:BusInformation/></DtmDevice>"
								  + strParameters + "</DtmParameters>");
			XmlNode xmlBusInformation = xmlParameters.GetElementsByTagName("fdt:BusInformation")[0];
			_busInformation.AddBusInformationToParameters(ref xmlParameters, xmlBusInformation, null, null, null);
			return(xmlParameters);
		}

		[Fact]
		public void BusAddressAndTagGoFromParametersIntoBusInformation()
		{
			// A bus address of 7 is expected both in the BusAddress property and as slaveAddress
			// "7"; the tag is expected as a namespaced tag attribute on DtmDevice.
			XmlDocument xmlParameters = AddBusInformation("<Parameter name=\"__DDC__BUS_ADDRESS\" value=\"7\"/><Parameter name=\"__DDC__TAG\" value=\"FT-205\"/>");

			Assert.Equal(7, _busInformation.BusAddress);
			Assert.Equal("7", ((XmlElement)xmlParameters.GetElementsByTagName("SlaveAddress")[0]).GetAttribute("slaveAddress"));
			Assert.Equal("FT-205", ((XmlElement)xmlParameters.GetElementsByTagName("DtmDevice")[0]).GetAttribute("tag", cstrFDTDataTypesNamespace));
		}

		[Theory]
		[InlineData("")]
		[InlineData("<Parameter name=\"__DDC__BUS_ADDRESS\" value=\"seven\"/>")]
		public void MissingOrNonNumericBusAddressGivesZero(string strParameters)
		{
			// BusAddress is set to 5 first, so the expected 0 shows that the value is reset and is
			// not a leftover default.
			_busInformation.BusAddress = 5;
			XmlDocument xmlParameters = AddBusInformation(strParameters);

			Assert.Equal(0, _busInformation.BusAddress);
			Assert.Equal("0", ((XmlElement)xmlParameters.GetElementsByTagName("SlaveAddress")[0]).GetAttribute("slaveAddress"));
		}

		[Fact]
		public void BusInformationGoesBackIntoParameters()
		{
			XmlDocument xmlParameters = AddBusInformation("<Parameter name=\"__DDC__TAG\" value=\"FT-205\"/>");
			// Changing slaveAddress to 12 and the tag to LT-300 after the add makes the read-back
			// values differ from the ones that went in.
			xmlParameters.GetElementsByTagName("SlaveAddress")[0].Attributes["slaveAddress"].Value = "12";
			((XmlElement)xmlParameters.GetElementsByTagName("DtmDevice")[0]).SetAttribute("tag", cstrFDTDataTypesNamespace, "LT-300");
			XmlParameters parameters = new XmlParameters(xmlParameters.OuterXml, null, null, null);

			_busInformation.RetrieveBusInformationFromParameters(parameters);

			Assert.Equal(12, _busInformation.BusAddress);
			Assert.Equal("12", parameters.GetParameter(CWHartBusInformation._cstrBusAddressVariableName));
			Assert.Equal("LT-300", parameters.GetParameter(CWHartBusInformation._cstrTagVariableName));
		}
	}
}
