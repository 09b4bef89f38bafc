/*
 * Shows a device's event journal in a sortable, filterable list, shows a panel of login sessions,
 * and moves events into and out of files. Device.Events is the master store. EventItems_Fill turns
 * each event not yet shown into a ListViewItem and appends it to EventItems. lvEvents_Refill then
 * copies the items that pass Item_Filter into lvEvents under the current comparer. Reads are
 * queued as scripts on ScriptMachine, and their completion events, told apart by script signature,
 * drive the list and address-box refills. Import adds non-duplicate events from a compressed
 * container file, export writes that container or a PDF report, and Clear resets events, items,
 * filter and sort together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using CommClassLib;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.ReportManager;
using CommClassLib.Containers;
using CommClassLib.Scripts;
using CommClassLib.Utils;




namespace PelleLin
{
    public partial class ctlEvents : UserControl
    {
        /// <summary>
        /// Shared singletons taken in the constructor; every handler in this control reads and
        /// changes their state rather than a private copy.
        /// </summary>
        Device_t Device;
        RequestManager_t RequestManager;
        ScriptMachine ScriptMachine;
        ReportManager ReportManager;
        /// <summary>
        /// Every item built so far, unfiltered, kept in the same order as Device.Events so that its
        /// Count is the index of the next event to convert; lvEvents only ever shows the filtered
        /// subset.
        /// </summary>
        protected CommClassLib.Utils.Observable.ObservableList<ListViewItem> EventItems;
        /// <summary>
        /// Header currently used for sorting; its text always carries a two-character prefix, "&gt;
        /// " for ascending or "&lt; " for descending, which GetSortOrder, lvEvents_Sort and Clear
        /// read back or strip with Substring(2).
        /// </summary>
        ColumnHeader SortingColumn;
        /// <summary>
        /// Stays null until the filter button is first pressed; while it is null, Item_Filter lets
        /// every item through.
        /// </summary>
        fmFiltration fmFilter = null;

        #region Ширина и высота элементов панели логинов
        /// <summary>
        /// Pixel widths of the caption and value labels that pnlLogin_Refill lays out for each
        /// session.
        /// </summary>
        const int LB_FAMILY_LENGTH = 60;
        const int LB_FAMILY_VAL_LENGTH = 160;
        const int LB_NAME_LENGTH = 60;
        const int LB_NAME_VAL_LENGTH = 160;
        const int LB_FATHERNAME_LENGTH = 60;
        const int LB_FATHERNAME_VAL_LENGTH = 160;
        const int LB_ACCESSLEVEL_VAL_LENGTH = 160;
        const int LB_STARTSESSIONTIME_LENGTH = 80;
        const int LB_STARTSESSIONTIME_VAL_LENGTH = 160;
        const int LB_ENDSESSIONTIME_LENGTH = 80;
        const int LB_ENDSESSIONTIME_VAL_LENGTH = 160;
        /// <summary>
        /// Left margin of the first label column inside each session panel.
        /// </summary>
        const int SPACE_X = 10;
        /// <summary>
        /// Row height; each session panel stacks three rows of this height.
        /// </summary>
        const int LB_HEIGHT = 15;
        #endregion

        public ctlEvents()
        {
            Device = Device_t.Instance;
            RequestManager = RequestManager_t.Instance;
            ScriptMachine = ScriptMachine.Instance;

            ReportManager = ReportManager.Instance;

            // The designer controls must exist before any of the handlers below touch cbJournal,
            // dtpRejectByDate or lvEvents.
            InitializeComponent();
            this.EventItems = new CommClassLib.Utils.Observable.ObservableList<ListViewItem>();

            // Two handlers are attached to ScriptFinished: this one fills the list after an
            // event-read script, and the one below refills the address box after a different
            // script.
            ScriptMachine.ScriptFinished += EventItems_Fill;
            btnRead.Click += btnRead_Click;
            ScriptMachine.ScriptFinished += cbRead_Items_Refill;
            RequestManager.From2DeviceReqCbntNtwrkSpecSetDelegate += cbRead_Items_Refill;
            btnLoad.Click += btnImport_Click;
            btnSave.Click += btnExport_Click;
            lvEvents.DragEnter += lvEvents_DragEnter;
            lvEvents.DragDrop += lvEvents_DragDrop;
            // Default selections are set before ValueChanged and SelectedIndexChanged are
            // subscribed, so these assignments do not tick the journal and date checkboxes.
            cbJournal.SelectedIndex = 0;
            dtpRejectByDate.Value = DateTime.Now.Date;
            dtpRejectByDate.ValueChanged += dtpRejectByDate_ValueChanged;
            cbJournal.SelectedIndexChanged += cbJournal_SelectedIndexChanged;
            // Shows today's date as the end of the date range; it is only displayed and is not
            // passed to the read request.
            lblDateEndValue.Text = DateTime.Now.Date.ToString("dd.MM.yyyy");
            lvEvents.ColumnClick += lvEvents_ColumnClick;
            // The first call sorts by time ascending and shows "> Время:"; the second call hits
            // the same column with a "> " prefix, so it flips to descending and shows "< Время:".
            // Newest events therefore come first.
            lvEvents_Sort(colTime.Index);
            lvEvents_Sort(colTime.Index);
            btnFilter.Click += btnFilterEvents_Click;
            btnClear.Click += Clear;
            RequestManager.ConnectionChanged += Clear_OnConnectionChanged;
            Disposed += (s, e) => RequestManager.ConnectionChanged -= Clear_OnConnectionChanged; // the manager outlives the panel
            btnUpdateLogin.Click += btnUpdateLogin_Click;
            RequestManager.From2DeviceReqLoginListSetDelegate += pnlLogin_Refill;
        }
        /// <summary>
        /// Добавляет не добавленные в список события прибора (Device.Events) в отображение
        /// </summary>
        protected void EventItems_Fill(string filepath = "")
        {
            // Example: with 10 items already built and 15 device events, events 10 to 14 are
            // converted. This relies on EventItems staying index-aligned with Device.Events, which
            // Clear keeps by emptying both together.
            int i = EventItems.Count;
            int count = Device.Events.Count;
            EventItems_Fill( i, count, filepath );
        }

        /// <summary>
        /// Добавляет из Device.Events в EventItems объекты в границах i и count
        /// </summary>
        protected void EventItems_Fill(int i, int count, string filepath = "")
        {
            // The subitems are added in the same order as the designer columns: number, time,
            // parameter, device, journal, type, connection details, source and path. GetReportSort
            // and the list comparer depend on these indexes.
            for (; i < count; i++)
            {
                ListViewItem LVI = new ListViewItem();
                DevEvent Ev = Device.Events[i];
                LVI.Tag = Ev;
                LVI.Text = Ev.Num.ToString();
                // The first subitem's tag records the event's index in Device.Events.
                LVI.SubItems[0].Tag = i;

                DateTime time = new DateTime();
                ListViewItem.ListViewSubItem itmDate = new ListViewItem.ListViewSubItem();
                itmDate.Name = "itmDate";
                // A timestamp that fails to parse keeps the default DateTime in the tag; the
                // strict bounds in Item_Filter then exclude that event whenever the date filter is
                // on.
                if (CommonUtils.TryParseTimeFromCP56(Ev.Struct.time, ref time))
                {
                    // Millis are appended separately, zero-padded to three digits, because
                    // DateTime.ToString() omits them; for example 7 ms gives ":007".
                    itmDate.Text = time.ToString() + ":" + time.Millisecond.ToString().PadLeft(3, '0');
                }
                else
                {
                    itmDate.Text = "!!!Неверная дата/время!!! " + Ev.Struct.time.ToString();
                }
                itmDate.Tag = time;

                byte obj_ie = Ev.Struct.obj_ie;
                // The top bit of the code marks a test event. It is cleared here, so the
                // description lookups below and the type tag use the plain code.
                bool isTestEvent = (obj_ie & 0x80) != 0;
                if (isTestEvent) obj_ie ^= 0x80;

                ListViewItem.ListViewSubItem itmType = new ListViewItem.ListViewSubItem();
                itmType.Name = "itmType";
                string evDescr = Device.GetEventDesсription(Ev.Struct);
                string text = evDescr;
                // Only for digital-channel receive/transmit devices is a channel prefix added to
                // the description.
                if (
                    Device_t.CBNT_NTWRK_DEV_TYPE_GET(Ev.Struct.lb_add_ie) == (int)t_cbnt_ntwrk_dev_type.RXTX
                    &&
                    Device_t.GetDeviceSubTypeFromDevAdd(Ev.Struct.lb_add_ie) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL
                    )
                {
                    if (obj_ie == 64
                        || obj_ie == 65
                        || obj_ie == 16
                        || obj_ie == 17
                        || obj_ie == 66
                        || obj_ie == 67
                        || obj_ie == 68
                        || obj_ie == 69
                        )
                    {
                        // For these codes the channel comes from the top bit of the high address
                        // byte: a set bit gives channel 2, a clear bit gives channel 1.
                        text = (Ev.Struct.hb_add_ie & 0x80) > 0 ? "Канал 2: " + evDescr : "Канал 1: " + evDescr;
                    }
                    else if (
                        obj_ie == 104
                        || obj_ie == 103
                        )
                    {
                        // For these two codes any non-zero high address byte selects channel 2.
                        text = Ev.Struct.hb_add_ie > 0 ? "Канал 2: " + evDescr : "Канал 1: " + evDescr;
                    }
                }

                itmType.Text = isTestEvent ? "!Тестовое событие! " + text : text;
                itmType.Tag = obj_ie;

                ListViewItem.ListViewSubItem itmParam = new ListViewItem.ListViewSubItem();
                itmParam.Name = "itmParam";
                itmParam.Text = Device.GetEventParamDescription(Ev.Struct);
                itmParam.Tag = Ev.Struct.hb_add_ie;

                ListViewItem.ListViewSubItem itmAddr = new ListViewItem.ListViewSubItem();
                itmAddr.Name = "itmAddr";
                itmAddr.Text = CommClassLib.Utils.DevUtils.Addr2String(Ev.Struct.lb_add_ie);
                itmAddr.Tag = Ev.Struct.lb_add_ie;

                ListViewItem.ListViewSubItem itmJournal = new ListViewItem.ListViewSubItem();
                itmJournal.Name = "itmJournal";
                itmJournal.Text = Device.GetTxtNameJournalByNum(Ev.Struct.jrnl_num);
                itmJournal.Tag = Ev.Struct.jrnl_num;

                // Connection details are those of the client current at fill time, not where the
                // event came from; the value is empty when there is no client or transport.
                string s = "";
                if (RequestManager.Client != null && RequestManager.Client.Transport != null)
                    s = RequestManager.Client.Transport.GetDetails().ToString();

                LVI.SubItems.Add(itmDate);
                LVI.SubItems.Add(itmParam);
                LVI.SubItems.Add(itmAddr);
                LVI.SubItems.Add(itmJournal);
                LVI.SubItems.Add(itmType);
                LVI.SubItems.Add(s);
                LVI.SubItems.Add(Ev.Source);

                // Path column; it is empty for events read from the device and is the file path
                // for imported ones.
                LVI.SubItems.Add(filepath);

                if (isTestEvent)
                {
                    LVI.BackColor = Color.Pink;
                    LVI.Font = new Font(LVI.Font, FontStyle.Bold);
                }

                EventItems.Add(LVI);
            }
            // The list is rebuilt after every batch, even an empty one, so filter and sort are
            // applied again.
            lvEvents_Refill();
        }

        /// <summary>
        /// Runs on whatever thread raises ScriptFinished and marshals the fill onto the UI thread.
        /// Only signature-23 scripts with arguments trigger it.
        /// </summary>
        private void EventItems_Fill(object sender, ValueEventArgs<Script> e)
        {
            if (e.Value.Signature == 23 && e.Value.Arguments != null)
                this.Invoke(new MethodInvoker(() => EventItems_Fill()));
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            if (RequestManager.Connection == t_ConnectionStat.Good)
            {

                if (ScriptMachine.ShowBreakDialog())
                {
                    byte[] nums;

                    // cbRead holds two fixed entries followed by the addresses, so subtracting 2
                    // gives an address index. Any index outside the list, such as one of the fixed
                    // entries or no selection, reads every address.
                    int index = cbRead.SelectedIndex - 2;
                    List<byte> addrs = RequestManager.GetAddrListFromNwrkSpec();
                    if (index > -1 && index < addrs.Count)
                    {
                        nums = new byte[] { addrs[index] };
                    }
                    else
                    {
                        nums = addrs.ToArray();
                    }
                    // Only the first fixed entry sets allevents.
                    bool allevents = cbRead.SelectedIndex == 0;//Определяем параметр allevents при отправке    
                    t_dev_events_journal_type? ev_journal_type = null;
                    if (chbJournal.Checked)
                    {
                        int index1 = cbJournal.SelectedIndex;
                        // The combo index picks the enum value at the same position in
                        // Enum.GetValues order, so the items in cbJournal must follow that order.
                        var ev = (t_dev_events_journal_type[])Enum.GetValues(typeof(t_dev_events_journal_type));
                        ev_journal_type = ev[index1];
                    }
                    DateTime? date = null;
                    // The picker's value goes to the request as the date limit only when the date
                    // box is ticked.
                    if (chbRejectByDate.Checked) date = dtpRejectByDate.Value;
                    Script scr = CommClassLib.RequestManager.CommScripts.ReadEvents(nums, ev_journal_type, date, false, allevents);
                    scr.Finished += (object s, ScriptResultArgs args) => this.Invoke(new MethodInvoker(() => { }));
                    // The read runs asynchronously; the list is filled later by the ScriptFinished
                    // handler, not here.
                    ScriptMachine.Queue(scr);
                }
            }
            else MessageBox.Show("Недоступно без подключения к устройству.");
        }

        private void cbRead_Items_Refill()
        {
            // Restores the old selection by position, not by address, after the list is rebuilt;
            // no selection (-1) falls back to the first entry.
            int selectedindex = Math.Max(0, cbRead.SelectedIndex);

            List<byte> addrs = RequestManager.GetAddrListFromNwrkSpec();

            // BeginUpdate/EndUpdate stop the box from repainting for each item added.
            cbRead.BeginUpdate();
            cbRead.Items.Clear();
            cbRead.Items.Add("(Актуальные)");
            cbRead.Items.Add("(Все)");
            foreach (byte a in addrs)
            {
                string s = CommClassLib.Utils.DevUtils.Addr2String(a);
                cbRead.Items.Add(s);
            }
            cbRead.SelectedIndex = selectedindex;
            cbRead.EndUpdate();
        }
        /// <summary>
        /// Answers only signature-35 scripts and marshals onto the UI thread when raised from
        /// another thread.
        /// </summary>
        private void cbRead_Items_Refill(object sender, ScriptResultArgs e)
        {
            if (e.Value.Signature == 35)
            {
                if (this.InvokeRequired)
                    this.Invoke(new MethodInvoker(() => cbRead_Items_Refill()));
                else
                    cbRead_Items_Refill();
            }
        }

        /// <summary>
        /// Request-manager callback; the holder argument is ignored and the whole box is rebuilt.
        /// </summary>
        private void cbRead_Items_Refill(t_request_manager_req_holder_type holder)
        {
            cbRead_Items_Refill();
        }
        private void FileImport(string path)
        {
            using (DeviceDataFlow deviceDataFlow = new DeviceDataFlow())
            {
                deviceDataFlow.extraTypes = Device_t.GetSupportedSerializeableTypes();
                DeviceContainer _container = new DeviceContainer();
                deviceDataFlow.LoadCompressedXml(ref _container, path);
                // A file whose Info is null is ignored without any message.
                if (_container.Info != null) //Проверяем не повреждены ли данные  
                    if (_container.CheckHash() && _container.ContainerType == t_ContainerType.t_EVENTS) //Проверяем хэш и тип передаваемой информации
                    {
                        try
                        {   string filename = Path.GetFileName(path);
                            // Snapshot of the events before import, used both to skip duplicates
                            // and to roll back if the script fails.
                            List<DevEvent> eventsOld = new List<DevEvent>(Device.Events);

                            ScriptMethod importScript = new ScriptMethod((script, result) =>
                            {
                                // Slot 0 of Info holds the event array, the layout that
                                // btnExport_Click writes.
                                Device_t.t_Event[]  evs = (_container.Info[0] as Device_t.t_Event[]);
                                                             
                                // New events get numbers after the highest existing one; for
                                // example, existing numbers 1 to 5 plus three new events give 6, 7
                                // and 8.
                                int max = 0;
                                foreach (var itm in Device.Events)
                                    max = Math.Max(max, itm.Num);

                                for (int i = 0; i < evs.Length; i++)
                                {
                                    Device_t.t_Event ev = evs[i];
                                    
                                    
                                    // Duplicates are checked against the snapshot only, so an
                                    // event repeated inside the same file is added each time it
                                    // appears.
                                    if (!eventsOld.Exists(itm => itm.Equals(ev)))
                                    {
                                        max++;
                                        // The file name without folders is stored as the event's
                                        // source.
                                        DevEvent dev = new DevEvent(max, filename,  ev);
                                        Device.Events.Add(dev);
                                    }

                                    script.ProgressReport(i, evs.Length);
                                }
                                script.ProgressReport(100);

                                // Slot 2, present when export added it, carries device info; it is
                                // loaded with the firmware, property and hardware flags.
                                if (_container.Info.Length > 2)
                                {


                                    DeviceSerializerFlags flags = 0; DeviceContainer container;
                                    flags = DeviceSerializerFlags.FWVersions | DeviceSerializerFlags.Properties |
                                            DeviceSerializerFlags.Hardware;
                                    container = new DeviceContainer();
                                    container.Info = _container.Info[2] as object[];
                                    Device.LoadContainer(container, flags, null);
                                }

                                return true;
                            });
                            // The script is handed to a modal frmLoading; its Status after the
                            // dialog closes decides whether the import is kept.
                            using (frmLoading scriptForm = new frmLoading() { Script = importScript })
                            {
                             
                                scriptForm.ShowDialog();
                                if (importScript.Status != ScriptStatus.Success)
                                {
                                    // On any status other than Success, Device.Events is restored
                                    // from the snapshot, dropping partly added events.
                                    Device.Events.Clear();
                                    Device.Events.AddRange(eventsOld);
                                }
                            }
                            // Runs even after a rollback; it then finds no new events, and the
                            // full path is shown in the path column.
                            EventItems_Fill(path); //Добавляем в список новые события
                        }
                        catch (Exception ex) { MessageBox.Show("Не удалось прочесть библиотеку."); };
                    }
                    else MessageBox.Show("События в файле были повреждены");
            }   


        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog open = new OpenFileDialog())
            {
                // The dialog offers both extensions, whereas drag-and-drop accepts only names
                // containing ".zip".
                open.Filter = "kedr2evnt (*.kedr2evnt)|*.kedr2evnt| zip (*.zip)|*.zip";  
                open.DefaultExt = "kedr2evnt";
                if (open.ShowDialog() == DialogResult.OK)
                {
                    string fileLoad = open.FileName;
                  
                    FileImport(fileLoad);
                   
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog sv = new SaveFileDialog();
            var deviceNumberString = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_num_lbl);
            var placeString = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_place_lbl);
            // The proposed file name is made from the device number and place labels.
            sv.FileName = "Журнал событий КЕДР-2.0 №" + deviceNumberString + " " + placeString; //Имя файла
            sv.Filter = "kedr2evnt (*.kedr2evnt)|*.kedr2evnt| PDF (*.pdf)|*.pdf";
            sv.DefaultExt = "kedr2evnt";
            if (sv.ShowDialog() == DialogResult.OK)
            {
                List<byte> devNumbers = new List<byte>();
                // Collects each device address that occurs in the events once, in the order first
                // seen.
                for (int i = 0; i < Device.Events.Count; i++)
                {
                    if (!devNumbers.Contains(Device.Events[i].Struct.lb_add_ie))
                        devNumbers.Add(Device.Events[i].Struct.lb_add_ie);
                }

                // The launcher is stopped while a device-info read per address is queued, then
                // started again.
                RequestManager.Launcher.Stop();
                for (int i = 0; i < devNumbers.Count; i++)
                {
                    RequestManager.Launcher.AddAction
                        (
                        RequestManager,
                        t_req_worker_handler_type.DEV_INFO_READ,
                        new object[] { devNumbers[i], t_request_manager_req_holder_type.NONE },
                        null, null
                        );
                }
                RequestManager.Launcher.Start();


                try
                {
                    string extension = Path.GetExtension(sv.FileName);
                    // The branch is chosen by the extension the user ends up with; any other
                    // extension only shows a message.
                    switch (extension.ToLower())
                    {
                        case ".pdf":
                            // The report uses the list's current sort column and direction, mapped
                            // by GetReportSort and GetSortOrder.
                            ReportManager.GenerateFullReport2(sv.FileName, t_dev_type.t_dev_type_cedar2,GetReportSort(),GetSortOrder());
                            MessageBox.Show("Отчет о событиях успешно сохранен.");
                            RequestManager.Launcher.Stop();
                            // After the report, the login list is emptied and a session-info read
                            // is queued to fill it again.
                            Device.login_list.Clear();
                            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_SESSION_INFO_READ, new object[] { t_request_manager_req_holder_type.NONE }, null, null);
                            RequestManager.Launcher.Start();
                            break;
                        case ".kedr2evnt":
                            using (DeviceDataFlow deviceDataFlow = new DeviceDataFlow())
                            {
                                // The Info layout is: 0 for the event structs, 1 for the
                                // connection details or an empty string, and 2 for the device-info
                                // container. FileImport reads slots 0 and 2.
                                List<Object> info = new List<Object>();
                                info.Add(Device.Events.ToStructArray());
                                info.Add(RequestManager.Client != null && RequestManager.Client.Transport != null ? RequestManager.Client.Transport.GetDetails().ToString() : "");
                                DeviceContainer container = new DeviceContainer();
                                container.User = new String(Device.session_info.cbnt_worker_surname);
                                container.DevType = 0;
                                container.SerializeTime = DateTime.Now;
                                container.UIDs = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                                container.SerializeTypes = new t_DevSerializeTypes[] { t_DevSerializeTypes.t_EVENTS_ARR };
                                container.ContainerType = t_ContainerType.t_EVENTS;
                                DeviceSerializerFlags flags;
                                flags = DeviceSerializerFlags.FWVersions | DeviceSerializerFlags.Properties |
                                DeviceSerializerFlags.Hardware;
                                container.GetFromDevice(flags, RequestManager.GetAddrListFromNwrkSpec(), null);
                                info.Add(container.Info as Object[]);
                                container.Info = info.ToArray();
                                // The hash is computed only after Info holds its final contents;
                                // FileImport rejects files whose CheckHash fails.
                                container.ComputeHash();
                                deviceDataFlow.extraTypes = Device_t.GetSupportedSerializeableTypes();
                                
                                deviceDataFlow.Save2CompressedXml(ref container, sv.FileName,"events.xml");
                                MessageBox.Show("Журнал событий успешно сохранен.");
                            }
                            break;
                        default:
                            MessageBox.Show("Что-то пошло не так.");
                            break;
                    }
                    
                }
                catch (Exception ex) { MessageBox.Show("Попытка сохранения не удалась. Попробуйте еще раз."); }
                

            }
        }

        private void lvEvents_DragEnter(object sender, DragEventArgs e)
        {
            // Allows a copy effect only for file drops; other data gets no effect, so the drop is
            // refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        private void lvEvents_DragDrop(object sender, DragEventArgs e)
        {

            bool notAllLoaded = false;//Флаг отвечающий за то, были ли проигнорированы файлы не нужного расширения
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
               
                foreach (string fileLoad in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    // The check is case-insensitive and matches ".zip" anywhere in the path, not
                    // only as the extension.
                    if (fileLoad.ToLower().Contains(".zip"))
                        FileImport(fileLoad);
                    else
                        notAllLoaded = true;
                }
            }
            // One message covers all skipped files, shown after the accepted ones have been
            // imported.
            if(notAllLoaded)
                MessageBox.Show("Файлы с расширением отличным от \".zip\"не были загружены!");

           

        }

        private void dtpRejectByDate_ValueChanged(object sender, EventArgs e)
        {
            // Changing the date turns the date limit on, so the next read uses it.
            chbRejectByDate.Checked = true;
        }

        private void cbJournal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a journal turns the journal limit on.
            chbJournal.Checked = true;
        }
        SortOrder GetSortOrder()
        {
            // Reads the direction back from the header prefix; with no sort column it defaults to
            // ascending.
            SortOrder srt = SortOrder.Ascending;
            if (SortingColumn != null)
            {
                if (SortingColumn.Text.StartsWith("< "))
                {
                    srt = SortOrder.Descending;
                }
                else
                {
                    srt = SortOrder.Ascending;
                }
            }
            return srt;
        }
        ReportManager.SortBy GetReportSort()
        {
            ReportManager.SortBy srt = ReportManager.SortBy.DATE;
            if(SortingColumn!=null)
            {
                // Only columns 1 to 5 map to report orderings, each to the field its column shows;
                // column 0 or columns 6 and up leave the DATE default.
                switch (SortingColumn.Index)
                {
                    case 1:
                        srt = ReportManager.SortBy.DATE;
                        break;
                    case 2:
                        srt = ReportManager.SortBy.PARAMETR;
                        break;
                    case 3:
                        srt = ReportManager.SortBy.DEV;
                        break;
                    case 4:
                        srt = ReportManager.SortBy.JOURNAL;
                        break;
                    case 5:
                        srt = ReportManager.SortBy.EV_TYPE;
                        break;
                }

            }
            return srt;
        }
        void lvEvents_Sort(int columnIndex)
        {

            SortOrder order;
            // Clicking the current column toggles its direction, and clicking another column
            // starts ascending; the prefix on the old header is always stripped before the new one
            // is added.
            ColumnHeader currColumn = lvEvents.Columns[columnIndex];
            if (SortingColumn == null)
            {
                order = SortOrder.Ascending;
            }
            else
            {
                if (currColumn == SortingColumn)
                {
                    if (SortingColumn.Text.StartsWith("> "))
                    {
                        order = SortOrder.Descending;
                    }
                    else
                    {
                        order = SortOrder.Ascending;
                    }
                }
                else
                {
                    order = SortOrder.Ascending;
                }
                SortingColumn.Text = SortingColumn.Text.Substring(2);
            }

            SortingColumn = currColumn;

            if (order == SortOrder.Ascending)
            {
                SortingColumn.Text = "> " + SortingColumn.Text;
            }
            else
            {
                SortingColumn.Text = "< " + SortingColumn.Text;
            }

            // A new comparer is installed for the column and the list is sorted right away.
            lvEvents.ListViewItemSorter = new ListViewComparer(columnIndex, order);
            lvEvents.Sort();
        }

        private void lvEvents_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            lvEvents_Sort(e.Column);
        }
        /// <summary>
        /// Данный метод определяет какие элементы могу попасть в ListView после кликания по кнопке "Навести фильтр" в fmFiltration
        /// </summary>
        /// <param name="itm">Элемент проверяемый на соответствие условиям</param>
        /// <returns>Возвращает true, если элемент удолетворяет условиям фильтра и его можно добавить в коллекцию отображаемых элементов</returns> 
        bool Item_Filter(ListViewItem itm)
        {
            // The raw event is read from the item's tag, and the parsed time from the date
            // subitem's tag set in EventItems_Fill.
            Device_t.t_Event evStruct = ((DevEvent)itm.Tag).Struct;
            byte addr = evStruct.lb_add_ie;
            byte code = evStruct.obj_ie;
            DateTime ievTime = (DateTime)itm.SubItems["itmDate"].Tag;

            if (fmFilter == null)
                return true;

            var fc = fmFilter.Conditions;

            // An empty address list means no address limit.
            if (fc.Addrs.Count != 0)//Если перечень адресов не пуст
            {
                bool exist = false;
                for (int i = 0; i < fc.Addrs.Count; i++)
                {
                    if (fc.Addrs[i] == addr)//Сравниваем подходит ли адрес данному событию
                    {
                        exist = true;
                        break;
                    }
                }
                if (!exist)
                    return false;
            }

            if (fc.FilterByDate)//События фильтруются по дате
            {
                // Both bounds are exclusive, so an event stamped exactly at Date1 or Date2 is
                // dropped.
                if (!(fc.Date1 < ievTime && fc.Date2 > ievTime))
                    return false;
            }
            //Фильтрация кодов событий
            bool foundeventCode = false;
            foreach (var item in fc.EventsCode)
            {
                if (code == item.num_event)
                {
                    // A code entry matches when its device type and subtype equal those of the
                    // event's address, or when its type is ALL, which accepts any device.
                    if (
                        (Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr) == (int)item.block_type
                        &&
                        Device_t.GetDeviceSubTypeFromDevAdd(addr) == item.block_subtype)
                        ||
                        item.block_type == t_cbnt_ntwrk_dev_type.ALL
                        )
                    {
                        foundeventCode = true;
                        break;
                    }
                }

            }
            if (!foundeventCode)
            {
                // No code entries at all means no code limit.
                foundeventCode = fc.EventsCode.Count == 0;
            }

            if (!foundeventCode)
                return false;

            //Фильтрация по журналам 
            bool foundJournal = fc.Journal.Count == 0;

            if (!foundJournal && fc.Journal.Contains(evStruct.jrnl_num))
                foundJournal = true;

            if (!foundJournal)//Если не нашло по журналу то возвращаем false
                return false;



            return true;//Все условия выполнены
        }
        private void btnFilterEvents_Click(object sender, EventArgs e)
        {
            // The filter window is created once and created again only after it has been closed
            // and disposed; applying a filter just rebuilds the list from EventItems.
            if (fmFilter == null || fmFilter.IsDisposed)
            {
                fmFilter = new fmFiltration();
                fmFilter.FilterApplyDelegate += (fmFiltration.FilterConditions fc) => { lvEvents_Refill();  };
            }
            // The window's address choices are refreshed on every open from the devices present in
            // the current events.
            List<byte> Addrs = Filter_GetAddress();
            fmFilter.lstFilterSelectRefill(Addrs);
            fmFilter.Show();

        }
        /// <summary>
        /// Метод определяет перечень устройств содержащихся в Device.Events
        /// </summary>
        /// <returns>Возвращает список адресов устройств</returns>
        private List<byte> Filter_GetAddress()
        {
            List<byte> Addr = new List<byte>();
            foreach (DevEvent itm in Device.Events)
            {
                if (!Addr.Contains(itm.Struct.lb_add_ie))
                    Addr.Add(itm.Struct.lb_add_ie);
            }
            return Addr;
        }
        /// <summary>
        /// Очищает коллекцию Device.Events, EventItems; очищает фильтр (если он открыт); сортировку возвращает к дефолтной значению
        /// </summary>
        private void Clear(object sender, EventArgs e)
        {
            // Both collections are emptied together to keep EventItems index-aligned with
            // Device.Events, which EventItems_Fill relies on.
            Device.Events.Clear();
            EventItems.Clear();
            if (fmFilter != null && !fmFilter.IsDisposed)
            {
                fmFilter.Conditions.Clear();

            }
            // SortingColumn is set in the constructor and never reset to null, so this always
            // restores the newest-first time sort, the same as at start-up.
            if (SortingColumn != null)
            {
                SortingColumn.Text = SortingColumn.Text.Substring(2);
                // The comparer is swapped without calling Sort; the list is empty and
                // lvEvents_Refill re-sorts when it puts the comparer back.
                lvEvents.ListViewItemSorter = new ListViewComparer(colTime.Index, SortOrder.Descending);
                SortingColumn = lvEvents.Columns[colTime.Index];
                SortingColumn.Text = "< Время:";
            }
            lvEvents_Refill();
        }
        /// <summary>
        /// Данный метод срабатывает когда активируется событие ConnectionChanged у RequestManager
        /// </summary>
        /// <param name="sender">Передаваемый объект</param>
        /// <param name="e">содержит в себе информацию о подключении</param>
        private void Clear_OnConnectionChanged(object sender, CommClassLib.Utils.ChangedEventArgs<t_ConnectionStat> e)
        {
            // Only a change to a good connection clears the data, so events from one connection
            // are not mixed with the next.
            if (e.New == t_ConnectionStat.Good)
            {
                Clear(sender, e);
            }
        }

        /// <summary>
        /// Добавляет элементы отображаемые в lvEvents из EventItems
        /// </summary>
        private void lvEvents_Refill()
        {
            lvEvents.BeginUpdate();
            // The comparer is detached while items are added and put back afterwards, so the list
            // is sorted once rather than on each insert.
            var comparer = lvEvents.ListViewItemSorter;
            lvEvents.ListViewItemSorter = null;
            lvEvents.Items.Clear();
            for (int i = 0; i < EventItems.Count; i++)
            {
                var itm = EventItems[i];
                if (Item_Filter(itm)) lvEvents.Items.Add(itm);
            }
            
            lvEvents.ListViewItemSorter = comparer;
            lvEvents.EndUpdate();
            
        }

        private void pnlLogin_Refill()
        {
            //Удаляем прошлое содержимое
            for (int i = pnlLogin.Controls.Count - 1; i >= 0; i--)
            {
                pnlLogin.Controls[i].Dispose();
            }
            // Sessions are shown in order of their start time.
            Device.login_list.Sort(Device_t.CompareSessionInfoByBeginTime);
            int Hi = 0;
            for (int i = 0; i < Device.login_list.Count; i++)//Добавляем новое
            {
                Device_t.t_cbnt_session_info_struct Login = Device.login_list[i];
                // Entries whose state is not above the "no session" value are skipped.
                if (Login.State > (uint)cntxt_session_state_t.t_LINK_SESSION_NONE)
                {
                    Panel p = new Panel();
                    Label Family = new Label();
                    Family.Width = LB_FAMILY_LENGTH;
                    Family.Text = "Фамилия: ";
                    // Layout rows are at y 0, 15 and 30. Caption labels sit at x 10 with values at
                    // 70; the third column starts at 70 + 160 = 230, with time values at 230 + 80
                    // = 310.
                    Family.Location = new Point(SPACE_X, 00);
                    Family.Height = LB_HEIGHT;
                    Label FamilyVal = new Label();
                    FamilyVal.Text = new string(Login.cbnt_worker_surname);
                    FamilyVal.Width = LB_FAMILY_VAL_LENGTH;
                    FamilyVal.Location = new Point(Family.Location.X + Family.Width, Family.Location.Y);
                    FamilyVal.Height = LB_HEIGHT;
                    Label Name = new Label();
                    Name.Text = "Имя: ";
                    Name.Width = LB_NAME_LENGTH;
                    Name.Location = new Point(Family.Location.X, Family.Location.Y + Family.Height);
                    Name.Height = LB_HEIGHT;
                    Label NameVal = new Label();
                    NameVal.Text = new string(Login.cbnt_worker_name);
                    NameVal.Width = LB_NAME_VAL_LENGTH;
                    NameVal.Location = new Point(Name.Location.X + Name.Width, Family.Location.Y + Family.Height);
                    NameVal.Height = LB_HEIGHT;
                    Label Patronym = new Label();
                    Patronym.Text = "Отчество: ";
                    Patronym.Width = LB_FATHERNAME_LENGTH;
                    Patronym.Location = new Point(Family.Location.X, Name.Location.Y + Name.Height);
                    Patronym.Height = LB_HEIGHT;
                    Label PatronymVal = new Label();
                    PatronymVal.Text = new string(Login.cbnt_worker_patronym);
                    PatronymVal.Width = LB_FATHERNAME_VAL_LENGTH;
                    PatronymVal.Location = new Point(Patronym.Location.X + Patronym.Width, Name.Location.Y + Name.Height);
                    PatronymVal.Height = LB_HEIGHT;

                    Label AccessLvl = new Label();
                    AccessLvl.Text = DevUtils.AccessLvl2String((int)Login.State);
                    AccessLvl.Width = LB_ACCESSLEVEL_VAL_LENGTH;
                    AccessLvl.Location = new Point(PatronymVal.Location.X + PatronymVal.Width, Family.Location.Y);
                    AccessLvl.Height = LB_HEIGHT;
                    Label BTimeLbl = new Label();
                    BTimeLbl.Text = "Время начала сессии: ";
                    BTimeLbl.Width = LB_STARTSESSIONTIME_LENGTH;
                    BTimeLbl.Location = new Point(AccessLvl.Location.X, Name.Location.Y);
                    BTimeLbl.Height = LB_HEIGHT;
                    DateTime BTime = new DateTime();
                    string BTimeText = "";
                    // A start time that fails to parse is shown as its raw value instead.
                    if (CommonUtils.TryParseTimeFromCP56(Login.BeginTimeStamp, ref BTime))
                        BTimeText = BTime.ToString();
                    else
                        BTimeText = Login.BeginTimeStamp.ToString();
                    Label BTimeVal = new Label();
                    BTimeVal.Text = BTimeText;
                    BTimeVal.Width = LB_STARTSESSIONTIME_VAL_LENGTH;
                    BTimeVal.Location = new Point(BTimeLbl.Location.X + BTimeLbl.Width, BTimeLbl.Location.Y);
                    BTimeVal.Height = LB_HEIGHT;

                    Label ETimeLbl = new Label();
                    ETimeLbl.Text = "Время конца сессии: ";
                    ETimeLbl.Width = LB_ENDSESSIONTIME_LENGTH;
                    ETimeLbl.Location = new Point(AccessLvl.Location.X, Patronym.Location.Y);
                    ETimeLbl.Height = LB_HEIGHT;
                    DateTime ETime = new DateTime();
                    string ETimeText = "";
                    if (CommonUtils.TryParseTimeFromCP56(Login.EndTimeStamp, ref ETime))
                        ETimeText += ETime.ToString();
                    else
                        ETimeText += Login.EndTimeStamp.ToString();
                    Label ETimeVal = new Label();
                    ETimeVal.Text = ETimeText;
                    ETimeVal.Width = LB_ENDSESSIONTIME_VAL_LENGTH;
                    ETimeVal.Location = new Point(ETimeLbl.Location.X + ETimeLbl.Width, ETimeLbl.Location.Y);
                    ETimeVal.Height = LB_HEIGHT;
                    //Добавляем конструкции в панельки 
                    p.Controls.Add(Family);
                    p.Controls.Add(FamilyVal);
                    p.Controls.Add(Name);
                    p.Controls.Add(NameVal);
                    p.Controls.Add(Family);
                    p.Controls.Add(FamilyVal);
                    p.Controls.Add(Patronym);
                    p.Controls.Add(PatronymVal);
                    p.Controls.Add(AccessLvl);
                    p.Controls.Add(BTimeLbl);
                    p.Controls.Add(BTimeVal);
                    p.Controls.Add(ETimeLbl);
                    p.Controls.Add(ETimeVal);
                    p.Location = new Point(0, Hi);
                    // The panel height is 30 + 15 + 2 = 47, and panels stack at 0, 47, 94 and so
                    // on through Hi.
                    p.Height = ETimeLbl.Location.Y + ETimeLbl.Height + 2;
                    p.Width = pnlLogin.Width;
                    // Draws a light-gray separator 2 px above each panel's bottom edge; the pen is
                    // created and disposed on every paint.
                    p.Paint += (object sender, PaintEventArgs e) =>
                    {
                        Pen p1 = new Pen(Brushes.LightGray, 0.1f);
                        e.Graphics.DrawLine(p1, new Point(0, (sender as Panel).Height - 2), new Point((sender as Panel).Width, (sender as Panel).Height - 2));
                        p1.Dispose();
                    };
                    p.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    Hi = Hi + p.Height;
                    pnlLogin.Controls.Add(p);
                }
            }
        }
        
        /// <summary>
        /// Request-manager callback for a new login list; the holder argument is ignored.
        /// </summary>
        private void pnlLogin_Refill(t_request_manager_req_holder_type holder)
        {
            pnlLogin_Refill();
        }
        
        private void btnUpdateLogin_Click(object sender, EventArgs e)
        {
            if (RequestManager.Connection == t_ConnectionStat.Good)
            {
                // The panel and the list are emptied first. The panel is rebuilt only when the
                // request manager raises its login-list delegate, which the constructor wires to
                // pnlLogin_Refill.
                for (int i = pnlLogin.Controls.Count - 1; i >= 0; i--)
                {
                    pnlLogin.Controls[i].Dispose();
                }
                Device.login_list.Clear();
                RequestManager.GetSessionInfo(t_request_manager_req_holder_type.NONE);
            }
            else MessageBox.Show("Недоступно без подключения к устройству.");
        }

    }
}
