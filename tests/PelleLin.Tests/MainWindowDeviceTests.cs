using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommClassLib.Containers;
using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.Recovery;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// The main window's jobs, run the way the main window runs them, against the device stand-in (a cabinet of
    /// CCM 81, ERM 18, MM 34, RX/TX 50, LPA 74): log in, the first full read, then the job.
    /// Every test is bounded in time and kills its stand-in.
    /// </summary>
    [Collection("StartPath")]
    public class MainWindowDeviceTests
    {
        private const byte Master = 81, Erm = 18, Mm = 34;
        private const string OnDelay = "Задержка на включение реле, мс";


        private static void Login(int port, string password)
        {
            Device_t dev = Device_t.Instance;
            dev._pw = password;
            Assert.True(RequestManager_t.Instance.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
            Assert.True(CommScripts.OpenSession(dev.session_info, dev._pw).Call());
        }

        private static void Run(params Script[] scripts)
        {
            foreach (Script s in scripts)
                Assert.True(s.Call(), s.Text);
        }

        /// <summary>The reads MainForm queues after login (MainForm.BlockStateShow.cs, NeedCabinetData), up to the settings.</summary>
        private static void FirstFullRead()
        {
            Run(CommScripts.ReadCommContext(0x00), CommScripts.ReadSpec(), CommScripts.ReadStructVer(), CommScripts.ReadCommContext(),
                CommScripts.ReadSession(), CommScripts.ReadDevStates(), CommScripts.ReadHardVer(), CommScripts.ReadFirmwareVer(),
                CommScripts.ReadProperties(), CommScripts.ReadSettings());
        }

        /// <summary>Stand-in up, logged in with the password, first full read, the job; at most a minute.</summary>
        internal static void WithCabinet(string password, Action<int> job)
        {
            Singletons.DetachDisposed();
            Device_t dev = Device_t.Instance;
            byte master = dev.MstrDevID.DevAddr;
            var session = dev.session_info;
            string pw = dev._pw;
            ClearCabinet();
            int port = StandIn.FreePort();
            Process standIn = StandIn.Start(port, StandIn.FreePort());
            try
            {
                Task t = Task.Run(() =>
                {
                    Login(port, password);
                    FirstFullRead();
                    job(port);
                });
                Assert.True(t.Wait(TimeSpan.FromSeconds(60)), "job did not finish in a minute");
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
            finally
            {
                RequestManager_t.Instance.Deinit();
                standIn.Kill();
                // the shared device model goes back to what the other tests expect
                ClearCabinet();
                dev.MstrDevID.DevAddr = master;
                dev.session_info = session;
                dev._pw = pw;
            }
        }

        private static void ClearCabinet()
        {
            Device_t dev = Device_t.Instance;
            dev.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
            dev.DictBlockStructureVersion.Clear();
            dev.BlockSettingsDict.Clear();
            dev.BlockLoadedSettingsDict.Clear();
            dev.PropertiesDict.Clear();
            dev.StatesDict.Clear();
            dev.ExtStatesDict.Clear();
            dev.BlocksHardwareDict.Clear();
            dev.BlocksFirmwareDict.Clear();
            dev.login_list.Clear();
        }

        private static IEnumerable<IFieldControl> Leaves(IEnumerable<IFieldControl> fields)
        {
            return fields.SelectMany(f => f is FieldControlGrp g ? Leaves(g.Fields) : new[] { f });
        }

        private static decimal[] SimpleOnDelays()
        {
            var simple = new ctlSettingsSimple();
            simple.Read();
            return (decimal[])Leaves(simple.Fields).First(f => f.Text.Trim() == OnDelay).GetValue();
        }

        private static void SetSimpleOnDelays(decimal value)
        {
            var simple = new ctlSettingsSimple();
            simple.Read();
            IFieldControl f = Leaves(simple.Fields).First(x => x.Text.Trim() == OnDelay);
            f.SetValue(Enumerable.Repeat(value, ((decimal[])f.GetValue()).Length).ToArray());
            simple.Write();
            Device_t.Instance.BlockSettingsDict.UpdateData();
        }

        // The first full read finds the master, the specification (no data error) and the
        // structure version and settings of every block; the automatic recovery point that ends it
        // gets a file per block.
        [Fact]
        public void First_full_read_gives_the_spec_and_the_settings_of_every_block_and_a_recovery_point()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            RecoveryManager rec = RecoveryManager.Instance;
            string oldPath = rec.PathToRecoveryFolder;
            try
            {
                WithCabinet("2222", port =>
                {
                    Device_t dev = Device_t.Instance;
                    Assert.Equal(Master, dev.MstrDevID.DevAddr);
                    Assert.True(dev.CbntNtwrkSpec.IsDataCorrect);
                    var addrs = new List<byte> { 18, 34, 50, 74, 81 };
                    Assert.Equal(addrs, RequestManager_t.Instance.GetAddrListFromNwrkSpec());
                    Assert.Equal(addrs, dev.BlockSettingsDict.Keys.OrderBy(a => a).ToList());

                    Directory.CreateDirectory(root);
                    rec.PathToRecoveryFolder = Path.Combine(root, "Recovery");
                    rec.SaveAllDiffByDevTypes();
                    for (int i = 0; i < 100 && Directory.GetFiles(root, "*.zip", SearchOption.AllDirectories).Length < addrs.Count; i++)
                        Thread.Sleep(100);
                    Assert.True(Directory.GetFiles(root, "*.zip", SearchOption.AllDirectories).Length >= addrs.Count);
                });
            }
            finally
            {
                rec.PathToRecoveryFolder = oldPath;
                if (Directory.Exists(root))
                    Directory.Delete(root, true);
            }
        }

        // The simple form and the per-block view show what the blocks hold.
        [Fact]
        public void Settings_read_shows_the_block_values_in_the_simple_form_and_the_block_panels()
        {
            WithCabinet("2222", port =>
            {
                Assert.All(SimpleOnDelays(), v => Assert.Equal(10m, v));
                var adv = new ctlSettingsAdv();
                adv.Refill();
                Assert.IsType<ctlSettingsAdvERM>(adv.Panels[Erm]);
                Assert.IsType<ctlSettingsAdvMM>(adv.Panels[Mm]);
                // the master's panel reads its relay and key fields
                foreach (string name in new[] { "Реле сигнализации №1", "Вход №1" })
                {
                    Leaves(Assert.IsType<ctlSettingsAdvCCM>(adv.Panels[Master]).Fields).First(f => f.Text.Trim() == name).Read(out bool ok, out _);
                    Assert.True(ok, name);
                }
            });
        }

        // With the common group (the last one) chosen, "Считать настройки" shows the blocks' values in it:
        // values shown there before the read (as a file load shows them) do not come back into the blocks
        // when another group is chosen.
        [Fact]
        public void Settings_read_refreshes_the_chosen_common_group()
        {
            WithCabinet("3333", port => ThisThread.Run(() =>
            {
                var mf = new MainForm();
                try
                {
                    mf.Show();
                    var groups = (List<BlocksGroup>)StartTests.Field(mf, "lst_block_group_settings");
                    MethodInfo choose = typeof(MainForm).GetMethod("dgrbListSettings_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
                    bool read = false;
                    ScriptResultHandler settingsRead = (o, e) => read |= e.Value.Signature == 0x0f;
                    ScriptMachine.Instance.ScriptFinished += settingsRead;
                    System.Action readSettings = () =>
                    {
                        StartTests.Pump(() => ScriptMachine.Instance.Stack.Count == 0);
                        read = false;
                        typeof(MainForm).GetMethod("btReadSettings_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mf, new object[] { null, EventArgs.Empty });
                        StartTests.Pump(() => read && ScriptMachine.Instance.Stack.Count == 0);
                    };
                    readSettings();
                    choose.Invoke(mf, new object[] { groups.Last(), null });
                    var scenario = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1);
                    Device_t.Instance.BlockSettingsDict[Master].GetSettingsField(scenario, out object held);
                    foreach (BlockSettingsAbstract b in Device_t.Instance.BlockSettingsDict.Values)
                        b.SetSettingsValueFromObject(scenario, (byte)((byte)held + 1));
                    mf.UpdateSettings(mf.activeBlockGroup_settings);
                    readSettings();
                    choose.Invoke(mf, new object[] { groups.First(), null });
                    Device_t.Instance.BlockSettingsDict[Master].GetSettingsField(scenario, out object shown);
                    Assert.Equal(held, shown);
                    ScriptMachine.Instance.ScriptFinished -= settingsRead;
                }
                finally
                {
                    Singletons.Detach(mf);
                    mf.Dispose();
                    // a request the window's timers sent ends on this thread, before it stops
                    StartTests.Pump(() => RequestManager_t.Instance.isReady());
                }
            }, 40000));
        }

        // At level 4 an edited value is written, the block then holds it and it reads back.
        [Fact]
        public void Settings_written_at_level_4_are_held_by_the_block_and_read_back()
        {
            WithCabinet("3333", port =>
            {
                SetSimpleOnDelays(25);
                // the write ends with a message box ("Настройки успешно изменены"): it is closed as a user does
                Task<bool> write = Task.Run(() => CommScripts.WriteSettings().Call());
                while (!write.Wait(200))
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        box.BeginInvoke((MethodInvoker)box.Close);
                }
                Assert.True(write.Result);
                Device_t.Instance.BlockSettingsDict.Clear();
                Run(CommScripts.ReadSettings());
                Assert.All(SimpleOnDelays(), v => Assert.Equal(25m, v));
            });
        }

        // Below the write level the block refuses the pieces: the one-block write fails and
        // the block is read back, so the values it holds are shown again.
        [Fact]
        public void Settings_write_of_one_block_refused_at_level_1_fails_and_reads_the_block_back()
        {
            WithCabinet("1111", port =>
            {
                SetSimpleOnDelays(25);
                byte[] changed = Device_t.Instance.BlockSettingsDict.Where(p => p.Value.IsDataObjChanged()).Select(p => p.Key).ToArray();
                Assert.NotEmpty(changed);
                foreach (byte addr in changed)
                    Assert.False(CommScripts.WriteSettings(addr, false).Call());
                Assert.All(SimpleOnDelays(), v => Assert.Equal(10m, v));
            });
        }

        // The settings saved to a .kedr2conf file come back over edited values.
        [Fact]
        public void Settings_saved_to_a_kedr2conf_file_load_back()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".kedr2conf");
            try
            {
                WithCabinet("2222", port =>
                {
                    SaveFileForm.Save(Device_t.Instance, file, DeviceSerializerFlags.Settings | DeviceSerializerFlags.Spec | DeviceSerializerFlags.FWVersions
                        | DeviceSerializerFlags.Properties | DeviceSerializerFlags.Hardware | DeviceSerializerFlags.Blank | DeviceSerializerFlags.HWRP);
                    SetSimpleOnDelays(40);
                    Assert.Null(LoadFileForm.Load(Device_t.Instance, file, 0));
                    Assert.All(SimpleOnDelays(), v => Assert.Equal(10m, v));
                });
                // with no device, a file loaded after one with fewer blocks keeps all its blocks
                Device_t dev = Device_t.Instance;
                Assert.Null(LoadFileForm.Load(dev, file, 0));
                byte[] blocks = dev.BlockLoadedSettingsDict.Keys.OrderBy(k => k).ToArray();
                ClearCabinet();
                var cnf = new DeviceConfigurator(dev);
                cnf.Clear();
                cnf.Create(Master);
                cnf.Create((byte)50);
                SaveFileForm.Save(dev, file + "2", DeviceSerializerFlags.Settings);
                // a save after the configurator and the fuller file's load keeps that file's blocks
                Assert.Null(LoadFileForm.Load(dev, file, 0));
                SaveFileForm.Save(dev, file + "3", DeviceSerializerFlags.Settings);
                ClearCabinet();
                Assert.Null(LoadFileForm.Load(dev, file + "2", 0));
                Assert.Null(LoadFileForm.Load(dev, file + "3", 0));
                Assert.Equal(blocks, dev.BlockLoadedSettingsDict.Keys.OrderBy(k => k).ToArray());
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + "2");
                File.Delete(file + "3");
                ClearCabinet();
            }
        }

        // The block states the states tab polls: power and relays of the ERM, extended state of the CCM.
        [Fact]
        public void Block_states_read_give_power_and_relay_states_and_the_master_extended_state()
        {
            WithCabinet("2222", port =>
            {
                Run(CommScripts.ReadAdvStates(), CommScripts.ReadExtStates());
                Device_t dev = Device_t.Instance;
                var pwr = dev.StatesDict[Erm].BlockUtilityStatesLst.OfType<Device_t.SysPwrCntrlStates_t>().Single();
                Assert.Equal(24000u, pwr.SysCntrlPwrState.voltage_in_mV);
                Assert.Equal(Device_t.SysPwrState_TypeDef.PWR_OK, pwr.SysCntrlPwrState.state);
                Assert.True(dev.StatesDict[Erm].BlockUtilityStatesLst.OfType<Device_t.RelayDriverStates_t>().Single().isParsed);
                Assert.IsType<t_ccm_ext_info>(dev.ExtStatesDict[Master].Structure);
                Assert.True(dev.StatesDict[74].BlockUtilityStatesLst.OfType<Device_t.LpaWorkManagerStates_t>().Single().LPA_Work_Manager_state.I_LF > 0);
            });
        }

        // Service tab: clock read and sync, the whole difference from a device clock hours behind,
        // specification lock as the tab sends it, the device log, and a password change from the tab that
        // the next login takes.
        [Fact]
        public void Service_clock_spec_lock_log_and_password_change()
        {
            WithCabinet("3333", port =>
            {
                RequestManager_t rm = RequestManager_t.Instance;
                Device_t dev = Device_t.Instance;
                Run(CommScripts.ReadTime(Master), CommScripts.WriteTime(Master));
                rm.timesynch_req(Master, CommonUtils.GetCP56FromDateTime(DateTime.Now.AddHours(-2.5)));
                Assert.True(rm.WaitAnsw());

                rm.command_req(Master, 13, 0);
                Assert.True(rm.WaitAnsw());
                Run(CommScripts.ReadSpec(Master));
                Assert.Equal(1, dev.CbntNtwrkSpec.GetSpecStatus() & 1);

                dev.dev_logs.Clear();
                Run(CommScripts.ReadLog(Erm));
                Assert.True(dev.dev_logs.Count >= 2);

                // the session list the tab lays out holds this login's session
                dev.login_list.Clear();
                rm.GetSessionInfo(t_request_manager_req_holder_type.MAIN_FORM);
                for (int i = 0; i < 100 && !rm.isReady(); i++)
                    Thread.Sleep(100);
                Assert.Contains(dev.login_list, s => s.State > (byte)cntxt_session_state_t.t_LINK_SESSION_WAIT_4_PSSWRD);

                // the tab as the user works it: a new password for the level typed into the level box ("1" is
                // level 2), then Отключиться / Подключиться: at the same level and with the new password the
                // password and specification groups follow the level, and the new one is level 2's
                StartTests.RunUi(() =>
                {
                    var mf = new MainForm();
                    var reg = new RegForm();
                    try
                    {
                        mf.Show();
                        ((TabControl)StartTests.Field(mf, "tabControl1")).SelectedTab = (TabPage)StartTests.Field(mf, "tabP_Requests");
                        StartTests.Pump(() => ScriptMachine.Instance.ExecutableScript == null);
                        // "Считать время": the device clock 2.5 h behind shows the whole difference in ms
                        var difference = (Label)StartTests.Field(mf, "l_time_difference");
                        ((Button)StartTests.Field(mf, "btReadDevClock")).PerformClick();
                        StartTests.Pump(() => difference.Text != "");
                        Assert.InRange(long.Parse(difference.Text), 9000000, 9005000);
                        ((TextBox)StartTests.Field(mf, "tbPassword2change")).Text = "5555";
                        ((NumericUpDown)StartTests.Field(mf, "nudPassword2changeLvl")).Text = "1";
                        ((Button)StartTests.Field(mf, "bPasswordChange")).PerformClick();
                        StartTests.Pump(() => ScriptMachine.Instance.ExecutableScript == null);
                        foreach (string pw in new[] { "3333", "5555" })
                        {
                            rm.Deinit();
                            dev._pw = pw;
                            Task<int> login = Task.Run(() => reg.Login(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                            StartTests.Pump(() => login.IsCompleted);
                            Assert.Equal(0, login.Result);
                            Application.DoEvents();
                            Assert.True(((GroupBox)StartTests.Field(mf, "gbPassword")).Enabled, pw);
                            Assert.Equal(pw == "3333", ((GroupBox)StartTests.Field(mf, "gbRequestSpec")).Visible);
                        }
                        Assert.Equal((byte)cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES, dev.session_info.State);
                    }
                    finally
                    {
                        Singletons.Detach(mf);
                        Singletons.Detach(reg);
                        mf.Dispose();
                        reg.Dispose();
                    }
                    return 0;
                });
            });
        }

        // "Запись пароля" writes the password to each module with its own request and leaves nothing running; the new one logs in.
        [Fact]
        public void Password_written_to_each_module_in_turn()
        {
            WithCabinet("3333", port =>
            {
                RequestManager_t rm = RequestManager_t.Instance;
                Run(CommScripts.WritePassword("6666", 2));
                Assert.True(rm.isReady());
                rm.Deinit();
                Login(port, "6666");
                Assert.Equal((byte)cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES, Device_t.Instance.session_info.State);
            });
        }

        // Hardware versions read; an edited version is written and reads back.
        [Fact]
        public void Hardware_version_written_reads_back()
        {
            WithCabinet("3333", port =>
            {
                RequestManager_t rm = RequestManager_t.Instance;
                Device_t dev = Device_t.Instance;
                Assert.Equal("1", dev.GetHardwareVersionItem(Mm).HWVersionString);
                dev.GetHardwareVersionItem(Mm).HWVersionString = "3";
                rm.SetHWVersion(Mm);
                for (int i = 0; i < 100 && !rm.isReady(); i++)
                    Thread.Sleep(100);
                Assert.True(rm.isReady());
                dev.GetHardwareVersionItem(Mm).HWVersionString = "0";
                Run(CommScripts.ReadHardVer());
                Assert.Equal("3", dev.GetHardwareVersionItem(Mm).HWVersionString);
            });
        }

        // "Отключиться" ends the link on the script thread; the hardware versions the window laid out
        // are taken off its panel on the window's thread.
        [Fact]
        public void Disconnect_empties_the_hardware_panel_on_the_window_thread()
        {
            WithCabinet("3333", port => ThisThread.Run(() =>
            {
                var mf = new MainForm();
                try
                {
                    mf.Show();
                    var pan = (Panel)StartTests.Field(mf, "panHardwareInfo");
                    // the hardware versions of the first full read laid out as a hardware read's end lays them out
                    typeof(MainForm).GetMethod("HardwareVerRead", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mf, new object[] { t_request_manager_req_holder_type.MAIN_FORM });
                    StartTests.Pump(() => pan.Controls.Count > 0 && ScriptMachine.Instance.Stack.Count == 0);
                    int ui = Thread.CurrentThread.ManagedThreadId, removedOn = 0;
                    pan.ControlRemoved += (s, e) => removedOn = Thread.CurrentThread.ManagedThreadId;
                    typeof(MainForm).GetMethod("ConnectDevice", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mf, null);
                    StartTests.Pump(() => !RequestManager_t.Instance.Initialized && ScriptMachine.Instance.ExecutableScript == null);
                    Assert.Empty(pan.Controls);
                    Assert.Equal(ui, removedOn);
                }
                finally
                {
                    Singletons.Detach(mf);
                    mf.Dispose();
                }
            }, 40000));
        }
    }
}
