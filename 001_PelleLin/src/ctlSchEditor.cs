/*
 * Keeps the device's command list Device.ExSch, the drawing control ctlExSch and four grids in
 * step: commands, the selected command's allow keys and relays, and the selected relay's base
 * keys. Selecting a command fills the allow-key and relay grids, and selecting a relay fills the
 * base-key grid. Each edit changes the shared ExCommand, ExRelay or ExKey object in place and then
 * asks ctlExSch to redraw. The schematic comes from a file or a device read script, and can be
 * saved as a container file, PDF, BMP or DXF. Singleton request, script and device objects raise
 * events that handlers marshal onto the UI thread with Invoke before touching controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Containers;
using System.IO;
using CommClassLib.Scripts;
using CommClassLib.Controls.ExSch;
using CommClassLib.Utils.Observable;
using CommClassLib.RequestManager;
using System.Security.Principal;
using CommClassLib.ReportManager;
using CommClassLib.dxf_export;
using System.Drawing.Drawing2D;
using CommClassLib.Utils;

namespace PelleLin
{
    public partial class ctlSchEditor : UserControl
    {
        public ctlSchEditor()
        {
            // Controls must exist before any handler is attached. ctlExSch.Commands must be
            // created before the script-finish handlers are subscribed, because they call AddRange
            // on it and the designer leaves it null.
            InitializeComponent();
            
            //настройка кнопок чтения и сохранения
            btnLoad.Click += btnLoad_Click;
            btnSave.Click += btnSave_Click;
            //настройка кнопок записи и считывания с прибора
            btnDevRead.Click += btnDevRead_Click;
            btnDevWrite.Click += btnDevWrite_Click;
            ReqManager.From2deviceReqLoginInfoWritedDelegate += btnReadWrite_Enabled;
            ReqManager.ConnectionChanged += btnReadWrite_Enabled;
            ScriptMachine.ScriptFinished += btnReadWrite_Enabled;
            // Sets the device buttons once at start, because the subscribed events may not fire
            // before the control is first shown.
            btnReadWrite_Enabled();

            //анимация схемы
            ctlExSch.Commands = new ObservableList<ExCommand>();
            // A signature-27 script clears the drawing when it starts and refills it when it
            // finishes, so a repeated read replaces the commands instead of adding to them.
            ScriptMachine.ExecutableScriptFinished += ctlExSch_Fill;
            ScriptMachine.ExecutableScriptStarted += ctlExSch_Clear;

            //анимация команд
            btnCommandCreate.Click += btnCommandCreate_Click;
            btnCommandDelete.Click += btnCommandDelete_Click;
            // Clears and refills the command grid in the same pattern as the drawing, so rows and
            // drawing stay in the same order.
            ScriptMachine.ExecutableScriptStarted += dgvCommands_Clear;
            ScriptMachine.ExecutableScriptFinished += dgvCommands_Fill;
            dgvCommands.CellClick += dgvCommands_CellClick;

            //анимация разрешающих ключей
            dgvCommands.SelectionChanged += btnAllowKeysLogic_Refresh;
            btnAllowKeysLogic.Click += btnAllowKeysLogic_Click;
            dgvCommands.SelectionChanged += dgvAllowKeys_Refill;
            dgvAllowKeys.CellClick += dgvAllowKeys_CellClick;
            btnAllowKeysEdit.Click += btnAllowKeysEdit_Click;

            //анимация реле
            btnRelayCreate.Click += btnRelayCreate_Click;
            btnRelayDelete.Click += btnRelayDelete_Click;
            dgvCommands.SelectionChanged += dgvRelays_Refill;
            dgvRelays.CellClick += dgvRelays_CellClick;
            // A change of the selected relay relabels its logic button and rebuilds the base-key
            // grid.
            dgvRelays.SelectionChanged += btnBaseKeysLogic_Refresh;
            btnBaseKeysLogic.Click += btnBaseKeysLogic_Click;
            dgvRelays.SelectionChanged += dgvBaseKeys_Refill;
            dgvBaseKeys.CellClick += dgvBaseKeys_CellClick;
            btnBaseKeysEdit.Click += btnBaseKeysEdit_Click;

            //анимация блокировки меню
            ParentChanged += ctlSchEditor_AllowRefresh;
            // Button enabling is recomputed when the parent changes, when the user level changes,
            // and when the selection in either grid changes.
            ReqManager.UserLevelChanged += ctlSchEditor_AllowRefresh;
            dgvCommands.SelectionChanged += ctlSchEditor_AllowRefresh;
            dgvRelays.SelectionChanged += ctlSchEditor_AllowRefresh;

            //очистка схемы, если произошло подключение к прибору
            ReqManager.ConnectionChanged += Clear_OnConnectionChanged;
        }

        /// <summary>
        /// Singletons shared with the rest of the program; their events drive most of this control.
        /// </summary>
        Device_t Device = Device_t.Instance;
        RequestManager_t ReqManager = RequestManager_t.Instance;
        ScriptMachine ScriptMachine = CommClassLib.Scripts.ScriptMachine.Instance;
        /// <summary>
        /// One exporter instance is reused for every DXF save.
        /// </summary>
        lazy_dxf_export DxfExporter = new lazy_dxf_export();
        /// <summary>
        /// Map each model object back to its grid row. Each Refresh method looks up its row here,
        /// so an object must be registered before its Refresh is called, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<ExCommand, DataGridViewRow> dgvCommandsRows = new Dictionary<ExCommand, DataGridViewRow>();
        private Dictionary<ExKey, DataGridViewRow> dgvAllowKeysRows = new Dictionary<ExKey, DataGridViewRow>();
        private Dictionary<ExRelay, DataGridViewRow> dgvRelaysRows = new Dictionary<ExRelay, DataGridViewRow>();
        private Dictionary<ExKey, DataGridViewRow> dgvBaseKeysRows = new Dictionary<ExKey, DataGridViewRow>();

        /// <summary>
        /// Loads a schematic container from disk into the device model, then rebuilds the drawing
        /// and the command grid from Device.ExSch. The rebuild also runs when the dialog is
        /// cancelled, and then it just redisplays the current Device.ExSch.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                using (new DeviceDataFlow())
                {
                    DeviceContainer cntr = new DeviceContainer();

                    // The open dialog offers .kedr2sch files and .zip files.
                    ofd.Filter = @"kedr2sch (*.kedr2sch)|*.kedr2sch|zip (*.zip)|*.zip";
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        cntr.LoadXml(ofd.FileName);
                        // Info is read as an object array; an empty array skips the update and
                        // leaves Device.ExSch as it was.
                        if (((object[])cntr.Info).Length != 0)
                        {
                            //обновление UID (они менялись с версии 1.04)
                            Device_t.DevID[] devs = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                            // Only these three serialized types are copied from the file into the
                            // device model, matched against the current device UIDs.
                            List<Type> supp = new List<Type>();
                            supp.Add(typeof(Device_t.t_erm_pa_comm_mx_v2_struct[][]));
                            supp.Add(typeof(DeviceCommMx.CommMxByteArray));
                            supp.Add(typeof(CommMx.Mx));
                            Device.SetSupportedSerializeableFields(ref cntr.Info, supp.ToArray(), devs);

                            // Runs after the fields are set, so it works on the data just loaded.
                            Device.ExSch_FromCommMx();

                            // The hint label shows the chosen file name and the container's stored
                            // time on a second line.
                            lblHint.Text = "Имя файла: " + ofd.SafeFileName;
                            lblHint.Text += "\nДата последнего изменения: " + cntr.SerializeTime;
                        }
                    }
                }

                //анимация схемы
                this.Invoke(new MethodInvoker(() =>
                {
                    // Clears before adding, so loading twice does not duplicate the commands in
                    // the drawing.
                    ctlExSch.Commands.Clear();
                    ctlExSch.Commands.AddRange(Device.ExSch);
                }));

                //анимация команд
                this.Invoke(new MethodInvoker(() =>
                {
                    // Deselects before clearing, so SelectionChanged handlers see no selection and
                    // empty the dependent grids. The loop ends because each pass removes one entry
                    // from SelectedRows.
                    while (dgvCommands.SelectedRows.Count > 0)
                    {
                        dgvCommands.SelectedRows[0].Selected = false;
                    }
                    dgvCommandsRows.Clear();
                    dgvCommands.Rows.Clear();
                    if (Device.ExSch.Count > 0)
                    {
                        // Inserts all rows at once, then tags row i with command i. For example, 3
                        // commands give rows 0 to 2 tagged with ExSch[0] to ExSch[2], so grid
                        // order matches model order.
                        dgvCommands.Rows.Insert(0, Device.ExSch.Count);
                        for (int i = 0; i < Device.ExSch.Count; i++)
                        {
                            ExCommand cmd = Device.ExSch[i];
                            DataGridViewRow row = dgvCommands.Rows[i];
                            row.Selected = false;
                            row.Tag = cmd;
                            dgvCommandsRows[cmd] = row;
                            this.dgvCommands_Refresh(cmd);
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Suggests a file name built from the two label char arrays in Device.cbnt_info, then
        /// picks the writer from the file extension. An extension that matches none of the four
        /// branches writes nothing.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                String num = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_num_lbl);
                String place = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_place_lbl);
                sfd.FileName = "Исполнительная схема КЕДР-2.0 №" + num + " " + place;
                sfd.Filter = @"kedr2sch (*.kedr2sch)|*.kedr2sch| PDF (*.pdf)|*.pdf|BMP (*.bmp)|*.bmp|DXF (*.dxf)|*.dxf";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    String ext = Path.GetExtension(sfd.FileName);
                    // Lower-casing lets an extension such as ".PDF" reach the same branch as
                    // ".pdf".
                    ext = ext.ToLower();

                    if(ext == ".pdf")
                    {
                        btnSave_ToPDF(sfd.FileName);
                        return;
                    }
                    else if(ext == ".bmp")
                    {
                        btnSave_ToBMP(sfd.FileName);
                        return;
                    }
                    else if(ext == ".kedr2sch")
                    {
                        btnSave_ToXML(sfd);
                        return;
                    }else if(ext == ".dxf")
                    {
                        btnSave_ToDXF(sfd.FileName);
                        return;
                    }

                }
            }
        }

        private void btnSave_ToPDF(String filename)
        {
            // ctlExSch supplies the page bitmaps, and ReportManager writes them to the PDF.
            ReportManager.Instance.SaveSch2Pdf(filename, ctlExSch.GetBitmapsLst());
        }

        /// <summary>
        /// Draws each page control to its own bitmap and stacks the pages top to bottom into one
        /// image. Width is the widest page and height is the sum of the heights. For example, pages
        /// of 800x300 and 600x200 give an 800x500 image, with the narrower page left-aligned and
        /// the area to its right not drawn over.
        /// </summary>
        private void btnSave_ToBMP(String filename)
        {
            List<Bitmap> schsBitmapsLst = new List<Bitmap>();

            // Pages are taken from the children of ctlExSch.Controls[1], so this depends on the
            // child order of that control.
            foreach (var control in ctlExSch.Controls[1].Controls)
            {
                System.Windows.Forms.Control c2 = (System.Windows.Forms.Control)control;
                Bitmap sourceBitmap = new Bitmap(c2.Width, c2.Height);
                c2.DrawToBitmap(sourceBitmap, new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height));
                schsBitmapsLst.Add(sourceBitmap);
            }

            // With no pages nothing is written, because a Bitmap of zero width or height cannot be
            // created.
            if (schsBitmapsLst.Count > 0)
            {
                int maxWidth = 0;
                int totalHeight = 0;

                for (int i = 0; i < schsBitmapsLst.Count; i++)
                {
                    Bitmap bitmap = schsBitmapsLst[i];
                    if (maxWidth < bitmap.Width) maxWidth = bitmap.Width;
                    totalHeight += bitmap.Height;
                }

                Bitmap finalBitmap = new Bitmap(maxWidth, totalHeight);
                int height = 0;
                Graphics g = Graphics.FromImage(finalBitmap);
                for (int i = 0; i < schsBitmapsLst.Count; i++)
                {
                    Bitmap bitmap = schsBitmapsLst[i];
                    // Each page is drawn at x 0 and at the running height, so it starts right
                    // below the previous one.
                    g.DrawImage(bitmap, 0, height);
                    height += bitmap.Height;
                }

                finalBitmap.Save(filename);
            }
        }
            /// <summary>
            /// Builds a full 12 by 64 matrix for the container file. Each cell first gets a default
            /// entry with its own priority and CRC, and the cells used by Device.ExSch commands are
            /// then overwritten with the command bytes and checksummed again. The matrix is saved
            /// twice in the container.
            /// </summary>
            private void btnSave_ToXML(SaveFileDialog dlg)
        {
            //создание комм. матрицы для прибора
            byte priority = 0;
            Device_t.t_erm_pa_comm_mx_v2_struct[][] dataMx = new Device_t.t_erm_pa_comm_mx_v2_struct[12][];
            for (int i = 0; i < dataMx.Length; i++)
            {
                dataMx[i] = new Device_t.t_erm_pa_comm_mx_v2_struct[64];
                for (int j = 0; j < dataMx[i].Length; j++)
                {
                    // The element is filled in a local and stored back into the array once its CRC
                    // is set.
                    Device_t.t_erm_pa_comm_mx_v2_struct comm_elem = dataMx[i][j];
                    comm_elem.sw_str = new byte[62 + 4]; //62 байта ключи команды, 4 байта признак отсутствия разрешающих ключей
                    comm_elem.sw_str[0] = 255;
                    comm_elem.priority = priority++;
                    // CRC16 covers the marshalled struct minus its last two bytes. The same trim
                    // is repeated when a command overwrites the cell.
                    byte[] data = CommonUtils.MarshallStructToArray(comm_elem);
                    Array.Resize(ref data, data.Length - 2);
                    comm_elem.crc = (ushort)CrcTool.CRC16ArrTable(data, data.Length);
                    dataMx[i][j] = comm_elem;
                }
            }
            // Module and Num choose the cell: Module 18, Num 1 maps to dataMx[0][0], and Module
            // 29, Num 64 maps to dataMx[11][63]. A value outside those ranges throws
            // IndexOutOfRangeException.
            for (int l = 0; l < Device.ExSch.Count; l++)
            {
                ExCommand excmd = Device.ExSch[l];
                int i = excmd.Module - 18;
                int j = excmd.Num - 1;
                // The command's own bytes replace the default sw_str, so the CRC has to be
                // recomputed afterwards.
                byte[] sw_str = excmd.ToBytes();
                dataMx[i][j].sw_str = sw_str;
                byte[] data = CommonUtils.MarshallStructToArray(dataMx[i][j]);
                Array.Resize(ref data, data.Length - 2);
                dataMx[i][j].crc = (ushort)CrcTool.CRC16ArrTable(data, data.Length);
            }
            //создание комм. матрицы прибора для проверки
            CommMx cmd_mx1 = new CommMx();
            cmd_mx1.comm_mx.data = dataMx;
            CommMx cmd_mx2 = new CommMx();
            // cmd_mx2 is given the same array reference as cmd_mx1, not a copy.
            cmd_mx2.comm_mx.data = cmd_mx1.comm_mx.data;

            using (DeviceDataFlow ddf = new DeviceDataFlow())
            {
                DeviceContainer cntr = new DeviceContainer();

                // Container metadata is filled in before SaveSCH2CompressedXml, which receives the
                // save dialog itself.
                ddf.extraTypes = Device_t.GetSupportedSerializeableTypes();
                cntr.SerializeTime = DateTime.Now;
                // new string over the char array keeps every character of the array, padding
                // included.
                cntr.User = new string(Device.session_info.cbnt_worker_surname);
                cntr.UIDs = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                cntr.DevType = t_cbnt_ntwrk_dev_type.ALL;
                cntr.ContainerType = t_ContainerType.t_COMM_MX;
                List<object> comms = new List<object>();
                comms.Add(cmd_mx1.comm_mx);
                comms.Add(cmd_mx2.comm_mx);
                cntr.Info = comms.ToArray();
                ddf.SaveSCH2CompressedXml(ref cntr, dlg);
            }
        }

        /// <summary>
        /// Turns each command into a DXF_export_Subbox and stacks the boxes along Y. It then
        /// gathers their entities in ExSch order, numbers them, and writes the file through the
        /// shared exporter.
        /// </summary>
        private void btnSave_ToDXF(String filename)
        {
            List<DXF_export_Subbox> subboxes = new List<DXF_export_Subbox>();



            List<DXF_entity> entities = new List<DXF_entity>();


            int descr_counter = 100; // не важно, нужно лишь отличие каждого объекта друг от друга
            

            // A single digitisations list is passed to every subbox, so all boxes share it.
            List<String> digitisations = new List<String>();

            for (int i = 0; i < Device.ExSch.Count; i++) //формируем лист контейнеров схем
            {
                DXF_export_Subbox subbox = new DXF_export_Subbox();
                subbox.SetSch(
                    Device.ExSch[i],
                    10,
                    digitisations
                    );
                subboxes.Add(subbox);
            }



            if (subboxes.Count > 0)
            {
                // The last command sits at Y 0, and each earlier box gets the next box's Y plus
                // that box's height. For example, heights 50, 40 and 30 put box 2 at 0, box 1 at
                // 30 and box 0 at 70. X is never set here.
                subboxes[subboxes.Count - 1].Location = new PointF(0, 0);
                for (int i = subboxes.Count - 2; i > -1; i--) //получение координат для схем
                {
                    DXF_export_Subbox sb_prev = subboxes[i + 1];
                    subboxes[i].Location.Y = sb_prev.Location.Y + sb_prev.Height;
                }
            }
            entities.Clear();
            for (int i = 0; i < subboxes.Count; i++) //получение кортежей 
            {

                // Each box produces its entities at its own location, so the list keeps ExSch
                // order.
                List<DXF_entity> subboxes_entities_list = subboxes[i].GetSchEntitiesLst(subboxes[i].Location);
                entities.AddRange(subboxes_entities_list);
            }
            // присвоение индентификаторов
            descr_counter = 1000;
            for (int i = 0; i < entities.Count; i++)
            {
                entities[i].SetDescriptor(descr_counter++);
            }
            //запись данных в файл
            DxfExporter.SetEntitiesLst(entities);
            DxfExporter.lazy_dxf_save(filename);
        }

        /// <summary>
        /// Needs a Good connection. The read script is queued only when ShowBreakDialog returns
        /// true; otherwise the user is told the device is not connected.
        /// </summary>
        private void btnDevRead_Click(object sender, EventArgs e)
        {
            if (ReqManager.Connection == t_ConnectionStat.Good)
            {
                if (ScriptMachine.ShowBreakDialog())
                    ScriptMachine.Queue(CommScripts.ReadExSch());
            }
            else
            {
                MessageBox.Show("Недоступно без подключения к устройству.");
            }
        }

        /// <summary>
        /// Needs a Good connection and session State above 3. A read is queued right after the
        /// write, in that order.
        /// </summary>
        private void btnDevWrite_Click(object sender, EventArgs e)
        {
            if (ReqManager.Connection == t_ConnectionStat.Good)
            {
                if (Device.session_info.State > 3)
                {
                    if (ScriptMachine.ShowBreakDialog())
                    {
                        ScriptMachine.Queue(CommScripts.WriteExSch());
                        ScriptMachine.Queue(CommScripts.ReadExSch());
                    }
                }
                else
                {
                    MessageBox.Show("Недоступно с вашим уровнем доступа.");
                }
            }
            else
            {
                MessageBox.Show("Недоступно без подключения к устройству.");
            }
        }

        /// <summary>
        /// Read needs only a Good connection. Write also needs session State above 3 and not equal
        /// to 255. ctlSchEditor_AllowRefresh also sets both buttons, from ReqManager.UserLevel, so
        /// the state shown comes from whichever of the two ran last.
        /// </summary>
        private void btnReadWrite_Enabled()
        {
            int user_level = Device.session_info.State;
            t_ConnectionStat conn_stat = ReqManager.Connection;

            btnDevRead.Enabled = (conn_stat == t_ConnectionStat.Good);
            btnDevWrite.Enabled = (conn_stat == t_ConnectionStat.Good) && (user_level != 255) && (user_level > 3);

        }

        /// <summary>
        /// These overloads exist to match each event's delegate signature. All of them end in the
        /// parameterless version, marshalled onto the UI thread when the event is raised from
        /// another thread.
        /// </summary>
        private void btnReadWrite_Enabled(t_request_manager_req_holder_type holder)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    btnReadWrite_Enabled();
                }));
                return;
            }
            btnReadWrite_Enabled();
        }

        private void btnReadWrite_Enabled(Object sender, ChangedEventArgs<t_ConnectionStat> e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    btnReadWrite_Enabled();
                }));
                return;
            }
            btnReadWrite_Enabled();
        }

        private void btnReadWrite_Enabled(Object sender, ValueEventArgs<Script> e)
        {
            uint sig = e.Value.Signature;
            // Only scripts with signatures 69 or 70 refresh the buttons; any other script is
            // ignored.
            if (sig == 69 || sig == 70)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        btnReadWrite_Enabled();
                    }));
                    return;
                }
                btnReadWrite_Enabled();
            }
        }

        private void dgvCommands_Fill(Object sender, ValueEventArgs<Script> e)
        {
            // Only a signature-27 script fills the grid. dgvCommands_Clear emptied the grid when
            // that script started, so rows are inserted into an empty grid and tagged as in
            // btnLoad_Click. Invoke blocks the script's thread until the UI is filled.
            if (e.Value.Signature == 27)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    if (Device.ExSch.Count > 0)
                    {
                        dgvCommands.Rows.Insert(0, Device.ExSch.Count);
                        for (int i = 0; i < Device.ExSch.Count; i++)
                        {
                            ExCommand cmd = Device.ExSch[i];
                            DataGridViewRow row = dgvCommands.Rows[i];
                            row.Selected = false;
                            row.Tag = cmd;
                            dgvCommandsRows[cmd] = row;
                            this.dgvCommands_Refresh(cmd);
                        }
                    }
                }));
            }
        }

        private void dgvCommands_Clear(Object sender, ValueEventArgs<Script> e)
        {
            if (e.Value.Signature == 27)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    while (dgvCommands.SelectedRows.Count > 0)
                    {
                        dgvCommands.SelectedRows[0].Selected = false;
                    }
                    dgvCommandsRows.Clear();
                    dgvCommands.Rows.Clear();
                }));
            }
        }

        /// <summary>
        /// Returns the Tag of the first selected row, or null when nothing is selected. Every
        /// editing handler uses this as the current command.
        /// </summary>
        private ExCommand dgvCommands_GetCommand()
        {
            ExCommand excmd = null;
            if (dgvCommands.SelectedRows.Count > 0)
            {
                excmd = (ExCommand)dgvCommands.SelectedRows[0].Tag;
            }
            return excmd;
        }

        /// <summary>
        /// Writes the command name, and shows the inverted label in the button cell or empty text
        /// when the command is not inverted.
        /// </summary>
        private void dgvCommands_Refresh(ExCommand cmd)
        {
            DataGridViewRow row = dgvCommandsRows[cmd];
            ((DataGridViewTextBoxCell)row.Cells[0]).Value = cmd.Name;
            ((DataGridViewButtonCell)row.Cells[1]).Value = (cmd.Inverted) ? "Инвертирован" : "";
        }

        private void ctlExSch_Fill(Object sender, ValueEventArgs<Script> e)
        {
            if (e.Value.Signature == 27)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Appends instead of replacing, relying on ctlExSch_Clear having emptied the
                    // list when the same script started.
                    ctlExSch.Commands.AddRange(Device.ExSch);
                }));
            }
        }

        private void ctlExSch_Clear(Object sender, ValueEventArgs<Script> e)
        {
            if (e.Value.Signature == 27)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    ctlExSch.Commands.Clear();
                }));
            }
        }

        /// <summary>
        /// Removes the row of o and inserts a row for n at index i. Passing only n adds a row, and
        /// passing only o deletes one. i must be a valid insert position, from 0 to the current row
        /// count.
        /// </summary>
        private void dgvCommands_Refill(int i, ExCommand o, ExCommand n)
        {

            if (o != null)
            {
                DataGridViewRow row = dgvCommandsRows[o];
                dgvCommandsRows.Remove(o);
                dgvCommands.Rows.Remove(row);
            }
            if (n != null)
            {
                dgvCommands.Rows.Insert(i, 1);
                DataGridViewRow row = dgvCommands.Rows[i];
                row.Selected = false;
                row.Tag = n;
                dgvCommandsRows[n] = row;
                dgvCommands_Refresh(n);
            }
        }

        private void dgvCommands_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            // Only the button column toggles; a RowIndex of -1 is the header. Flipping Inverted
            // changes the shared command object, so the row and the drawing are both refreshed
            // from it.
            if (e.ColumnIndex == this.clmCommandInverted.Index && e.RowIndex >= 0)
            {
                ExCommand cmd = (ExCommand)dgvCommands.Rows[e.RowIndex].Tag;
                cmd.Inverted = !cmd.Inverted;
                dgvCommands_Refresh(cmd);
                ctlExSch.Refill(cmd);
            }
        }

        private void btnCommandCreate_Click(Object sender, EventArgs e)
        {
            // Addresses for the new command come from the ERM entries of the network spec, or from
            // the device model when there is no connection. On OK the command is appended to the
            // model, the drawing list and the grid at the same index.
            List<byte> addrs = ReqManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
            if (ReqManager.Connection == t_ConnectionStat.No)
                addrs = Device.GetAddrsByTypeAll(t_cbnt_ntwrk_dev_type.ERM);

            ExCommand new_cmd = new ExCommand();
            ctlSchEditorCmd diag = new ctlSchEditorCmd(new_cmd, addrs.ToArray());
            if (diag.ShowDialog(this) == DialogResult.OK)
            {
                Device.ExSch.Add(new_cmd);
                ctlExSch.Commands.Add(new_cmd);
                dgvCommands_Refill(Device.ExSch.Count - 1, null, new_cmd);
                ctlExSch.Refill();
            }
        }

        private void btnCommandDelete_Click(Object sender, EventArgs e)
        {
            ExCommand excmd = dgvCommands_GetCommand();
            // The index found in Device.ExSch is used for the drawing list and the grid as well,
            // which relies on all three keeping the same order. With nothing selected,
            // IndexOf(null) returns -1 unless the list holds a null, and nothing happens.
            int ind = Device.ExSch.IndexOf(excmd);
            if (ind > -1)
            {
                Device.ExSch.RemoveAt(ind);
                ctlExSch.Commands.RemoveAt(ind);
                dgvCommands_Refill(ind, excmd, null);
                ctlExSch.Refill();
            }
        }

        /// <summary>
        /// And shows И and Or shows ИЛИ. Any other value, or no selected command, leaves the button
        /// text empty.
        /// </summary>
        private void btnAllowKeysLogic_Refresh()
        {
            String text = "";
            ExCommand cmd = dgvCommands_GetCommand();
            if (cmd != null)
            {
                if (cmd.Logic == LogicTypes.And)
                {
                    text = "И";
                }
                else if (cmd.Logic == LogicTypes.Or)
                {
                    text = "ИЛИ";
                }
            }
            this.btnAllowKeysLogic.Text = text;
        }

        private void btnAllowKeysLogic_Refresh(Object sender, EventArgs e)
        {
            btnAllowKeysLogic_Refresh();
        }

        /// <summary>
        /// Toggles between And and Or; any other value becomes Or. The label is refreshed even when
        /// no command is selected.
        /// </summary>
        private void btnAllowKeysLogic_Click(Object sender, EventArgs e)
        {
            ExCommand cmd = dgvCommands_GetCommand();
            if (cmd != null)
            {
                if (cmd.Logic == LogicTypes.And)
                {
                    cmd.Logic = LogicTypes.Or;
                }
                else if (cmd.Logic == LogicTypes.Or)
                {
                    cmd.Logic = LogicTypes.And;
                }
                else
                {
                    cmd.Logic = LogicTypes.Or;
                }
                ctlExSch.Refill(cmd);
            }
            btnAllowKeysLogic_Refresh();
        }

        /// <summary>
        /// Keys are shown one-based, so Num 0 shows 1. The button cell shows Замкнут when Inverted
        /// is set and Разомкнут otherwise.
        /// </summary>
        private void dgvAllowKeys_Refresh(ExKey key)
        {
            DataGridViewRow row = this.dgvAllowKeysRows[key];
            ((DataGridViewTextBoxCell)row.Cells[0]).Value = (key.Num + 1).ToString();
            ((DataGridViewButtonCell)row.Cells[1]).Value = (key.Inverted) ? "Замкнут" : "Разомкнут";
        }

        /// <summary>
        /// Rebuilds the grid from cmd.Keys, then sorts by the name column. That column holds text,
        /// so the sort compares strings, which matches numeric order only for up to 9 keys.
        /// </summary>
        private void dgvAllowKeys_Refill(ExCommand cmd)
        {
            dgvAllowKeys.Rows.Clear();
            dgvAllowKeysRows.Clear();
            if (cmd != null)
            {
                for (int i = 0; i < cmd.Keys.Count; i++)
                {
                    ExKey key = cmd.Keys[i];
                    dgvAllowKeys.Rows.Insert(i, 1);
                    DataGridViewRow row = dgvAllowKeys.Rows[i];
                    row.Selected = false;
                    row.Tag = key;
                    dgvAllowKeysRows[key] = row;
                    dgvAllowKeys_Refresh(key);
                }
            }
            dgvAllowKeys.Sort(this.colAllowName, ListSortDirection.Ascending);
        }

        private void dgvAllowKeys_Refill(Object sender, EventArgs e)
        {
            ExCommand cmd = dgvCommands_GetCommand();
            dgvAllowKeys_Refill(cmd);
        }

        private void dgvAllowKeys_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            // Toggles the key of the clicked row, then redraws the selected command.
            if (e.ColumnIndex == colAllowInverted.Index && e.RowIndex >= 0)
            {
                ExKey key = (ExKey)dgvAllowKeys.Rows[e.RowIndex].Tag;
                key.Inverted = !key.Inverted;
                dgvAllowKeys_Refresh(key);
                ExCommand cmd = dgvCommands_GetCommand();
                ctlExSch.Refill(cmd);
            }
        }

        /// <summary>
        /// Opens the key picker with the command's current keys. keysCnt is the number of MM
        /// addresses in the network spec, or 8 when there is no connection.
        /// </summary>
        private void btnAllowKeysEdit_Click(Object sender, EventArgs e)
        {
            ExCommand cmd = dgvCommands_GetCommand();

            int keysCnt = ReqManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.MM).Count;
            if (ReqManager.Connection == t_ConnectionStat.No)
                keysCnt = 8;

            using (ctlSchEditorKeys ctlKeys = new ctlSchEditorKeys(keysCnt, cmd.Keys.ToArray()))
            {
                if (ctlKeys.ShowDialog(this) == DialogResult.OK)
                {
                    int[] nums = ctlKeys.SelectedKeys.ToArray();
                    // delKeys starts with every current key and loses each picked number, so only
                    // unpicked keys remain to remove. Kept keys stay the same objects with their
                    // Inverted value. For example, keys 0 and 2 with picks 2 and 3 gives 3 added,
                    // 0 removed and a result of 2, 3.
                    List<ExKey> delKeys = new List<ExKey>(cmd.Keys.ToArray());
                    foreach (int key in nums)
                    {
                        if (!cmd.Keys.Exists((itm) =>
                        {
                            return itm.Num == key;
                        }))
                        {
                            cmd.Keys.Add(new ExKey(key));
                        }
                        delKeys.RemoveAll((x) =>
                        {
                            return x.Num == key;
                        });
                    }
                    foreach (ExKey key in delKeys)
                    {
                        cmd.Keys.Remove(key);
                    }
                    cmd.Keys.Sort((x, y) =>
                    {
                        return x.Num.CompareTo(y.Num);
                    });
                    dgvAllowKeys_Refill(cmd);
                    ctlExSch.Refill(cmd);
                }
            }
        }

        /// <summary>
        /// Returns the Tag of the selected relay row, or null when no relay is selected.
        /// </summary>
        private ExRelay dgvRelays_GetRelay()
        {
            ExRelay rel = null;
            if (dgvRelays.SelectedRows.Count > 0)
            {
                rel = (ExRelay)dgvRelays.SelectedRows[0].Tag;
            }
            return rel;
        }

        /// <summary>
        /// Closed shows НЗ and otherwise НО.
        /// </summary>
        private void dgvRelays_Refresh(ExRelay r)
        {
            DataGridViewRow row = this.dgvRelaysRows[r];
            ((DataGridViewTextBoxCell)row.Cells[0]).Value = r.Name;
            ((DataGridViewButtonCell)row.Cells[1]).Value = (r.Closed) ? "НЗ" : "НО";
        }

        /// <summary>
        /// Rebuilds the relay grid from cmd.Relays and sorts it by the name text; a null command
        /// leaves the grid empty.
        /// </summary>
        private void dgvRelays_Refill(ExCommand cmd)
        {
            dgvRelays.Rows.Clear();
            dgvRelaysRows.Clear();
            if (cmd != null)
            {
                for (int i = 0; i < cmd.Relays.Count; i++)
                {
                    ExRelay rel = cmd.Relays[i];
                    dgvRelays.Rows.Insert(i, 1);
                    DataGridViewRow row = dgvRelays.Rows[i];
                    row.Selected = false;
                    row.Tag = rel;
                    dgvRelaysRows[rel] = row;
                    dgvRelays_Refresh(rel);
                }
            }
            dgvRelays.Sort(this.clmRelayName, ListSortDirection.Ascending);
        }

        private void dgvRelays_Refill(Object sender, EventArgs e)
        {
            ExCommand cmd = dgvCommands_GetCommand();
            dgvRelays_Refill(cmd);
        }

        private void dgvRelays_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            // Toggles Closed on the clicked relay, then redraws the selected command.
            if (e.ColumnIndex == clmRelayInverted.Index && e.RowIndex >= 0)
            {
                ExRelay rel = ((ExRelay)dgvRelays.Rows[e.RowIndex].Tag);
                rel.Closed = !rel.Closed;
                dgvRelays_Refresh(rel);
                ExCommand cmd = dgvCommands_GetCommand();
                ctlExSch.Refill(cmd);
            }
        }

        private void btnRelayCreate_Click(Object sender, EventArgs e)
        {
            // Adds a relay with the number chosen in ctlSchEditorRel, created with its owning
            // command. When the command already has a relay with that number, nothing changes.
            ExCommand cmd = dgvCommands_GetCommand();

            ctlSchEditorRel ctlRel = new ctlSchEditorRel();
            if (ctlRel.ShowDialog(this) == DialogResult.OK)
            {
                int num = ctlRel.RelayNum;
                ExRelay put = cmd.Relays.Find((itm) =>
                {
                    return itm.Num == num;
                });
                if (put == null)
                {
                    put = new ExRelay(cmd);
                    put.Num = num;
                    cmd.Relays.Add(put);
                    dgvRelays_Refill(cmd);
                    ctlExSch.Refill(cmd);
                }
            }
        }

        private void btnRelayDelete_Click(Object sender, EventArgs e)
        {
            ExCommand cmd = dgvCommands_GetCommand();
            if (cmd != null)
            {
                // Removes the selected relay from the command, then rebuilds the relay grid and
                // redraws.
                ExRelay rel = dgvRelays_GetRelay();
                cmd.Relays.Remove(rel);
                dgvRelays_Refill(cmd);
                ctlExSch.Refill(cmd);
            }
        }

        /// <summary>
        /// Uses the same labels as the command logic button, but reads the selected relay.
        /// </summary>
        private void btnBaseKeysLogic_Refresh()
        {
            String text = "";
            ExRelay rel = dgvRelays_GetRelay();
            if (rel != null)
            {
                if (rel.Logic == LogicTypes.And)
                {
                    text = "И";
                }
                else if (rel.Logic == LogicTypes.Or)
                {
                    text = "ИЛИ";
                }
            }
            this.btnBaseKeysLogic.Text = text;
        }

        private void btnBaseKeysLogic_Refresh(Object sender, EventArgs e)
        {
            btnBaseKeysLogic_Refresh();
        }

        /// <summary>
        /// Toggles the relay's logic between And and Or, with any other value becoming Or. The
        /// drawing is refreshed for the command that owns the selected relay.
        /// </summary>
        private void btnBaseKeysLogic_Click(Object sender, EventArgs e)
        {
            ExRelay rel = dgvRelays_GetRelay();
            if (rel != null)
            {
                if (rel.Logic == LogicTypes.And)
                {
                    rel.Logic = LogicTypes.Or;
                }
                else if (rel.Logic == LogicTypes.Or)
                {
                    rel.Logic = LogicTypes.And;
                }
                else
                {
                    rel.Logic = LogicTypes.Or;
                }
                ExCommand cmd = dgvCommands_GetCommand();
                ctlExSch.Refill(cmd);
            }
            btnBaseKeysLogic_Refresh();
        }

        /// <summary>
        /// Base keys use the same one-based number and the same open and closed labels as the allow
        /// keys.
        /// </summary>
        private void dgvBaseKeys_Refresh(ExKey key)
        {
            DataGridViewRow row = this.dgvBaseKeysRows[key];
            ((DataGridViewTextBoxCell)row.Cells[0]).Value = (key.Num + 1).ToString();
            ((DataGridViewButtonCell)row.Cells[1]).Value = (key.Inverted) ? "Замкнут" : "Разомкнут";
        }

        /// <summary>
        /// Rebuilds the base-key grid from r.Keys and sorts it by the name text. A null relay
        /// leaves the grid empty.
        /// </summary>
        private void dgvBaseKeys_Refill(ExRelay r)
        {
            dgvBaseKeys.Rows.Clear();
            if (r != null)
            {
                for (int i = 0; i < r.Keys.Count; i++)
                {
                    ExKey key = r.Keys[i];
                    dgvBaseKeys.Rows.Insert(i, 1);
                    DataGridViewRow row = dgvBaseKeys.Rows[i];
                    row.Selected = false;
                    row.Tag = key;
                    dgvBaseKeysRows[key] = row;
                    dgvBaseKeys_Refresh(key);
                }
            }
            dgvBaseKeys.Sort(this.clmBaseName, ListSortDirection.Ascending);
        }

        private void dgvBaseKeys_Refill(Object sender, EventArgs e)
        {
            ExRelay rel = dgvRelays_GetRelay();
            dgvBaseKeys_Refill(rel);
        }

        private void dgvBaseKeys_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            // Toggles the base key of the clicked row, then redraws the selected command.
            if (e.ColumnIndex == clmBaseInverted.Index && e.RowIndex >= 0)
            {
                ExKey key = (ExKey)(dgvBaseKeys.Rows[e.RowIndex].Tag);
                key.Inverted = !key.Inverted;
                dgvBaseKeys_Refresh(key);
                ExCommand cmd = dgvCommands_GetCommand();
                ctlExSch.Refill(cmd);
            }
        }

        /// <summary>
        /// Same key reconciliation as for allow keys, applied to the selected relay's keys.
        /// </summary>
        private void btnBaseKeysEdit_Click(Object sender, EventArgs e)
        {
            ExRelay rel = dgvRelays_GetRelay();

            int keysCnt = ReqManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.MM).Count;
            if (ReqManager.Connection == t_ConnectionStat.No)
                keysCnt = 8;

            using (ctlSchEditorKeys ctlKeys = new ctlSchEditorKeys(keysCnt, rel.Keys.ToArray()))
            {
                if (ctlKeys.ShowDialog(this) == DialogResult.OK)
                {
                    int[] nums = ctlKeys.SelectedKeys.ToArray();
                    List<ExKey> delKeys = new List<ExKey>(rel.Keys.ToArray());
                    foreach (int key in nums)
                    {
                        if (!rel.Keys.Exists((itm) =>
                        {
                            return itm.Num == key;
                        }))
                        {
                            rel.Keys.Add(new ExKey(key));
                        }
                        delKeys.RemoveAll((x) =>
                        {
                            return x.Num == key;
                        });
                    }
                    foreach (ExKey key in delKeys)
                    {
                        rel.Keys.Remove(key);
                    }
                    rel.Keys.Sort((x, y) =>
                    {
                        return x.Num.CompareTo(y.Num);
                    });
                    dgvBaseKeys_Refill(rel);
                    ExCommand cmd = dgvCommands_GetCommand();
                    ctlExSch.Refill(cmd);
                }
            }
        }

        private void ctlSchEditor_AllowRefresh()
        {
            cntxt_session_state_t curr = ReqManager.UserLevel;
            // Editing is allowed at READWRITE or above, or at STAFF. Command buttons need a
            // selected command and relay buttons need a selected relay, except relay creation,
            // which needs only a command.
            bool schEditAllow = ((curr >= cntxt_session_state_t.t_LINK_SESSION_READWRITE) ||
                (curr == cntxt_session_state_t.t_LINK_SESSION_STAFF));

            ExCommand cmd = dgvCommands_GetCommand();
            bool cmdSelected = (cmd != null);
            btnCommandDelete.Enabled = (schEditAllow && cmdSelected);
            btnAllowKeysLogic.Enabled = (schEditAllow && cmdSelected);
            btnAllowKeysEdit.Enabled = (schEditAllow && cmdSelected);

            ExRelay rel = dgvRelays_GetRelay();
            bool relSelected = (rel != null);
            btnRelayCreate.Enabled = (schEditAllow && cmdSelected);
            btnRelayDelete.Enabled = (schEditAllow && relSelected);
            btnBaseKeysLogic.Enabled = (schEditAllow && relSelected);
            btnBaseKeysEdit.Enabled = (schEditAllow && relSelected);

            // Device read and write are set from UserLevel alone here, ADMIN or above for read and
            // READWRITE or above for write, without checking the connection.
            btnDevRead.Enabled = curr >= cntxt_session_state_t.t_LINK_SESSION_ADMIN;
            btnDevWrite.Enabled = curr >= cntxt_session_state_t.t_LINK_SESSION_READWRITE;
        }

        private void ctlSchEditor_AllowRefresh(Object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    ctlSchEditor_AllowRefresh();
                }));
                return;
            }
            ctlSchEditor_AllowRefresh();
        }

        /// <summary>
        /// Calls itself again on the UI thread with the same arguments. Only a change to Good
        /// clears, and it empties the drawing list and the command grid but leaves Device.ExSch
        /// untouched.
        /// </summary>
        private void Clear_OnConnectionChanged(Object sender, ChangedEventArgs<t_ConnectionStat> e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    Clear_OnConnectionChanged(sender, e);
                }));
                return;
            }
            if (e.New == t_ConnectionStat.Good)
            {
                ctlExSch.Commands.Clear();
                while (dgvCommands.SelectedRows.Count > 0)
                {
                    dgvCommands.SelectedRows[0].Selected = false;
                }
                dgvCommandsRows.Clear();
                dgvCommands.Rows.Clear();
            }
        }
    }
}
