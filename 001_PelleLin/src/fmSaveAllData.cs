/*
 * Reads a full data set from the connected devices and writes the parts the user checks to files.
 * The read button starts a chain of three stages: a launcher batch of reads, then a script that
 * reads extended states and events, then a launcher batch that reads the comm matrix. Each stage
 * hooks the next one onto its own end event and unhooks itself, and only the last stage enables
 * the save button. Progress events from the request manager and the script machine drive the
 * progress bar and its caption, and view refresh events mark the stage labels. Saving copies the
 * text boxes into Device.dc_info and writes each checked list item, from index 1 to 7, into the
 * chosen directory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.ReportManager;
using CommClassLib.ViewManager;
using CommClassLib.Utils;
using CommClassLib.Scripts;

namespace PelleLin
{
    public partial class fmSaveAllData : Form
    {
        /// <summary>
        /// Shared singletons: the handlers attached to them outlive a single form unless they are
        /// removed, which is why OnDisposed exists.
        /// </summary>
        private RequestManager_t RequestManager = RequestManager_t.Instance;
        private Device_t Device = Device_t.Instance;
        private ViewManager view_manager = ViewManager.Instance;
        private ReportManager report_manager = ReportManager.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;

        /// <summary>
        /// A private instance, used only to export the scheme as PDF or BMP when items 6 and 7 are
        /// checked.
        /// </summary>
        private ctlSchems ctlSchems = new ctlSchems();

        /// <summary>
        /// Set once the form starts closing; progress updates and the script-finished callback
        /// check it, so they stop touching controls that are being torn down.
        /// </summary>
        private bool fmClosing = false;
        public fmSaveAllData()
        {
            InitializeComponent();
            Disposed += OnDisposed;
            // Each source has two handler overloads of the same name: the script machine ones take
            // event args and marshal to the UI thread with Invoke, and the request manager ones
            // take plain values and set the controls directly.
            RequestManager.OnActionProgressChanged += new RequestManager_t.OnActionProgressChangedEv(req_manager_OnActionProgressChanged);
            ScriptMachine.ProgressChanged += new ChangedEventHandler<float>(req_manager_OnActionProgressChanged);
            RequestManager.OnEndAction += new RequestManager_t.ReqManagerActionProcessEv(req_manager_OnEndAction);
            ScriptMachine.ExecutableScriptStarted += new ValueEventHandler<Script>(req_manager_OnEndAction);
            view_manager.RefreshViewDelegate += new ViewManager.OnRefreshView(RefreshView);

            label1.Text = "";
            // Saving stays off until a full read chain reaches Launcher_OnEndWork.
            btSaveToFile.Enabled = false;
            // ItemCheck fires here too, so ckBox_ItemCheck checks items 1 to 4 and also checks or
            // clears 5 to 7, depending on the address list.
            ckBoxList.SetItemChecked(0, true);

            AutoFillTb();
        }
        /// <summary>
        /// Detaches the handlers that the constructor attached, and the read chain's launcher handlers.
        /// view_manager.RefreshViewDelegate is never detached, so the view manager singleton keeps
        /// referring to this form after it closes.
        /// </summary>
        private void OnDisposed(object sender, System.EventArgs e)
        {
            RequestManager.OnActionProgressChanged -= new RequestManager_t.OnActionProgressChangedEv(req_manager_OnActionProgressChanged);
            ScriptMachine.ProgressChanged -= new ChangedEventHandler<float>(req_manager_OnActionProgressChanged);
            RequestManager.OnEndAction -= new RequestManager_t.ReqManagerActionProcessEv(req_manager_OnEndAction);
            ScriptMachine.ExecutableScriptStarted -= new ValueEventHandler<Script>(req_manager_OnEndAction);
            RequestManager.Launcher.OnEndWork -= AddActionsToLauncherGetEvents;
            RequestManager.Launcher.OnEndWork -= Launcher_OnEndWork;
        }

        private void AutoFillTb()
        {
            // When no earlier save has stored dc_info, only the fields filled later in this method
            // get text; the rest stay empty.
            DataContainerStringInfo0 info = Device.dc_info;
            if (info != null)
            {
                tbOHL_Name.Text = new string(info.OHL_Name);
                tbWrkngDraftNumber.Text = new string(info.WrkngDraftNumber);
                tbEquipmentType_Name.Text = new string(info.EquipmentType_Name);
                tbDateOfIssue.Text = new string(info.DateOfIssue);
                tbTransmissionMedium.Text = new string(info.TransmissionMedium);
                tbTransmissionBandwith.Text = new string(info.TransmissionBandwith);
                tbReceptionBandwith.Text = new string(info.ReceptionBandwith);

                tbCuratorFullNаme_Position.Text = new string(info.CuratorFullNаme_Position);
                tbCuratorDate.Text = new string(info.CuratorDate);
                tbChiefFullNаme.Text = new string(info.ChiefFullNаme);
                tbChiefDate.Text = new string(info.ChiefDate);
            }
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            tbFirmwareVersion.Text = ver.Major.ToString() + "." + ver.Minor.ToString() + "." + ver.Build.ToString();

            // Built as "surname name patronym, company" from the session's character arrays,
            // whether or not the CRC check below passes.
            tbPerformerFullNаme_Position.Text =
                CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_worker_surname) + " " +
                CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_worker_name) + " " +
                CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_worker_patronym) + ", " +
                CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_company_lbl);

            // The factory number and the installation place are taken from cbnt_info only when its
            // CRC checks out; otherwise those boxes keep whatever they held.
            if (CrcTool.CheckStructCRC(Device.cbnt_info))
            {
                tbFactoryNumber.Text = new string(Device.cbnt_info.cbnt_num_lbl);
                tbSUBSTATION_Name.Text = new string(Device.cbnt_info.cbnt_place_lbl);
            }
            // DateTime.ToString uses the current culture, so the stored fill date follows the
            // machine's format.
            tbPerformerDate.Text = DateTime.Now.ToString();
        }

        /// <summary>
        /// Ticks a stage label and turns it black when the view manager reports the matching
        /// refresh type; any other type is ignored.
        /// </summary>
        private void RefreshView(t_view_man_refresh_view_type _type)
        {
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo:
                    lbProgress1.Image = Properties.Resources.ok_cryzhik;
                    lbProgress1.ForeColor = Color.Black;
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec:
                    lbProgress5.Image = Properties.Resources.ok_cryzhik;
                    lbProgress5.ForeColor = Color.Black;
                    break;
                // All three event refresh types mark the same events label.
                case t_view_man_refresh_view_type.view_man_refresh_view_type_events:
                case t_view_man_refresh_view_type.view_man_refresh_view_type_techno_events:
                case t_view_man_refresh_view_type.view_man_refresh_view_type_operating_events:
                    lbProgress2.Image = Properties.Resources.ok_cryzhik;
                    lbProgress2.ForeColor = Color.Black;
                    break;
            }
        }

        //событие из контекста прогрессбар
        private void req_manager_OnActionProgressChanged(object sender, ChangedEventArgs<float> e)
        {
            // Invoke blocks the script machine's thread until the UI thread has applied the
            // update.
            Invoke((MethodInvoker)delegate
            {
                if (!fmClosing)
                {
                    // The progress bar keeps its default 0 to 100 range, so the value is truncated
                    // to int and a value outside that range makes the setter throw.
                    progressBar1.Value = (int)e.New;
                    label1.Text = ScriptMachine.Text;
                }
            });
        }
        /// <summary>
        /// Runs on the thread that raises the event, with no Invoke, and the caption comes from the
        /// request manager instead of the script machine.
        /// </summary>
        private void req_manager_OnActionProgressChanged(int _percent)
        {
            if (!fmClosing)
            {
                progressBar1.Value = _percent;
                label1.Text = RequestManager.CurrentProgressDesc;
            }
        }

        /// <summary>
        /// It is attached to ExecutableScriptStarted, so "Готово" appears when a script starts; the
        /// two arguments it passes are ignored by the other overload.
        /// </summary>
        private void req_manager_OnEndAction(object sender, ValueEventArgs<Script> e)
        {
            Invoke((MethodInvoker)delegate
            {
                req_manager_OnEndAction(t_request_manager_req_holder_type.NONE, t_req_worker_handler_type.DEV_SETTINGS_READ);
            });
        }
        private void req_manager_OnEndAction(t_request_manager_req_holder_type holder, t_req_worker_handler_type _action_type)
        {
            label1.Text = "Готово";
        }

        /// <summary>
        /// Does nothing when no item is checked; otherwise it builds the info block first, because
        /// both settings outputs take it as an argument.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (ckBoxList.CheckedItems.Count > 0)
            {
                DataContainerStringInfo0 info = new DataContainerStringInfo0();
                info.SUBSTATION_Name = tbSUBSTATION_Name.Text.ToCharArray();
                info.OHL_Name = tbOHL_Name.Text.ToCharArray();
                info.WrkngDraftNumber = tbWrkngDraftNumber.Text.ToCharArray();
                info.EquipmentType_Name = tbEquipmentType_Name.Text.ToCharArray();
                info.FactoryNumber = tbFactoryNumber.Text.ToCharArray();
                info.DateOfIssue = tbDateOfIssue.Text.ToCharArray();
                info.TransmissionMedium = tbTransmissionMedium.Text.ToCharArray();
                info.TransmissionBandwith = tbTransmissionBandwith.Text.ToCharArray();
                info.ReceptionBandwith = tbReceptionBandwith.Text.ToCharArray();
                info.FirmwareVersion = tbFirmwareVersion.Text.ToCharArray();

                info.PerformerFullNаme_Position = tbPerformerFullNаme_Position.Text.ToCharArray();
                info.PerformerDate = tbPerformerDate.Text.ToCharArray();
                info.CuratorFullNаme_Position = tbCuratorFullNаme_Position.Text.ToCharArray();
                info.CuratorDate = tbCuratorDate.Text.ToCharArray();
                info.ChiefFullNаme = tbChiefFullNаme.Text.ToCharArray();
                info.ChiefDate = tbChiefDate.Text.ToCharArray();

                // Storing the info block lets AutoFillTb pre-fill these boxes the next time the
                // form opens.
                Device.dc_info = info;

                // Read once and passed to both settings outputs; the events file fetches its own
                // list.
                List<byte> addrs = RequestManager.GetAddrListFromNwrkSpec();

                string d = System.DateTime.Now.ToShortDateString();
                string t = System.DateTime.Now.ToLongTimeString();
                // Colons are not allowed in Windows file names, so a time of 14:05:09 becomes
                // 14;05;09.
                t = t.Replace(':', ';');
                d = d.Replace('/', '.'); // date separator of some cultures, not allowed in file names either
                SaveFileDialog fillToSave = new SaveFileDialog();
                // Only the directory and the bare name of the chosen path are used; every output
                // prefixes the name and appends its own extension, so a name typed as "x.txt"
                // gives "Настройки x.txt.kedr2conf".
                fillToSave.FileName = "КЕДР - 2.0 № " + tbFactoryNumber.Text.Trim() + " " + tbSUBSTATION_Name.Text.Trim() + " (" + d + " " + t + ")";
                if (fillToSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = Path.GetFileName(fillToSave.FileName);
                    string pathtowrite = Path.GetDirectoryName(fillToSave.FileName);
                    try
                    {
                        // The list indexes match the item order set in the designer: 1 and 2 are
                        // settings, 3 and 4 are events, 5 to 7 are the scheme.
                        if (ckBoxList.GetItemCheckState(1) == CheckState.Checked)
                        {
                            using (DeviceDataFlow deviceDataFlow = new DeviceDataFlow())
                            {
                                var dc = new DeviceContainer();
                                dc.User = new string(Device.session_info.cbnt_worker_surname);
                                dc.SerializeTime = DateTime.Now;
                                dc.UIDs = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                                // The settings file carries field data only and is written as
                                // plain XML, while the events and scheme files go through
                                // Save2CompressedXml.
                                dc.SerializeTypes = new t_DevSerializeTypes[] { t_DevSerializeTypes.t_FIELD };
                                dc.ContainerType = t_ContainerType.t_CBNT_SAVED_STATE;
                                //датасет
                                dc.GetFromDevice(DeviceSerializerFlags.All, addrs, info);
                                dc.ComputeHash();
                                dc.SaveXml(pathtowrite + "//" + "Настройки " + fileName + ".kedr2conf");
                            }
                        }
                        if (ckBoxList.GetItemCheckState(2) == CheckState.Checked)
                        {
                            report_manager.GenerateSettings(pathtowrite + "//" + "Настройки " + fileName + ".pdf", t_dev_type.t_dev_type_cedar2, DeviceSerializerFlags.All, addrs, info);
                        }
                        if (ckBoxList.GetItemCheckState(3) == CheckState.Checked)
                        {
                            using (DeviceDataFlow deviceDataFlow = new DeviceDataFlow())
                            {
                                // Info ends up holding three entries in this order: the event
                                // structures, the transport details string (empty when there is no
                                // client or transport), and the device info array.
                                List<object> extra = new List<object>();
                                
                                extra.Add( Device.Events.ToStructArray());//получаем массив структур событий
                                extra.Add(RequestManager.Client != null && RequestManager.Client.Transport != null ? RequestManager.Client.Transport.GetDetails().ToString() : "");

                                var dc = new DeviceContainer();
                                dc.User = new string(Device.session_info.cbnt_worker_surname);
                                dc.DevType = t_cbnt_ntwrk_dev_type.ALL;
                                dc.SerializeTime = DateTime.Now;
                                dc.UIDs = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                                dc.SerializeTypes = new t_DevSerializeTypes[] { t_DevSerializeTypes.t_EVENTS_ARR };
                                dc.ContainerType = t_ContainerType.t_EVENTS;
                                DeviceSerializerFlags DATA_OPTION = DeviceSerializerFlags.FWVersions | DeviceSerializerFlags.Properties |
                                                DeviceSerializerFlags.Hardware;//флаг чтения 
                                //датасет
                                dc.GetFromDevice(DATA_OPTION, RequestManager.GetAddrListFromNwrkSpec(), null);
                                // The cast throws if GetFromDevice did not leave an object array
                                // in Info, and the catch below then reports the failure.
                                extra.Add((object[])dc.Info);
                                dc.Info = extra.ToArray();
                                // extraTypes is set after the hash is computed but before the
                                // save, which is the step that needs it.
                                dc.ComputeHash();
                                deviceDataFlow.extraTypes = Device_t.GetSupportedSerializeableTypes();
                                deviceDataFlow.Save2CompressedXml(ref dc, pathtowrite + "//" + "Журнал событий " + fileName + ".kedr2evnt", "events.xml");
                            }
                        }
                        if (ckBoxList.GetItemCheckState(4) == CheckState.Checked)
                        {
                            report_manager.GenerateFullReport2(pathtowrite + "//" + "Журнал событий " + fileName + ".pdf", t_dev_type.t_dev_type_cedar2, 
                                ReportManager.SortBy.DATE, SortOrder.Descending);
                        }

                        // The scheme outputs replace fileName with a name built from the factory
                        // number, the place and the same timestamp, so only the chosen directory
                        // carries over from the dialog.
                        if (ckBoxList.GetItemCheckState(5) == CheckState.Checked)
                        {
                            fileName = "Исполнительная схема КЕДР-2.0 №" + tbFactoryNumber.Text.Trim() + " " + tbSUBSTATION_Name.Text.Trim()
                                + " (" + d + " " + t + ").kedr2sch";
                            using (DeviceDataFlow deviceDataFlow = new DeviceDataFlow())
                            {
                                // The comm matrix is rebuilt from the current Device state through
                                // the data flow, not read from the devices here.
                                DeviceCommMx dc_commMX = new DeviceCommMx();
                                dc_commMX.CommMxFromDeviceSet(Device, deviceDataFlow);
                                CommMx commMx = new CommMx();
                                commMx.comm_mx.data = dc_commMX.comm_mx.data;

                                var dc = new DeviceContainer();
                                deviceDataFlow.extraTypes = Device_t.GetSupportedSerializeableTypes();
                                dc.SerializeTime = DateTime.Now;
                                dc.User = new string(Device.session_info.cbnt_worker_surname);// как сохранил пользователь 
                                dc.UIDs = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                                dc.DevType = t_cbnt_ntwrk_dev_type.ALL;
                                dc.ContainerType = t_ContainerType.t_COMM_MX;
                                var extra_info = new List<object>();
                                extra_info.Add(dc_commMX.comm_mx);
                                extra_info.Add(commMx.comm_mx);
                                // Info stores the matrix twice: the one built from the device and
                                // a new CommMx given the same data field.
                                dc.Info = extra_info.ToArray();
                                deviceDataFlow.Save2CompressedXml(ref dc, pathtowrite + "//" + fileName, "schem.xml");
                            }
                        }
                        if (ckBoxList.GetItemCheckState(6) == CheckState.Checked)
                        {
                            fileName = "Исполнительная схема КЕДР-2.0 №" + tbFactoryNumber.Text.Trim() + " " + tbSUBSTATION_Name.Text.Trim()
                                + " (" + d + " " + t + ").pdf";
                            ctlSchems.SaveSchemToPDF(pathtowrite + "//" + fileName);
                        }
                        if (ckBoxList.GetItemCheckState(7) == CheckState.Checked)
                        {
                            fileName = "Исполнительная схема КЕДР-2.0 №" + tbFactoryNumber.Text.Trim() + " " + tbSUBSTATION_Name.Text.Trim()
                                + " (" + d + " " + t + ").bmp";
                            ctlSchems.SaveSchemToBMP(pathtowrite + "//" + fileName);
                        }
                        MessageBox.Show("Файлы сохранены в " + pathtowrite);
                    }
                    catch
                    {
                        // Any exception stops the remaining outputs, and files written before it
                        // stay on disk; fileName names the last name assigned, which for the
                        // scheme items is the scheme name.
                        if (ckBoxList.CheckedItems.Count > 0)
                            MessageBox.Show("Попытка сохранения в файл " + fileName + " - не удалась.");
                        else
                            MessageBox.Show("Ошибка");
                    }
                }
                // Disposed whether or not the dialog was confirmed.
                fillToSave.Dispose();
            }
        }

        /// <summary>
        /// Greys out all stage labels and locks saving before the chain is started again.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            button2.Text = "Считать по новой";
            btSaveToFile.Enabled = false;
            lbProgress1.ForeColor = Color.Silver;
            lbProgress2.ForeColor = Color.Silver;
            lbProgress5.ForeColor = Color.Silver;
            AddActionsToLauncher();
        }

        private void AddActionsToLauncher()
        {
            // Stopping first drops whatever the launcher was running, so a repeated read does not
            // run alongside the previous batch.
            RequestManager.Launcher.Stop();
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_SETTINGS_READ, new object[] { t_request_manager_req_holder_type.NONE });
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES, new object[] { t_request_manager_req_holder_type.NONE });
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.NONE });
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL, new object[0]);
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ, new object[] { t_request_manager_req_holder_type.NONE });
            // Hooked before Start, so the end of this batch is caught even if it finishes quickly.
            RequestManager.Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(AddActionsToLauncherGetEvents);
            RequestManager.Launcher.Start();
        }

        private void AddActionsToLauncherGetEvents()
        {
            lbProgress1.ForeColor = Color.Green;
            // Unhooks itself first, so a later launcher run does not start the events script
            // again.
            RequestManager.Launcher.OnEndWork -= AddActionsToLauncherGetEvents;
            // the extended states (the master's goes into the settings PDF) are read with the events
            ScriptContainer script = new ScriptContainer { IgnoreStackErrors = true };
            // IgnoreStackErrors lets the events read still run if reading the extended states
            // fails.
            script.Stack.Add(CommScripts.ReadExtStates());
            script.Stack.Add(CommScripts.ReadEvents());
            script.Finished += AddActionsToLauncherGetSchem;
            ScriptMachine.Execute(script);
        }

        private void AddActionsToLauncherGetSchem(object sender, ScriptResultArgs e)
        {
            // The script machine can finish after the form is closed, and Invoke on a disposed
            // form throws.
            if (fmClosing || IsDisposed)
                return;
            this.Invoke((MethodInvoker)delegate
            {
                AddActionsToLauncherGetSchem();
            });
        }

        private void AddActionsToLauncherGetSchem()
        {
            lbProgress2.ForeColor = Color.Green;
            RequestManager.Launcher.OnEndWork -= AddActionsToLauncherGetSchem;
            // Stops the launcher again before queuing the comm matrix read as a batch of its own.
            RequestManager.Launcher.Stop();
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.COMM_MX_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.NONE });
            RequestManager.Launcher.Start();
            // Hooked only after Start here, unlike the first stage.
            RequestManager.Launcher.OnEndWork += Launcher_OnEndWork;
        }

        /// <summary>
        /// Last stage of the read chain: it unhooks itself and unlocks saving, and it marks the
        /// scheme label green only when the address list for the ERM type is not empty.
        /// </summary>
        private void Launcher_OnEndWork()
        {
            if (RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM).Count >= 1)
            {
                lbProgress5.ForeColor = Color.Green;
            }
            else
            {
                lbProgress5.ForeColor = Color.DimGray;
            }
            RequestManager.Launcher.OnEndWork -= Launcher_OnEndWork;
            btSaveToFile.Enabled = true;
        }

        private void fmSaveAllData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only raises the flag; the handlers on the shared singletons are removed later, in
            // OnDisposed.
            fmClosing = true;
        }

        /// <summary>
        /// ItemCheck fires before the new state is stored, so e.CurrentValue still holds the old
        /// state and the state of the clicked item is applied after this handler returns.
        /// </summary>
        private void ckBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.Index == 0)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    ckBoxList.SetItemChecked(1, true);
                    ckBoxList.SetItemChecked(2, true);
                    ckBoxList.SetItemChecked(3, true);
                    ckBoxList.SetItemChecked(4, true);
                    // Scheme items are checked only when the address list for the ERM type is not
                    // empty; otherwise "Все" clears them.
                    if (RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM).Count >= 1)
                    {
                        ckBoxList.SetItemChecked(5, true);
                        ckBoxList.SetItemChecked(6, true);
                        ckBoxList.SetItemChecked(7, true);
                    }
                    else
                    {
                        ckBoxList.SetItemChecked(5, false);
                        ckBoxList.SetItemChecked(6, false);
                        ckBoxList.SetItemChecked(7, false);
                    }
                }
                // Clears everything only on a direct change from Checked to Unchecked; a change
                // from Indeterminate to Unchecked skips this branch.
                if ((e.CurrentValue == CheckState.Checked) && (e.NewValue == CheckState.Unchecked))
                {
                    ckBoxList.SetItemChecked(1, false);
                    ckBoxList.SetItemChecked(2, false);
                    ckBoxList.SetItemChecked(3, false);
                    ckBoxList.SetItemChecked(4, false);
                    ckBoxList.SetItemChecked(5, false);
                    ckBoxList.SetItemChecked(6, false);
                    ckBoxList.SetItemChecked(7, false);
                }

            }
            else
            {
                if (e.NewValue == CheckState.Unchecked)
                {
                    // Passing through Indeterminate makes the nested ItemCheck for item 0 go from
                    // Indeterminate to Unchecked, so the clear-all branch above is skipped and
                    // only "Все" loses its check.
                    ckBoxList.SetItemCheckState(0,CheckState.Indeterminate);
                    ckBoxList.SetItemChecked(0, false);
                }
            }
        }
    }
}
