/*
 * Checks the device model by round trips through bytes. Settings images, network specifications,
 * event records and routing data are built in memory, each stamped with a CRC16, and then parsed
 * back through the library's classes. Containers and 61850 settings are written to temporary files
 * that each test deletes in a finally block. The last test starts two threads on fresh data
 * storages at the same moment to catch a failure in Set.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Utils;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// The device model: block settings images, the .kedr2conf container, the network
    /// specification, the logic scheme and the checksums they all carry.
    /// </summary>
    public class DeviceModelTests
    {
        /// <summary>
        /// Block addresses used as dictionary keys. In the configurator test, the addresses come
        /// back ascending (0x32 and 0x42 before 0x51), not in the order the blocks were created.
        /// </summary>
        const byte CCM_ADDR = 0x51;
        const byte ERM_ADDR = 0x12;
        const byte MM_ADDR = 0x23;

        /// <summary>
        /// Builds a CCM settings image. A zero buffer of the struct's marshalled size becomes the
        /// struct, the alarm field is set, a CRC16 is taken over the struct, and the struct goes
        /// back to bytes.
        /// </summary>
        static byte[] CcmImage(uint globalAlarm)
        {
            // Starting from an all-zero buffer means every field except the alarm word is zero in
            // the image.
            var s = (Device_t.t_ccm_settings)CommonUtils.MarshallArrayToStruct(
                new byte[Marshal.SizeOf(typeof(Device_t.t_ccm_settings))], typeof(Device_t.t_ccm_settings));
            s.global_alrm_sett = globalAlarm;
            // The crc must come after the last field change. A field set after this line would
            // leave an image whose checksum no longer matches its contents.
            s.crc = CrcTool.CRC16ArrTable((object)s);
            return CommonUtils.MarshallStructToArray(s);
        }

        /// <summary>
        /// Wraps an image as the CCM block's settings at CCM_ADDR, with a structures version made
        /// for that same address. The last argument is passed as null.
        /// </summary>
        static BlockSettingsCCM CcmSettings(byte[] image)
        {
            return new BlockSettingsCCM(CCM_ADDR, image, new Device_t.StructuresVersion(CCM_ADDR), null);
        }

        [Fact]
        public void Crc16_IsModbusAndGuardsStructs()
        {
            // 0x4B37 is the standard check value of CRC-16/MODBUS for the nine ASCII digits. It
            // pins down both the polynomial and the initial value of the table routine. The second
            // argument is the count of bytes to cover.
            Assert.Equal(0x4B37, CrcTool.CRC16ArrTable(Encoding.ASCII.GetBytes("123456789"), 9));

            // A cleared command-matrix struct passes the validity check. Changing one byte of
            // sw_str afterwards makes it invalid, so the check depends on that array's contents.
            var mx = new Device_t.t_erm_pa_comm_mx_v2_struct();
            Device_t.Comm_MX_PA_Clear(ref mx);
            Assert.False(Device_t.Comm_MX_PA_IsInvalid(mx));
            mx.sw_str[1] = 7;
            Assert.True(Device_t.Comm_MX_PA_IsInvalid(mx));
        }

        [Fact]
        public void SettingsImage_FieldSetByIdentity_RebuiltWithCrcAndReadBack()
        {
            // The image starts with the alarm word 0x11, which is read back through its identity
            // before any edit.
            BlockSettingsCCM settings = CcmSettings(CcmImage(0x11));
            var identity = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);
            Assert.Equal(0x11u, settings.GetSettingsUInt32(identity));

            // The edit goes through the identity. The block is then put in a dictionary whose
            // UpdateData runs before the outgoing bytes are taken.
            Assert.True(settings.SetSettingsValueFromObject(identity, 0xA5u));
            var dict = new DeviceSettingsDict { { CCM_ADDR, settings } };
            dict.UpdateData();
            byte[] sent = settings.GetSettingsArrayToSent();

            // The last two bytes of the sent image hold the checksum of everything before them.
            // CheckCRC is given start 0 and length Length - 2 to match.
            ushort crc = BitConverter.ToUInt16(sent, sent.Length - 2);
            Assert.True(CrcTool.CheckCRC(sent, 0, sent.Length - 2, crc));
            // Parsing the sent bytes as a new CCM block shows that the 0xA5 edit survived the
            // rebuild.
            Assert.Equal(0xA5u, CcmSettings(sent).GetSettingsUInt32(identity));
        }

        [Fact]
        public void NetworkSpecification_ParsedFromBytes_GivesBlockAddresses()
        {
            var spec = new Device_t.t_cbnt_ntwrk_spec_v2();
            // Reset clears the record. Only the first ERM slot and the first CCM slot then get an
            // address and status 3.
            spec.Reset();
            spec.cbnt_ntwrk_unit_erm[0].dev_add = ERM_ADDR;
            spec.cbnt_ntwrk_unit_erm[0].status = 3;
            spec.cbnt_ntwrk_unit_ccm[0].dev_add = CCM_ADDR;
            spec.cbnt_ntwrk_unit_ccm[0].status = 3;
            // The crc covers the bytes from offset 10 to the end and is stored in the two bytes at
            // offsets 8 and 9, just before the covered range.
            byte[] bytes = CommonUtils.MarshallStructToArray(spec);
            // the crc goes into these bytes: the units' id arrays are left null by Reset, so
            // marshalling the record again would give other bytes there
            BitConverter.GetBytes(CrcTool.CRC16ArrTable(bytes.Skip(10).ToArray(), bytes.Length - 10)).CopyTo(bytes, 8);

            var device = new Device_t();
            // TryParse checks the crc before the units are taken. GetActualAddrs then lists the
            // filled units, ERM before CCM.
            Assert.True(device.CbntNtwrkSpec.TryParse(bytes));
            Assert.Equal(new byte[] { ERM_ADDR, CCM_ADDR }, device.GetActualAddrs().ToArray());

            // Offset 20 lies inside the covered range, so flipping every bit there breaks the crc
            // and a fresh specification refuses the bytes.
            bytes[20] ^= 0xFF;
            Assert.False(new Device_t.CbntNtwrkSpecification().TryParse(bytes));
        }

        [Fact]
        public void Container_SavedAndLoadedIntoFreshDevice()
        {
            var device = new Device_t();
            device.BlockSettingsDict.Add(CCM_ADDR, CcmSettings(CcmImage(0x5A)));
            var mmIdentity = new IdentityStruct(Device_t.enum_mm_settings_identity.DEV_TYPE, -1, -1);
            // The MM block starts from a zero image of its struct's marshalled size and gets
            // DEV_TYPE 3 through its identity.
            var mm = new BlockSettingsMM(MM_ADDR, new byte[Marshal.SizeOf(typeof(Device_t.t_mm_settings_struct))],
                new Device_t.StructuresVersion(MM_ADDR));
            mm.SetSettingsValueFromObject(mmIdentity, (byte)3);
            device.BlockSettingsDict.Add(MM_ADDR, mm);
            var info = new DataContainerStringInfo0 { OHL_Name = "ВЛ-110".ToCharArray() };

            var dc = new DeviceContainer();
            dc.GetFromDevice(device, DeviceSerializerFlags.All, device.GetActualAddrs(), info);
            // A GUID in the file name gives each run its own file. The finally block deletes it
            // even when an assert fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".kedr2conf");
            try
            {
                dc.SaveXml(path);

                var loaded = new DeviceContainer();
                loaded.LoadXml(path);
                var fresh = new Device_t();
                // The loaded container goes into a new Device_t, so any value found must have come
                // through the file.
                fresh.LoadContainer(loaded, DeviceSerializerFlags.All, null);

                BlockSettingsAbstract ccm;
                Assert.True(fresh.GetActualSettings().TryGetValue(CCM_ADDR, out ccm));
                Assert.Equal(0x5Au, ccm.GetSettingsUInt32(
                    new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1)));
                // each block comes back under its own address
                BlockSettingsAbstract loadedMm;
                Assert.True(fresh.GetActualSettings().TryGetValue(MM_ADDR, out loadedMm));
                Assert.Equal((byte)3, loadedMm.GetSettingsByte(mmIdentity));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // a saved field comes back from its bytes as it was: an enum by its value, a jagged array as one
        [Fact]
        public void SavedField_EnumAndJaggedArrayRestoredFromBytes()
        {
            // The field holds an enum value. TryGetValueFromBaseArr returns it typed as the enum,
            // and GetValue overwrites a target already holding another value of that enum.
            var erm = new CommClassLib.Device.DevDataTypes.BlockSettings.SavingSettingsFieldClass(
                Device_t.enum_erm_settings_identity.DEV_TYPE, -1, Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK);
            Assert.True(erm.TryGetValueFromBaseArr(out object ermType));
            Assert.Equal(Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK, ermType);
            object target = Device_t.t_erm_type_enum.ERM_TYPE_NONE;
            erm.GetValue(ref target);
            Assert.Equal(Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK, target);

            // A two-by-two ushort[][] must come back as a ushort[][] with the same rows, not
            // flattened into one array.
            var delays = new CommClassLib.Device.DevDataTypes.BlockSettings.SavingSettingsFieldClass(
                Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, new ushort[][] { new ushort[] { 1, 2 }, new ushort[] { 3, 4 } });
            Assert.True(delays.TryGetValueFromBaseArr(out object rows));
            Assert.Equal(new ushort[][] { new ushort[] { 1, 2 }, new ushort[] { 3, 4 } }, Assert.IsType<ushort[][]>(rows));
        }

        [Fact]
        public void Block_part_of_unknown_id_is_written_back_as_read()
        {
            // header: size 3, id 0x7777 (none of the library's), version 1, crc; then the payload
            byte[] block = BitConverter.GetBytes(3u).Concat(BitConverter.GetBytes(0x7777u)).Concat(BitConverter.GetBytes(1u))
                .Concat(new byte[] { 0x34, 0x12, 1, 2, 3 }).ToArray();
            // Both the settings wrapper and the hardware-parameters wrapper must give back every
            // byte, including the unknown header and the crc bytes 0x34 0x12.
            Assert.Equal(block, new Device_t.BlockSettingsObjV1(block).GetByteArray());
            Assert.Equal(block, new Device_t.BlockHWRParametersObjV1(block).GetByteArray());
        }

        // a utility record built from the older settings form is written with its number, length and values
        [Fact]
        public void Utility_record_from_older_settings_form_is_written_with_its_values()
        {
            var scan = new Device_t.InputsStateScanSettings { Anti_bounce_period_ms = new ushort[] { 5, 6 }, Disa_period_ms = new ushort[] { 7, 8 } };
            var relays = new Device_t.RelayDriverSettings_t { RelayDriverAmount = 1, RelaysOnDriver = 2,
                relay_on_delay_ms = new ushort[] { 1, 2 }, relay_off_delay_ms = new ushort[] { 3, 4 }, relay_self_test_period_ms = 9 };
            using (var closer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // a failed write shows a message; it is closed as a user does
                closer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                    .Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
                // A Windows Forms timer ticks only while messages are pumped. A modal message box
                // does pump them, so the timer can close it and the test goes on.
                closer.Start();
                // Record 9, length 10. There is one number byte and one length byte that counts
                // the whole record, then four ushorts low byte first: anti-bounce periods 5, 6,
                // then disable periods 7, 8.
                Assert.Equal(new byte[] { 9, 10, 5, 0, 6, 0, 7, 0, 8, 0 }, new Device_t.InputStateScanSettings_nt_t(scan).ToArray());
                // Record 4, length 11. It holds on delays 1, 2 and off delays 3, 4 as ushorts,
                // then the self-test period 9 as one byte. The driver amount and relays-per-driver
                // do not appear in the bytes.
                Assert.Equal(new byte[] { 4, 11, 1, 0, 2, 0, 3, 0, 4, 0, 9 }, new Device_t.RelayDriverSettings_nt_t(relays).ToArray());
            }
        }

        // utility properties, as read from a block or made by default, are written back in the block's own record form
        [Fact]
        public void Utility_properties_read_or_made_are_written_as_the_block_gives_them()
        {
            byte[][] records = { new byte[] { 0x0B, 3, 16 }, new byte[] { 0x04, 3, 4 }, new byte[] { 0x10, 4, 2, 3 } };
            // The block's bytes open with 11, which equals their whole length including that byte
            // (1 + 3 + 3 + 4). The three records follow, each as number, own length and data.
            var props = new Device_t.CommonDevProperties(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT,
                new byte[] { 11 }.Concat(records.SelectMany(r => r)).ToArray());
            Assert.Equal(records, props.BlockUtilityPropertiesLst.Select(p => p.ToArray()).ToArray());
            // A record made from the value 16 alone equals the first record read, so number 0x0B
            // and length 3 come from the record type.
            Assert.Equal(records[0], new Device_t.InputForVolCntrlProps_t(16).ToArray());
            // A default front-panel indicator driver record is number 0x10, length 4, and two zero
            // data bytes.
            Assert.Equal(new byte[] { 0x10, 4, 0, 0 }, new Device_t.FpaIndiDriverProps_t().ToArray());
        }

        [Fact]
        public void LogicScheme_RoutingEncodedAndDecodedBack()
        {
            var routing = new LgRouting();
            routing.Config = LgRoutingConfig.In128;
            routing.Sets.Add(new LgRoutingSet(LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_1_16));
            routing.Sets.Add(new LgRoutingSet(LgRoutingIn.DSR_INPUTS_SET_MM_81_96));

            // The encoded routing ends with a CRC16 of all the bytes before it, which the last
            // assert checks.
            byte[] data = routing.ToBytes();
            var decoded = new LgRouting();
            decoded.Parse(data);

            Assert.Equal(LgRoutingConfig.In128, decoded.Config);
            Assert.Equal(new[] { LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_1_16, LgRoutingIn.DSR_INPUTS_SET_MM_81_96 },
                decoded.Sets.Select(s => s.In).ToArray());
            Assert.Equal(CrcTool.CRC16ArrTable(data, data.Length - 2), BitConverter.ToUInt16(data, data.Length - 2));

            // a selection of key groups comes back from its mask as it was
            var groups = new[] { LgRoutingKeyGroups.Out, LgRoutingKeyGroups.MM };
            // ToUInt32 packs the groups into a mask and Parse unpacks it. The order returned (Out
            // before MM) is the order given, and a lone In round-trips too.
            Assert.Equal(groups, LgRoutingKeyGroupsEx.Parse(LgRoutingKeyGroupsEx.ToUInt32(groups)));
            Assert.Equal(new[] { LgRoutingKeyGroups.In }, LgRoutingKeyGroupsEx.Parse(LgRoutingKeyGroupsEx.ToUInt32(new[] { LgRoutingKeyGroups.In })));
        }

        // a struct's list field is written as a counted array, its enum field by its value
        [Fact]
        public void Encoder_StructWithListAndEnumFieldsWritten()
        {
            var enc = new CommClassLib.Utils.Serialization.Encoder();
            enc.Struct(new DevAddListAndReqHolderStruct
            {
                add = new System.Collections.Generic.List<byte> { 0x12, 0x23 },
                holder = t_request_manager_req_holder_type.MAIN_FORM
            });
            // The expected bytes are a 4-byte count of 2, the two list bytes 0x12 and 0x23, then
            // the holder enum written as the 4-byte value 2.
            Assert.Equal(new byte[] { 2, 0, 0, 0, 0x12, 0x23, 2, 0, 0, 0 }, enc.GetData());
        }

        [Fact]
        public void EventsJournal_V2RecordsDecodedWithCrcAndDescribed()
        {
            var rec = new Device_t.t_Event_simple_v2 { num_ev = 7, type = (byte)Device_t.EVENT_CCM_KEY_SWITCHED_ON, param = 5, t_sec = 1704164645, t_msec = 250 };
            // The record is marshalled twice: once to compute the crc over all but its last two
            // bytes, and again so the bytes carry that crc.
            byte[] good = CommonUtils.MarshallStructToArray(rec);
            rec.crc = CrcTool.CRC16ArrTable(good, good.Length - 2);
            good = CommonUtils.MarshallStructToArray(rec);
            byte[] bad = (byte[])good.Clone();
            // Flipping one bit in the copy's fourth byte leaves its stored crc wrong.
            bad[3] ^= 0x01;

            var device = new Device_t();
            // With the second argument true, the record with the broken crc is dropped and only
            // the good one is returned.
            var events = device.GetEventsFromByteArray(good.Concat(bad).ToArray(), true);

            Assert.Single(events);
            // The simple v2 event is copied into the full event form. Its source block address is
            // set to the CCM's before the description is asked for.
            Device_t.t_Event ev = Device_t.CopyStructEvent(events[0]);
            ev.lb_add_ie = CCM_ADDR;
            // The seconds and milliseconds come back as a CP56 time that converts to the asserted
            // calendar time, keeping the 250 ms.
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5, 250), CommonUtils.GetDateTimeFromCP56(ev.time));
            Assert.StartsWith("ВКЛ КУ №", device.GetEventDesсription(ev));
        }

        [Fact]
        public void Configurator_VirtualBlocksGetSpecAndEditableSettings()
        {
            const byte HF_ADDR = 0x32, INPUT_ADDR = 0x42;
            var device = new Device_t();
            var cnf = new DeviceConfigurator(device);
            // Clear empties the configuration, so only the three blocks created next exist.
            cnf.Clear();
            cnf.Create(CCM_ADDR);
            cnf.Create(HF_ADDR);
            cnf.Create(INPUT_ADDR);

            Assert.Equal(new byte[] { HF_ADDR, INPUT_ADDR, CCM_ADDR }, device.GetActualAddrs().ToArray());
            DeviceSettingsDict settings = device.GetActualSettings();
            // The HF block's settings accept CHANNEL_TYPE 2, and the input block also carries the
            // common global alarm field.
            Assert.True(settings[HF_ADDR].SetSettingsValueFromObject((byte)2, Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1));
            Assert.True(settings[INPUT_ADDR].ExistSettingsField(
                new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1)));
            // Creating the CCM adds an entry for its address to the extended states.
            Assert.True(device.ExtStatesDict.ContainsKey(CCM_ADDR));

            // the front panel block, as the configurator adds it, gets its LCD state record
            const byte FPA_ADDR = 75;
            cnf.Create(FPA_ADDR);
            // The front-panel block at address 75 must get exactly one LCD driver state record,
            // whose Length is asserted as 14 + 2.
            var lcd = device.StatesDict[FPA_ADDR].BlockUtilityStatesLst.OfType<Device_t.FpaLcdDriverStates_t>().Single();
            Assert.Equal(14 + 2, lcd.Length);
        }

        // a file of 61850 settings in the older layout is read back in that layout, the newer one in its own
        [Fact]
        public void Settings61850_ReadFromXmlInTheLayoutTheyWereSavedIn()
        {
            // The v1 layout has 7 channel sets and the v2 layout has 16. Both marked masks land in
            // ch_phy_in_1_32, as the asserts below show.
            var comtrade = new Device_t.t_comtrade_v1_settings { Channels = new Device_t.t_comtrade_osc_channels_v1_settings[7] };
            comtrade.Channels[2].ChannelsMask = 0xF0;
            var comtrade2 = new Device_t.t_comtrade_v2_settings { Channels = new Device_t.t_comtrade_osc_channels_v2_settings[16] };
            comtrade2.Channels[4].ChannelsMask = 0x0F;
            var reports = new Device_t.t_server61850_rcb_settings_32cmd();
            reports.inputs_sa_1_32.confRev = 5;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                using (XmlWriter w = XmlWriter.Create(path))
                {
                    // Every struct is serialized under its own root name inside one settings
                    // element, so TryDeserialize can pick a section by that name.
                    w.WriteStartElement("settings");
                    foreach (var (name, value) in new (string, object)[] { ("comtrade", comtrade), ("comtrade2", comtrade2), ("reports", reports),
                        ("publisher", new Device_t.t_server61850_publisher_32cmd()), ("config", new Device_t.t_server61850_config_v1 { functions_config = 3 }) })
                        new XmlSerializer(value.GetType(), new XmlRootAttribute(name)).Serialize(w, value);
                    w.WriteEndElement();
                }

                var c = new Controller_61850_Comtrade_Settings();
                // The comtrade section keeps its v1 type, with the slot 2 mask shown through
                // ch_phy_in_1_32. Reading comtrade2 next replaces it with the v2 data.
                Assert.True(c.TryDeserialize(path, "comtrade", null, null));
                Assert.IsType<Device_t.t_comtrade_v1_settings>(c.Get());
                Assert.Equal(0xF0u, c.ch_phy_in_1_32.ChannelsMask);
                Assert.True(c.TryDeserialize(path, "comtrade2", null, null));
                Assert.Equal(0x0Fu, c.ch_phy_in_1_32.ChannelsMask);

                // The report, publisher and config controllers each read their own section from
                // the same file.
                var r = new Controller_61850_RCB_Settings();
                Assert.True(r.TryDeserialize(path, "reports", null, null));
                Assert.Equal(5u, r.inputs_sa_1_32.confRev);
                var g = new Controller61850_GCB_Settings();
                Assert.True(g.TryDeserialize(path, "publisher", null, null));
                Assert.IsType<Device_t.t_server61850_publisher_32cmd>(g.Get());
                var cf = new Controller_61850_Config_Settings();
                Assert.True(cf.TryDeserialize(path, "config", null, null));
                Assert.IsType<Device_t.t_server61850_config_v1>(cf.Get());
            }
            finally
            {
                File.Delete(path);
            }
        }

        // with a global name and value, the section right after the matching element is the one read
        [Fact]
        public void Settings61850_ReadTheSectionOfTheDeviceNamed()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                using (XmlWriter w = XmlWriter.Create(path))
                {
                    w.WriteStartElement("settings");
                    // Each device element holds an id followed by a config whose functions_config
                    // equals that id, so the value read shows which section was chosen.
                    foreach (uint id in new uint[] { 3, 5 })
                    {
                        w.WriteStartElement("device");
                        w.WriteElementString("id", id.ToString());
                        new XmlSerializer(typeof(Device_t.t_server61850_config_v1), new XmlRootAttribute("config"))
                            .Serialize(w, new Device_t.t_server61850_config_v1 { functions_config = id });
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }

                var cf = new Controller_61850_Config_Settings();
                // With name id and value 3, the section after the id 3 element is read. Getting 3
                // rather than 5 confirms it.
                Assert.True(cf.TryDeserialize(path, "config", "id", "3"));
                Assert.Equal(3u, ((Device_t.t_server61850_config_v1)cf.Get()).functions_config);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // older-layout disturbance-recording channels are shown and taken in the newer layout's slots
        [Fact]
        public void Comtrade61850_V1ChannelsInTheirV2Slots()
        {
            var v1 = new Device_t.t_comtrade_v1_settings { Channels = new Device_t.t_comtrade_osc_channels_v1_settings[7] };
            v1.Channels[2].ChannelsMask = 0xF0;
            // The v1 mask from slot 2 shows at v2 slot 4 of Channels. Slot 6 is edited and the
            // array set back, which fills ch_phy_out_1_32 and keeps the input mask.
            var c = new Controller_61850_Comtrade_Settings(v1);
            var ch = c.Channels;
            Assert.Equal(0xF0u, ch[4].ChannelsMask);
            ch[6].ChannelsMask = 0x0F;
            c.Channels = ch;
            Assert.Equal(0xF0u, c.ch_phy_in_1_32.ChannelsMask);
            Assert.Equal(0x0Fu, c.ch_phy_out_1_32.ChannelsMask);
        }

        // answers of two threads for the same new block both land, neither throws
        [Fact]
        public void DataStorage_SetFromTwoThreadsAtOnce()
        {
            // Twenty thousand fresh storages give many chances for both threads to make the first
            // Set of a new key at the same moment. The barrier lines them up before each Set.
            var stores = Enumerable.Range(0, 20000).Select(i => new DeviceDataStorage<int>()).ToArray();
            var key = new DataStorageKey(CCM_ADDR);
            var barrier = new Barrier(2);
            Exception error = null;
            ThreadStart setAll = () =>
            {
                foreach (var store in stores)
                {
                    barrier.SignalAndWait();
                    // Only the last exception is kept, which is enough to fail the test. Catching
                    // it keeps the loop going, so neither thread leaves the other waiting at the
                    // barrier.
                    try { store.Set(key, 1); }
                    catch (Exception e) { error = e; }
                }
            };
            var other = new Thread(setAll);
            other.Start();
            // The test thread runs the same loop itself, making the second party that Barrier(2)
            // needs. Join waits for the other thread before the check.
            setAll();
            other.Join();
            Assert.Null(error);
        }
    }
}
