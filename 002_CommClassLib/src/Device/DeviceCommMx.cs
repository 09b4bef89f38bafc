/*
 * Keeps a communication matrix of 12 rows with 64 entries each, and hands it to DeviceDataFlow for
 * loading, saving and exchange with a device. Each entry carries a priority, a fixed-size switch
 * string and a CRC16 computed over the priority byte followed by the whole string buffer. A
 * freshly built row gives entry j priority j and an empty string marked by the terminator byte,
 * with the CRC computed to match.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CommClassLib.Device
{
    public class DeviceCommMx
    {
        /// <summary>
        /// class contain commmx line for block
        /// </summary>
        [Serializable]
        public class CommMxByteArray
        {
            /// <summary>
            /// structur for saving commmx to file
            /// </summary>
            public Device_t.t_erm_pa_comm_mx_v2_struct[][] data;

            public CommMxByteArray()
            {
                data = new Device_t.t_erm_pa_comm_mx_v2_struct[12][];
                // Scratch buffer reused for every entry: byte 0 holds the priority and bytes 1
                // onward a copy of the string buffer. Any change to priority or string needs the
                // CRC recomputed the same way.
                byte[] data_to_crc = new byte[Device_t.NET_MODULE_SW_STRING_MAX_SIZE + sizeof(byte)];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = new Device_t.t_erm_pa_comm_mx_v2_struct[64];
                    for (byte j = 0; j < 64; j++)
                    {
                        data[i][j].sw_str = new byte[Device_t.NET_MODULE_SW_STRING_MAX_SIZE];
                        data[i][j].priority = j;
                        data[i][j].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                        data_to_crc[0] = data[i][j].priority;
                        for (int k = 0; k < Device_t.NET_MODULE_SW_STRING_MAX_SIZE; k++)
                        {
                            data_to_crc[k + 1] = data[i][j].sw_str[k];
                        }
                        data[i][j].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(data_to_crc, data_to_crc.Length);
                    }
                }
            }

            /// <summary>
            /// Resets row _idx to the same defaults the constructor builds. _idx must lie in 0–11
            /// and the row array must already exist, since only its entries are rewritten.
            /// </summary>
            public void AddModule(int _idx)
            {
                byte[] data_to_crc = new byte[Device_t.NET_MODULE_SW_STRING_MAX_SIZE + sizeof(byte)];
                for (byte j = 0; j < 64; j++)
                {
                    data[_idx][j].sw_str = new byte[Device_t.NET_MODULE_SW_STRING_MAX_SIZE];
                    data[_idx][j].priority = j;
                    data[_idx][j].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                    data_to_crc[0] = data[_idx][j].priority;
                    for (int k = 0; k < Device_t.NET_MODULE_SW_STRING_MAX_SIZE; k++)
                    {
                        data_to_crc[k + 1] = data[_idx][j].sw_str[k];
                    }
                    data[_idx][j].crc = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(data_to_crc, data_to_crc.Length);
                }
            }
        }

        public CommMxByteArray comm_mx;

        /// <summary>
        /// A first string byte set to this value marks an entry with no string.
        /// </summary>
        public const byte COMM_MX_SW_STRING_TERMINATOR = 0xFF;
        
        private XmlSerializer serializer;
        private System.IO.FileStream file_rd;
        private System.IO.FileStream file_wr;
        
        public DeviceCommMx()
        {
            comm_mx = new CommMxByteArray();
            serializer = new XmlSerializer(typeof(CommMxByteArray));
        }

        public void CommMxSave2Xml(SaveFileDialog save_file_dialog, DeviceDataFlow flow)
        {
            flow.Save2Xml(save_file_dialog, comm_mx);
        }

        /// <summary>
        /// The matrix is passed by reference, so after a load or a device read comm_mx may point to
        /// a different instance than before.
        /// </summary>
        public void CommMxLoadFromXml(OpenFileDialog open_file_dialog, DeviceDataFlow flow)
        {
            flow.LoadFromXml(open_file_dialog, ref comm_mx);
        }

        public void CommMxFromDeviceSet(Device_t dev, DeviceDataFlow flow)
        {
            flow.GetCommMxFromDevice(dev, ref comm_mx);
        }

        public void CommMxCopyFromDeviceSet(Device_t dev, DeviceDataFlow flow)
        {
            flow.GetCommMxCopyFromDevice(dev, ref comm_mx);
        }

        public void DeviceCommMxSet(Device_t dev, DeviceDataFlow flow)
        {
            flow.DeviceCommMxSet(ref dev, comm_mx);
        }
    }
}
