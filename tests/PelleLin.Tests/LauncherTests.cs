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
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using CommClassLib.ViewManager;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// Job 2, launcher ("pacs") mode: the hidden RegForm, as Program.Main makes it, links to the launcher
    /// the device stand-in plays on its second port and opens MainForm; the link then carries the
    /// reads that MainForm's first full read starts with.
    /// </summary>
    [Collection("StartPath")]
    public class LauncherTests
    {
        [Fact]
        public void Pacs_mode_links_to_the_launcher_opens_MainForm_and_the_link_carries_the_first_reads()
        {
            Singletons.DetachDisposed();
            RequestManager_t rm = RequestManager_t.Instance;
            rm.Deinit();
            Device_t dev = Device_t.Instance;
            var spec = dev.CbntNtwrkSpec;
            byte master = dev.MstrDevID.DevAddr;
            // the view manager's forms as earlier tests left them come back after this one
            var forms = (IDictionary<ViewManFormKeyInfo, Form>)typeof(ViewManager).GetField("ApplicationForms", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ViewManager.Instance);
            var saved = new Dictionary<ViewManFormKeyInfo, Form>(forms);
            forms.Clear();
            int launcherPort = StandIn.FreePort();
            Process standIn = StandIn.Start(StandIn.FreePort(), launcherPort);
            Exception error = null;
            var ui = new Thread(() =>
            {
                RegForm reg = null;
                MainForm mf = null;
                try
                {
                    // as Program.Main in pacs mode: RegForm made hidden through the view manager
                    bool workerBusy = rm.Worker.IsBusy;
                    reg = (RegForm)ViewManager.Instance.ShowForm(new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, "RegForm", typeof(RegForm)), false);
                    Assert.True(reg.InitLinkLauncherConnection(launcherPort, "Иванов", "Иван", "Иванович", "ООО", "127.0.0.1"));
                    Assert.False(reg.Visible);
                    mf = Application.OpenForms.OfType<MainForm>().First();
                    Assert.True(mf.Visible);
                    Assert.True(mf.NeedCabinetData);
                    // the test stays with the link: the first full read is other tests' job
                    mf.NeedCabinetData = false;
                    // the reads MainForm's first full read starts with go over the launcher link and are
                    // answered (a request without an answer times out and drops the link); the form's
                    // message loop runs meanwhile
                    var reads = System.Threading.Tasks.Task.Run(() => CommScripts.ReadCommContext(0x00).Call() ? (CommScripts.ReadSpec().Call() ? "" : "spec") : "context");
                    for (int i = 0; i < 400 && !reads.IsCompleted; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                    Assert.True(reads.IsCompleted, "reads not answered in time");
                    Assert.Equal("", reads.Result);
                    Assert.True(rm.Initialized, "the launcher link dropped");
                    // the session reads MainForm asked for end before the link is closed
                    for (int i = 0; i < 300 && !workerBusy && rm.Worker.IsBusy; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    if (mf != null)
                        Singletons.Detach(mf);
                    if (reg != null)
                        Singletons.Detach(reg);
                    rm.Deinit();
                    mf?.Dispose();
                    reg?.Dispose();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            try
            {
                ui.Start();
                Assert.True(ui.Join(40000), "launcher mode did not come up in time");
                if (error != null)
                    throw new Exception("launcher mode failed", error);
            }
            finally
            {
                standIn.Kill();
                dev.CbntNtwrkSpec = spec;
                dev.MstrDevID.DevAddr = master;
                forms.Clear();
                foreach (var kv in saved)
                    forms.Add(kv.Key, kv.Value);
            }
        }
    }
}
