// Stand-in for the device (the cabinet of communication and protection blocks): not the device's
// firmware, only what lets the program's own code run on a machine without the cabinet.
// The memory of a small cabinet: the master block at address 81 (CCM) and one block of each kind the
// program shows (ERM 18, MM 34, RX/TX 50, LPA 74). Each block holds its registers as byte images built
// from the library's structures; writes go into these images, so they read back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommClassLib.Bootload;
using CommClassLib.Device;
using CommClassLib.Device.Consts;
using CommClassLib.RequestManager;
using CommClassLib.Utils;

namespace DeviceStandIn
{
    /// <summary>One block of the cabinet: its per-address memory.</summary>
    internal class Block
    {
        public byte Addr;
        public t_cbnt_ntwrk_dev_type Type;
        public t_cbnt_ntwrk_dev_subtype Subtype;

        /// <summary>Read registers (type 0): key = register number, or register number with param (see Cabinet.Key).</summary>
        public readonly Dictionary<int, byte[]> Regs = new Dictionary<int, byte[]>();
        /// <summary>Images written in chunks (settings, calibrations, blank, session info), collected until the last chunk.</summary>
        public readonly Dictionary<int, byte[]> Pending = new Dictionary<int, byte[]>();

        /// <summary>State word (bit 1 in operation, bit 9 bootloader, bit 10 connected to the PC, bit 15 test).</summary>
        public ushort StateWord;
        /// <summary>Passwords by access level (cntxt_session_state_t), 8 chars.</summary>
        public readonly Dictionary<cntxt_session_state_t, string> Passwords = new Dictionary<cntxt_session_state_t, string>();
        /// <summary>Events journals: journal number -> records, oldest first.</summary>
        public readonly Dictionary<int, List<byte[]>> Journals = new Dictionary<int, List<byte[]>>();
        /// <summary>Device log lines (register t_rem_dev_logs).</summary>
        public readonly List<byte[]> Logs = new List<byte[]>();
        /// <summary>Commutation matrix: one image per command number.</summary>
        public readonly Dictionary<int, byte[]> CommMx = new Dictionary<int, byte[]>();
        /// <summary>Logic scheme / executive scheme images by their type (addr of types 3 and 42).</summary>
        public readonly Dictionary<int, byte[]> Schemes = new Dictionary<int, byte[]>();
        /// <summary>Service-function texts (passport) by (addr, param).</summary>
        public readonly Dictionary<int, byte[]> Service = new Dictionary<int, byte[]>();
        /// <summary>Debug buffer (command 32 writes it, command 33 reads it).</summary>
        public byte[] Debug = new byte[0];
        /// <summary>FRAM, byte by byte.</summary>
        public readonly Dictionary<uint, byte> Fram = new Dictionary<uint, byte>();
        /// <summary>Flash of the block (firmware), 0xFF where erased or never written.</summary>
        public readonly Dictionary<uint, byte> Flash = new Dictionary<uint, byte>();
        public uint FlashWriteAddr;
        public byte ExeArea = 1;
        public bool TestMode;
        /// <summary>Events stream (command 2): next journal and position, or -1 when no stream is open.</summary>
        public int StreamJournal = -1, StreamPos;
        public bool LogicRunning;

        public byte ReadFlash(uint a) => Flash.TryGetValue(a, out byte b) ? b : (byte)0xFF;
    }

    internal class Cabinet
    {
        public const byte MasterAddr = DevAddrs.CCM_First;        // 81
        /// <summary>Address the service scripts use for the master of the network (0x21).</summary>
        public const byte DefaultMasterAddr = DevAddrs.DefaultMasterMM;

        /// <summary>Flash layout of every block: two headers and two application areas.</summary>
        public const uint Header1Addr = 0x08004000, Header2Addr = 0x08008000, App1Addr = 0x08010000, App2Addr = 0x08080000;

        /// <summary>Entries of the commutation matrix (the program reads 66 and keeps the first 64).</summary>
        public const int CommMxCount = 80;

