using System;
using System.Security;
using System.Text;

using ZenbeFen.BaseDefinitions;

namespace ZenbeFen.Communication.Hart
{
	/// <summary>
	/// Builds the attribute and element frames of the HART communication documents. Each attribute
	/// frame begins with its own separator and escapes its value.
	/// </summary>
	public class CWHartCommXmlConverter : BaseCommXMLConverter
	{
		public static string BuildHARTTagAttributeFrame(string strTag)
		{
			return(BuildAttributeFrame("fdt:tag", strTag));
		}
		public static string BuildHARTPreambleCountAttributeFrame(string strPreambleCount)
		{
			return(BuildAttributeFrame("preambleCount", strPreambleCount));
		}
		public static string BuildHARTPrimaryMasterAttributeFrame(string strPrimaryMaster)
		{
			return(BuildAttributeFrame("primaryMaster", strPrimaryMaster));
		}
		public static string BuildHARTCommunicationReferenceAttributeFrame(string strCommRef)
		{
			return(BuildAttributeFrame("communicationReference", strCommRef));
		}
		public static string BuildHARTShortAddressElementFrame(string strShortAddress)
		{
			return("<ShortAddress" + BuildAttributeFrame("shortAddress", strShortAddress) + "/>");
		}

		/// <summary>
		/// Empty for a null long address; otherwise the five bytes in order manufacturer id, device
		/// type id, address1 to address3.
		/// </summary>
		public static string BuildHARTLongAddressElementFrame(byte[] longAddress)
		{
			StringBuilder longAddressElement = new StringBuilder();
			if(longAddress != null)
			{
				longAddressElement.Append("<LongAddress");
				longAddressElement.Append(BuildAttributeFrame("manufacturerId", longAddress[0].ToString()));
				longAddressElement.Append(BuildAttributeFrame("deviceTypeId", longAddress[1].ToString()));
				longAddressElement.Append(BuildAttributeFrame("address1", longAddress[2].ToString()));
				longAddressElement.Append(BuildAttributeFrame("address2", longAddress[3].ToString()));
				longAddressElement.Append(BuildAttributeFrame("address3", longAddress[4].ToString()));
				longAddressElement.Append("/>");
			}
			return(longAddressElement.ToString());
		}

		private static string BuildAttributeFrame(string strName, string strValue)
		{
			return(" " + strName + "=\"" + SecurityElement.Escape(strValue) + "\"");
		}
	}
}
