using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Utils;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// The program's forms and panels (events journal, comparator, exchange diagnostics, limits
    /// editor, configurator, save-all) driven as the main window drives them.
    /// </summary>
    [Collection("Device_t.Instance")]
    public class FormsTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);

        static Device_t.t_Event Event(byte addr, byte code, byte journal, DateTime time) => new Device_t.t_Event
        {
            lb_add_ie = addr,
            obj_ie = code,
            jrnl_num = journal,
            time = CommonUtils.GetCP56FromDateTime(time),
        };

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "part9b_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The filter dialog narrows the journal by device and journal; reset shows all.</summary>
        [Fact]
        public void Events_filter_dialog_narrows_the_list_and_reset_shows_all()
        {
            var device = Device_t.Instance;
            device.Events.Clear();
            DateTime now = DateTime.Now.AddMinutes(-5);
            device.Events.Add(new DevEvent(1, "", Event(0x51, 1, 0, now)));
            device.Events.Add(new DevEvent(2, "", Event(0x30, 1, 1, now.AddSeconds(1))));
            device.Events.Add(new DevEvent(3, "", Event(0x51, 2, 1, now.AddSeconds(2))));

            using (var ctl = new ctlEvents())
            {
                Call(ctl, "EventItems_Fill", "");
                Call(ctl, "lvEvents_Refill");
                var lv = Get<ListView>(ctl, "lvEvents");
                Assert.Equal(3, lv.Items.Count);

                Get<Button>(ctl, "btnFilter").PerformClick();
                var fm = Get<fmFiltration>(ctl, "fmFilter");
                try
                {
                    var addrs = Get<CheckedListBox>(fm, "clbAddrs");
                    Assert.Equal(2, addrs.Items.Count);
                    addrs.SetItemChecked(1, true);                      // sorted: 0x30, 0x51
                    Get<Button>(fm, "btnApply").PerformClick();
                    Assert.Equal(2, lv.Items.Count);
                    Assert.All(lv.Items.Cast<ListViewItem>(), i => Assert.Equal(0x51, ((DevEvent)i.Tag).Struct.lb_add_ie));

                    Get<CheckedListBox>(fm, "clbJournals").SetItemChecked(1, true);
                    Get<Button>(fm, "btnApply").PerformClick();
                    Assert.Single(lv.Items);
                    Assert.Equal(3, ((DevEvent)lv.Items[0].Tag).Num);

                    Get<Button>(fm, "btnReset").PerformClick();
                    Assert.Equal(3, lv.Items.Count);
                }
                finally { fm.Dispose(); }
            }
            device.Events.Clear();
        }

        /// <summary>
        /// Importing a .kedr2evnt runs in the loading window, adds only the events not yet
        /// in the journal and numbers them after the largest one.
        /// </summary>
        [Fact]
        public void Events_import_runs_in_the_loading_window_and_adds_only_new_events()
        {
            var device = Device_t.Instance;
            device.Events.Clear();
            DateTime now = DateTime.Now.AddMinutes(-5);
            var known = Event(0x51, 1, 0, now);
            device.Events.Add(new DevEvent(7, "", known));

            string path = Path.Combine(TempDir(), "journal.kedr2evnt");
            using (var flow = new DeviceDataFlow())
            {
                var c = new DeviceContainer();
                c.ContainerType = t_ContainerType.t_EVENTS;
                c.SerializeTime = DateTime.Now;
                c.Info = new object[] { new Device_t.t_Event[] { known, Event(0x30, 4, 1, now.AddSeconds(1)) }, "" };
                c.ComputeHash();
                flow.extraTypes = Device_t.GetSupportedSerializeableTypes();
                flow.Save2CompressedXml(ref c, path, "events.xml");
            }

            using (var ctl = new ctlEvents())
            using (var guard = new Timer { Interval = 15000 })
            {
                // Bounds the modal loading window: closes it (or a message box) if the import hangs.
                bool timedOut = false;
                guard.Tick += (s, e) =>
                {
                    guard.Stop();
                    timedOut = true;
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f is frmLoading || f.GetType().Name.Contains("MessageBox")) f.Close();
                };
                guard.Start();
                Call(ctl, "FileImport", path);
                guard.Stop();
                Assert.False(timedOut);
                Assert.Equal(2, device.Events.Count);
                Assert.Equal(8, device.Events[1].Num);
                Assert.Equal(0x30, device.Events[1].Struct.lb_add_ie);
                Assert.Equal("journal.kedr2evnt", device.Events[1].Source);
                Assert.Equal(2, Get<ListView>(ctl, "lvEvents").Items.Count);
            }
            device.Events.Clear();
        }

        /// <summary>A network context record of the largest layout with its size field set, as a block answers.</summary>
        static byte[] Context(uint received)
        {
            Type t = typeof(Device_t.t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn);
            object s = Activator.CreateInstance(t);
            foreach (var f in t.GetFields())
            {
                var m = f.GetCustomAttributes(typeof(System.Runtime.InteropServices.MarshalAsAttribute), false)
                    .Cast<System.Runtime.InteropServices.MarshalAsAttribute>().FirstOrDefault();
                if (f.FieldType.IsArray && m != null)
                    f.SetValue(s, Array.CreateInstance(f.FieldType.GetElementType(), m.SizeConst));
            }
            t.GetField("size").SetValue(s, (ushort)System.Runtime.InteropServices.Marshal.SizeOf(t));
            t.GetField("proto_pckt").SetValue(s, received);
            return CommonUtils.MarshallStructToArray(s);
        }

        /// <summary>
        /// Two reads of the network counters show the change in the tree, and the .xls
        /// holds each counter with its change and previous value.
        /// </summary>
        [Fact]
        public void Exchange_diagnostics_shows_counter_changes_and_saves_them_to_xls()
        {
            var device = Device_t.Instance;
            device.CbntNtwrkContexts.ClearStorage();
            using (var ctl = new ctlExchangeDiagnostics())
            {
                device.CbntNtwrkContexts.Set(new DataStorageKey(0x30), new Device_t.CbntNtwrkContext(Context(100)));
                Call(ctl, "Read_Context_Click");
                device.CbntNtwrkContexts.Set(new DataStorageKey(0x30), new Device_t.CbntNtwrkContext(Context(120)));
                Call(ctl, "Read_Context_Click");

                var tree = Get<TreeView>(ctl, "tv_cbnt_ntwrk_stat");
                Assert.Single(tree.Nodes);
                TreeNode received = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Принято пакетов");
                Assert.Equal("120 (100+20)", received.Nodes[0].Text);

                string path = Path.Combine(TempDir(), "diag.xls");
                Call(ctl, "SaveToExcel", DateTime.Now.ToShortDateString(), "10;00;00", path);
                using (var fs = File.OpenRead(path))
                {
                    var sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(fs).GetSheetAt(0);
                    Assert.Equal("Параметр", sheet.GetRow(3).GetCell(0).StringCellValue);
                    var row = Enumerable.Range(4, sheet.LastRowNum - 3).Select(i => sheet.GetRow(i))
                        .Single(r => r.GetCell(0).StringCellValue == "Принято пакетов");
                    Assert.Equal("120", row.GetCell(1).StringCellValue);
                    Assert.Equal("+20", row.GetCell(2).StringCellValue);
                    Assert.Equal("100", row.GetCell(3).StringCellValue);
                }
            }
            device.CbntNtwrkContexts.ClearStorage();
        }

        /// <summary>A .kedr2conf with a master block and an HF channel block, saved as the program saves settings.</summary>
        static string SaveConf(string dir, string name, byte txLevel)
        {
            var dev = new Device_t();
            var cnf = new DeviceConfigurator(dev);
            cnf.Create((byte)0x51);
            cnf.Create((byte)50);
            dev.BlockLoadedSettingsDict[50].SetSettingsValueFromObject(txLevel, Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1);
            var c = new DeviceContainer();
            c.GetFromDevice(dev, DeviceSerializerFlags.Settings, dev.GetActualAddrs(), null);
            c.ComputeHash();
            string path = Path.Combine(dir, name);
            c.SaveXml(path);
            return path;
        }

        /// <summary>Two settings files compared block by block and field by field.</summary>
        [Fact]
        public void Comparator_lists_blocks_and_the_fields_that_differ()
        {
            string dir = TempDir();
            string f1 = SaveConf(dir, "a.kedr2conf", 80);
            string f2 = SaveConf(dir, "b.kedr2conf", 60);
            using (var fm = new frmComparator())
            {
                fm.Show();
                Get<TextBox>(fm, "tbPath1").Text = f1;
                Get<TextBox>(fm, "tbPath2").Text = f2;
                Get<Button>(fm, "btnCompare").PerformClick();

                var tc = Get<TabControl>(fm, "tcCompare");
                Assert.Equal(3, tc.TabPages.Count);
                var blocks = (DataGridView)tc.TabPages[0].Controls[0];
                var rows = blocks.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[0].Value, r => (string)r.Cells[3].Value);
                Assert.Equal("Идентичны", rows[DevUtils.AddrToString(0x51)]);
                Assert.Equal("Отличаются", rows[DevUtils.AddrToString(50)]);

                var fields = (DataGridView)tc.TabPages.Cast<TabPage>().Single(t => t.Text == DevUtils.AddrToString(50)).Controls[0];
                var diff = fields.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Single();
                Assert.Equal("80", diff.Cells[1].Value);
                Assert.Equal("60", diff.Cells[2].Value);
            }
        }

        /// <summary>
        /// Limits edited in the list are saved to limits.xml; a byte limit out of 0..255
        /// leaves its row as it was.
        /// </summary>
        [Fact]
        public void Limits_editor_saves_edited_limits_and_skips_a_row_out_of_range()
        {
            var lim = CommClassLib.Device.DevDataTypes.SettingsLimitsManager.Instance;
            var level = Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL;
            var att = Device_t.enum_rxtx_hf_settings_identity.PRG_ATT;
            string attDef = Convert.ToByte(lim.GetDef(att)).ToString();
            bool had = File.Exists("limits.xml");
            string saved = had ? File.ReadAllText("limits.xml") : null;
            try
            {
                using (var fm = new fmLimitsEditor())
                {
                    fm.Show();
                    var lv = Get<ListView>(fm, "lvSFS");
                    Assert.Equal(6, lv.Items.Count);
                    var levelRow = lv.Items.Cast<ListViewItem>().Single(i => level.Equals(i.Tag));
                    levelRow.SubItems[1].Text = "10";
                    levelRow.SubItems[2].Text = "55";
                    levelRow.SubItems[3].Text = "90";
                    lv.Items.Cast<ListViewItem>().Single(i => att.Equals(i.Tag)).SubItems[2].Text = "300";
                    Get<Button>(fm, "button1").PerformClick();
                }
                var reread = new CommClassLib.Device.DevDataTypes.SettingsLimitsManager();
                Assert.Equal(10, Convert.ToInt32(reread.GetMin(level)));
                Assert.Equal(55, Convert.ToInt32(reread.GetDef(level)));
                Assert.Equal(90, Convert.ToInt32(reread.GetMax(level)));
                Assert.Equal(attDef, Convert.ToByte(reread.GetDef(att)).ToString());
            }
            finally
            {
                if (had) File.WriteAllText("limits.xml", saved); else File.Delete("limits.xml");
            }
        }

        /// <summary>
        /// Without a device, the main page's "Конфигуратор" link opens the dialog; one
        /// fibre channel generates; an HF channel "ПРД" and a fibre one "ПРМ" give the master, the
        /// file source, the HF and digital blocks, input, output and LPA blocks, the editor step
        /// deletes the output block (its button inside the dialog), and "Настройки" then shows the
        /// settings of the blocks left with the channel uses chosen.
        /// </summary>
        [Fact]
        public void Configurator_generates_blocks_lists_them_and_deletes_one()
        {
            var device = Device_t.Instance;
            // as a fresh start finds it: no settings read from a device by an earlier test
            device.BlockSettingsDict.Clear();
            var reg = new RegForm();
            reg.Show();
            Call(reg, "btNoDevice_Click", reg, EventArgs.Empty);
            MainForm mf = Application.OpenForms.OfType<MainForm>().Last();
            var link = Get<LinkLabel>(mf, "lblSpecConfig");
            Assert.Same(Get<Panel>(mf, "panSquirrelOfflineNoAuth"), link.Parent);
            byte[] generated = null;
            int listed = 0;
            bool inside = false;
            Exception error = null;
            using (var user = new Timer { Interval = 100 })
            {
                // plays the user in the modal dialog; a failure closes it
                user.Tick += (s, e) =>
                {
                    var fm = Application.OpenForms.OfType<Forms.Configurator.frmConfigurator>().FirstOrDefault();
                    if (fm == null)
                        return;
                    user.Stop();
                    try
                    {
                        var gen = Get<UserControl>(fm, "ctlCnfGenerator");
                        Get<NumericUpDown>(gen, "nudChannelsCount").Value = 1;
                        Get<ComboBox>(gen, "cbChannelType1").SelectedIndex = 3;     // ОВ/ЦС ПРМ
                        Call(gen, "Generate");
                        Get<NumericUpDown>(gen, "nudChannelsCount").Value = 2;
                        Get<ComboBox>(gen, "cbChannelType1").SelectedIndex = 1;     // ВЧ ПРД
                        Get<ComboBox>(gen, "cbChannelType2").SelectedIndex = 3;     // ОВ/ЦС ПРМ
                        Call(fm, "btnOK_Click", fm, EventArgs.Empty);
                        generated = device.BlockLoadedSettingsDict.Keys.OrderBy(k => k).ToArray();
                        var editor = Get<UserControl>(fm, "ctlCnfEditor");
                        var list = Get<ListBox>(editor, "lbBlocks");
                        var delete = Get<Button>(editor, "btnDelete");
                        inside = fm.ClientRectangle.Contains(fm.RectangleToClient(delete.RectangleToScreen(delete.ClientRectangle)));
                        list.SelectedIndex = list.Items.IndexOf(DevUtils.Addr2String(70));
                        delete.PerformClick();
                        listed = list.Items.Count;
                        Call(fm, "btnOK_Click", fm, EventArgs.Empty);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                        fm.Close();
                    }
                };
                user.Start();
                Call(mf, "lblSpecConfig_OnClicked", link, new LinkLabelLinkClickedEventArgs(link.Links[0]));
            }
            if (error != null)
                throw error;
            Assert.Equal(new byte[] { 50, 52, 66, 70, 74, 75, 81 }, generated);
            Assert.True(inside);
            Assert.Equal(6, listed);
            var tabs = Get<TabControl>(mf, "tabControl1");
            tabs.SelectedTab = Get<TabPage>(mf, "tabP_BlockStateShow");
            Get<TabControl>(mf, "tcSettings").SelectedTab = Get<TabPage>(mf, "tpSettingsAdv");
            var adv = Get<ctlSettingsAdv>(mf, "ctlSettingsAdv");
            Assert.Equal(new byte[] { 0, 50, 52, 66, 74, 75, 81 }, adv.Panels.Keys.OrderBy(k => k).ToArray());
            Assert.IsType<ctlSettingsAdvRxTx>(adv.Panels[50]);
            Assert.Equal("ПРД", Get<CommClassLib.Controls.FieldControlCombo>(adv.Panels[50], "fChannelType").GetValueStr());
            Assert.Equal("ПРД", device.GetActualSettings()[50].GetStringForEnum(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1)));
            // ЦКС/ЦКУ №1: канал №2 - the fibre channel's use
            Assert.Equal("Только прием", Get<CommClassLib.Controls.FieldControlCombo[]>(adv.Panels[52], "fChannelTypes")[1].GetValueStr());
            // the calibration tab's block list follows the new blocks too
            Assert.Equal(device.GetActualAddrs().OrderBy(a => a), Get<List<BlocksGroup>>(mf, "lst_block_group_hwrp").SelectMany(g => g.GetAddrLst()).OrderBy(a => a));
            StartTests.ReleaseMainForm(mf);
            reg.Dispose();
            DeviceConfigurator.Instance.Clear();
        }

        /// <summary>
        /// Scheme outputs of "save all": the executive scheme read from the device is
        /// drawn command under command into the .bmp and paged into the .pdf.
        /// </summary>
        [Fact]
        public void Save_all_writes_the_executive_scheme_as_bmp_and_pdf()
        {
            var device = Device_t.Instance;
            var rm = CommClassLib.RequestManager.RequestManager_t.Instance;
            string dir = TempDir();
            int port = StandIn.FreePort();
            var standIn = StandIn.Start(port, StandIn.FreePort());
            // nothing an earlier test queued runs before the reads
            rm.Launcher.Clear();
            try
            {
                // logged in to the stand-in, then the scheme read save-all queues last, twice ("Считать по новой")
                var read = System.Threading.Tasks.Task.Run(() =>
                {
                    Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                    Assert.True(CommClassLib.RequestManager.CommScripts.OpenSession(device.session_info, "2222").Call());
                    Assert.True(CommClassLib.RequestManager.CommScripts.ReadCommContext(0x00).Call());
                    for (int i = 0; i < 2; i++)
                    {
                        var done = new System.Threading.ManualResetEvent(false);
                        rm.Launcher.AddAction(rm, t_req_worker_handler_type.COMM_MX_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.NONE });
                        CommClassLib.RequestManager.ActionLauncher.OnEndWorkDelegate end = () => done.Set();
                        rm.Launcher.OnEndWork += end;
                        rm.Launcher.Start();
                        Assert.True(done.WaitOne(30000), "scheme read did not end");
                        rm.Launcher.OnEndWork -= end;
                    }
                });
                Assert.True(read.Wait(60000), "scheme read did not end");
                var schems = new ctlSchems();
                schems.SaveSchemToBMP(Path.Combine(dir, "s.bmp"));
                schems.SaveSchemToPDF(Path.Combine(dir, "s.pdf"));
            }
            finally
            {
                rm.Deinit();
                standIn.Kill();
            }

            // The stand-in's ERM holds three commands: each one row of the scheme control, stacked top to
            // bottom in the BMP, an image in the PDF. The first two differ only in their keys' and relay's
            // numbers, which the key and relay symbols' labels show: their pictures differ.
            Assert.Equal(3, device.ExSch.Count);
            int height = device.ExSch.Sum(c => new CommClassLib.Controls.ExSch.ctlExCommand(c).Height);
            int h = new CommClassLib.Controls.ExSch.ctlExCommand(device.ExSch[0]).Height;
            using (var bmp = new System.Drawing.Bitmap(Path.Combine(dir, "s.bmp")))
            {
                Assert.Equal(height, bmp.Height);
                Assert.Contains(Enumerable.Range(0, h * bmp.Width), i => bmp.GetPixel(i % bmp.Width, i / bmp.Width) != bmp.GetPixel(i % bmp.Width, h + i / bmp.Width));
            }
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(Path.Combine(dir, "s.pdf")))
            {
                var images = pdf.GetPages().SelectMany(p => p.GetImages()).ToList();
                Assert.Equal(device.ExSch.Count, images.Count);
                Assert.NotEqual(images[0].RawBytes.ToArray(), images[1].RawBytes.ToArray());
            }
            device.ExSch.Clear();
            device.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
        }

        /// <summary>
        /// Each file type that the actual blank's save dialog offers writes the blank: a name
        /// typed without an extension gets the chosen type's one and the file is there.
        /// </summary>
        [Fact]
        public void Actual_blank_save_writes_a_file_for_each_type_the_dialog_offers()
        {
            string dir = TempDir();
            int types = 1, type = 0;
            using (var fm = new fmActualBlank())
            using (var user = new Timer { Interval = 100 })
            {
                fm.Show();
                // plays the user in the save dialog and closes the message that follows it
                user.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        box.Close();
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                    if (dlg == null)
                        return;
                    var boxes = dlg.Controls.Cast<Control>().Where(c => c.GetType() == typeof(ComboBox)).Cast<ComboBox>().ToList();
                    ComboBox typeBox = boxes.Single(b => b.Items.Cast<object>().Any(i => i.ToString().Contains("(*.")));
                    types = typeBox.Items.Count;
                    typeBox.SelectedIndex = type;
                    boxes.Single(b => b != typeBox).Text = Path.Combine(dir, "blank" + type);
                    dlg.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                };
                user.Start();
                for (; type < types; type++)
                {
                    Call(fm, "btn_save_dev_info_Click", fm, EventArgs.Empty);
                    Assert.Single(Directory.GetFiles(dir, "blank" + type + ".*"));
                }
            }
        }

        /// <summary>
        /// The commissioning blank is written only at the factory level with the
        /// confirmation ticked, and the blank form data is remembered in blank.ini. An edited blank
        /// written to the stand-in reads back with a valid CRC.
        /// </summary>
        [Fact]
        public void Blank_write_needs_factory_level_and_confirmation_and_form_data_is_remembered()
        {
            var device = Device_t.Instance;
            var rm = CommClassLib.RequestManager.RequestManager_t.Instance;
            var level = typeof(CommClassLib.RequestManager.RequestManager_t).GetProperty("UserLevel");
            var oldLevel = rm.UserLevel;
            var oldInfo = device.dc_info;
            var oldBlank = device.cbnt_info;
            var oldSession = device.session_info;
            string ini = Path.Combine(Path.GetDirectoryName(typeof(ctlBlankGoWork).Assembly.Location), "blank.ini");
            try
            {
                var ctl = new ctlBlankGoWork();
                var confirm = Get<CheckBox>(ctl, "cbTrueRemember");
                var write = Get<Button>(ctl, "btnLoadAndLaunch");
                confirm.Checked = true;
                level.SetValue(rm, cntxt_session_state_t.t_LINK_SESSION_ADMIN);
                Assert.False(write.Enabled);
                // a device refresh keeps the level check
                device.session_info.State = (byte)cntxt_session_state_t.t_LINK_SESSION_ADMIN;
                device.cbnt_info.cbnt_num_lbl = CommonUtils.GetFixedLengthSubstring("17", 10);
                device.cbnt_info.cbnt_place_lbl = CommonUtils.GetFixedLengthSubstring("ПС", 10);
                ctl.UpdateCbntInfo();
                Assert.False(write.Enabled);
                level.SetValue(rm, cntxt_session_state_t.t_LINK_SESSION_STAFF);
                Assert.True(write.Enabled);
                confirm.Checked = false;
                Call(ctl, "btnLoadAndLaunch_Enable", ctl, EventArgs.Empty);
                Assert.False(write.Enabled);

                device.dc_info = new DataContainerStringInfo0 { SUBSTATION_Name = "ПС Северная".ToCharArray() };
                ctl.Dispose();                                          // saved when the tab goes away
                Assert.True(File.Exists(ini));
                device.dc_info = null;
                new ctlBlankGoWork().Dispose();
                Assert.Equal("ПС Северная", new string(device.dc_info.SUBSTATION_Name));

                MainWindowDeviceTests.WithCabinet("4444", port =>
                {
                    Assert.True(CommClassLib.RequestManager.CommScripts.ReadBlank(0x51).Call());
                    device.cbnt_info.cbnt_num_lbl = CommonUtils.GetFixedLengthSubstring("17", 10);
                    Assert.True(CommClassLib.RequestManager.CommScripts.WriteBlank(false).Call());
                    Assert.True(CommClassLib.RequestManager.CommScripts.ReadBlank(0x51).Call());
                    Assert.StartsWith("17", new string(device.cbnt_info.cbnt_num_lbl));
                    Assert.True(CrcTool.CheckStructCRC(device.cbnt_info));
                });
            }
            finally
            {
                level.SetValue(rm, oldLevel);
                device.dc_info = oldInfo;
                device.cbnt_info = oldBlank;
                device.session_info = oldSession;
                File.Delete(ini);
            }
        }
    }
}
