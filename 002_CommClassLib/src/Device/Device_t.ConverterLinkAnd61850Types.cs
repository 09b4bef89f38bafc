/*
 * Defines the in-memory forms of device settings, event-log records and hardware parameter blocks
 * that are exchanged with a device as raw bytes, along with the code that converts them to and
 * from those bytes. The converter-link types read and write their fields by hand at fixed offsets
 * with BitConverter. Most other types are packed, sequential-layout byte images meant for
 * marshalling, and each carries an isNotNull or isValid check that reports whether its arrays or
 * key fields have been filled. Settings_61850_t gathers several of these into one object and
 * copies it with a mix of shallow and deep copies. BlockHWRParametersObjV1 walks a buffer of
 * header-plus-payload parts through PartOfHWRParameters, which picks a struct type by part id and
 * version and rebuilds the bytes on the way back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using CommClassLib.Utils;


namespace CommClassLib.Device
{
    public partial class Device_t
    {


        /// <summary>
        /// Converter link configuration with a flat byte image. ToByteArray and the byte-array
        /// constructor walk the fields in the same order, so a change to one must be mirrored in
        /// the other. The image is 40 bytes plus 7 per slave, so two slaves give 54 bytes.
        /// </summary>
        public class sConfig_ConverterLink
        {
			public byte MasterUsartBaudRate;
			public byte MasterUsartStopBit;
			public byte MasterUsartParity;
			public byte MasterUsartDataBits;

			public byte SlaveUsartBaudRate;
			public byte SlaveUsartStopBit;
			public byte SlaveUsartParity;
			public byte SlaveUsartDataBits;

			public byte UseOnly101;
			public byte Use2405;			
			/// <summary>
			/// SlavesCount, not Slaves.Count, is what gets written and what the parser uses to
			/// decide how many 7-byte slave records follow. The two must be equal for an image to
			/// read back the same.
			/// </summary>
			public byte SlavesCount;
			public List<sSlave_101> Slaves = new List<sSlave_101>();

			/// <summary>
			/// These arrays must keep their initial lengths of 4, 4, 4 and 6. The parser copies
			/// exactly that many bytes into them, while ToByteArray writes whatever length they
			/// currently have, so a resized array would shift every later field.
			/// </summary>
			public byte[] NetAddr = new byte[4];
			public byte[] NetMask = new byte[4];
			public byte[] NetGateway = new byte[4];
			public byte[] HardwareAddr = new byte[6];

			public byte UseNTP;
			public byte[] NetAddrNTP = new byte[4];
			public short Timezone = 0;
			public uint NTPCooldownTime = 0;
			
			public byte[] ToByteArray()
            {
                // Bytes are appended in a fixed order: the eleven single-byte settings, each
                // slave's 7 bytes, the three 4-byte network addresses, the 6-byte hardware
                // address, the NTP flag and address, then Timezone as 2 bytes and NTPCooldownTime
                // as 4.
                List<byte> tmp = new List<byte>();
                tmp.Add(MasterUsartBaudRate);
                tmp.Add(MasterUsartStopBit);
                tmp.Add(MasterUsartParity);
                tmp.Add(MasterUsartDataBits);

                tmp.Add(SlaveUsartBaudRate);
                tmp.Add(SlaveUsartStopBit);
                tmp.Add(SlaveUsartParity);
                tmp.Add(SlaveUsartDataBits);

                tmp.Add(UseOnly101);
                tmp.Add(Use2405);
                tmp.Add(SlavesCount);

                foreach(sSlave_101 slv in Slaves)
                {
                    tmp.AddRange(slv.ToByteArray());
                }

                tmp.AddRange(NetAddr);
                tmp.AddRange(NetMask);
                tmp.AddRange(NetGateway);
                tmp.AddRange(HardwareAddr);

                tmp.Add(UseNTP);
                tmp.AddRange(NetAddrNTP);

                // BitConverter uses the platform byte order, which is least significant byte first
                // on little-endian machines. The constructor reads with the matching BitConverter
                // calls, so the two sides agree on the same platform.
                tmp.AddRange(BitConverter.GetBytes(Timezone));
                tmp.AddRange(BitConverter.GetBytes(NTPCooldownTime));

                return tmp.ToArray();
            }

            public sConfig_ConverterLink()
            {

            }

            //constructor
			public sConfig_ConverterLink(byte[] mas)
            {
				// A null array leaves every field at its default and the slave list empty.
				// Otherwise the array must hold the whole image, at least 40 + 7 × SlavesCount
				// bytes, or an index or Array.Copy past its end throws.
				if(mas != null)
                {
					int index = 0;

					MasterUsartBaudRate = mas[index++];
					MasterUsartStopBit = mas[index++];
					MasterUsartParity = mas[index++];
					MasterUsartDataBits = mas[index++];

					SlaveUsartBaudRate = mas[index++];
					SlaveUsartStopBit = mas[index++];
					SlaveUsartParity = mas[index++];
					SlaveUsartDataBits = mas[index++];

					UseOnly101 = mas[index++];
					Use2405 = mas[index++];
					SlavesCount = mas[index++];

                    // Each slave record is parsed in place at the current index, which then
                    // advances by the record's fixed length of 7. The network block therefore
                    // starts right after the last slave.
                    for(int i = 0; i < SlavesCount; i++)
                    {
                        sSlave_101 slv = new sSlave_101(mas, index);
                        Slaves.Add(slv);
                        index += slv.GetLength();
                    }


					Array.Copy(mas, index, NetAddr, 0, NetAddr.Length);
					index += NetAddr.Length;

					Array.Copy(mas, index, NetMask, 0, NetMask.Length);
					index += NetMask.Length;

					Array.Copy(mas, index, NetGateway, 0, NetGateway.Length);
					index += NetGateway.Length;

					Array.Copy(mas, index, HardwareAddr, 0, HardwareAddr.Length);
					index += HardwareAddr.Length;

					UseNTP = mas[index++];

					Array.Copy(mas, index, NetAddrNTP, 0, NetAddrNTP.Length);
					index += NetAddrNTP.Length;

					// The step of 2 matches the short Timezone. The final 4-byte value needs no
					// index update because nothing follows it.
					Timezone = BitConverter.ToInt16(mas, index);
					index += 2;

					NTPCooldownTime = BitConverter.ToUInt32(mas, index);
				}
			}

            /// <summary>
            /// One 7-byte slave entry whose fields map, in declaration order, to the bytes built by
            /// ToByteArray and read by the constructor below.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class sSlave_101
            {
				public byte SlaveAddress;
				public byte IsBKD;
				public byte AddressLength;
				public byte SizeOfCA;
				public byte SizeOfCOT;
				public byte SizeOfIOA;
				public byte UsePeriodic;

                public byte[] ToByteArray()
                {
                    byte[] tmp = new byte[7];

                    tmp[0] = SlaveAddress;
                    tmp[1] = IsBKD;
                    tmp[2] = AddressLength;
                    tmp[3] = SizeOfCA;
                    tmp[4] = SizeOfCOT;
                    tmp[5] = SizeOfIOA;
                    tmp[6] = UsePeriodic;

                    return tmp;
                }

                public sSlave_101()
                {

                }

                public sSlave_101(byte[] mas, int indx)
                {
					if (mas != null)
					{
						// If the address byte is the last byte of the array, the other six fields
						// stay zero. The later reads are not checked against the length, so an
						// array ending partway through those six bytes throws instead.
						int index = indx;
						SlaveAddress = mas[index];
						if (++index >= mas.Length) return;
						IsBKD = mas[index++];
						AddressLength = mas[index++];
						SizeOfCA = mas[index++];
						SizeOfCOT = mas[index++];
						SizeOfIOA = mas[index++];
						UsePeriodic = mas[index++];
					}
				}

                /// <summary>
                /// Returns 7 even when the constructor stopped early, so the outer parser still
                /// advances by a whole record.
                /// </summary>
                public int GetLength()
                {
                    return 7;
                }
            }
		}

 
        /// <summary>
        /// One event-log record decoded from a 69-byte block: an 8-byte millisecond timestamp, an
        /// 8-byte event number, a 1-byte type, 50 ASCII data bytes and a 2-byte CRC.
        /// </summary>
        public class sEvent_ConverterLink
        {
            public byte EventType;
            public DateTime Time = new DateTime(0);
            public UInt64 EventNumber = 0;
            public string Data;

            public UInt16 CRC = 0;
            /// <summary>
            /// Holds the outcome of the CRC check made in the byte constructor. The parameterless
            /// constructor leaves it false.
            /// </summary>
            public bool CrcChecked = false;

            public sEvent_ConverterLink()
            {

            }

            public sEvent_ConverterLink(byte[] array, int index)
            {
                // The start index is kept so the CRC check can cover the record from its first
                // byte.
                int start_indx = index;

                UInt64 ms_timestamp = BitConverter.ToUInt64(array, index);
                index += 8;

                if(ms_timestamp < double.MaxValue)
                {
                    try
                    {
                        // Milliseconds are counted from midnight on 1 January 1970, and the
                        // resulting DateTime has unspecified kind, so 86400000 gives 2 January
                        // 1970 00:00. A value too large for TimeSpan or DateTime throws inside the
                        // try, and Time keeps its default of tick 0.
                        TimeSpan time_from_ms_timestamp = TimeSpan.FromMilliseconds(ms_timestamp);
                        Time = (new DateTime(1970, 1, 1)) + time_from_ms_timestamp;
                    }
                    catch(Exception)
                    {
                        
                    }
                }
                
                EventNumber = BitConverter.ToUInt64(array, index);
                index += 8;

                EventType = array[index++];
                // All 50 bytes are decoded. Trailing zero bytes therefore remain in Data as '\0'
                // characters, and bytes above 0x7F become '?'.
                Data = Encoding.ASCII.GetString(array, index, 50);
                index += 50;

                CRC = BitConverter.ToUInt16(array, index);
                index += 2;

                // The checked span is the 67 bytes from the record start up to, but not including,
                // the CRC field. For a record at index 0, the CRC sits in bytes 67 and 68.
                CrcChecked = CrcTool.CheckCRC(array, start_indx, GetSizeOfStruct() - 2, CRC);
            }

            /// <summary>
            /// Returns 69, the record length. Callers can use it as the stride between consecutive
            /// records, and it must stay in step with the reads in the constructor.
            /// </summary>
            public int GetSizeOfStruct()
            {
                return (8 + 8 + 51 + 2);
            }
        }

        /// <summary>
        /// Log header read from an 18-byte block at offset 0: two 8-byte counters followed by two
        /// flag bytes. A shorter array throws.
        /// </summary>
        public class sLogInfo_ConverterLink
        {
            public UInt64 MaxSize;
            public UInt64 EventsCount;
            public byte Full;
            public byte HeaderCorrupted;

            public sLogInfo_ConverterLink()
            {

            }

            public sLogInfo_ConverterLink(byte[] array)
            {
                int index = 0;

                MaxSize = BitConverter.ToUInt64(array, index);
                index += 8;

                EventsCount = BitConverter.ToUInt64(array, index);
                index += 8;

                Full = array[index++];
                HeaderCorrupted = array[index];
            }
        }

        public class sSchema_ConverterLink
        {
            public UInt16 EventType;
            public string FormatedString;

            public sSchema_ConverterLink()
            {

            }

            /// <summary>
            /// Splits on every '@' and uses only the first two pieces, so "12@Level {0}" gives
            /// EventType 12 and FormatedString "Level {0}", while "5@A@B" keeps only "A". A string
            /// without '@' throws IndexOutOfRangeException, and a first piece that is not a number
            /// from 0 to 65535 throws from UInt16.Parse.
            /// </summary>
            public sSchema_ConverterLink(string schema)
            {
                string[] parsedStr = schema.Split('@');
                EventType = UInt16.Parse(parsedStr[0]); //int16 без знака
                FormatedString = parsedStr[1];
            }
        }

        /// <summary>
        /// Both constructors create an empty Events list, so Events is not null after construction.
        /// The parameterless one sets Description to an empty string instead of null.
        /// </summary>
        public class EventGroup
        {
            public string Description = null;
            public t_event_group_type EvType = 0;
            public List<stFiltrationSet> Events = null;
            public EventGroup(string _desc)
            {
                Description = _desc;
                Events = new List<stFiltrationSet>();
            }
            public EventGroup()
            {
                Description = "";
                Events = new List<stFiltrationSet>();
            }
        }

        //КОНСТРУКТОР КОНВЕРТЕРА ПРОТОКОЛОВ. МЕНЯТЬ ЭТУ СТРУКТУРУ ЗАПРЕЩЕНО, из-за цепной реакции.
        //ДЛЯ ДРУГИХ ЦЕЛЕЙ: скопировать эту структуру и добавлять в нее новые элементы.
        [Serializable]
        public class ACSProtocols_IEC61850_t
        {
            public Device_t.server61850_dbg_monitor sub_monitor;
            /// <summary>
            /// MemberwiseClone makes a shallow copy. IsTest and fw_version are carried over as
            /// values, with fw_version being an immutable string. Any reference-type data reachable
            /// through sub_monitor stays shared with the original.
            /// </summary>
            public ACSProtocols_IEC61850_t GetCopy()
            {
                ACSProtocols_IEC61850_t obj = (ACSProtocols_IEC61850_t)this.MemberwiseClone();    //need to copy
                return obj;
            }

            /// <summary>
            /// Turns a version string into three numbers, with missing parts left at 0. Everything
            /// up to and including the first '-' is dropped, so "FW-1.2.3" gives 1, 2, 3. A piece
            /// of two or more digits that starts with '0' is split after that zero, so "07.45"
            /// gives 0, 7, 45.
            /// </summary>
            private uint[] GetNumFwPartialNum(string fw)
            {
                uint[] fw_num = new uint[3];
                try
                {
                    int dot_count = 0;
                    string tmp = "";
                    string version = fw.Remove(0, fw.IndexOf('-') + 1);

                    foreach (char ch in version)
                        if (ch == '.')
                            dot_count++;

                        // When no dot remains before the third number, single characters are taken
                        // one at a time, so "123" gives 1, 2, 3. A one-character remainder before
                        // the third number ends the loop before it is stored, so "5" gives 0, 0, 0
                        // and "1.5" gives 1, 0, 0.
                        for (int i = 0; i < 3; i++)
                    {
                        int len = 0;
                        if (version.IndexOf('.') < 0)
                            len = version.Length;
                        else
                            len = version.Substring(0, version.IndexOf('.')).Length;

                        //Исключение 07.45
                        if (len > 1)
                        {
                            if (version[0] == '0')
                            {
                                version = version.Insert(1, ".");
                                dot_count += 1;
                            }
                        }

                        if (dot_count > 0)
                        {
                            tmp = version.Substring(0, version.IndexOf('.'));
                            version = version.Remove(0, version.IndexOf('.') + 1);
                            dot_count--;
                        }
                        else if (i == 2)
                        {
                            // With no dot left, the third number ends at the next '.', '-' or '/'.
                            // For example, "FW-1.2.3/7" gives 3 as its last part.
                            int index = version.IndexOfAny(new char[] { '.', '-', '/' });
                            if (index > 0)
                                tmp = version.Substring(0, index);
                            else
                                tmp = version;
                        }
                        else
                        {
                            if (version.Length > 1)
                            {
                                tmp = version.Substring(0, 1);
                                version = version.Remove(0, 1);
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Convert.ToUInt32 throws on an empty or non-numeric piece, and a null fw
                        // throws earlier in the try. The empty catch keeps the numbers stored so
                        // far and leaves the rest at 0.
                        fw_num[i] = Convert.ToUInt32(tmp);
                    }
                }
                catch (Exception)
                { }

                return fw_num;
            }

            /// <summary>
            /// Returns true when fw is greater than fw_version, comparing major, then minor, then
            /// patch. For example, 1.0.5 against 2.0.0 returns false.
            /// </summary>
            public bool isDeviceFwOlder(string fw)
            {
                // Both strings go through the same parser. Equal versions return false, and the
                // first differing part decides the result, so 2.0.0 against 1.9.9 returns true.
                uint[] device_fw = GetNumFwPartialNum(fw);
                uint[] client_fw = GetNumFwPartialNum(fw_version);

                if (device_fw[0] != client_fw[0])
                    return device_fw[0] > client_fw[0];
                if (device_fw[1] != client_fw[1])
                    return device_fw[1] > client_fw[1];
                if (device_fw[2] > client_fw[2])
                    return true;

                return false;
            }

            public byte IsTest = 0;
            /// <summary>
            /// Reference version for isDeviceFwOlder. It is split with the same rules as the device
            /// string, so its format must suit GetNumFwPartialNum.
            /// </summary>
            public string fw_version = "1.0.0";
        }



        /// <summary>
        /// Gathers the settings blocks of one device configuration. Every member is created on
        /// construction, but the struct members start with their arrays null, so their isNotNull
        /// checks fail until the arrays are assigned.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class Settings_61850_t
        {
            public t_board_networkSettings network = new t_board_networkSettings();
            public t_ntp_settings_v1 ntp_v1 = new t_ntp_settings_v1();
            public t_ntp_settings ntp = new t_ntp_settings();
            public t_server61850_settings common = new t_server61850_settings();
            public Controller61850_GCB_Settings publisher = new Controller61850_GCB_Settings();
            public Controller_61850_Config_Settings config = new Controller_61850_Config_Settings();
            public t_server61850_keys_state keys_state = new t_server61850_keys_state();
            public Controller_61850_RCB_Settings reports = new Controller_61850_RCB_Settings();
            public Controller_61850_Comtrade_Settings comtrade_settings = new Controller_61850_Comtrade_Settings();

            public t_slave60870_101_settings slave60870_101 = new t_slave60870_101_settings();
            public t_slave60870_104_settings slave60870_104 = new t_slave60870_104_settings();
            public t_rs485_settings rs485 = new t_rs485_settings();
            public t_specification_settings spec = new t_specification_settings();

            public Settings_61850_t GetCopy()
            {
                // Only publisher, reports, config and comtrade_settings are replaced by their own
                // DeepCopy results. The struct members are copied by value, but their arrays
                // remain the same array objects as in the original, so editing an array element in
                // the copy also changes the source.
                Settings_61850_t obj = (Settings_61850_t)this.MemberwiseClone();    //need to copy
                obj.publisher = publisher.DeepCopy();
                obj.reports = reports.DeepCopy();
                obj.config = config.DeepCopy();
                obj.comtrade_settings = comtrade_settings.DeepCopy();//DEEPCOPY
                return obj;
            }
        }


        /// <summary>
        /// With Pack = 1, the marshalled image is exactly 18 bytes in field order. Each array must
        /// hold exactly its SizeConst elements for marshalling to succeed.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_board_networkSettings
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]    //MAC LOCAL 6 bytes
            public byte[] self_mac_addr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]   //IP LOCAL 4 byte
            public byte[] self_ip_addr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]    //GW LOCAL 4 bytes
            public byte[] self_gw_addr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]   //MASK LOCAL 4 bytes
            public byte[] self_mask_addr;

            public bool isNotNull()
            {
                if (self_mac_addr == null 
                    || self_ip_addr == null
                    || self_gw_addr == null 
                    || self_mask_addr == null) return false;
                else return true;
            }

            /// <summary>
            /// Returns true if any MAC byte is non-zero, so an all-zero MAC counts as unset. It
            /// reads the array without a null check, so isNotNull should pass first.
            /// </summary>
            public bool isMACisNotNull()
            {
                for(int i = 0; i < self_mac_addr.Length; i++)
                {
                    if (self_mac_addr[i] != 0)
                        return true;
                }
                return false;
            }
        }

        //struct to recieve/send from/to device NTP setting
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_ntp_settings_v1
        {
            /// <summary>
            /// The packed image is 9 bytes: a 4-byte address, a 4-byte interval and a 1-byte
            /// timezone.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ntp_ip_addr;
            public UInt32 ntp_updtIntervalSec;//4
            public byte timezone;//1

            public bool isNotNull()
            {
                if (ntp_ip_addr == null) return false;
                else return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_ntp_settings
        {
            /// <summary>
            /// The packed image is 13 bytes. The reserve address sits between the main address and
            /// the interval, so this layout and the v1 layout are not interchangeable byte images.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ntp_ip_addr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] ntp_ip_addr_reserve;
            public UInt32 ntp_updtIntervalSec;//4
            public byte timezone;//1

            /// <summary>
            /// Only the main address is checked. The reserve address may still be null.
            /// </summary>
            public bool isNotNull()
            {
                if (ntp_ip_addr == null) return false;
                else return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_server61850_settings
        {
            /// <summary>
            /// The packed image is 100 bytes, and timezone here is a 4-byte integer rather than the
            /// single byte used in the NTP structs.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] iec61850_namCmd;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] iec61850_iedName;

            public Int32 timezone;

            /// <summary>
            /// ASCII decoding gives one character per byte, so the length test only fails for an
            /// array longer than 32 bytes. A zero first byte means an empty name and is rejected,
            /// and an empty array throws at index 0.
            /// </summary>
            public bool isNotNull()
            {
                if (iec61850_iedName == null) return false;
                if (System.Text.Encoding.ASCII.GetString(iec61850_iedName).Length > 32) return false;
                if (iec61850_iedName[0] == 0x00) return false;
                return true;
            }
            public String GetIEDName()
            {
                // Trailing NUL padding is removed, so "IED1" followed by 28 zero bytes gives
                // "IED1". NULs inside the name are kept.
                string str = System.Text.Encoding.ASCII.GetString(iec61850_iedName).TrimEnd('\0');
                return str;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_one_gcb_settings
        {
            public UInt32 confRev;    //4-байта.
            public byte startConditions;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] dst_mac;
            public UInt16 appID;
            public UInt16 tci;
            public byte goID_size;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]
            public char[] goID;

            /// <summary>
            /// Only the two arrays are checked. A default instance fails because both start null.
            /// </summary>
            public bool isNotNull()
            {
                if (goID == null || dst_mac == null) return false;
                else return true;
            }

            /// <summary>
            /// Each byte becomes uppercase hex, with a leading zero added when ToString gives a
            /// single digit. The splitter goes only between bytes, so {0x01, 0x0C, 0xCD, 0x01,
            /// 0x00, 0x10} with ":" gives "01:0C:CD:01:00:10". A null dst_mac throws.
            /// </summary>
            public String GetMAC(String _splitter)
            {
                String mac_addr = string.Empty;
                for (int i = 0; i < dst_mac.Length; i++)
                {
                    String tmp = dst_mac[i].ToString("X");
                    tmp = (tmp.Length % 2 == 0 ? "" : "0") + tmp;
                    mac_addr += tmp;
                    if ((i + 1) < dst_mac.Length)
                        mac_addr += _splitter;
                }

                return mac_addr;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_publisher_64cmd
        {
            public t_one_gcb_settings cmd_1_32 = new t_one_gcb_settings();//сигнализация, управление
            public t_one_gcb_settings cmd_33_64 = new t_one_gcb_settings();//управление

            /// <summary>
            /// The field initializers hold default structs whose arrays are null, so a new instance
            /// reports false until the arrays of both blocks are assigned.
            /// </summary>
            public bool isNotNull()
            {
                if (!cmd_1_32.isNotNull() ||
                    !cmd_33_64.isNotNull())
                    return false;
                return true;
            }
        }
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_publisher_32cmd
        {
            public t_one_gcb_settings cmd_1_32 = new t_one_gcb_settings();//сигнализация, управление

            /// <summary>
            /// Same rule as the 64-command variant, applied to its single block.
            /// </summary>
            public bool isNotNull()
            {
                if (!cmd_1_32.isNotNull())
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Packed as 7 bytes. The v2 layout inserts a 4-byte version after type, making 11, so the
        /// two byte images differ from the second field on.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_config_v1
        {
            public byte type;//1
            public UInt32 functions_config;//4
            public byte inputs_count;
            public byte outputs_count;

            /// <summary>
            /// Only functions_config is looked at. A value of zero is treated as not filled in,
            /// whatever the counts hold.
            /// </summary>
            public bool isNotNull()
            {
                if (functions_config == 0)
                    return false;
                return true;
            }
        }
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_config_v2
        {
            public byte type;//1
            public UInt32 version;//4
            public UInt32 functions_config;//4
            public byte inputs_count;
            public byte outputs_count;

            public bool isNotNull()
            {
                if (functions_config == 0)
                    return false;
                return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_server61850_keys_state  //0-запрещено, 1-разрешено
        {
            public byte TSAC_inputKey;
            public byte RSAC_outputKey;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] CMD_inputKey;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] CMD_outputKey;

            /// <summary>
            /// Rejects key arrays that are null or empty. The array length is not compared with 64.
            /// </summary>
            public bool isNotNull()
            {
                if (CMD_inputKey == null || CMD_outputKey == null || CMD_inputKey.Length == 0 || CMD_outputKey.Length == 0) return false;
                return true;
            }
            /// <summary>
            /// Copies the struct through a boxed MemberwiseClone, so the two key arrays stay shared
            /// with the source, just as with a plain struct assignment.
            /// </summary>
            public t_server61850_keys_state GetCopy()
            {
                return (t_server61850_keys_state)this.MemberwiseClone();
            }
        }

        /// <summary>
        /// Packed as 18 bytes in field order.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_slave60870_101_settings //FOR DB
        {
            public byte ll_link_address_size;
            public byte al_ASDU_size;

            public byte al_COT_size;
            public byte al_IOA_size;

            public UInt16 link_address;
            public UInt32 ack_timeout;
            public UInt32 repeat_timeout;
            public UInt16 dataForSending;
            public UInt16 dataForInterrogation;

            /// <summary>
            /// A zero link-address size or ASDU size counts as not configured. The other fields are
            /// not checked.
            /// </summary>
            public bool isNotNull()
            {
                if (ll_link_address_size == 0 || al_ASDU_size == 0) return false;
                else return true;
            }
        }

        /// <summary>
        /// Packed as 24 bytes in field order.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_slave60870_104_settings //FOR DB
        {
            public byte al_COT_size;
            public byte reserve;
            public byte k;  //ACS->CLIENT
            public byte w;  //CLIENT->ACS

            public UInt32 t0;
            public UInt32 t1;
            public UInt32 t2;
            public UInt32 t3;

            public UInt16 dataForSending;
            public UInt16 dataForInterrogation;

            /// <summary>
            /// Both window sizes, k and w, must be non-zero. The timers are not checked.
            /// </summary>
            public bool isNotNull()
            {
                if (k == 0 || w == 0) return false;
                else return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]

        public struct t_rs485_settings //FOR DB
        {
            public UInt32 speed;
            public byte parity;
            public byte stopbit;

            /// <summary>
            /// A zero speed marks the settings as unset. Parity and stop bits are not checked.
            /// </summary>
            public bool isValid()
            {
                if (speed == 0) return false;
                return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_specification_settings //FOR DB
        {
            public UInt32 status;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public UInt32[] mm_keys;
            public byte mm_count; //колво мm у данного изделия
            public byte erm_count;    //колво erм у данного изделия
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] reserve;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public t_device_phy_settings[] phy;

            /// <summary>
            /// Checks only phy and mm_keys. reserve may be null and still pass.
            /// </summary>
            public bool isValid()
            {
                if (phy == null) return false;
                if (mm_keys == null) return false;
                return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_one_rcb_settings
        {
            public UInt32 confRev;
            public UInt32 bufTm;
            public UInt32 intgPd;
            public byte optFlds;     //bitmap: Buffer-overflow, Data-set name, Data-reference, Entry ID, reason-for-inclusion, Configuration revision, Sequence-number, Report time-stamp
            public byte trgOpt;      //bitmap: Data change (dchg), Quality change (qchg), Integrity (integrity), General interrogation (gi)
            public byte startConditions;
            public byte ldeviceNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 130)]
            public char[] rptID;        //номер прибора/имя отчета/ номер в дс

            public byte dsetNumber;  //номер в дс
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
            public char[] rcbName;

            /// <summary>
            /// Only the two name arrays are checked, so a default instance fails.
            /// </summary>
            public bool isNotNull()
            {
                if (rptID == null || rcbName == null) return false;
                else return true;
            }
        }
        /// <summary>
        /// Twelve report blocks, with each range split into 1–32 and 33–64 halves. isNotNull
        /// requires both name arrays to be present in every block.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_rcb_settings_64cmd
        {
            public t_one_rcb_settings signal = new t_one_rcb_settings();
            public t_one_rcb_settings sac = new t_one_rcb_settings();

            public t_one_rcb_settings cmdRx_1_32 = new t_one_rcb_settings();
            public t_one_rcb_settings cmdRx_33_64 = new t_one_rcb_settings();

            public t_one_rcb_settings cmdTx_1_32 = new t_one_rcb_settings();
            public t_one_rcb_settings cmdTx_33_64 = new t_one_rcb_settings();

            public t_one_rcb_settings outputs_1_32 = new t_one_rcb_settings();
            public t_one_rcb_settings outputs_33_64 = new t_one_rcb_settings();

            public t_one_rcb_settings output_sa_1_32 = new t_one_rcb_settings();
            public t_one_rcb_settings output_sa_33_64 = new t_one_rcb_settings();

            public t_one_rcb_settings inputs_1_32 = new t_one_rcb_settings();
            public t_one_rcb_settings inputs_33_64 = new t_one_rcb_settings();

            public bool isNotNull()
            {
                if (!signal.isNotNull() ||
                        !sac.isNotNull() ||
                        !cmdRx_1_32.isNotNull() ||
                        !cmdRx_33_64.isNotNull() ||
                        !cmdTx_1_32.isNotNull() ||
                        !cmdTx_33_64.isNotNull() ||
                        !outputs_1_32.isNotNull() ||
                        !outputs_33_64.isNotNull() ||
                        !output_sa_1_32.isNotNull() ||
                        !output_sa_33_64.isNotNull() ||
                        !inputs_1_32.isNotNull() ||
                        !inputs_33_64.isNotNull())
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Eight report blocks covering only the 1–32 range. They include an inputs_sa block that
        /// the 64-command variant does not have.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_server61850_rcb_settings_32cmd
        {
            public t_one_rcb_settings signal = new t_one_rcb_settings();
            public t_one_rcb_settings sac = new t_one_rcb_settings();

            public t_one_rcb_settings cmdRx_1_32 = new t_one_rcb_settings();

            public t_one_rcb_settings cmdTx_1_32 = new t_one_rcb_settings();

            public t_one_rcb_settings outputs_1_32 = new t_one_rcb_settings();

            public t_one_rcb_settings output_sa_1_32 = new t_one_rcb_settings();

            public t_one_rcb_settings inputs_1_32 = new t_one_rcb_settings();

            public t_one_rcb_settings inputs_sa_1_32 = new t_one_rcb_settings();

            public bool isNotNull()
            {
                if (!signal.isNotNull() ||
                        !sac.isNotNull() ||
                        !cmdRx_1_32.isNotNull() ||
                        !cmdTx_1_32.isNotNull() ||
                        !outputs_1_32.isNotNull() ||
                        !output_sa_1_32.isNotNull() ||
                        !inputs_1_32.isNotNull() ||
                        !inputs_sa_1_32.isNotNull()
                )
                    return false;
                return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_comtrade_v2_settings
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public char[] ID_station;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public char[] ID_device;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public char[] ID_panel;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public char[] ID_fsk_division;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public t_comtrade_osc_channels_v2_settings[] Channels;

            /// <summary>
            /// Besides the null checks, it requires exactly 16 channels to match the declared array
            /// size.
            /// </summary>
            public bool isNotNull()
            {
                if (ID_station == null ||
                    ID_device == null ||
                    ID_panel == null ||
                    ID_fsk_division == null ||
                    Channels == null ||
                    Channels.Length != 16
                 )
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Unlike v2, it carries a MaxChannels count ahead of a 7-entry channel array.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class t_comtrade_v1_settings
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public char[] ID_station;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public char[] ID_device;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public char[] ID_panel;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public char[] ID_fsk_division;

            public UInt16 MaxChannels;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public t_comtrade_osc_channels_v1_settings[] Channels;

            /// <summary>
            /// Checks only for null arrays. It compares neither the channel count nor MaxChannels.
            /// </summary>
            public bool isNotNull()
            {
                if (ID_station == null ||
                    ID_device == null ||
                    ID_panel == null ||
                    ID_fsk_division == null ||
                    Channels == null
                 )
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Base for one part of a byte block. TryParse reads a part starting at start_index and
        /// returns the index just past it, and GetByteArray writes it back. header and dataStruct
        /// are filled during parsing and used when writing.
        /// </summary>
        public abstract class PartOfThingAbstract
        {
            protected UtilityHeader header;
            public Object dataStruct;
            protected CommonDevProperties DevProperties = null;

            public bool IsParsed { get; private set; } = false;
            public abstract int TryParse(byte[] data, int start_index);
            public abstract byte[] GetByteArray();
        }
        /// <summary>
        /// Holds the parts of a hardware parameter block in the order they were read, so
        /// GetByteArray rebuilds the block by concatenation.
        /// </summary>
        public class BlockHWRParametersObjV1
        {
            public List<PartOfHWRParameters> lst_partOfSettings = new List<PartOfHWRParameters>();
            CommonDevProperties DevProperties;
            public BlockHWRParametersObjV1(byte[] data)
                : this(data, null)
            { }
            public BlockHWRParametersObjV1(byte[] data, CommonDevProperties _devProperties)
            {
                int index = 0;
                DevProperties = _devProperties;
                // Each TryParse returns the index after its part, so the loop advances by header
                // size plus declared payload size. An empty array yields no parts, and a null
                // array throws on data.Length.
                while (index < data.Length)
                {
                    PartOfHWRParameters obj = new PartOfHWRParameters();
                    try
                    {
                        index = obj.TryParse(data, index);
                        lst_partOfSettings.Add(obj);
                    }
                    catch
                    {
                        // A part that runs past the end of data, or any other parse exception,
                        // ends the constructor here. The parts already parsed are kept, the
                        // failing part is not added and the remaining bytes are ignored.
                        return;
                    }
                }
            }
            public byte[] GetByteArray()
            {
                List<byte> arrL = new List<byte>();
                foreach (var item in lst_partOfSettings)
                {
                    arrL.AddRange(item.GetByteArray());
                }
                return arrL.ToArray();
            }
        }

        public class PartOfHWRParameters : Device_t.PartOfThingAbstract
        {
            public PartOfHWRParameters() { }
            private byte[] rawPayload;
            public override int TryParse(byte[] data, int start_index)
            {
                // The header is read first because it supplies the payload size, id and version
                // that the rest of the parse depends on.
                byte[] buf = new byte[UtilityHeader.GetHeaderStructLength()];
                Array.Copy(data, start_index, buf, 0,
                            UtilityHeader.GetHeaderStructLength());
                header = new UtilityHeader(buf);
                start_index += UtilityHeader.GetHeaderStructLength();
                // The payload is copied before the id and version are looked at, so a part with an
                // unknown id or version still advances the index by its declared size but leaves
                // dataStruct null. GetByteArray then writes its header and payload back as read,
                // so unknown parts are kept when the block is serialized again.
                buf = new byte[header.Data.part_size_t];
                Array.Copy(data, start_index, buf, 0, header.Data.part_size_t);
                rawPayload = buf;

                // Known id and version pairs are marshalled from the payload into a typed struct
                // in dataStruct. The LPA work-manager id accepts versions 1 and 2, and the other
                // two ids accept only version 1.
                switch ((UtilityHeader.IdStruct)header.Data.part_id_t)
                {
                    case UtilityHeader.IdStruct.UTIL_KEDR2_RXTX_HF_CALIBRATION:
                        if (header.Data.part_ver_t == (uint)1)
                        {
                            dataStruct = (Device_t.RxTxHfPartHWRParametersV1)CommClassLib.Utils.CommonUtils.MarshallArrayToStruct(buf, typeof(Device_t.RxTxHfPartHWRParametersV1));
                        }
                        break;
                    case UtilityHeader.IdStruct.UTIL_PEF2256:
                        if (header.Data.part_ver_t == (uint)1)
                        {
                            dataStruct = (Device_t.RxTxDgtlPef2256PartHWRParametersV1)CommClassLib.Utils.CommonUtils.MarshallArrayToStruct(buf, typeof(Device_t.RxTxDgtlPef2256PartHWRParametersV1));
                        }
                        break;
                    case UtilityHeader.IdStruct.UTIL_LPA_WORK_MANAGER:
                        switch (header.Data.part_ver_t)
                        {
                            case 1:
                                dataStruct = (Device_t.LpaWorkManagerPartHWRParametrsV1)CommClassLib.Utils.CommonUtils.MarshallArrayToStruct(buf, typeof(Device_t.LpaWorkManagerPartHWRParametrsV1));
                                break;
                            case 2:
                                dataStruct = (Device_t.LpaWorkManagerPartHWRParametrsV2)CommClassLib.Utils.CommonUtils.MarshallArrayToStruct(buf, typeof(Device_t.LpaWorkManagerPartHWRParametrsV2));
                                break;
                        }
                        break;
                }

                // For example, with a header of H bytes and a declared size of 20, a part starting
                // at index 100 returns 100 + H + 20, which is where the next part begins.
                return (int)(start_index + header.Data.part_size_t);
            }
            /// <summary>
            /// A typed part is re-marshalled and its header CRC recomputed over the new payload
            /// before the header is written, so edits made to dataStruct are carried out. This path
            /// needs header, so TryParse must have run first. An object with neither dataStruct nor
            /// header gives an empty array.
            /// </summary>
            public override byte[] GetByteArray()
            {
                List<byte> arrL = new List<byte>();
                if (dataStruct != null)
                {
                    byte[] buf = CommClassLib.Utils.CommonUtils.MarshallStructToArray(dataStruct);
                    header.SetCrc((UInt16)CommClassLib.Utils.CrcTool.CRC16ArrTable(buf, buf.Length));
                    arrL.AddRange(header.GetByteArray());
                    arrL.AddRange(buf);
                }
                else if (header != null && rawPayload != null)
                {
                    arrL.AddRange(header.GetByteArray());
                    arrL.AddRange(rawPayload);
                }
                return arrL.ToArray();
            }
        }
    }
}
