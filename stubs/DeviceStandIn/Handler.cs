// Stand-in for the device (the cabinet of communication and protection blocks): not the device's
// firmware, only what lets the program's own code run on a machine without the cabinet.
// Computes the answer to each request from the cabinet's memory, using the library's frame, CRC and
// code tables. Status answers are type t_rem_cbnt_ntwrk_session_init (0xAA) with the code in param.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommClassLib.Bootload;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;

namespace DeviceStandIn
{
    internal class Handler
    {
        /// <summary>Status codes written as literals by the program (RequestManager.Settings.cs, CommScripts.cs).</summary>
        private const ushort AckOk = 0x10, Done = 5, PassChangeRefused = 0x27, SpecAlreadyLocked = 32, VerifyOk = 0x31, VerifyBad = 0x32, NoMoreFiles = 3;
        /// <summary>Events per answer of an events-journal read.</summary>
        private const int EventsPerPage = 10;
        /// <summary>Bytes per answer of a logic-scheme read (a shorter page ends the read).</summary>
        private const int SchemePage = 256;
        private const ushort SchemeEnd = 0x07;

        private readonly Cabinet cab;

        /// <summary>Access level of the session opened through this link (none until a password is accepted).</summary>
        public cntxt_session_state_t Level;
        /// <summary>Session info (worker's names) the program writes before its password.</summary>
        private readonly byte[] sessionInfo = new byte[64];

        public Handler(Cabinet cabinet, cntxt_session_state_t level)
        {
            cab = cabinet;
            Level = level;
        }

        public comm_client.pc2device_frame Answer(comm_client.pc2device_frame req)
        {
            lock (cab.Sync)
            {
                comm_client.pc2device_frame answ;
                try
                {
                    answ = Process(req);
                }
                catch (Exception e)
                {
                    Console.WriteLine("request type " + req.type + " addr " + req.addr + ": " + e.Message);
                    answ = Status(req, (byte)(req.to_device == 0 ? Cabinet.MasterAddr : req.to_device), (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_reconnect);
                }
                answ.id = req.id;
                answ.PutCRC();
                return answ;
            }
        }

        #region Frames
        private static comm_client.pc2device_frame Frame(byte from, byte type, ushort addr, ushort param, byte[] data)
        {
            var f = new comm_client.pc2device_frame();
            f.to_device = from;
            f.type = type;
            f.addr = addr;
            f.param = param;
            f.data = data != null && data.Length > 0 ? data : null;
            f.size = (ushort)(f.data?.Length ?? 0);
            return f;
        }

        private static comm_client.pc2device_frame Status(comm_client.pc2device_frame req, byte from, ushort code)
        {
            return Frame(from, (byte)t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk_session_init, req.addr, code, null);
        }

        private static comm_client.pc2device_frame Data(comm_client.pc2device_frame req, byte from, byte[] data)
        {
            return Frame(from, req.type, req.addr, req.param, data);
        }

        private static bool Is(byte type, object code) => type == Convert.ToInt32(code);
        #endregion

        private comm_client.pc2device_frame Process(comm_client.pc2device_frame req)
        {
            byte[] data = req.GetData() ?? new byte[0];
            Block b = cab.Find(req.to_device);
            byte from = req.to_device == 0 ? Cabinet.MasterAddr : req.to_device;
            if (b == null)
            {
                // no such block in the cabinet: the master reports it does not answer
                return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_pwr_off);
            }
            byte t = req.type;

            // register reads
            if (Is(t, t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk))
                return ReadRegister(req, b, from, data);
            if (Is(t, t_rem_dbg_cmd_type.t_rem_read_mx_cmd))
                return ReadCommMx(req, b, from);
            if (Is(t, t_rem_dbg_cmd_type.t_rem_internal_service))
                return Frame(from, t, req.addr, req.param, Images.Cp56(cab.Now));
            if (t == 3)
                return ReadScheme(req, b, from);
            if (Is(t, t_rem_dbg_cmd_type.t_rem_storage_data_read_req_grp_num_1))
                return ReadEvents(req, b, from);
            if (Is(t, t_rem_dbg_cmd_type.t_rem_storage_data_read_req_grp_num_2))
                return Frame(from, t, req.addr, req.param, req.addr == 4 ? BitConverter.GetBytes(0u) : null);

            // sessions and passwords
            if (Is(t, t_cmd_write_regs.SESSION_INFO_ADDR))
                return WriteSessionInfo(req, from, data);
            if (Is(t, t_cmd_write_regs.DEV_PASSWORD_WRITE_ADDR))
                return Login(req, b, from, data);
            if (Is(t, t_cmd_write_regs.DEV_LOGIN_ADDR))
                return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success);
            if (Is(t, t_cmd_write_regs.DEV_PASSWRD_CHANGE))
                return ChangePassword(req, b, from, data);
            if (Is(t, t_cmd_read_regs.SET_DEFAULT_PSWRD))
            {
                if (Level < cntxt_session_state_t.t_LINK_SESSION_ADMIN)
                    return RightsError(req, from);
                Cabinet.DefaultPasswords(b);
                return Status(req, from, Done);
            }
            if (Is(t, t_cmd_read_regs.CMD_READ_R_SESSION_CLOSE_REQUEST))
            {
                cab.RecordLogout(b);
                Level = cntxt_session_state_t.t_LINK_SESSION_NONE;
                return Frame(from, (byte)t_rem_dbg_cmd_type.t_rem_clean_conf_cmd, req.addr, req.param, null);
            }

