using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CommClassLib.Scripts;
using CommClassLib.Device;
using CommClassLib.Recovery;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using CommClassLib.ViewManager;
using Xunit;

namespace PelleLin.Tests
{
    // The program's singletons (request manager, device model, view manager) and WinForms under Mono
    // don't take tests running side by side.
    [CollectionDefinition("StartPath", DisableParallelization = true)]
    public class StartPathCollection
    {
    }

    // The program's start path: Program.Main up to RegForm, RegForm's hand-over to MainForm (without a
    // device and logged in to the device stand-in), and the automatic recovery point.
    [Collection("StartPath")]
    public class StartTests
    {
        static readonly Assembly App = typeof(MainForm).Assembly;

        const int Timeout = 30000;

        // Form work runs on its own STA thread, bounded; no second message loop runs beside the other
        // tests' forms.
        internal static T RunUi<T>(Func<T> f, int timeout = Timeout)
        {
            T result = default(T);
            Exception error = null;
            var t = new Thread(() => { try { result = f(); } catch (Exception e) { error = e; } });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            Assert.True(t.Join(timeout), "the form work did not end in time");
            if (error != null)
                throw new Exception("form work failed", error);
            return result;
        }

        // Runs a call that waits on the device off the test thread, with a bound.
        static T Bounded<T>(Func<T> f)
        {
            var task = System.Threading.Tasks.Task.Run(f);
            Assert.True(task.Wait(Timeout), "no answer in time");
            return task.Result;
        }

        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        internal static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>The form's messages are handled until the condition holds (at most 20 s).</summary>
        internal static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        // The App.config text Program.Main writes out holds the appSettings keys the settings
        // panels index without a null check; ViewManager creates, shows and reuses the start form
        // registered as Program.Main registers it, and closing it ends the application.
        [Fact]
        public void Start_config_text_and_start_form_shown_through_ViewManager_and_closing_it_ends_the_app()
        {
            string app = (string)App.GetType("PelleLin.Properties.Resources").GetProperty("App", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var settings = XDocument.Parse(app).Root.Element("appSettings").Elements("add").Select(e => (string)e.Attribute("key")).ToList();
            Assert.Contains("SavedTransmissionLevel", settings);
            Assert.Contains("SavedRelayingMask_1_1", settings);
            Assert.Contains("SavedRelayingDir_0_1", settings);
            Assert.Contains("SavedRelayingShift_1_0", settings);

            RunUi<int>(() =>
            {
                ViewManager vm = ViewManager.Instance;
                vm.RegisteredFormTypes.Add(new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, string.Empty, typeof(RegForm)));
                bool ended = false;
                vm.ViewManClosedDelegate += () => ended = true;
                var key = new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, "RegForm", typeof(RegForm));
                RegForm reg = (RegForm)vm.ShowForm(key);
                Assert.True(reg.Visible);
                Assert.Same(reg, vm.ShowForm(key));
                reg.Close();
                Assert.True(ended);
                return 0;
            });
        }

