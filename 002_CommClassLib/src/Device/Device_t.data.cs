/*
 * Parses a device's common settings response held in data into header fields, a list of
 * per-utility settings objects and trailer fields, and sets ErrorMarker to show how parsing ended.
 * First the total size is checked against the declared utility-area length. Then a CRC16 over
 * everything but the last two bytes is compared with those two bytes. Only when both match are the
 * utility records walked, each handed to the settings class chosen by block_subtype and its
 * utility number, before the trailer is read from the end of the area. Any exception is recorded
 * and rethrown rather than returned as false.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using CommClassLib.Utils;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    /// <summary>
    /// Класс описания настроек и свойств устройства
    /// </summary>
    public partial class Device_t
    {
        public partial class CommonDevSettings_nt
        {
            /// <summary>
            /// Метод парса настроек устройства - расплавка массива настроек-ответа
            /// </summary>
            /// <returns>удачность парса</returns>
            public bool TryParse()
            {
                bool parse_res = false;
                try
                {
                    using (MemoryStream ms = new MemoryStream(data))
                    {
                        // Header fields are read in order: 2 version bytes, 1 profile byte, 8 mask
                        // bytes, 8 reserve bytes, 2 CRC bytes, single fault-scenario and location
                        // bytes, then a 16-bit length, 25 bytes in all.
                        dev_version = MemStreamUtils.MemStreamReadUInt16(ms);
                        profile_exe_pa = new t_profile_exe_pa_struct();
                        profile_exe_pa.profile = MemStreamUtils.MemStreamReadByte(ms);
                        profile_exe_pa.pa_bit_mask = new byte[8];
                        for (int i = 0; i < profile_exe_pa.pa_bit_mask.Length; i++)
                        {
                            profile_exe_pa.pa_bit_mask[i] = MemStreamUtils.MemStreamReadByte(ms);
                        }
                        profile_exe_pa.reserve = new byte[8];
                        for (int i = 0; i < profile_exe_pa.reserve.Length; i++)
                        {
                            profile_exe_pa.reserve[i] = MemStreamUtils.MemStreamReadByte(ms);
                        }
                        profile_exe_pa.crc = MemStreamUtils.MemStreamReadUInt16(ms);
                        fault_scenario = MemStreamUtils.MemStreamReadByte(ms);
                        location_in_cbnt = MemStreamUtils.MemStreamReadByte(ms);
                        // The stored length less 2 is taken as the size of the utility-record area
                        // that starts at the current position.
                        data_length = (ushort)(MemStreamUtils.MemStreamReadUInt16(ms) - 2);

                        // The record area runs from this position to context_position +
                        // data_length.
                        long context_position = ms.Position;
                        
                        // Header, record area and the sizes of the three trailer fields must add
                        // up to the whole array. With a one-byte scenario, a four-byte alarm word
                        // and a two-byte CRC, a 40-byte area needs 25 + 40 + 7 = 72 bytes.
                        Calc_data_length = data_length + context_position + Marshal.SizeOf(cmds_process_scenario.GetType()) + Marshal.SizeOf(global_alrm_sett.GetType())
                             + Marshal.SizeOf(Crc.GetType());
                        if (Calc_data_length == data.Length)
                        {
                            // The CRC is the last two bytes in the machine's byte order, compared
                            // with CrcTool.CRC16ArrTable over all the bytes before them.
                            Crc = BitConverter.ToUInt16(data, data.Length - 2);
                            Calc_crc = (ushort)CrcTool.CRC16ArrTable(data, data.Length - 2);
                            if (Calc_crc != Crc)
                            {
                                // On a mismatch no records are read and the trailer fields are
                                // left as they were.
                                ErrorMarker = enum_common_settings_error_marker.CRC_NOTVALID;
                                parse_res = false;
                            }
                            else
                            {
                                // Each record is a utility number byte, a length byte counting
                                // both header bytes, and then length - 2 payload bytes.
                                while (ms.Position < context_position + data_length)
                                {
                                    byte util_num = MemStreamUtils.MemStreamReadByte(ms);
                                    byte length = MemStreamUtils.MemStreamReadByte(ms);
                                    // A zero utility number, or a length of 0 or 255, ends the
                                    // walk. A length of 1 passes this test but gives a payload
                                    // size of -1, so unless the overrun test stops first, the
                                    // allocation throws and the catch block runs.
                                    if (util_num != 0 && length != 255 && length > 0)
                                    {
                                        // Stops when the record would overrun the stream; the test
                                        // adds the full length, two more than the payload still to
                                        // be read.
                                        if (ms.Position + length > ms.Length)
                                        {
                                            break;
                                        }
                                        // This local payload array hides the data field inside
                                        // this block and is passed to the chosen settings class.
                                        byte[] data = new byte[length - 2];
                                        for (int i = 0; i < data.Length; i++)
                                        {
                                            data[i] = MemStreamUtils.MemStreamReadByte(ms);
                                        }
                                        // Records not handled for the current block_subtype are
                                        // skipped. Their payload is already consumed, so the walk
                                        // continues at the next record.
                                        switch (block_subtype)
                                        {
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                                switch ((t_CommonDevUtilityNum)util_num)
                                                {
                                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                                                        // DevProps is passed so the input count can be
                                                        // looked up by utility number.
                                                        InputStateScanSettings_nt_t inp = new InputStateScanSettings_nt_t(util_num, length, data, DevProps);
                                                        BlockUtilitySettingsLst.Add(inp);
                                                        break;
                                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                                                        InputForSelftestSettings_nt_t slftst_inp = new InputForSelftestSettings_nt_t(util_num, length, data);
                                                        BlockUtilitySettingsLst.Add(slftst_inp);
                                                        break;
                                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
                                                        break;
                                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL:
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                                switch ((t_CommonDevUtilityNum)util_num)
                                                {
                                                    case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                                                        // Relay records also need DevProps for the driver
                                                        // count.
                                                        RelayDriverSettings_nt_t rel_drv_stngs = new RelayDriverSettings_nt_t(util_num, length, data, DevProps);
                                                        BlockUtilitySettingsLst.Add(rel_drv_stngs);
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                                switch ((t_CommonDevUtilityNum)util_num)
                                                {
                                                    case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                                                        LpaWorkManagerSettings_nt_t lpa_wrk_mngr = new LpaWorkManagerSettings_nt_t(util_num, length, data);
                                                        BlockUtilitySettingsLst.Add(lpa_wrk_mngr);
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                                switch ((t_CommonDevUtilityNum)util_num)
                                                {
                                                    case t_CommonDevUtilityNum.U_ENUM_ETHERNET_COMM:
                                                        // Ethernet and indicator records are built from the
                                                        // payload alone, like the LPA record.
                                                        ETH_Comm_Settings_nt eth_stngs = new ETH_Comm_Settings_nt(util_num, length, data);
                                                        BlockUtilitySettingsLst.Add(eth_stngs);
                                                        break;
                                                    case t_CommonDevUtilityNum.U_ENUM_FPA_INDI:
                                                        FpaIndiSettings_nt fpa_indi_stgs = new FpaIndiSettings_nt(util_num, length, data);
                                                        BlockUtilitySettingsLst.Add(fpa_indi_stgs);
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                                break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // The trailer is read from the end of the declared area, wherever
                                // the walk stopped; a position past the end is clamped to the last
                                // byte.
                                ms.Position = context_position + data_length;
                                if (ms.Position > ms.Length - 1)
                                {
                                    ms.Position = ms.Length - 1;
                                }
                                // Trailer order is the process scenario byte, then the 32-bit
                                // alarm settings; the CRC bytes after them were read earlier.
                                cmds_process_scenario = MemStreamUtils.MemStreamReadByte(ms);
                                global_alrm_sett = MemStreamUtils.MemStreamReadUInt32(ms);
                                ErrorMarker = enum_common_settings_error_marker.NONE;
                                parse_res = true;
                            }
                        }
                        else
                        {
                            // A size mismatch is reported before any CRC check or record parsing.
                            ErrorMarker = enum_common_settings_error_marker.DATA_LENGTH_NOTVALID;
                            parse_res = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMarker = enum_common_settings_error_marker.ANOTHER_ERROR;
                    parse_res = false;
                    // The marker is set first, so callers catching the exception can still read
                    // it; throw ex restarts the stack trace at this line.
                    throw ex;
                }
                return parse_res;
            }
        }   
    }
}
