/*
 * Keeps device properties keyed by one-byte device address. Create decodes an address into a
 * device type and subtype, and builds and stores an entry only for the kinds it supports.
 * GetByDevType collects the stored entries that fall in the address range that
 * Device.Consts.DevAddrs gives for a type and subtype.
 */
using System.Collections.Generic;
using CommClassLib.Utils;
using CommClassLib.Device;

namespace CommClassLib
{
	public class DevicePropertiesDict : Dictionary<byte, Device_t.CommonDevProperties>
	{
		/// <summary>
		/// Only a CCM type, or a COMMON type with FPA, INPUT or OUTPUT subtype, yields properties;
		/// any other address returns null and leaves the dictionary unchanged.
		/// </summary>
		public Device_t.CommonDevProperties Create(byte addr)
		{
			t_cbnt_ntwrk_dev_type type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
			t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
			Device_t.CommonDevProperties dev_props = null;

			switch(type)
			{
				case t_cbnt_ntwrk_dev_type.CCM:
					dev_props = new Device_t.CommonDevProperties(type,subtype);
				break;
				case t_cbnt_ntwrk_dev_type.COMMON:
				{
					switch(subtype)
					{
						case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
							dev_props = new Device_t.CommonDevProperties(type,subtype);
						break;
						case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
							dev_props = new Device_t.CommonDevProperties(type,subtype);
						break;
						case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
							dev_props = new Device_t.CommonDevProperties(type,subtype);
						break;
					}
				}
				break;
			}
			if(dev_props!=null)
			{
				// Indexer assignment replaces an entry already held for this address instead of
				// throwing on a duplicate as Add would.
				this[addr] = dev_props;
			}
			return dev_props;
		}
		public List<Device_t.CommonDevProperties> GetByDevType(t_cbnt_ntwrk_dev_type devType,t_cbnt_ntwrk_dev_subtype devSubtype)
		{
			byte firstAddr = Device.Consts.DevAddrs.FirstByTypeAndSub(devType,devSubtype);
			byte lastAddr = Device.Consts.DevAddrs.LastByTypeAndSub(devType,devSubtype);

			List<Device_t.CommonDevProperties> result = new List<Device_t.CommonDevProperties>();

			// Checks every address from first to last inclusive and skips addresses with no stored
			// entry, so the list holds only created devices in ascending address order. If first
			// exceeds last, the list is empty.
			for(byte i = firstAddr;i<=lastAddr;i++)
			{
				Device_t.CommonDevProperties dev_props;
				if(this.TryGetValue(i,out dev_props))
				{
					result.Add(dev_props);
				}
			}
			return result;
		}
	}
}
