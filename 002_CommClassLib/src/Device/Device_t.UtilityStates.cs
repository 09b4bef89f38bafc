/*
 * Decodes and encodes the per-utility state records of a device. The constructors that take a
 * payload store the utility number, length and raw bytes, then call TryParse and keep its result
 * in isParsed. The classes that carry input or LED counts first look up the entry with the same
 * UtilityNum in CommonDevProperties.BlockUtilityPropertiesLst, and those counts set array sizes
 * and bitmask widths of 1, 2, 4 or 8 bytes. ToArray writes UtilityNum and Length as 16-bit values,
 * then the fields in the order TryParse reads them. The classes do not agree on what Length means:
 * some constructors subtract 2 and compare the payload with it directly, while others keep the
 * given length and subtract the header sizes inside TryParse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    #region Классы дополнительных состояний
    public partial class Device_t
    {
        public partial class InputVolCntrlStates_t : UtilityStates
        {
            /// <summary>
            /// Decodes data into a new InputVolCntrlScan_state. The layout is one flag byte per
            /// input, one UInt16 voltage per input, the UInt16 source voltage, an error bitmask
            /// whose width follows the input count, and one vol_source_flags byte. With 4 inputs
            /// that is 4 + 8 + 2 + 1 + 1 = 16 bytes. If a read throws, the new state object has
            /// already replaced the old one and keeps whatever was read before the failure.
            /// </summary>
            public override bool TryParse()
            {

                bool res = false;

                // Here Length counts the header as well. The payload must be Length minus the
                // marshalled sizes of Length's and UtilityNum's types, and a payload that is too
                // short or too long is rejected before anything is read.
                if ((data != null) && (data.Length == (Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))))
                {
                    try
                    {
                        using (MemoryStream stream = new MemoryStream(data))
                        {
                            InputVolCntrlScan_state = new t_inputs_vol_cntrl_state();

                            // Both arrays are sized from inputs_for_vol_cntrl_amnt, which must be
                            // set before TryParse runs. With a count of 0 they are empty, and only
                            // 2 + 1 + 1 = 4 bytes are read.
                            InputVolCntrlScan_state.inputs_flags = new byte[inputs_for_vol_cntrl_amnt];

                            InputVolCntrlScan_state.inputs_voltage = new UInt16[inputs_for_vol_cntrl_amnt];

                            // All the flags come before all the voltages; they are not interleaved
                            // per input, and ToArray keeps the same order.
                            for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                            {
                                InputVolCntrlScan_state.inputs_flags[i] = Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }

                            for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                            {
                                InputVolCntrlScan_state.inputs_voltage[i] = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                            }

                            InputVolCntrlScan_state.source_voltage = Utils.MemStreamUtils.MemStreamReadUInt16(stream);

                            // The bitmask holds one bit per input, rounded up to a whole field: 8
                            // or fewer inputs use a byte, 9 to 16 use a UInt16 and 17 to 32 use a
                            // UInt32. For example, 12 inputs read 2 bytes.
                            if (inputs_for_vol_cntrl_amnt < 9)//8
                            {
                                InputVolCntrlScan_state.inputs_vol_err_bin_indi = Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }
                            else if (inputs_for_vol_cntrl_amnt < 17)//16
                            {
                                InputVolCntrlScan_state.inputs_vol_err_bin_indi = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                            }
                            else if (inputs_for_vol_cntrl_amnt < 33)//32
                            {
                                InputVolCntrlScan_state.inputs_vol_err_bin_indi = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                            }

                             // This flags byte is the last field of the payload.
                             InputVolCntrlScan_state.vol_source_flags = Utils.MemStreamUtils.MemStreamReadByte(stream);

                        }

                        res = true;
                    }
                    catch (Exception ex)
                    {
                        // The exception is dropped, so callers learn of the failure only through
                        // the false result.
                        res = false;
                    }
                }

                return res;
            }



            /// <summary>
            /// Builds the 16-bit UtilityNum, the 16-bit Length and then the state fields. The
            /// buffer is Length plus the marshalled sizes of Length's and UtilityNum's types and
            /// starts zeroed, so any byte not written stays 0. InputVolCntrlScan_state must already
            /// hold arrays with inputs_for_vol_cntrl_amnt entries.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] result = new byte[Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];

                int pos = 0;

                try
                {
                    // BitConverter uses the machine's byte order, so on a little-endian host the
                    // low byte comes first. The Int16 cast makes each header value exactly 2
                    // bytes.
                    byte[] bytes = BitConverter.GetBytes((Int16)UtilityNum);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes((Int16)Length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                    {
                        result[pos] = InputVolCntrlScan_state.inputs_flags[i];
                        pos += 1;
                    }

                    for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                    {
                        bytes = BitConverter.GetBytes(InputVolCntrlScan_state.inputs_voltage[i]);
                        bytes.CopyTo(result, pos);
                        pos += bytes.Length;
                    }

                    bytes = BitConverter.GetBytes((UInt16)InputVolCntrlScan_state.source_voltage);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    // GetBytes returns the full width of the bitmask's type. The resize below cuts
                    // it to the width TryParse reads. Array.Resize keeps the leading bytes, which
                    // on a little-endian host are the low-order ones, so bits above the chosen
                    // width are dropped.
                    bytes = BitConverter.GetBytes(InputVolCntrlScan_state.inputs_vol_err_bin_indi);

                    int bytes_to_bin_ind_len;
                    // These widths are 1, 2 and 4 bytes, the same as TryParse reads.
                    if (inputs_for_vol_cntrl_amnt < 9)//8
                    {
                        bytes_to_bin_ind_len = 1;
                    }
                    else if (inputs_for_vol_cntrl_amnt < 17)//16
                    {
                        bytes_to_bin_ind_len = 2;
                    }
                    else
                    {
                        bytes_to_bin_ind_len = 4;
                    }

                    Array.Resize(ref bytes, bytes_to_bin_ind_len);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    // vol_source_flags is written as a single byte, as TryParse reads it.
                    bytes = new byte[] { (byte)InputVolCntrlScan_state.vol_source_flags };
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                }
                catch
                {
                    // On any failure a message box is shown and the partly written buffer is still
                    // returned, so the result alone does not show that the conversion failed.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return result;
            }

            /// <summary>
            /// Returns the instance's Length, which under this class's TryParse check includes the
            /// header. The other classes' static GetLength return a marshalled struct size instead.
            /// </summary>
            public int GetLength()
            {
                int length = Length;
                return length;
            }

        }

        /// <summary>
        /// Holds the system power control state: a UInt32 millivolt reading followed by a one-byte
        /// state code, 5 payload bytes in all.
        /// </summary>
        public class SysPwrCntrlStates_t : UtilityStates
        {
            /// <summary>
            /// Each constructor sets this once. It is readonly, so a later call to TryParse can
            /// refresh SysCntrlPwrState but not this flag.
            /// </summary>
            readonly public bool isParsed = false;

            public t_sys_cntrl_pwr_state SysCntrlPwrState;

            public SysPwrCntrlStates_t(byte _util_num,byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                // The incoming length includes 2 header bytes, so Length keeps only the payload
                // size: _length 7 gives Length 5. A value below 2 wraps in the byte cast, so 1
                // becomes 255.
                Length = (byte)(_length - 2);
                data = _data;

                // Parsing happens at construction, and SysCntrlPwrState is filled only when
                // isParsed is true.
                isParsed = TryParse();
            }

            /// <summary>
            /// Builds a default record for utility 1 with 0 mV, PWR_OK and no raw data. It marks
            /// itself parsed, although nothing was read.
            /// </summary>
            public SysPwrCntrlStates_t()
            {
                UtilityNum = 1;
                // Unlike the payload constructor, this Length adds 2 to the struct's marshalled
                // size, so it includes the header bytes.
                Length = (byte)(Marshal.SizeOf(typeof(t_sys_cntrl_pwr_state)) + 2);

                SysCntrlPwrState = new t_sys_cntrl_pwr_state();

                SysCntrlPwrState.voltage_in_mV = 0;
                SysCntrlPwrState.state = SysPwrState_TypeDef.PWR_OK;

                data = null;

                isParsed = true;
            }

            /// <summary>
            /// The payload must be exactly Length bytes. The state byte is cast to
            /// SysPwrState_TypeDef without checking that it names a defined member, so unknown
            /// codes pass through as raw values.
            /// </summary>
            public override bool TryParse()
            {
                bool res = false;

                if ((data != null) && (data.Length == Length))
                {
                    try
                    {
                        using (MemoryStream stream = new MemoryStream(data))
                        {

                            SysCntrlPwrState = new t_sys_cntrl_pwr_state();

                            SysCntrlPwrState.voltage_in_mV = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                            SysCntrlPwrState.state = (SysPwrState_TypeDef)Utils.MemStreamUtils.MemStreamReadByte(stream);
                        }

                        res = true;
                    }
                    catch (Exception ex)
                    {
                        res = false;
                    }
                }

                return res;
            }



            /// <summary>
            /// Writes the two 16-bit header values, the 4-byte voltage and the state byte, in the
            /// order TryParse reads them. The rest of the buffer stays zero.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] result = new byte[Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];

                int pos = 0;

                try
                {
                    byte[] bytes = BitConverter.GetBytes((Int16)UtilityNum);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes((Int16)Length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(SysCntrlPwrState.voltage_in_mV);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    // The state code is written as a single byte, as it is parsed.
                    bytes = new byte[] { (byte)SysCntrlPwrState.state };

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return result;
            }

            /// <summary>
            /// Depends only on the struct type, not on any instance's Length or data.
            /// </summary>
            public static int GetLength()
            {
                int length = Marshal.SizeOf<t_sys_cntrl_pwr_state>(default(t_sys_cntrl_pwr_state));
                return length;
            }

        }

        /// <summary>
        /// Pack = 1 leaves no padding between the sequential fields in marshalled form. The eight
        /// floats and two uints alone take 40 bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_lpa_work_manager_state
        {
            public float U_0; //В
            public float U_in; //В
            public float U_LPA; //В
            public float I_LPA; //А
            public float R_LPA; //Ом
            public float U_LF; //В
            public float I_LF; //А
            public float R_LF; //Ом
            public uint Freq; //Гц
            public uint Tempr; //°С.
            public lpa_tx_state_e TX_state;
            public lpa_state_e State;
            public UInt16 Flags;
            public LfMode mode;       // текущий режим работы НЧ выхода первой гарнитуры. LF_MODE_COMMON_EARPHONE - Работаем. LF_MODE_SPECIAL_DEVICE - используем как выход НЧ

            //Возвращаем массив признаков, описывающий биты в Flags
            public bool[] GetBoolFlags()
            {
                // Flags is a UInt16, so the array has 2 * 8 = 16 entries, and entry i reflects bit
                // i. For example, Flags 0x0005 gives true at entries 0 and 2 and false at the
                // rest.
                bool[] result = new bool[Marshal.SizeOf(Flags.GetType()) * 8];

                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = ((Flags & (1 << i)) != 0);
                }
                return result;
            }

        }




        /// <summary>
        /// Holds the LPA work manager state. Unlike the power and FPA classes, its constructor
        /// keeps the given length unchanged, so Length must equal the payload size itself.
        /// </summary>
        public class LpaWorkManagerStates_t : UtilityStates
        {
            public t_lpa_work_manager_state LPA_Work_Manager_state;

            public LpaWorkManagerStates_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                // No header bytes are subtracted here. TryParse then requires data.Length to equal
                // this value, so a length that counts header bytes causes the payload to be
                // rejected.
                Length = (byte)(_length);
                data = _data;

                isParsed = TryParse();
            }

            /// <summary>
            /// This is declared after the constructor, but field initializers run before any
            /// constructor body, so the value assigned in the constructor is the one that remains.
            /// </summary>
            readonly public bool isParsed = false;

            /// <summary>
            /// Reads eight floats, Freq and Tempr as UInt32, TX_state and State as single bytes and
            /// Flags as a UInt16, 44 bytes in all. The length check happens before any read.
            /// </summary>
            public override bool TryParse()
            {
                bool res = false;

                if ((data != null) && (data.Length == Length))
                {
                    try
                    {
                        using (MemoryStream stream = new MemoryStream(data))
                        {

                            LPA_Work_Manager_state = new t_lpa_work_manager_state();

                            LPA_Work_Manager_state.U_0 = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.U_in = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.U_LPA = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.I_LPA = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.R_LPA = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.U_LF = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.I_LF = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.R_LF = Utils.MemStreamUtils.MemStreamReadFloat(stream);
                            LPA_Work_Manager_state.Freq = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                            LPA_Work_Manager_state.Tempr = Utils.MemStreamUtils.MemStreamReadUInt32(stream);

                            LPA_Work_Manager_state.TX_state = (lpa_tx_state_e)Utils.MemStreamUtils.MemStreamReadByte(stream);
                            LPA_Work_Manager_state.State = (lpa_state_e)Utils.MemStreamUtils.MemStreamReadByte(stream);
                            LPA_Work_Manager_state.Flags = Utils.MemStreamUtils.MemStreamReadUInt16(stream);

                            // mode is optional. A 44-byte payload leaves it at LfMode's zero
                            // value; otherwise the next byte becomes the mode and any bytes after
                            // it are ignored.
                            if (stream.Position < stream.Length)
                            {
                                LPA_Work_Manager_state.mode = (LfMode)Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }
                        }

                        res = true;
                    }
                    catch (Exception ex)
                    {
                        res = false;
                    }
                }

                return res;
            }



            /// <summary>
            /// Writes the header and then every field in TryParse's order. The mode byte is always
            /// written, so the output has 45 payload bytes even when the input had 44.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] result = new byte[Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];

                int pos = 0;

                try
                {
                    byte[] bytes = BitConverter.GetBytes((Int16)UtilityNum);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes((Int16)Length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    // Each float becomes its 4-byte IEEE 754 form in the machine's byte order,
                    // matching what MemStreamReadFloat read.
                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.U_0);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.U_in);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.U_LPA);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.I_LPA);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.R_LPA);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.U_LF);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.I_LF);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.R_LF);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.Freq);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.Tempr);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    // TX_state, State and mode are each written as 1 byte, as TryParse reads
                    // them.
                    bytes = new byte[] { (byte)LPA_Work_Manager_state.TX_state };
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = new byte[] { (byte)LPA_Work_Manager_state.State };
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(LPA_Work_Manager_state.Flags);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = new byte[] { (byte)LPA_Work_Manager_state.mode };
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return result;
            }

            public static int GetLength()
            {
                int length = Marshal.SizeOf<t_fpa_indi_state>(default(t_fpa_indi_state));
                return length;
            }

        }


        /// <summary>
        /// Holds the FPA indicator driver state. Its field widths depend on the RX and TX LED
        /// counts in the properties entry that has the same utility number.
        /// </summary>
        public class FpaIndiDriverStates_t : UtilityStates
        {
            readonly public bool isParsed = false;

            public t_fpa_indi_state FPA_Indi_driver_state;

            /// <summary>
            /// Kept so that TryParse can find the matching FpaIndiDriverProps_t entry. It is set
            /// only by the constructor, before the first parse.
            /// </summary>
            private CommonDevProperties DevProperties;

            /// <summary>
            /// The two LED counts are copied from the properties during TryParse and stay 0 until a
            /// parse finds those properties. ToArray uses them to choose field widths.
            /// </summary>
            public byte rx_cmd_leds_amnt;

            public byte tx_cmd_leds_amnt;

            public FpaIndiDriverStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                // The length given to the constructor includes 2 header bytes, as in
                // SysPwrCntrlStates_t, so the payload must be exactly Length bytes.
                Length = (byte)(_length - 2);
                data = _data;
                DevProperties = _dev_properties;

                // A null _dev_properties throws here. An empty property list skips parsing and
                // leaves isParsed false.
                if (DevProperties.BlockUtilityPropertiesLst.Count > 0)
                    isParsed = TryParse();

            }
            public override bool TryParse()
            {
                bool res = false;

                if ((data != null) && (data.Length == Length))
                {
                    try
                    {
                        // Matches on UtilityNum; List.Find returns the first matching entry, or
                        // null when none matches.
                        Predicate<UtilityProperties> findBlock = (UtilityProperties p) => { return p.UtilityNum == UtilityNum; };

                        // The explicit cast throws InvalidCastException when the matching entry is
                        // another UtilityProperties type, and the catch below turns that into
                        // false.
                        FpaIndiDriverProps_t driverProps = (FpaIndiDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(findBlock);

                        // When the entry is missing or not parsed, this block is skipped but res
                        // still becomes true below, and FPA_Indi_driver_state and both counts keep
                        // their earlier values.
                        if ((driverProps != null) && (driverProps.is_parsed))
                        {
                            rx_cmd_leds_amnt = driverProps.FPA_Indi_driver_props.rx_cmd_leds_amnt;
                            tx_cmd_leds_amnt = driverProps.FPA_Indi_driver_props.tx_cmd_leds_amnt;

                            using (MemoryStream stream = new MemoryStream(data))
                            {
                                FPA_Indi_driver_state = new t_fpa_indi_state();

                                // Each of the four masks is 1, 2, 4 or 8 bytes wide for counts up
                                // to 8, 16, 32 or 64. tx_cmds and disp_tx_cmds follow the TX
                                // count, and rx_cmds and disp_rx_cmds follow the RX count. With 12
                                // TX and 6 RX LEDs the payload is 2 + 1 + 2 + 1 + 1 + 1 + 4 + 4 =
                                // 16 bytes.
                                if (tx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.tx_cmds = Utils.MemStreamUtils.MemStreamReadByte(stream);
                                }
                                else if (tx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.tx_cmds = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                                }
                                else if (tx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.tx_cmds = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                                }
                                else if (tx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.tx_cmds = Utils.MemStreamUtils.MemStreamReadUInt64(stream);
                                }

                                if (rx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.rx_cmds = Utils.MemStreamUtils.MemStreamReadByte(stream);
                                }
                                else if (rx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.rx_cmds = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                                }
                                else if (rx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.rx_cmds = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                                }
                                else if (rx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.rx_cmds = Utils.MemStreamUtils.MemStreamReadUInt64(stream);
                                }

                                if (tx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = Utils.MemStreamUtils.MemStreamReadByte(stream);
                                }
                                else if (tx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                                }
                                else if (tx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                                }
                                else if (tx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.disp_tx_cmds = Utils.MemStreamUtils.MemStreamReadUInt64(stream);
                                }

                                if (rx_cmd_leds_amnt < 9)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = Utils.MemStreamUtils.MemStreamReadByte(stream);
                                }
                                else if (rx_cmd_leds_amnt < 17)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                                }
                                else if (rx_cmd_leds_amnt < 33)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                                }
                                else if (rx_cmd_leds_amnt < 65)
                                {
                                    FPA_Indi_driver_state.disp_rx_cmds = Utils.MemStreamUtils.MemStreamReadUInt64(stream);
                                }

                                // After the four masks come the two single bytes, then the two
                                // UInt32 values.
                                FPA_Indi_driver_state.tx_cf = Utils.MemStreamUtils.MemStreamReadByte(stream);
                                FPA_Indi_driver_state.rx_cf = Utils.MemStreamUtils.MemStreamReadByte(stream);

                                FPA_Indi_driver_state.device_state = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                                FPA_Indi_driver_state.com_keys = Utils.MemStreamUtils.MemStreamReadUInt32(stream);

                            }
                        }

                        res = true;
                    }
                    catch (Exception ex)
                    {
                        res = false;
                    }
                }

                return res;

            }


        /// <summary>
        /// Follows TryParse's layout: the header, the four masks cut to their count-based widths,
        /// the two single bytes and the two UInt32 values. It relies on the LED counts set by a
        /// TryParse that found its properties; while both are still 0, every mask is written as 1
        /// byte.
        /// </summary>
        public override byte[] ToArray()
            {
                byte[] result = new byte[Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];

                int pos = 0;

                try
                {
                    byte[] bytes = BitConverter.GetBytes((Int16)UtilityNum);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes((Int16)Length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    // Array.Resize keeps the leading bytes of the GetBytes output, so on a
                    // little-endian host a mask written at 2 bytes keeps its low 16 bits. The
                    // three masks that follow use the same width rule.
                    bytes = BitConverter.GetBytes(FPA_Indi_driver_state.tx_cmds);

                    int bytes_to_bin_ind_length;
                    // The widths here are 1, 2, 4 or 8 bytes, the same as TryParse uses.
                    if (tx_cmd_leds_amnt < 9)//8
                    {
                        bytes_to_bin_ind_length = 1;
                    }
                    else if (tx_cmd_leds_amnt < 17)//16
                    {
                        bytes_to_bin_ind_length = 2;
                    }
                    else if (tx_cmd_leds_amnt < 33)//32
                    {
                        bytes_to_bin_ind_length = 4;
                    }
                    else
                    {
                        bytes_to_bin_ind_length = 8;
                    }

                    Array.Resize(ref bytes, bytes_to_bin_ind_length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(FPA_Indi_driver_state.rx_cmds);

                    if (rx_cmd_leds_amnt < 9)//8
                    {
                        bytes_to_bin_ind_length = 1;
                    }
                    else if (rx_cmd_leds_amnt < 17)//16
                    {
                        bytes_to_bin_ind_length = 2;
                    }
                    else if (rx_cmd_leds_amnt < 33)//32
                    {
                        bytes_to_bin_ind_length = 4;
                    }
                    else
                    {
                        bytes_to_bin_ind_length = 8;
                    }

                    Array.Resize(ref bytes, bytes_to_bin_ind_length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(FPA_Indi_driver_state.disp_tx_cmds);

                    if (tx_cmd_leds_amnt < 9)//8
                    {
                        bytes_to_bin_ind_length = 1;
                    }
                    else if (tx_cmd_leds_amnt < 17)//16
                    {
                        bytes_to_bin_ind_length = 2;
                    }
                    else if (tx_cmd_leds_amnt < 33)//32
                    {
                        bytes_to_bin_ind_length = 4;
                    }
                    else
                    {
                        bytes_to_bin_ind_length = 8;
                    }

                    Array.Resize(ref bytes, bytes_to_bin_ind_length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(FPA_Indi_driver_state.disp_rx_cmds);

                    if (rx_cmd_leds_amnt < 9)//8
                    {
                        bytes_to_bin_ind_length = 1;
                    }
                    else if (rx_cmd_leds_amnt < 17)//16
                    {
                        bytes_to_bin_ind_length = 2;
                    }
                    else if (rx_cmd_leds_amnt < 33)//32
                    {
                        bytes_to_bin_ind_length = 4;
                    }
                    else
                    {
                        bytes_to_bin_ind_length = 8;
                    }

                    Array.Resize(ref bytes, bytes_to_bin_ind_length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    result[pos++] = FPA_Indi_driver_state.tx_cf;
                    result[pos++] = FPA_Indi_driver_state.rx_cf;

                    bytes = BitConverter.GetBytes(FPA_Indi_driver_state.device_state);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes(FPA_Indi_driver_state.com_keys);
                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return result;
            }

            /// <summary>
            /// Depends only on the struct type, not on the LED counts or Length.
            /// </summary>
            public static int GetLength()
            {
                int length = Marshal.SizeOf<t_fpa_indi_state>(default(t_fpa_indi_state));
                return length;
            }

        }

        /// <summary>
        /// Holds the per-input self-test state. The input count comes from the matching
        /// InputForSelftestProps_t entry and must be known before parsing or building defaults.
        /// </summary>
        public class InputForSelftestStates_t : UtilityStates
        {
            public t_input_for_selftest_state InputForSelftest_state;

            private InputForSelftestProps_t Properties;

            public byte inputs_for_selftest_amnt;

            /// <summary>
            /// UtilityNum must be set before the call, because the search matches on it. On success
            /// the entry and its input count are stored and the method returns true; a missing or
            /// unparsed entry returns false and changes nothing. A matching entry of another type
            /// makes the cast throw, and nothing here catches that.
            /// </summary>
            private bool SetProperties(CommonDevProperties _dev_properties)
            {

                Predicate<UtilityProperties> findBlock = (UtilityProperties p) => { return p.UtilityNum == UtilityNum; };

                InputForSelftestProps_t inputForSelftestProps = (InputForSelftestProps_t)_dev_properties.BlockUtilityPropertiesLst.Find(findBlock);

                if ((inputForSelftestProps != null) && (inputForSelftestProps.is_parsed))
                {
                    Properties = inputForSelftestProps;
                    inputs_for_selftest_amnt = inputForSelftestProps.InputForSelftest_prop.inputs_for_selftest_amnt;
                    return true;
                }
                else
                    return false;

            }

            readonly public bool isParsed = false;

            public InputForSelftestStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                // Length is kept as given, and TryParse subtracts the header sizes from it, so for
                // this class Length includes the header.
                Length = (byte)(_length);
                data = _data;

                // Without matching properties, TryParse is not run and isParsed stays false.
                if (SetProperties(_dev_properties))
                    isParsed = TryParse();
            }

            /// <summary>
            /// Builds a default state for utility 10: every flag 5, every error counter 0, the
            /// bitmask 0 and no raw data. If no properties match, the arrays are never created, yet
            /// isParsed is still set to true.
            /// </summary>
            public InputForSelftestStates_t(CommonDevProperties _dev_properties)
            {
                UtilityNum = 10;

                Length = (byte)(Marshal.SizeOf(typeof(t_input_for_selftest_state)) + 2);


                if (SetProperties(_dev_properties))
                {
                    InputForSelftest_state = new t_input_for_selftest_state();

                    InputForSelftest_state.flags = new byte[inputs_for_selftest_amnt];
                    for (int i = 0; i < inputs_for_selftest_amnt; i++)
                    {
                        InputForSelftest_state.flags[i] = 5;
                    }

                    InputForSelftest_state.err_cnt = new byte[inputs_for_selftest_amnt];
                    for (int i = 0; i < inputs_for_selftest_amnt; i++)
                    {
                        InputForSelftest_state.err_cnt[i] = 0;
                    }


                    InputForSelftest_state.binary_err_indi = 0;
                }

                data = null;

                isParsed = true;
            }

            /// <summary>
            /// The payload is N flag bytes, N error-counter bytes and a bitmask of 1, 2 or 4 bytes
            /// for N up to 8, 16 or 32, where N is inputs_for_selftest_amnt. For N = 6 that is 6 +
            /// 6 + 1 = 13 bytes, so Length must be 13 plus the header sizes.
            /// </summary>
            public override bool TryParse()
            {
                bool res = false;

                if ((data != null) && (data.Length == (Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))))
                {
                    try
                    {
                        using (MemoryStream stream = new MemoryStream(data))
                        {
                            InputForSelftest_state = new t_input_for_selftest_state();

                            InputForSelftest_state.flags = new byte[inputs_for_selftest_amnt];

                            for (int i = 0; i < inputs_for_selftest_amnt; i++)
                            {
                                InputForSelftest_state.flags[i] = Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }

                            InputForSelftest_state.err_cnt = new byte[inputs_for_selftest_amnt];

                            for (int i = 0; i < inputs_for_selftest_amnt; i++)
                            {
                                InputForSelftest_state.err_cnt[i] = Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }
                            
                            if (inputs_for_selftest_amnt < 9)//8
                            {
                                InputForSelftest_state.binary_err_indi = Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }
                            else if (inputs_for_selftest_amnt < 17)//16
                            {
                                InputForSelftest_state.binary_err_indi = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                            }
                            else if (inputs_for_selftest_amnt < 33)//32
                            {
                                InputForSelftest_state.binary_err_indi = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                            }


                        }

                        res = true;
                    }
                    catch (Exception ex)
                    {
                        res = false;
                    }
                }

                return res;
            }



            /// <summary>
            /// Writes the header, the two arrays and the bitmask. Both arrays must hold at least
            /// inputs_for_selftest_amnt entries, which holds after a TryParse or a default
            /// construction that found properties; otherwise the indexing throws and the catch
            /// shows the message.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] result = new byte[Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];

                int pos = 0;

                try
                {
                    byte[] bytes = BitConverter.GetBytes((Int16)UtilityNum);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    bytes = BitConverter.GetBytes((Int16)Length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                    // The flags are written first and then err_cnt, in the layout that TryParse
                    // reads.
                    for (int i=0;i< inputs_for_selftest_amnt;i++)
                    {
                        result[pos] = InputForSelftest_state.flags[i];
                        pos += 1;
                    }

                    for (int i=0;i< inputs_for_selftest_amnt;i++)
                    {
                        result[pos] = InputForSelftest_state.err_cnt[i];
                        pos += 1;
                    }

                    // The bitmask's GetBytes output is cut to the width TryParse reads, keeping
                    // the leading bytes; on a little-endian host these are the low-order bits.
                    bytes = BitConverter.GetBytes(InputForSelftest_state.binary_err_indi);

                    int bytes_to_bin_ind_length;
                    if (inputs_for_selftest_amnt < 9)//8
                    {
                        bytes_to_bin_ind_length = 1;
                    }
                    else if(inputs_for_selftest_amnt < 17)//16
                    {
                        bytes_to_bin_ind_length = 2;
                    }
                    else
                    {
                        bytes_to_bin_ind_length = 4;
                    }

                    Array.Resize(ref bytes, bytes_to_bin_ind_length);

                    bytes.CopyTo(result, pos);
                    pos += bytes.Length;

                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return result;
            }

            /// <summary>
            /// Returns the instance's Length, which for this class includes the header bytes.
            /// </summary>
            public int GetLength()
            {
                int length = Length;
                return length;
            }

        }


        public partial class InputStateScanStates_t : UtilityStates
        {
            /// <summary>
            /// The flags array in this struct has one entry per scanned input, and the count is set
            /// by SetProperties.
            /// </summary>
            public t_input_state_scan_state InputStateScan_state;

            private InputStateScanProps_t Properties;

            public byte inputs_for_state_scan_amnt;

            /// <summary>
            /// Works like the self-test lookup: it matches on UtilityNum, so that value must
            /// already be set. It returns false and changes nothing when the entry is missing or
            /// unparsed, and the cast throws when the entry has another type.
            /// </summary>
            private bool SetProperties(CommonDevProperties _dev_properties)
            {

                Predicate<UtilityProperties> findBlock = (UtilityProperties p) =>  { return p.UtilityNum == UtilityNum; };

                InputStateScanProps_t inputStateScanProps = (InputStateScanProps_t)_dev_properties.BlockUtilityPropertiesLst.Find(findBlock);

                if ((inputStateScanProps != null) && (inputStateScanProps.is_parsed))
                {
                    Properties = inputStateScanProps;
                    inputs_for_state_scan_amnt = inputStateScanProps.InputStateScan_prop.inputs_for_state_scan_amnt;
                    return true;
                }
                else
                    return false;

            }

            readonly public bool isParsed = false;

            public InputStateScanStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                // Length is kept as given; TryParse subtracts the header sizes, so Length includes
                // the header.
                Length = (byte)(_length);
                data = _data;

                // Without matching properties, TryParse is not run and isParsed stays false.
                if (SetProperties(_dev_properties))
                    isParsed = TryParse();
            }

            /// <summary>
            /// Builds a default state for utility 9 with every flag 0, the indication 0 and no raw
            /// data. isParsed is set to true even when no properties matched and the flags array
            /// was never created.
            /// </summary>
            public InputStateScanStates_t(CommonDevProperties _dev_properties)
            {
                UtilityNum = 9;

                Length = (byte)(Marshal.SizeOf(typeof(t_input_state_scan_state)) + 2);

                if (SetProperties(_dev_properties))
                {
                    InputStateScan_state = new t_input_state_scan_state();

                    InputStateScan_state.flags = new byte[inputs_for_state_scan_amnt];
                    for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                    {
                        InputStateScan_state.flags[i] = 0;
                    }

                    InputStateScan_state.binary_indication = 0;
                }

                data = null;

                isParsed = true;
            }

            /// <summary>
            /// The payload is N flag bytes followed by a bitmask of 1, 2 or 4 bytes for N up to 8,
            /// 16 or 32, where N is inputs_for_state_scan_amnt. With N = 10 that is 10 + 2 = 12
            /// bytes, so Length must be 12 plus the header sizes.
            /// </summary>
            public override bool TryParse()
            {
                bool res = false;

                if ((data != null) && (data.Length == (Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))))
                {
                    try
                    {
                        using (MemoryStream stream = new MemoryStream(data))
                        {
                            InputStateScan_state = new t_input_state_scan_state();

                            InputStateScan_state.flags = new byte[inputs_for_state_scan_amnt];
                            for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                            {
                                InputStateScan_state.flags[i] = Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }

                            if (inputs_for_state_scan_amnt < 9)//8
                            {
                                InputStateScan_state.binary_indication = Utils.MemStreamUtils.MemStreamReadByte(stream);
                            }
                            else if(inputs_for_state_scan_amnt < 17)//16
                            {
                                InputStateScan_state.binary_indication = Utils.MemStreamUtils.MemStreamReadUInt16(stream);
                            }
                            else if (inputs_for_state_scan_amnt < 33)//32
                            {
                                InputStateScan_state.binary_indication = Utils.MemStreamUtils.MemStreamReadUInt32(stream);
                            }

                        }

                        res = true;
                    }
                    catch (Exception ex)
                    {
                        // The exception is dropped, and the state object created above keeps
                        // whatever was read before the failure.
                        res = false;

                    }
                }

                return res;
            }

        }

    }

    #endregion

}
