/*
 * Parses a HART connect request document into channel connection values: short address, tag and
 * short tag, preamble count, master and frame flags, IP endpoint, network id, addressing mode and
 * an optional five-byte long address. All parsing happens in the constructor, which first locates
 * the ConnectRequest element. For the short address, tag and long address it then tries a
 * namespaced XPath and falls back to plain attributes on that element, while the other values come
 * only from attributes. Public getters expose the results, and protected write-only setters let
 * subclasses replace single values; values missing from the document keep their defaults.
 */
using System;
using System.Xml;
using Jigfdt.Fdt100;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Tracer;

namespace ZenbeFen.Communication.Hart
{
	/// <summary>
	/// Connection information of a HART channel, read from a connect request.
	/// </summary>
	public class CWHartChannelConnectInfo : BaseChannelConnectInfo
	{
		/// <summary>
		/// Parsed from the addressingMode attribute by name; the declaration order also gives the
		/// numeric values 0 to 3 that Enum.Parse accepts as text.
		/// </summary>
		public enum AddressingMode
		{
			shortAddress,
			shortTag,
			longTag,
			longAddress
		}

		private byte		_shortAddress;
		/// <summary>
		/// Decides whether LongAddress returns bytes or null; set by the constructor or by
		/// subclasses through LongAddressUsedSet.
		/// </summary>
		private bool		_longAddressUsed = false;
		private byte		_manufacturerId;
		private byte		_deviceTypeId;
		private byte		_longAddress1;
		private byte		_longAddress2;
		private byte		_longAddress3;
		private byte		_preambleCount;
		private	bool		_primaryMaster;
		private	bool		_longFrameRequired;
		private	string		_tag = "";
		private	string		_shortTag = "";
		private	string		_ipAddress;
		private	string		_ipVersion;
		private	uint		_port;
		private	ushort		_networkId;
		/// <summary>
		/// Stays shortAddress unless the request carries an addressingMode attribute.
		/// </summary>
		private AddressingMode	_addressingMode = AddressingMode.shortAddress;

		public byte ShortAddress
		{
			get { return(_shortAddress); }
		}
		protected bool LongAddressUsedSet
		{
			set { _longAddressUsed = value; }
		}

		public byte ManufacturerId
		{
			get{ return(_manufacturerId); }
		}
		protected byte ManufacturerIdSet
		{
			set { _manufacturerId = value; }
		}

		public byte DeviceTypeId
		{
			get{ return(_deviceTypeId); }
		}
		protected byte DeviceTypeIdSet
		{
			set { _deviceTypeId = value; }
		}

		public byte LongAddress1
		{
			get { return(_longAddress1); }
		}
		protected byte LongAddress1Set
		{
			set { _longAddress1 = value; }
		}

		public byte LongAddress2
		{
			get { return(_longAddress2); }
		}
		protected byte LongAddress2Set
		{
			set { _longAddress2 = value; }
		}

		public byte LongAddress3
		{
			get { return(_longAddress3); }
		}
		protected byte LongAddress3Set
		{
			set { _longAddress3 = value; }
		}


		/// <summary>
		/// Builds a new five-byte array on each read, in the order manufacturer id, device type id,
		/// address1, address2, address3; returns null when no long address is in use, even if some
		/// of the bytes are set.
		/// </summary>
		public byte[] LongAddress
		{
			get
			{
				byte[] longAddress = null;
				if(_longAddressUsed)
				{
					longAddress = new byte[5];
					longAddress[0] = _manufacturerId;
					longAddress[1] = _deviceTypeId;
					longAddress[2] = _longAddress1;
					longAddress[3] = _longAddress2;
					longAddress[4] = _longAddress3;
				}
				return(longAddress);
			}
		}

		public byte PreambleCount
		{
			get { return(_preambleCount); }
		}

		public bool PrimaryMaster
		{
			get { return(_primaryMaster); }
		}

		public bool LongFrameRequired
		{
			get { return(_longFrameRequired); }
		}

		public string Tag
		{
			get { return(_tag); }
		}

		public string ShortTag
		{
			get { return(_shortTag); }
		}

