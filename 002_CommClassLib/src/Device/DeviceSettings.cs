/*
 * Holds the two twelve-slot settings tables for ERM and MM modules and moves them to and from XML
 * through a DeviceDataFlow. The caller supplies the file dialog, and each save or load method
 * simply hands the matching wrapper to the flow.
 */
using System;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public class DeviceSettings
    {
        public MMSettingsByteArray mm_settings;
        public ERMSettingsByteArray erm_settings;

        public DeviceSettings() : base()
        {
            mm_settings = new MMSettingsByteArray();
            erm_settings = new ERMSettingsByteArray();
        }

        public void ERMSettingsSave2Xml(SaveFileDialog save_file_dialog, DeviceDataFlow flow)
        {
            flow.Save2Xml(save_file_dialog, erm_settings);
        }

        public void ERMSettingsLoadFromXml(OpenFileDialog open_file_dialog, DeviceDataFlow flow)
        {
            // The wrapper is passed by ref, so the flow may replace erm_settings with a new
            // object, and code still holding the old reference will not see the loaded data.
            flow.LoadFromXml(open_file_dialog, ref erm_settings);
        }

        public void MMSettingsSave2Xml(SaveFileDialog save_file_dialog, DeviceDataFlow flow)
        {
            flow.Save2Xml(save_file_dialog, mm_settings);
        }

        public void MMSettingsLoadFromXml(
            OpenFileDialog open_file_dialog,
            DeviceDataFlow flow
        )
        {
            flow.LoadFromXml(open_file_dialog, ref mm_settings);
        }

        public class MMSettingsByteArray
        {
            public Device_t.t_mm_settings_struct[] data;

            public MMSettingsByteArray() : base()
            {
                // Twelve slots, the same fixed table size that Settings uses for its module
                // tables.
                data = new Device_t.t_mm_settings_struct[12];
            }
        }

        public class ERMSettingsByteArray
        {
            public Device_t.t_erm_settings_struct[] data;

            public ERMSettingsByteArray() : base()
            {
                data = new Device_t.t_erm_settings_struct[12];
            }
        }

        /// <summary>
        /// Pairs a numeric ID with serializable common device settings so that both are written
        /// together.
        /// </summary>
        [Serializable]
        public struct CommonSettingSerializationStuct
        {
            public uint ID;
            public Device_t.t_common_dev_settings_serializable data;
        }
    }
}
