/*
 * Keeps a table of 12 module rows by 64 entries, each holding a 66-byte sw_str, a priority and a
 * CRC-16 over the priority followed by the string. Mx builds every entry empty: a terminator byte
 * first, priority equal to the entry index, and the matching CRC. CommMxFromValbelorContainerSet
 * rewrites entries from a schematic container, mapping byte 192 to 128 and recomputing each CRC.
 * The device methods hand the same table to a DeviceDataFlow for reading or writing.
 */
using CommClassLib.ValbelorComponents;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public class CommMx
    {
        /// <summary>
        /// Shared by every method here; CommMxFromDeviceSet passes it by ref, so the flow may put a
        /// different Mx object in its place.
        /// </summary>
        public Mx comm_mx;

        public const byte COMM_MX_SW_STRING_TERMINATOR = 0xFF;

        /// <summary>
        /// Set to true by CommMxFromDeviceSet and IsRdd and never reset in this class.
        /// </summary>
        public bool isRdd = false;

        public CommMx()
        {
            comm_mx = new Mx();
        }
        public void CommMxFromValbelorContainerSet(ValbelorContainer container)
        {
            byte i = 0;
            byte j;

            byte[] tmp;

            for (i = 0; i < 12; i++)
            {
                byte j_2 = 0;
                // j counts 0, 2, ... 126, so the loop runs 64 times; only j_2, raised by one each
                // pass, serves as the entry index for GetSch and data.
                for (j = 0; j < 64 * 2; j += 2)
                {
                    tmp = container.GetSch(j_2, i);
                    if (tmp != null)
                    {
                        // The priority goes at index 0, then the 66 string bytes, the same layout
                        // the Mx constructor checksums.
                        byte[] crc_tmp = new byte[67];
                        byte[] tmp2 = new byte[130];

                        int len = tmp[0] & 63;

                        if (len != 0)
                        {
                            System.Array.Copy(tmp, tmp2, len + 1);
                        }

                        // The priority is kept from the existing entry; the schematic supplies
                        // only the string.
                        crc_tmp[0] = comm_mx.data[i][j_2].priority;
                        // writing values string in schematic as bit mask
                        int cnt = 0;

                        // Zeroing first leaves every byte past the schematic string at 0, like the
                        // zero tail of the new crc_tmp, so both hold the same bytes.
                        for (int k = 0; k < comm_mx.data[i][j_2].sw_str.Length; k++)
                        {
                            comm_mx.data[i][j_2].sw_str[k] = 0;
                        }

                        cnt = 0;
                        // cnt rises on both branches, so it always equals k and byte k lands at
                        // position k; tmp may hold at most 66 bytes or the write past sw_str
                        // throws. Example: {0x03, 0xC0, 0x11} gives sw_str {0x03, 0x80, 0x11, 0,
                        // ...}.
                        for (int k = 0; k < tmp.Length; k++)
                        {
                            if (tmp[k] != 192)
                            {
                                comm_mx.data[i][j_2].sw_str[cnt] = tmp[k];
                                crc_tmp[cnt + 1] = tmp[k];
                                cnt++;
                            }
                            else
                            {
                                comm_mx.data[i][j_2].sw_str[cnt] = 128;
                                crc_tmp[cnt + 1] = 128;
                                cnt++;
                            }

                        }
                        comm_mx.data[i][j_2].crc = (ushort)CrcTool.CRC16ArrTable(crc_tmp, comm_mx.data[i][j_2].sw_str.Length + 1);
                    }
                    else
                    {
                        // With no schematic entry the row reverts to empty: a terminator followed
                        // by zeros. Priority is left as it was and the crc is recomputed.
                        if (comm_mx.data[i][j_2].sw_str != null)
                        {
                            comm_mx.data[i][j_2].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                            for (int k = 1; k < comm_mx.data[i][j_2].sw_str.Length; k++)
                            {
                                comm_mx.data[i][j_2].sw_str[k] = 0;
                            }
                            byte[] crc_empty = new byte[comm_mx.data[i][j_2].sw_str.Length + 1];
                            crc_empty[0] = comm_mx.data[i][j_2].priority;
                            System.Array.Copy(comm_mx.data[i][j_2].sw_str, 0, crc_empty, 1, comm_mx.data[i][j_2].sw_str.Length);
                            comm_mx.data[i][j_2].crc = (ushort)CrcTool.CRC16ArrTable(crc_empty, comm_mx.data[i][j_2].sw_str.Length + 1);
                        }
                    }
                    j_2 += 1;
                }
            }

        }
        public void CommMxFromDeviceSet(Device_t dev, DeviceDataFlow flow)
        {
            // isRdd is set only after the call returns, so an exception from the flow leaves it
            // unchanged.
            flow.GetCommMxFromDevice(dev, ref comm_mx);
            isRdd = true;
        }
        public void DeviceCommMxSet(Device_t dev, DeviceDataFlow flow)
        {
            // The ref is to this method's own parameter, so a reassignment by the flow does not
            // reach the caller's variable.
            flow.DeviceCommMxSet(ref dev, comm_mx);
        }
        public void IsRdd()
        {
            isRdd = true;
        }
        public class Mx
        {
            public Device_t.t_erm_pa_comm_mx_v2_struct[][] data;
            public Mx()
            {
                data = new Device_t.t_erm_pa_comm_mx_v2_struct[12][];

                // One scratch buffer is reused for every entry; all 67 bytes are rewritten each
                // pass, so nothing carries over.
                byte[] tmp = new byte[67];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = new Device_t.t_erm_pa_comm_mx_v2_struct[64];
                    for (byte j = 0; j < 64; j++)
                    {
                        data[i][j].sw_str = new byte[66];
                        data[i][j].priority = j;
                        data[i][j].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                        tmp[0] = data[i][j].priority;
                        // writing values string in schematic as bit mask
                        for (int k = 0; k < 66; k++)
                        {
                            tmp[k + 1] = data[i][j].sw_str[k];
                        }
                        // Here the length passed is sw_str.Length + 1, 67, so the checksum covers the
                        // priority and all 66 string bytes.
                        data[i][j].crc = (ushort)CrcTool.CRC16ArrTable(tmp, data[i][j].sw_str.Length + 1);
                    }
                }
            }
            /// <summary>
            /// Resets row _idx to the constructor's empty defaults with new sw_str arrays; it
            /// reuses the existing row array, so _idx must be 0 to 11.
            /// </summary>
            public void AddModule(int _idx)
            {
                byte[] tmp = new byte[67];
                for (byte j = 0; j < 64; j++)
                {
                    data[_idx][j].sw_str = new byte[66];
                    data[_idx][j].priority = j;
                    data[_idx][j].sw_str[0] = COMM_MX_SW_STRING_TERMINATOR;
                    tmp[0] = data[_idx][j].priority;
                    // writing values string in schematic as bit mask
                    for (int k = 0; k < 66; k++)
                    {
                        tmp[k + 1] = data[_idx][j].sw_str[k];
                    }
                    data[_idx][j].crc = (ushort)CrcTool.CRC16ArrTable(tmp, data[_idx][j].sw_str.Length + 1);
                }
            }
        }
    }
}
