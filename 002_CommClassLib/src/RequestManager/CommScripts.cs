/*
 * Builds the scripts that a request manager runs against a network of device blocks. Each public
 * factory returns either a ScriptMethod or a ScriptContainer. A ScriptMethod carries display text,
 * a signature, a Method delegate and boxed Arguments. A ScriptContainer holds child scripts in its
 * Stack. The private wrk handlers run later: they unpack Arguments by position and cast, send
 * requests through the shared RequestManager_t singleton, block on WaitAnsw, then read the reply
 * from answer_req or from the Device_t singleton that reply handling fills. Many handlers first
 * refresh the network specification, then walk GetAddrListFromNwrkSpec one address at a time,
 * awaiting each reply before the next request because every reply lands in the same answer_req.
 * Larger payloads go out in pieces of 48, 256 or writeMult*16 bytes with running offsets.
 */
using CommClassLib.Bootload;
using CommClassLib.Comm_client;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes.Oscillograms;
using CommClassLib.Scripts;
using CommClassLib.TcpIpComm;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace CommClassLib.RequestManager
{
    /// <summary>
    /// Every member is static and works through the two singletons below, so a script's effects
    /// land in the one shared device model and go out over the one shared request channel; handlers
    /// keep nothing between runs beyond what they store there.
    /// </summary>
    public static class CommScripts
    {
        public static List<string> fwUpdateLog = new List<string>();

        #region base

        /// <summary>
        /// Both singleton references are taken once, when the class is first used; every factory
        /// and handler afterwards reads and writes these same two objects, and the reply data a
        /// handler inspects is whatever RequestManager.answer_req holds after WaitAnsw.
        /// </summary>
        private static Device_t device = Device_t.Instance;
        private static RequestManager_t RequestManager = RequestManager_t.Instance;

        /// <summary>
        /// Builds an abortable pause of ms milliseconds; nothing sleeps at build time, the wait
        /// happens in wrkWait when the script runs, with ms boxed as an int in Arguments[0].
        /// </summary>
        public static Script Wait(int ms)
        {
            var script = new ScriptMethod();
            script.Text = "Ожидание...";

            script.Signature = (uint)RequestManager_t.ScriptSignatures.Wait;

            // The lambda binds to the overload taking ScriptResultArgs, which reads ms back from
            // Arguments[0] and hands it to the int overload that does the sleeping.
            script.Method = (scrpt, args) => wrkWait(scrpt, args);
            script.Arguments = new object[] { ms };

            return script;
        }

        /// <summary>
        /// Sleeps in 100 ms steps and checks Aborted before each, so an abort is noticed within
        /// about one step and returns false with no 100% report. For ms = 1050: max = 10, ten 100
        /// ms sleeps, then Sleep(50). Under 100 ms the loop is skipped and only the remainder is
        /// slept. ms must not be negative, since the remainder would then be negative and
        /// Thread.Sleep rejects negative values other than -1, which it treats as an endless wait.
        /// </summary>
        private static bool wrkWait(ScriptMethod script, int ms)
        {
            int step = 100;

            int max = ms / step;
            for (int i = 0; i < max; i++)
            {
                if (script.Aborted)
                    return false;
                Thread.Sleep(step);
                // Reports the step index against the step count, so the last in-loop report is
                // (max - 1) of max; the ProgressReport(100) after the remainder closes the bar.
                script.ProgressReport(i, max);
            }

            Thread.Sleep(ms % step);
            script.ProgressReport(100);

            return true;
        }

        /// <summary>
        /// Нендлер для укороченной записи
        /// </summary>
        private static bool wrkWait(ScriptMethod script, ScriptResultArgs result)
        {
            // Arguments[0] must hold a boxed int; any other boxed type makes this unboxing cast
            // throw InvalidCastException when the script runs.
            return wrkWait(script, (int)script.Arguments[0]);
        }

        /// <summary>
        /// Builds a script that blocks until the manager is ready; it carries the Wait signature,
        /// so anything keyed on signatures treats it the same as a timed Wait.
        /// </summary>
        public static Script WaitForReady()
        {
            var script = new ScriptMethod();
            script.Text = "Ожидание...";

            script.Signature = (uint)RequestManager_t.ScriptSignatures.Wait;

            script.Method = (scrpt, args) => WaitForReady(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }
        private static bool WaitForReady(ScriptMethod script, ScriptResultArgs result)
        {
            // Polls Mode once a second with no timeout and without looking at Aborted, so the
            // script ends only when Mode becomes ready, and then always returns true.
            while (RequestManager.Mode != RequestManager_t.t_mode.ready)
            {
                Thread.Sleep(1000);
            }

            return true;
        }

        /// <summary>
        /// Прервать выполнение скриптов в очереди
        /// </summary>
        public static Script Break()
        {
            // The Break script's handler sends nothing and always returns false; its Break
            // signature and failed result are its only effects, and what then happens to the rest
            // of the queue is decided by whatever runs the scripts.
            var script = new ScriptMethod();
            script.Text = "";

            script.Signature = (uint)RequestManager_t.ScriptSignatures.Break;

            script.Method = (scrpt, args) => wrkBreak(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        private static bool wrkBreak(ScriptMethod script, ScriptResultArgs result)
        {
            return false;
        }

        #endregion

        #region RequestManager

        #region Session

        /// <summary>
        /// Reads the stored session info and password from the device singleton when the script is
        /// built and passes them to the two-argument overload.
        /// </summary>
        public static Script OpenSession()
        {
            return OpenSession(device.session_info, device._pw);
        }
        /// <param name="info">структура информации сессии</param>
        /// <param name="password">пароль устройства ("" означает отсутствие пароля)</param>
        public static Script OpenSession(Device_t.t_cbnt_session_info_struct info, string password)
        {
            var script = new ScriptMethod();

            // The password becomes a fixed-length char array of 8 through GetFixedLengthSubstring;
            // wrkOpenSession casts Arguments[1] back to char[], so the helper's result type and
            // this argument order must stay in step.
            var pass = CommonUtils.GetFixedLengthSubstring(password, 8);

            script.Text = "Вход в систему";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.OpenSession;

            script.Method = (scrpt, args) => wrkOpenSession(scrpt, args);
            script.Arguments = new object[] { info, pass };

            return script;
        }

        private static bool wrkOpenSession(ScriptMethod script, ScriptResultArgs result)
        {
            var info = (Device_t.t_cbnt_session_info_struct)script.Arguments[0];
            var pass = (char[])script.Arguments[1];

            var res = wrkOpenSession(script, info, pass);
            return res;
        }
        /// <summary>
        /// Runs as a two-stage loop: stage 0 repeats until every byte of the session info has been
        /// written in pieces, stage 1 then sends the password once. Any unanswered request returns
        /// false at once, so the password is never sent after a failed piece.
        /// </summary>
        private static bool wrkOpenSession(ScriptMethod script, Device_t.t_cbnt_session_info_struct info, char[] pass)
        {
            byte[] info_arr = CommonUtils.MarshallStructToArray(info);
            // Resize fixes the payload at exactly 64 bytes: a shorter marshalled struct is padded
            // with zeros, a longer one is cut. With 64 bytes the pieces are 48 bytes at offset 0
            // and then 16 bytes at offset 48.
            Array.Resize(ref info_arr, 64);

            int stage = 0;
            int iii = 0;
            int cnt = 0;
            int progr = 0;
            bool wtf = false;

            // The session state is set to 255 before anything is written; wrkIsPasswordExists uses
            // the same value as its marker and treats any other value after a reply as proof that
            // the reply changed the state.
            device.session_info.State = 255;
            while (stage < 2)
            {
                switch (stage)
                {
                    case 0:
                        if (iii < info_arr.Length)
                        {
                            // A 48-byte piece is used only while more than 48 bytes remain past
                            // iii; when 48 or fewer remain, the else branch sends all the rest in
                            // one piece.
                            if (info_arr.Length > iii + 48)
                            {
                                cnt = 48;
                                wtf = false;
                            }
                            else
                            {
                                cnt = info_arr.Length - iii;
                                wtf = true;
                            }

                            // Progress is reported before each piece from the bytes already sent:
                            // 0 before the first piece and 75 before the second, since 48 / 64 =
                            // 0.75.
                            progr = (int)((iii / (float)info_arr.Length) * 100);
                            script.ProgressReport(progr);

                            byte[] tmp_arr = new byte[cnt];
                            Array.Copy(info_arr, iii, tmp_arr, 0, cnt);
                            RequestManager.write_session_info_req(0, tmp_arr, iii);
                            iii += cnt;

                            if (!RequestManager.WaitAnsw())
                                return false;
                        }
                        else
                        {
                            stage++;
                        }
                        break;
                    case 1:
                        // The first argument is 0 here, while wrkIsPasswordExists passes 0x51 in
                        // the same position for its probe.
                        RequestManager.write_dev_psswrd_req(0, pass);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        stage++;
                        break;
                }
            }
            progr = 100;
            script.ProgressReport(progr);
            return true;
        }
        /// <summary>
        /// Targets the device connected to the PC, with the address read from CommonDevInfo when
        /// the script is built, not when it runs.
        /// </summary>
        public static Script CloseSession()
        {
            var addr = device.CommonDevInfo.DevCnnctd2PCAddr;
            return CloseSession(addr);
        }
        public static Script CloseSession(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Закрытие сессии";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.CloseSession;

            script.Method = (scrpt, args) => wrkCloseSession(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// The inner result is dropped and true returned, so an unanswered close or a poor
        /// connection never makes this script fail.
        /// </summary>
        private static bool wrkCloseSession(ScriptMethod script, ScriptResultArgs result)
        {
            wrkCloseSession(script, (byte)script.Arguments[0]);
            return true;
        }

        /// <summary>
        /// Sends the close only while Connection is Good; otherwise nothing is sent and false comes
        /// back. After an answered close it pauses 1000 ms through WaitTime, reporting 50% before
        /// the pause and 100% after it.
        /// </summary>
        private static bool wrkCloseSession(ScriptMethod script, byte dev)
        {
            var wtf = false;
            if (RequestManager.Connection == t_ConnectionStat.Good)
            {
                RequestManager.close_session_req(dev);
                wtf = RequestManager.WaitAnsw();
                if (wtf)
                {
                    script.ProgressReport(50);
                    RequestManager.WaitTime(1000);
                    script.ProgressReport(100);
                }
            }
            return wtf;
        }

        /// <summary>
        /// Rebuilds init arguments from the transport now in use, and only for a sockets_transport;
        /// any other transport yields null, so callers must check, as RebootSession does. The
        /// remote IP and port are read at the moment of this call.
        /// </summary>
        public static Script RequestManagerInit()
        {
            Script result = null;
            if (RequestManager.Client.Transport is sockets_transport)
            {
                var transport = RequestManager.Client.Transport as sockets_transport;
                var type = t_lolevel_connection_type.t_lolevel_connection_eth;
                var addr = transport.RemoteIP;
                var port = transport.RemotePort;

                result = RequestManagerInit(type, addr, port);
            }
            return result;
        }
        /// <summary>
        /// Инициализация менеджера запросов и создание подключения
        /// </summary>
        public static Script RequestManagerInit(t_lolevel_connection_type type, string addr, int port)
        {
            var script = new ScriptMethod();
            script.Text = "Инициализация...";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.RequestManager;

            script.Method = (scrpt, args) => wrkRequestManagerInit(scrpt, args);
            script.Arguments = new object[] { type, addr, port };

            return script;
        }

        private static bool wrkRequestManagerInit(ScriptMethod script, ScriptResultArgs result)
        {
            var type = (t_lolevel_connection_type)script.Arguments[0];
            var addr = (string)script.Arguments[1];
            var port = (int)script.Arguments[2];

            wrkRequestManagerInit(script, type, addr, port);
            return true;
        }

        /// <summary>
        /// Calls Init again and again with no pause until Initialized turns true, so the script
        /// ends only once initialization succeeds; the wrapper above then always returns true.
        /// </summary>
        private static bool wrkRequestManagerInit(ScriptMethod script, t_lolevel_connection_type type, string addr, int port)
        {
            while (!RequestManager.Initialized)
            {
                RequestManager.Init(type, addr, port);
            }
            script.ProgressReport(100);
            return true;
        }

        /// <summary>
        /// Деинициализация менеджера запросов и удаление подключения
        /// </summary>
        public static Script RequestManagerDeinit()
        {
            var script = new ScriptMethod();
            script.Text = "Деинициализация...";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.RequestManagerDeinit;

            script.Method = (scrpt, args) => wrkRequestManagerDeinit(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Deinit is called unconditionally and the script always reports success.
        /// </summary>
        private static bool wrkRequestManagerDeinit(ScriptMethod script, ScriptResultArgs result)
        {
            RequestManager.Deinit();
            script.ProgressReport(100);
            return true;
        }

        /// <summary>
        /// Закрытие и открытие сессии
        /// </summary>
        public static Script RebootSession()
        {
            // The container runs close, a 500 ms pause, an optional deinit and re-init, another
            // 500 ms pause, then open, in that order. The inner close and open get Signature 0, so
            // inside the container they do not carry their own CloseSession and OpenSession
            // signatures.
            var script = new ScriptContainer();

            script.Text = "Перезапуск сессии";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.RebootSession;
            script.Arguments = new object[] { };

            var script_inner = CloseSession();
            script_inner.Signature = 0;
            script.Stack.Add(script_inner);
            script.Stack.Add(Wait(500));

            // The init script is built here, before the deinit in the stack has run, so it already
            // holds the IP and port of the current transport and can rebuild the connection after
            // Deinit. For a non-socket transport neither deinit nor init is added, and only the
            // session is cycled.
            var script_init = RequestManagerInit();
            if (script_init != null)
            {
                script.Stack.Add(RequestManagerDeinit());
                script.Stack.Add(script_init);
            }

            script.Stack.Add(Wait(500));

            // OpenSession() reads the stored session info and password now, at build time, not
            // after the reconnection.
            script_inner = OpenSession();
            script_inner.Signature = 0;
            script.Stack.Add(script_inner);
            return script;
        }

        /// <summary>
        /// Проверка наличия пароля в устройстве
        /// </summary>
        public static Script IsPasswordExists(string password)
        {
            // The candidate password is cut to the same fixed 8 characters as for OpenSession and
            // stored in Arguments[0].
            var pass = CommonUtils.GetFixedLengthSubstring(password, 8);

            var script = new ScriptMethod();
            script.Text = "Проверка пароля";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.IsPasswordExists;

            script.Method = (scrpt, args) => wrkIsPasswordExists(scrpt, args);
            script.Arguments = new object[] { pass };

            return script;
        }

        /// <summary>
        /// Writes the candidate with level value 0x51, waits up to 1000 ms without checking the
        /// result, and judges the outcome only by whether the session state moved off the 255
        /// marker. The held session info is then assigned back and the current password written
        /// again, so the session returns to the password it had before the probe.
        /// </summary>
        private static bool wrkIsPasswordExists(ScriptMethod script, ScriptResultArgs result)
        {
            bool ok;

            var lvl = (byte)0x51;
            var pass = (char[])script.Arguments[0];
            var curr_pass = CommonUtils.GetFixedLengthSubstring(device._pw, 8);

            var curr_info = device.session_info;
            device.session_info.State = 255;
            RequestManager.write_dev_psswrd_req(lvl, pass);

            RequestManager.WaitAnsw(1000);
            script.ProgressReport(50);

            // ok is true when some reply changed State; a timeout and a reply that leaves State at
            // 255 both give false.
            ok = !(device.session_info.State == 255);
            device.session_info = curr_info;

            // The current password is re-sent until a reply arrives, with no retry limit and no
            // abort check, so this loop lasts until the device answers.
            do
            {
                RequestManager.write_dev_psswrd_req(lvl, curr_pass);
            } while (!RequestManager.WaitAnsw());
            script.ProgressReport(100);
            return ok;
        }

        /// <summary>
        /// Установка пароля
        /// </summary>
        public static Script ChangePassword(string password, int lvl)
        {
            // lvl is boxed as an int and narrowed to byte when sent, so values above 255 wrap, 256
            // becoming 0.
            var pass = CommonUtils.GetFixedLengthSubstring(password, 8);
            var script = new ScriptMethod();
            script.Text = "Смена пароля";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ChangePassword;

            script.Method = (scrpt, args) => wrkChangePassword(scrpt, args);
            script.Arguments = new object[] { pass, lvl };

            return script;
        }

        /// <summary>
        /// Sends the change to every address in the network specification in turn and stops at the
        /// first reply of type 0xAA with param 0x27, which this code treats as a refusal. The
        /// WaitAnsw result is not checked, and the reply is read from Client.rx_request rather than
        /// answer_req. psswrd_changed is raised only when no refusal was seen.
        /// </summary>
        private static bool wrkChangePassword(ScriptMethod script, ScriptResultArgs result)
        {
            bool ok = true;
            var password = (char[])script.Arguments[0];
            var lvl = (int)script.Arguments[1];
            var adds = RequestManager.GetAddrListFromNwrkSpec().ToArray();

            for (int i = 0; i < adds.Length; i++)
            {
                byte dev_addr = adds[i];
                RequestManager.change_dev_psswrd_req(dev_addr, password, (byte)lvl);
                RequestManager.WaitAnsw();
                // Reports a fraction of 1: with three addresses the values are 0, 0.33 and 0.67,
                // and no final 1 is reported here.
                script.ProgressReport(i / (float)adds.Length, 1);

                var answ = RequestManager.Client.rx_request;
                if ((answ.type == 0xAA) && (answ.param == 0x27))
                {
                    ok = false;
                    break;
                }
            }
            if (ok)
            {
                RequestManager.CallOnEventOccured(t_ReqManagerMssg.psswrd_changed);
            }
            return ok;
        }

        /// <summary>
        /// Сброс пароля
        /// </summary>
        public static Script ResetPassword()
        {
            var script = new ScriptMethod();
            script.Text = "Сбросить пароль";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ResetPassword;

            // No Arguments are set, since the handler reads none.
            script.Method = (scrpt, args) => wrkResetPassword(scrpt, args);

            return script;
        }

        /// <summary>
        /// ok is never cleared, so the handler resets every address in the specification, raises
        /// psswrd_changed and returns true whether or not any device answered.
        /// </summary>
        private static bool wrkResetPassword(ScriptMethod script, ScriptResultArgs result)
        {
            bool ok = true;
            var adds = RequestManager.GetAddrListFromNwrkSpec().ToArray();

            for (int i = 0; i < adds.Length; i++)
            {
                byte dev_addr = adds[i];
                RequestManager.set_default_dev_psswrd_req(dev_addr);
                RequestManager.WaitAnsw();
                script.ProgressReport(i / (float)adds.Length, 1);
            }
            if (ok)
            {
                RequestManager.CallOnEventOccured(t_ReqManagerMssg.psswrd_changed);
            }
            return ok;
        }

        #endregion

        #region Info

        /// <summary>
        /// Получение информации об устройстве
        /// </summary>
        public static Script ReadDevInfo()
        {
            var script = new ScriptMethod();
            script.Text = "Получение информации об устройстве";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadDevInfo;

            script.Method = (scrpt, args) => wrkReadDevInfo(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// One request to the device connected to the PC, whose address is read when the handler
        /// runs.
        /// </summary>
        private static bool wrkReadDevInfo(ScriptMethod script, ScriptResultArgs result)
        {
            RequestManager.read_dev_info_req(device.CommonDevInfo.DevCnnctd2PCAddr);
            if (!RequestManager.WaitAnsw())
                return false;

            return true;
        }
        /// <summary>
        /// Получение версии структуры
        /// </summary>
        public static Script ReadStructVer()
        {
            var script = new ScriptMethod();
            script.Text = "Получение версии структуры";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadStructVer;

            script.Method = (scrpt, args) => wrkReadStructVer(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Walks the specification addresses; while Mode is error an address is passed over with no
        /// request and no progress report, and the loop carries on. An unanswered request ends the
        /// script with false.
        /// </summary>
        private static bool wrkReadStructVer(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();

            for (int i = 0; i < addrs.Count; i++)
            {
                if (RequestManager.Mode != RequestManager_t.t_mode.error)
                {
                    var addr = addrs[i];
                    RequestManager.read_dev_structures_ver_req(addr);
                    if (!RequestManager.WaitAnsw())
                    {
                        return false;
                    }
                    // Any reply whose type is not 0 registers a default StructuresVersion built
                    // from the address alone; a type 0 reply adds nothing here.
                    if (RequestManager.answer_req.type != 0)
                    {
                        device.SetStructureVersion(addr, new Device_t.StructuresVersion(addr));
                    }
                    // Integer progress: with four addresses the reports are 0, 25, 50 and 75, then
                    // 100 after the loop.
                    script.ProgressReport(100 * i / addrs.Count);
                }
            }

            script.ProgressReport(100);
            return true;
        }
        /// <summary>
        /// Получение номера ВПО
        /// </summary>
        public static Script ReadFirmwareVer()
        {
            var script = new ScriptMethod();
            script.Text = "Получение номера ВПО";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadFirmwareVer;

            script.Method = (scrpt, args) => wrkReadFirmwareVer(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Refreshes the network specification from the master module, then requests context 22
        /// from each address whose firmware has not been read yet, passing over the ones already
        /// read. Only an unanswered request makes it fail.
        /// </summary>
        private static bool wrkReadFirmwareVer(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr;
            bool run = true;

            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;
            // Addresses are walked only when the reply has type 0 and addr 2; any other reply ends
            // the handler at once with true and nothing read.
            if ((RequestManager.answer_req.type == 0) && (RequestManager.answer_req.addr == 2) /* сюда пришел ответ на запрос спец сети */)
            {
                var addrs = RequestManager.GetAddrListFromNwrkSpec();
                if (addrs.Count > 0)
                {
                    while (run)
                    {
                        if (iii < addrs.Count)
                        {
                            to_dev = addrs[iii];

                            if (!device.IsFirmwareWasRead(to_dev))
                            {
                                RequestManager.read_dev_context_req(to_dev, 22, 0);
                                if (!RequestManager.WaitAnsw())
                                    return false;
                            }

                            progr = (int)((iii / (float)addrs.Count) * 100);
                            script.ProgressReport(progr);
                            iii++;
                        }
                        else
                        {
                            run = false;
                        }
                        // The view refresh and the 100% report sit inside the while loop, so they
                        // follow every address and run again on the closing pass; progress
                        // therefore swings between the per-address value and 100.
                        RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                        script.ProgressReport(100);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Получение версии платы
        /// </summary>
        public static Script ReadHardVer()
        {
            var script = new ScriptMethod();
            script.Text = "Получение версии платы";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadHardVer;

            script.Method = (scrpt, args) => wrkReadHardVer(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Same walk as wrkReadFirmwareVer but with context 23, requested from every address
        /// without the already-read check.
        /// </summary>
        private static bool wrkReadHardVer(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr;
            bool run = true;

            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;
            if ((RequestManager.answer_req.type == 0) && (RequestManager.answer_req.addr == 2) /* сюда пришел ответ на запрос спец сети */)
            {
                var addrs = RequestManager.GetAddrListFromNwrkSpec();
                if (addrs.Count > 0)
                {
                    while (run)
                    {
                        if (iii < addrs.Count)
                        {
                            to_dev = addrs[iii];
                            RequestManager.read_dev_context_req(to_dev, 23, 0);
                            if (!RequestManager.WaitAnsw())
                                return false;
                            progr = (int)((iii / (float)addrs.Count) * 100);
                            script.ProgressReport(progr);
                            iii++;
                        }
                        else
                        {
                            run = false;
                        }
                        RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                        script.ProgressReport(100);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Получение контекста всех устройств сети
        /// </summary>
        public static Script ReadCommContext()
        {
            // The outer container holds one step that, when it runs, reads the address list and
            // adds a per-address container to this same container's Stack. The list is therefore
            // taken at run time, after any earlier script has refreshed the specification, not
            // when this script is built.
            var script = new ScriptContainer();
            script.SeparateProgress = true;
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadCommContext;
            var method = new ScriptMethod();
            method.Signature = (uint)RequestManager_t.ScriptSignatures.ReadCommContext;
            method.Text = "Получение контекста устройтсва";
            method.Method = (scrpt, args) =>
            {
                var addrs = RequestManager.GetAddrListFromNwrkSpec();
                script.Stack.Add(ReadCommContext(addrs));
                return true;
            };
            script.Stack.Add(method);
            return script;
        }

        /// <summary>
        /// Single-address common context read, with the address shown in the text through
        /// DevUtils.AddrToString.
        /// </summary>
        public static Script ReadCommContext(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Получение контекста устройства[" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadCommContext;

            script.Method = (scrpt, args) => wrkReadCommContext(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// Groups one read per address in enumeration order; an empty sequence gives an empty
        /// container.
        /// </summary>
        public static Script ReadCommContext(IEnumerable<byte> addrs)
        {
            var script = new ScriptContainer();
            script.SeparateProgress = true;
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadCommContext;
            script.Text = "Получение данных о событиях";

            foreach (var addr in addrs)
            {
                script.Stack.Add(ReadCommContext(addr));
            }
            return script;
        }

        private static bool wrkReadCommContext(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            RequestManager.read_dev_com_context_req(addr);
            var ok = RequestManager.WaitAnsw();
            script.ProgressReport(100);
            return ok;
        }

        /// <summary>
        /// Чтение состояния всех устройств сети
        /// </summary>
        public static Script ReadDevStates()
        {
            var script = new ScriptMethod();
            script.Text = "Чтение состояния";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadDevStates;

            script.Method = (scrpt, args) => wrkReadDevStates(scrpt, args);
            // The address list is taken here, when the script is built, so a specification read
            // later does not change which devices this script asks.
            script.Arguments = new object[] { RequestManager.GetAddrListFromNwrkSpec() };

            return script;
        }

        public static Script ReadDevStates(List<byte> addrs)
        {
            var script = new ScriptMethod();
            script.Text = "Чтение состояния";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadDevStates;

            script.Method = (scrpt, args) => wrkReadDevStates(scrpt, args);
            script.Arguments = new object[] { addrs };

            return script;
        }

        /// <summary>
        /// Reads each state in turn and fails at the first unanswered request; progress is (i,
        /// count), so the last report is count - 1 of count.
        /// </summary>
        private static bool wrkReadDevStates(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = (List<byte>)script.Arguments[0];
            for (int i = 0; i < addrs.Count; i++)
            {
                byte addr = addrs[i];
                RequestManager.read_devstate_req(addr);
                if (!RequestManager.WaitAnsw())
                    return false;
                script.ProgressReport(i, addrs.Count);
            }
            return true;
        }

        /// <summary>
        /// One ReadDevContext child per address, all with the same param; the test scripts below
        /// pass 0x12, which equals the 18 used by wrkReadAdvState and wrkReadDevContexts.
        /// </summary>
        public static Script ReadDevContexts(byte[] addrs, ushort param)
        {
            var script = new ScriptContainer();
            script.Text = "Чтение состояния";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadDevContexts;

            for (int i = 0; i < addrs.Length; i++)
            {
                script.Stack.Add(ReadDevContext(addrs[i], param));
            }
            script.Arguments = new object[] { addrs, param };
            return script;
        }

        public static Script ReadDevContext(byte addr, ushort param)
        {
            var script = new ScriptMethod();
            script.Text = "Чтение состояния [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadDevContext;

            script.Method = (scrpt, args) => wrkReadDevContext(scrpt, args);
            script.Arguments = new object[] { addr, param };

            return script;
        }

        /// <summary>
        /// Sub-parameter 0 is always sent; the reply result becomes the script result, and 100% is
        /// reported either way.
        /// </summary>
        private static bool wrkReadDevContext(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            var param = (ushort)script.Arguments[1];
            RequestManager.read_dev_context_req(addr, param, 0);
            var ok = RequestManager.WaitAnsw();
            script.ProgressReport(100);
            return ok;
        }

        /// <summary>
        /// Получение состояния от всех устройств сети
        /// </summary>
        public static Script ReadDevContexts()
        {
            var script = new ScriptMethod();
            script.Text = "Получение состояния от устройства";
            // Despite the plural name, this script carries the ReadDevContext signature, not
            // ReadDevContexts.
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadDevContext;

            script.Method = (scrpt, args) => wrkReadDevContexts(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Refreshes the specification from the master module, then requests context 18 from every
        /// address in it. Before each request _progress_desc is set to a text built from that
        /// address: the device description from its type and subtype, then its block number.
        /// </summary>
        private static bool wrkReadDevContexts(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr;
            bool run = true;

            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;

            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            if (addrs.Count > 0)
            {
                while (run)
                {
                    if (iii < addrs.Count)
                    {
                        to_dev = addrs[iii];
                        RequestManager._progress_desc = "Получение состояния от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_dev), Device_t.GetDeviceSubTypeFromDevAdd(to_dev)) + " №" + Device_t.GetBlockNum(to_dev);
                        RequestManager.read_dev_context_req(to_dev, 18, 0);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        progr = (int)((iii / (float)addrs.Count) * 100);
                        script.ProgressReport(progr);
                        iii++;
                    }
                    else
                    {
                        run = false;
                    }
                }
                RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                script.ProgressReport(100);
            }
            return true;
        }

        /// <summary>
        /// The address list is read when the script is built, then copied to an array.
        /// </summary>
        public static Script ReadAdvStates()
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            return ReadAdvStates(addrs.ToArray());
        }

        public static Script ReadAdvStates(byte[] addrs)
        {
            var script = new ScriptContainer();
            script.Text = "Чтение продвинутого состояния";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadAdvStates;

            for (int i = 0; i < addrs.Length; i++)
            {
                script.Stack.Add(ReadAdvState(addrs[i]));
            }
            script.Arguments = new object[] { addrs };
            return script;
        }

        public static Script ReadAdvState(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Чтение продвинутого состояния [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadAdvState;

            script.Method = (scrpt, args) => wrkReadAdvState(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// Same context 18 as wrkReadDevContexts, for one address; the settings view is refreshed
        /// after each address, even when no reply arrived.
        /// </summary>
        private static bool wrkReadAdvState(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            RequestManager.read_dev_context_req(addr, 18, 0);
            var ok = RequestManager.WaitAnsw();
            script.ProgressReport(100);
            RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            return ok;
        }

        public static Script ReadExtStates()
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            return ReadExtStates(addrs.ToArray());
        }

        public static Script ReadExtStates(byte[] addrs)
        {
            var script = new ScriptContainer();
            script.Text = "Чтение расширенного состояния";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadExtStates;

            for (int i = 0; i < addrs.Length; i++)
            {
                script.Stack.Add(ReadExtState(addrs[i]));
            }
            script.Arguments = new object[] { addrs };
            return script;
        }

        public static Script ReadExtState(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Чтение расширенного состояния [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadExtState;

            script.Method = (scrpt, args) => wrkReadExtState(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// The second argument is always 0.
        /// </summary>
        private static bool wrkReadExtState(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            RequestManager.read_extended_devstate_req(addr, 0);
            var ok = RequestManager.WaitAnsw();
            script.ProgressReport(100);
            return ok;
        }

        public static Script ReadIndilist()
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            return ReadIndilist(addrs.ToArray());
        }

        public static Script ReadIndilist(byte[] addrs)
        {
            var script = new ScriptContainer();
            script.Text = "Получение состояния индикации";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadIndilist;

            for (int i = 0; i < addrs.Length; i++)
            {
                script.Stack.Add(ReadIndilist(addrs[i]));
            }
            script.Arguments = new object[] { addrs };
            return script;
        }

        public static Script ReadIndilist(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Получение состояния индикации [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadIndilist;

            script.Method = (scrpt, args) => wrkReadIndilist(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// Two requests per address, message list then error list; if the first goes unanswered the
        /// second is not sent.
        /// </summary>
        private static bool wrkReadIndilist(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            RequestManager.read_dev_mess_list_req(addr);
            if (!RequestManager.WaitAnsw())
                return false;

            RequestManager.read_dev_err_list_req(addr);
            if (!RequestManager.WaitAnsw())
                return false;

            script.ProgressReport(100);
            return true;
        }

        #endregion

        #endregion

        #region Обновлённые скрипты

        #region Settings

        /// <summary>
        /// Получение настроек от модулей в сети
        /// </summary>
        public static Script ReadSettings()
        {
            var script = new ScriptMethod();
            script.Text = "Получение настроек от модулей";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.GetSettings;

            script.Method = (scrpt, args) => wrkReadSettings(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Refreshes the specification from the master module, then requests context 6 from each
        /// address. An empty address list skips the view refresh and the 100% report but still
        /// returns true.
        /// </summary>
        private static bool wrkReadSettings(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr, cnt_settings;
            bool run = true;

            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;

            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            if (addrs.Count > 0)
            {
                while (run)
                {
                    if (iii < addrs.Count)
                    {
                        to_dev = addrs[iii];
                        RequestManager.read_dev_context_req(to_dev, 6, 0);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        progr = (int)((iii / (float)addrs.Count) * 100);
                        script.ProgressReport(progr);
                        iii++;
                    }
                    else
                    {
                        run = false;
                    }
                }
                RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                script.ProgressReport(100);
            }
            return true;
        }

        public static Script ReadProperties()
        {
            var script = new ScriptMethod();
            script.Text = "Получение свойств от модулей";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadProperties;

            script.Method = (scrpt, args) => wrkReadProperties(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Same walk as wrkReadSettings, with context 19.
        /// </summary>
        private static bool wrkReadProperties(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr;
            bool run = true;

            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;

            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            if (addrs.Count > 0)
            {
                while (run)
                {
                    if (iii < addrs.Count)
                    {
                        to_dev = addrs[iii];
                        RequestManager.read_dev_context_req(to_dev, 19, 0);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        progr = (int)((iii / (float)addrs.Count) * 100);
                        script.ProgressReport(progr);
                        iii++;
                    }
                    else
                    {
                        run = false;
                    }
                }
                RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                script.ProgressReport(100);
            }
            return true;
        }

        /// <summary>
        /// Получение исполнений и калибровок
        /// </summary>
        public static Script ReadHWRP()
        {
            var script = new ScriptMethod();
            script.Text = "Получение исполнений и калибровок";
            // This reuses the ReadProperties signature, so signature-based handling cannot tell it
            // apart from ReadProperties.
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadProperties;

            script.Method = (scrpt, args) => wrkReadHWRP(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Same walk with context 7, except that an empty address list returns false where its
        /// sibling walks return true.
        /// </summary>
        private static bool wrkReadHWRP(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr;
            bool run = true;

            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;

            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            if (addrs.Count > 0)
            {
                while (run)
                {
                    if (iii < addrs.Count)
                    {
                        to_dev = addrs[iii];
                        RequestManager.read_dev_context_req(to_dev, 7, 0);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        progr = (int)((iii / (float)addrs.Count) * 100);
                        script.ProgressReport(progr);
                        iii++;
                    }
                    else
                    {
                        run = false;
                    }
                }
                RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                script.ProgressReport(100);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Получение 101 протокола
        /// </summary>
        public static Script ReadIEC101()
        {
            var script = new ScriptMethod();
            script.Text = "Получение 101 протокола";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadIEC101;

            script.Method = (scrpt, args) => wrkReadIEC101(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// One request with argument 0, then a settings view refresh once it is answered.
        /// </summary>
        private static bool wrkReadIEC101(ScriptMethod script, ScriptResultArgs result)
        {
            RequestManager.read_iec101_settings_req(0);
            if (!RequestManager.WaitAnsw())
                return false;
            RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            script.ProgressReport(100);
            return true;
        }

        #endregion

        #region set comands

        /// <summary>
        /// Builds a command to the fixed module address 0xD1; process_cmd_enable selects command 51
        /// when true and 52 when false.
        /// </summary>
        public static Script SendCommandIEC61850(bool process_cmd_enable)
        {
            var script = new ScriptMethod();
            script.Text = "";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.SendCmndIEC61850;

            script.Method = (scrpt, args) => wrkSendCommandIEC61850(scrpt, args);
            script.Arguments = new object[] { process_cmd_enable };

            return script;
        }

        /// <summary>
        /// Sends the command with parameter 1 &lt;&lt; 9, which is 512, reads context 6
        /// sub-parameter 4 from the same module, then calls _wrkr_read_dev_state directly. No reply
        /// is checked and the script always returns true.
        /// </summary>
        private static bool wrkSendCommandIEC61850(ScriptMethod script, ScriptResultArgs result)
        {
            var process_cmd_enable = (bool)script.Arguments[0];
            const byte _mstr_mdl = 0x00D1;

            ushort cmd = process_cmd_enable ? (ushort)51 : (ushort)52;
            RequestManager.command_req(_mstr_mdl, cmd, (ushort)(1 << 9));
            RequestManager.WaitAnsw();

            RequestManager.read_dev_context_req(_mstr_mdl, 6, 4);
            RequestManager.WaitAnsw();

            RequestManager._wrkr_read_dev_state();

            script.ProgressReport(100);

            return true;
        }
        #endregion                   

        #region Инфо, статус

        /// <summary>
        /// Получение паспорта ВПО
        /// </summary>
        public static Script ReadPassport()
        {
            var script = new ScriptMethod();
            script.Text = "Получение паспорта";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadPasport;

            script.Method = (scrpt, args) => wrkReadPassport(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Asks for the firmware passport and gives the reply data to device.Passport.Parse; null
        /// data leaves the passport untouched but still counts as success.
        /// </summary>
        private static bool wrkReadPassport(ScriptMethod script, ScriptResultArgs result)
        {
            RequestManager.ReadFirmwarePasport();
            if (!RequestManager.WaitAnsw())
                return false;
            var data = RequestManager.answer_req.GetData();
            if (data != null)
            {
                device.Passport.Parse(data);
            }
            return true;
        }

        /// <summary>
        /// Получение информации о пользователе
        /// </summary>
        public static Script ReadSession()
        {
            var script = new ScriptMethod();
            script.Text = "Получение данных о пользователе";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadSession;

            script.Method = (scrpt, args) => wrkReadSession(scrpt, args);
            script.Arguments = new object[] { };


            return script;
        }

        /// <summary>
        /// Reads ten login list entries, indexes 0 to 9, from the device connected to the PC.
        /// Progress is computed before each wait, so the reports are 0, 10 and so on up to 90, then
        /// 100.
        /// </summary>
        private static bool wrkReadSession(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii;
            int progr = 0;

            iii = 0;

            for (; iii < 10; iii++)
            {
                RequestManager.read_login_list_req(device.CommonDevInfo.DevCnnctd2PCAddr, iii);
                progr = (int)((iii / (float)10) * 100);
                if (!RequestManager.WaitAnsw())
                    return false;

                script.ProgressReport(progr);
            }

            progr = 100;
            script.ProgressReport(progr);
            return true;
        }

        #endregion

        #region FPA Screen

        /// <summary>
        /// Информация о экране ФПА
        /// </summary>
        public static Script ReadFPAScreen()
        {
            var script = new ScriptMethod();
            script.Text = "Получение даных об экране ФПА";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadFPAScreen;

            script.Method = (scrpt, args) => wrkReadScreenFPA(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Reads the FPA screens from the fixed address 75. An offline device gets a one-page
        /// notice and false. Otherwise the active screen list comes first, then each screen's text;
        /// FPAScreenPages is replaced only after every screen was read, so any failure keeps the
        /// previous pages.
        /// </summary>
        private static bool wrkReadScreenFPA(ScriptMethod script, ScriptResultArgs result)
        {
            if (device.LostDevices.IsOffline(75))
            {
                device.FPAScreenPages = new List<string>
                {
                    "\nНет связи с блоком ФПА\nПолучение экранов невозможно"
                };
                return false;
            }

            var screensPages = new List<string>();
            const byte dev_addr = 75;

            RequestManager.read_fpa_active_scren(dev_addr, 0);

            if (!RequestManager.WaitAnsw())
            {
                return false;
            }

            else if (RequestManager.answer_req.type == 0 && RequestManager.answer_req.addr == 25)
            {
                byte[] data = RequestManager.answer_req.GetData();
                if (data == null)
                    return false;

                // The first byte is the count N and the next N bytes are the screen numbers: data
                // {2, 5, 9} gives screens 5 and 9. data must hold at least N + 1 bytes.
                byte act_screen_num = data[0];
                byte[] screens_num_array = new byte[act_screen_num];
                for (int i = 0; i < act_screen_num; i++)
                {
                    screens_num_array.SetValue(data[i + 1], i);
                }


                script.ProgressReport(50);

                // A count of 0 returns false and leaves the pages unchanged.
                if (screens_num_array.Length != 0)
                {
                    for (int i = 0; i < screens_num_array.Length; i++)
                    {
                        // Each screen is requested with argument 1 and its number; no reply, or a
                        // reply other than type 0 with addr 25, ends the read with false.
                        RequestManager.read_fpa_scren_info(dev_addr, 1, screens_num_array[i]);

                        if (!RequestManager.WaitAnsw())
                        {
                            return false;
                        }

                        else if (RequestManager.answer_req.type == 0 && RequestManager.answer_req.addr == 25)
                        {
                            // Kedr2 text is decoded as big-endian UTF-16 and PVZU2 text as UTF-8;
                            // NUL characters become spaces so padding shows as blanks.
                            Encoding encoding = null;

                            if (device.MachineType == MachineTypes.Kedr2)
                            {
                                encoding = Encoding.BigEndianUnicode;
                            }
                            else if (device.MachineType == MachineTypes.PVZU2)
                            {
                                encoding = Encoding.UTF8;
                            }

                            var temp_string = encoding.GetString(RequestManager.answer_req.GetData());
                            temp_string = temp_string.Replace('\0', ' ');
                            screensPages.Add(temp_string);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                    return false;

                device.FPAScreenPages = screensPages;

                script.ProgressReport(100);
                return true;
            }
            else
                return false;
        }                
        #endregion

        #region APK

        public static Script CheckAPK()
        {
            var script = new ScriptMethod();
            script.Text = "Проверка АПК";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.CheckAPK;

            script.Method = (scrpt, args) => wrkCheckAPK(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }
        /// <summary>
        /// Sends command 42 with parameter 0 to each RXTX device of subtype HF channel; wrkRunLg
        /// and wrkStopLg send the same command number with 1 and 2. The first unanswered request
        /// fails the script, and with no such devices it succeeds at once.
        /// </summary>
        private static bool wrkCheckAPK(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = new List<byte>();
            addrs.AddRange(RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL));
            for (int i = 0; i < addrs.Count; i++)
            {
                byte dev_addr = addrs[i];
                RequestManager.command_req(dev_addr, 42, 0);
                if (!RequestManager.WaitAnsw())
                    return false;
                script.ProgressReport(i, addrs.Count);
            }
            return true;
        }
        #endregion

        #region Этапы скриптов

        #region Журнал

        /// <summary>
        /// Получение данных о событиях из всех устройств
        /// </summary>
        public static Script ReadEvents()
        {
            // The address list is taken at build time.
            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            return ReadEvents(addrs.ToArray());
        }
        /// <summary>
        /// Получение данных о событиях из всех устройств
        /// </summary>
        public static Script ReadEvents(byte[] addrs, t_dev_events_journal_type? journal_type = null, DateTime? rejectDate = null, bool need_test = false, bool limitedCount = true)
        {
            // With no journal type, builds a container of four single-journal scripts in the order
            // technological, operational, trips, informational, all sharing the same addresses and
            // filters; with a type, builds one method script whose text names that journal. A type
            // outside these four leaves the text without a journal name.
            Script result;
            if (journal_type == null)
            {
                var script = new ScriptContainer();
                script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadEvents;
                script.SeparateProgress = true;

                script.Text = "Получение данных о событиях";

                script.Stack.Add(ReadEvents(addrs, t_dev_events_journal_type.LOG_TECHNO, rejectDate, need_test, limitedCount));
                script.Stack.Add(ReadEvents(addrs, t_dev_events_journal_type.LOG_OPER, rejectDate, need_test, limitedCount));
                script.Stack.Add(ReadEvents(addrs, t_dev_events_journal_type.LOG_WARN, rejectDate, need_test, limitedCount));
                script.Stack.Add(ReadEvents(addrs, t_dev_events_journal_type.LOG_INFO, rejectDate, need_test, limitedCount));

                result = script;
            }
            else
            {
                var script = new ScriptMethod();
                script.Text = "Чтение событий журнала ";
                switch (journal_type)
                {
                    case t_dev_events_journal_type.LOG_TECHNO:
                        script.Text += "''Технологический''";
                        break;
                    case t_dev_events_journal_type.LOG_OPER:
                        script.Text += "''Оперативный''";
                        break;
                    case t_dev_events_journal_type.LOG_WARN:
                        script.Text += "''Срабатываний''";
                        break;
                    case t_dev_events_journal_type.LOG_INFO:
                        script.Text += "''Информационный''";
                        break;
                }
                script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadEvents;

                script.Method = (scrpt, args) => wrkReadEvents(scrpt, args);
                script.Arguments = new object[] { addrs, journal_type, rejectDate, need_test, limitedCount };

                result = script;
            }
            return result;
        }

        private static bool wrkReadEvents(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = (byte[])script.Arguments[0];
            var journalType = (t_dev_events_journal_type)script.Arguments[1];
            var rejectDate = (DateTime?)script.Arguments[2];
            var need_test = (bool)script.Arguments[3];
            var limitedCount = (bool)script.Arguments[4];
            return wrkReadEvents(addrs, script, journalType, rejectDate, need_test, limitedCount);
        }

        /// <summary>
        /// Reads one journal from several devices and merges it newest first into device.Events. A
        /// first page is read from each address; after that, the address whose last fetched event
        /// is newest is asked for its next page, again and again. Pages are thus pulled in roughly
        /// descending time across devices until enough events are gathered, the reject date is
        /// passed or every device runs dry.
        /// </summary>
        private static bool wrkReadEvents(byte[] addrs, ScriptMethod script, t_dev_events_journal_type journalType, DateTime? rejectDate, bool need_test, bool limitedCount)
        {
            // The reject flags on the shared manager are set before any request, so reply
            // processing inside WaitAnsw sees this call's date; RejectDate falls back to now when
            // no date is given.
            RequestManager.NeedRejectByDate = rejectDate != null;
            RequestManager.RejectDate = rejectDate != null ? (DateTime)rejectDate : DateTime.Now;
            RequestManager.EvRejected = false;

            // With limitedCount the cap is 2000 for the technological, operational and trip
            // journals and 1000 for the informational one; without it the cap stays 65535.
            ushort maxCount = ushort.MaxValue;
            if (limitedCount)
            {
                switch (journalType)
                {
                    case t_dev_events_journal_type.LOG_TECHNO:
                    case t_dev_events_journal_type.LOG_OPER:
                    case t_dev_events_journal_type.LOG_WARN:
                        maxCount = 2000;
                        break;
                    case t_dev_events_journal_type.LOG_INFO:
                        maxCount = 1000;
                        break;
                    default:
                        break;
                }
            }

            var _addrs = new List<byte>(addrs);
            var results = new List<DevEvent>();
            var addrEvents = new Dictionary<byte, List<DevEvent>>();

            // New events are numbered after the highest Num already in device.Events: with
            // existing numbers 1 to 40, the first new event gets 41.
            int globalEvCount = 0;
            foreach (var ev in device.Events)
            {
                globalEvCount = Math.Max(globalEvCount, ev.Num);
            }

            for (int i = 0; i < _addrs.Count; i++)
            {
                var addr = _addrs[i];
                var evs = wrkReadEvents_GetEvents(addr, 0, journalType);
                if (evs.Length > 0)
                {
                    addrEvents[addr] = new List<DevEvent>(evs);
                    foreach (var ev in evs)
                    {
                        // An event is kept only if no equal event is among this run's results or
                        // already in device.Events. Duplicates get no number but stay in
                        // addrEvents, so the paging index still counts them.
                        if ((!results.Exists(itm => itm.Equals(ev))) && (!device.Events.Exists(itm => itm.Equals(ev))))
                        {
                            results.Add(ev);
                            globalEvCount++;
                            ev.Num = globalEvCount;
                        }
                    }
                }
                else
                {
                    // An address whose first page is empty is dropped, and i is stepped back so
                    // the element sliding into slot i is not skipped.
                    _addrs.RemoveAt(i);
                    i--;
                }
            }

            script.ProgressReport(20);

            // Each pass picks the address whose last fetched event has the latest time; minDate
            // holds that maximum despite its name. Example: last events at 10:05 on A and 10:07 on
            // B, so B is asked next, from index evs.Count.
            while (results.Count < maxCount && _addrs.Count > 0)
            {
                byte key = 0;
                var minDate = DateTime.MinValue;
                List<DevEvent> evs = null;
                foreach (var addr in _addrs)
                {
                    var _evs = addrEvents[addr];
                    var date = DateTime.MinValue;
                    try
                    {
                        // ToDateTime can throw on a malformed time; the exception is swallowed and
                        // the date stays MinValue. Because the comparison is strict, such a list
                        // is never chosen.
                        date = _evs[_evs.Count - 1].Struct.time.ToDateTime();
                    }
                    catch { }
                    if (minDate < date)
                    {
                        key = addr;
                        minDate = date;
                        evs = _evs;
                    }
                }
                // Once even the newest pending event is older than rejectDate, no later page can
                // hold a wanted event, so the loop stops.
                if (rejectDate != null &&
                    minDate < rejectDate)
                {
                    break;
                }
                else if (key > 0)
                {
                    // key stays 0 when no list had a readable date, and that branch ends the loop;
                    // the next page starts at the count of events already held for this address.
                    var _evs = wrkReadEvents_GetEvents(key, evs.Count, journalType);
                    if (_evs.Length > 0)
                    {
                        foreach (var ev in _evs)
                        {
                            if (device.Events == null)
                                break;
                            if ((!results.Exists(x => x.Equals(ev))) && (!device.Events.Exists(itm => itm.Equals(ev))))
                            {
                                results.Add(ev);
                                globalEvCount++;
                                ev.Num = globalEvCount;
                            }
                            // Every received event goes into the address list, duplicates
                            // included, so the next page index matches what the device has already
                            // sent.
                            evs.Add(ev);
                        }
                    }
                    else
                    {
                        // An empty page takes the address out of the rotation.
                        _addrs.Remove(key);
                    }
                }
                else
                {
                    break;
                }
            }

            script.ProgressReport(80);

            // Sorts newest first by negating CompareTo; events with unreadable times count as
            // MinValue and sink to the end.
            results.Sort((e1, e2) =>
            {
                var d1 = DateTime.MinValue;
                try
                {
                    d1 = e1.Struct.time.ToDateTime();
                }
                catch { }

                var d2 = DateTime.MinValue;
                try
                {
                    d2 = e2.Struct.time.ToDateTime();
                }
                catch { }

                int i = d1.CompareTo(d2);
                if (i != 0)
                    i = -i;
                return i;
            });

            // At most maxCount events are added, taken from the newest end; events older than
            // rejectDate are skipped but still use up a slot in that count.
            int cnt = Math.Min(results.Count, maxCount);

            for (int i = 0; i < cnt; i++)
            {
                var result = results[i];
                var resultDate = DateTime.MinValue;
                try
                {
                    resultDate = result.Struct.time.ToDateTime();
                }
                catch { }
                if ((rejectDate != null) &&
                    (resultDate < rejectDate))
                {
                    continue;
                }
                device.Events.Add(result);
            }

            // For each address that returned events, test events are pulled from index 0 until the
            // index passes 1000 or more than four replies of a type other than 0x97 are seen. The
            // first check reads the answer_req left by the last request before this loop. A 0x97
            // reply moves the index by its event count plus one, and an unanswered request ends
            // the script with false.
            if (need_test)
            {
                foreach (var addr in addrEvents.Keys)
                {
                    ushort evCh = 0;
                    bool _run = true;
                    int failure = 0;
                    while (evCh <= 1000 && _run)
                    {
                        var type = RequestManager.answer_req.type;
                        switch (type)
                        {
                            case 0x97:
                                {
                                    var data = RequestManager.answer_req.GetData();
                                    var cnt1 = device.GetEventsCountFromByteArray(data, false);
                                    evCh += (ushort)(cnt1 + 1);
                                }
                                break;
                            default:
                                // failure++ > 3 compares the value before the increment, so it is
                                // true on the fifth non-0x97 reply for this address.
                                if (failure++ > 3)
                                {
                                    _run = false;
                                }
                                break;
                        }
                        RequestManager.get_test_events_req(addr, evCh);
                        if (!RequestManager.WaitAnsw())
                            return false;
                    }
                }
            }

            // Each address that returned events then gets write_log_message_req with 0 and 0;
            // these replies are not checked.
            foreach (var addr in addrEvents.Keys)
            {
                RequestManager.write_log_message_req(addr, 0, 0);
                RequestManager.WaitAnsw();
            }

            script.ProgressReport(100);
            return true;
        }

        /// <summary>
        /// Requests one page of a journal from addr starting at index inx and turns the reply into
        /// DevEvent objects numbered 0, with the address string as source. Each copied struct is
        /// stamped with the replying device from answer_req.to_device and the journal number from
        /// answer_req.addr narrowed to byte. No reply or no parsed events gives an empty array
        /// rather than null, which callers rely on when they test Length.
        /// </summary>
        private static DevEvent[] wrkReadEvents_GetEvents(byte addr, int inx, t_dev_events_journal_type journalType)
        {
            DevEvent[] res = null;
            RequestManager.get_events_req(addr, inx, journalType);
            var ok = RequestManager.WaitAnsw();
            var source = DevUtils.Addr2String(addr);
            if (ok)
            {
                var data = RequestManager.answer_req.GetData();
                var evs = device.GetEventsFromByteArray(data, true).ToArray();
                if (evs != null)
                {
                    List<DevEvent> _res = new List<DevEvent>();
                    foreach (var ev in evs)
                    {
                        Device_t.t_Event evStruct = Device_t.CopyStructEvent(ev);
                        evStruct.lb_add_ie = RequestManager.answer_req.to_device;
                        evStruct.jrnl_num = (byte)RequestManager.answer_req.addr;
                        _res.Add(new DevEvent(0, source, evStruct));
                    }
                    res = _res.ToArray();
                }
            }
            if (res == null)
                res = new DevEvent[0];
            return res;
        }

        /// <summary>
        /// Both arrays must be set when the script runs, with padds at least as long as dadds,
        /// because the handler indexes them together; the null defaults only allow the script to be
        /// built.
        /// </summary>
        public static Script ReadTestEvent(byte[] dadds = null, byte[] padds = null)
        {
            var script = new ScriptMethod();
            script.Text = "Получение дебужных данных";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadTestEvent;

            script.Method = (scrpt, args) => wrkTestEvent(scrpt, args);
            script.Arguments = new object[] { dadds, padds };

            return script;
        }
        private static bool wrkTestEvent(ScriptMethod script, ScriptResultArgs result)
        {
            var dadds = (byte[])script.Arguments[0];
            var padds = (byte[])script.Arguments[1];
            for (int i = 0; i < dadds.Length; i++)
            {
                RequestManager.get_test_events_req(dadds[i], padds[i]);
                if (!RequestManager.WaitAnsw())
                    return false;
            }
            return true;
        }

        #endregion

        #region Такео

        public static Script ReadAdditionalChipFirmware(byte[] addrs = null)
        {
            var script = new ScriptMethod();
            script.Text = "Получение данных о версии ПЛИС";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadAdditionalChipFirmware;

            script.Method = (scrpt, args) => wrkReadAdditionalChipFirmware(scrpt, args);
            script.Arguments = new object[] { addrs };

            return script;
        }

        /// <summary>
        /// With no addresses given, targets the RXTX digital-channel devices, the CCM devices, and
        /// the master module when its type code is 5 or its subtype is digital channel. Each
        /// address is queried only when its recorded firmware version compares at or above the
        /// fixed version string; an address with no recorded version is tested with a default
        /// FirmwareVersion.
        /// </summary>
        private static bool wrkReadAdditionalChipFirmware(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = (byte[])script.Arguments[0];
            if (addrs == null)
            {
                var _addrs = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL);
                _addrs.AddRange(RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.CCM));
                var to_dev = device.MstrDevID.DevAddr;
                if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_dev) == 5 ||
                    DevUtils.Byte2Sub(to_dev) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                {
                    _addrs.Add(to_dev);
                }
                addrs = _addrs.ToArray();
            }

            foreach (var addr in addrs)
            {
                Device_t.FirmwareVersion ver;
                if (Device_t.Instance.BlocksFirmwareDict.ContainsKey(addr))
                {
                    ver = Device_t.Instance.BlocksFirmwareDict[addr];
                }
                else
                {
                    ver = new Device_t.FirmwareVersion();
                }
                if (ver.CompareFirmwareVer("1.0.2-2.10.84.0/0") >= 0)
                {
                    // Digital-channel devices are asked for context 22 sub-parameter 2 at their
                    // own address, and type-code-5 devices for context 22 sub-parameter 0 at
                    // address + 0x80, so 0x21 becomes 0xA1. Replies are not checked and the script
                    // always returns true.
                    if (Device_t.GetDeviceSubTypeFromDevAdd(addr) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                    {
                        RequestManager.read_dev_context_req(addr, 22, 2);
                        RequestManager.WaitAnsw();
                    }
                    else if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr) == 5)
                    {
                        byte _addr = (byte)(addr + 0x80);
                        RequestManager.read_dev_context_req(_addr, 22, 0);
                        RequestManager.WaitAnsw();
                    }
                }
            }
            return true;
        }

        public static Script ReadLog(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Получение лога";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadLog;

            script.Method = (scrpt, args) => wrkReadLog(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// Requests log pages numbered from 1 upward, updating the text with the page number and
        /// device description each time. It stops when a reply's type is not 0 or, for data longer
        /// than 10 bytes, when byte 10 is 0. The WaitAnsw result is not checked, so the stop test
        /// reads whatever answer_req holds; the script always returns true.
        /// </summary>
        private static bool wrkReadLog(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            int rd_cnt = 0;
            do
            {
                rd_cnt++;
                script.Text = "Получение лога № " + rd_cnt + " от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr)) + " №" + Device_t.GetBlockNum(addr);
                RequestManager.get_logs_req(addr, (ushort)rd_cnt);
                RequestManager.WaitAnsw();

                // Progress is sent from a new thread and wraps every 100 pages, since it reports
                // rd_cnt modulo 100 out of 100.
                new Thread(new ThreadStart(() => { script.ProgressReport(rd_cnt % 100, 100); })).Start();

                if ((RequestManager.answer_req.type != 0) || ((RequestManager.answer_req.data.Length > 10) && RequestManager.answer_req.data[10] == 0))
                    break;
            } while (true);

            return true;
        }
        #endregion

        #region settings

        /// <summary>
        /// Запись настроек в модули сети
        /// </summary>
        public static Script WriteSettings(byte addr, bool suspend)
        {
            // Builds a settings write for one block; with suspend the handler first suspends all
            // devices.
            var script = new ScriptMethod();
            script.Text = "Получение настроек[" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteSettings;

            script.Method = (scrpt, args) => wrkWriteSettings(scrpt, args);
            script.Arguments = new object[] { addr, suspend };

            return script;
        }
        /// <summary>
        /// Запись настроек устройства
        /// </summary>
        private static bool wrkWriteSettings(ScriptMethod script, ScriptResultArgs result)
        {
            // When suspend is set and suspending fails, the handler reports 100%, raises
            // out_of_order_err and returns false before sending anything.
            var dev = (byte)script.Arguments[0];
            var suspend = (bool)script.Arguments[1];
            if (suspend)
            {
                if (!RequestManager._wrkr_suspend_all_devices())
                {
                    script.ProgressReport(100);
                    RequestManager.CallOnEventOccured(t_ReqManagerMssg.out_of_order_err);
                    return false;
                }
            }
            // The block must have an entry in BlockSettingsDict, or this lookup throws
            // KeyNotFoundException.
            var settings_arr = device.BlockSettingsDict[dev].GetSettingsArrayToSent();
            int cnt = 0;
            int curr_cnt = 0;
            bool end = false;
            bool ok = true;
            // Pieces of 48 bytes are sent only while Mode is ready; otherwise the loop goes round
            // without sending until Mode changes or the worker is cancelled. For 100 bytes: 48 at
            // 0, 48 at 48, then 4 at 96 with end set. A piece counts only when answered with type
            // 0xAA and param 0x10.
            while (ok && cnt < settings_arr.Length && !RequestManager.Worker.CancellationPending)
            {
                if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                {
                    if (settings_arr.Length > cnt + 48)
                    {
                        curr_cnt = 48;
                        end = false;
                    }
                    else
                    {
                        curr_cnt = settings_arr.Length - cnt;
                        end = true;
                    }
                    byte[] tmp_arr = new byte[curr_cnt];
                    Array.Copy(settings_arr, cnt, tmp_arr, 0, curr_cnt);
                    RequestManager.write_dev_settings_req(dev, tmp_arr, cnt, end);
                    if (!RequestManager.WaitAnsw() ||
                        !((RequestManager.answer_req.type == 0xAA) && (RequestManager.answer_req.param == 0x10)))
                    {
                        ok = false;
                        break;
                    }
                    cnt += curr_cnt;
                    var progr = (int)((cnt / (float)settings_arr.Length) * 100);
                    script.ProgressReport(progr);
                }
            }
            // A refused or unanswered piece skips command 25 and the success event; the settings
            // are read back either way.
            if (ok)
            {
                // Command 25 goes to the master module with the written block's address as
                // parameter; its reply is awaited for up to 400 ms and not checked.
                RequestManager.command_req((byte)device.MstrDevID.DevAddr, 25, (ushort)dev);
                RequestManager.WaitAnsw(400);
                RequestManager.CallOnEventOccured(t_ReqManagerMssg.set_settings_ok);
            }

            // After a further wait of up to 1000 ms, the block's settings are read back by calling
            // get_one_dev_settings directly, with the address inside DoWorkEventArgs, so the model
            // shows what the block now holds.
            RequestManager.WaitAnsw(1000);
            var wkr_get_dev_settings_args = new DoWorkEventArgs((object)dev);
            RequestManager.get_one_dev_settings(RequestManager, wkr_get_dev_settings_args);
            return ok;
        }
        /// <summary>
        /// Запись настроек
        /// </summary>
        public static Script WriteSettings()
        {
            var script = new ScriptMethod();
            script.Text = "Запись настроек";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteSettings;

            script.Method = (scrpt, args) => wrkWriteSettingsAll(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Writes every changed settings block that also appears in the network specification, one
        /// block at a time, then reads all settings back and shows a message box naming which
        /// blocks now hold what was sent. The Windows Forms message boxes are shown from this
        /// handler, which pauses until each is closed. The script always returns true, so the
        /// outcome is reported only through those messages.
        /// </summary>
        private static bool wrkWriteSettingsAll(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr;
            bool run = true;
            bool detail_error = false;
            List<byte> should_write = new List<byte>();
            List<byte> writed = new List<byte>();

            // The specification is refreshed first; its reply is not checked, so a failed request
            // leaves the previous list in use.
            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            RequestManager.WaitAnsw();

            var addrs_list = RequestManager.GetAddrListFromNwrkSpec();
            var betw_copy = new Dictionary<byte, BlockSettingsAbstract>();
            // betw_copy keeps, by address, the changed settings objects from before the write;
            // ReadBackWritten compares them with the dictionary after the read-back.
            foreach (var elem in device.BlockSettingsDict)
            {
                if (elem.Value.IsDataObjChanged())
                {
                    if (addrs_list.Contains(elem.Key))
                    {
                        should_write.Add(elem.Key);
                        betw_copy.Add(elem.Key, elem.Value);
                    }
                }
            }

            if (should_write.Count > 0)
            {
                while (!RequestManager.Worker.CancellationPending && run)
                {
                    int cnt = 0;
                    int curr_cnt = 0;
                    bool end = false;
                    to_dev = should_write[iii];

                    var unit_spec = device.CbntNtwrkSpec.GetSpecUnitByAddr(to_dev);
                    // A block is written only when the specification unit found for it has the
                    // same address and status bit 5 (0x20) clear, or when it is the master module;
                    // any other block is dropped from should_write.
                    if ((unit_spec.dev_add == to_dev && (unit_spec.status & (1 << 5)) == 0) || (to_dev == device.MstrDevID.DevAddr))
                    {
                        RequestManager._progress_desc = "Запись настроек в устройство " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_dev), Device_t.GetDeviceSubTypeFromDevAdd(to_dev)) + " №" + Device_t.GetBlockNum(to_dev);
                        byte[] settings_arr = null;
                        settings_arr = device.BlockSettingsDict[to_dev].GetSettingsArrayToSent();

                        while (cnt < settings_arr.Length && !RequestManager.Worker.CancellationPending)
                        {
                            if (RequestManager.Mode == RequestManager_t.t_mode.ready)
                            {
                                if (settings_arr.Length > cnt + 48)
                                {
                                    curr_cnt = 48;
                                    end = false;
                                }
                                else
                                {
                                    curr_cnt = settings_arr.Length - cnt;
                                    end = true;
                                }

                                progr = (int)((cnt / (float)settings_arr.Length) * 100);
                                script.ProgressReport(progr);

                                byte[] tmp_arr = new byte[curr_cnt];
                                Array.Copy(settings_arr, cnt, tmp_arr, 0, curr_cnt);
                                RequestManager.write_dev_settings_req(to_dev, tmp_arr, cnt, end);
                                // cnt moves on before the reply is checked, so the message on a
                                // refusal reports the bytes sent including the refused piece:
                                // refusing the second piece of 100 bytes shows 96.
                                cnt += curr_cnt;
                                RequestManager.WaitAnsw();
                                if (!((RequestManager.answer_req.type == 0xAA) && (RequestManager.answer_req.param == 0x10)))
                                {
                                    t_cbnt_ntwrk_dev_type nt = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_dev);
                                    t_cbnt_ntwrk_dev_subtype st = Device_t.GetDeviceSubTypeFromDevAdd(to_dev);

                                    System.Windows.Forms.MessageBox.Show("Неверный ответ блока " + to_dev + " на запись " + cnt + " байт.", "answer_req.type = " + RequestManager.answer_req.type + "; answer_req.param = " + RequestManager.answer_req.param);
                                    detail_error = true;

                                    break;
                                }
                            }
                        }

                        if (!RequestManager.Worker.CancellationPending && !detail_error)
                        {
                            // The master module itself gets no command 25. Any other block gets
                            // command 25 sent to the master with the block's address, and a reply
                            // of type 0xAA with param 0x05 or 0x10 is accepted.
                            if (to_dev != device.MstrDevID.DevAddr)
                            {

                                RequestManager.command_req((byte)device.MstrDevID.DevAddr, 25, (ushort)to_dev);
                                RequestManager.WaitAnsw(400);


                                if (!((RequestManager.answer_req.type == 0xAA) && (RequestManager.answer_req.param == 0x05 || RequestManager.answer_req.param == 0x10)))
                                {
                                    detail_error = true;
                                }
                                else
                                {
                                    Wait(2000);
                                }
                            }


                            // iii moves to the next block here; once it passes the last one with
                            // no error flagged, the loop ends and the written blocks are checked
                            // by ReadBackWritten.
                            if ((++iii >= should_write.Count) && (detail_error != true))
                            {
                                run = false;
                                ReadBackWritten();
                            }
                        }
                        else
                        {
                            // On cancellation or a refused piece the flag is cleared, settings are
                            // read back if a block was already handled, and the loop is left.
                            detail_error = false;

                            if (iii > 0)
                            {
                                device.CommonDevInfo.isSettingsWasChanged = true;
                                RequestManager.get_dev_settings(script, null);
                            }

                            break;
                        }
                    }
                    else
                    {
                        // Removing at iii leaves iii on the block that slides into its place; if
                        // none is left, the loop ends and any blocks handled earlier are checked.
                        should_write.RemoveAt(iii);
                        if (iii >= should_write.Count)
                        {
                            run = false;
                            if (iii > 0)
                            {
                                ReadBackWritten();
                            }
                        }
                    }
                }
            }
            // The settings are read back, and a block counts as written when what it holds now
            // matches what was sent.
            void ReadBackWritten()
            {
                // Marks settings as changed, reads every block's settings back, then adds to
                // writed each block whose settings array now matches, byte for byte, the one from
                // the object kept in betw_copy.
                device.CommonDevInfo.isSettingsWasChanged = true;
                RequestManager.get_dev_settings(script, null);
                foreach (var elem in should_write)
                {
                    if (device.BlockSettingsDict.ContainsKey(elem))
                    {
                        if ((betw_copy.ContainsKey(elem)))
                        {
                            if (CommonUtils.ByteArraysAreEqual(device.BlockSettingsDict[elem].GetSettingsArrayToSent(), betw_copy[elem].GetSettingsArrayToSent()))
                            {
                                writed.Add(elem);
                            }
                        }
                    }
                }
            }
            // When no changed block is in the specification, a single notice is shown and nothing
            // was written.
            if (should_write.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Ни на одном блоке не потребовалось изменения настроек.");
            }
            else
            {
                // dev_names joins every block in should_write with a comma and a space, so blocks
                // A, B and C give A, B, C.
                var dev_names = "";
                for (int j = 0; j < should_write.Count - 1; j++)
                {
                    dev_names += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(should_write[j]), Device_t.GetDeviceSubTypeFromDevAdd(should_write[j])) + " №" + Device_t.GetBlockNum(should_write[j]) + ", ";
                }
                dev_names += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(should_write[should_write.Count - 1]), Device_t.GetDeviceSubTypeFromDevAdd(should_write[should_write.Count - 1])) + " №" + Device_t.GetBlockNum(should_write[should_write.Count - 1]);

                // Three outcomes are told apart: all written, none written, or a mixed list. Block
                // or blocks is chosen from the counts so the text agrees in number.
                if (should_write.Count == writed.Count)
                {
                    if (should_write.Count == 1)
                    {
                        System.Windows.Forms.MessageBox.Show("Потребовалось изменение настроек на блоке " + dev_names + ". Настройки успешно изменены.");
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Потребовалось изменение настроек на блоках " + dev_names + ". Настройки успешно изменены.");
                    }
                }
                else
                {
                    if (writed.Count == 0)
                    {
                        if (should_write.Count == 1)
                        {
                            System.Windows.Forms.MessageBox.Show("Потребовалось изменение настроек на блоке " + dev_names + ". Настройки изменить не удалось.");
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Потребовалось изменение настроек на блоках " + dev_names + ". Настройки изменить не удалось.");
                        }
                    }
                    else
                    {
                        var successful_write = "";
                        var failed_write = "";
                        for (int j = 0; j < should_write.Count; j++)
                        {
                            if (writed.Contains(should_write[j]))
                            {
                                successful_write += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(should_write[j]), Device_t.GetDeviceSubTypeFromDevAdd(should_write[j])) + " №" + Device_t.GetBlockNum(should_write[j]) + ", ";
                            }
                            else
                            {
                                failed_write += Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(should_write[j]), Device_t.GetDeviceSubTypeFromDevAdd(should_write[j])) + " №" + Device_t.GetBlockNum(should_write[j]) + ", ";
                            }
                        }
                        // Each name was appended with a trailing comma and space; these two
                        // characters are cut off when the list is not empty.
                        if (successful_write.Length > 2)
                        {
                            successful_write = successful_write.Substring(0, successful_write.Length - 2);
                        }
                        if (failed_write.Length > 2)
                        {
                            failed_write = failed_write.Substring(0, failed_write.Length - 2);
                        }
                        var mess = "";
                        if (should_write.Count == 1)
                        {
                            mess = "Потребовалось изменение настроек на блоке " + dev_names;
                        }
                        else
                        {
                            mess = "Потребовалось изменение настроек на блоках " + dev_names;
                        }
                        if (writed.Count == 1)
                        {
                            mess += "На блоке " + successful_write + "  настройки были успешно изменены.";
                        }
                        else
                        {
                            mess += "На блоках " + successful_write + "  настройки были успешно изменены.";
                        }
                        if (should_write.Count - writed.Count == 1)
                        {
                            mess += "На блоке " + failed_write + " настройки изменить не удалось.";
                        }
                        else
                        {
                            mess += "На блоках " + failed_write + " настройки изменить не удалось.";
                        }
                        System.Windows.Forms.MessageBox.Show(mess);
                    }
                }
            }
            script.ProgressReport(100);
            return true;
        }

        /// <summary>
        /// Запись калибровок
        /// </summary>
        public static Script WriteHWRP()
        {
            var script = new ScriptMethod();
            script.Text = "Запись калибровок";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteHWRP_all;

            script.Method = (scrpt, args) => wrkWriteHWRPAll(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Delegates to set_dev_hwrp with a sender string and empty work arguments; the script
        /// reports success whatever happens there.
        /// </summary>
        private static bool wrkWriteHWRPAll(ScriptMethod script, ScriptResultArgs result)
        {
            RequestManager.set_dev_hwrp("CommScripts", new DoWorkEventArgs(null));
            script.ProgressReport(100);
            return true;
        }
        #endregion

        #region Коменды
        /// <summary>
        /// Вывод всех блоков из работы
        /// </summary>
        public static Script PutOffWork()
        {
            var script = new ScriptMethod();
            script.Text = "Вывод из работы";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.PutOffWork;

            script.Method = (scrpt, args) => wrkPutOffWork(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Takes blocks out of operation one by one. The list is the network specification, or only
        /// the connected device when it is in boot mode, and CCM_First, if present, is moved to the
        /// end so it is handled last. A block whose state has bit 1 set triggers the clear commands
        /// to the whole network, and it must then read back with bit 1 clear before the loop moves
        /// on. Any unanswered request or unmet condition stops the walk with false.
        /// </summary>
        private static bool wrkPutOffWork(ScriptMethod script, ScriptResultArgs result)
        {
            bool ok = true;
            List<byte> tmp_all_addr;
            ushort dev_state;

            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                tmp_all_addr = RequestManager.GetAddrListFromNwrkSpec();
            }
            else
            {
                tmp_all_addr = new List<byte>();
                tmp_all_addr.Add(device.CommonDevInfo.DevCnnctd2PCAddr);
            }
            int loop = 0;
            if (tmp_all_addr.Contains(Device.Consts.DevAddrs.CCM_First))
            {
                tmp_all_addr.Remove(Device.Consts.DevAddrs.CCM_First);
                tmp_all_addr.Add(Device.Consts.DevAddrs.CCM_First);
            }
            if (tmp_all_addr.Count > 0)
            {
                while ((ok == true) && (loop < tmp_all_addr.Count))
                {
                    RequestManager.read_devstate_req(tmp_all_addr[loop]);
                    ok = RequestManager.WaitAnsw();
                    if (!ok)
                        return ok;
                    dev_state = device.GetDevState(tmp_all_addr[loop]);
                    //В работе - 1, вывод из - 2
                    if ((dev_state & (1 << 1)) != 0)
                    {
                        // wrkPutOffWork_ClearInfo leaves answer_req holding the reply to its last
                        // command, and that reply's param must be 0x05 before the state is read
                        // again.
                        ok = wrkPutOffWork_ClearInfo();
                        if (!ok)
                            return ok;
                        if (RequestManager.answer_req.param == 0x05)
                        {
                            RequestManager.read_devstate_req(tmp_all_addr[loop]);
                            ok = RequestManager.WaitAnsw();
                            if (!ok)
                                return ok;
                            try
                            {
                                dev_state = device.GetDevState(tmp_all_addr[loop]);
                                if ((dev_state & (1 << 1)) == 0)
                                {
                                    loop++;
                                }
                                else
                                {
                                    ok = false;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            ok = false;
                        }
                    }
                    else
                    {
                        loop++;
                    }
                }
            }
            return ok;
        }
        /// <summary>
        /// Сброс подтверждений, проверка резервных каналов, сброс счётчика коммутаций и лога
        /// </summary>
        private static bool wrkPutOffWork_ClearInfo()
        {
            // Sends command 35 with parameter 0 to every address in the network specification,
            // whichever block triggered it, and stops with false at the first unanswered request;
            // wrkEraseDevInfo sends the same command with 0 when clearAll is set.
            bool ok = true;
            var addrs = RequestManager.GetAddrListFromNwrkSpec().ToArray();
            byte loop = 0;
            var max = addrs.Length;
            while (loop < max)
            {
                byte addr = addrs[loop];
                RequestManager.command_req(addr, 35, 0);
                ok = RequestManager.WaitAnsw();
                if (!ok)
                    return ok;
                loop++;
            }
            return true;
        }

        #region master-module specific wrk-functions

        #region Исполнительная схема

        public static Script ReadExSch()
        {
            var script = new ScriptMethod();
            script.Text = "Чтение исполнительной схемы";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadExSch;

            script.Method = (scrpt, args) => wrkReadExSch(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Clears the local scheme, then for each ERM block pages through its command matrix from
        /// index 0. Each reply is counted in 66-byte records, and the next request asks from the
        /// index advanced by that many records, so a 132-byte reply moves it by 2; paging stops
        /// once the index reaches 66. This handler only drives the paging and does not parse arr
        /// itself, and it fails only when no ERM block is found.
        /// </summary>
        private static bool wrkReadExSch(ScriptMethod script, ScriptResultArgs result)
        {
            device.ExSch.Clear();
            var addrs = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            bool ok = addrs.Count > 0;

            // Progress runs over count + 1 steps, the first for setup and then one per block.
            script.ProgressReport(1, addrs.Count + 1);

            for (int i = 0; i < addrs.Count; i++)
            {
                byte dev_addr = addrs[i];
                RequestManager.get_comm_matrix_req(dev_addr, 0);
                // The reply is not checked; without one, answer_req keeps its previous data and
                // the paging loop decides from that.
                RequestManager.WaitAnsw();

                int index = 0;
                int length = 66;
                byte[] arr = RequestManager.answer_req.GetData();
                // A page without a record ends this block's matrix
                while (index < length && arr != null && arr.Length / length > 0)
                {
                    ushort _tmp_len = (ushort)(arr.Length / length);
                    index += _tmp_len;

                    RequestManager.get_comm_matrix_req(dev_addr, (ushort)index);
                    RequestManager.WaitAnsw();
                    arr = RequestManager.answer_req.GetData();
                }

                script.ProgressReport(i + 2, addrs.Count + 1);
            }

            return ok;
        }

        public static Script WriteExSch()
        {
            var script = new ScriptMethod();
            script.Text = "Запись исполнительной схемы";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteExSch;

            script.Method = (scrpt, args) => wrkWriteExSch(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }
        /// <summary>
        /// Suspends all devices, then writes the edited scheme to every ERM block whose matrix
        /// differs from devices_comm_mx_for_compare. The blocks are read first through wrkReadExSch
        /// with a throwaway script, and the edited list, set aside in exSch, is put back afterwards
        /// so that read does not replace it.
        /// </summary>
        private static bool wrkWriteExSch(ScriptMethod script, ScriptResultArgs result)
        {
            if (!RequestManager._wrkr_suspend_all_devices())
            {
                return false;
            }

            var exSch = new List<ExCommand>();
            exSch.AddRange(device.ExSch);

            var _script = new ScriptMethod();
            wrkReadExSch(_script, new ScriptResultArgs(_script));

            device.ExSch.Clear();
            device.ExSch.AddRange(exSch);

            // The matrix is rebuilt from ExSch: Module minus 18 picks the block row and Num minus
            // 1 the entry, so Module 19, Num 3 lands at [1][2].
            device.devices_comm_mx_clear();
            for (int i = 0; i < device.ExSch.Count; i++)
            {
                var sch = device.ExSch[i];
                var i1 = sch.Module - 18;
                var i2 = sch.Num - 1;

                var data = sch.ToBytes();
                device.devices_comm_mx[i1][i2].sw_str = data;

                var array = CommonUtils.MarshallStructToArray(device.devices_comm_mx[i1][i2]);
                // The CRC16 is taken over every byte except the last two so it does not cover
                // itself; this relies on crc being the entry's last two bytes when marshalled.
                Array.Resize(ref array, array.Length - 2);
                device.devices_comm_mx[i1][i2].crc = (ushort)CrcTool.CRC16ArrTable(array, array.Length);
            }

            var addrs = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            bool ok = addrs.Count > 0;

            script.ProgressReport(1, addrs.Count + 1);

            for (int i = 0; i < addrs.Count; i++)
            {
                byte dev_addr = addrs[i];
                // The block row is again the address minus 18, matching the Module minus 18 used
                // when the matrix was rebuilt.
                var index = dev_addr - 18;
                var actualSch = device.devices_comm_mx[index];
                var oldSch = device.devices_comm_mx_for_compare[index];

                if (!Device_t.CommMX_PA_Compare_Arr(actualSch, oldSch))
                {
                    for (int ii = 0; ii < actualSch.Length; ii++)
                    {
                        var scha = actualSch[ii];
                        var schoa = oldSch[ii];
                        if (!Device_t.CommMX_PA_Compare_Struct(scha, schoa))
                        {
                            byte[] data = CommonUtils.MarshallStructToArray(scha);

                            // Each differing entry is marshalled and sent in pieces of up to 48
                            // bytes, tagged with the entry index ii and byte offset cnt; an
                            // unanswered piece stops the whole script with false.
                            int cnt = 0,
                                len = 48;
                            while (ok && cnt < data.Length)
                            {
                                var _len = Math.Min(len, data.Length - cnt);
                                byte[] piece = new byte[_len];
                                Array.Copy(data, cnt, piece, 0, _len);
                                RequestManager.set_comm_matrix_req(dev_addr, piece, ii, cnt);
                                ok = RequestManager.WaitAnsw();
                                cnt += _len;
                            }
                            if (!ok)
                                return ok;
                        }
                    }
                    // After a changed block is sent, with 1 s pauses between steps, the matrix is
                    // stored through set_comm_mtrx_2_fram_req, then command 26 with the block
                    // address goes to the master module with a wait of up to 1600 ms. None of
                    // these replies is checked.
                    RequestManager.WaitTime(1000);
                    RequestManager.set_comm_mtrx_2_fram_req(dev_addr);
                    RequestManager.WaitAnsw();

                    RequestManager.WaitTime(1000);
                    RequestManager.command_req(device.MstrDevID.DevAddr, 26, dev_addr);
                    RequestManager.WaitAnsw(1600);

                    RequestManager.WaitTime(1000);
                }

                script.ProgressReport(i + 2, addrs.Count + 1);
            }

            return ok;
        }

        #endregion

        #region Обмен с ПК

        public static Script ReadBlank(byte dev)
        {
            var script = new ScriptMethod();
            script.Text = "...";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadDevInfo;

            script.Method = (scrpt, args) => wrkReadBlank(scrpt, args);
            script.Arguments = new object[] { dev };

            return script;
        }

        /// <summary>
        /// Reads UID, network specification and device info from one address, in that order, and
        /// fails at the first unanswered request; the script reuses the ReadDevInfo signature.
        /// </summary>
        private static bool wrkReadBlank(ScriptMethod script, ScriptResultArgs result)
        {
            var dev = (byte)script.Arguments[0];

            RequestManager.read_UID_req(dev);
            if (!RequestManager.WaitAnsw())
                return false;

            RequestManager.read_cbnt_ntwrk_spec_req(dev);
            if (!RequestManager.WaitAnsw())
                return false;

            RequestManager.read_dev_info_req(dev);
            if (!RequestManager.WaitAnsw())
                return false;
            return true;
        }
        /// <summary>
        /// Запись бланка ввода в работу
        /// </summary>
        public static Script WriteBlank(bool block)
        {
            var script = new ScriptMethod();
            script.Text = "Запись бланка ввода в работу";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteBlank;

            script.Method = (scrpt, args) => wrkWriteBlank(scrpt, args);
            script.Arguments = new object[] { block };

            return script;
        }

        /// <summary>
        /// Writes the commissioning blank to every address in the specification. With blocked,
        /// command 13 first goes to the master module, followed by a 1 s pause. Each block gets the
        /// whole blank in 48-byte pieces with offsets and an end flag, and any piece not answered
        /// with type 0xAA and param 0x10 fails the script.
        /// </summary>
        private static bool wrkWriteBlank(ScriptMethod script, ScriptResultArgs result)
        {
            var blocked = (bool)script.Arguments[0];
            // crc is set in cbnt_info before marshalling, so the bytes sent carry the new
            // checksum.
            device.cbnt_info.crc = CrcTool.CRC16ArrTable(device.cbnt_info);
            byte[] info_arr = CommonUtils.MarshallStructToArray(device.cbnt_info);
            byte[] addrs = RequestManager.GetAddrListFromNwrkSpec().ToArray();

            if (blocked)
            {
                var addr = device.MstrDevID.DevAddr;
                RequestManager.command_req(addr, 13, 0); // блокировка структуры контекста
                if (!RequestManager.WaitAnsw())
                    return false;
                RequestManager.WaitTime(1000);
            }

            for (int i = 0; i < addrs.Length; i++)
            {
                byte dev_addr = addrs[i];
                int cnt = 0;
                int curr_cnt = 0;
                bool end = false;
                while (cnt < info_arr.Length)
                {
                    if (info_arr.Length > cnt + 48)
                    {
                        curr_cnt = 48;
                        end = false;
                    }
                    else
                    {
                        curr_cnt = info_arr.Length - cnt;
                        end = true;
                    }
                    byte[] tmp_arr = new byte[curr_cnt];
                    Array.Copy(info_arr, cnt, tmp_arr, 0, curr_cnt);
                    RequestManager.write_dev_info_req(dev_addr, tmp_arr, cnt, end);
                    if (!RequestManager.WaitAnsw())
                        return false;
                    if (!((RequestManager.answer_req.type == 0xAA) && (RequestManager.answer_req.param == 0x10)))
                        return false;
                    cnt += curr_cnt;
                    // Progress counts bytes over all blocks: with two blocks and 100 bytes the
                    // total is 200, and after the second piece to block 1 it reports 196 of 200.
                    script.ProgressReport(cnt + i * info_arr.Length, addrs.Length * info_arr.Length);
                }
            }
            return true;
        }
        /// <summary>
        /// Чтение сведений о дате и времени
        /// </summary>
        public static Script ReadTime(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Получение данных о времени [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadTime;

            script.Method = (scrpt, args) => wrkReadTime(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// A failed wait returns false at once; the counter counts only answered replies of other
        /// types.
        /// </summary>
        private static bool wrkReadTime(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            byte cnt = 0;
            bool ok = false;

            // Stops on the first clock reply (type 2). Otherwise it gives up after four other
            // replies and still returns true.
            while (!ok)
            {
                while (true)
                {
                    RequestManager.read_dev_clock_req(addr);
                    if (!RequestManager.WaitAnsw())
                        return false;
                    if (RequestManager.answer_req.type == (byte)t_rem_dbg_cmd_type.t_rem_internal_service)
                    {
                        cnt = 0;
                        ok = true;
                        break;
                    }
                    if ((++cnt) > 3)
                    {
                        ok = true;
                        break;
                    }
                }
            }
            return ok;
        }
        /// <summary>
        /// Запись сведений о дате и времени
        /// </summary>
        public static Script WriteTime(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Запись данных о времени [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteTime;

            script.Method = (scrpt, args) => wrkWriteTime(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// The current time is taken in CP56 format when the handler runs, not when the script is
        /// built.
        /// </summary>
        private static bool wrkWriteTime(ScriptMethod script, ScriptResultArgs result)
        {
            var dev = (byte)script.Arguments[0];
            RequestManager.timesynch_req(dev, CommonUtils.GetCurrentTimeInCP56());
            var ok = RequestManager.WaitAnsw();
            return ok;
        }
        /// <summary>
        /// Удаление бланка устройства
        /// </summary>
        public static Script EraseDevInfo(bool clearAll)
        {
            var script = new ScriptMethod();
            script.Text = "Удаление бланка ввода в работу";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.EraseDevInfo;

            script.Method = (scrpt, args) => wrkEraseDevInfo(scrpt, args);
            script.Arguments = new object[] { clearAll };

            return script;
        }

        /// <summary>
        /// Sends command 35 to every address, with parameter 1, or 0 when clearAll is set; the
        /// first unanswered request stops the loop and the script returns false.
        /// </summary>
        private static bool wrkEraseDevInfo(ScriptMethod script, ScriptResultArgs result)
        {
            bool ok = true;
            bool clearAll = (bool)script.Arguments[0];

            ushort param = (ushort)1;
            if (clearAll)
            {
                param = (ushort)0;
            }

            var addrs = RequestManager.GetAddrListFromNwrkSpec().ToArray();
            for (int i = 0; i < addrs.Length; i++)
            {
                byte dev_addr = addrs[i];
                RequestManager.command_req(dev_addr, 35, param);
                ok = RequestManager.WaitAnsw();
                if (!ok)
                    break;
                script.ProgressReport(i, addrs.Length);
            }
            return ok;
        }
        /// <summary>
        /// Установка пароля
        /// </summary>
        public static Script WritePassword(string password, byte lvl)
        {
            var script = new ScriptMethod();
            script.Text = "Запись пароля";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WritePassword;

            script.Method = (scrpt, args) => wrkWritePassword(scrpt, args);
            // The password is cut to 8 characters at build time; lvl is a byte here rather than an
            // int as in ChangePassword.
            char[] pass = CommonUtils.GetFixedLengthSubstring(password, 8);
            script.Arguments = new object[] { pass, lvl };

            return script;
        }

        private static bool wrkWritePassword(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkWritePassword(script, (char[])script.Arguments[0], (byte)script.Arguments[1]);
        }

        /// <summary>
        /// Sends the password change to every address in the specification and stops with false at
        /// the first unanswered request. script.Text is rebuilt for each address from the text
        /// saved in scr_text, so after the loop it shows the last address.
        /// </summary>
        private static bool wrkWritePassword(ScriptMethod script, char[] password, byte lvl)
        {
            string scr_text = script.Text;
            byte[] info_arr = CommonUtils.MarshallStructToArray(device.cbnt_info);
            byte[] addrs = RequestManager.GetAddrListFromNwrkSpec().ToArray();

            for (int i = 0; i < addrs.Length; i++)
            {
                var dev_addr = addrs[i];
                script.Text = scr_text + " [" + DevUtils.AddrToString(dev_addr) + "]";
                RequestManager.change_dev_psswrd_req(dev_addr, password, lvl);
                if (!RequestManager.WaitAnsw())
                    return false;
                script.ProgressReport(i, addrs.Length);
            }
            return true;
        }

        #endregion

        #region Тестирование
        /// <summary>
        /// Test run of one command on several blocks, all with control value 0: start, read
        /// contexts 0x12 and extended states, wait ms, stop, then read both again. The address
        /// strings are joined without separators in the text.
        /// </summary>
        public static ScriptContainer Test_CmdSending(byte[] addrs, int cmd, int ms)
        {
            var inits = new int[addrs.Length];
            var cnls = new uint[addrs.Length];
            for (int i = 0; i < addrs.Length; i++)
            {
                inits[i] = cmd;
                cnls[i] = 0;
            }
            var script = new ScriptContainer();
            var _dev = "";
            for (int i = 0; i < addrs.Length; i++)
            {
                _dev += DevUtils.AddrToString(addrs[i]);
            }
            script.Text = "Тестирование [" + _dev + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test;
            script.Arguments = new object[] { addrs, cnls, inits, ms };

            script.SeparateProgress = true;
            script.Stack.Add(StartTests(addrs, cnls, inits));
            script.Stack.Add(ReadDevContexts(addrs, 0x12));
            script.Stack.Add(ReadExtStates(addrs));

            var scr_wait = Wait(ms);
            scr_wait.Text = "Ожидание";
            script.Stack.Add(scr_wait);

            script.Stack.Add(StopTests(addrs, cnls));
            script.Stack.Add(ReadDevContexts(addrs, 0x12));
            script.Stack.Add(ReadExtStates(addrs));

            return script;
        }

        /// <summary>
        /// Like Test_CmdSending, but with a channel value per block and no context reads: start,
        /// read extended states, wait ms, stop, then read extended states for a filtered list.
        /// </summary>
        public static ScriptContainer Test_CmdStarting(byte[] addrs, uint[] cnls, int cmd, int ms)
        {
            var inits = new int[addrs.Length];
            for (int i = 0; i < inits.Length; i++)
            {
                inits[i] = cmd;
            }

            var script = new ScriptContainer();
            var _dev = "";
            for (int i = 0; i < addrs.Length; i++)
            {
                _dev += DevUtils.AddrToString(addrs[i]);
            }
            script.Text = "Тестирование [" + _dev + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test;
            script.Arguments = new object[] { addrs, cnls, inits, ms };

            script.SeparateProgress = true;

            var models = new List<byte>(addrs);
            script.Stack.Add(StartTests(addrs, cnls, inits));
            script.Stack.Add(ReadExtStates(addrs));

            var scr_wait = Wait(ms);
            scr_wait.Text = "Ожидание";
            script.Stack.Add(scr_wait);

            script.Stack.Add(StopTests(addrs, cnls));
            models.RemoveAll(addr => !(addr > 0x33) || !(addr < 0x32));
            script.Stack.Add(ReadExtStates(models.ToArray()));

            return script;
        }

        /// <summary>
        /// Relay test: every cmd is 0, so no command bit is set, and each relay value goes into the
        /// control field of its block's test struct.
        /// </summary>
        public static ScriptContainer Test_Relay(byte[] addrs, uint[] relays, int ms)
        {
            var inits = new int[addrs.Length];
            for (int i = 0; i < inits.Length; i++)
            {
                inits[i] = 0;
            }

            var script = new ScriptContainer();

            var _dev = "";
            for (int i = 0; i < addrs.Length; i++)
            {
                _dev += DevUtils.AddrToString(addrs[i]);
            }
            script.Text = "Тестирование [" + _dev + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test;
            script.Arguments = new object[] { addrs, relays, inits, ms };

            script.SeparateProgress = true;

            script.Stack.Add(StartTests(addrs, relays, inits));
            script.Stack.Add(ReadExtStates(addrs));

            var scr_wait = Wait(ms);
            scr_wait.Text = "Ожидание";
            script.Stack.Add(scr_wait);

            script.Stack.Add(StopTests(addrs, relays));
            script.Stack.Add(ReadExtStates(addrs));
            return script;
        }

        /// <summary>
        /// Запуск тестов
        /// </summary>
        public static Script StartTests(byte[] addrs, uint[] cnls, int cmd)
        {
            // Gives every address the same command, then uses the array overload.
            var inits = new int[addrs.Length];
            for (int i = 0; i < inits.Length; i++)
            {
                inits[i] = cmd;
            }
            return StartTests(addrs, cnls, inits);
        }

        /// <summary>
        /// Запуск тестов
        /// </summary>
        public static Script StartTests(byte[] addrs, uint[] cnls, int[] cmd)
        {
            var script = new ScriptContainer();
            script.Text = "Начало теста";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test_Start;

            // One StartTest per address; cnls and cmd are indexed with the same i, so both must be
            // at least as long as addrs.
            for (int i = 0; i < addrs.Length; i++)
            {
                script.Stack.Add(StartTest(addrs[i], cnls[i], cmd[i]));
            }
            script.Arguments = new object[] { addrs, cnls, cmd };
            return script;
        }

        /// <summary>
        /// Запуск теста
        /// </summary>
        public static Script StartTest(byte addr, uint cnl, int cmd)
        {
            var script = new ScriptContainer();
            script.Text = "Начало теста [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test_Start_Indi;

            script.Stack.Add(WriteTest(addr, cnl, cmd));
            script.Arguments = new object[] { addr, cnl, cmd };
            return script;
        }

        /// <summary>
        /// Завершение тестов
        /// </summary>
        public static Script StopTests(byte[] addrs, uint[] cnls)
        {
            var script = new ScriptContainer();
            script.Text = "Завершение теста";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test_Stop;

            for (int i = 0; i < addrs.Length; i++)
            {
                script.Stack.Add(StopTest(addrs[i], cnls[i]));
            }
            script.Arguments = new object[] { addrs, cnls };
            return script;
        }

        /// <summary>
        /// Завершение теста
        /// </summary>
        public static Script StopTest(byte addr, uint cnl = 0)
        {
            // Writes a test struct with both command masks and the control value at 0; cnl is kept
            // in Arguments only and does not change what is sent.
            InitTestStruct strct = default(InitTestStruct);
            strct.Com_1_32 = 0;
            strct.Com_33_64 = 0;
            strct.Control = 0;



            var script = new ScriptContainer();
            script.Text = "Завершение теста [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test_Stop_Indi;

            script.Stack.Add(WriteTest(addr, strct));
            script.Arguments = new object[] { addr, cnl };
            return script;
        }

        /// <summary>
        /// Запись данных для тестов
        /// </summary>
        public static Script WriteTest(byte addr, uint cnl, int cmd)
        {
            // Sets one command bit: cmd 1 to 32 sets bit cmd - 1 in Com_1_32, cmd 33 and up sets
            // bit cmd - 33 in Com_33_64, so cmd 5 gives 0x10 and cmd 40 gives 0x80 in the upper
            // mask. cmd 0 or less sets no bit. C# masks a uint shift count to five bits, so cmd 65
            // would set bit 0 of the upper mask again.
            InitTestStruct strct = default(InitTestStruct);
            strct.Com_1_32 = 0;
            strct.Com_33_64 = 0;
            if (cmd > 0)
            {
                if (cmd <= 32)
                    strct.Com_1_32 |= (uint)1 << (cmd - 1);
                else
                    strct.Com_33_64 |= (uint)1 << (cmd - 33);
            }
            strct.Control = cnl;

            var script = WriteTest(addr, strct);
            return script;
        }

        /// <summary>
        /// Запись данных для тестов
        /// </summary>
        public static Script WriteTest(byte addr, InitTestStruct strct)
        {
            var script = new ScriptMethod();
            script.Text = "Тест [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.Test_write;

            script.Method = (scrpt, args) => wrkWriteTest(scrpt, args);
            script.Arguments = new object[] { addr, strct };

            return script;
        }

        private static bool wrkWriteTest(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkWriteTest(script, (byte)script.Arguments[0], (InitTestStruct)script.Arguments[1]);
        }

        /// <summary>
        /// Sends the test struct; a reply with param 3 shows a message box and gives false. The
        /// WaitAnsw result is not checked, and the test-events view is refreshed either way.
        /// </summary>
        private static bool wrkWriteTest(ScriptMethod script, byte addr,
            InitTestStruct strct)
        {
            bool ok = true;
            RequestManager.write_test_req(addr, strct);
            RequestManager.WaitAnsw();

            if (RequestManager.answer_req.param == 3)
            {
                System.Windows.Forms.MessageBox.Show("Запись теста не прошла");
                ok = false;
            }
            RequestManager.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_tst_events);
            return ok;
        }
        /// <summary>
        /// Режим уполовинивания мощности
        /// </summary>
        public static Script HalfPowerMode(bool mode)
        {
            var script = new ScriptMethod();
            script.Text = (mode ? "Включить" : "Отключить") + " режим уполовинивания мощности";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.HalfPowerMode;

            script.Method = (scrpt, args) => wrkHalfPowerMode(scrpt, args);
            script.Arguments = new object[] { mode };

            return script;
        }

        /// <summary>
        /// Sends the half-power mode only to RXTX devices of subtype HF channel and skips all
        /// others. Progress is reported as 50 after each device sent to, and the first unanswered
        /// request fails the script.
        /// </summary>
        private static bool wrkHalfPowerMode(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();

            var mode = (bool)script.Arguments[0];

            foreach (var addr in addrs)
            {
                var t = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                var st = Device_t.GetDeviceSubTypeFromDevAdd(addr);

                if (t == t_cbnt_ntwrk_dev_type.RXTX && st == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                {
                    RequestManager.halfpower_tx_req(addr, mode);
                    if (!RequestManager.WaitAnsw())
                        return false;
                    script.ProgressReport(50);
                }
            }
            return true;
        }
        /// <summary>
        /// Режим тестирования (-> КРС Блок передачи СН)
        /// </summary>
        public static Script TestMode(bool mode)
        {
            var script = new ScriptMethod();
            script.Text = (mode ? "Включить" : "Отключить") + " режим тестирования";
            // This reuses the HalfPowerMode signature, so signature-based handling treats the two
            // modes alike.
            script.Signature = (uint)RequestManager_t.ScriptSignatures.HalfPowerMode;

            script.Method = (scrpt, args) => wrkTestMode(scrpt, args);
            script.Arguments = new object[] { mode };

            return script;
        }

        /// <summary>
        /// Sends the test mode to every ERM, RXTX and CCM device and to COMMON devices of subtype
        /// output, failing at the first unanswered request.
        /// </summary>
        private static bool wrkTestMode(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();

            var mode = (bool)script.Arguments[0];
            for (int i = 0; i < addrs.Count; i++)
            {
                var addr = addrs[i];

                var t = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                var st = Device_t.GetDeviceSubTypeFromDevAdd(addr);

                if (((t == t_cbnt_ntwrk_dev_type.ERM)
                    || (t == t_cbnt_ntwrk_dev_type.RXTX)
                    || (t == t_cbnt_ntwrk_dev_type.CCM))
                    || ((t == t_cbnt_ntwrk_dev_type.COMMON) && (st == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT)))
                {
                    {
                        RequestManager.test_mode_req(addr, mode);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        script.ProgressReport(i, addrs.Count);
                    }
                }
            }
            return true;
        }

        #region InfoTX

        public static Script StartRemoteTX(RemoteTXParam param)
        {
            var script = new ScriptMethod();
            script.Text = "Дистанционные пуски";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.StartRemoteTX;

            script.Method = (scrpt, args) => wrkStartRemoteTX(scrpt, args);
            script.Arguments = new object[] { param };

            return script;
        }

        /// <summary>
        /// The enum value is cast straight to ushort and sent; whether the reply arrived is the
        /// script result.
        /// </summary>
        private static bool wrkStartRemoteTX(ScriptMethod script, ScriptResultArgs result)
        {
            var param = (RemoteTXParam)script.Arguments[0];
            RequestManager.StartRemoteTX((ushort)param);
            return RequestManager.WaitAnsw();
        }

        public static Script RunLoopTest(byte addr, int channel = 0)
        {
            var script = new ScriptMethod();
            script.Text = "Дистанционные пуски";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.RunLoopTest;

            script.Method = (scrpt, args) => wrkRunLoopTest(scrpt, args);
            script.Arguments = new object[] { addr, channel };

            return script;
        }

        /// <summary>
        /// The channel is narrowed to ushort; the script text is the same as StartRemoteTX's.
        /// </summary>
        private static bool wrkRunLoopTest(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            var channel = (int)script.Arguments[1];
            RequestManager.RunLoopTest(addr, (ushort)(channel));
            return RequestManager.WaitAnsw();
        }

        #endregion
        #endregion

        #endregion

        #endregion

        #region Init info

        /// <summary>
        /// Чтение спецификации сети мастер-модуля
        /// </summary>
        public static Script ReadSpec()
        {
            // Defers the address as ReadCommContext does: the master address is read, and the
            // single-address script added to this container's Stack, only when the first step
            // runs.
            var script = new ScriptContainer();
            script.SeparateProgress = true;
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadSpec;
            var method = new ScriptMethod();
            method.Signature = (uint)RequestManager_t.ScriptSignatures.ReadSpec;
            method.Text = "Получение спецификации сети";
            method.Method = (scrpt, args) =>
            {
                var dev = device.MstrDevID.DevAddr;
                script.Stack.Add(ReadSpec(dev));
                return true;
            };
            script.Stack.Add(method);
            return script;
        }

        /// <summary>
        /// Чтение спецификации сети конкретного устройства
        /// </summary>
        public static Script ReadSpec(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Получение спецификации сети[" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadSpec;

            script.Method = (scrpt, args) => wrkReadSpec(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// Reads the UID from the master module whatever dev is, then the network specification
        /// from dev, or from address 0 when dev is marked lost. Because i is 1 after
        /// ProgressReport(i++), the while loop runs exactly once. Afterwards every COMMON device
        /// gets the default utility description for its subtype, replacing whatever was stored.
        /// </summary>
        private static bool wrkReadSpec(ScriptMethod script, ScriptResultArgs result)
        {
            int i = 0;
            byte dev = (byte)script.Arguments[0];

            script.ProgressReport(i);

            RequestManager.read_UID_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;

            script.ProgressReport(i++);
            while (i < 2)
            {
                if (device.LostDevices.IsLost(dev))
                {
                    dev = 0;
                }
                RequestManager.read_cbnt_ntwrk_spec_req(dev);
                if (!RequestManager.WaitAnsw())
                    return false;
                i++;
                script.ProgressReport(i, 2);
            }

            int progr = 100;
            script.ProgressReport(progr);

            var adds = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON);

            foreach (var elem in adds)
            {
                DataStorageKey addr = new DataStorageKey(elem);

                device.CommonDevUtilityDescriptions.Set(addr, Device_t.CommonDevUtilityDesc.GetDefaultDesc(Device_t.GetDeviceSubTypeFromDevAdd(elem)));
            }

            return true;
        }
        /// <summary>
        /// Блокировка спецификации
        /// </summary>
        public static Script LockSpec()
        {
            var script = new ScriptMethod();
            script.Text = "Блокировка спецификации";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.LockSpec;

            script.Method = (scrpt, args) => wrkLockSpec(scrpt, args);
            script.Arguments = new object[] { };

            ReadDevContexts();

            return script;
        }

        /// <summary>
        /// Sends commands 25, 26 and 13 to address 0x21, each only after the previous reply had
        /// param 5, and smth is true only when all three did. A param of 32 on the third reply is
        /// passed out in result.Information[0], which otherwise holds 0. The device state of 0x21
        /// is read at the end whatever the outcome.
        /// </summary>
        private static bool wrkLockSpec(ScriptMethod script, ScriptResultArgs result)
        {
            var smth = false;
            result.Information = new object[] { 0 };
            RequestManager.command_req((byte)0x21, 25, 0);
            if (!RequestManager.WaitAnsw())
                return false;
            script.ProgressReport(1, 3);
            if ((RequestManager.answer_req.param == 5))
            {
                RequestManager.command_req((byte)0x21, 26, 0);
                if (!RequestManager.WaitAnsw())
                    return false;
                script.ProgressReport(2, 3);
                if ((RequestManager.answer_req.param == 5))
                {
                    RequestManager.command_req((byte)0x21, 13, 0);
                    if (!RequestManager.WaitAnsw())
                        return false;
                    script.ProgressReport(3, 3);
                    if ((RequestManager.answer_req.param == 5))
                    {
                        smth = true;
                    }
                    else
                    {
                        if ((RequestManager.answer_req.param == 32))
                        {
                            result.Information[0] = 32;
                        }
                    }
                }
            }
            RequestManager.read_devstate_req(0x21);
            if (!RequestManager.WaitAnsw())
                return false;

            script.ProgressReport(100);
            return smth;
        }
        /// <summary>
        /// Разблокировка спецификации
        /// </summary>
        public static Script UnlockSpec()
        {
            var script = new ScriptMethod();
            script.Text = "Разблокировка спецификации";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.UnlockSpec;

            script.Method = (scrpt, args) => wrkUnlockSpec(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Sends command 14 to 0x21 and returns whether it was answered; the state of 0x21 is read
        /// next, and only that read failing turns the result to false.
        /// </summary>
        private static bool wrkUnlockSpec(ScriptMethod script, ScriptResultArgs result)
        {
            RequestManager.command_req((byte)0x21, 14, 0);
            var smth = RequestManager.WaitAnsw();
            script.ProgressReport(50);

            RequestManager.read_devstate_req(0x21);
            if (!RequestManager.WaitAnsw())
                return false;

            script.ProgressReport(100);
            return smth;
        }
        /// <summary>
        /// Сброс мастер-модуля
        /// </summary>
        public static Script ResetMstr()
        {
            var script = new ScriptMethod();
            script.Text = "Сброс мастер-модуля";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ResetMstr;

            script.Method = (scrpt, args) => wrkResetMstr(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Command 40 goes to 0x21, then command 34 if the first reply had param 5; true only when
        /// both replies had param 5. If the last reply received has param 32, that value goes into
        /// result.Information[0].
        /// </summary>
        private static bool wrkResetMstr(ScriptMethod script, ScriptResultArgs result)
        {
            var smth = false;
            result.Information = new object[] { 0 };
            RequestManager.command_req((byte)0x21, 40, 0);
            if (!RequestManager.WaitAnsw())
                return false;
            if ((RequestManager.answer_req.param == 5))
            {
                script.ProgressReport(1, 2);
                RequestManager.command_req((byte)0x21, 34, 0);
                if (!RequestManager.WaitAnsw())
                    return false;
                if ((RequestManager.answer_req.param == 5))
                {
                    smth = true;
                    script.ProgressReport(2, 2);
                }
            }
            if ((RequestManager.answer_req.param == 32))
            {
                result.Information[0] = 32;
            }
            return smth;
        }
        /// <summary>
        /// Сброс спецификации
        /// </summary>
        public static Script ResetSpec()
        {
            var script = new ScriptMethod();
            script.Text = "Сброс спецификации";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ResetSpec;

            script.Method = (scrpt, args) => wrkResetSpec(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Command 15 goes first to 0x12 and then, if its reply had param 5, to 0x21; true only
        /// when both replies had param 5, with param 32 on the last reply passed out in
        /// result.Information[0].
        /// </summary>
        private static bool wrkResetSpec(ScriptMethod script, ScriptResultArgs result)
        {
            var smth = false;
            result.Information = new object[] { 0 };
            RequestManager.command_req((byte)0x12, 15, 0);
            if (!RequestManager.WaitAnsw())
                return false;
            script.ProgressReport(1, 3);
            if ((RequestManager.answer_req.param == 5))
            {
                RequestManager.command_req((byte)0x21, 15, 0);
                if (!RequestManager.WaitAnsw())
                    return false;
                script.ProgressReport(2, 3);
                if ((RequestManager.answer_req.param == 5))
                {
                    smth = true;
                    script.ProgressReport(3, 3);
                }
            }
            if ((RequestManager.answer_req.param == 32))
            {
                result.Information[0] = 32;
            }
            return smth;
        }

        #endregion

        #region Logic Scheme Utils

        public static Script ReadLg()
        {
            // IgnoreStackErrors is set so that a failure in one part does not stop the others; the
            // parts read are header, schema and bindings, and Routing is not among them.
            var script = new ScriptContainer();
            script.IgnoreStackErrors = true;
            script.SeparateProgress = true;
            script.Signature = (uint)RequestManager_t.ScriptSignatures.LgRead;

            script.Stack.Add(ReadLg(LgTypes.Header));
            script.Stack.Add(ReadLg(LgTypes.Sch));
            script.Stack.Add(ReadLg(LgTypes.Bindings));
            return script;
        }

        /// <summary>
        /// Routing has no text case, so its script text stays the bare prefix.
        /// </summary>
        public static Script ReadLg(LgTypes type)
        {
            var script = new ScriptMethod();
            script.Text = "Чтение ";
            switch (type)
            {
                case LgTypes.Header:
                    script.Text += "логического заголовка";
                    break;
                case LgTypes.Sch:
                    script.Text += "логической схемы";
                    break;
                case LgTypes.Bindings:
                    script.Text += "таблицы привязок";
                    break;
            }
            script.Signature = (uint)RequestManager_t.ScriptSignatures.LgRead;

            script.Method = (scrpt, args) => wrkReadLg(scrpt, args);
            script.Arguments = new object[] { type };

            return script;
        }

        /// <summary>
        /// Reads one part of the logic scheme from the master module in pages, using the part's
        /// enum value as the index and a running byte offset. A reply with param 0x07, or a page
        /// shorter than 256 bytes, ends the read: 600 bytes arrive as 256 at 0, 256 at 256 and 88
        /// at 512. Whatever was gathered is parsed even after an unanswered request, which only
        /// makes the result false.
        /// </summary>
        private static bool wrkReadLg(ScriptMethod script, ScriptResultArgs result)
        {
            bool ok = true;
            var to_dev = device.MstrDevID.DevAddr;
            var type = (LgTypes)script.Arguments[0];
            ushort offset = 0;
            List<byte> data_list = new List<byte>();
            while (ok)
            {
                RequestManager.read_dsr_settings_req(to_dev, (ushort)type, offset);
                ok = RequestManager.WaitAnsw();
                if (!ok)
                    break;
                var ans = RequestManager.answer_req;
                if (ans.param != 0x07)
                {
                    // ans.size bytes are copied from ans.data; a reply of 0 bytes is shorter than
                    // 256 and ends the loop, which covers data whose size is an exact multiple of
                    // 256.
                    byte[] arr_2 = new byte[ans.size];
                    Array.Copy(ans.data, arr_2, arr_2.Length);
                    data_list.AddRange(arr_2);
                    offset = (ushort)(offset + arr_2.Length);
                    if (arr_2.Length < 256)
                        break;
                }
                else
                {
                    break;
                }
            }

            var data = data_list.ToArray();
            script.ProgressReport(1, 2);

            switch (type)
            {
                case LgTypes.Header:
                    device.LogicScheme.Header.Parse(data);
                    break;
                case LgTypes.Sch:
                    device.LogicScheme.Sch.Parse(data);
                    break;
                case LgTypes.Bindings:
                    device.LogicScheme.Bindings.Parse(data);
                    break;
                case LgTypes.Routing:
                    device.LogicScheme.Routing.Parse(data);
                    break;
            }

            script.ProgressReport(2, 2);
            return ok;
        }

        /// <summary>
        /// Write counterpart of ReadLg, also ignoring stack errors and leaving out Routing.
        /// </summary>
        public static Script WriteLg()
        {
            var script = new ScriptContainer();
            script.IgnoreStackErrors = true;
            script.SeparateProgress = true;
            script.Signature = (uint)RequestManager_t.ScriptSignatures.LgWrite;

            script.Stack.Add(WriteLg(LgTypes.Header));
            script.Stack.Add(WriteLg(LgTypes.Sch));
            script.Stack.Add(WriteLg(LgTypes.Bindings));

            return script;
        }

        public static Script WriteLg(LgTypes type)
        {
            var script = new ScriptMethod();
            script.Text = "Запись ";
            switch (type)
            {
                case LgTypes.Header:
                    script.Text += "логического заголовка";
                    break;
                case LgTypes.Sch:
                    script.Text += "логической схемы";
                    break;
                case LgTypes.Bindings:
                    script.Text += "таблицы привязок";
                    break;
            }
            script.Signature = (uint)RequestManager_t.ScriptSignatures.LgWrite;

            script.Method = (scrpt, args) => wrkWriteLg(scrpt, args);
            script.Arguments = new object[] { type };

            return script;
        }

        /// <summary>
        /// Serialises one part of the logic scheme and writes it to every address in the
        /// specification in pieces of up to 256 bytes at offset j. The part's enum value is the
        /// index, except Routing, which is written with index 1. An unanswered piece stops that
        /// address only; the loop moves on, and the result is that of the last request sent.
        /// </summary>
        private static bool wrkWriteLg(ScriptMethod script, ScriptResultArgs result)
        {
            bool ok = false;
            byte[] data = null;
            var type = (LgTypes)script.Arguments[0];
            switch (type)
            {
                case LgTypes.Header:
                    data = device.LogicScheme.Header.ToBytes();
                    break;
                case LgTypes.Sch:
                    data = device.LogicScheme.Sch.ToBytes();
                    break;
                case LgTypes.Bindings:
                    data = device.LogicScheme.Bindings.ToBytes();
                    break;
                case LgTypes.Routing:
                    data = device.LogicScheme.Routing.ToBytes();
                    break;
            }
            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            script.ProgressReport(1, addrs.Count + 1);

            ushort index = (ushort)type;
            if (type == LgTypes.Routing)
            {
                index = 1;
            }

            for (int i = 0; i < addrs.Count; i++)
            {
                var addr = addrs[i];
                ushort j = 0;
                while (j < data.Length)
                {
                    var len = Math.Min(data.Length - j, 256);
                    byte[] arr = new byte[len];
                    Array.Copy(data, j, arr, 0, arr.Length);

                    RequestManager.write_dsr_settings_req(addr, index, j, arr);
                    ok = RequestManager.WaitAnsw();
                    if (!ok)
                        break;
                    j = (ushort)(j + len);
                }

                script.ProgressReport(1 + i, addrs.Count + 1);
            }

            script.ProgressReport(1, 1);
            return ok;
        }

        public static Script RunLg()
        {
            var script = new ScriptMethod();
            script.Text = "Запуск работы логической схемы";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.LgRun;

            script.Method = (scrpt, args) => wrkRunLg(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Sends command 42 with parameter 1 to each address, stopping at the first unanswered one.
        /// </summary>
        private static bool wrkRunLg(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            script.ProgressReport(1, addrs.Count + 1);

            bool ok = true;
            for (int i = 0; i < addrs.Count; i++)
            {
                byte addr = addrs[i];
                RequestManager.command_req(addr, 42, 1);
                ok = RequestManager.WaitAnsw();
                if (!ok)
                    break;
                script.ProgressReport(1 + i, addrs.Count + 1);
            }

            script.ProgressReport(1, 1);
            return ok;
        }

        public static Script StopLg()
        {
            var script = new ScriptMethod();
            script.Text = "Остановка работы логической схемы";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.LgStop;

            script.Method = (scrpt, args) => wrkStopLg(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Same walk as wrkRunLg with parameter 2.
        /// </summary>
        private static bool wrkStopLg(ScriptMethod script, ScriptResultArgs result)
        {
            var addrs = RequestManager.GetAddrListFromNwrkSpec();
            script.ProgressReport(1, addrs.Count + 1);

            bool ok = true;
            for (int i = 0; i < addrs.Count; i++)
            {
                byte addr = addrs[i];
                RequestManager.command_req(addr, 42, 2);
                ok = RequestManager.WaitAnsw();
                if (!ok)
                    break;
                script.ProgressReport(1 + i, addrs.Count + 1);
            }

            script.ProgressReport(1, 1);
            return ok;
        }

        #endregion

        #region Osc

        public static Script ReadOscHeaders(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Чтение заголовков осциллограмм [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadOscHeaders;

            script.Method = (scrpt, args) => wrkReadOscHeaders(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        /// <summary>
        /// Reads oscillogram headers by age from 0 upward until opening a file is answered with
        /// param 3. For each age it pauses recording with 1000, opens the file, reads and parses
        /// the header, and stores it in the OscFile of that age, creating one if needed. Insert at
        /// position age keeps list position equal to age only while the list already holds every
        /// lower age, as it does when headers are read from 0 upward.
        /// </summary>
        private static bool wrkReadOscHeaders(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];

            for (int age = 0; ; age++)
            {
                RequestManager.PauseOsc(addr, 1000);
                if (!RequestManager.WaitAnsw())
                    return false;

                RequestManager.OpenOscFile(addr, age);
                if (!RequestManager.WaitAnsw())
                    return false;

                if (RequestManager.answer_req.param == 3)
                    break;

                RequestManager.ReadOscHeader(addr);
                if (!RequestManager.WaitAnsw())
                    return false;

                var header_arr = RequestManager.answer_req.GetData();
                var header = OscFS1Header.Parse(header_arr);

                var file = device.OscFiles.Find(itm => itm.Age == age);
                if (file == null)
                {
                    file = new OscFile();
                    file.Age = age;
                }
                else
                {
                    device.OscFiles.Remove(file);
                }

                file.Header.Set(header);
                device.OscFiles.Insert(age, file);
            }
            script.ProgressReport(1, 1);

            return true;
        }

        public static Script ReadOscData(byte addr, int ctr)
        {
            var script = new ScriptMethod();
            script.Text = "Чтение данных осциллограммы №" + (ctr) + "[" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.ReadOscHeaders;

            script.Method = (scrpt, args) => wrkReadOscData(scrpt, args);
            script.Arguments = new object[] { addr, ctr };

            return script;
        }

        /// <summary>
        /// Finds the file by header counter, pauses and opens it, then reads data in chunks at
        /// offset i until the header size is reached. A chunk longer than what remains is trimmed:
        /// size 1000 read in 512-byte chunks gives 512 and then 488. A null chunk stops early and
        /// leaves the rest zero, and the data is stored either way.
        /// </summary>
        private static bool wrkReadOscData(ScriptMethod script, ScriptResultArgs result)
        {
            var addr = (byte)script.Arguments[0];
            var ctr = (int)script.Arguments[1];

            var file = device.OscFiles.Find(itm => itm.Header.Ctr == ctr);
            if (file == null)
                return false;

            OscFS1Header struct_header = file.Header.ToStruct();
            uint readed = 0, overall = file.Header.Size;

            RequestManager.PauseOsc(addr, (int)struct_header.Generic.Size);
            if (!RequestManager.WaitAnsw())
                return false;

            RequestManager.OpenOscFile(addr, file.Age);

            if (!RequestManager.WaitAnsw())
                return false;


            int i = 0;
            uint osc_size = struct_header.Generic.Size;
            byte[] osc_bytes = new byte[osc_size];
            while (i < osc_size)
            {
                RequestManager.ReadOscData(addr, i);
                if (!RequestManager.WaitAnsw())
                    return false;
                byte[] _osc_bytes = RequestManager.answer_req.GetData();
                if (_osc_bytes == null)
                    break;
                if (_osc_bytes.Length > (osc_size - i))
                {
                    Array.Resize(ref _osc_bytes, (int)(osc_size - i));
                }
                _osc_bytes.CopyTo(osc_bytes, i);

                i += _osc_bytes.Length;
                readed += (uint)(_osc_bytes.Length);
                script.ProgressReport((int)readed, (int)overall);
            }
            file.Data.Set(file.Header.ToStruct(), osc_bytes);
            return true;
        }

        #endregion

        #region Update

        public static Script ReadFWInfo(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Получение сведений о ВПО" + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.GetFW_Info;

            script.Method = (scrpt, args) => wrkReadFWInfo(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        private static bool wrkReadFWInfo(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkReadFWInfo(script, (byte)script.Arguments[0]);
        }

        /// <summary>
        /// Reads firmware header information in stages. Stage 1 repeats until the exe-area reply of
        /// type 0x88 arrives. Stage 2 reads the flash addresses for areas 1 and 2 until both
        /// replies have type 0x87. Stage 4 reads both headers, each the size of Header1, until both
        /// replies have type 0x80. Unexpected reply types repeat the stage with no limit; only an
        /// unanswered request returns false. On success FWInfoReaded is set on FirmwareInProcess
        /// and on the DevFirmware entry of the replying device.
        /// </summary>
        private static bool wrkReadFWInfo(ScriptMethod script, byte _to_device)
        {
            byte fw_area = 0;
            byte exe_area = 0;
            uint address = 0;
            uint size = (uint)Marshal.SizeOf(device.FirmwareInProcess.Header1);

            byte stage = 0;
            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                // Outside boot mode the device state is read first; in boot mode this step is
                // skipped.
                RequestManager._wrkr_read_dev_state();
            }

            while (stage <= 4)
            {
                switch (stage)
                {
                    case 0:
                        stage++;
                        break;
                    case 1:
                        RequestManager.get_fw_exe_area_req(_to_device);
                        if (!RequestManager.WaitAnsw())
                            return false;

                        if (RequestManager.answer_req.type == 0x88)
                        {
                            exe_area = device.FirmwareInProcess.CrrntExeArea;
                            fw_area = 0;
                            script.ProgressReport(20);
                            stage++;
                        }
                        break;
                    case 2:
                        RequestManager.read_fw_flash_addr_req(_to_device, fw_area, 1);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        if (RequestManager.answer_req.type == 0x87)
                        {
                            RequestManager.read_fw_flash_addr_req(_to_device, fw_area, 2);
                            RequestManager.WaitAnsw();
                            if (RequestManager.answer_req.type == 0x87)
                            {
                                stage++;
                                script.ProgressReport(40);
                            }
                        }
                        break;
                    case 3:
                        if (fw_area == 0)
                        {
                            if (exe_area == 1)
                            {
                                address = device.FirmwareInProcess.Header1FlashAddrStart;
                            }
                            else
                            {
                                address = device.FirmwareInProcess.Header2FlashAddrStart;
                            }
                        }

                        device.FirmwareInProcess.BytesReaded = 0;

                        stage++;
                        script.ProgressReport(60);
                        break;
                    case 4:
                        device.FirmwareInProcess.BytesReaded = 0;

                        address = device.FirmwareInProcess.Header1FlashAddrStart;
                        RequestManager.read_fw_flash_req(_to_device, address, size);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        if (RequestManager.answer_req.type == 0x80)
                        {
                            device.FirmwareInProcess.BytesReaded = 0;

                            address = device.FirmwareInProcess.Header2FlashAddrStart;
                            RequestManager.read_fw_flash_req(_to_device, address, size);
                            if (!RequestManager.WaitAnsw())
                                return false;
                            if (RequestManager.answer_req.type == 0x80)
                            {
                                script.ProgressReport(100);

                                device.FirmwareInProcess.FWInfoReaded = true;

                                // The entry updated is keyed by answer_req.to_device, the device
                                // that replied, not by _to_device; wrkEraseHeaderFW and
                                // wrkEraseDataFW require this flag on the entry for their address.
                                var to_dev = RequestManager.answer_req.to_device;
                                var _2dev = new DataStorageKey(to_dev);
                                var firmware = device.DevFirmware.Get(_2dev);
                                if (firmware != null)
                                {
                                    firmware.FWInfoReaded = true;
                                    device.DevFirmware.Set(_2dev, firmware);
                                }
                                stage++;
                                return true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return false;
        }

        public static Script ReadFWVer()
        {
            var script = new ScriptMethod();
            script.Text = "Получение номера ВПО";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.GetFW_VER;

            script.Method = (scrpt, args) => wrkReadFWVer(scrpt, args);
            script.Arguments = new object[] { };

            return script;
        }

        /// <summary>
        /// Works like wrkReadFirmwareVer, but returns false when the specification reply is not
        /// type 0 with addr 2 or the list is empty, and does not refresh the view.
        /// </summary>
        private static bool wrkReadFWVer(ScriptMethod script, ScriptResultArgs result)
        {
            ushort iii = 0;
            byte to_dev;
            int progr;
            bool run = true;

            RequestManager.read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            if (!RequestManager.WaitAnsw())
                return false;
            if ((RequestManager.answer_req.type == 0) && (RequestManager.answer_req.addr == 2) /* сюда пришел ответ на запрос спец сети */)
            {
                var addrs = RequestManager.GetAddrListFromNwrkSpec();
                if (addrs.Count > 0)
                {
                    while (run)
                    {
                        if (iii < addrs.Count)
                        {
                            to_dev = addrs[iii];

                            if (!device.IsFirmwareWasRead(to_dev))
                            {
                                RequestManager.read_dev_context_req(to_dev, 22, 0);
                                if (!RequestManager.WaitAnsw())
                                    return false;
                            }

                            progr = (int)((iii / (float)addrs.Count) * 100);
                            script.ProgressReport(progr);
                            iii++;
                        }
                        else
                        {
                            run = false;
                        }
                    }
                    script.ProgressReport(100);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Erases one range given as start index and size, wrapped into the three-element index and
        /// size arrays that erase_fw_flash_req takes, with sizes size, 1 and 1.
        /// </summary>
        private static bool wrkEraseFW(ScriptMethod script, byte addr, uint index, uint size, bool wait = true)
        {
            return wrkEraseFW(script, addr, new uint[] { index, index, index }, new uint[] { size, 1, 1 }, wait);
        }

        /// <summary>
        /// Erasing at address 0 or at the connected device first flags the connected device as in
        /// boot mode. ok is true only when the reply has param 5. With wait, the pause is the sum
        /// of sizes divided by 100, at least 1000, counted in 1 ms WaitTime calls: sizes 204800, 1
        /// and 1 give 2048 steps.
        /// </summary>
        private static bool wrkEraseFW(ScriptMethod script, byte addr, uint[] indexes, uint[] sizes, bool wait = true)
        {
            bool ok = false;

            if (addr == 0 || addr == device.CommonDevInfo.DevCnnctd2PCAddr)
            {
                device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(true);
            }

            RequestManager.erase_fw_flash_req(addr, indexes, sizes);
            if (!RequestManager.WaitAnsw())
                return false;

            ok = RequestManager.answer_req.param == 5;

            if (ok & wait)
            {
                int waitTime = 0;
                foreach (var size in sizes)
                {
                    var sizeInt = (int)size;
                    waitTime += sizeInt;
                }
                waitTime = waitTime / 100;
                if (waitTime < 1000)
                {
                    waitTime = 1000;
                }
                for (int i = 0; i < waitTime; i++)
                {
                    script.ProgressReport(i, waitTime);
                    RequestManager.WaitTime(1);
                }
            }

            return ok;
        }

        /// <summary>
        /// Erases both headers as one range through fwArea -1, with no pause after the erase.
        /// </summary>
        public static Script EraseBothHeadersFW(byte addr, FirmwareContainer container)
        {
            var script = new ScriptMethod();
            script.Text = "Очистка заголовков ВПО" + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.EraseHeaderFW;

            script.Method = (scrpt, args) => wrkEraseHeaderFW(scrpt, args);
            script.Arguments = new object[] { addr, container, -1, false };

            return script;
        }

        public static Script EraseHeaderFW(byte addr, FirmwareContainer container, int fwArea, bool wait = true)
        {
            var script = new ScriptMethod();
            script.Text = "Очистка заголовка ВПО в области " + fwArea + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.EraseHeaderFW;

            script.Method = (scrpt, args) => wrkEraseHeaderFW(scrpt, args);
            script.Arguments = new object[] { addr, container, fwArea, wait };

            return script;
        }

        /// <summary>
        /// Needs the address's DevFirmware entry with FWInfoReaded set, which wrkReadFWInfo
        /// provides; otherwise nothing is erased and false is returned. Area 1 erases header 1 and
        /// area 2 header 2, each sized from the container's header for that area. Area -1 erases
        /// from header 1 through the end of header 2, so headers at 0x1000 and 0x3000 with a
        /// 256-byte header give 8448 bytes. Any other area returns false.
        /// </summary>
        private static bool wrkEraseHeaderFW(ScriptMethod script, ScriptResultArgs result)
        {
            byte addr = (byte)script.Arguments[0];
            FirmwareContainer container = (FirmwareContainer)script.Arguments[1];
            int fwArea = (int)script.Arguments[2];
            bool wait = (bool)script.Arguments[3];
            bool ok = false;

            var firmware = device.DevFirmware.Get(new DataStorageKey(addr));
            if (firmware != null && firmware?.FWInfoReaded == true)
            {
                uint? index = null;
                uint? size = null;

                if (fwArea == 1)
                {
                    index = firmware.Header1FlashAddrStart;
                    size = (uint)Marshal.SizeOf(container.Records[0].Header);
                }
                else if (fwArea == 2)
                {
                    index = firmware.Header2FlashAddrStart;
                    size = (uint)Marshal.SizeOf(container.Records[1].Header);
                }
                else if (fwArea == -1)
                {
                    index = firmware.Header1FlashAddrStart;
                    size = firmware.Header2FlashAddrStart - firmware.Header1FlashAddrStart + (uint)Marshal.SizeOf(container.Records[0].Header);
                }

                if (index != null && size != null)
                {
                    ok = wrkEraseFW(script, addr, index.Value, size.Value, wait);
                }

            }

            return ok;
        }

        public static Script EraseDataFW(byte addr, FirmwareContainer container, int fwArea, bool wait = true)
        {
            var script = new ScriptMethod();
            script.Text = "Очистка данных ВПО в области " + fwArea + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.EraseDataFW;

            script.Method = (scrpt, args) => wrkEraseDataFW(scrpt, args);
            script.Arguments = new object[] { addr, container, fwArea, wait };

            return script;
        }

        /// <summary>
        /// Erases the data of area 1 or 2: the start is the first sector offset of that area's
        /// record, and the size is the sum of its non-zero sector sizes. Like the header erase, it
        /// needs FWInfoReaded on the device's firmware entry.
        /// </summary>
        private static bool wrkEraseDataFW(ScriptMethod script, ScriptResultArgs result)
        {
            byte addr = (byte)script.Arguments[0];
            FirmwareContainer container = (FirmwareContainer)script.Arguments[1];
            int fwArea = (int)script.Arguments[2];
            bool wait = (bool)script.Arguments[3];
            bool ok = false;

            var firmware = device.DevFirmware.Get(new DataStorageKey(addr));
            if (firmware != null && firmware?.FWInfoReaded == true)
            {
                FWRecord record = null;

                if (fwArea == 1)
                {
                    record = container.Records[0];
                }
                else if (fwArea == 2)
                {
                    record = container.Records[1];
                }

                uint index = record.Header.SectorOffSet[0];
                uint size = 0;

                for (int i = 0; i < record.Header.SectorSize.Length; ++i)
                {
                    if (record.Header.SectorSize[i] != 0)
                    {
                        size += record.Header.SectorSize[i];
                    }
                }

                if (record != null)
                {
                    ok = wrkEraseFW(script, addr, index, size, wait);
                }

            }

            return ok;
        }

        public static Script EraseWaitDisplayData(FirmwareContainer container, int fwArea)
        {
            var script = new ScriptMethod();
            script.Text = "Ожидание окончания очистки данных ВПО";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.EraseWaitDisplay;

            script.Method = (scrpt, args) => wrkEraseWaitDisplay(scrpt, args);
            script.Arguments = new object[] { container, fwArea, true };

            return script;
        }

        public static Script EraseWaitDisplayHeader(FirmwareContainer container, int fwArea)
        {
            var script = new ScriptMethod();
            script.Text = "Ожидание окончания очистки заголовков ВПО";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.EraseWaitDisplay;

            script.Method = (scrpt, args) => wrkEraseWaitDisplay(scrpt, args);
            script.Arguments = new object[] { container, fwArea, false };

            return script;
        }

        /// <summary>
        /// Only waits, sending nothing. The wait is derived as in wrkEraseFW, from the sector sizes
        /// for data or the header size for headers, divided by 100 with a floor of 1000, then
        /// counted in 10 ms steps; a value of 1000 gives 100 sleeps of 10 ms.
        /// </summary>
        private static bool wrkEraseWaitDisplay(ScriptMethod script, ScriptResultArgs result)
        {
            FirmwareContainer container = (FirmwareContainer)script.Arguments[0];
            int fwArea = (int)script.Arguments[1];
            bool areData = (bool)script.Arguments[2];

            uint waitTime = 0;
            if (areData)
            {
                FWRecord record = null;

                if (fwArea == 1)
                {
                    record = container.Records[0];
                }
                else if (fwArea == 2)
                {
                    record = container.Records[1];
                }

                foreach (uint sect in record.Header.SectorSize)
                    waitTime += sect;
            }
            else
            {
                if (fwArea == 1)
                {
                    waitTime = (uint)Marshal.SizeOf(container.Records[0].Header);
                }
                else if (fwArea == 2)
                {
                    waitTime = (uint)Marshal.SizeOf(container.Records[1].Header);
                }
            }
            waitTime = waitTime / 100;
            if (waitTime < 1000)
            {
                waitTime = 1000;
            }
            for (int i = 0; i < waitTime; i = i + 10)
            {
                script.ProgressReport(i, waitTime);
                RequestManager.WaitTime(10);
            }


            return true;
        }


        /// <summary>
        /// Arguments are boxed in the order wrkWriteHeaderFW unpacks them, with fwAreaToStart as a
        /// byte.
        /// </summary>
        public static Script WriteHeaderFW(byte addr, FirmwareContainer container, int fwArea, byte fwAreaToStart, int writeMult)
        {
            var script = new ScriptMethod();
            script.Text = "Запись заголовка ВПО в области " + fwArea + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteHeaderFW;

            script.Method = (scrpt, args) => wrkWriteHeaderFW(scrpt, args);
            script.Arguments = new object[] { addr, container, fwArea, fwAreaToStart, writeMult };

            return script;
        }

        /// <summary>
        /// Writes one firmware header. The area that the device's firmware entry names as next to
        /// write gets the container's header for that area; the other area gets the header already
        /// on the device. Either way AppArea2Start is set to fwAreaToStart and the CRC recomputed.
        /// Writing starts only after the flash address read is answered with type 0x87 and the
        /// write address is accepted with 0xAA and param 0x10.
        /// </summary>
        private static bool wrkWriteHeaderFW(ScriptMethod script, ScriptResultArgs result)
        {
            byte addr = (byte)script.Arguments[0];
            FirmwareContainer container = (FirmwareContainer)script.Arguments[1];
            int fwArea = (int)script.Arguments[2];
            byte fwAreaToStart = (byte)script.Arguments[3];
            int writeMult = (int)script.Arguments[4];

            t_header_struct header;
            var firmware = device.DevFirmware.Get(new DataStorageKey(addr));

            // GetAreaToWrite comes from the DevFirmware entry for addr here, while wrkUpdateFW
            // takes its areas from device.FirmwareInProcess.
            var fwAreaToWrite = firmware.GetAreaToWrite();

            if (fwArea == fwAreaToWrite)
            {
                header = container.Records[fwArea - 1].Header;
                header.AppArea2Start = fwAreaToStart;
            }
            else
            {
                if (fwArea == 1)
                {
                    header = firmware.Header1;
                    header.AppArea2Start = fwAreaToStart;
                }
                else if (fwArea == 2)
                {
                    header = firmware.Header2;
                    header.AppArea2Start = fwAreaToStart;
                }
                else
                {
                    // Reached only when fwArea is neither the area to write nor 1 nor 2.
                    throw new Exception();
                }
            }

            var tempHeader = CommonUtils.MarshallStructToArray(header);
            // As for the matrix entries, the CRC covers every byte but the last two, relying on
            // crc16 being the header's last two bytes when marshalled.
            Array.Resize(ref tempHeader, tempHeader.Length - 2);
            header.crc16 = (ushort)CrcTool.CRC16ArrTable(tempHeader, tempHeader.Length);

            var header_arr = CommonUtils.MarshallStructToArray(header);
            RequestManager.read_fw_flash_addr_req(addr, 0, (byte)fwArea);
            if (!RequestManager.WaitAnsw())
                return false;
            if (RequestManager.answer_req.type != 0x87)
                return false;

            uint area_start;
            if (fwArea == 1)
            {
                area_start = firmware.Header1FlashAddrStart;
            }
            else
            {
                area_start = firmware.Header2FlashAddrStart;
            }
            RequestManager.write_fw_flash_wr_addr_req(addr, area_start);

            if (!RequestManager.WaitAnsw())
                return false;
            if (RequestManager.answer_req.type == 0xAA && RequestManager.answer_req.param == 0x10)
            {
                int cnt;
                for (cnt = 0; cnt < header_arr.Length;)
                {
                    int tmp_cnt;
                    bool eof;

                    // Pieces are writeMult * 16 bytes, and the last one is padded to a full piece
                    // with 0xFF: a 200-byte header with writeMult 4 goes as three 64-byte pieces
                    // and an 8-byte remainder padded with 56 bytes of 0xFF.
                    if (header_arr.Length > cnt + writeMult * 16)
                    {
                        tmp_cnt = writeMult * 16;
                        eof = false;
                    }
                    else
                    {
                        tmp_cnt = header_arr.Length - cnt;
                        eof = true;
                    }
                    byte[] tmp_arr = new byte[tmp_cnt];

                    if (eof)
                    {
                        Array.Resize(ref tmp_arr, writeMult * 16);
                        for (int i = 0; i < tmp_arr.Length; ++i)
                        {
                            tmp_arr[i] = 0xFF;
                        }
                    }

                    Array.Copy(header_arr, cnt, tmp_arr, 0, tmp_cnt);
                    RequestManager.write_fw_flash_req(addr, tmp_arr, (ushort)cnt, false);
                    if (!RequestManager.WaitAnsw())
                        return false;
                    // cnt moves on only when the piece is accepted; a refused piece is sent again,
                    // with no limit on retries.
                    if (RequestManager.answer_req.type == 0xAA && RequestManager.answer_req.param == 0x10)
                    {
                        cnt += tmp_cnt;
                    }
                    script.ProgressReport(cnt, header_arr.Length);
                }
                return true;
            }
            return false;
        }

        public static Script WriteDataFW(byte addr, FirmwareContainer container, int fwWrtArea, int writeMult)
        {
            var script = new ScriptMethod();
            script.Text = "Запись данных ВПО" + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.WriteDataFW;

            script.Method = (scrpt, args) => wrkWriteDataFW(scrpt, args);
            script.Arguments = new object[] { addr, container, fwWrtArea, writeMult };

            return script;
        }

        /// <summary>
        /// Writes the firmware body of one area. It asks for the exe area without checking the
        /// reply type, reads the area's flash address (type 0x87 required) and sends the record
        /// key. Then, for each sector, it sets the write address to the sector start and sends the
        /// sector's strings in groups of writeMult. Any refused or unanswered step returns false.
        /// </summary>
        private static bool wrkWriteDataFW(ScriptMethod script, ScriptResultArgs result)
        {
            byte addr = (byte)script.Arguments[0];
            FirmwareContainer container = (FirmwareContainer)script.Arguments[1];
            int fwWrtArea = (int)script.Arguments[2];
            int writeMult = (int)script.Arguments[3];

            RequestManager.get_fw_exe_area_req(addr);
            if (!RequestManager.WaitAnsw())
                return false;

            var record = container.Records[fwWrtArea - 1];

            RequestManager.read_fw_flash_addr_req(addr, 1, (byte)fwWrtArea);
            if (!RequestManager.WaitAnsw())
                return false;
            if (RequestManager.answer_req.type != 0x87)
                return false;

            RequestManager.write_fw_key_req(addr, record.Key);
            if (!RequestManager.WaitAnsw())
                return false;
            if (RequestManager.answer_req.type == 0xAA && RequestManager.answer_req.param == 0x10)
            {
                int iii = 0;
                int total_cnt = 0;
                // The total counts strings over SectorCount sectors, so Firmware must hold at
                // least that many blocks.
                for (int i = 0; i < record.Header.SectorCount; ++i)
                    total_cnt += record.Firmware[i].FW_StringList.Count;

                for (int i = 0; i < record.Header.SectorCount; ++i)
                {
                    FirmwareBlock fw_block_tmp = record.Firmware[i];

                    RequestManager.write_fw_flash_wr_addr_req(addr, fw_block_tmp.StartAddr);
                    if (!RequestManager.WaitAnsw())
                        return false;
                    if (RequestManager.answer_req.type != 0xAA || RequestManager.answer_req.param != 0x10)
                        return false;
                    int j = 0;
                    while (j < fw_block_tmp.FW_StringList.Count)
                    {
                        int tmp_j = j;

                        uint addr_tmp = fw_block_tmp.FW_StringList[j].FW_StringOffSet;
                        List<byte> massive = new List<byte>();
                        // A group runs from j for up to writeMult strings or to the end of the
                        // sector: 7 strings with writeMult 3 go as 0 to 2, 3 to 5, then 6. Its
                        // words are laid out by BitConverter in machine byte order and addressed
                        // by the first string's offset narrowed to ushort.
                        int lenth = Math.Min(writeMult + j, fw_block_tmp.FW_StringList.Count);
                        while (j < lenth)
                        {
                            var arr_temp = fw_block_tmp.FW_StringList[j].FWString;
                            foreach (var elem in arr_temp)
                            {
                                massive.AddRange(BitConverter.GetBytes(elem));
                            }
                            ++j;
                            ++iii;
                        }
                        RequestManager.write_fw_flash_req(addr, massive.ToArray(), (ushort)addr_tmp, true);
                        if (!RequestManager.WaitAnsw())
                            return false;
                        if (RequestManager.answer_req.type != 0xAA || RequestManager.answer_req.param != 0x10)
                        {
                            j = tmp_j;
                            return false;
                        }
                        script.ProgressReport(iii, total_cnt);
                    }
                }
                return true;
            }
            return false;
        }


        public static Script VerifyFW(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Верификация ВПО" + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.FW_VERIFY;

            script.Method = (scrpt, args) => wrkVerifyFW(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        private static bool wrkVerifyFW(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkVerifyFW(script, (byte)script.Arguments[0]);
        }

        /// <summary>
        /// Only a reply of type 0xAA with param 0x31 counts as verified; 100% is reported as soon
        /// as any reply arrives.
        /// </summary>
        private static bool wrkVerifyFW(ScriptMethod script, byte _2dev)
        {
            bool ok = false;

            RequestManager.verify_fw_req(_2dev);
            if (!RequestManager.WaitAnsw())
                return false;
            script.ProgressReport(100);
            if ((RequestManager.answer_req.type == 0xAA) && (RequestManager.answer_req.param == 0x31))
            {
                ok = true;
            }
            return ok;
        }


        public static Script StrVerifyFW(byte addr, FirmwareContainer container)
        {
            var script = new ScriptMethod();
            script.Text = "Построчная верификация ВПО" + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.FW_StrVERIFY;

            script.Method = (scrpt, args) => wrkStrVerifyFW(scrpt, args);
            script.Arguments = new object[] { addr, container };

            return script;
        }

        private static bool wrkStrVerifyFW(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkStrVerifyFW(script, (byte)script.Arguments[0], (FirmwareContainer)script.Arguments[1]);
        }
        /// <summary>
        /// Verifies the written area against the container, up to three consecutive strings per
        /// request. First the exe area, the area's flash address and the key are sent. Then each
        /// string group goes to the device at its offset plus the sector start, and
        /// firmware.VerifyResult, cleared before each request, is read after the reply. The first
        /// mismatch ends with false; every string of every sector passing ends with true.
        /// </summary>
        private static bool wrkStrVerifyFW(ScriptMethod script, byte _to_device, FirmwareContainer container)
        {
            // This local device shadows the static field; both refer to Device_t.Instance.
            var device = Device_t.Instance;
            var _2dev = new DataStorageKey(_to_device);
            var firmware = device.DevFirmware.Get(_2dev);
            var record = container.Records[firmware.GetAreaToWrite() - 1];
            byte[] massive;
            byte fw_area = 0;
            bool ok = false;

            int progr = 0;
            int i = 0, j = 0;

            byte stage = 0;
            while (stage <= 3)
            {
                switch (stage)
                {
                    case 0:
                        RequestManager.get_fw_exe_area_req(_to_device);
                        ok = RequestManager.WaitAnsw();
                        if (!ok)
                            return ok;
                        fw_area = firmware.GetAreaToWrite();
                        stage++;
                        break;
                    case 1:
                        RequestManager.read_fw_flash_addr_req(_to_device, 1, fw_area);
                        ok = RequestManager.WaitAnsw();
                        if (!ok)
                            return ok;
                        stage++;
                        break;
                    case 2:
                        RequestManager.write_fw_key_req(_to_device, record.Key);
                        ok = RequestManager.WaitAnsw();
                        if (!ok)
                            return ok;
                        stage++;
                        break;
                    case 3:
                        firmware.VerifyResult = false;
                        // Strings are taken in threes: 7 strings are checked as 0 to 2, 3 to 5 and
                        // then 6 alone, with fw_2 and fw_3 left null past the end of a sector.
                        var fw_1 = record.Firmware[i].FW_StringList[j]; //3 подряд
                        uint[] fw_2 = null;
                        uint[] fw_3 = null;
                        int count = fw_1.FWString.Length;
                        if ((j + 1) < record.Firmware[i].FW_StringList.Count)
                        {
                            fw_2 = record.Firmware[i].FW_StringList[j + 1].FWString;
                            count += fw_2.Length;
                        }
                        if ((j + 2) < record.Firmware[i].FW_StringList.Count)
                        {
                            fw_3 = record.Firmware[i].FW_StringList[j + 2].FWString;
                            count += fw_3.Length;
                        }
                        uint offset = fw_1.FW_StringOffSet;
                        uint address = offset + record.Firmware[i].StartAddr;
                        int iii = 0;
                        massive = new byte[count * 4];
                        for (int k = 0; k < fw_1.FWString.Length; k++)
                        {
                            byte[] temp = BitConverter.GetBytes(fw_1.FWString[k]);
                            Array.Copy(temp, 0, massive, iii, 4);
                            iii += 4;
                        }
                        if (fw_2 != null)
                        {
                            for (int k = 0; k < fw_2.Length; k++)
                            {
                                byte[] temp = BitConverter.GetBytes(fw_2[k]);
                                Array.Copy(temp, 0, massive, iii, 4);
                                iii += 4;
                            }
                        }
                        if (fw_3 != null)
                        {
                            for (int k = 0; k < fw_3.Length; k++)
                            {
                                byte[] temp = BitConverter.GetBytes(fw_3[k]);
                                Array.Copy(temp, 0, massive, iii, 4);
                                iii += 4;
                            }
                        }
                        RequestManager.verify_by_string_fw_flash_req(_to_device, massive, address);
                        ok = RequestManager.WaitAnsw();
                        if (!ok)
                            return ok;
                        // Progress restarts for each sector, as the share of its strings already
                        // checked.
                        progr = (int)((j / (float)record.Firmware[i].FW_StringList.Count) * 100);
                        script.ProgressReport(progr);
                        if (!firmware.VerifyResult)
                        {
                            ok = false;
                            stage++;
                        }
                        else
                        {
                            j++;
                            if (fw_2 != null)
                                j++;
                            if (fw_3 != null)
                                j++;
                            if (j >= record.Firmware[i].FW_StringList.Count)
                            {
                                i++;
                                if (i < record.Header.SectorCount)
                                {
                                    j = 0;
                                }
                                else
                                {
                                    ok = true;
                                    stage++;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return ok;
        }

        public static Script LaunchFW(byte addr)
        {
            var script = new ScriptMethod();
            script.Text = "Запуск ВПО" + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.FW_COMPLETE;

            script.Method = (scrpt, args) => wrkLaunchFW(scrpt, args);
            script.Arguments = new object[] { addr };

            return script;
        }

        private static bool wrkLaunchFW(ScriptMethod script, ScriptResultArgs result)
        {
            return wrkLaunchFW(script, (byte)script.Arguments[0]);
        }

        /// <summary>
        /// Sends fw_complete to the device and returns whether it was answered.
        /// </summary>
        private static bool wrkLaunchFW(ScriptMethod script, byte _to_device)
        {
            RequestManager.fw_complete_req(_to_device);
            var ok = RequestManager.WaitAnsw();
            if (!ok)
                return ok;
            script.ProgressReport(100);
            return ok;
        }

        /// <summary>
        /// Builds the update as a container: firmware info is read first, blocks are taken out of
        /// operation, and a final step then appends the erase, write and verify steps. That step
        /// holds the container itself in Arguments, so it can read addr, container, launch and
        /// writeMult back and add to the same Stack.
        /// </summary>
        public static Script UpdateFW(byte addr, FirmwareContainer container, bool launch, int writeMult)
        {
            var script = new ScriptContainer();

            script.Text = "Обновление ВПО" + " [" + DevUtils.AddrToString(addr) + "]";
            script.Signature = (uint)RequestManager_t.ScriptSignatures.UpdateFW;
            script.Arguments = new object[] { addr, container, launch, writeMult };
            script.SeparateProgress = true;

            script.Stack.Add(ReadFWInfo(addr));

            script.Stack.Add(PutOffWork());

            var scrFWNeedUpdate = new ScriptMethod();
            scrFWNeedUpdate.Signature = (uint)RequestManager_t.ScriptSignatures.UpdateFW;
            scrFWNeedUpdate.Method = (scrpt, args) => wrkUpdateFW(scrpt, args);
            scrFWNeedUpdate.Arguments = new object[] { script };

            script.Stack.Add(scrFWNeedUpdate);

            return script;
        }

        /// <summary>
        /// Areas come from device.FirmwareInProcess, read after ReadFWInfo has run. The target
        /// area's header is erased and written with AppArea2Start pointing at the current exe area,
        /// then its data is erased and written, and VerifyFW is queued. Next the target header is
        /// written again pointing at itself, and the exe area's header pointing at the target, so
        /// the new area is named in both headers only in steps queued after the data steps.
        /// LaunchFW is appended when launch is set.
        /// </summary>
        private static bool wrkUpdateFW(ScriptMethod script, ScriptResultArgs result)
        {
            var updScript = (ScriptContainer)script.Arguments[0];

            var addr = (byte)updScript.Arguments[0];
            var container = (FirmwareContainer)updScript.Arguments[1];
            var launch = (bool)updScript.Arguments[2];
            var writeMult = (int)updScript.Arguments[3];

            var cntnr_area = device.FirmwareInProcess.GetAreaToWrite();
            var exe_area = device.FirmwareInProcess.GetExeArea();

            updScript.Stack.Add(EraseHeaderFW(addr, container, cntnr_area, true));
            updScript.Stack.Add(WriteHeaderFW(addr, container, cntnr_area, exe_area, writeMult));

            updScript.Stack.Add(EraseDataFW(addr, container, cntnr_area, true));
            updScript.Stack.Add(WriteDataFW(addr, container, cntnr_area, writeMult));

            updScript.Stack.Add(VerifyFW(addr));

            updScript.Stack.Add(EraseHeaderFW(addr, container, cntnr_area, true));
            updScript.Stack.Add(WriteHeaderFW(addr, container, cntnr_area, cntnr_area, writeMult));

            updScript.Stack.Add(EraseHeaderFW(addr, container, exe_area, true));
            updScript.Stack.Add(WriteHeaderFW(addr, container, exe_area, cntnr_area, writeMult));

            if (launch)
            {
                updScript.Stack.Add(LaunchFW(addr));
            }
            return true;
        }

        #endregion

        #endregion

        #endregion
    }
}
