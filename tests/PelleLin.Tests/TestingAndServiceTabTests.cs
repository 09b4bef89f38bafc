using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// The testing and service tabs as the main window runs them, against the device stand-in where they need one.
    /// Every wait is bounded and the stand-in is killed in finally.
    /// </summary>
    [Collection("StartPath")]
    public class TestingAndServiceTabTests
    {

        /// <summary>
        /// The testing tab builds its relay-test panel (MainForm.GetDropOutGroupRadioBox: a
        /// new CtlTest switched to Relay) for a cabinet read from the device: the module list holds
        /// the blocks and the relay list the four relays, the last one selected; command reception
        /// started on the ERM logs its relay states.
        /// </summary>
        [Fact]
        public void Testing_tab_relay_panel_lists_the_modules_and_four_relays()
        {
            Device_t dev = Device_t.Instance;
            dev.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
            int port = StandIn.FreePort();
            Process standIn = StandIn.Start(port, StandIn.FreePort());
            try
            {
                Task t = Task.Run(() =>
                {
                    dev._pw = "4444";
                    Assert.True(RequestManager_t.Instance.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                    Assert.True(CommScripts.OpenSession(dev.session_info, dev._pw).Call());
                    // the reads MainForm queues after login (MainForm.BlockStateShow.cs, NeedCabinetData)
                    foreach (Script s in new[] { CommScripts.ReadCommContext(0x00), CommScripts.ReadSpec(), CommScripts.ReadStructVer(),
                        CommScripts.ReadCommContext(), CommScripts.ReadDevStates(), CommScripts.ReadHardVer(), CommScripts.ReadFirmwareVer(),
                        CommScripts.ReadProperties(), CommScripts.ReadSettings(), CommScripts.ReadDevContexts(), CommScripts.TestMode(true) })
                        Assert.True(s.Call(), s.Text);
                });
                Assert.True(t.Wait(TimeSpan.FromSeconds(60)), "login and first read did not finish");

                using (var ctl = new CtlTest())
                {
                    ctl.Mod = CtlTestMods.Relay;
                    var cbModule = (ComboBox)ctl.Controls.Find("cbModule", true).Single();
                    var dudCmd = (DomainUpDown)ctl.Controls.Find("dudCmd", true).Single();
                    Assert.NotEmpty(cbModule.Items);
                    Assert.Equal(4, dudCmd.Items.Count);
                    Assert.Equal(3, dudCmd.SelectedIndex);

                    // command reception on the ERM: "Старт" logs its 24 relay states (DevStates record 4)
                    var h = ctl.Handle;
                    ctl.Mod = CtlTestMods.SendCmd;
                    cbModule.SelectedIndex = 0;
                    ((CheckBox)ctl.Controls.Find("cbDuration", true).Single()).Checked = true;
                    ((NumericUpDown)ctl.Controls.Find("nudDuration", true).Single()).Value = 1;
                    typeof(CtlTest).GetMethod("StartTest", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(ctl, null);
                    var tbLog = ctl.Controls.Find("tbLog", true).Single();
                    var sw = Stopwatch.StartNew();
                    while (sw.Elapsed.TotalSeconds < 20 && (!tbLog.Text.Contains("Конец воздействия") || ScriptMachine.Instance.Stack.Count > 0))
                        Application.DoEvents();
                    Assert.Contains("Реле №24=O", tbLog.Text);
                }
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
            finally
            {
                RequestManager_t.Instance.Deinit();
                standIn.Kill();
            }
        }

        /// <summary>
        /// Loop test, on the service tab: logged in at the switches level, the first full
        /// read fills the tab's loop-test combo with the RX/TX blocks; "Запустить" queues the loop
        /// test for the chosen block, and the stand-in answers it without refusing.
        /// </summary>
        [Fact]
        public void Service_tab_loop_test_runs_for_the_chosen_block()
        {
            Singletons.DetachDisposed();
            RequestManager_t.Instance.Deinit();
            Device_t dev = Device_t.Instance;
            dev.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
            int port = StandIn.FreePort();
            Process standIn = StandIn.Start(port, StandIn.FreePort());
            ScriptResultArgs loopTest = null;
            ScriptResultHandler seen = (s, e) => { if (e.Value.Signature == (uint)CommSignature.LOOPTEST_RUN) loopTest = e; };
            bool refused = false;
            RequestManager_t.OnEventOccuredEv answer = m => refused |= m == t_ReqManagerMssg.user_rights_err;
            try
            {
                // the window on a thread of its own, as the program's one UI thread
                ThisThread.Run(() =>
                {
                    var reg = new RegForm();
                    MainForm mf = null;
                    try
                    {
                        dev._pw = "1111";
                        Assert.True(RequestManager_t.Instance.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                        var login = Task.Run(() => CommScripts.OpenSession(dev.session_info, dev._pw).Call());
                        while (!login.Wait(20))
                            Application.DoEvents();
                        Assert.True(login.Result);
                        mf = (MainForm)typeof(RegForm).GetMethod("OpenMainForm", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(reg, new object[] { false, 0 });
                        ScriptMachine.Instance.ScriptFinished += seen;
                        var tabs = (TabControl)StartTests.Field(mf, "tabControl1");
                        var service = (TabPage)StartTests.Field(mf, "tabP_Requests");
                        var blocks = (ComboBox)StartTests.Field(mf, "cbLoopTest");
                        // the first full read after login fills the combo; the tab is opened after it
                        var sw = Stopwatch.StartNew();
                        while (sw.Elapsed.TotalSeconds < 60 && (blocks.Items.Count == 0 || ScriptMachine.Instance.Stack.Count > 0 || !tabs.TabPages.Contains(service)))
                        {
                            Application.DoEvents();
                            Thread.Sleep(20);
                        }
                        tabs.SelectedTab = service;
                        Assert.Equal(new object[] { "СФС №1" }, blocks.Items.Cast<object>());
                        blocks.SelectedIndex = 0;
                        RequestManager_t.Instance.OnEventOccured += answer;
                        ((Button)StartTests.Field(mf, "btLoopTest")).PerformClick();
                        while (sw.Elapsed.TotalSeconds < 90 && loopTest == null)
                        {
                            Application.DoEvents();
                            Thread.Sleep(20);
                        }
                    }
                    finally
                    {
                        if (mf != null)
                            StartTests.ReleaseMainForm(mf);
                        Singletons.Detach(reg);
                        reg.Dispose();
                        RequestManager_t.Instance.Deinit();
                    }
                }, 100000);
                Assert.NotNull(loopTest);
                Assert.Equal((byte)50, ((ScriptMethod)loopTest.Value).Arguments[0]);
                Assert.True(loopTest.Success);
                Assert.False(refused);
            }
            finally
            {
                ScriptMachine.Instance.ScriptFinished -= seen;
                RequestManager_t.Instance.OnEventOccured -= answer;
                standIn.Kill();
            }
        }
    }
}
