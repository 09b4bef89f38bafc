using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
    /// Jobs 12-22 as the main window runs them, against the device stand-in where they need one.
    /// Every wait is bounded and the stand-in is killed in finally.
    /// </summary>
    [Collection("StartPath")]
    public class JobsBTests
    {
        private static Process StartStandIn(out int port)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (root != null && !File.Exists(Path.Combine(root, "PelleLin.sln")))
                root = Path.GetDirectoryName(root);
            string exe = Path.Combine(root, "stubs", "DeviceStandIn", "bin", "Debug", "net48", "DeviceStandIn.exe");
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " " + (port + 1)) { UseShellExecute = false, RedirectStandardOutput = true };
            Process p = Process.Start(psi);
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return p;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            p.Kill();
            throw new Exception("device stand-in did not start");
        }

        /// <summary>
        /// Job 14: the testing tab builds its relay-test panel (MainForm.GetDropOutGroupRadioBox: a
        /// new CtlTest switched to Relay) for a cabinet read from the device: the module list holds
        /// the blocks and the relay list the four relays, the last one selected.
        /// </summary>
        [Fact]
        public void Testing_tab_relay_panel_lists_the_modules_and_four_relays()
        {
            Device_t dev = Device_t.Instance;
            dev.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
            Process standIn = StartStandIn(out int port);
            try
            {
                Task t = Task.Run(() =>
                {
                    dev._pw = "4444";
                    Assert.True(RequestManager_t.Instance.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                    Assert.True(CommScripts.OpenSession(dev.session_info, dev._pw).Call());
                    // the reads MainForm queues after login (MainForm.5.cs, NeedCabinetData)
                    foreach (Script s in new[] { CommScripts.ReadCommContext(0x00), CommScripts.ReadSpec(), CommScripts.ReadStructVer(),
                        CommScripts.ReadCommContext(), CommScripts.ReadDevStates(), CommScripts.ReadHardVer(), CommScripts.ReadFirmwareVer(),
                        CommScripts.ReadProperties(), CommScripts.ReadSettings() })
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
    }
}
