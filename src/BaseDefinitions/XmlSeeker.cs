using System;
using System.Xml;

namespace ZenbeFen.BaseDefinitions
{
	/// <summary>
	/// Loads an XML document and selects its nodes by XPath, with prefix x for the namespace of
	/// the document element and fdt for the FDT data types.
	/// </summary>
	public class XmlSeeker
	{
		private const string cstrFDTDataTypesNamespace = "x-schema:FDTDataTypesSchema.xml";

		private XmlDocument _xmlDocument = new XmlDocument();
		private XmlNamespaceManager _xmlNamespaceManager;

		public XmlSeeker(string strXml)
		{
			_xmlDocument.LoadXml(strXml);
			_xmlNamespaceManager = new XmlNamespaceManager(_xmlDocument.NameTable);
			_xmlNamespaceManager.AddNamespace("x", _xmlDocument.DocumentElement.NamespaceURI);
			_xmlNamespaceManager.AddNamespace("fdt", cstrFDTDataTypesNamespace);
		}

		/// <summary>
		/// Returns null where nothing matches.
		/// </summary>
		public XmlNode SelectSingleNode(string strXPath)
		{
			return(_xmlDocument.SelectSingleNode(strXPath, _xmlNamespaceManager));
		}
	}
}
