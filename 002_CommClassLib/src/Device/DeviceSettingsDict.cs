using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using CommClassLib.Utils;


namespace CommClassLib.Device
{
    /// <summary>
    /// Holds the settings objects of the blocks, keyed by network address.
    /// </summary>
    public class DeviceSettingsDict : Dictionary<byte, BlockSettingsAbstract>
    {
        /// <summary>
        /// Builds the settings of a block that exists only in this program (configurator): the
        /// version-0 layout of its type (the digital RX/TX block: specific version 1, the first with
        /// per-channel records), all zero, parsed as if read from the device. Types without a
        /// settings layout give null and leave the dictionary unchanged.
        /// </summary>
        public BlockSettingsAbstract Create(byte addr)
        {
            var type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            var subType = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            var version = new Device_t.StructuresVersion(addr);
            Device_t.CommonDevProperties props;
            Device_t.Instance.PropertiesDict.TryGetValue(addr, out props);

            BlockSettingsAbstract settings = null;
            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    settings = new BlockSettingsERM(addr, Zeros(typeof(Device_t.t_erm_settings_struct)), version);
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    settings = new BlockSettingsMM(addr, Zeros(typeof(Device_t.t_mm_settings_struct)), version);
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    if (subType == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                        settings = new BlockSettingsRxHf(addr, Zeros(typeof(Device_t.t_rx_hf_settings_struct_v000)), version);
                    else if (subType == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                        settings = new BlockSettingsRxDGTL(addr, Zeros(typeof(Device_t.t_rx_dgtl_settings_struct_v001)), new Device_t.StructuresVersion(addr, 0, 1, 0));
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    settings = new BlockSettingsCommon(addr, CommonImage(), version, props);
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    settings = new BlockSettingsCCM(addr, Zeros(typeof(Device_t.t_ccm_settings)), version, props);
                    break;
            }

            if (settings != null)
            {
                base[addr] = settings;
            }
            return settings;
        }

        private static byte[] Zeros(Type layout)
        {
            return new byte[Marshal.SizeOf(layout)];
        }

        // COMMON block, version 0 (CommonDevSettings_nt.TryParse): a 25-byte header whose last two
        // bytes hold the utility area length + 2, no utilities, the scenario byte, the alarm word
        // and the crc of everything before it.
        private static byte[] CommonImage()
        {
            byte[] image = new byte[25 + 1 + 4 + 2];
            image[23] = 2;
            ushort crc = CrcTool.CRC16ArrTable(image, image.Length - 2);
            image[image.Length - 2] = (byte)crc;
            image[image.Length - 1] = (byte)(crc >> 8);
            return image;
        }

        /// <summary>
        /// Writes the edited fields of every block into its data object.
        /// </summary>
        public void UpdateData()
        {
            foreach (var settings in Values)
            {
                if (settings != null)
                    settings.UpdateDataObj();
            }
        }
    }
}