        public readonly Dictionary<byte, Block> Blocks = new Dictionary<byte, Block>();
        public readonly object Sync = new object();

        /// <summary>Difference between the cabinet's clock and this machine's clock.</summary>
        public TimeSpan ClockOffset = TimeSpan.Zero;
        public DateTime Now => DateTime.Now + ClockOffset;

        public bool SpecLocked;

        public Cabinet()
        {
            Add(MasterAddr, t_cbnt_ntwrk_dev_type.CCM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
            Add(DevAddrs.ERM_First, t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_ERM);
            Add(DevAddrs.MM_First, t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_MM);
            Add(DevAddrs.HFChannel_First, t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL);
            Add(DevAddrs.LPA_First, t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA);
            foreach (var b in Blocks.Values)
                DefaultImages(b);
            Blocks[MasterAddr].StateWord |= 1 << (int)t_DevStateBits.DEV_CNNCTD2PC_BIT;
            DefaultLogicScheme(Blocks[MasterAddr]);
            DefaultExecutiveScheme(Blocks[DevAddrs.ERM_First]);
        }

        private void Add(byte addr, t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype sub)
        {
            Blocks[addr] = new Block { Addr = addr, Type = type, Subtype = sub };
        }

        public static int Key(int reg, int param = -1) => param < 0 ? reg : (reg << 16) | (param & 0xFFFF);

        /// <summary>Block answering a request addressed to "to_device" (0 = the block connected to the PC), or null.</summary>
        public Block Find(byte to_device)
        {
            if (to_device == 0 || to_device == DefaultMasterAddr || to_device == 128)
                return Blocks[MasterAddr];
            Blocks.TryGetValue(to_device, out Block b);
            // 128 + address: the processor beside a block (bridge, DSP)
            if (b == null && to_device > 128)
                Blocks.TryGetValue((byte)(to_device - 128), out b);
            return b;
        }

        #region Default images
        private void DefaultImages(Block b)
        {
            b.StateWord = (ushort)((1 << (int)t_DevStateBits.DEV_HAS_CBNT_NTWRK_ADD_BIT) | (1 << (int)t_DevStateBits.DEV_BLANK_WRITTEN_BIT)
                                  | (1 << (int)t_DevStateBits.DEV_TIME_IS_SYNCHRONIZED_BIT));
            DefaultPasswords(b);

            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_cntxt_data] = ContextImage(b);
            b.Regs[(int)t_cmd_read_regs.UID] = Images.ToBytes(new Device_t.UID(BlockUid(b.Addr)));
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_info] = InfoImage();
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_mx_reaction] = SettingsImage(b);
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_params] = HwrpImage(b);
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_key_lock_state] = new byte[12];
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_get_mode_words] = StructImage("t_mx_reaction_struct", true) ?? new byte[16];
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_info_list] = StructImage("t_indi_list", false) ?? new byte[16];
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_list] = StructImage("t_indi_list", false) ?? new byte[16];
            // states: a length word and the power record (utility 1, length 7, 24000 mV, PWR_OK);
            // properties: a length byte with no utility records
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_state] = new byte[] { 9, 0, 1, 7, 0xC0, 0x5D, 0, 0, (byte)Device_t.SysPwrState_TypeDef.PWR_OK };
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_params_send] = new byte[] { 1 };
            if (b.Type == t_cbnt_ntwrk_dev_type.ERM)
            {
                // the ERM's 24 relays: 3 relay drivers (property record 4, one byte), and their state record
                // (utility 4, length 157: relay states, on/off counters, flags, coils, self-test alarms, all clear)
                b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_params_send] = new byte[] { 4, (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER, 3, 3 };
                var state = new List<byte>(b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_state]);
                state.Add((byte)Device_t.t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER);
                state.Add(157);
                state.AddRange(new byte[155]);
                state[0] = (byte)state.Count;
                b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_state] = state.ToArray();
            }
            if (b.Subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA)
            {
                var state = new List<byte>(b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_state]);
                state.AddRange(LpaStateRecord(48f, 10f, 0.125f));
                state[0] = (byte)state.Count;
                b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_state] = state.ToArray();
            }
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_link_ver_info] = new byte[] { 1, 0, 1, 0 };
            b.Regs[Key((int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sw_version, 0)] = new Device_t.FirmwareVersion("1.0.0.2." + b.Addr + ".0.0.1").ToBytes();
            b.Regs[Key((int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sw_version, 2)] = new Device_t.FirmwareVersion("1.0.0.1.0.0.0.0").ToBytes();
            var hw = new Device_t.HardwareVersion();
            hw.HWRendition = 1;
            hw.HWVersion = 1;
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_hw_version] = hw.ToBytes();
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_structure_version_info] = new Device_t.StructuresVersion(b.Addr, 0, 0, 0).ToBytes();
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_all_states_ext_read_resp] = ExtStateImage(b);

            // a few events in each journal, written a minute apart, the newest now
            DateTime t0 = DateTime.Now.AddMinutes(-10);
            foreach (t_dev_events_journal_type j in Enum.GetValues(typeof(t_dev_events_journal_type)))
            {
                var list = new List<byte[]>();
                for (int i = 0; i < 3; i++)
                    list.Add(EventImage(b, (byte)(i + 1), (byte)j, t0.AddMinutes(i + (int)j)));
                b.Journals[(int)j] = list;
            }
            for (int i = 0; i < CommMxCount; i++)
                b.CommMx[i] = CommMxImage();
            // the running firmware: the header of area 1 describing one sector of its application
            var header = Images.New(typeof(t_header_struct));
            Images.Set(header, "DevType", (byte)b.Type);
            Images.Set(header, "DevSubType", (byte)b.Subtype);
            Images.Set(header, "Version", 1);
            Images.Set(header, "Date", CommonUtils.GetCP56FromDateTime(new DateTime(2026, 1, 1)));
            Images.Set(header, "SectorCount", 1);
            ((uint[])Images.Get(header, "SectorOffSet"))[0] = 0;
            ((uint[])Images.Get(header, "SectorSize"))[0] = 0x400;
            byte[] himg = Images.WithTailCrc(header);
            for (int i = 0; i < himg.Length; i++)
                b.Flash[Header1Addr + (uint)i] = himg[i];
            for (uint i = 0; i < 0x400; i++)
                b.Flash[App1Addr + i] = (byte)i;
            AddLog(b, "Power on", b.Addr);
            AddLog(b, "Link up", 0);
        }

        /// <summary>
        /// The LPA's work-manager record (utility 27) as CommonDevStates reads it: number, length (of the
        /// values only), the values of t_lpa_work_manager_state (enums as one byte each), then the two
        /// bytes of work_led_glow_direction. The amplifier gives "u" volts at "i" amperes on its line
        /// output and twice that on the block's output; resistances are U / I.
        /// </summary>
        private static byte[] LpaStateRecord(float supply, float u, float i)
        {
            var st = new Device_t.t_lpa_work_manager_state
            {
                U_0 = supply, U_in = supply / 2, U_LPA = 2 * u, I_LPA = 2 * i, R_LPA = u / i,
                U_LF = u, I_LF = i, R_LF = u / i, Freq = 1000, Tempr = 30,
                TX_state = Device_t.lpa_tx_state_e.LPA_TX_CF, State = Device_t.lpa_state_e.LPA_OK, mode = Device_t.LfMode.Cedar2
            };
            var ms = new System.IO.MemoryStream();
            var w = new System.IO.BinaryWriter(ms);
            foreach (float f in new[] { st.U_0, st.U_in, st.U_LPA, st.I_LPA, st.R_LPA, st.U_LF, st.I_LF, st.R_LF })
                w.Write(f);
            w.Write(st.Freq);
            w.Write(st.Tempr);
            w.Write((byte)st.TX_state);
            w.Write((byte)st.State);
            w.Write(st.Flags);
            w.Write((byte)st.mode);
            byte[] values = ms.ToArray();
            var rec = new List<byte> { (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER, (byte)values.Length };
            rec.AddRange(values);
            rec.AddRange(new byte[2]);
            return rec.ToArray();
        }

        /// <summary>
        /// A line of the block's log (register t_rem_dev_logs): time (9 bytes, CP56 first), length,
        /// 32 characters, 4 bytes of parameter, parameter type (decimal).
        /// </summary>
        public void AddLog(Block b, string text, int par)
        {
            var rec = new byte[47];
            Images.Cp56(Now).CopyTo(rec, 0);
            byte[] msg = Encoding.ASCII.GetBytes(text.Length > 32 ? text.Substring(0, 32) : text);
            rec[9] = (byte)msg.Length;
            msg.CopyTo(rec, 10);
            BitConverter.GetBytes(par).CopyTo(rec, 42);
            rec[46] = (byte)Device_t.t_dev_logs_class.t_par_type.DEC;
            b.Logs.Add(rec);
            if (b.Logs.Count > Device_t.t_dev_logs_class.Log_num_const)
                b.Logs.RemoveAt(0);
        }

        /// <summary>Passwords of a new block (and after the "default password" request): level 1 has none.</summary>
        public static void DefaultPasswords(Block b)
        {
            b.Passwords[cntxt_session_state_t.t_LINK_SESSION_READONLY] = "";
            b.Passwords[cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES] = "1111";
            b.Passwords[cntxt_session_state_t.t_LINK_SESSION_READWRITE] = "2222";
            b.Passwords[cntxt_session_state_t.t_LINK_SESSION_ADMIN] = "3333";
            b.Passwords[cntxt_session_state_t.t_LINK_SESSION_STAFF] = "4444";
        }

        public void ResetSettings(Block b)
        {
            b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_mx_reaction] = SettingsImage(b);
            b.Pending.Clear();
        }

        /// <summary>Logic scheme of the master: a header and one scheme without gates, encoded by the library.</summary>
        private static void DefaultLogicScheme(Block b)
        {
            var header = new LgHeader { Version = 1, SchemeCount = 1, Reserve = new byte[6] };
            b.Schemes[(int)LgTypes.Header] = header.ToBytes();
            var sch = new LgSch { Num = 1 };
            b.Schemes[(int)LgTypes.Sch] = sch.ToBytes();
            var bindings = new LgBindings();
            for (int i = 0; i < 8; i++)
                bindings.Keys.Add(0);
            b.Schemes[(int)LgTypes.Bindings] = bindings.ToBytes();
        }

        /// <summary>
        /// Executive scheme of the ERM: command N (from 0) closes relay N when its key N + 1 is set;
        /// the last command needs two keys and closes two relays. Encoded by the library's ExCommand.
        /// </summary>
        private static void DefaultExecutiveScheme(Block b)
        {
            for (int n = 0; n < 3; n++)
            {
                var cmd = new ExCommand { Logic = LogicTypes.And };
                cmd.Keys.Add(new ExKey(n + 1));
                var relay = new ExRelay(cmd) { Num = n, Logic = LogicTypes.And };
                relay.Keys.Add(new ExKey(n + 1));
                cmd.Relays.Add(relay);
                if (n == 2)
                {
                    cmd.Keys.Add(new ExKey(n + 2));
                    var second = new ExRelay(cmd) { Num = n + 1, Logic = LogicTypes.And };
                    second.Keys.Add(new ExKey(n + 2));
                    cmd.Relays.Add(second);
                }
                var mx = new Device_t.t_erm_pa_comm_mx_v2_struct { priority = 1, sw_str = cmd.ToBytes() };
                b.CommMx[n] = Images.WithTailCrc(mx);
            }
        }

        /// <summary>Image of a library structure found by name, with its tail CRC when asked.</summary>
        public static byte[] StructImage(string name, bool tailCrc)
        {
            Type t = Lib.Find(name);
            if (t == null)
                return null;
            object o = Images.New(t);
            return tailCrc ? Images.WithTailCrc(o) : Images.ToBytes(o);
        }

        /// <summary>Network context; a layout with the master's address is taken when the library has one.</summary>
        private static byte[] ContextImage(Block b)
        {
            string[] layouts = {
                "t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn",
                "t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn",
                "t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn",
                "t_cbnt_ntwrk_context_MAXmm_MAXerm" };
            foreach (string name in layouts)
            {
                Type t = Lib.Find(name);
                if (t == null)
                    continue;
                object o = Images.New(t);
                Images.Set(o, "size", Images.Size(t));
                Images.Set(o, "addr_cbnt_ntwrk_mstr", MasterAddr);
                Images.Set(o, "dev_add", b.Addr);
                Images.Set(o, "dev_type", (byte)b.Type);
                Images.Set(o, "dev_subtype", (byte)b.Subtype);
                Images.Set(o, "mm_dev_amount", 1);
                Images.Set(o, "erm_dev_amount", 1);
                return Images.ToBytes(o);
            }
            return new byte[0];
        }

        private static byte[] InfoImage()
        {
            object o = Images.New(typeof(Device_t.t_cbnt_info_struct));
            Images.SetText(o, "cbnt_num_lbl", "1");
            Images.SetText(o, "cbnt_place_lbl", "Test site");
            Images.SetText(o, "cbnt_worker_name", "Ivan");
            Images.SetText(o, "cbnt_worker_surname", "Ivanov");
            Images.SetText(o, "cbnt_worker_patronym", "Ivanovich");
            Images.SetText(o, "cbnt_company_lbl", "Company");
            Images.Set(o, "time", CommonUtils.GetCP56FromDateTime(DateTime.Now));
            return Images.WithTailCrc(o);
        }

        /// <summary>Settings of the block in the generalized-version-0 layout of its kind, with a valid CRC.</summary>
        private static byte[] SettingsImage(Block b)
        {
            switch (b.Type)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    // relays switch on 10 ms after the command (the program refuses less than 3 ms)
                    object erm = Images.New(typeof(Device_t.t_erm_settings_struct));
                    var onDelay = (ushort[])Images.Get(erm, "relay_on_delay_ms");
                    for (int i = 0; i < onDelay.Length; i++)
                        onDelay[i] = 10;
                    return Images.WithTailCrc(erm);
                case t_cbnt_ntwrk_dev_type.MM:
                    return Images.WithTailCrc(Images.New(typeof(Device_t.t_mm_settings_struct)));
                case t_cbnt_ntwrk_dev_type.RXTX:
                    return Images.WithTailCrc(Images.New(typeof(Device_t.t_rx_hf_settings_struct_v000)));
                case t_cbnt_ntwrk_dev_type.CCM:
                    return StructImage("t_ccm_settings", true) ?? new byte[2];
                default:
                    // common block (CommonDevSettings_nt): version, profile of executive outputs (17 bytes
                    // and its CRC), fault scenario, place in the cabinet, length of the utility area + 2,
                    // no utility records, commands scenario, alarm word, CRC
                    var img = new List<byte>();
                    img.AddRange(BitConverter.GetBytes((ushort)1));
                    var profile = new byte[17];
                    img.AddRange(profile);
                    img.AddRange(BitConverter.GetBytes(Images.Crc16(profile, 0, profile.Length)));
                    img.Add(0);
                    img.Add(b.Addr);
                    img.AddRange(BitConverter.GetBytes((ushort)2));
                    img.Add(0);
                    img.AddRange(BitConverter.GetBytes(0u));
                    img.AddRange(new byte[2]);
                    byte[] arr = img.ToArray();
                    Images.PutTailCrc(arr);
                    return arr;
            }
        }

        /// <summary>UID of the block at an address (three words, as the UID register and the specification give it).</summary>
        private static uint[] BlockUid(byte addr) => new uint[] { 0x4B324C00u + addr, 0x20260001u, addr * 1000u };

        /// <summary>Extended state as DevStatesExt.Parse reads it: version (4 bytes; one byte for the HF channel) and the state structure, zeroed.</summary>
        private static byte[] ExtStateImage(Block b)
        {
            Type t = b.Type == t_cbnt_ntwrk_dev_type.CCM ? typeof(t_ccm_ext_info)
                : b.Subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL ? typeof(t_rxtx_hf_ext_info)
                : b.Subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL ? typeof(t_rxtx_dgtl_ext_info) : null;
            if (t == null)
                return new byte[16];
            int version = b.Subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL ? 1 : 4;
            return new byte[version].Concat(Images.ToBytes(Images.New(t))).ToArray();
        }

        /// <summary>Calibrations (hardware parameters): a zeroed area with its CRC.</summary>
        private static byte[] HwrpImage(Block b)
        {
            byte[] arr = new byte[64];
            arr[0] = b.Addr;
            Images.PutTailCrc(arr);
            return arr;
        }

        /// <summary>One events journal record (the library's t_Event_simple) with its CRC.</summary>
        public static byte[] EventImage(Block b, byte obj, byte journal, DateTime time)
        {
            Type t = Lib.Find("t_Event_simple");
            if (t == null)
                return new byte[0];
            object o = Images.New(t);
            Images.Set(o, "num_ev", obj);
            Images.Set(o, "hb_add_ie", 0);
            Images.Set(o, "lb_add_ie", b.Addr);
            Images.Set(o, "obj_ie", obj);
            Images.Set(o, "time", CommonUtils.GetCP56FromDateTime(time));
            Images.Set(o, "jrnl_num", journal);
            return Images.WithTailCrc(o);
        }

        /// <summary>An empty commutation-matrix entry (0xFF: no command).</summary>
        private static byte[] CommMxImage()
        {
            Type t = Lib.Find("t_erm_pa_comm_mx_v2_struct");
            int size = t != null ? Images.Size(t) : 16;
            return Enumerable.Repeat((byte)0xFF, size).ToArray();
        }

        /// <summary>Network specification: every block of the cabinet with the session bit, the lock bit in status.</summary>
        public byte[] SpecImage()
        {
            Type t = Lib.Find("t_cbnt_ntwrk_spec_v2");
            if (t == null)
                return new byte[0];
            object o = Images.New(t);
            int size = Images.Size(t);
            Images.Set(o, "size", size - 10);
            Images.Set(o, "version", 1);
            Images.Set(o, "status", SpecLocked ? (byte)(1 << (int)t_SpecStatusBits.DEV_LOCK_CBNT_NTWRK_SPEC_BIT) : (byte)0);
            uint session = SessionMask();
            var arrays = new Dictionary<t_cbnt_ntwrk_dev_type, string> {
                { t_cbnt_ntwrk_dev_type.ERM, "cbnt_ntwrk_unit_erm" }, { t_cbnt_ntwrk_dev_type.MM, "cbnt_ntwrk_unit_mm" },
                { t_cbnt_ntwrk_dev_type.RXTX, "cbnt_ntwrk_unit_rx" }, { t_cbnt_ntwrk_dev_type.COMMON, "cbnt_ntwrk_unit_cmmn" },
                { t_cbnt_ntwrk_dev_type.CCM, "cbnt_ntwrk_unit_ccm" } };
            // curr_dev and the like are indexed MM, ERM, RXTX, COMMON, CCM
            var order = new[] { t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_type.CCM };
            var curr = Images.Get(o, "curr_dev") as byte[];
            // curr_nobody_dev: how many units of each kind the list holds (GetDeviceUIDs walks that many)
            var count = Images.Get(o, "curr_nobody_dev") as byte[];
            foreach (var pair in arrays)
            {
                if (!(Images.Get(o, pair.Value) is Array units))
                    continue;
                int i = 0;
                foreach (var b in Blocks.Values.Where(x => x.Type == pair.Key).OrderBy(x => x.Addr))
                {
                    if (i >= units.Length)
                        break;
                    object u = units.GetValue(i);
                    Images.Set(u, "dev_add", b.Addr);
                    Images.Set(u, "status", session);
                    Images.Set(u, "id", BlockUid(b.Addr));
                    units.SetValue(u, i++);
                    int k = Array.IndexOf(order, pair.Key);
                    if (curr != null && k >= 0 && k < curr.Length)
                        curr[k] = b.Addr;
                    if (count != null && k >= 0 && k < count.Length)
                        count[k] = (byte)i;
                }
            }
            byte[] arr = Images.ToBytes(o);
            Images.Set(o, "crc", Images.Crc16(arr, 10, size - 10));
            return Images.ToBytes(o);
        }

        private static uint SessionMask()
        {
            Type t = Lib.Find("t_cbnt_ntwrk_dev_status_mask");
            // bit 0x20 marks a unit the program leaves out of its address lists (GetAddrListFromNwrkSpec)
            if (t != null && Enum.IsDefined(t, "SESSION"))
                return Convert.ToUInt32(Enum.Parse(t, "SESSION")) & ~0x20u;
            return 1;
        }
        #endregion

        #region Sessions
        /// <summary>Highest level whose password equals the given one, or NONE.</summary>
        public cntxt_session_state_t CheckPassword(Block b, byte[] pass)
        {
            string given = Encoding.ASCII.GetString(pass ?? new byte[0]).TrimEnd(' ', '\0');
            var res = cntxt_session_state_t.t_LINK_SESSION_NONE;
            foreach (var pair in b.Passwords)
            {
                if (pair.Value == given && pair.Key > res)
                    res = pair.Key;
            }
            return res;
        }

        /// <summary>Adds the session just opened to the login list of the block (newest first, 10 kept).</summary>
        public void RecordLogin(Block b, cntxt_session_state_t level, byte[] sessionInfo)
        {
            // the program sends the names only (the first 64 bytes of the record)
            byte[] raw = new byte[Images.Size(typeof(Device_t.t_cbnt_session_info_struct))];
            Array.Copy(sessionInfo, raw, Math.Min(sessionInfo.Length, raw.Length));
            var info = (Device_t.t_cbnt_session_info_struct)CommonUtils.MarshallArrayToStruct(raw, typeof(Device_t.t_cbnt_session_info_struct));
            info.State = (byte)level;
            info.BeginTimeStamp = CommonUtils.GetCP56FromDateTime(Now);
            info.EndTimeStamp = CommonUtils.GetCP56FromDateTime(Now);
            byte[] rec = Images.WithTailCrc(info);
            var list = LoginList(b);
            list.Insert(0, rec);
            if (list.Count > 10)
                list.RemoveAt(10);
            AddLog(b, "Session opened, level", (int)level);
        }

        public void RecordLogout(Block b)
        {
            var list = LoginList(b);
            if (list.Count == 0)
                return;
            var info = (Device_t.t_cbnt_session_info_struct)CommonUtils.MarshallArrayToStruct(list[0], typeof(Device_t.t_cbnt_session_info_struct));
            info.EndTimeStamp = CommonUtils.GetCP56FromDateTime(Now);
            list[0] = Images.WithTailCrc(info);
        }

        private readonly Dictionary<byte, List<byte[]>> loginLists = new Dictionary<byte, List<byte[]>>();
        public List<byte[]> LoginList(Block b)
        {
            if (!loginLists.TryGetValue(b.Addr, out var l))
                loginLists[b.Addr] = l = new List<byte[]>();
            return l;
        }
        #endregion
    }

    /// <summary>Finds library types by their simple name (also nested ones, such as Device_t's structures).</summary>
    internal static class Lib
    {
        private static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        public static Type Find(string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue(name, out Type t))
                    return t;
                // a structure of Device_t first, where one name stands more than once
                Type[] all;
                try
                {
                    all = typeof(Device_t).Assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(x => x != null).ToArray();
                }
                t = all.Where(x => x.Name == name)
                    .OrderBy(x => x.DeclaringType == typeof(Device_t) ? 0 : 1).FirstOrDefault();
                cache[name] = t;
                return t;
            }
        }
    }
}