            // writes of images in chunks
            if (Is(t, t_cmd_write_regs.SETT_REGS_ADDR))
                return WriteChunk(req, b, from, data, (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_mx_reaction, cntxt_session_state_t.t_LINK_SESSION_READWRITE);
            if (Is(t, t_cmd_write_regs.HWRP_REGS_ADDR))
                return WriteChunk(req, b, from, data, (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_params, cntxt_session_state_t.t_LINK_SESSION_READWRITE);
            if (Is(t, t_cmd_write_regs.ITEMS_INFO_REGS_ADDR))
                return WriteChunk(req, b, from, data, (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_info, cntxt_session_state_t.t_LINK_SESSION_ADMIN);
            if (t == 0x20)
            {
                // one byte of the network context
                if (Level < cntxt_session_state_t.t_LINK_SESSION_READWRITE)
                    return RightsError(req, from);
                int reg = (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_cntxt_data;
                Store(b, reg, req.addr, data);
                return Status(req, from, AckOk);
            }
            if (Is(t, dev_req_type.cmd_write_dev_context))
            {
                // hardware version (rendition u16, version byte); the program leaves size at 0, so the
                // bytes are taken from the frame as sent
                if (Level < cntxt_session_state_t.t_LINK_SESSION_ADMIN)
                    return RightsError(req, from);
                byte[] hw = data.Length >= 3 ? data : req.data;
                if (hw == null || hw.Length < 3)
                    return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr_err);
                b.Regs[(int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_hw_version] = hw.Take(3).ToArray();
                cab.AddLog(b, "Hardware version written", hw[2]);
                return Status(req, from, Done);
            }
            if (Is(t, t_rem_dbg_cmd_type.t_rem_write_mx_cmd))
                return WriteCommMx(req, b, from, data);
            if (t == 34)
                return Status(req, from, Level >= cntxt_session_state_t.t_LINK_SESSION_READWRITE ? Done : (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_right_error);
            if (t == 42)
                return WriteScheme(req, b, from, data);
            if (Is(t, t_cmd_write_regs.ITEMS_SUBSCR_REQUEST_ADDR))
                return Status(req, from, AckOk);
            if (Is(t, t_cmd_write_regs.LOG_JOURNAL_INFO))
                return Status(req, from, Done);
            if (Is(t, t_cmd_write_regs.CMD_WRITE_W_SERVICE_FUNCTIONS))
            {
                b.Service[Cabinet.Key(req.addr, req.param)] = data;
                return Status(req, from, AckOk);
            }
            if (Is(t, t_cmd_read_regs.CMD_READ_R_SERVICE_FUNCTIONS))
            {
                var all = b.Service.Where(p => (p.Key >> 16) == req.addr).OrderBy(p => p.Key).SelectMany(p => p.Value).ToArray();
                return Data(req, from, all);
            }
            if (Is(t, t_cmd_write_regs.CMD_WRITE_W_MODBUS_FUNC))
            {
                // loop test (addr 1, channel in param) or substitution (addr 2): a command like the
                // others, refused below the switches level, noted in the block's log, then "done"
                if (Level < cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES)
                    return RightsError(req, from);
                if (req.addr == (ushort)t_wr_modbusn_addr.WR_MODBUSN_USTIROVKA)
                    cab.AddLog(b, "Loop test, channel", req.param);
                else if (req.addr == (ushort)t_wr_modbusn_addr.WR_MODBUSN_SUBSTITUTION)
                    cab.AddLog(b, "Substitution allowed", 0);
                else
                    return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr_err);
                return Status(req, from, Done);
            }

            // commands
            if (Is(t, t_rem_dbg_cmd_type.t_rem_write_cmd))
                return Command(req, b, from, data);

            // firmware
            if (t >= 0x80 && t <= 0x8D)
                return Firmware(req, b, from, data);

            if (t == 0x98)
                return Data(req, from, b.Logs.SelectMany(x => x).ToArray());

            return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success);
        }

        private comm_client.pc2device_frame RightsError(comm_client.pc2device_frame req, byte from)
        {
            return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_right_error);
        }

        #region Registers
        private comm_client.pc2device_frame ReadRegister(comm_client.pc2device_frame req, Block b, byte from, byte[] data)
        {
            int reg = req.addr;
            if (reg == (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_all_states_read_resp)
            {
                ushort w = b.StateWord;
                if (b.TestMode)
                    w |= 1 << (int)t_DevStateBits.DEV_ON_TEST_BIT;
                return Data(req, from, BitConverter.GetBytes(w));
            }
            if (reg == (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_specification)
                return Data(req, from, cab.SpecImage());
            if (reg == (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_power_on
                || reg == (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_store_to_flash)
                return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success);
            if (reg == (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_dev_ntwrk_session_info)
            {
                var list = cab.LoginList(b);
                if (req.param < list.Count)
                    return Data(req, from, list[req.param]);
                return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success);
            }
            if (reg == (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_dev_logs)
            {
                // lines are counted from 1; past the last one the read stops
                if (req.param >= 1 && req.param <= b.Logs.Count)
                    return Data(req, from, b.Logs[req.param - 1]);
                return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success);
            }
            if (reg == (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_fram_read_req)
            {
                uint a = data.Length >= 4 ? BitConverter.ToUInt32(data, 0) : 0;
                uint n = data.Length >= 8 ? Math.Min(BitConverter.ToUInt32(data, 4), 1024u) : 0;
                var res = new byte[n];
                for (uint i = 0; i < n; i++)
                    res[i] = b.Fram.TryGetValue(a + i, out byte v) ? v : (byte)0;
                return Data(req, from, res);
            }
            if (reg == (int)t_cmd_read_regs.CMD_READ_R_OSC)
            {
                // the stand-in keeps no oscillograms: opening any file answers "no more files"
                return Status(req, from, req.param == 2 ? NoMoreFiles : Done);
            }
            if (b.Regs.TryGetValue(Cabinet.Key(reg, req.param), out byte[] img) || b.Regs.TryGetValue(reg, out img))
                return Data(req, from, img);
            return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success);
        }

        private static void Store(Block b, int reg, int offset, byte[] data)
        {
            b.Regs.TryGetValue(reg, out byte[] img);
            img = img ?? new byte[0];
            if (img.Length < offset + data.Length)
                Array.Resize(ref img, offset + data.Length);
            Array.Copy(data, 0, img, offset, data.Length);
            b.Regs[reg] = img;
        }

        /// <summary>
        /// Chunk of an image written at offset "addr"; param 0xFF marks the last chunk, which replaces the
        /// block's image with the collected one, so that it reads back.
        /// </summary>
        private comm_client.pc2device_frame WriteChunk(comm_client.pc2device_frame req, Block b, byte from, byte[] data, int reg, cntxt_session_state_t need)
        {
            if (Level < need)
                return RightsError(req, from);
            // addr and param both 0xFF: the whole image in one frame
            int offset = req.addr == 0xFF && req.param == 0xFF ? 0 : req.addr;
            b.Pending.TryGetValue(reg, out byte[] img);
            if (img == null || offset == 0)
                img = new byte[0];
            if (img.Length < offset + data.Length)
                Array.Resize(ref img, offset + data.Length);
            Array.Copy(data, 0, img, offset, data.Length);
            b.Pending[reg] = img;
            if (req.param == 0xFF)
                Commit(b, reg);
            return Status(req, from, AckOk);
        }

        private void Commit(Block b, int reg)
        {
            if (b.Pending.TryGetValue(reg, out byte[] img))
            {
                b.Regs[reg] = img;
                b.Pending.Remove(reg);
                cab.AddLog(b, "Written, register", reg);
            }
        }
        #endregion

        #region Sessions
        private comm_client.pc2device_frame WriteSessionInfo(comm_client.pc2device_frame req, byte from, byte[] data)
        {
            if (req.addr + data.Length <= sessionInfo.Length)
                Array.Copy(data, 0, sessionInfo, req.addr, data.Length);
            return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_session);
        }

        /// <summary>The password opens a session at the highest level it belongs to; an unknown one is refused.</summary>
        private comm_client.pc2device_frame Login(comm_client.pc2device_frame req, Block b, byte from, byte[] data)
        {
            cntxt_session_state_t level = cab.CheckPassword(b, data);
            t_rem_cbnt_ntwrk_session_init_cmd_type code;
            switch (level)
            {
                case cntxt_session_state_t.t_LINK_SESSION_READONLY: code = t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_only; break;
                case cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES: code = t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_switch; break;
                case cntxt_session_state_t.t_LINK_SESSION_READWRITE: code = t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_write; break;
                case cntxt_session_state_t.t_LINK_SESSION_ADMIN: code = t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_admin; break;
                case cntxt_session_state_t.t_LINK_SESSION_STAFF: code = t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_login_staff; break;
                default:
                    Console.WriteLine("login refused: wrong password");
                    return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_need_confirmation);
            }
            Level = level;
            cab.RecordLogin(b, level, sessionInfo);
            Console.WriteLine("session opened, access level " + level);
            return Status(req, from, (ushort)code);
        }

        /// <summary>Password of access level "addr" (1 read only .. 5, the session state less one): only a session of that level or higher may set it.</summary>
        private comm_client.pc2device_frame ChangePassword(comm_client.pc2device_frame req, Block b, byte from, byte[] data)
        {
            var lvl = (cntxt_session_state_t)(req.addr + 1);
            if (!Enum.IsDefined(typeof(cntxt_session_state_t), lvl) || lvl < cntxt_session_state_t.t_LINK_SESSION_READONLY || lvl > Level)
                return Status(req, from, PassChangeRefused);
            b.Passwords[lvl] = Encoding.ASCII.GetString(data).TrimEnd(' ', '\0');
            return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success);
        }
        #endregion

        #region Events, matrix, schemes
        /// <summary>Page of the journal "addr", newest first, starting after "param" events already read; empty when none is left.</summary>
        private comm_client.pc2device_frame ReadEvents(comm_client.pc2device_frame req, Block b, byte from)
        {
            if (b.StreamJournal >= 0)
            {
                // stream opened by command 2: the journals one after another, a page per request,
                // then "done"
                int last = b.Journals.Count == 0 ? -1 : b.Journals.Keys.Max();
                while (b.StreamJournal <= last)
                {
                    b.Journals.TryGetValue(b.StreamJournal, out var jl);
                    var part = jl == null ? new byte[0][] : Enumerable.Reverse(jl).Skip(b.StreamPos).Take(EventsPerPage).ToArray();
                    if (part.Length > 0)
                    {
                        b.StreamPos += part.Length;
                        return Frame(from, req.type, (ushort)b.StreamJournal, req.param, part.SelectMany(x => x).ToArray());
                    }
                    b.StreamJournal++;
                    b.StreamPos = 0;
                }
                b.StreamJournal = -1;
                return Status(req, from, Done);
            }
            if (!b.Journals.TryGetValue(req.addr, out var list))
                list = new List<byte[]>();
            var page = Enumerable.Reverse(list).Skip(req.param).Take(EventsPerPage).SelectMany(x => x).ToArray();
            return Frame(from, req.type, req.addr, req.param, page);
        }

        /// <summary>"param" matrix entries from command number "addr".</summary>
        private comm_client.pc2device_frame ReadCommMx(comm_client.pc2device_frame req, Block b, byte from)
        {
            var res = new List<byte>();
            for (int i = req.addr; i < req.addr + req.param && b.CommMx.ContainsKey(i); i++)
                res.AddRange(b.CommMx[i]);
            return Frame(from, req.type, req.addr, req.param, res.ToArray());
        }

        private comm_client.pc2device_frame WriteCommMx(comm_client.pc2device_frame req, Block b, byte from, byte[] data)
        {
            if (Level < cntxt_session_state_t.t_LINK_SESSION_READWRITE)
                return RightsError(req, from);
            if (!b.CommMx.TryGetValue(req.addr, out byte[] entry))
                return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr_err);
            int size = entry.Length;
            // whole entries from "addr" on, or a part of entry "addr" at offset "param"
            if (req.param == 0 && data.Length >= size)
            {
                for (int i = 0; i * size < data.Length && b.CommMx.ContainsKey(req.addr + i); i++)
                    b.CommMx[req.addr + i] = data.Skip(i * size).Take(size).Concat(Enumerable.Repeat((byte)0xFF, size)).Take(size).ToArray();
            }
            else
            {
                for (int i = 0; i < data.Length && req.param + i < size; i++)
                    entry[req.param + i] = data[i];
            }
            return Status(req, from, AckOk);
        }