        internal static void ReleaseMainForm(MainForm mf)
        {
            Singletons.Detach(mf);
            mf.Close();
            // closing the main form ends the view manager once; a later test's start finds it fresh
            typeof(ViewManager).GetField("ResourcesClosed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ViewManager.Instance, false);
        }

        // "Work without a device" opens MainForm unconnected, in the offline layout.
        [Fact]
        public void Work_without_device_opens_MainForm_offline()
        {
            Singletons.DetachDisposed();
            RunUi<int>(() =>
            {
                var reg = new RegForm();
                reg.Show();
                Call(reg, "btNoDevice_Click", reg, EventArgs.Empty);
                MainForm mf = Application.OpenForms.OfType<MainForm>().First();
                Assert.True(mf.Visible);
                Assert.False(reg.Visible);
                Assert.True(mf.NoAuthorization);
                Assert.False(RequestManager_t.Instance.Initialized);
                Assert.True(((Panel)Field(mf, "panSquirrelOfflineNoAuth")).Visible);
                Assert.False(((TabControl)Field(mf, "tabControl1")).TabPages.Contains((TabPage)Field(mf, "tabP_Requests")));
                ReleaseMainForm(mf);
                reg.Dispose();
                return 0;
            });
        }


        // RegForm connects to the stand-in at the address the user types and logs in; the
        // access level the device grants is the session state; a wrong password is refused. After a
        // start without a device, each login gives the window the tabs of its level.
        [Fact]
        public void Login_through_RegForm_grants_the_level_of_the_password_and_refuses_a_wrong_one()
        {
            Singletons.DetachDisposed();
            int port = StandIn.FreePort();
            Process standIn = StandIn.Start(port, StandIn.FreePort());
            try
            {
                Device_t device = Device_t.Instance;
                RunUi<int>(() =>
                {
                    var reg = new RegForm();
                    device._pw = "9999";
                    Assert.Equal(1, reg.Login(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                    Assert.False(RequestManager_t.Instance.Initialized);

                    Call(reg, "btNoDevice_Click", reg, EventArgs.Empty);
                    MainForm mf = Application.OpenForms.OfType<MainForm>().First();
                    try
                    {
                        var tabs = (TabControl)Field(mf, "tabControl1");
                        // level 1 takes the firmware tab away, level 3 after a disconnect brings it back
                        foreach (string pw in new[] { "", "2222" })
                        {
                            // off the form's thread, as the disconnect script and the connect button do: the
                            // open form's link handlers invoke on it
                            device._pw = pw;
                            var login = System.Threading.Tasks.Task.Run(() => { RequestManager_t.Instance.Deinit(); return reg.Login(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port); });
                            Pump(() => login.IsCompleted);
                            Assert.Equal(0, login.Result);
                            Assert.Same(mf, Call(reg, "OpenMainForm", false, 0));
                            Assert.True(mf.NeedCabinetData);
                            // no first full read beside the next login; the level as the form's timer takes it
                            mf.NeedCabinetData = false;
                            Call(mf, "UpdateControlsByAcessRightsLevel", (int)device.session_info.State);
                            Assert.Equal(pw != "", tabs.TabPages.Contains((TabPage)Field(mf, "tpFW")));
                        }
                        Assert.Equal((byte)cntxt_session_state_t.t_LINK_SESSION_READWRITE, device.session_info.State);
                        Assert.False(mf.NoAuthorization);
                        // the states tab the start without a device removed is back: the main page's link opens it
                        Call(mf, "linkLabel12_LinkClicked", null, null);
                        Assert.Same(Field(mf, "tabP_StateAdvanced"), tabs.SelectedTab);
                        // the reads the states tab starts end before the link closes
                        Pump(() => ScriptMachine.Instance.ExecutableScript == null);
                    }
                    finally
                    {
                        ReleaseMainForm(mf);
                        reg.Dispose();
                    }
                    return 0;
                });
            }
            finally
            {
                try
                {
                    Bounded(() => RequestManager_t.Instance.Deinit());
                }
                finally
                {
                    standIn.Kill();
                }
            }
        }

        // The recovery point written by RecoveryManager loads back into the device model.
        [Fact]
        public void Recovery_point_saved_to_one_file_loads_back()
        {
            Device_t device = Device_t.Instance;
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                device.dev_mm_settings[2].mm_type = 7;
                RecoveryManager.Instance.SaveAllToOneFile(file);
                device.dev_mm_settings[2].mm_type = 0;

                RecoveryPoint point = RecoveryManager.Instance.GetRecoveryPoint(file);
                Assert.NotNull(point);
                Assert.Equal(t_cbnt_ntwrk_dev_type.ALL, point.GetContainerDevType());
                Assert.True(point.Load(file, new List<t_DevSerializeTypes> { t_DevSerializeTypes.t_WHOLE_MM_SETTINGS }));
                Assert.Equal(7, device.dev_mm_settings[2].mm_type);

                Assert.Null(RecoveryManager.Instance.GetRecoveryPoint(file + ".txt"));
            }
            finally
            {
                device.dev_mm_settings[2].mm_type = 0;
                File.Delete(file);
            }
        }
    }
}
