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
using CommClassLib.Recovery;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using CommClassLib.ViewManager;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// Launcher ("pacs") mode: the hidden RegForm, as Program.Main makes it, links to the launcher
    /// the device stand-in plays on its second port and opens MainForm; MainForm then reads the cabinet
    /// over that link as the program does, at the access level the device grants.
    /// </summary>
    [Collection("StartPath")]
    public class LauncherTests
    {
        [Fact]
        public void Pacs_mode_links_to_the_launcher_and_MainForm_reads_the_cabinet_at_the_granted_level()
        {
            Singletons.DetachDisposed();
            RequestManager_t rm = RequestManager_t.Instance;
            rm.Deinit();
            Device_t dev = Device_t.Instance;
            var spec = dev.CbntNtwrkSpec;
            byte master = dev.MstrDevID.DevAddr;
            var session = dev.session_info;
            // no password is typed in pacs mode
            string pw = dev._pw;
            dev._pw = null;
            // as a disconnect leaves it: the window opens before the session tells the level
            dev.session_info.State = 255;
            // the first full read ends with the automatic recovery point: it goes to a folder of this test
            RecoveryManager rec = RecoveryManager.Instance;
            string oldPath = rec.PathToRecoveryFolder;
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            rec.PathToRecoveryFolder = Path.Combine(root, "Recovery");
            // the view manager's forms as earlier tests left them come back after this one
            var forms = (IDictionary<ViewManFormKeyInfo, Form>)typeof(ViewManager).GetField("ApplicationForms", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ViewManager.Instance);
            var saved = new Dictionary<ViewManFormKeyInfo, Form>(forms);
            forms.Clear();
            int launcherPort = StandIn.FreePort();
            Process standIn = StandIn.Start(StandIn.FreePort(), launcherPort);
            try
            {
                ThisThread.Run(() =>
                {
                    RegForm reg = null;
                    MainForm mf = null;
                    try
                    {
                        // as Program.Main in pacs mode: RegForm made hidden through the view manager
                        reg = (RegForm)ViewManager.Instance.ShowForm(new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, "RegForm", typeof(RegForm)), false);
                        Assert.True(reg.InitLinkLauncherConnection(launcherPort, "Иванов", "Иван", "Иванович", "ООО", "127.0.0.1"));
                        Assert.False(reg.Visible);
                        mf = Application.OpenForms.OfType<MainForm>().First();
                        Assert.True(mf.Visible);
                        // the form's message loop runs until the first full read has ended (its recovery point written)
                        for (int i = 0; i < 600 && Directory.GetFiles(root, "*.zip", SearchOption.AllDirectories).Length < 5; i++)
                        {
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                        Assert.True(rm.Initialized, "the launcher link dropped");
                        Assert.Equal(81, dev.MstrDevID.DevAddr);
                        Assert.Equal(new List<byte> { 18, 34, 50, 74, 81 }, dev.BlockSettingsDict.Keys.OrderBy(a => a).ToList());
                        // the views refreshed at its end: the states tab lays out the groups of the blocks read
                        Application.DoEvents();
                        Assert.NotEmpty((System.Collections.ICollection)StartTests.Field(mf, "lst_block_group"));
                        Assert.Contains("Уровень доступа: 1", mf.Text);
                        Assert.True(((Panel)StartTests.Field(mf, "panSquirrelOnline1stLevel")).Visible);
                        // "Отключиться": while the session closes (no session, the link still up) the full panel never shows; its scripts end here
                        typeof(MainForm).GetMethod("ConnectDevice", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mf, null);
                        var full = (Panel)StartTests.Field(mf, "panSquirrelOnline");
                        StartTests.Pump(() => { Assert.False(full.Visible); return ((Panel)StartTests.Field(mf, "panSquirrelOffline")).Visible && ScriptMachine.Instance.ExecutableScript == null; });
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
                }, 40000);
            }
            finally
            {
                standIn.Kill();
                dev.CbntNtwrkSpec = spec;
                dev.MstrDevID.DevAddr = master;
                dev.session_info = session;
                dev._pw = pw;
                Directory.Delete(root, true);
                rec.PathToRecoveryFolder = oldPath;
                forms.Clear();
                foreach (var kv in saved)
                    forms.Add(kv.Key, kv.Value);
            }
        }
    }
}
