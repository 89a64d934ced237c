using System;
using System.Xml;

using ZenbeFen.Tracer;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Maps the bus address and tag of a protocol between the device's parameters and the FDT bus
	/// information.
	/// </summary>
	public abstract class BaseBusInformation
	{
		private int _busAddress;

		public int BusAddress
		{
			get{ return(_busAddress); }
			set{ _busAddress = value; }
		}

		public abstract void AddProtocolNamespaces(XmlElement xmlFDTRootElement);
		public abstract void AddBusInformationToParameters(ref XmlDocument xmlParameters, XmlNode xmlBusInformationNode,
														   CWTracer tracer, string strSchemaPath, string strDataPath);
		public abstract void RetrieveBusInformationFromParameters(XmlParameters xmlParameters);
		public abstract String GetVariableMapping(String strProtocolAttribute);
	}
}
