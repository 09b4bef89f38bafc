using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using CommClassLib.Utils;


namespace CommClassLib.Device
{
    /// <summary>
    /// Holds the extended states of the blocks that have them (CCM, RXTX), keyed by network address.
    /// </summary>
    public class DeviceStatesExtDict : Dictionary<byte, DevStatesExt>
    {
        /// <summary>
        /// Makes an all-zero extended state for the block, laid out as DevStatesExt.Parse reads it
        /// (version, then the state structure). Other blocks give null and no entry.
        /// </summary>
        public DevStatesExt Create(byte addr)
        {
            var type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            var subType = Device_t.GetDeviceSubTypeFromDevAdd(addr);

            int versionSize = 0;
            Type layout = null;
            if (type == t_cbnt_ntwrk_dev_type.CCM)
            {
                versionSize = 4;
                layout = typeof(t_ccm_ext_info);
            }
            else if (type == t_cbnt_ntwrk_dev_type.RXTX && subType == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
            {
                versionSize = 1;
                layout = typeof(t_rxtx_hf_ext_info);
            }
            else if (type == t_cbnt_ntwrk_dev_type.RXTX && subType == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
            {
                versionSize = 4;
                layout = typeof(t_rxtx_dgtl_ext_info);
            }

            if (layout == null)
                return null;

            var states = new DevStatesExt(addr, new byte[versionSize + Marshal.SizeOf(layout)]);
            base[addr] = states;
            return states;
        }
    }
}
