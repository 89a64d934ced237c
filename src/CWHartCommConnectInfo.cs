/*
 * Holds the addressing and framing values of one HART communication connection, fixed at
 * construction. One constructor takes only a short address and leaves the long address unused, so
 * LongAddress returns null. The other also takes the five long-address bytes, marks them used and
 * sets LongFrameRequired.
 */
using System;
using Jigfdt.Fdt100;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Tracer;

namespace ZenbeFen.Communication.Hart
{
	/// <summary>
	/// Connection information of a HART communication, with short and optional long address.
	/// </summary>
	public class CWHartCommConnectInfo : BaseCommConnectInfo
	{
		/// <summary>
		/// Set only by the constructors; it decides whether LongAddress returns bytes or null.
		/// </summary>
		private bool _bLongAddressUsed = false;

		private byte _byShortAddress;
		private byte _byManufacturerId;
		private byte _byDeviceTypeId;
		private byte _byLongAddress1;
		private byte _byLongAddress2;
		private byte _byLongAddress3;

		/// <summary>
		/// Preamble count 3, primary master true and an empty tag are defaults that no member of
		/// this class changes.
		/// </summary>
		private byte _byPreambleCount = 3;
		private	bool _bPrimaryMaster	= true;
		private	bool _bLongFrameRequired	= false;
		private	string _strTag = "";

		public byte ShortAddress
		{
			get{ return(_byShortAddress); }
		}
		public byte ManufacturerId
		{
			get{ return(_byManufacturerId); }
		}
		public byte DeviceTypeId
		{
			get{ return(_byDeviceTypeId); }
		}
		public byte LongAddress1
		{
			get{ return(_byLongAddress1); }
		}
		public byte LongAddress2
		{
			get{ return(_byLongAddress2); }
		}
		public byte LongAddress3
		{
			get{ return(_byLongAddress3); }
		}

		/// <summary>
		/// Returns a new array on every read, ordered manufacturer id, device type id, address1 to
		/// address3; it is null for a connection with only a short address.
		/// </summary>
		public byte[] LongAddress
		{
			get
			{
				byte[] byLongAddress = null;
				if(_bLongAddressUsed)
				{
					byLongAddress = new byte[5];
					byLongAddress[0] = _byManufacturerId;
					byLongAddress[1] = _byDeviceTypeId;
					byLongAddress[2] = _byLongAddress1;
					byLongAddress[3] = _byLongAddress2;
					byLongAddress[4] = _byLongAddress3;
				}
				return(byLongAddress);
			}
		}

		public byte PreambleCount
		{
			get{ return(_byPreambleCount); }
		}

		public bool PrimaryMaster
		{
			get{ return(_bPrimaryMaster); }
		}

		public bool LongFrameRequired
		{
			get{ return(_bLongFrameRequired); }
		}

		public string Tag
		{
			get{ return(_strTag); }
		}

		public CWHartCommConnectInfo(byte shortAddress, String strConnectRequestDoc, string strInvokeId)
		: base(strConnectRequestDoc, strInvokeId)
		{
			_bLongAddressUsed	= false;
			_byShortAddress		= shortAddress;
			_bLongFrameRequired = false;
		}

		/// <summary>
		/// Supplying the long address always implies long frames, so LongFrameRequired becomes
		/// true, while the short address is still stored.
		/// </summary>
		public CWHartCommConnectInfo(byte shortAddress, byte byManufacturerId, byte byDeviceTypeId,
									 byte byLongAddress1, byte byLongAddress2, byte byLongAddress3, String strConnectRequestDoc, string strInvokeId)
									 : base(strConnectRequestDoc, strInvokeId)
		{
			_bLongAddressUsed	= true;
			_byShortAddress		= shortAddress;
			_byManufacturerId	= byManufacturerId;
			_byDeviceTypeId		= byDeviceTypeId;
			_byLongAddress1		= byLongAddress1;
			_byLongAddress2		= byLongAddress2;
			_byLongAddress3		= byLongAddress3;
			_bLongFrameRequired = true;
		}
	}
}
