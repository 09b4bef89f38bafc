/*
 * Keeps the per-address settings of digital and HF receiver/transmitter blocks in arrays, one per
 * layout version, and stores the firmware, hardware and supported-link version replies for each
 * device address. Digital blocks are indexed by address minus 52 and HF blocks by address minus
 * 50, into arrays for layout versions 0, 1 and 2. The version recorded in
 * DictBlockStructureVersion for an address picks which array is used. Field setters re-marshal the
 * struct and store a CRC16 over every byte except the last two, and the compare methods drop those
 * two bytes and compare the rest against the read-back (_rd) or written (_wr) copies. HF settings
 * pass through one intermediate struct, dev_rx_hf_settings, which private converters map to and
 * from each transport layout. Version replies are kept in dictionaries only when they parse, and
 * the getters return "N/A" or a default when an address has no entry.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Device.DevDataTypes;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Sets one part of profile_exe_pa for the digital block at _addr, then recomputes its crc;
        /// returns true only when a value was actually stored. DESC takes a boxed byte or a decimal
        /// string, while BIT_MASK and RESERVE take a byte array. Any other value type leaves the
        /// field unchanged and returns false.
        /// </summary>
        public bool SetRxTxDgtlSettingsValue(byte _addr, enum_profile_exe_pa_identity enumViewDescriptor,
            int _index1, int _index2, Object val)
		{
			bool result = false;
			// Digital blocks start at address 52, so address 52 maps to element 0 and address 55
			// to element 3; the byte cast wraps smaller addresses, e.g. 50 becomes 254, which then
			// fails the length test below for shorter arrays.
			byte block = (byte)(_addr - 52);
			// The address is looked up here without a ContainsKey check, so it needs an entry in
			// DictBlockStructureVersion before this call.
			if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
			{
				// The field is written only when the array exists, is long enough for the index
				// and the element's reserve array is not null; otherwise result stays false.
				if (dev_rx_dgtl_v000_settings != null && dev_rx_dgtl_v000_settings.Length > block && dev_rx_dgtl_v000_settings[block].reserve != null)
				{
					switch (enumViewDescriptor)
					{
						case enum_profile_exe_pa_identity.DESC:
					        // A boxed byte passes the Byte? cast, but a boxed int or other numeric
					        // type gives null and is not accepted. A string is parsed straight
					        // into the field: "200" stores 200 and returns true, while "300" or
					        // "abc" returns false and, because TryParse writes 0 on failure, also
					        // sets profile to 0.
					        if ((val as Byte?) != null)
					        {
					            dev_rx_dgtl_v000_settings[block].profile_exe_pa.profile = (byte) val;
					            result = true;
					        }
					        else if ((val as string) != null)
					            result = byte.TryParse((string)val, out dev_rx_dgtl_v000_settings[block].profile_exe_pa.profile);
							break;
						case enum_profile_exe_pa_identity.BIT_MASK:
							if ((val as byte[]) != null) { dev_rx_dgtl_v000_settings[block].profile_exe_pa.pa_bit_mask = (byte[])val; result = true; }
							break;
						case enum_profile_exe_pa_identity.RESERVE:
							if ((val as byte[]) != null) { dev_rx_dgtl_v000_settings[block].profile_exe_pa.reserve = (byte[])val; result = true; }
							break;
					}
				}
				// Пересчитываем контрольную сумму в структуре
				byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[block]);
				// The crc is taken to occupy the last two bytes of the marshalled image, so the
				// CRC16 covers everything before it: a 40-byte image gives a CRC over bytes 0 to
				// 37.
				Array.Resize(ref _temp, _temp.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
				// This runs whether or not a field was stored, so the stored crc follows the
				// current contents after every call.
				dev_rx_dgtl_v000_settings[block].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
			}
			else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
			{
				if (dev_rx_dgtl_v001_settings != null && dev_rx_dgtl_v001_settings.Length > block && dev_rx_dgtl_v001_settings[block].reserve != null)
				{
					switch (enumViewDescriptor)
					{
						case enum_profile_exe_pa_identity.DESC:
							break;
						case enum_profile_exe_pa_identity.BIT_MASK:
							break;
						case enum_profile_exe_pa_identity.RESERVE:
							break;
					}
				}
				// Пересчитываем контрольную сумму в структуре
				byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[block]);
				Array.Resize(ref _temp, _temp.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
				dev_rx_dgtl_v001_settings[block].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
			}
			else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
			{
				// Version 2 uses the same guard and field handling as version 0.
				if (dev_rx_dgtl_v002_settings != null &&
                    dev_rx_dgtl_v002_settings.Length > block &&
                    dev_rx_dgtl_v002_settings[block].reserve != null)
				{
					switch (enumViewDescriptor)
					{
						case enum_profile_exe_pa_identity.DESC:
					        if ((val as Byte?) != null)
					        {
					            dev_rx_dgtl_v002_settings[block].profile_exe_pa.profile = (byte) val;
					            result = true;
					        }
					        else if ((val as string) != null)
					            result = byte.TryParse((string)val, out dev_rx_dgtl_v002_settings[block].profile_exe_pa.profile);
							break;
						case enum_profile_exe_pa_identity.BIT_MASK:
							if ((val as byte[]) != null) { dev_rx_dgtl_v002_settings[block].profile_exe_pa.pa_bit_mask = (byte[])val; result = true; }
							break;
						case enum_profile_exe_pa_identity.RESERVE:
							if ((val as byte[]) != null) { dev_rx_dgtl_v002_settings[block].profile_exe_pa.reserve = (byte[])val; result = true; }
							break;
					}
				}

                // Ставим обоим каналам RxTx режим ведущего (MSTR)
			    for (int i = 0; i < 2; i++)
			    {
			        // Both by_channel entries are forced to S_PDH_MSTR_SLV_CONF_MSTR after the
			        // requested edit, even when the guard above failed, and before the CRC is
			        // computed, so the new crc already covers this value; by_channel needs at
			        // least two elements.
			        dev_rx_dgtl_v002_settings[block].rx_tx_dgtl.by_channel[i].mstr_slv_conf = t_d_ch_mstr_slv_conf.S_PDH_MSTR_SLV_CONF_MSTR;
			    }

				// Пересчитываем контрольную сумму в структуре
				byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[block]);
				Array.Resize(ref _temp, _temp.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
				dev_rx_dgtl_v002_settings[block].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
			}
            return result;
        }

        /// <summary>
        /// Returns the address of every digital RX/TX channel block whose working settings differ
        /// from the read-back copy (_rd) in anything other than the trailing crc bytes. Only
        /// addresses with a DictBlockStructureVersion entry are checked, so an empty list means
        /// either every checked block matches or there are no such blocks.
        /// </summary>
        public List<byte> CompareRxDgtlStructs()
		{
			List<byte> result = new List<byte>();
			// Each address returned here is also used minus 52 as the index into the working and
			// _rd arrays.
			List<byte> addrs = GetAllAddrByTypeAndSubtype(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL);
			for (int i = 0; i < addrs.Count; i++)
			{
				if(DictBlockStructureVersion.ContainsKey(addrs[i]))
				{
					// Both arrays start as three zero bytes; for a version other than 0, 1 or 2
					// they stay that way, are trimmed to one zero byte and compare equal, so that
					// address is never reported.
					byte[] Arr1 = new byte[3], Arr2 = new byte[3];
					if (DictBlockStructureVersion[addrs[i]].GetSpecificSettingsVer() == 0)
					{
						Arr1 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[addrs[i] - 52]);
						Arr2 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings_rd[addrs[i] - 52]);
					}
					else if (DictBlockStructureVersion[addrs[i]].GetSpecificSettingsVer() == 1)
					{
						Arr1 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[addrs[i] - 52]);
						Arr2 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings_rd[addrs[i] - 52]);
					}
					else if (DictBlockStructureVersion[addrs[i]].GetSpecificSettingsVer() == 2)
					{
						Arr1 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[addrs[i] - 52]);
						Arr2 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings_rd[addrs[i] - 52]);
					}
					// Trimming both images means a block whose only difference is a stale crc is
					// not counted as changed.
					Array.Resize(ref Arr1, Arr1.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
					Array.Resize(ref Arr2, Arr2.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
					if (!CommonUtils.ByteArraysAreEqual(Arr1, Arr2))
					{
						result.Add(addrs[i]);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true when the working settings for _addr equal the _wr copy saved by
		/// SaveWrittenRxDgtlSettings, ignoring the trailing crc bytes; an address without a version
		/// entry returns false.
		/// </summary>
		public bool CompareRxDgtlStructsWrRd(byte _addr)
		{
			bool result = false;
			if (DictBlockStructureVersion.ContainsKey(_addr))
			{
				// As in CompareRxDgtlStructs, an unknown version leaves both arrays as equal zero
				// bytes, which here yields true.
				byte[] Arr1 = new byte[3], Arr2 = new byte[3];
				if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
				{
					Arr1 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - 52]);
					Arr2 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings_wr[_addr - 52]);
				}
				else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
				{
					Arr1 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - 52]);
					Arr2 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings_wr[_addr - 52]);
				}
				else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
				{
					Arr1 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - 52]);
					Arr2 = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings_wr[_addr - 52]);
				}
				Array.Resize(ref Arr1, Arr1.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
				Array.Resize(ref Arr2, Arr2.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
				if (CommonUtils.ByteArraysAreEqual(Arr1, Arr2))
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// True for boxed signed or unsigned integers of 8, 16, 32 or 64 bits; null, char, float,
		/// double and decimal give false because each is-test matches only the exact boxed type.
		/// </summary>
		public static bool ObjectTypeIsDigital(Object obj)
		{
			bool result = false;
			if (ObjectTypeIsDigitalSign(obj) || ObjectTypeIsDigitalNoSign(obj))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Matches boxed int, short, sbyte and long only; a boxed byte is covered by
		/// ObjectTypeIsDigitalNoSign instead.
		/// </summary>
		public static bool ObjectTypeIsDigitalSign(Object obj)
		{
			bool result = false;
			if (obj is Int32 ||
				obj is Int16 ||
				obj is SByte ||
				obj is Int64)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Matches boxed uint, ushort, byte and ulong; null gives false.
		/// </summary>
		public static bool ObjectTypeIsDigitalNoSign(Object obj)
		{
			bool result = false;
			if (obj is UInt32 ||
				obj is UInt16 ||
				obj is Byte ||
				obj is UInt64)
			{
				result = true;
			}
			return result;
		}

		public void SaveWrittenRxDgtlSettings()
		{
			// These store marshalled copies of the working arrays, the arrays inside each struct
			// included, so later edits to the working settings do not show up in _wr.
			dev_rx_dgtl_v000_settings_wr = dev_rx_dgtl_v000_settings == null ? null : Array.ConvertAll(dev_rx_dgtl_v000_settings, s => (t_rx_dgtl_settings_struct_v000)CommonUtils.MarshallArrayToStruct(CommonUtils.MarshallStructToArray(s), typeof(t_rx_dgtl_settings_struct_v000)));
			// A null working array gives a null _wr array; these _wr arrays are what
			// CompareRxDgtlStructsWrRd compares against.
			dev_rx_dgtl_v001_settings_wr = dev_rx_dgtl_v001_settings == null ? null : Array.ConvertAll(dev_rx_dgtl_v001_settings, s => (t_rx_dgtl_settings_struct_v001)CommonUtils.MarshallArrayToStruct(CommonUtils.MarshallStructToArray(s), typeof(t_rx_dgtl_settings_struct_v001)));
			dev_rx_dgtl_v002_settings_wr = dev_rx_dgtl_v002_settings == null ? null : Array.ConvertAll(dev_rx_dgtl_v002_settings, s => (t_rx_dgtl_settings_struct_v002)CommonUtils.MarshallArrayToStruct(CommonUtils.MarshallStructToArray(s), typeof(t_rx_dgtl_settings_struct_v002)));
		}

        /// <summary>
        /// Returns the full marshalled image of the working digital settings, crc bytes included,
        /// indexed by address minus 52. No CRC is computed here, so the bytes carry whatever crc a
        /// setter last stored; an unknown version returns a single zero byte.
        /// </summary>
        public byte[] GetRxDgtlSettingsArrayToSent(byte _addr)
        {
            byte[] result = new byte[1];
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                result = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - 52]);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                result = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - 52]);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                result = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - 52]);
            }
            return result;
        }

        /// <summary>
        /// Replaces the whole working struct for _addr with val, which must hold the type for the
        /// recorded version or the cast throws InvalidCastException. The crc inside val is stored
        /// as given, not recomputed, and an address without a version entry is ignored.
        /// </summary>
        public void SetRxDgtlSettingsObj(byte _addr, object val)
        {
            if (DictBlockStructureVersion.ContainsKey(_addr))
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
                {
                    dev_rx_dgtl_v000_settings[_addr - 52] = (t_rx_dgtl_settings_struct_v000) val;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
                {
                    dev_rx_dgtl_v001_settings[_addr - 52] = (t_rx_dgtl_settings_struct_v001) val;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
                {
                    dev_rx_dgtl_v002_settings[_addr - 52] = (t_rx_dgtl_settings_struct_v002) val;
                }
            }
        }

        /// <summary>
        /// Returns the working struct for _addr as an object; a missing address or unknown version
        /// returns a one-byte array instead, so callers have to check the returned type.
        /// </summary>
        public object GetRxDgtlSettingsObj(byte _addr)
        {
            object result = new byte[1];
            if (DictBlockStructureVersion.ContainsKey(_addr))
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
                {
                    result = dev_rx_dgtl_v000_settings[_addr - 52];
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
                {
                    result = dev_rx_dgtl_v001_settings[_addr - 52];
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
                {
                    result = dev_rx_dgtl_v002_settings[_addr - 52];
                }
            }
            return result;
        }

        /// <summary>
        /// Stores the global alarm word and recomputes crc the same way SetRxTxDgtlSettingsValue
        /// does, so value and checksum match. There is no ContainsKey check here, and a version
        /// outside 0 to 2 changes nothing.
        /// </summary>
        public void SetRxDgtlSetGlobalAlarmSettings(byte _addr, uint _global_alrm_sett)
        {
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                dev_rx_dgtl_v000_settings[_addr - 52].global_alrm_sett = _global_alrm_sett;
                byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - 52]);
                Array.Resize(ref _temp, _temp.Length - 2);
                dev_rx_dgtl_v000_settings[_addr - 52].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                dev_rx_dgtl_v001_settings[_addr - 52].global_alrm_sett = _global_alrm_sett;
                byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - 52]);
                Array.Resize(ref _temp, _temp.Length - 2);
                dev_rx_dgtl_v001_settings[_addr - 52].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                dev_rx_dgtl_v002_settings[_addr - 52].global_alrm_sett = _global_alrm_sett;
                byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - 52]);
                Array.Resize(ref _temp, _temp.Length - 2);
                dev_rx_dgtl_v002_settings[_addr - 52].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
            }
        }

        /// <summary>
        /// Follows the same pattern as SetRxDgtlSetGlobalAlarmSettings, but for the
        /// cmds_process_scenario byte; a version outside 0 to 2 changes nothing.
        /// </summary>
        public void SetRxDgtlSetCmdProcessScenario(byte _addr, byte _cmd_process_scenario)
        {
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                // As in the alarm setter, the CRC is recomputed so the stored crc stays valid.
                dev_rx_dgtl_v000_settings[_addr - 52].cmds_process_scenario = _cmd_process_scenario;
                byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[_addr - 52]);
                Array.Resize(ref _temp, _temp.Length - 2);
                dev_rx_dgtl_v000_settings[_addr - 52].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                dev_rx_dgtl_v001_settings[_addr - 52].cmds_process_scenario = _cmd_process_scenario;
                byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[_addr - 52]);
                Array.Resize(ref _temp, _temp.Length - 2);
                dev_rx_dgtl_v001_settings[_addr - 52].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                dev_rx_dgtl_v002_settings[_addr - 52].cmds_process_scenario = _cmd_process_scenario;
                byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[_addr - 52]);
                Array.Resize(ref _temp, _temp.Length - 2);
                dev_rx_dgtl_v002_settings[_addr - 52].crc = (ushort)CrcTool.CRC16ArrTable(_temp, _temp.Length);
            }
        }

        /// <summary>
        /// Reads the alarm word from the array for the recorded version; a version outside 0 to 2
        /// returns 0, which looks the same as a stored zero.
        /// </summary>
        public uint GetRxDgtlSetGlobalAlarmSettings(byte _addr)
        {
            if(DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                return dev_rx_dgtl_v000_settings[_addr - 52].global_alrm_sett;
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                return dev_rx_dgtl_v001_settings[_addr - 52].global_alrm_sett;
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                return dev_rx_dgtl_v002_settings[_addr - 52].global_alrm_sett;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 for a version outside 0 to 2, the same value a stored zero would give.
        /// </summary>
        public byte GetRxDgtlSetCmdProcessScenario(byte _addr)
        {
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                return dev_rx_dgtl_v000_settings[_addr - 52].cmds_process_scenario;
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                return dev_rx_dgtl_v001_settings[_addr - 52].cmds_process_scenario;
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                return dev_rx_dgtl_v002_settings[_addr - 52].cmds_process_scenario;
            }
            else
            {
                return 0;
            }
        }
        public Object GetSettingsValue(object enumViewDescriptor)
		{
			if (enumViewDescriptor is enum_rxtx_dgtl_settings_identity)
			{
			}

			return FIELD_NOT_SUPPORTED;
		}

        /// <summary>
        /// Builds the version 0 transport struct at index from the intermediate struct field by
        /// field, because the two layouts differ. guard_margin_warn goes to guard_margin and
        /// guard_margin_fault goes to permssbl_guard_margin_drop. Fields of the v000 struct not
        /// assigned here keep their old values, and the crc is computed last so it covers the final
        /// image.
        /// </summary>
        private void GetTransportStructV000FromIntermediateStruct(int index)
        {
            dev_rx_hf_v000_settings[index].cmds_process_scenario = dev_rx_hf_settings[index].cmds_process_scenario;
            dev_rx_hf_v000_settings[index].dev_version = dev_rx_hf_settings[index].dev_version;
            dev_rx_hf_v000_settings[index].global_alrm_sett = dev_rx_hf_settings[index].global_alrm_sett;
            dev_rx_hf_v000_settings[index].reserve = dev_rx_hf_settings[index].reserve;

            dev_rx_hf_v000_settings[index].rx_tx_hf.ch_type = dev_rx_hf_settings[index].rx_tx_hf.ch_type;
            dev_rx_hf_v000_settings[index].rx_tx_hf.tx_com_prio = dev_rx_hf_settings[index].rx_tx_hf.tx_com_prio;
            dev_rx_hf_v000_settings[index].rx_tx_hf.frequency_tx = dev_rx_hf_settings[index].rx_tx_hf.frequency_tx;
            dev_rx_hf_v000_settings[index].rx_tx_hf.frequency_rx = dev_rx_hf_settings[index].rx_tx_hf.frequency_rx;
            dev_rx_hf_v000_settings[index].rx_tx_hf.guard_treshold = dev_rx_hf_settings[index].rx_tx_hf.guard_treshold;
            dev_rx_hf_v000_settings[index].rx_tx_hf.tx_com_flags_drtn = dev_rx_hf_settings[index].rx_tx_hf.tx_com_flags_drtn;
            dev_rx_hf_v000_settings[index].rx_tx_hf.transmission_level = dev_rx_hf_settings[index].rx_tx_hf.transmission_level;
            dev_rx_hf_v000_settings[index].rx_tx_hf.frequency_plan_num = dev_rx_hf_settings[index].rx_tx_hf.frequency_plan_num;
            dev_rx_hf_v000_settings[index].rx_tx_hf.ch_type = dev_rx_hf_settings[index].rx_tx_hf.ch_type;
            dev_rx_hf_v000_settings[index].rx_tx_hf.guard_margin = dev_rx_hf_settings[index].rx_tx_hf.guard_margin_warn;
            dev_rx_hf_v000_settings[index].rx_tx_hf.permssbl_guard_margin_drop = dev_rx_hf_settings[index].rx_tx_hf.guard_margin_fault;
            dev_rx_hf_v000_settings[index].rx_tx_hf.rx_guard_pow_sense_lvl = dev_rx_hf_settings[index].rx_tx_hf.rx_guard_pow_sense_lvl;
            dev_rx_hf_v000_settings[index].rx_tx_hf.rx_prg_att = dev_rx_hf_settings[index].rx_tx_hf.rx_prg_att;
            
            // The DSP block is marshalled from s_ex1_dsp_settings and read back as
            // s_ex1_dsp_settings_v000, so its fields are matched by byte position, not by name.
            byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_hf_settings[index].rx_tx_hf.ex1_dsp_settings);
            dev_rx_hf_v000_settings[index].rx_tx_hf.ex1_dsp_settings = (s_ex1_dsp_settings_v000) CommonUtils.MarshallArrayToStruct(_temp, typeof(s_ex1_dsp_settings_v000));
            
            byte[] Arr1 = CommonUtils.MarshallStructToArray(dev_rx_hf_v000_settings[index]);
            Array.Resize(ref Arr1, Arr1.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
            dev_rx_hf_v000_settings[index].crc = (ushort)CrcTool.CRC16ArrTable(Arr1, Arr1.Length);
        }

        /// <summary>
        /// Builds the version 1 struct by cutting profile_exe_pa out of the intermediate image: the
        /// first two bytes are kept, the next SizeOf(profile_exe_pa) bytes are skipped and the rest
        /// follows. With a 100-byte image and a 10-byte block, the result is 90 bytes: bytes 0 and
        /// 1, then source bytes 12 to 99 at positions 2 to 89. The copied crc belongs to the longer
        /// layout, so it is recomputed afterwards.
        /// </summary>
        private void GetTransportStructV001FromIntermediateStruct(int index)
        {
            byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_hf_settings[index]);
            byte[] _destArray = new byte[_temp.Length - Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa)];
            Array.Copy(_temp, _destArray, 2);
            Array.Copy(_temp, 2 + Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa), _destArray, 2, _destArray.Length - 2);
            dev_rx_hf_v001_settings[index] = (t_rx_hf_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_destArray, typeof(t_rx_hf_settings_struct_v001));

            byte[] Arr1 = CommonUtils.MarshallStructToArray(dev_rx_hf_v001_settings[index]);
            Array.Resize(ref Arr1, Arr1.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
            dev_rx_hf_v001_settings[index].crc = (ushort)CrcTool.CRC16ArrTable(Arr1, Arr1.Length);
        }

        /// <summary>
        /// Version 2 has the intermediate layout, so the image is read back unchanged and only the
        /// crc is refreshed.
        /// </summary>
        private void GetTransportStructV002FromIntermediateStruct(int index)
        {
            byte[] _temp = CommonUtils.MarshallStructToArray(dev_rx_hf_settings[index]);
            dev_rx_hf_v002_settings[index] = (t_rx_hf_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_temp, typeof(t_rx_hf_settings_struct_v002));

            byte[] Arr1 = CommonUtils.MarshallStructToArray(dev_rx_hf_v002_settings[index]);
            Array.Resize(ref Arr1, Arr1.Length - 2); // Отдельно проверяем вычисленную для проверки CRC16 и то, что лежит в структуре
            dev_rx_hf_v002_settings[index].crc = (ushort)CrcTool.CRC16ArrTable(Arr1, Arr1.Length);
        }

        /// <summary>
        /// Reverses the version 0 conversion with the same field renames. Intermediate fields not
        /// assigned here, profile_exe_pa included, keep their earlier values.
        /// </summary>
        private void SetIntermediateRxHfStruct(t_rx_hf_settings_struct_v000 source, int index)
        {
            dev_rx_hf_settings[index].cmds_process_scenario = source.cmds_process_scenario;
            dev_rx_hf_settings[index].dev_version = source.dev_version;
            // global_alrm_sett is read from the same field that the reverse conversion writes.
            dev_rx_hf_settings[index].global_alrm_sett = source.global_alrm_sett;
            dev_rx_hf_settings[index].reserve = source.reserve;

            dev_rx_hf_settings[index].rx_tx_hf.ch_type = source.rx_tx_hf.ch_type;
            dev_rx_hf_settings[index].rx_tx_hf.tx_com_prio = source.rx_tx_hf.tx_com_prio;
            dev_rx_hf_settings[index].rx_tx_hf.frequency_tx = source.rx_tx_hf.frequency_tx;
            dev_rx_hf_settings[index].rx_tx_hf.frequency_rx = source.rx_tx_hf.frequency_rx;
            dev_rx_hf_settings[index].rx_tx_hf.guard_treshold = source.rx_tx_hf.guard_treshold;
            dev_rx_hf_settings[index].rx_tx_hf.tx_com_flags_drtn = source.rx_tx_hf.tx_com_flags_drtn;
            dev_rx_hf_settings[index].rx_tx_hf.transmission_level = source.rx_tx_hf.transmission_level;
            dev_rx_hf_settings[index].rx_tx_hf.frequency_plan_num = source.rx_tx_hf.frequency_plan_num;
            dev_rx_hf_settings[index].rx_tx_hf.ch_type = source.rx_tx_hf.ch_type;
            dev_rx_hf_settings[index].rx_tx_hf.guard_margin_warn = source.rx_tx_hf.guard_margin;
            dev_rx_hf_settings[index].rx_tx_hf.guard_margin_fault = source.rx_tx_hf.permssbl_guard_margin_drop;
            dev_rx_hf_settings[index].rx_tx_hf.rx_guard_pow_sense_lvl = source.rx_tx_hf.rx_guard_pow_sense_lvl;
            dev_rx_hf_settings[index].rx_tx_hf.rx_prg_att = source.rx_tx_hf.rx_prg_att;
            // Same byte-position mapping as in the forward conversion, this time back into
            // s_ex1_dsp_settings.
            byte[] _temp = CommonUtils.MarshallStructToArray(source.rx_tx_hf.ex1_dsp_settings);
            dev_rx_hf_settings[index].rx_tx_hf.ex1_dsp_settings = (s_ex1_dsp_settings)CommonUtils.MarshallArrayToStruct(_temp, typeof(s_ex1_dsp_settings));
        }

        /// <summary>
        /// Reverses the version 1 cut by opening a gap of SizeOf(profile_exe_pa) bytes after the
        /// first two bytes, so a 90-byte image with a 10-byte block becomes 100 bytes. The new
        /// array starts zeroed, so profile_exe_pa comes out as zero bytes.
        /// </summary>
        private void SetIntermediateRxHfStruct(t_rx_hf_settings_struct_v001 source, int index)
        {
            byte[] _temp = CommonUtils.MarshallStructToArray(source);
            byte[] _destArray = new byte[_temp.Length + Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa)];
            Array.Copy(_temp, _destArray, 2);
            Array.Copy(_temp, 2, _destArray, 2 + Marshal.SizeOf(dev_rx_hf_settings[index].profile_exe_pa), _temp.Length - 2);
            dev_rx_hf_settings[index] = (t_rxtx_hf_settings_struct)CommonUtils.MarshallArrayToStruct(_destArray, typeof(t_rxtx_hf_settings_struct));
        }

        /// <summary>
        /// Version 2 bytes are read back directly as the intermediate struct.
        /// </summary>
        private void SetIntermediateRxHfStruct(t_rx_hf_settings_struct_v002 source, int index)
        {
            byte[] _temp = CommonUtils.MarshallStructToArray(source);
            dev_rx_hf_settings[index] = (t_rxtx_hf_settings_struct)CommonUtils.MarshallArrayToStruct(_temp, typeof(t_rxtx_hf_settings_struct));
        }

        /// <summary>
        /// HF blocks are indexed by address minus 50, so address 51 maps to element 1. val replaces
        /// the transport struct as given: the crc is not recomputed and dev_rx_hf_settings is not
        /// updated.
        /// </summary>
        public void SetRxHfSettingsObj(byte _addr, object val)
        {
            if (DictBlockStructureVersion.ContainsKey(_addr))
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
                {
                    dev_rx_hf_v000_settings[_addr - 50] = (t_rx_hf_settings_struct_v000)val;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
                {
                    dev_rx_hf_v001_settings[_addr - 50] = (t_rx_hf_settings_struct_v001)val;
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
                {
                    dev_rx_hf_v002_settings[_addr - 50] = (t_rx_hf_settings_struct_v002)val;
                }
            }
        }

        /// <summary>
        /// Returns the stored HF transport struct for the recorded version, or a one-byte array
        /// when the address or version is unknown.
        /// </summary>
        public object GetRxHfSettingsObj(byte _addr)
        {
            object result = new byte[1];
            if (DictBlockStructureVersion.ContainsKey(_addr))
            {
                if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
                {
                    result = dev_rx_hf_v000_settings[_addr - 50];
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
                {
                    result = dev_rx_hf_v001_settings[_addr - 50];
                }
                else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
                {
                    result = dev_rx_hf_v002_settings[_addr - 50];
                }
            }
            return result;
        }

        //// Запись пришедших данных в словарь версий прошивки
        public void FirmwareVersionRead(byte to_device, byte[] data)
        {
            // Only a reply that FirmwareVersion reports as parsed is kept, and it replaces any
            // earlier entry for the address; a reply that fails to parse leaves the old entry in
            // place.
            FirmwareVersion fwVersion = new FirmwareVersion(data);
            if(fwVersion.IsParsed)
            {
                if (BlocksFirmwareDict.ContainsKey(to_device))
                {
                    BlocksFirmwareDict[to_device] = fwVersion;
                }
                else
                {
                    BlocksFirmwareDict.Add(to_device, fwVersion);
                }
            }
        }

        // Очистка словаря полученных версий прошивок
        public void ClearFirmwareDict()
        {
            // After this, IsFirmwareWasRead returns false and the firmware string getters return
            // "N/A" for every address.
            BlocksFirmwareDict.Clear();
        }

        // Проверка на то, считывалась ли версия прошивки у сети с запрашиваемым адресом
        public bool IsFirmwareWasRead(byte to_device)
        {
            return BlocksFirmwareDict.ContainsKey(to_device);
        }

        /// <summary>
        /// An address with no parsed reply gives "N/A"; the two getters below follow the same rule
        /// for their strings.
        /// </summary>
        public string GetFirmwareVerString(byte to_device)
        {
            if (BlocksFirmwareDict.ContainsKey(to_device))
            {
                return BlocksFirmwareDict[to_device].FWstring;
            }
            else return "N/A";
        }

        public string GetOffFirmwareVerString(byte to_device)
        {
            if (BlocksFirmwareDict.ContainsKey(to_device))
            {
                return BlocksFirmwareDict[to_device].OffFWstring;
            }
            else return "N/A";
        }

        public string GetFirmwareBuildFolderString(byte to_device)
        {
            if (BlocksFirmwareDict.ContainsKey(to_device))
            {
                return BlocksFirmwareDict[to_device].BuildFolderString;
            }
            else return "N/A";
        }

        /// <summary>
        /// Looks the address up in the dictionary of Device_t.Instance. When no entry exists, it
        /// compares against a new default FirmwareVersion, so the result then comes from
        /// CompareFirmwareVer on default data.
        /// </summary>
        public int CompareFirmwareVersion(byte addr, string fwstr)
        {
            FirmwareVersion fw;
            Device_t.Instance.BlocksFirmwareDict.TryGetValue(addr, out fw);

            //баг, когда в сети нет устройств, выдает ошибку, поэтому добавил строку
            if (fw == null) fw = new FirmwareVersion();
            return fw.CompareFirmwareVer(fwstr);
        }

        //// Запись пришедших данных в словарь версий аппаратного обеспечения
        public void HardwareVersionRead(byte to_device, byte[] data)
        {
            // Same store-only-when-parsed rule as FirmwareVersionRead, applied to the hardware
            // dictionary.
            HardwareVersion hwVersion = new HardwareVersion(data);
            if(hwVersion.IsParsed)
            {
                if (BlocksHardwareDict.ContainsKey(to_device))
                {
                    BlocksHardwareDict[to_device] = hwVersion;
                }
                else
                {
                    BlocksHardwareDict.Add(to_device, hwVersion);
                }
            }
        }

        // Очистка словаря полученных версий аппаратного обеспечения
        public void ClearHardwareDict()
        {
            BlocksHardwareDict.Clear();
        }

        // Проверка на то, считывалась ли версия аппаратного обеспечения у сети с запрашиваемым адресом
        public bool IsHardwareWasRead(byte to_device)
        {
            // True only after a parsed hardware reply for this address has been stored and not
            // cleared since.
            return BlocksHardwareDict.ContainsKey(to_device);
        }

        /// <summary>
        /// Returns "N/A" for an address with no parsed reply; GetHardwareRendString follows the
        /// same rule.
        /// </summary>
        public string GetHardwareVerString(byte to_device)
        {
            if (BlocksHardwareDict.ContainsKey(to_device))
            {
                return BlocksHardwareDict[to_device].HWVersionString;
            }
            else return "N/A";
        }

        public string GetHardwareRendString(byte to_device)
        {
            if (BlocksHardwareDict.ContainsKey(to_device))
            {
                return BlocksHardwareDict[to_device].HWRenditionString;
            }
            else return "N/A";
        }

        /// <summary>
        /// Returns the parsed hardware version when one is stored. The fallback to the first byte
        /// of saving field 7 in the element at index 1 of BlockLoadedSettingsDict's saving array
        /// runs only when the hardware dictionary is completely empty. If other addresses have
        /// replies but this one does not, the method returns 0.
        /// </summary>
        public byte GetHardwareVersion(byte to_device)
        {
            if (BlocksHardwareDict.ContainsKey(to_device))
            {
                return BlocksHardwareDict[to_device].HWVersion;
            }
            //если в словаре нет значений, попытаться получить их из настроек
            else if (BlocksHardwareDict.Count == 0)
            {
                SavingSettingsClass hardware_settings = (SavingSettingsClass)BlockLoadedSettingsDict[to_device].GetObjectArrayToSaving()[1];
                byte val_version = hardware_settings.SavingFields[7].DataArray[0];
                return val_version;

            }
            else return 0;
        }
        
        /// <summary>
        /// Returns 0 when no reply is stored; unlike GetHardwareVersion, it has no fallback to
        /// loaded settings.
        /// </summary>
        public ushort GetHardwareRendition(byte to_device)
        {
            if (BlocksHardwareDict.ContainsKey(to_device))
            {
                return BlocksHardwareDict[to_device].HWRendition;
            }
            else return 0;
        }

        /// <summary>
        /// A missing address yields a new default HardwareVersion rather than null, so callers can
        /// read its properties directly.
        /// </summary>
        public HardwareVersion GetHardwareVersionItem(byte to_device)
        {
            if (BlocksHardwareDict.ContainsKey(to_device))
            {
                return BlocksHardwareDict[to_device];
            }
            else return new HardwareVersion();
        }

        //// Запись пришедших данных в словарь поддерживаемых версий связи
        public void SupportedLinkVerRead(byte to_device, byte[] data)
        {
            // Same store-only-when-parsed rule as the firmware and hardware replies.
            SupportedLinkVersion slVersion = new SupportedLinkVersion(data);
            if (slVersion.IsParsed)
            {
                if (SupportedLinkVerDict.ContainsKey(to_device))
                {
                    SupportedLinkVerDict[to_device] = slVersion;
                }
                else
                {
                    SupportedLinkVerDict.Add(to_device, slVersion);
                }
            }
        }

        // Очистка словаря полученных версий 
        public void ClearSupportedLinkVerDict()
        {
            // After this, IsSupportedLinkVerWasRead returns false for every address until new
            // replies are parsed.
            SupportedLinkVerDict.Clear();
        }

        // Проверка на то, считывалась ли поддерживаемая версия связи у сети с запрашиваемым адресом
        public bool IsSupportedLinkVerWasRead(byte to_device)
        {
            // True only after a parsed supported-link reply for this address has been stored and
            // not cleared since.
            return SupportedLinkVerDict.ContainsKey(to_device);
        }
    }
}