        private comm_client.pc2device_frame ReadScheme(comm_client.pc2device_frame req, Block b, byte from)
        {
            b.Schemes.TryGetValue(req.addr, out byte[] img);
            img = img ?? new byte[0];
            int n = Math.Max(0, Math.Min(SchemePage, img.Length - req.param));
            // nothing (more) to read: param 0x07 ends the read
            if (n == 0)
                return Frame(from, req.type, req.addr, SchemeEnd, null);
            return Frame(from, req.type, req.addr, req.param, img.Skip(req.param).Take(n).ToArray());
        }

        private comm_client.pc2device_frame WriteScheme(comm_client.pc2device_frame req, Block b, byte from, byte[] data)
        {
            if (Level < cntxt_session_state_t.t_LINK_SESSION_READWRITE)
                return RightsError(req, from);
            b.Schemes.TryGetValue(req.addr, out byte[] img);
            // a write from offset 0 starts a new image
            if (img == null || req.param == 0)
                img = new byte[0];
            if (img.Length < req.param + data.Length)
                Array.Resize(ref img, req.param + data.Length);
            Array.Copy(data, 0, img, req.param, data.Length);
            b.Schemes[req.addr] = img;
            return Status(req, from, AckOk);
        }
        #endregion

        #region Commands (type 0x8C)
        private comm_client.pc2device_frame Command(comm_client.pc2device_frame req, Block b, byte from, byte[] data)
        {
            int cmd = req.addr;
            if (cmd == (int)t_rem_write_cmd_type.t_clocks)
            {
                if (Level < cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES)
                    return RightsError(req, from);
                if (data.Length >= 7)
                {
                    cab.ClockOffset = Images.FromCp56(data) - DateTime.Now;
                    cab.AddLog(b, "Clock set", 0);
                }
                return Status(req, from, Done);
            }
            if (cmd == 32)
            {
                b.Debug = data;
                return Status(req, from, AckOk);
            }
            if (cmd == 33)
                return Frame(from, req.type, req.addr, req.param, b.Debug.Take(req.param == 0 ? b.Debug.Length : req.param).ToArray());
            if (cmd >= 257 && cmd <= 270)
            {
                // DSP values of the RX/TX block: deltas added by 257/258, values read by 259/260, temperature 270
                int key = Cabinet.Key(0x8C, cmd);
                if (cmd == 257 || cmd == 258)
                {
                    int target = Cabinet.Key(0x8C, cmd + 2);
                    b.Regs.TryGetValue(target, out byte[] v);
                    int val = (v != null ? BitConverter.ToInt32(v, 0) : 0) + (short)req.param;
                    b.Regs[target] = BitConverter.GetBytes(val);
                    return Status(req, from, AckOk);
                }
                b.Regs.TryGetValue(key, out byte[] cur);
                return Frame(from, req.type, req.addr, req.param, cur ?? BitConverter.GetBytes(cmd == 270 ? 25 : 0));
            }
            if (Level < cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES)
                return RightsError(req, from);

            ushort inOperation = 1 << (int)t_DevStateBits.DEV_BLANK_WRITTEN_BIT;
            switch (cmd)
            {
                case 3: // test mode: param 1 on, 0xFF off; 2 test words, 3 half power, 0 test structure
                    if (req.param == 1)
                        b.TestMode = true;
                    else if (req.param == 0xFF)
                        b.TestMode = false;
                    else if (!b.TestMode)
                        return Status(req, from, 3);
                    return Status(req, from, Done);
                case 2: // start of the events stream (then type 0x96 requests read it)
                    b.StreamJournal = 0;
                    b.StreamPos = 0;
                    return Status(req, from, Done);
                case 4: // soft reset: what was not committed is lost, test mode ends
                    b.Pending.Clear();
                    b.TestMode = false;
                    cab.AddLog(b, "Soft reset", 0);
                    return Status(req, from, Done);
                case (int)t_device_command.RESET_INDIS: // indications reset: the message and error lists empty
                    foreach (int reg in new[] { (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_info_list, (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_list })
                    {
                        if (b.Regs.TryGetValue(reg, out byte[] list))
                            b.Regs[reg] = new byte[list.Length];
                    }
                    return Status(req, from, Done);
                case 8: // settings back to their defaults
                    if (Level < cntxt_session_state_t.t_LINK_SESSION_READWRITE)
                        return RightsError(req, from);
                    cab.ResetSettings(b);
                    return Status(req, from, Done);
                case 13: // lock of the specification
                    if (cab.SpecLocked)
                        return Status(req, from, SpecAlreadyLocked);
                    cab.SpecLocked = true;
                    return Status(req, from, Done);
                case 14: // unlock
                case 15: // reset of the specification
                    cab.SpecLocked = false;
                    return Status(req, from, Done);
                case 25: // settings written to a remote block (param = its address): they take effect
                    if (cab.Blocks.TryGetValue((byte)req.param, out Block target))
                        Commit(target, (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_mx_reaction);
                    return Status(req, from, Done);
                case 35: // blank cleared: the block leaves operation; param 0 erases the whole blank, 1 its time of putting into operation
                    b.StateWord &= (ushort)~inOperation;
                    int infoReg = (int)t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_info;
                    if (b.Regs.TryGetValue(infoReg, out byte[] info))
                    {
                        object blank = req.param == 0 ? Images.New(typeof(Device_t.t_cbnt_info_struct)) : CommonUtils.MarshallArrayToStruct(info, typeof(Device_t.t_cbnt_info_struct));
                        Images.Set(blank, "time", Images.New(typeof(sCP56)));
                        b.Regs[infoReg] = Images.WithTailCrc(blank);
                    }
                    return Status(req, from, Done);
                case 36: // back in operation
                    b.StateWord |= inOperation;
                    return Status(req, from, Done);
                case 42: // logic scheme: param 1 run, 2 stop
                    b.LogicRunning = req.param == 1;
                    return Status(req, from, Done);
                default:
                    return Status(req, from, Done);
            }
        }
        #endregion

        #region Firmware
        private byte writingArea;

        private comm_client.pc2device_frame Firmware(comm_client.pc2device_frame req, Block b, byte from, byte[] data)
        {
            byte t = req.type;
            if (Is(t, t_cmd_write_regs.DEV_FW_GET_EXE_AREA_CMD))
                return Frame(from, t, req.addr, req.param, new[] { b.ExeArea });
            if (Is(t, t_cmd_write_regs.DEV_FW_CMD))
            {
                // the program asks where the application area it is about to write starts
                if (req.addr == (int)t_flash_area_type.t_APP)
                    writingArea = (byte)req.param;
                return Frame(from, t, req.addr, req.param, BitConverter.GetBytes(AreaStart(req.addr, req.param)));
            }
            if (Is(t, t_cmd_write_regs.DEV_FW_SIZE_FLASH_CMD))
                return Frame(from, t, req.addr, req.param, BitConverter.GetBytes(req.addr == (int)t_flash_area_type.t_HEADER ? 0x4000u : 0x70000u));
            if (Is(t, t_cmd_write_regs.DEV_FW_READ_FLASH_CMD))
            {
                uint a = data.Length >= 4 ? BitConverter.ToUInt32(data, 0) : 0;
                uint n = data.Length >= 8 ? Math.Min(BitConverter.ToUInt32(data, 4), 1024u) : 0;
                var res = new byte[n];
                for (uint i = 0; i < n; i++)
                    res[i] = b.ReadFlash(a + i);
                return Frame(from, t, req.addr, req.param, res);
            }
            if (Level < cntxt_session_state_t.t_LINK_SESSION_ADMIN)
                return RightsError(req, from);
            if (Is(t, t_cmd_write_regs.DEV_FW_ERASE_FLASH_CMD))
            {
                int n = data.Length / 8;
                for (int i = 0; i < n; i++)
                {
                    uint a = Absolute(BitConverter.ToUInt32(data, i * 4)), size = BitConverter.ToUInt32(data, (n + i) * 4);
                    foreach (uint k in b.Flash.Keys.Where(k => k >= a && k < a + size).ToList())
                        b.Flash.Remove(k);
                }
                return Status(req, from, Done);
            }
            if (Is(t, t_cmd_write_regs.DEV_FW_WRITE_ADDR_CMD))
            {
                b.FlashWriteAddr = data.Length >= 4 ? BitConverter.ToUInt32(data, 0) : 0;
                // an address inside an area is taken as it is, a smaller one as an offset in the area being written
                b.FlashWriteAddr = Absolute(b.FlashWriteAddr);
                return Status(req, from, AckOk);
            }
            if (Is(t, t_cmd_write_regs.DEV_FW_WRITE_FLASH_CMD))
            {
                uint a = b.FlashWriteAddr + req.addr;
                for (int i = 0; i < data.Length; i++)
                {
                    // flash takes a write only where it is erased (or already holds the same value)
                    if (b.Flash.TryGetValue(a + (uint)i, out byte old) && old != 0xFF && old != data[i])
                        return Status(req, from, (ushort)t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr_err);
                    b.Flash[a + (uint)i] = data[i];
                }
                return Status(req, from, AckOk);
            }
            if (Is(t, t_cmd_write_regs.DEV_FW_KEY_CMD))
                return Status(req, from, AckOk);
            if (t == 137)
                return Status(req, from, Verify(b) ? VerifyOk : VerifyBad);
            if (Is(t, t_cmd_write_regs.DEV_FW_WRITE_VFY_BY_STR_DATA_CMD))
            {
                uint a = req.addr | ((uint)req.param << 16);
                bool same = data.Select((x, i) => b.ReadFlash(a + (uint)i) == x).All(x => x);
                return Status(req, from, (ushort)(same ? t_rem_cbnt_ntwrk_session_init_cmd_type.t_ftp_op_ok : t_rem_cbnt_ntwrk_session_init_cmd_type.t_ftp_op_bad));
            }
            if (Is(t, t_cmd_write_regs.DEV_FW_COMPLITE_CMD))
            {
                if (writingArea != 0)
                    b.ExeArea = writingArea;
                return Status(req, from, Done);
            }
            return Status(req, from, Done);
        }

        /// <summary>An address inside the flash as it is; a smaller one is an offset in the application area being written.</summary>
        private uint Absolute(uint addr)
        {
            return addr >= Cabinet.Header1Addr ? addr : addr + AreaStart((int)t_flash_area_type.t_APP, writingArea == 0 ? 1 : writingArea);
        }

        private static uint AreaStart(int type, int area)
        {
            bool header = type == (int)t_flash_area_type.t_HEADER;
            bool second = area == (int)t_flash_area_num.t_APP2;
            if (header)
                return second ? Cabinet.Header2Addr : Cabinet.Header1Addr;
            return second ? Cabinet.App2Addr : Cabinet.App1Addr;
        }

        /// <summary>
        /// The image just written is whole when every sector the header of its area lists is written
        /// (the stand-in does not decrypt, so it checks that the sectors are complete, not their CRCs).
        /// </summary>
        private bool Verify(Block b)
        {
            if (writingArea == 0)
                return false;
            uint headerAddr = writingArea == 2 ? Cabinet.Header2Addr : Cabinet.Header1Addr;
            uint appAddr = writingArea == 2 ? Cabinet.App2Addr : Cabinet.App1Addr;
            int hsize = Images.Size(typeof(t_header_struct));
            byte[] raw = Enumerable.Range(0, hsize).Select(i => b.ReadFlash(headerAddr + (uint)i)).ToArray();
            var header = (t_header_struct)CommonUtils.MarshallArrayToStruct(raw, typeof(t_header_struct));
            if (header.SectorCount == 0 || header.SectorCount > 16)
                return b.Flash.Keys.Any(k => k >= appAddr && k < appAddr + 0x70000u);
            for (int s = 0; s < header.SectorCount; s++)
            {
                uint start = header.SectorOffSet[s] >= Cabinet.Header1Addr ? header.SectorOffSet[s] : appAddr + header.SectorOffSet[s];
                for (uint i = 0; i < header.SectorSize[s]; i++)
                {
                    if (!b.Flash.ContainsKey(start + i))
                        return false;
                }
            }
            return true;
        }
        #endregion
    }
}
