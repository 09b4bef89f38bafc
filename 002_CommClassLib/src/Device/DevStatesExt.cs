/*
 * Decodes and re-encodes a device's extended state payload: a version prefix followed by a
 * marshalled structure. The structure's type depends on the device type and subtype taken from the
 * network address. The address constructor sets DevType and DevSubtype before calling Parse, and
 * ToBytes picks its layout from the same two fields, so both must be set before either method
 * runs. ToBytes writes the prefix and structure in the order Parse reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public class DevStatesExt
    {
        // поле версии (НЕ ТРОГАТЬ)
        public UInt32 Version;
        // поле состояния (можно заменить на любой struct или добавить несколько новых
        //          "public object StructRxtxHfExtend;" и т.д.)
        public object Structure;

        public CommClassLib.Utils.t_cbnt_ntwrk_dev_type DevType;
        public CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype DevSubtype;

        public DevStatesExt()
        {

        }

        public DevStatesExt(byte addr, byte[] data)
        {
            DevType = (CommClassLib.Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            DevSubtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            Parse(data);
        }

        public void Parse(byte[] data)
        {
            // CCM payloads carry a four-byte version in BitConverter's machine byte order. For a
            // 20-byte payload the remaining 16 bytes go to the structure, and a payload under four
            // bytes throws on the indexing.
            if (DevType == t_cbnt_ntwrk_dev_type.CCM)
            {
                Version = BitConverter.ToUInt32(new byte[] { data[0], data[1], 
                                        data[2], data[3]}, 0);

                byte[] buf = new byte[data.Length - 4];
                Array.Copy(data, 4, buf, 0, data.Length - 4);
                Structure = (t_ccm_ext_info)CommonUtils.MarshallArrayToStruct(buf, typeof(t_ccm_ext_info));
            }
            else if (DevType == t_cbnt_ntwrk_dev_type.RXTX)
            {
                if (DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                {
                    // The HF channel subtype uses a one-byte version, so everything after the
                    // first byte is the structure.
                    Version = data[0];
                    byte[] buf = new byte[data.Length - 1];
                    Array.Copy(data, 1, buf, 0, data.Length - 1);
                    Structure = (t_rxtx_hf_ext_info)CommonUtils.MarshallArrayToStruct(buf, typeof(t_rxtx_hf_ext_info));
                }
                else if (DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                {
                    Version = BitConverter.ToUInt32(new byte[] { data[0], data[1], 
                                        data[2], data[3]}, 0);

                    byte[] buf = new byte[data.Length - 4];
                    Array.Copy(data, 4, buf, 0, data.Length - 4);
                    Structure = (t_rxtx_dgtl_ext_info)CommonUtils.MarshallArrayToStruct(buf, typeof(t_rxtx_dgtl_ext_info));
                }
            }
        }

        /// <summary>
        /// Other type and subtype combinations produce an empty array, just as Parse leaves Version
        /// and Structure unchanged for them.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> lst = new List<byte>();
            if (DevType == t_cbnt_ntwrk_dev_type.CCM)
            {
                lst.AddRange(BitConverter.GetBytes(Version));

                lst.AddRange(CommonUtils.MarshallStructToArray(Structure));
            }
            else if (DevType == t_cbnt_ntwrk_dev_type.RXTX)
            {
                if (DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                {
                    // Convert.ToByte throws an OverflowException if Version exceeds 255, since
                    // this layout has room for one byte only.
                    lst.Add(Convert.ToByte(Version));

                    lst.AddRange(CommonUtils.MarshallStructToArray(Structure));
                }
                else if (DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                {
                    lst.AddRange(BitConverter.GetBytes(Version));

                    lst.AddRange(CommonUtils.MarshallStructToArray(Structure));
                }
            }
            return lst.ToArray();
        }
    }
}
