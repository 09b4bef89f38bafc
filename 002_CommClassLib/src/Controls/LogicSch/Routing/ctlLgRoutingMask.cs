/*
 * Binds one LgRoutingMask to an editing panel: a numbered title, a combo box for the set, eight
 * toggle buttons for the bits of that set, an inverse check box and a list of keys. The
 * constructor pushes the mask's current state into each control, then subscribes to the mask's
 * change events so the matching *_Read or *_Refill method repaints its control. The *_Write and
 * click handlers write user input back into the mask; for the set, bits and inverse flag, the
 * screen is updated only through those mask events. Dispose removes every subscription from the
 * mask captured at construction.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CommClassLib.Controls.LogicSch.Routing
{
    public class ctlLgRoutingMask : UserControl
    {
        /// <summary>
        /// The setter stores a new mask and raises MaskChanged only when == reports old and new as
        /// different, so assigning the same mask again is silent. Replacing it does not move the
        /// event subscriptions made in the constructor; those stay on _BoundMask.
        /// </summary>
        public LgRoutingMask Mask
        {
            get { return _Mask; }
            set
            {
                LgRoutingMask oldVal = _Mask;
                LgRoutingMask newVal = value;

                if (!(oldVal == newVal))
                {
                    _Mask = value;
                    OnMaskChanged(oldVal, newVal);
                }
            }
        }
        public event ChangedEventHandler<LgRoutingMask> MaskChanged;
        /// <summary>
        /// Handlers are called only when at least one is attached; during the constructor none can
        /// be, so the first assignment there raises nothing.
        /// </summary>
        private void OnMaskChanged(LgRoutingMask o, LgRoutingMask n)
        {
            ChangedEventArgs<LgRoutingMask> e = new ChangedEventArgs<LgRoutingMask>(o, n);
            if (MaskChanged != null)
                MaskChanged(this, e);
        }

        private LgRoutingMask _Mask;
        /// <summary>
        /// The mask whose events the constructor subscribed to; Dispose detaches from this exact
        /// instance and then clears it.
        /// </summary>
        private LgRoutingMask _BoundMask;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox cbSet;
        /// <summary>
        /// btnValue_GetLst finds these by the btnValue name prefix, and the last digit of each name
        /// gives the bit index, so the names must end in a single digit from 1 to 8.
        /// </summary>
        private CustomButton btnValue1;
        private CustomButton btnValue2;
        private CustomButton btnValue3;
        private CustomButton btnValue4;
        private CustomButton btnValue5;
        private CustomButton btnValue6;
        private CustomButton btnValue7;
        private CustomButton btnValue8;
        private System.Windows.Forms.ListView lvKeys;
        private CustomButton btnKeysCreate;
        private CustomButton btnKeysDelete;
        private System.Windows.Forms.CheckBox chbInverse;
        private System.Windows.Forms.Label lblInverse;
        private System.Windows.Forms.Label lblKeys;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lblSet;
        private System.Windows.Forms.Label lblTitle;
        private Line line1;

        /// <summary>
        /// The mask must not be null, since its events are subscribed here. InitializeComponent
        /// runs before any *_Read call because those write to the child controls it creates. Each
        /// initial read happens before the matching user-input handler is attached, so filling the
        /// controls does not write back into the mask.
        /// </summary>
        public ctlLgRoutingMask(LgRoutingMask mask)
        {
            Mask = mask;
            _BoundMask = Mask;

            InitializeComponent();

            lblTitle_Read();
            Mask.NumChanged += lblTitle_Read;

            cbSet_Refill();
            Mask.SetChanged += cbSet_Read;
            cbSet.SelectedIndexChanged += cbSet_Write;

            btnValue_Read(this, null);
            Mask.ValueChanged += btnValue_Read;
            foreach (Control ctrl in btnValue_GetLst())
            {
                ctrl.Click += btnValue_Write;
            }
            // SetChanged has two handlers: cbSet_Read moves the combo selection, and this one
            // relabels the buttons for the new group of eight.
            Mask.SetChanged += btnValue_RefillText;
            btnValue_RefillText();

            chbInverse_Read(this, null);
            chbInverse.CheckedChanged += chbInverse_Write;
            Mask.InverseChanged += chbInverse_Read;

            lvKeys_Refill();
            Mask.Keys.Changed += lvKeys_Refill;
            lvKeys.DoubleClick += lvKeys_Dialog;
            btnKeysCreate.Click += btnKeysCreate_Click;
            btnKeysDelete.Click += btnKeysDelete_Click;
        }

        /// <summary>
        /// The title is the fixed text followed by the mask number, so number 5 gives the text with
        /// 5 appended.
        /// </summary>
        private void lblTitle_Read()
        {
            this.lblTitle.Text = $"Маска №{Mask.Num}";
        }
        /// <summary>
        /// NumChanged may arrive on a worker thread, so the update is marshalled to the UI thread
        /// with Invoke, which blocks the caller until the label is set.
        /// </summary>
        private void lblTitle_Read(object sender, ChangedEventArgs<Int32> e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => { this.lblTitle_Read(); }));
            }
            else
            {
                this.lblTitle_Read();
            }
        }

        /// <summary>
        /// The items follow GetValues order, which cbSet_Read and cbSet_Write rely on to map
        /// between an index and an LgRoutingOut value.
        /// </summary>
        private void cbSet_Refill()
        {
            this.cbSet.Items.Clear();
            List<LgRoutingOut> lgList = new List<LgRoutingOut>(LgRoutingOutEx.GetValues());
            for (int i = 0; i < lgList.Count; i++)
            {
                //       Пункт выпадающего списка
                this.cbSet.Items.Add(LgRoutingOutEx.ToString(lgList[i]));
            }
            cbSet_Read(this, null);
        }

        /// <summary>
        /// A Mask.Set value missing from GetValues gives IndexOf -1, which clears the selection.
        /// When the index changes, SelectedIndexChanged fires, so once the constructor has attached
        /// cbSet_Write, that handler runs with the newly selected entry.
        /// </summary>
        private void cbSet_Read(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => { this.cbSet_Read(sender, e); }));
                return;
            }
            List<LgRoutingOut> lgList = new List<LgRoutingOut>(LgRoutingOutEx.GetValues());
            cbSet.SelectedIndex = lgList.IndexOf(Mask.Set);
        }

        /// <summary>
        /// An index of -1 (no selection) or one past the list falls back to DSR_MASK_SET_UNDEF;
        /// index 2 writes the third value returned by GetValues.
        /// </summary>
        private void cbSet_Write(object sender, EventArgs e)
        {
            int idx = cbSet.SelectedIndex;
            List<LgRoutingOut> lgList = new List<LgRoutingOut>(LgRoutingOutEx.GetValues());
            LgRoutingOut tempVal = LgRoutingOut.DSR_MASK_SET_UNDEF;
            if (idx > (-1) && idx < lgList.Count)
                tempVal = lgList[idx];

            Mask.Set = tempVal;
        }

        /// <summary>
        /// The result follows Controls order, which runs from btnValue8 down to btnValue1, so
        /// callers take the bit index from the name, not from the list position.
        /// </summary>
        private List<Control> btnValue_GetLst()
        {
            Control[] ctrlsArr = new Control[this.Controls.Count];
            this.Controls.CopyTo(ctrlsArr, 0);
            List<Control> result = new List<Control>(ctrlsArr);
            result.RemoveAll(itm => !itm.Name.StartsWith("btnValue"));
            return result;
        }

        private void btnValue_Read(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => { this.btnValue_Read(sender, e); }));
                return;
            }
            List<Control> ctrlsLst = btnValue_GetLst();
            for (int i = 0; i < ctrlsLst.Count; i++)
            {
                // Every control named btnValue* must be a CustomButton, or this cast throws.
                CustomButton ctrl = (CustomButton)ctrlsLst[i];
                // The index is the last character of the name minus one: "btnValue3" gives 3 - 1 =
                // 2. It stays 0 to 7 whatever set is selected; only the captions change with the
                // set.
                int valueIdx =
                    int.Parse(
                        ctrl.Name[ctrl.Name.Length - 1].ToString()
                    ) - 1;
                Boolean valueVal = Mask.CheckValue(valueIdx);

                // A set bit uses the custom idle colour and SteelBlue in every other state; a
                // clear bit uses the system control colours.
                if (valueVal)
                {
                    ctrl.Appearance.BackColorIdle = Color.FromArgb(
                        200, 240, 255
                        );
                    ctrl.Appearance.BackColorFocus = Color.SteelBlue;
                    ctrl.Appearance.BackColorPushed = Color.SteelBlue;
                    ctrl.Appearance.BackColorBlocked = Color.SteelBlue;
                }
                else
                {
                    ctrl.Appearance.BackColorIdle = SystemColors.Control;
                    ctrl.Appearance.BackColorFocus = SystemColors.Control;
                    ctrl.Appearance.BackColorPushed = SystemColors.InactiveCaption;
                    ctrl.Appearance.BackColorBlocked = SystemColors.ControlLight;
                }
            }
        }

        /// <summary>
        /// Toggles the bit behind the clicked button by writing the opposite of its current state.
        /// The button colour is not changed here; that is left to btnValue_Read, which is
        /// subscribed to ValueChanged.
        /// </summary>
        private void btnValue_Write(object sender, EventArgs e)
        {
            CustomButton ctrl = (CustomButton)sender;
            int valueIdx = int.Parse(ctrl.Name[ctrl.Name.Length - 1].ToString()) - 1;
            Boolean valueVal = Mask.CheckValue(valueIdx);

            Mask.SetValue(valueIdx, !valueVal);
        }

        /// <summary>
        /// Each output family is split into groups of eight, and the group suffix decides the
        /// captions: any *_17_24 set makes buttons 1 to 8 read 17 to 24. A set matching no case,
        /// such as DSR_MASK_SET_UNDEF, leaves the previous captions in place.
        /// </summary>
        private void btnValue_RefillText()
        {
            switch (Mask.Set)
            {
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_1_8:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_1_8:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_1_8:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_1_8:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_1_8:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_1_8:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_1_8:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_1_8:
                case LgRoutingOut.DSR_MASK_SET_ERM_1_8:
                    this.btnValue1.Text = "1";
                    this.btnValue2.Text = "2";
                    this.btnValue3.Text = "3";
                    this.btnValue4.Text = "4";
                    this.btnValue5.Text = "5";
                    this.btnValue6.Text = "6";
                    this.btnValue7.Text = "7";
                    this.btnValue8.Text = "8";
                    break;

                case LgRoutingOut.DSR_MASK_SET_OUTPUT_9_16:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_9_16:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_9_16:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_9_16:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_9_16:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_9_16:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_9_16:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_9_16:
                case LgRoutingOut.DSR_MASK_SET_ERM_9_16:
                    this.btnValue1.Text = "9";
                    this.btnValue2.Text = "10";
                    this.btnValue3.Text = "11";
                    this.btnValue4.Text = "12";
                    this.btnValue5.Text = "13";
                    this.btnValue6.Text = "14";
                    this.btnValue7.Text = "15";
                    this.btnValue8.Text = "16";
                    break;

                case LgRoutingOut.DSR_MASK_SET_OUTPUT_17_24:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_17_24:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_17_24:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_17_24:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_17_24:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_17_24:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_17_24:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_17_24:
                case LgRoutingOut.DSR_MASK_SET_ERM_17_24:
                    this.btnValue1.Text = "17";
                    this.btnValue2.Text = "18";
                    this.btnValue3.Text = "19";
                    this.btnValue4.Text = "20";
                    this.btnValue5.Text = "21";
                    this.btnValue6.Text = "22";
                    this.btnValue7.Text = "23";
                    this.btnValue8.Text = "24";
                    break;

                case LgRoutingOut.DSR_MASK_SET_OUTPUT_25_32:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_25_32:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_25_32:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_25_32:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_25_32:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_25_32:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_25_32:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_25_32:
                case LgRoutingOut.DSR_MASK_SET_ERM_25_32:
                    this.btnValue1.Text = "25";
                    this.btnValue2.Text = "26";
                    this.btnValue3.Text = "27";
                    this.btnValue4.Text = "28";
                    this.btnValue5.Text = "29";
                    this.btnValue6.Text = "30";
                    this.btnValue7.Text = "31";
                    this.btnValue8.Text = "32";
                    break;

                case LgRoutingOut.DSR_MASK_SET_OUTPUT_33_40:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_33_40:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_33_40:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_33_40:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_33_40:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_33_40:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_33_40:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_33_40:
                case LgRoutingOut.DSR_MASK_SET_ERM_33_40:
                    this.btnValue1.Text = "33";
                    this.btnValue2.Text = "34";
                    this.btnValue3.Text = "35";
                    this.btnValue4.Text = "36";
                    this.btnValue5.Text = "37";
                    this.btnValue6.Text = "38";
                    this.btnValue7.Text = "39";
                    this.btnValue8.Text = "40";
                    break;

                case LgRoutingOut.DSR_MASK_SET_OUTPUT_41_48:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_41_48:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_41_48:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_41_48:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_41_48:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_41_48:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_41_48:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_41_48:
                case LgRoutingOut.DSR_MASK_SET_ERM_41_48:
                    this.btnValue1.Text = "41";
                    this.btnValue2.Text = "42";
                    this.btnValue3.Text = "43";
                    this.btnValue4.Text = "44";
                    this.btnValue5.Text = "45";
                    this.btnValue6.Text = "46";
                    this.btnValue7.Text = "47";
                    this.btnValue8.Text = "48";
                    break;

                case LgRoutingOut.DSR_MASK_SET_OUTPUT_49_56:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_49_56:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_49_56:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_49_56:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_49_56:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_49_56:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_49_56:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_49_56:
                case LgRoutingOut.DSR_MASK_SET_ERM_49_56:
                    this.btnValue1.Text = "49";
                    this.btnValue2.Text = "50";
                    this.btnValue3.Text = "51";
                    this.btnValue4.Text = "52";
                    this.btnValue5.Text = "53";
                    this.btnValue6.Text = "54";
                    this.btnValue7.Text = "55";
                    this.btnValue8.Text = "56";
                    break;

                case LgRoutingOut.DSR_MASK_SET_OUTPUT_57_64:
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_57_64:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_57_64:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_57_64:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_57_64:
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_57_64:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_57_64:
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_57_64:
                case LgRoutingOut.DSR_MASK_SET_ERM_57_64:
                    this.btnValue1.Text = "57";
                    this.btnValue2.Text = "58";
                    this.btnValue3.Text = "59";
                    this.btnValue4.Text = "60";
                    this.btnValue5.Text = "61";
                    this.btnValue6.Text = "62";
                    this.btnValue7.Text = "63";
                    this.btnValue8.Text = "64";
                    break;
            }
        }
        /// <summary>
        /// Runs the relabelling on the UI thread, invoking across threads when the event comes from
        /// elsewhere.
        /// </summary>
        private void btnValue_RefillText(object sender, ChangedEventArgs<LgRoutingOut> e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => { this.btnValue_RefillText(); }));
            }
            else
            {
                this.btnValue_RefillText();
            }
        }

        /// <summary>
        /// Changing Checked raises CheckedChanged, so chbInverse_Write then stores the same value
        /// back into the mask.
        /// </summary>
        private void chbInverse_Read(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => { this.chbInverse_Read(sender, e); }));
                return;
            }
            chbInverse.Checked = Mask.Inverse;
        }
        private void chbInverse_Write(object sender, EventArgs e)
        {
            Mask.Inverse = chbInverse.Checked;
        }

        /// <summary>
        /// Each caption is "SA" plus the value GroupNumToByte returns for the key's group and
        /// number. The key object goes into Tag so the dialog and delete handlers can get it back.
        /// </summary>
        private void lvKeys_Refill()
        {
            this.lvKeys.Items.Clear();
            foreach (LgRoutingKey key in Mask.Keys)
            {
                string itemText = "SA" +
                    LgRoutingKeyGroupsEx.GroupNumToByte(key.KeyGroup, key.KeyNum);

                ListViewItem item = new ListViewItem(itemText);
                item.Tag = key;

                this.lvKeys.Items.Add(item);
            }
        }

        /// <summary>
        /// The event arguments are not used; the whole list is rebuilt on the UI thread.
        /// </summary>
        private void lvKeys_Refill(object sender, CommClassLib.Utils.Observable.ObservableArgs<Int32, LgRoutingKey> e)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => { this.lvKeys_Refill(); }));
            }
            else
            {
                this.lvKeys_Refill();
            }
        }

        /// <summary>
        /// Opens the first selected key (the list allows only one) in a modal tool window hosting
        /// ctlLgRoutingKey. Once ShowDialog returns, the form is disposed and the list rebuilt so
        /// the caption shows any change to the key. With nothing selected, a double click does
        /// nothing.
        /// </summary>
        private void lvKeys_Dialog(object sender, EventArgs e)
        {
            if (lvKeys.SelectedItems.Count > 0)
            {
                ListViewItem item = lvKeys.SelectedItems[0];
                LgRoutingKey key = (LgRoutingKey)item.Tag;

                Form form = new Form();
                ctlLgRoutingKey ctrl = new ctlLgRoutingKey(key);

                ctrl.Dock = DockStyle.Fill;

                form.StartPosition = FormStartPosition.CenterParent;
                form.FormBorderStyle = FormBorderStyle.SizableToolWindow;

                form.Controls.Add(ctrl);

                form.ShowDialog(this);
                form.Dispose();

                lvKeys_Refill();
            }
        }

        /// <summary>
        /// Looks for a byte value not yet used by the mask's keys, starting from the new key's own
        /// value and incrementing while a key already has it. With keys at 0, 1 and 3 and a new key
        /// at 0, it tries 0 and 1, stops at 2 and adds that. The list is refreshed through the
        /// Keys.Changed subscription, not here.
        /// </summary>
        private void btnKeysCreate_Click(object sender, EventArgs e)
        {
            LgRoutingKey key = new LgRoutingKey(); // (0 - 63 Byte)
            while ( // Проверить наличие (Ключ (0 - 63 Byte) с таким значением)
                Mask.Keys.Find(k => k.GrpNumToByte() == key.GrpNumToByte())
                    != null
                )
            {
                // На единицу больше ранее проверяемое значение (0 - 63 Byte)
                key.ByteToGrpNum(key.GrpNumToByte() + 1);
            }

            Mask.Keys.Add(key);
        }
        /// <summary>
        /// Removes the selected key object from the mask and rebuilds the list; with no selection
        /// the click is ignored.
        /// </summary>
        private void btnKeysDelete_Click(object sender, EventArgs e)
        {
            if (lvKeys.SelectedItems.Count > 0)
            {
                ListViewItem item = lvKeys.SelectedItems[0];
                LgRoutingKey key = (LgRoutingKey)item.Tag;

                Mask.Keys.Remove(key);

                lvKeys_Refill();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Detaches every handler attached in the constructor, including both SetChanged
            // handlers, so the mask stops holding this disposed control and its events no longer
            // touch its controls. Clearing _BoundMask makes a second Dispose skip this block.
            if (disposing && _BoundMask != null)
            {
                _BoundMask.NumChanged -= lblTitle_Read;
                _BoundMask.SetChanged -= cbSet_Read;
                _BoundMask.ValueChanged -= btnValue_Read;
                _BoundMask.SetChanged -= btnValue_RefillText;
                _BoundMask.InverseChanged -= chbInverse_Read;
                _BoundMask.Keys.Changed -= lvKeys_Refill;
                _BoundMask = null;
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbSet = new System.Windows.Forms.ComboBox();
            this.lvKeys = new System.Windows.Forms.ListView();
            this.chbInverse = new System.Windows.Forms.CheckBox();
            this.lblInverse = new System.Windows.Forms.Label();
            this.lblKeys = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblSet = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnKeysDelete = new CommClassLib.Controls.CustomButton();
            this.btnKeysCreate = new CommClassLib.Controls.CustomButton();
            this.btnValue8 = new CommClassLib.Controls.CustomButton();
            this.btnValue7 = new CommClassLib.Controls.CustomButton();
            this.btnValue6 = new CommClassLib.Controls.CustomButton();
            this.btnValue5 = new CommClassLib.Controls.CustomButton();
            this.btnValue4 = new CommClassLib.Controls.CustomButton();
            this.btnValue3 = new CommClassLib.Controls.CustomButton();
            this.btnValue2 = new CommClassLib.Controls.CustomButton();
            this.btnValue1 = new CommClassLib.Controls.CustomButton();
            this.line1 = new CommClassLib.Controls.Line();
            this.SuspendLayout();
            // 
            // cbSet
            // 
            this.cbSet.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cbSet.FormattingEnabled = true;
            this.cbSet.Location = new System.Drawing.Point(76, 61);
            this.cbSet.Margin = new System.Windows.Forms.Padding(12);
            this.cbSet.Name = "cbSet";
            this.cbSet.Size = new System.Drawing.Size(234, 21);
            this.cbSet.TabIndex = 1;
            // 
            // lvKeys
            // 
            this.lvKeys.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lvKeys.BackColor = System.Drawing.SystemColors.Menu;
            this.lvKeys.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvKeys.GridLines = true;
            this.lvKeys.HideSelection = false;
            this.lvKeys.Location = new System.Drawing.Point(76, 128);
            this.lvKeys.MultiSelect = false;
            this.lvKeys.Name = "lvKeys";
            this.lvKeys.Size = new System.Drawing.Size(211, 24);
            this.lvKeys.TabIndex = 12;
            this.lvKeys.TileSize = new System.Drawing.Size(24, 24);
            this.lvKeys.UseCompatibleStateImageBehavior = false;
            this.lvKeys.View = System.Windows.Forms.View.SmallIcon;
            // 
            // chbInverse
            // 
            this.chbInverse.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.chbInverse.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chbInverse.Location = new System.Drawing.Point(73, 31);
            this.chbInverse.Margin = new System.Windows.Forms.Padding(12);
            this.chbInverse.Name = "chbInverse";
            this.chbInverse.Size = new System.Drawing.Size(21, 21);
            this.chbInverse.TabIndex = 18;
            this.chbInverse.UseVisualStyleBackColor = true;
            // 
            // lblInverse
            // 
            this.lblInverse.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblInverse.Location = new System.Drawing.Point(5, 30);
            this.lblInverse.Margin = new System.Windows.Forms.Padding(12);
            this.lblInverse.Name = "lblInverse";
            this.lblInverse.Size = new System.Drawing.Size(62, 21);
            this.lblInverse.TabIndex = 30;
            this.lblInverse.Text = "Инверсия:";
            this.lblInverse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblKeys
            // 
            this.lblKeys.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblKeys.Location = new System.Drawing.Point(5, 129);
            this.lblKeys.Margin = new System.Windows.Forms.Padding(12);
            this.lblKeys.Name = "lblKeys";
            this.lblKeys.Size = new System.Drawing.Size(62, 24);
            this.lblKeys.TabIndex = 29;
            this.lblKeys.Text = "Ключи:";
            this.lblKeys.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblValue
            // 
            this.lblValue.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblValue.Location = new System.Drawing.Point(5, 94);
            this.lblValue.Margin = new System.Windows.Forms.Padding(12);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(62, 24);
            this.lblValue.TabIndex = 28;
            this.lblValue.Text = "Значение:";
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSet
            // 
            this.lblSet.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSet.Location = new System.Drawing.Point(5, 62);
            this.lblSet.Margin = new System.Windows.Forms.Padding(12);
            this.lblSet.Name = "lblSet";
            this.lblSet.Size = new System.Drawing.Size(62, 21);
            this.lblSet.TabIndex = 27;
            this.lblSet.Text = "Сет:";
            this.lblSet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Location = new System.Drawing.Point(1, 1);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(316, 21);
            this.lblTitle.TabIndex = 31;
            this.lblTitle.Text = "Маска №";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnKeysDelete
            // 
            this.btnKeysDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnKeysDelete.Appearance.BackColorFocus = System.Drawing.Color.MistyRose;
            this.btnKeysDelete.Appearance.BackColorPushed = System.Drawing.Color.Salmon;
            this.btnKeysDelete.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnKeysDelete.Appearance.BorderColorFocus = System.Drawing.Color.DarkRed;
            this.btnKeysDelete.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnKeysDelete.Appearance.BorderColorPushed = System.Drawing.Color.DarkRed;
            this.btnKeysDelete.Appearance.Rotation = 0F;
            this.btnKeysDelete.Appearance.Smoothing = 0F;
            this.btnKeysDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnKeysDelete.Location = new System.Drawing.Point(286, 140);
            this.btnKeysDelete.Name = "btnKeysDelete";
            this.btnKeysDelete.Size = new System.Drawing.Size(24, 12);
            this.btnKeysDelete.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnKeysDelete.TabIndex = 16;
            this.btnKeysDelete.Text = "-";
            this.btnKeysDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnKeysDelete.UseVisualStyleBackColor = false;
            // 
            // btnKeysCreate
            // 
            this.btnKeysCreate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnKeysCreate.Appearance.BackColorFocus = System.Drawing.Color.Honeydew;
            this.btnKeysCreate.Appearance.BackColorPushed = System.Drawing.Color.PaleGreen;
            this.btnKeysCreate.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnKeysCreate.Appearance.BorderColorFocus = System.Drawing.Color.DarkGreen;
            this.btnKeysCreate.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnKeysCreate.Appearance.BorderColorPushed = System.Drawing.Color.DarkGreen;
            this.btnKeysCreate.Appearance.Rotation = 0F;
            this.btnKeysCreate.Appearance.Smoothing = 0F;
            this.btnKeysCreate.BackColor = System.Drawing.Color.Transparent;
            this.btnKeysCreate.Location = new System.Drawing.Point(286, 128);
            this.btnKeysCreate.Name = "btnKeysCreate";
            this.btnKeysCreate.Size = new System.Drawing.Size(24, 12);
            this.btnKeysCreate.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnKeysCreate.TabIndex = 15;
            this.btnKeysCreate.Text = "+";
            this.btnKeysCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnKeysCreate.UseVisualStyleBackColor = false;
            // 
            // btnValue8
            // 
            this.btnValue8.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue8.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue8.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue8.Appearance.Rotation = 0F;
            this.btnValue8.Appearance.Smoothing = 0F;
            this.btnValue8.BackColor = System.Drawing.Color.Transparent;
            this.btnValue8.Location = new System.Drawing.Point(286, 93);
            this.btnValue8.Name = "btnValue8";
            this.btnValue8.Size = new System.Drawing.Size(24, 24);
            this.btnValue8.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue8.TabIndex = 10;
            this.btnValue8.Text = "8";
            this.btnValue8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue8.UseVisualStyleBackColor = false;
            // 
            // btnValue7
            // 
            this.btnValue7.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue7.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue7.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue7.Appearance.Rotation = 0F;
            this.btnValue7.Appearance.Smoothing = 0F;
            this.btnValue7.BackColor = System.Drawing.Color.Transparent;
            this.btnValue7.Location = new System.Drawing.Point(256, 93);
            this.btnValue7.Name = "btnValue7";
            this.btnValue7.Size = new System.Drawing.Size(24, 24);
            this.btnValue7.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue7.TabIndex = 9;
            this.btnValue7.Text = "7";
            this.btnValue7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue7.UseVisualStyleBackColor = false;
            // 
            // btnValue6
            // 
            this.btnValue6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue6.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue6.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue6.Appearance.Rotation = 0F;
            this.btnValue6.Appearance.Smoothing = 0F;
            this.btnValue6.BackColor = System.Drawing.Color.Transparent;
            this.btnValue6.Location = new System.Drawing.Point(226, 93);
            this.btnValue6.Name = "btnValue6";
            this.btnValue6.Size = new System.Drawing.Size(24, 24);
            this.btnValue6.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue6.TabIndex = 8;
            this.btnValue6.Text = "6";
            this.btnValue6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue6.UseVisualStyleBackColor = false;
            // 
            // btnValue5
            // 
            this.btnValue5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue5.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue5.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue5.Appearance.Rotation = 0F;
            this.btnValue5.Appearance.Smoothing = 0F;
            this.btnValue5.BackColor = System.Drawing.Color.Transparent;
            this.btnValue5.Location = new System.Drawing.Point(196, 93);
            this.btnValue5.Name = "btnValue5";
            this.btnValue5.Size = new System.Drawing.Size(24, 24);
            this.btnValue5.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue5.TabIndex = 7;
            this.btnValue5.Text = "5";
            this.btnValue5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue5.UseVisualStyleBackColor = false;
            // 
            // btnValue4
            // 
            this.btnValue4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue4.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue4.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue4.Appearance.Rotation = 0F;
            this.btnValue4.Appearance.Smoothing = 0F;
            this.btnValue4.BackColor = System.Drawing.Color.Transparent;
            this.btnValue4.Location = new System.Drawing.Point(166, 93);
            this.btnValue4.Name = "btnValue4";
            this.btnValue4.Size = new System.Drawing.Size(24, 24);
            this.btnValue4.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue4.TabIndex = 6;
            this.btnValue4.Text = "4";
            this.btnValue4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue4.UseVisualStyleBackColor = false;
            // 
            // btnValue3
            // 
            this.btnValue3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue3.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue3.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue3.Appearance.Rotation = 0F;
            this.btnValue3.Appearance.Smoothing = 0F;
            this.btnValue3.BackColor = System.Drawing.Color.Transparent;
            this.btnValue3.Location = new System.Drawing.Point(136, 93);
            this.btnValue3.Name = "btnValue3";
            this.btnValue3.Size = new System.Drawing.Size(24, 24);
            this.btnValue3.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue3.TabIndex = 5;
            this.btnValue3.Text = "3";
            this.btnValue3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue3.UseVisualStyleBackColor = false;
            // 
            // btnValue2
            // 
            this.btnValue2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue2.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue2.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue2.Appearance.Rotation = 0F;
            this.btnValue2.Appearance.Smoothing = 0F;
            this.btnValue2.BackColor = System.Drawing.Color.Transparent;
            this.btnValue2.Location = new System.Drawing.Point(106, 93);
            this.btnValue2.Name = "btnValue2";
            this.btnValue2.Size = new System.Drawing.Size(24, 24);
            this.btnValue2.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue2.TabIndex = 4;
            this.btnValue2.Text = "2";
            this.btnValue2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue2.UseVisualStyleBackColor = false;
            // 
            // btnValue1
            // 
            this.btnValue1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnValue1.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue1.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnValue1.Appearance.Rotation = 0F;
            this.btnValue1.Appearance.Smoothing = 0F;
            this.btnValue1.BackColor = System.Drawing.Color.Transparent;
            this.btnValue1.Location = new System.Drawing.Point(76, 93);
            this.btnValue1.Name = "btnValue1";
            this.btnValue1.Size = new System.Drawing.Size(24, 24);
            this.btnValue1.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnValue1.TabIndex = 2;
            this.btnValue1.Text = "1";
            this.btnValue1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnValue1.UseVisualStyleBackColor = false;
            // 
            // line1
            // 
            this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line1.Location = new System.Drawing.Point(0, 16);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(317, 10);
            this.line1.TabIndex = 32;
            this.line1.Text = "line1";
            // 
            // ctlLgRoutingMask
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblInverse);
            this.Controls.Add(this.lblKeys);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblSet);
            this.Controls.Add(this.chbInverse);
            this.Controls.Add(this.lvKeys);
            this.Controls.Add(this.btnKeysDelete);
            this.Controls.Add(this.btnKeysCreate);
            this.Controls.Add(this.btnValue8);
            this.Controls.Add(this.btnValue7);
            this.Controls.Add(this.btnValue6);
            this.Controls.Add(this.btnValue5);
            this.Controls.Add(this.btnValue4);
            this.Controls.Add(this.btnValue3);
            this.Controls.Add(this.btnValue2);
            this.Controls.Add(this.btnValue1);
            this.Controls.Add(this.cbSet);
            this.Controls.Add(this.line1);
            this.Name = "ctlLgRoutingMask";
            this.Size = new System.Drawing.Size(316, 159);
            this.ResumeLayout(false);

        }
    }
}
