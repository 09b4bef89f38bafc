/*
 * Captures a device's settings, firmware versions, states and other data into a flat object array,
 * stamps it with a salted hash, and stores it as compressed XML. GetFromDevice reads from a
 * Device_t, which is the shared Instance unless one is passed in, and replaces Info. ComputeHash
 * then derives Salt and Hash from Info. SaveXml hands the whole object to DeviceSerializer and
 * zips the result under a single entry. LoadXml reverses this: it decompresses the file and lets
 * DeviceSerializer fill the public fields by reflection. When saving, call GetFromDevice, then
 * ComputeHash, then SaveXml, because Hash is written only if it was set before serialization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Xml;
using CommClassLib.Compression;
using System.IO;
using CommClassLib.Device;
using System.Xml.Serialization;
using CommClassLib.Utils;

namespace CommClassLib.Containers
{
    /// <summary>
    /// Снимок блока. Храранине настроек, версии и текущих параметров всего блока
    /// </summary>
    public class DeviceContainer
    {
        /// <summary>
        /// Время сохранения контейнера
        /// </summary>
        public DateTime SerializeTime;

        /// <summary>
        /// Имя пользователя, который производит сохранение контейнера
        /// </summary>
        public string User;

        /// <summary>
        /// Список уникальных идентификаторов устройств, к которым относятся данные, что хранит контейнер
        /// </summary>
        public Device.Device_t.DevID[] UIDs;

        /// <summary>
        /// Типы сериализации устройств
        /// </summary>
        public Utils.t_DevSerializeTypes[] SerializeTypes;

        /// <summary>
        /// Путь, где сохранен данный файл(если сохранен)
        /// </summary>
        public string FilePath;

        /// <summary>
        /// Filled only by GetFromDevice. It holds, in order: an optional SavingSettingsClass built
        /// from the blank; then the untagged objects from each allowed block's settings; then one
        /// object[] per other selected flag, whose first element is the DeviceSerializerFlags value
        /// and whose remaining elements are that section's payload.
        /// </summary>
        public object[] Info;

        /// <summary>
        /// Контрольный код
        /// </summary>
        public string Hash;

        /// <summary>
        /// Добавочный массив случайных байт
        /// </summary>
        public string Salt;

        /// <summary>
        /// Необходимый НС для сериализации контейнера
        /// ex: НС, на котором была выворона РП
        /// </summary>
        public Utils.t_cbnt_ntwrk_dev_type DevType = Utils.t_cbnt_ntwrk_dev_type.NO_TYPE;

        /// <summary>
        /// Тип контейнера
        /// </summary>
        public Utils.t_ContainerType ContainerType = Utils.t_ContainerType.t_NONE;

        /// <summary>
        /// XmlSerializer leaves this out, so it never reaches saved files. The constructor gives it
        /// an empty list, and no method here reads or changes it.
        /// </summary>
        [XmlIgnore]
        public readonly List<Device.IdentityStruct> AllowedSettingsIdents;

        /// <summary>
        /// Генерирует добавочный массив случайных байт
        /// </summary>
        /// <returns>Массив случайных байт</returns>
        public string GenerateSalt()
        {
            using (RandomNumberGenerator _rand = RandomNumberGenerator.Create())
            {
                // One random byte picks the salt length. For example, a byte of 200 gives 1 + 200
                // % 11 = 1 + 2 = 3 salt bytes, and any byte gives a length from 1 to 11.
                byte[] _lenByte = new byte[1];
                _rand.GetBytes(_lenByte);
                byte _len = (byte)(1 + _lenByte[0] % 11);
                byte[] _bytes = new byte[_len];
                _rand.GetBytes(_bytes);

                StringBuilder sb = new StringBuilder();
                // Each byte becomes two upper-case hex digits, so the salt string is 2 to 22
                // characters long. For example, bytes 0x0A and 0xFF give "0AFF".
                for (int i = 0; i < _bytes.Length; i++) { sb.Append(_bytes[i].ToString("X2")); }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public DeviceContainer()
        {
            // A readonly field can only be assigned here or in its initializer, so every instance
            // starts with an empty list.
            AllowedSettingsIdents = new List<IdentityStruct>();
        }

        #region serialize
        /// <summary>
        /// Загружает из файла Xml
        /// </summary>
        /// <param name="path"></param>
        public void LoadXml(string path)
        {
            // This is set before deserialization, so a FilePath element stored in the file, if
            // there is one, replaces it.
            FilePath = path;
            // The file on disk is a compressed archive, and the decompressed XML comes back as a
            // memory stream.
            MemoryStream in_stream = ICSharpZipWrapper.Decompress(path);
            LoadXml(in_stream);
        }

        public void LoadXml(MemoryStream stream)
        {
            // Rewinds so that a stream that was just written or decompressed is read from its
            // start.
            stream.Position = 0;
            // The deserializer writes straight into this instance's public fields. Fields with no
            // matching element in the XML keep their current values.
            DeviceSerializer ser = new DeviceSerializer(this);
            ser.Deserialize(stream);
        }

        public void SaveXml(string path)
        {
            DeviceSerializer ser = new DeviceSerializer(this);
            // SerializerTypes gives XmlSerializer the extra classes that may appear inside the
            // object-typed Info array.
            MemoryStream out_stream = ser.Serialize(SerializerTypes);
            // This is assigned after serialization, so the saved XML carries the previous FilePath
            // value, not this path.
            FilePath = path;

            // Compressing 
            out_stream.Position = 0;
            // Serialize leaves the stream at its end, hence the rewind. The XML is stored inside
            // the archive under a fixed entry name.
            ICSharpZipWrapper.Compress(out_stream, path, "recovery_point.xml");
            out_stream.Close();
        }
        #endregion serialize

        #region serialize data getting

        public void GetFromDevice(DeviceSerializerFlags flags, List<byte> allowedAddrs, Containers.DataContainerStringInfo0 blank)
        {
            // This overload always reads from the shared Device_t instance.
            Device.Device_t device = Device.Device_t.Instance;
            GetFromDevice(device, flags, allowedAddrs, blank);
        }

        public void GetFromDevice(Device.Device_t device, DeviceSerializerFlags flags, List<byte> allowedAddrs, Containers.DataContainerStringInfo0 blank)
        {
            List<object> out_info = new List<object>();

            // With a blank, the first entry of Info is a SavingSettingsClass that wraps it with
            // NO_TYPE, no subtype and 0.
            if (blank != null)
            {   
                var blockSettingsc = new Device.DevDataTypes.BlockSettings.SavingSettingsClass(Utils.t_cbnt_ntwrk_dev_type.NO_TYPE, Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0, blank);
                out_info.Add(blockSettingsc);
            }

            // Each section is tested against its own bit, so any combination of flags works.
            // Sections always go into Info in the fixed order of this method.
            if ((flags & DeviceSerializerFlags.Settings) == DeviceSerializerFlags.Settings)
            {
                Device.DeviceSettingsDict blockSettingsDict = device.GetActualSettings();

                // Only addresses in allowedAddrs that also have a settings entry contribute, in
                // allowedAddrs order. A repeated address adds its objects twice.
                foreach (var allowedAddr in allowedAddrs)
                {
                    if (blockSettingsDict.ContainsKey(allowedAddr))
                    {
                        var v = blockSettingsDict[allowedAddr];
                        if (v != null)
                        {
                            // These objects are added flat, with no flag tag, unlike every later
                            // section.
                            object[] objs = v.GetObjectArrayToSaving();
                            if (objs != null)                            
                                out_info.AddRange(objs);                            
                        }
                    }
                }

                // This runs on every block in BlockSettingsDict, not just the allowed addresses,
                // and only after the settings have been collected.
                foreach (var item in device.BlockSettingsDict)
                    item.Value.ConvertLstSscToprimaryStruct();
            }

            if ((flags & DeviceSerializerFlags.FWVersions) == DeviceSerializerFlags.FWVersions)
            {
                List<object> v = new List<object>();
                foreach (var allowedAddr in allowedAddrs)
                {
                    bool isFirst = true;
                    // Slot 0 takes the firmware version, slot 1 the PLIS version and slot 2 the
                    // bridge version. Slots with no entry stay null.
                    object[] fws = new object[3];
                    if (device.BlocksFirmwareDict.ContainsKey((byte)allowedAddr))
                    {
                        Device_t.FirmwareVersion fw = device.BlocksFirmwareDict[(byte)allowedAddr];
                        fws[0] = fw.ToBytes();
                        isFirst = false;
                    }
                    if (device.BlocksPLISDict.ContainsKey((byte)allowedAddr))
                    {
                        Device_t.FirmwareVersion plis = device.BlocksPLISDict[(byte)allowedAddr];
                        fws[1] = plis.ToBytes();
                        isFirst = false;
                    }
                    // The bridge dictionary is keyed by address + 0x80, cast to a byte. Address
                    // 0x05 looks up 0x85, while 0x90 wraps from 0x110 to 0x10.
                    if (device.BlocksBridgeDict.ContainsKey((byte)((byte)allowedAddr + 0x80)))
                    {
                        Device_t.FirmwareVersion bridge = device.BlocksBridgeDict[(byte)((byte)allowedAddr + 0x80)];
                        fws[2] = bridge.ToBytes();
                        isFirst = false;
                    }
                    // isFirst stays true only when none of the three versions was found, and then
                    // the address is skipped. Otherwise v gets the address and its array one after
                    // the other, so the list alternates between them.
                    if (!isFirst)
                    {
                        v.Add((byte)allowedAddr);
                        v.Add(fws);
                    }
                }
                // The section is added even when v is empty, so a set flag always yields its
                // entry.
                object[] objs = new object[] { DeviceSerializerFlags.FWVersions, v.ToArray() };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.HWRP) == DeviceSerializerFlags.HWRP)
            {
                List<object> v = new List<object>();
                foreach (var allowedAddr in allowedAddrs)
                {
                    if (device.DictBlockStructureVersion.ContainsKey((byte)allowedAddr))
                    {
                        // Each found address adds a triplet: the address, the structure version
                        // bytes and the HWR parameter bytes.
                        v.Add((byte)allowedAddr);
                        Device_t.StructuresVersion ver = device.DictBlockStructureVersion[(byte)allowedAddr];
                        ushort gver = ver.GetGeneralizedSettingsVer();
                        v.Add(ver.ToBytes());
                        byte[] hwr = new byte[0];
                        BlockHWRParameters hwrParameters = null;
                        // The generalized settings version picks the source. Version 1 reads
                        // BlockHWRParametersDict, and version 0 takes the actual settings entry
                        // only if it is a BlockHWRParameters. Any other version, or a missing
                        // entry, leaves an empty array so the triplet stays complete.
                        if (gver == 1 && device.BlockHWRParametersDict.ContainsKey(allowedAddr))
                        {
                            hwrParameters = (BlockHWRParameters)device.BlockHWRParametersDict[allowedAddr];
                        }
                        else if (gver == 0)
                        {
                            DeviceSettingsDict actualSettings = device.GetActualSettings();
                            if (actualSettings.ContainsKey(allowedAddr) && actualSettings[allowedAddr] is BlockHWRParameters)
                            {
                                hwrParameters = (BlockHWRParameters)actualSettings[allowedAddr];
                            }
                        }

                        if (hwrParameters != null)
                        {
                            hwr = hwrParameters.GetSettingsArrayToSent();
                        }
                        v.Add(hwr);
                    }
                }
                object[] objs = new object[] { DeviceSerializerFlags.HWRP, v.ToArray() };                
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.Spec) == DeviceSerializerFlags.Spec)
            {
                // Spec covers the whole device rather than each address: its entry holds the
                // network spec bytes and the marshalled master device ID.
                byte[] arr1 = device.CbntNtwrkSpec.ToBytes();
                byte[] arr2 = Utils.CommonUtils.MarshallStructToArray(device.MstrDevID);
                object[] objs = new object[] { DeviceSerializerFlags.Spec, arr1, arr2 };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.Properties) == DeviceSerializerFlags.Properties)
            {
                List<object> v = new List<object>();
                var propertiesDict = device.PropertiesDict;
                foreach (var allowedAddr in allowedAddrs)
                {
                    if (propertiesDict.ContainsKey(allowedAddr))
                    {
                        Device_t.CommonDevProperties prop = propertiesDict[allowedAddr];
                        if (prop != null && prop.data != null)
                        {
                            // Properties, States, ExtStates and Hardware add one object[] pair of
                            // address and bytes per address. FWVersions instead adds the address
                            // and its array as two separate items.
                            v.Add(new object[] { allowedAddr, prop.data });
                        }
                    }
                }
                object[] objs = new object[] { DeviceSerializerFlags.Properties, v.ToArray() };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.States) == DeviceSerializerFlags.States)
            {
                List<object> v = new List<object>();
                DeviceStatesDict statesDict = device.StatesDict;
                foreach (var allowedAddr in allowedAddrs)
                {
                    if (statesDict.ContainsKey(allowedAddr))
                    {
                        Device_t.CommonDevStates state = statesDict[allowedAddr];
                        if (state != null && state.data != null)
                        {
                            v.Add(new object[] { allowedAddr, state.data });
                        }
                    }
                }
                object[] objs = new object[] { DeviceSerializerFlags.States, v.ToArray() };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.ExtStates) == DeviceSerializerFlags.ExtStates)
            {
                List<object> v = new List<object>();
                DeviceStatesExtDict ExstatesDict = device.ExtStatesDict;
                foreach (var allowedAddr in allowedAddrs)
                {
                    if (ExstatesDict.ContainsKey(allowedAddr))
                    {
                        DevStatesExt state = ExstatesDict[allowedAddr];
                        if (state != null)
                        {
                            // Extended states are stored as their ToBytes output rather than a
                            // data field. Null states are skipped.
                            byte[] sdata = state.ToBytes();
                            v.Add(new object[] { allowedAddr, sdata });
                        }
                    }
                }
                object[] objs = new object[] { DeviceSerializerFlags.ExtStates, v.ToArray() };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.FpaScreen) == DeviceSerializerFlags.FpaScreen)
            {
                List<object> v = new List<object>();
                // Screen pages do not depend on allowedAddrs: every page is stored as UTF-8 bytes
                // in device order.
                foreach (string page in device.FPAScreenPages)
                {
                    v.Add(System.Text.Encoding.UTF8.GetBytes(page));
                }
                object[] objs = new object[] { DeviceSerializerFlags.FpaScreen, v.ToArray() };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.Hardware) == DeviceSerializerFlags.Hardware)
            {
                List<object> v = new List<object>();
                Dictionary<byte, Device_t.HardwareVersion> hwd = device.BlocksHardwareDict;
                foreach (var allowedAddr in allowedAddrs)
                {
                    if (hwd.ContainsKey(allowedAddr))
                    {
                        Device_t.HardwareVersion hw = hwd[allowedAddr];
                        if (hw != null)
                        {
                            v.Add(new object[] { allowedAddr, hw.ToBytes() });
                        }
                    }
                }
                object[] objs = new object[] { DeviceSerializerFlags.Hardware, v.ToArray() };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.Blank) == DeviceSerializerFlags.Blank)
            {
                // The blank section stores cbnt_info as raw marshalled struct bytes.
                byte[] blank_info = Utils.CommonUtils.MarshallStructToArray(device.cbnt_info);
                object[] objs = new object[] { DeviceSerializerFlags.Blank, blank_info };
                out_info.Add(objs);
            }

            if ((flags & DeviceSerializerFlags.Events) == DeviceSerializerFlags.Events)
            {
                List<object> v = new List<object>();
                // Every event is stored, unfiltered, each one marshalled to its own byte array.
                Device.Device_t.t_Event[] events = device.Events.ToStructArray();
                foreach (var @event in events)
                {
                    byte[] bytes = Utils.CommonUtils.MarshallStructToArray(@event);
                    v.Add(bytes);
                }
                object[] objs = new object[] { DeviceSerializerFlags.Events, v.ToArray() };
                out_info.Add(objs);
            }

            // The previous Info is discarded as a whole. Hash and Salt are left as they were, so
            // ComputeHash must run again afterwards.
            Info = out_info.ToArray();
        }

        public void ComputeHash()
        {
            // A new salt is drawn on every call, so hashing the same Info twice gives different
            // Hash values.
            string _Salt = GenerateSalt();
            Salt = _Salt;
            if (Info != null)
            {
                // Hash is the key text with the salt hex appended. When Info is null, Salt is
                // still replaced but Hash keeps its old value.
                Hash = CommClassLib.Utils.MD5HashGenerator.GenerateKey(Info) + _Salt;
            }
        }

        public bool CheckHash()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// These types are passed to XmlSerializer as extra known types, so instances of them can
        /// be written inside the object-typed Info array.
        /// </summary>
        private static Type[] SerializerTypes =
        {
            typeof(Device.DevDataTypes.BlockSettings.SavingSettingsFieldClass),
            typeof(Device.DevDataTypes.BlockSettings.SavingSettingsClass),
            typeof(BlockHWRParameters)
        };
    }
}
