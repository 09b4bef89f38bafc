/*
 * Shows per-device context records from a shared device storage as a tree, with each value's
 * change since the previous read, and saves that tree as a text file or an Excel sheet together
 * with a user note. The Read button only sends a request through the request manager; the tree is
 * rebuilt when the request manager raises its context-read event while the control is visible. Two
 * dictionaries, keyed by device node text and then field text, hold the latest and the previous
 * raw values. The tree builder rotates them on each read, and the Excel export compares them.
 * oldtime and newtime hold the times of the last two rebuilds, which the saved headers report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Reflection;
using System.Linq;
using System.IO;
using CommClassLib;
using ExcelLibrary.SpreadSheet;
using Utils = CommClassLib.Utils;

namespace PelleLin
{
    public class ctlExchangeDiagnostics : UserControl
    {
        /// <summary>
        /// Static singletons, so every instance of this control reads the same device storage and
        /// talks to the same request manager.
        /// </summary>
        static Device_t Device = Device_t.Instance;
        static CommClassLib.RequestManager.RequestManager_t RequestManager = CommClassLib.RequestManager.RequestManager_t.Instance;
        static CommClassLib.ReportManager.ReportManager ReportManager = CommClassLib.ReportManager.ReportManager.Instance;

        /// <summary>
        /// Latest raw values per device. The outer key is the root node text (description, "#" and
        /// address, plus the master prefix), and the inner key is the child node text.
        /// </summary>
        IDictionary<string, IDictionary<string, string>> old_items = new Dictionary<string, IDictionary<string, string>>();
        /// <summary>
        /// Values from the read before the latest one, with the same keys as old_items; the Excel
        /// export subtracts these from old_items.
        /// </summary>
        IDictionary<string, IDictionary<string, string>> grold_items = new Dictionary<string, IDictionary<string, string>>();
        /// <summary>
        /// Times of the two most recent tree rebuilds. Until a rebuild happens they stay at
        /// default(DateTime), which SaveToExcel uses to detect that no previous read exists.
        /// </summary>
        DateTime oldtime, newtime;

        private IContainer components = null;
        private Panel panel1;
        private RichTextBox richTextBox;
        private Panel panelRight;
        private TreeView tv_cbnt_ntwrk_stat;
        private Label label1;
        private Button btSave;
        private Button btn_tree_clear;
        private Button btn_context_read;
        private Panel panelLeftSide;

        public ctlExchangeDiagnostics()
        {
            // InitializeComponent must run first, because the handlers below attach to the buttons
            // it creates.
            InitializeComponent();
            InitializeExchangeDiagnostics();
        }

        void InitializeExchangeDiagnostics()
        {
            btn_tree_clear.Click += new EventHandler(btn_tree_clear_Click);
            btn_context_read.Click += new EventHandler(btn_context_read_Click);
            btSave.Click += new EventHandler(btSave_Click);
            // The tree is built from this event, not from the button handler, so a read requested
            // elsewhere also refreshes the tree.
            RequestManager.From2deviceReadCommonContextDelegate += ReqManager_From2DeviceCommonContextRead_ExchangeDiagnostics;
        }

        /// <summary>
        /// Also clears both value histories. On the next read each device then gets one value
        /// dictionary shared by old_items and grold_items, so the tree shows plain values and the
        /// Excel differences are zero.
        /// </summary>
        private void btn_tree_clear_Click(object sender, EventArgs e)
        {
            tv_cbnt_ntwrk_stat.Nodes.Clear();
            old_items.Clear();
            grold_items.Clear();
            richTextBox.Clear();
        }

        /// <summary>
        /// Only sends the request. Any pending action is cancelled first, and the request goes out
        /// only if isReady is true after that; otherwise nothing happens and no message is shown.
        /// </summary>
        private void btn_context_read_Click(object sender, EventArgs e)
        {
            if (RequestManager.Connection == Utils.t_ConnectionStat.Good)
            {
                RequestManager.CancelAction();
                if (RequestManager.isReady())
                    RequestManager.GetCommonCbntNetworkContextFromAll(Utils.t_request_manager_req_holder_type.NONE);
            }
            else
                MessageBox.Show("Недоступно без подключения к устройству.");
        }

        /// <summary>
        /// The holder argument is ignored. A read that finishes while the control is hidden leaves
        /// the tree, the histories and the times unchanged.
        /// </summary>
        void ReqManager_From2DeviceCommonContextRead_ExchangeDiagnostics(Utils.t_request_manager_req_holder_type holder)
        {
            if (this.Visible)
                Read_Context_Click();
        }

        void Read_Context_Click()
        {
            // Times are shifted before the rebuild, so oldtime becomes the previous rebuild's time
            // and newtime the current one.
            oldtime = newtime;
            newtime = DateTime.Now;
            List<string> notreesearch = new List<string>();
            // Field names are matched exactly against field[0]. Such fields are shown only for the
            // master, and field[2] is appended to their names to build distinct child texts.
            notreesearch.Add("Всего пакетов передано от мастера к ");  // список параметров, которые не надо искать в дереве
            notreesearch.Add("Пакетов по отдельному каждому ");
            notreesearch.Add("Счетчик неответов на запросы мастера для ");
            notreesearch.Add("Cчетчик неответов из миллиона запросов по номерам блоков ");
            List<TreeNode> tree_items = new List<TreeNode>();                   // список корневых элементов дерева
            // ToArray takes a snapshot of the storage entries, so the loop does not enumerate the
            // live collection.
            foreach (var pair in Device.CbntNtwrkContexts.Storage.ToArray())
            {
                var item = pair.Value;
                byte item_add = (byte)pair.Key.ID;
                Utils.t_cbnt_ntwrk_dev_type type = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(item_add);
                Utils.t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(item_add);
                TreeNode item_node;
                // The root text doubles as the history key. A device whose description or master
                // status changes therefore starts a fresh history.
                if (item_add != Device.MstrDevID.DevAddr)
                    item_node = new TreeNode(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(type, subtype) + "#" + item_add.ToString()); //дерево не мастера
                else
                    item_node = new TreeNode("Мастер: " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(type, subtype) + "#" + item_add.ToString());    //дерево мастера

                // Contexts without Data get no root node, and their history entries are left as
                // they were.
                if (!(item_node is null) && !(item.Data is null))
                {
                    List<string[]> items = ReflectionCommon.GetValuesWithDescription(item.Data.GetType(), item.Data); //методом рефлексии перебираем все поля в классе CbntNtwrkContext
                    // If reflection yields no field list, the device is skipped entirely,
                    // including the history update below.
                    if(!(items is null))        // если удалось получить список полей для перебора
                    {
                        IDictionary<string, string> new_items = new Dictionary<string, string>();  // новый словарь со значениями параметров
                        foreach (string[] field in items)   // пишем в дерево значения полей
                        {
                            if (notreesearch.Contains(field[0]))      //некоторые параметры храняться в отдельных элементах перечисления
                            {
                                // Only non-zero values of the listed fields are shown, and only
                                // for the master device.
                                if (item_add == Device.MstrDevID.DevAddr && Convert.ToDouble(field[1]) != 0)    // приминается только для мастера
                                {
                                    TreeNode child_node = new TreeNode(field[0] + field[2]);  //созадем ветки первого уровня (значения параметров мастера)
                                    string dif = "";
                                    if (old_items.Keys.Contains(item_node.Text))
                                    {
                                        if (old_items[item_node.Text].Keys.Contains(child_node.Text))
                                        {
                                            // Differences are rounded to 2 decimals. Example:
                                            // previous "120" and current "135.5" give "135.5
                                            // (120+15.5)". For a drop, the minus sign comes from
                                            // the number itself: "100 (120-20)".
                                            double difference = Math.Round(Convert.ToDouble(field[1]) - Convert.ToDouble(old_items[item_node.Text][child_node.Text]), 2);
                                            if (difference == 0)
                                                dif = field[1];
                                            else if (difference > 0)
                                                dif = String.Format("{0} ({1}+{2})", field[1], old_items[item_node.Text][child_node.Text], difference);
                                            else
                                                dif = String.Format("{0} ({1}{2})", field[1], old_items[item_node.Text][child_node.Text], difference);
                                        }
                                        else
                                            dif = field[1];
                                    }
                                    else
                                        dif = field[1];
                                    // Adds a percentage to non-response counters. The text after
                                    // "для " is searched among keys already in new_items, which
                                    // holds only fields processed earlier for this device. So the
                                    // matching counter must come earlier in field order. Example:
                                    // that counter is 2000 and this one is 5; 5*100/2000 gives "
                                    // ~0.25%". If either value is not an integer, no percentage is
                                    // added.
                                    if (child_node.Text.Contains("неответов"))
                                    {
                                        string[] res = child_node.Text.Split(new string[] { "для " }, StringSplitOptions.None);
                                        if (res.Length > 1)
                                        {
                                            string find_string = res[1];
                                            foreach (var s in new_items)
                                            {
                                                if (s.Key.Contains(find_string))
                                                {
                                                    int res1, res2;
                                                    if (!int.TryParse(new_items[s.Key], out res1) || !int.TryParse(field[1], out res2))
                                                        break;
                                                    double dof = (res2 * 100.0) / res1;
                                                    dif = dif + " ~" + string.Format("{0:N2}", dof) + "%";
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    child_node.Nodes.Add(dif);  //создаем значения параметров мастера первого уровня 
                                    // Child texts must be unique per device. Dictionary.Add throws
                                    // on a duplicate, which ends the rebuild before the tree is
                                    // replaced.
                                    new_items.Add(child_node.Text, field[1]);  // добавляем в словарь
                                    child_node.Expand();
                                    item_node.Nodes.Add(child_node);     //добавляем в родительский узел
                                }
                            }
                            else //значения параметров первого уровня дерева
                            {
                                // Fields not in the list are shown for every device, including the
                                // master, even when their value is zero.
                                TreeNode child_node = new TreeNode(field[0]);  //созадем ветки первого уровня (значения параметров не мастера)
                                if (old_items.Keys.Contains(item_node.Text))
                                {
                                    if (old_items[item_node.Text].Keys.Contains(child_node.Text))
                                    {
                                        double difference = Math.Round(Convert.ToDouble(field[1]) - Convert.ToDouble(old_items[item_node.Text][child_node.Text]), 2);
                                        if (difference == 0)
                                            child_node.Nodes.Add(field[1]);
                                        else if (difference > 0)
                                            child_node.Nodes.Add(field[1] + " (" + old_items[item_node.Text][child_node.Text] + "+" + difference + ")");
                                        else
                                            child_node.Nodes.Add(field[1] + " (" + old_items[item_node.Text][child_node.Text] + difference + ")");
                                        // The raw value is stored, not the formatted text, so the
                                        // next read compares number against number.
                                        new_items.Add(child_node.Text, field[1]);  // добавляем в словарь 
                                    }
                                    else
                                    {
                                        child_node.Nodes.Add(field[1]);  //создаем значения параметров не мастера первого уровня 
                                        new_items.Add(child_node.Text, field[1]);  // добавляем в словарь
                                    }
                                }
                                else
                                {
                                    child_node.Nodes.Add(field[1]);
                                    new_items.Add(child_node.Text, field[1]);  // добавляем в словарь
                                }
                                child_node.Expand();
                                item_node.Nodes.Add(child_node);     //добавляем в родительский узел
                            }
                        }
                        tree_items.Add(item_node);  // добавляем дерево
                        // Rotates the history: the previous latest values become grold_items and
                        // the new values become old_items. Devices missing from this read keep
                        // their entries, so they still appear in the Excel export but not in the
                        // tree.
                        if (old_items.Keys.Contains(item_node.Text))
                        {
                            grold_items[item_node.Text] = old_items[item_node.Text];
                            old_items[item_node.Text] = new_items;
                        }
                        else
                        {
                            // On a device's first read, both dictionaries reference the same value
                            // dictionary. Its Excel differences are therefore all zero until the
                            // next read.
                            old_items.Add(item_node.Text, new_items);
                            grold_items.Add(item_node.Text, new_items);
                        }
                    }
                }
            }
            // The tree is replaced as a whole only after all devices are processed. Expand and
            // collapse changes made by the user are lost.
            tv_cbnt_ntwrk_stat.Nodes.Clear();
            tv_cbnt_ntwrk_stat.Nodes.AddRange(tree_items.ToArray());            // перерисовываем дерево
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            // With an empty tree, the tree is built from the stored contexts without sending a
            // request. Setting oldtime to newtime makes both exports omit the previous-read lines,
            // since each requires newtime > oldtime.
            if (tv_cbnt_ntwrk_stat.Nodes.Count == 0)
            {
                Read_Context_Click();
                oldtime = newtime;
            }
            string today = DateTime.Now.ToShortDateString();
            string now = newtime.ToLongTimeString();
            // The file name carries today's date and the time of the last rebuild. ':' is not
            // allowed in Windows file names, so it is written as ';' here, and both writers turn
            // it back into ':'.
            now = now.Replace(':', ';');
            SaveFileDialog sDialog = new SaveFileDialog();
            sDialog.Filter = "Notepad files (*.txt)|*.txt|Exel files (*.xls)|*.xls";
            sDialog.FilterIndex = 1;
            sDialog.RestoreDirectory = true;
            sDialog.FileName = "Диагностика по ШС №" + new string(Device.cbnt_info.cbnt_num_lbl).Trim('\0', ' ') + " (" + today.Replace('/', '.') + " " + now + ")"; // no NUL padding or '/' in a file name
            sDialog.DefaultExt = ".txt";
            if (sDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var s = Path.GetExtension(sDialog.FileName);
                    // The chosen extension selects the writer. Any other extension writes nothing
                    // and shows no message. An exception from either writer is reported in a
                    // message box.
                    switch (s.ToLower())
                    {
                        case ".txt":
                            SaveToNotepad(today, now, sDialog.FileName);
                            MessageBox.Show("Файл создан.");
                            break;
                        case ".xls":
                            SaveToExcel(today, now, sDialog.FileName);
                            MessageBox.Show("Файл создан.");
                            break;
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Ошибка при записи в файл: " + exc.Message);
                }
            }
        }

        /// <summary>
        /// Recursive text dump. A node with children writes its text, ":" and a line break, then
        /// its children. A leaf writes a tab and its text with no line break. Every call ends with
        /// a line break, so blank lines pile up as nesting closes. Example: root "Dev#3" → "Param"
        /// → "12" gives "Dev#3:\nParam:\n\t12\n\n\n".
        /// </summary>
        string NodeTreeToString(TreeNodeCollection nodes)
        {
            string buf = "";
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].GetNodeCount(false) > 0)
                {
                    buf = buf + nodes[i].Text + ":" + Environment.NewLine;
                    buf += NodeTreeToString(nodes[i].Nodes);
                }
                else
                {
                    buf = buf + "\t" + nodes[i].Text;
                }
            }
            buf += Environment.NewLine;
            return buf;
        }

        /// <summary>
        /// The header shows the last read time and, when an earlier rebuild exists, the previous
        /// time and the elapsed time, followed by the note, a separator and the tree dump. The
        /// previous-read line uses today's date with oldtime's clock time.
        /// </summary>
        void SaveToNotepad(string today, string now, string FileName)
        {
            string save_tree = NodeTreeToString(tv_cbnt_ntwrk_stat.Nodes);
            StreamWriter sw = new StreamWriter(FileName);
            now = now.Replace(';', ':');
            sw.WriteLine("Последнее считывание: " + today + " " + now);
            if (newtime > oldtime)
            {
                sw.WriteLine("Предыдущие считывание: " + today + " " + oldtime.ToLongTimeString());
                TimeSpan span = newtime - oldtime;
                // Only hours, minutes and seconds are joined, without zero padding. Example: 1 h 5
                // min 3 s gives "1:5:3", and whole days are not included.
                var times = span.Hours.ToString() + ":" + span.Minutes.ToString() + ":" + span.Seconds.ToString();
                sw.WriteLine("Разница времени: " + times);
            }
            sw.WriteLine("Примечание: " + Environment.NewLine + richTextBox.Text);
            sw.WriteLine("________________________________________________________________________");
            sw.WriteLine(save_tree);
            sw.Close();
        }

        /// <summary>
        /// Exports the raw values from old_items rather than the tree text, so no percentages or
        /// inline differences appear. A difference column is added only after a second rebuild,
        /// because oldtime must be newer than its default.
        /// </summary>
        void SaveToExcel(string today, string now, string FileName)
        {
            now = now.Replace(';', ':');
            bool diff = false;
            if (newtime > oldtime && oldtime != new DateTime())
                diff = true;
            var Excel_Base = new ExcelLibrary.SpreadSheet.Workbook();
            var exSheet = new ExcelLibrary.SpreadSheet.Worksheet("Диагностика по ШС");
            // Layout: row 0 holds labels and row 1 the matching values; row 2 holds the note; row
            // 3 holds the column headers; from row 4, each device name row is followed by its
            // field rows.
            exSheet.Cells[1, 0] = new Cell("Время считывания:");
            exSheet.Cells[0, 1] = new Cell("Последнее считывание:");
            exSheet.Cells[1, 1] = new Cell(newtime, "DD.MM.YYYY HH:MM:SS");
            if (diff)
            {
                exSheet.Cells[0, 3] = new Cell("Предыдущие считывание:");
                exSheet.Cells[1, 3] = new Cell(oldtime, "DD.MM.YYYY HH:MM:SS");
                TimeSpan span = newtime - oldtime;
                var times = span.Hours.ToString() + ":" + span.Minutes.ToString() + ":" + span.Seconds.ToString();
                exSheet.Cells[0, 4] = new Cell("Разница:");
                exSheet.Cells[1, 4] = new Cell(times);
            }
            exSheet.Cells[2, 0] = new Cell("Примечание:");
            exSheet.Cells[2, 1] = new Cell(richTextBox.Text);
            exSheet.Cells[3, 0] = new Cell("Параметр");
            exSheet.Cells[3, 1] = new Cell("Значение:");
            if (diff)
            {
                exSheet.Cells[3, 2] = new Cell("Разница:");
                exSheet.Cells[3, 3] = new Cell("Значение:");
            }
            int i = 0;
            // The row counter i is shared across devices, so device blocks follow each other with
            // no empty rows between them.
            foreach (var block in old_items.Keys)
            {
                exSheet.Cells[4 + i, 0] = new Cell(block);
                i++;
                foreach (var row in old_items[block].Keys)
                {
                    exSheet.Cells[4 + i, 0] = new Cell(row);
                    exSheet.Cells[4 + i, 1] = new Cell(old_items[block][row]);
                    // Every key in old_items also exists in grold_items, because they are added
                    // and rotated together, so the indexer cannot miss. The field key may still be
                    // absent there, and then the difference cells stay empty. Example: latest "50"
                    // and previous "47" give "+3" in column 2 and "47" in column 3.
                    if (diff && grold_items[block].ContainsKey(row))
                    {
                        double difference = Math.Round(Convert.ToDouble(old_items[block][row]) - Convert.ToDouble(grold_items[block][row]), 2);
                        if (difference == 0)
                            exSheet.Cells[4 + i, 2] = new Cell("0");
                        else if (difference > 0)
                            exSheet.Cells[4 + i, 2] = new Cell("+" + difference.ToString());
                        else
                            exSheet.Cells[4 + i, 2] = new Cell(difference.ToString());
                        exSheet.Cells[4 + i, 3] = new Cell(grold_items[block][row]);
                    }
                    i++;
                }
            }
            exSheet.Cells.ColumnWidth[0, 4] = 6000;
            exSheet.Cells.ColumnWidth[0, 0] = 17000;
            Excel_Base.Worksheets.Add(exSheet);
            Excel_Base.Save(FileName);
        }

        /// <summary>
        /// Disposes the designer container when disposing; the base class disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the tree fills the left panel, and the right panel holds the Read,
        /// Save and Clear buttons above the note box.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.panelLeftSide = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.tv_cbnt_ntwrk_stat = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.btSave = new System.Windows.Forms.Button();
            this.btn_tree_clear = new System.Windows.Forms.Button();
            this.btn_context_read = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panelLeftSide.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.panelRight);
            this.panel1.Controls.Add(this.panelLeftSide);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1025, 504);
            this.panel1.TabIndex = 0;
            // 
            // richTextBox
            // 
            this.richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox.Location = new System.Drawing.Point(14, 98);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(512, 388);
            this.richTextBox.TabIndex = 54;
            this.richTextBox.Text = "";
            // 
            // panelLeftSide
            // 
            this.panelLeftSide.Controls.Add(this.tv_cbnt_ntwrk_stat);
            this.panelLeftSide.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeftSide.Location = new System.Drawing.Point(0, 0);
            this.panelLeftSide.Name = "panelLeftSide";
            this.panelLeftSide.Size = new System.Drawing.Size(488, 504);
            this.panelLeftSide.TabIndex = 56;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.richTextBox);
            this.panelRight.Controls.Add(this.label1);
            this.panelRight.Controls.Add(this.btSave);
            this.panelRight.Controls.Add(this.btn_tree_clear);
            this.panelRight.Controls.Add(this.btn_context_read);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(488, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(537, 504);
            this.panelRight.TabIndex = 57;
            // 
            // tv_cbnt_ntwrk_stat
            // 
            this.tv_cbnt_ntwrk_stat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv_cbnt_ntwrk_stat.Location = new System.Drawing.Point(0, 0);
            this.tv_cbnt_ntwrk_stat.Name = "tv_cbnt_ntwrk_stat";
            this.tv_cbnt_ntwrk_stat.Size = new System.Drawing.Size(488, 504);
            this.tv_cbnt_ntwrk_stat.TabIndex = 56;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 60;
            this.label1.Text = "Примечание:";
            // 
            // btSave
            // 
            this.btSave.Location = new System.Drawing.Point(184, 19);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(154, 40);
            this.btSave.TabIndex = 59;
            this.btSave.Text = "Сохранить";
            this.btSave.UseVisualStyleBackColor = true;
            // 
            // btn_tree_clear
            // 
            this.btn_tree_clear.Location = new System.Drawing.Point(366, 19);
            this.btn_tree_clear.Name = "btn_tree_clear";
            this.btn_tree_clear.Size = new System.Drawing.Size(160, 40);
            this.btn_tree_clear.TabIndex = 58;
            this.btn_tree_clear.Text = "Очистить";
            this.btn_tree_clear.UseVisualStyleBackColor = true;
            // 
            // btn_context_read
            // 
            this.btn_context_read.Location = new System.Drawing.Point(14, 19);
            this.btn_context_read.Name = "btn_context_read";
            this.btn_context_read.Size = new System.Drawing.Size(149, 40);
            this.btn_context_read.TabIndex = 57;
            this.btn_context_read.Text = "Прочитать";
            this.btn_context_read.UseVisualStyleBackColor = true;
            // 
            // ctlExchangeDiagnostics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ctlExchangeDiagnostics";
            this.Size = new System.Drawing.Size(1025, 504);
            this.panel1.ResumeLayout(false);
            this.panelLeftSide.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
