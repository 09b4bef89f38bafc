/*
 * Reads and writes device data as XML, either as plain files or through a compressed archive, and
 * copies communication-matrix, network-specification and key-state data out of or into a Device_t.
 * Container methods build a fresh XmlSerializer from the container's runtime type plus extraTypes,
 * and the typed settings overloads reuse serializers built once in the constructor. Dialog
 * overloads set the filter and show the dialog themselves, except SaveSCH2CompressedXml, which
 * only reads FileName. The file_rd and file_wr fields hold the stream of the latest call, and
 * Dispose releases any that are still open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommClassLib.Containers;
using CommClassLib.Compression;


namespace CommClassLib.Device
{
    public class DeviceDataFlow : IDisposable
    {
        /// <summary>
        /// Serializers built once in the constructor and reused by the typed Save2Xml and
        /// LoadFromXml overloads, so those calls skip building a serializer each time.
        /// </summary>
        private XmlSerializer comm_mx_serializer;
        private XmlSerializer mm_settings_serializer;
        private XmlSerializer erm_settings_serializer;
        private XmlSerializer ccm_settings_serializer;
        private XmlSerializer rxtx_settings_serializer;
        private XmlSerializer spec_serializer;
        private XmlSerializer _xmlSerializer;
        /// <summary>
        /// Each load or save replaces this stream, and only the stream from the latest call is
        /// reachable by Dispose.
        /// </summary>
        private FileStream file_rd;
        private FileStream file_wr;
        /// <summary>
        /// Passed as the extra known types to every container serializer, so derived types stored
        /// inside a DeviceContainer can be written and read back.
        /// </summary>
        public Type[] extraTypes { get; set; }

        public DeviceDataFlow()
        {
            comm_mx_serializer = new XmlSerializer(typeof(DeviceCommMx.CommMxByteArray));
            erm_settings_serializer = new XmlSerializer(typeof(DeviceSettings.ERMSettingsByteArray));
            mm_settings_serializer = new XmlSerializer(typeof(DeviceSettings.MMSettingsByteArray));
            spec_serializer = new XmlSerializer(typeof(Device_t.CbntNtwrkSpecification));
        }
        /// <summary>
        /// The streams are closed at the end of each call, but an exception that escapes a load or
        /// save leaves its stream open until this runs.
        /// </summary>
        public void Dispose()
        {
            if (file_rd != null)
                file_rd.Dispose();
            if (file_wr != null)
                file_wr.Dispose();
        }
        /// <summary>
        /// Returns false and leaves _container unchanged when the file is missing or
        /// deserialization throws. On success the caller's reference is replaced by the newly read
        /// container.
        /// </summary>
        public bool LoadFromXml(ref DeviceContainer _container, string _filename)
        {
            bool ret = false;
            if (File.Exists(_filename))
            {
                // FileShare.ReadWrite allows the open to succeed while another handle is writing
                // the same file.
                file_rd = File.Open(_filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // The root type comes from the object the caller passes in, so a derived container
                // instance is read back as that derived type.
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                try
                {
                    _container = (DeviceContainer)_xmlSerializer.Deserialize(file_rd);
                    ret = true;
                }
                catch (Exception _exc)
                {
                }
                file_rd.Close();
            }
            return ret;
        }
        /// <summary>
        /// Returns false on a cancelled dialog, when the decompressor returns null, or when the XML
        /// fails to deserialize. In every failure case _container keeps its previous value.
        /// </summary>
        public bool LoadSchFromCompressedXml(OpenFileDialog open_file_dialog, ref DeviceContainer _container)
        {
            bool ret = true;
            open_file_dialog.Filter = "kedr2sch (*.kedr2sch)|*.kedr2sch|zip (*.zip)|*.zip";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(open_file_dialog.FileName))
                {
                    using(MemoryStream _ms_xml = ICSharpZipWrapper.Decompress(open_file_dialog.FileName))
                    {
                        if (_ms_xml != null)
                        {
                            // Rewinding ensures the serializer reads from the first byte, whatever
                            // position the decompressor left the stream at.
                            _ms_xml.Position = 0;
                            _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                            try
                            {
                                _container = (DeviceContainer)_xmlSerializer.Deserialize(_ms_xml);
                            }
                            catch (Exception _exc)
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                }
            }
            else ret = false;
            return ret;
        }
        public bool LoadCompressedXml(ref DeviceContainer _container, string _filename)
        {
            bool ret = true;
            if (File.Exists(_filename))
            {
                using (MemoryStream _ms_xml = ICSharpZipWrapper.Decompress(_filename))
                {
                    // A null stream from the decompressor returns false, and so does a missing
                    // file.
                    if (_ms_xml != null)
                    {
                        _ms_xml.Position = 0;
                        _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                        try
                        {
                            _container = (DeviceContainer)_xmlSerializer.Deserialize(_ms_xml);
                        }
                        catch (Exception _exc)
                        {
                            // Fallback path: when the serializer rejects the XML, a fresh
                            // container reads the same bytes through its own LoadXml, and the
                            // method still returns true.
                            _container = new CommClassLib.Containers.DeviceContainer();
                            // The failed Deserialize attempt has advanced the stream, so it is
                            // rewound before the second reader starts.
                            _ms_xml.Position = 0;
                            _container.LoadXml(_ms_xml);
                        }
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            else ret = false;
            return ret;
        }
        /// <summary>
        /// Any deserialization error is ignored, so after a failed read the caller keeps its old
        /// container.
        /// </summary>
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceContainer _container)
        {
            open_file_dialog.Filter = "файлы контейнеров настроек устройства (*.xml)|*.xml|All files (*.*)|*.*";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);

                try
                {
                    // The as cast yields null instead of throwing if the root object is not a
                    // DeviceContainer.
                    _container = _xmlSerializer.Deserialize(file_rd) as DeviceContainer;
                }
                catch (Exception _exc)
                {
                }
                file_rd.Close();
            }
        }
        /// <summary>
        /// File.Create truncates an existing file before writing, so a failed serialization can
        /// leave a partial or empty file behind.
        /// </summary>
        public void Save2Xml(ref DeviceContainer _container, string _filename)
        {
            file_wr = File.Create(_filename);
            try
            {
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                _xmlSerializer.Serialize(file_wr, _container);
            }
            catch (Exception _exc)
            {
                MessageBox.Show(_exc.InnerException.Message);
            }
            file_wr.Close();
        }
        /// <summary>
        /// Serializes the whole container into memory, then hands the stream, the target file name
        /// and _xmlname to the compressor.
        /// </summary>
        public void Save2CompressedXml(ref DeviceContainer _container, string _filename, string _xmlname)
        {
            using (MemoryStream _ms_xml = new MemoryStream())
            {
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                _xmlSerializer.Serialize(_ms_xml, _container);
                // The stream sits at its end after Serialize, so it is reset before the compressor
                // reads it.
                _ms_xml.Position = 0;
                ICSharpZipWrapper.Compress(_ms_xml, _filename, _xmlname);
            }
        }
        /// <summary>
        /// The dialog is never shown here, so the caller must set FileName first. Serializer and
        /// compressor exceptions propagate, and otherwise the method returns true.
        /// </summary>
        public bool SaveSCH2CompressedXml(ref DeviceContainer _container, SaveFileDialog save_file_dialog )
        {
            bool ret = false;
            using (MemoryStream _ms_xml = new MemoryStream())
            {
                _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                _xmlSerializer.Serialize(_ms_xml, _container);
                _ms_xml.Position = 0;
                // The inner name is built from the current short date and long time, so its exact
                // text depends on the current culture's formats.
                ICSharpZipWrapper.Compress(_ms_xml, save_file_dialog.FileName, "arch_" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToLongTimeString() + ".xml");
                ret = true;
            }
            return ret;
        }
        public void Save2Xml(ref DeviceContainer _container, SaveFileDialog save_file_dialog)
        {
            save_file_dialog.Filter = "файлы контейнеров настроек устройства (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);
                try
                {
                    _xmlSerializer = new XmlSerializer(_container.GetType(), extraTypes);
                    _xmlSerializer.Serialize(file_wr, _container);
                }
                catch (Exception _exc) { MessageBox.Show(_exc.InnerException != null ? _exc.InnerException.Message : _exc.Message); }
                file_wr.Close();
            }
        }
        /// <summary>
        /// Uses the serializer created in the constructor and lets serialization exceptions
        /// propagate to the caller.
        /// </summary>
        public void Save2Xml(SaveFileDialog save_file_dialog, DeviceCommMx.CommMxByteArray comm_mx)
        {
            save_file_dialog.Filter = "файлы исполнительных схем (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);
                comm_mx_serializer.Serialize(file_wr, comm_mx);
                file_wr.Close();
            }
        }
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceCommMx.CommMxByteArray comm_mx)
        {
            open_file_dialog.Filter = "файлы исполнительных схем (*.xml)|*.xml|All files (*.*)|*.*";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                // With no try block, a malformed file throws past the Close call, leaving file_rd
                // for Dispose.
                comm_mx = (DeviceCommMx.CommMxByteArray)comm_mx_serializer.Deserialize(file_rd);
                file_rd.Close();
            }
        }
        public void Save2Xml(SaveFileDialog save_file_dialog,DeviceSettings.ERMSettingsByteArray settings)
        {
            save_file_dialog.Filter = "файлы настроек МИР (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);
                erm_settings_serializer.Serialize(file_wr, settings);
                file_wr.Close();
            }
        }
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceSettings.ERMSettingsByteArray settings)
        {
            open_file_dialog.Filter = "файлы настроек МИР (*.xml)|*.xml|All files (*.*)|*.*";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                settings = (DeviceSettings.ERMSettingsByteArray)erm_settings_serializer.Deserialize(file_rd);
                file_rd.Close();
            }
        }
        public void Save2Xml(SaveFileDialog save_file_dialog, DeviceSettings.MMSettingsByteArray settings)
        {
            save_file_dialog.Filter = "файлы настроек МУ (*.xml)|*.xml|All files (*.*)|*.*";
            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_wr = File.Create(save_file_dialog.FileName);
                mm_settings_serializer.Serialize(file_wr, settings);
                file_wr.Close();
            }
        }
        public void LoadFromXml(OpenFileDialog open_file_dialog, ref DeviceSettings.MMSettingsByteArray settings)
        {
            open_file_dialog.Filter = "файлы настроек МИР (*.xml)|*.xml|All files (*.*)|*.*";
            if (open_file_dialog.ShowDialog() == DialogResult.OK)
            {
                file_rd = File.Open(open_file_dialog.FileName, FileMode.Open);
                settings = (DeviceSettings.MMSettingsByteArray)mm_settings_serializer.Deserialize(file_rd);
                file_rd.Close();
            }
        }
        /// <summary>
        /// Deep copy: both array levels are newly allocated to the device's lengths, so resizing or
        /// replacing rows in the copy does not affect the device.
        /// </summary>
        public void GetCommMxCopyFromDevice(Device_t dev, ref DeviceCommMx.CommMxByteArray comm_mx)
        {
            comm_mx.data = new Device_t.t_erm_pa_comm_mx_v2_struct[dev.devices_comm_mx.Length][];
            for (int i = 0; i < dev.devices_comm_mx.Length; i++)
            {
                comm_mx.data[i] = new Device_t.t_erm_pa_comm_mx_v2_struct[dev.devices_comm_mx[i].Length];
                for (int j = 0; j < dev.devices_comm_mx[i].Length; j++)
                {
                    comm_mx.data[i][j].priority = dev.devices_comm_mx[i][j].priority;
                    // A null sw_str is skipped and stays at the new element's default. A non-null
                    // one is copied byte by byte into a new array, so the two byte buffers are
                    // independent.
                    if (dev.devices_comm_mx[i][j].sw_str != null)
                    {
                        comm_mx.data[i][j].sw_str = new byte[dev.devices_comm_mx[i][j].sw_str.Length];
                        for (int j1 = 0; j1 < dev.devices_comm_mx[i][j].sw_str.Length; j1++)
                            comm_mx.data[i][j].sw_str[j1] = dev.devices_comm_mx[i][j].sw_str[j1];
                    }
                    comm_mx.data[i][j].crc = dev.devices_comm_mx[i][j].crc;
                }
            }
        }
        /// <summary>
        /// Unlike GetCommMxCopyFromDevice, this assigns the same array reference, so later edits
        /// through comm_mx.data change the device's matrix too.
        /// </summary>
        public void GetCommMxFromDevice(Device_t dev, ref DeviceCommMx.CommMxByteArray comm_mx)
        {
            comm_mx.data = dev.devices_comm_mx;
        }
        public void GetCommMxFromDevice(Device_t dev, ref CommMx.Mx comm_mx)
        {
            comm_mx.data = dev.devices_comm_mx;
        }
        /// <summary>
        /// dev is taken by ref, so the assignment reaches the caller's variable even when Device_t
        /// is a value type. Afterwards the device and comm_mx share one array.
        /// </summary>
        public void DeviceCommMxSet(ref Device_t dev, DeviceCommMx.CommMxByteArray comm_mx)
        {
            dev.devices_comm_mx = comm_mx.data;
        }
        public void DeviceCommMxSet(ref Device_t dev, CommMx.Mx comm_mx)
        {
            dev.devices_comm_mx = comm_mx.data;
        }
        
        /// <summary>
        /// Prefers the v1 specification when its ccm unit array is set and otherwise uses v2. When
        /// neither is set, spec.data keeps whatever value it already had.
        /// </summary>
        public void GetCbntNtwrkSpecFromDevice(Device_t dev, ref CbntNtwrk.Specification spec)
        {
            if(dev.cbnt_ntwrk_spec_v1.cbnt_ntwrk_unit_ccm != null )
                spec.data = dev.cbnt_ntwrk_spec_v1;
            else
                if(dev.cbnt_ntwrk_spec_v2.cbnt_ntwrk_unit_ccm != null)
                    spec.data = dev.cbnt_ntwrk_spec_v2;
        }
        public void GetMstrUIDFromDevice(Device_t dev, ref CbntNtwrk.Specification spec)
        {
            spec.MstrUID = dev.MstrUID;
        }
        /// <summary>
        /// Assigns dev.cbnt_key_state directly to key.data, so when it is a reference type both
        /// sides refer to the same instance.
        /// </summary>
        public void GetCbntKeyStateFromDevice(Device_t dev, ref CbntKey.KeyState key)
        {
            key.data = dev.cbnt_key_state;
        }
    }
}