		public string IpAddress
		{
			get { return(_ipAddress); }
		}
		protected string IpAddressSet
		{
			set { _ipAddress = value; }
		}

		public string IpVersion
		{
			get { return(_ipVersion); }
		}
		protected string IpVersionSet
		{
			set { _ipVersion = value; }
		}

		public uint Port
		{
			get { return(_port); }
		}
		protected uint PortSet
		{
			set { _port = value; }
		}
		

		public ushort NetworkId
		{
			get { return(_networkId); }
		}
		protected ushort NetworkIdSet
		{
			set { _networkId = value; }
		}

		public AddressingMode CurrentAddressingMode
		{
			get { return(_addressingMode); }
		}
		protected AddressingMode AddressingModeSet
		{
			set { _addressingMode = value; }
		}

		public CWHartChannelConnectInfo(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string strConnectRequestDoc)
										: base(callBack, invokeId, protocolId, strConnectRequestDoc)
		{
			// Each instance gets a fresh GUID string as its communication reference, which the
			// connect response later echoes back.
			CommRef = Guid.NewGuid().ToString();

			XmlSeeker xmlSeeker = new XmlSeeker(strConnectRequestDoc);

			// If the namespaced XPath finds nothing, the FDT element's children are scanned by
			// local name, which matches a ConnectRequest regardless of its namespace; if FDT
			// exists but has no such child, the FDT element itself becomes the source of
			// attributes.
			XmlElement connectRequestElem = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest") as XmlElement;
			if(connectRequestElem == null)
			{
				XmlElement fdtElem = xmlSeeker.SelectSingleNode("//x:FDT") as XmlElement;
				connectRequestElem = fdtElem;
				if (fdtElem != null)
				{
					foreach (XmlNode child in fdtElem.ChildNodes)
					{
						if (child.LocalName == "ConnectRequest")
						{
							connectRequestElem = child as XmlElement;
							break;
						}
					}
				}
			}
			
			// With neither element found, nothing is read and every field keeps its default.
			if(connectRequestElem != null)
			{
				XmlNode xmlNode;

				// Convert.ToByte throws FormatException for non-numeric text and OverflowException
				// above 255, and the constructor does not catch either.
				if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/x:ShortAddress/@shortAddress")) != null)
				{
					_shortAddress = Convert.ToByte(xmlNode.InnerText);
				}
				else
				{
					XmlAttribute shortAddressAttribute = connectRequestElem.Attributes["shortAddress"];
					if(shortAddressAttribute != null)
					{
						_shortAddress = Convert.ToByte(shortAddressAttribute.InnerText);
					}
				}

				// The fdt-namespaced tag wins; a plain longTag attribute is used only when it is
				// missing.
				if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/@fdt:tag")) != null)
				{
					_tag = xmlNode.InnerText;
				}
				else
				{
					XmlAttribute tagAttribute = connectRequestElem.Attributes["longTag"];
					if(tagAttribute != null)
					{
						_tag = tagAttribute.InnerText;
					}
				}

				XmlAttribute shortTagAttribute = connectRequestElem.Attributes["shortTag"];
				if(shortTagAttribute != null)
				{
					_shortTag = shortTagAttribute.InnerText;
				}

				XmlAttribute preambleCountAttribute = connectRequestElem.Attributes["preambleCount"];
				if(preambleCountAttribute != null)
				{
					_preambleCount = Convert.ToByte(preambleCountAttribute.InnerText);
				}

				XmlAttribute primaryMasterAttribute = connectRequestElem.Attributes["primaryMaster"];
				if(primaryMasterAttribute != null)
				{
					// BaseCommXMLConverter.GetBoolean converts the attribute text; a flag whose
					// attribute is absent stays false.
					_primaryMaster = BaseCommXMLConverter.GetBoolean(primaryMasterAttribute.InnerText);
				}

				XmlAttribute longFrameRequiredAttribute = connectRequestElem.Attributes["longFrameRequired"];
				if(longFrameRequiredAttribute != null)
				{
					_longFrameRequired = BaseCommXMLConverter.GetBoolean(longFrameRequiredAttribute.InnerText);
				}

				XmlAttribute ipAddressAttribute = connectRequestElem.Attributes["ipAddress"];
				if(ipAddressAttribute != null)
				{
					_ipAddress = ipAddressAttribute.InnerText;
				}

				XmlAttribute ipVersionAttribute = connectRequestElem.Attributes["ipVersion"];
				if(ipVersionAttribute != null)
				{
					_ipVersion = ipVersionAttribute.InnerText;
				}

				XmlAttribute portAttribute = connectRequestElem.Attributes["port"];
				if(portAttribute != null)
				{
					_port = Convert.ToUInt32(portAttribute.InnerText);
				}
				
				XmlAttribute networkIdAttribute = connectRequestElem.Attributes["networkID"];
				if(networkIdAttribute != null)
				{
					_networkId = Convert.ToUInt16(networkIdAttribute.InnerText);
				}
				
				XmlAttribute addressingModeAttribute = connectRequestElem.Attributes["addressingMode"];
				if(addressingModeAttribute != null)
				{
					// Enum.Parse is case-sensitive here, so "longTag" parses but "LongTag" throws
					// ArgumentException; a numeric string such as "3" yields longAddress.
					_addressingMode = (AddressingMode)Enum.Parse(typeof(AddressingMode), addressingModeAttribute.InnerText);
				}

				// A LongAddress child element marks the long address as used even if all its
				// attributes are missing, in which case all five bytes are 0.
				if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/x:LongAddress")) != null)
				{
					_longAddressUsed = true;

					if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/x:LongAddress/@manufacturerId")) != null)
					{
						_manufacturerId = Convert.ToByte(xmlNode.InnerText);
					}
					if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/x:LongAddress/@deviceTypeId")) != null)
					{
						_deviceTypeId = Convert.ToByte(xmlNode.InnerText);
					}
					if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/x:LongAddress/@address1")) != null)
					{
						_longAddress1 = Convert.ToByte(xmlNode.InnerText);
					}
					if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/x:LongAddress/@address2")) != null)
					{
						_longAddress2 = Convert.ToByte(xmlNode.InnerText);
					}
					if((xmlNode = xmlSeeker.SelectSingleNode("//x:FDT/x:ConnectRequest/x:LongAddress/@address3")) != null)
					{
						_longAddress3 = Convert.ToByte(xmlNode.InnerText);
					}
				}
				else
				{
					// Flat attributes longAddressByte1 to longAddressByte5 map in order onto
					// manufacturer id, device type id and address1 to address3.
					XmlAttribute longAddressByte1Attribute = connectRequestElem.Attributes["longAddressByte1"];
					if(longAddressByte1Attribute != null)
					{
						_manufacturerId = Convert.ToByte(longAddressByte1Attribute.InnerText);
					}

					XmlAttribute longAddressByte2Attribute = connectRequestElem.Attributes["longAddressByte2"];
					if(longAddressByte2Attribute != null)
					{
						_deviceTypeId = Convert.ToByte(longAddressByte2Attribute.InnerText);
					}

					XmlAttribute longAddressByte3Attribute = connectRequestElem.Attributes["longAddressByte3"];
					if(longAddressByte3Attribute != null)
					{
						_longAddress1 = Convert.ToByte(longAddressByte3Attribute.InnerText);
					}

					XmlAttribute longAddressByte4Attribute = connectRequestElem.Attributes["longAddressByte4"];
					if(longAddressByte4Attribute != null)
					{
						_longAddress2 = Convert.ToByte(longAddressByte4Attribute.InnerText);
					}

					XmlAttribute longAddressByte5Attribute = connectRequestElem.Attributes["longAddressByte5"];
					if(longAddressByte5Attribute != null)
					{
						_longAddress3 = Convert.ToByte(longAddressByte5Attribute.InnerText);
					}

					// Here the long address counts as used only if some byte is non-zero:
					// longAddressByte1="17" alone gives LongAddress {17,0,0,0,0}, while all-zero
					// or absent bytes give null.
					_longAddressUsed = _manufacturerId != 0 || _deviceTypeId != 0 || _longAddress1 != 0 || _longAddress2 != 0 || _longAddress3 != 0;
				}
			}
		}
	}
}
