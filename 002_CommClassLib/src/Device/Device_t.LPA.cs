/*
 * Parses and rebuilds the LPA work manager settings record: eight 32-bit floats followed by one
 * version byte, after the usual two-byte header. The constructor stores the header and payload,
 * runs TryParse once and keeps the result in is_parsed. ToArray writes the fields back in the
 * order TryParse reads them, into an array sized by GetLength.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;
using CommClassLib.Utils;
using CommClassLib.Reflection;
using System.Windows.Forms;
namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region Вспомогательные классы
        #region Вспомогательные классы

        /// <summary>
        /// Класс вида LpaWorkManagerSettings_nt_t для парса-расплавки и определения полей
        /// </summary>
        public class LpaWorkManagerSettings_nt_t : UtilitySettings_nt
        {
            public t_lpa_work_manager_settings_nt LPA_Work_Manager_settings;
            /// <summary>
            /// Set only in the constructor, so later calls to TryParse do not change IsParsed.
            /// </summary>
            bool is_parsed = false;
            public bool IsParsed { get => is_parsed; }
            public LpaWorkManagerSettings_nt_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;
                is_parsed = TryParse();
            }

            public override bool TryParse()
            {
                // Starts false, so null data or a size mismatch is reported as failure.
                bool parse_result = false;
                // The payload must be 33 bytes (eight floats of 4 plus one byte), so Length must
                // be 35; any other size returns false without reading.
                if (data != null && data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                {
                    try
                    {
                        using (MemoryStream ms = new MemoryStream(data))
                        {
                            // Cleared before reading, so a read that throws leaves the fields not
                            // yet read at their default values.
                            LPA_Work_Manager_settings = default(t_lpa_work_manager_settings_nt);
                            LPA_Work_Manager_settings.U_LPA_coeff = MemStreamUtils.MemStreamReadFloat(ms);
                            LPA_Work_Manager_settings.I_LPA_coeff = MemStreamUtils.MemStreamReadFloat(ms);
                            LPA_Work_Manager_settings.U_LF_coeff_1 = MemStreamUtils.MemStreamReadFloat(ms);
                            LPA_Work_Manager_settings.U_LF_coeff_2 = MemStreamUtils.MemStreamReadFloat(ms);
                            LPA_Work_Manager_settings.I_LF_coeff = MemStreamUtils.MemStreamReadFloat(ms);
                            LPA_Work_Manager_settings.I_LF_coeff_0 = MemStreamUtils.MemStreamReadFloat(ms);
                            LPA_Work_Manager_settings.U_in_coeff = MemStreamUtils.MemStreamReadFloat(ms);
                            LPA_Work_Manager_settings.U_in_coeff_0 = MemStreamUtils.MemStreamReadFloat(ms);
                            // The version byte is the last payload byte, at payload offset 32.
                            LPA_Work_Manager_settings.LFVersion = MemStreamUtils.MemStreamReadByte(ms);
                        }
                        parse_result = true;
                    }
                    catch (Exception ex)
                    {
                        parse_result = false;
                    }
                }
                return parse_result;
            }

            public override byte[] ToArray()
            {
                byte[] res_arr = new byte[GetLength()];
                int current_pos = 0;
                try
                {

                    // Post-increment writes the header at offsets 0 and 1 and leaves current_pos
                    // at 2 for the first float.
                    res_arr[current_pos++] = UtilityNum;
                    res_arr[current_pos++] = Length;
                    // Each float becomes 4 bytes in the machine's byte order and advances
                    // current_pos by 4; the eight floats fill offsets 2 to 33.
                    byte[] tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.U_LPA_coeff);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.I_LPA_coeff);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.U_LF_coeff_1);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.U_LF_coeff_2);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.I_LF_coeff);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.I_LF_coeff_0);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.U_in_coeff);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    tmp_arr = BitConverter.GetBytes(LPA_Work_Manager_settings.U_in_coeff_0);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                    // The version byte goes to offset 34, the last of the 35 bytes.
                    res_arr[current_pos++] = LPA_Work_Manager_settings.LFVersion;
                }
                catch
                {
                    // On failure the message is shown and whatever was written so far is returned.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return res_arr;
            }

            public override int GetLength()
            {
                // Marshal.SizeOf gives 1 for each header byte, 4 for each float and 1 for the
                // version: 2 + 32 + 1 = 35.
                int length = Marshal.SizeOf(Length.GetType())
                                + Marshal.SizeOf(UtilityNum.GetType())
                                + Marshal.SizeOf(LPA_Work_Manager_settings.U_LPA_coeff)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.I_LPA_coeff)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.U_LF_coeff_1)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.U_LF_coeff_2)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.I_LF_coeff)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.I_LF_coeff_0)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.U_in_coeff)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.U_in_coeff_0)
                                + Marshal.SizeOf(LPA_Work_Manager_settings.LFVersion);
                return length;
            }
        }
        #endregion
        #endregion
    }
}
