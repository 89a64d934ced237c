using System;
using System.Xml;

using ZenbeFen.Tracer;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Parameter document of a device: named parameters in Parameter elements, the slave address
	/// and the FDT tag of the device.
	/// </summary>
	public class XmlParameters
	{
		private const string cstrElementParameter = "Parameter";
		private const string cstrAttributeName = "name";
		private const string cstrAttributeValue = "value";
		private const string cstrElementSlaveAddress = "SlaveAddress";
		private const string cstrAttributeSlaveAddress = "slaveAddress";
		private const string cstrElementDTMDevice = "DtmDevice";
		private const string cstrAttributeTag = "tag";
		private const string cstrFDTDataTypesNamespace = "x-schema:FDTDataTypesSchema.xml";

		private XmlDocument _xmlDocument = new XmlDocument();

		public XmlParameters(string strXml, CWTracer tracer, string strSchemaPath, string strDataPath)
		{
			_xmlDocument.LoadXml(strXml);
		}

		#region public members

		/// <summary>
		/// The slaveAddress of the first SlaveAddress element, null where there is none.
		/// </summary>
		public string SlaveAddress
		{
			get
			{
				XmlElement xmlElement = GetFirstElement(cstrElementSlaveAddress);
				return(xmlElement == null ? null : xmlElement.GetAttribute(cstrAttributeSlaveAddress));
			}
		}

		/// <summary>
		/// The FDT tag of the first DtmDevice element, null where there is none.
		/// </summary>
		public string FDTTag
		{
			get
			{
				XmlElement xmlElement = GetFirstElement(cstrElementDTMDevice);
				return(xmlElement == null ? null : xmlElement.GetAttribute(cstrAttributeTag, cstrFDTDataTypesNamespace));
			}
		}

		/// <summary>
		/// Returns the value of the named parameter, null where there is none.
		/// </summary>
		public string GetParameter(string strName)
		{
			XmlElement xmlParameter = FindParameter(strName);
			return(xmlParameter == null ? null : xmlParameter.GetAttribute(cstrAttributeValue));
		}

		/// <summary>
		/// Changes the value of the named parameter, or appends the parameter to the document element.
		/// </summary>
		public void SetParameter(string strName, string strValue)
		{
			XmlElement xmlParameter = FindParameter(strName);
			if(xmlParameter == null)
			{
				xmlParameter = _xmlDocument.CreateElement(cstrElementParameter);
				xmlParameter.SetAttribute(cstrAttributeName, strName);
				_xmlDocument.DocumentElement.AppendChild(xmlParameter);
			}
			xmlParameter.SetAttribute(cstrAttributeValue, strValue);
		}
		#endregion // public members

		#region private methods

		private XmlElement GetFirstElement(string strElementName)
		{
			XmlNodeList xmlNodes = _xmlDocument.GetElementsByTagName(strElementName);
			return(xmlNodes.Count > 0 ? xmlNodes[0] as XmlElement : null);
		}

		private XmlElement FindParameter(string strName)
		{
			foreach(XmlElement xmlParameter in _xmlDocument.GetElementsByTagName(cstrElementParameter))
			{
				if(xmlParameter.GetAttribute(cstrAttributeName) == strName)
					return(xmlParameter);
			}
			return(null);
		}
		#endregion // private methods
	}
}
