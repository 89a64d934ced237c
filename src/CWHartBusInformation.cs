/*
 * Bridges HART bus information between the parameter XML and the protocol-specific elements.
 * AddBusInformationToParameters reads the bus address and tag variables out of the parameter
 * document, writes a SlaveAddress element into the given bus-information node and puts the tag on
 * the first DtmDevice element. RetrieveBusInformationFromParameters goes the other way, writing
 * the slave address and tag back as variables. Both directions look up variable names through
 * GetVariableMapping, so the mapping keys they pass must match its switch cases.
 */
using System;
using System.Xml;
using Jigfdt.Fdt100;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Tracer;


namespace ZenbeFen.Communication.Hart
{
	public class CWHartBusInformation : BaseBusInformation
	{
		private const string cstrElementSlaveAddress = "SlaveAddress";
		private const string cstrAttributeSlaveAddress = "slaveAddress";
		private const string cstrMapBusAddressId = "BusAddressId";
		public const string _cstrBusAddressVariableName = "__DDC__BUS_ADDRESS";
		private const string cstrMapTagId = "TagId";
		public const string _cstrTagVariableName = "__DDC__TAG";
		private const string cstrParametersXMLElementDTMDevice = "DtmDevice";
		private const string cstrParametersXMLAttributeDTMDevice = "tag";

		public CWHartBusInformation() : base(){}

		#region public methods

		public override void AddProtocolNamespaces(XmlElement xmlFDTRootElement)
		{
		}

		public override void AddBusInformationToParameters(ref XmlDocument xmlParameters, XmlNode xmlBusInformationNode,
														   CWTracer tracer, string strSchemaPath, string strDataPath)
		{
			// Builds an XmlParameters view from the document's text for reading the variables,
			// while the new elements below are written into xmlParameters directly.
			XmlParameters localParameters = new XmlParameters(xmlParameters.InnerXml, tracer, strSchemaPath, strDataPath);

			// read address from parameters
			String address = localParameters.GetParameter(GetVariableMapping(cstrMapBusAddressId));
			// BusAddress stays 0 when the variable is absent or not a valid Int32, such as "abc"
			// or "99999999999", so the SlaveAddress element always gets a number.
			BusAddress = 0; // default value
			if(address != null)
			{
				try
				{
					BusAddress = Convert.ToInt32(address);
				}
				catch
				{
					BusAddress = 0;
				}
			}

			// add 'public' and 'private' elements with their attributes
			XmlElement xmlSlaveAddressElement = xmlParameters.CreateElement(cstrElementSlaveAddress);
			xmlSlaveAddressElement.SetAttribute(cstrAttributeSlaveAddress, BusAddress.ToString());
			xmlBusInformationNode.AppendChild(xmlSlaveAddressElement);

			// read tag from parameters and store it at the device element
			String tag = localParameters.GetParameter(GetVariableMapping(cstrMapTagId));
			XmlNodeList dtmDeviceNodes = xmlParameters.GetElementsByTagName(cstrParametersXMLElementDTMDevice);
			if(dtmDeviceNodes != null && dtmDeviceNodes.Count > 0)
			{
				XmlElement dtmDeviceElement = dtmDeviceNodes[0] as XmlElement;
				if(dtmDeviceElement != null)
				{
					// Only the first DtmDevice element gets the tag, set as a tag attribute in the
					// FDT data types namespace.
					dtmDeviceElement.SetAttribute(cstrParametersXMLAttributeDTMDevice, "x-schema:FDTDataTypesSchema.xml", tag);
				}
			}
		}

		public override void RetrieveBusInformationFromParameters(XmlParameters xmlParameters)
		{
			BusAddress = Convert.ToInt32(xmlParameters.SlaveAddress);
			xmlParameters.SetParameter(GetVariableMapping(cstrMapBusAddressId), BusAddress.ToString());
			xmlParameters.SetParameter(GetVariableMapping(cstrMapTagId), xmlParameters.FDTTag);
		}

		/// <summary>
		/// Returns null for any key other than the two mapping ids.
		/// </summary>
		public override String GetVariableMapping(String strProtocolAttribute)
		{
			string strVarMapping = null;

			switch(strProtocolAttribute)
			{
				case cstrMapBusAddressId:
					strVarMapping = _cstrBusAddressVariableName;
					break;
				case cstrMapTagId:
					strVarMapping = _cstrTagVariableName;
					break;
			}

			return(strVarMapping);
		}
		#endregion // public methods
	}
}
