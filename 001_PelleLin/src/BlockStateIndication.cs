/*
 * Draws a selectable card for network devices as a Windows Forms panel, built in one of two modes.
 * The addressed constructor shows one device: an address label, a status label that
 * RefreshCbntNtwrkTree fills from the device's network spec entry, a firmware label that
 * UpdateFirmwareVer fills, and a rows panel that FormatAndPlaceLblList lays out. The width-only
 * constructor lists every actual address from Device_t, grouped by device type and subtype, with
 * one text row for each non-empty group. Mouse enter, leave and click on the panel and on the
 * child controls wired to it move the card among four colour states. ChangeClrSchema then repaints
 * from a shared palette array indexed by that state.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CommClassLib.RequestManager;
using System.Drawing;

namespace PelleLin
{
    /// <summary>
    /// t_bsi fixes the mode. Normal cards own the address, status, firmware and rows-panel
    /// controls, while common cards create only the rows in lstLabel. For that reason
    /// ChangeClrSchema, RefreshCbntNtwrkTree and FormatAndPlaceLblList branch on t_bsi before
    /// touching those controls.
    /// </summary>
    public class BlockStateIndication : Panel
    {
        #region Static

        /// <summary>
        /// Pixel gaps used in the layout sums, all 5; e.g. the rows panel top is START_Y + 22 +
        /// SPACE_Y_1 = 32.
        /// </summary>
        const int START_Y = 5;
        const int SPACE_Y_1 = 5;
        const int SPACE_Y_2 = 5;
        const int SPACE_X = 5;
        const int SPACE_X_BOTTOM = 5;
        const int SPACE_LAB_Y = 5;
        const int SPACE_LAB_X = 5;

        /// <summary>
        /// Status label. Its Text also drives ChangeClrSchema, which picks its colour and
        /// visibility by comparing the text with fixed strings.
        /// </summary>
        Label lb_PwrStat;
        Label label1;
        Label label5;
        /// <summary>
        /// Firmware label. Common cards never assign it, so it stays null there, and its uses check
        /// for null.
        /// </summary>
        Label fwVerLbl = null;
        CheckBox checkBox1;
        Panel panel1;

        /// <summary>
        /// Selection and hover flags; together they pick one of the four palette entries for every
        /// repaint.
        /// </summary>
        bool is_bsi_selected = false;
        bool is_bsi_mouse_in = false;

        /// <summary>
        /// Rows whose texts ChangeClrSchema and FormatAndPlaceLblList inspect; in common mode it
        /// holds one label per device group.
        /// </summary>
        List<Label> lstLabel;

        /// <summary>
        /// Readonly and set only in the constructors, so a card never switches mode.
        /// </summary>
        public readonly t_type_bsi t_bsi;
        public enum t_type_bsi
        {
            normal,
            common
        }

        /// <summary>
        /// Called from the IsBsiSelected setter after the repaint, with this card as sender; a null
        /// delegate means no listener.
        /// </summary>
        public delegate void OnSelect(object sender);
        public OnSelect OnSelectDelegate = null;
        public delegate void OnDeselect(object sender);
        public OnDeselect OnDeselectDelegate = null;

        byte addr;
        /// <summary>
        /// Writing Addr also rewrites label1, which only the addressed constructor creates;
        /// RefreshCbntNtwrkTree and UpdateFirmwareVer look the device up by the stored addr.
        /// </summary>
        public byte Addr
        {
            get { return addr; }
            set 
            { 
               addr = value;
               label1.Text = DevUtils.Addr2String(addr);
            }
        }

        /// <summary>
        /// Member order gives the palette index: unselected_leave 0, unselected_enter 1,
        /// selected_enter 2, selected_leave 3, matching the four entries of arr_ClrStruct.
        /// </summary>
        enum t_enum_bsi_stat
        {
            unselected_leave,
            unselected_enter,
            selected_enter,
            selected_leave,
        }

        /// <summary>
        /// One palette entry: the card background plus colours for the status label when working or
        /// off, header rows, value rows and the address label.
        /// </summary>
        struct t_strct_clr_schema
        {
            public Color back_color;
            public Color block_in_work;
            public Color block_off;
            public Color header_indi;
            public Color val_indi;
            public Color addr_block;     
        }

        /// <summary>
        /// Fills all four palette entries, and both constructors call it first because every
        /// repaint reads arr_ClrStruct. Few fields differ between states; e.g. hovering over a
        /// selected card moves its background from (240, 240, 100) to pure yellow and the working
        /// colour from PaleGreen to LimeGreen.
        /// </summary>
        void clr_struct_arr_set()
        {
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].addr_block = Color.White;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].back_color = Color.WhiteSmoke;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].block_in_work = Color.PaleGreen;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].block_off = Color.Pink;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].header_indi = Color.GhostWhite;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].val_indi = Color.White;

            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_enter].addr_block = Color.White;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_enter].back_color  = Color.Lavender;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_enter].block_in_work = Color.PaleGreen;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_enter].block_off = Color.Pink;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_enter].header_indi = Color.GhostWhite;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_enter].val_indi = Color.White;

            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_leave].addr_block = Color.White;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_leave].back_color = System.Drawing.Color.FromArgb(240, 240, 100);
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_leave].block_in_work = Color.PaleGreen;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_leave].block_off = Color.Pink;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_leave].header_indi = Color.LightYellow;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_leave].val_indi = Color.White;

            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_enter].addr_block = Color.White;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_enter].back_color = System.Drawing.Color.FromArgb(255, 255, 0);
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_enter].block_in_work = Color.LimeGreen;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_enter].block_off = Color.Pink;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_enter].header_indi = Color.GhostWhite;
            this.arr_ClrStruct[(int)t_enum_bsi_stat.selected_enter].val_indi = Color.White;
        }
        /// <summary>
        /// Taken from Device_t.Instance when the card is built, and used for address lists, spec
        /// lookups and firmware strings.
        /// </summary>
        Device_t device = Device_t.Instance;
        RequestManager_t req_man = RequestManager_t.Instance;
        /// <summary>
        /// Sized for the four t_enum_bsi_stat values. As a field initializer it already exists when
        /// a constructor body calls clr_struct_arr_set.
        /// </summary>
        t_strct_clr_schema[] arr_ClrStruct = new t_strct_clr_schema[4];

        #endregion
  
        /// <summary>
        /// Builds a single-device card of the given width. The controls are created first because
        /// the mouse wiring and the layout sums below read their sizes and positions.
        /// </summary>
        public BlockStateIndication(int container_width, byte _addr)
        {
            this.clr_struct_arr_set();
            this.t_bsi = t_type_bsi.normal;

            // Nothing in this constructor adds to lstLabel; only the common constructor fills it.
            lstLabel = new List<Label>();
            label1    = new Label();
            lb_PwrStat = new Label();
            fwVerLbl = null;
            label5    = new Label();
            panel1     = new Panel();
            checkBox1  = new CheckBox();

            #region Mouse event processing

            // Children get the same handlers because WinForms raises MouseLeave on the panel when
            // the pointer moves onto a child. Without them the hover colours would drop while the
            // pointer is still over the card.
            this.MouseEnter += new EventHandler(this.BlockStateIndication_MouseEnter);
            this.MouseLeave += new EventHandler(this.BlockStateIndication_MouseLeave);
            this.MouseClick += new MouseEventHandler(this.BlockStateIndication_MouseClick);

            label1.MouseEnter += new EventHandler(this.BlockStateIndication_MouseEnter);
            label1.MouseClick += new MouseEventHandler(this.BlockStateIndication_MouseClick);
            label1.MouseLeave += new EventHandler(this.BlockStateIndication_MouseLeave);

            lb_PwrStat.MouseEnter += new EventHandler(this.BlockStateIndication_MouseEnter);
            lb_PwrStat.MouseClick += new MouseEventHandler(this.BlockStateIndication_MouseClick);
            lb_PwrStat.MouseLeave += new EventHandler(this.BlockStateIndication_MouseLeave);

            panel1.MouseEnter += new EventHandler(this.BlockStateIndication_MouseEnter);
            panel1.MouseClick += new MouseEventHandler(this.BlockStateIndication_MouseClick);
            panel1.MouseLeave += new EventHandler(this.BlockStateIndication_MouseLeave);

            #endregion Mouse event processing

            //LABEL 1: ADDR ----------------------------------------------------
            //
            label1.BackColor = System.Drawing.Color.White;
            label1.Location = new System.Drawing.Point(SPACE_X, START_Y);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(80, 22);
            label1.TabIndex = 0;
            label1.Text = DevUtils.Addr2String(_addr);
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // --------------------------------------------------  LABEL 1: ADDR
            
            //LABEL 2: POWER STATUS -----------------------------------------------
            //
            lb_PwrStat.BackColor = System.Drawing.Color.LightGray;
            lb_PwrStat.Name = "lb_PwrStat";
            lb_PwrStat.Padding = new Padding(3, 0, 0, 0);
            lb_PwrStat.Size = new System.Drawing.Size(60, 22);
            // Right-aligns the status label; with a width of 300 it sits at X = 300 - 60 - 10 =
            // 230, level with the address label.
            lb_PwrStat.Location = new System.Drawing.Point(container_width - lb_PwrStat.Size.Width - SPACE_X * 2, START_Y);
            lb_PwrStat.TabIndex = 2;
            lb_PwrStat.Text = "";
            lb_PwrStat.TextAlign = ContentAlignment.MiddleLeft;
            //
            // -----------------------------------------------  LABEL 2: POWER STATUS

            //LABEL 3: SELC --------------------------------------------------------
            //
            fwVerLbl = new System.Windows.Forms.Label();
            fwVerLbl.BackColor = System.Drawing.Color.White;
            // Starts below the status row at 5 + 22 + 5 = 32, the same top as panel1.
            fwVerLbl.Location = new System.Drawing.Point(SPACE_X, lb_PwrStat.Location.Y + lb_PwrStat.Height + SPACE_Y_1);
            fwVerLbl.Name = "label4";
            // Fills the remaining width; for a width of 300 that is 300 - 5 - 5 - 4 = 286.
            fwVerLbl.Size = new System.Drawing.Size(container_width - fwVerLbl.Location.X - SPACE_X - 4, 18);
            fwVerLbl.TabIndex = 3;
            //
            // ----------------------------------------------------  LABEL 3: SELC

            // ROWS PANEL ----------------------------------------------------------------
            //
            panel1.Location = new System.Drawing.Point(SPACE_X, lb_PwrStat.Location.Y + lb_PwrStat.Height + SPACE_Y_1);
            // The width must be set before FormatAndPlaceLblList runs, since every row width there
            // is derived from it.
            panel1.Width = container_width - SPACE_X;
            //
            // ----------------------------------------------------------------  ROWS PANEL

            this.FormatAndPlaceLblList();

            // Read after FormatAndPlaceLblList has set panel1.Height, so n11.Y is the bottom of
            // the rows panel.
            var n11 = new Point(SPACE_X, panel1.Location.Y + panel1.Height);

            this.Controls.Add(label1);
            this.Controls.Add(lb_PwrStat);
            if (this.fwVerLbl != null) {
                this.Controls.Add(fwVerLbl);
            }
            this.Controls.Add(label5);
            this.Controls.Add(panel1);

            this.BackColor = System.Drawing.Color.WhiteSmoke;
            // lstLabel is still empty here, so the height is panel top + firmware label + gap: 32
            // + 18 + 5 = 55.
            if (this.lstLabel.Count == 0) {
                this.Size = new System.Drawing.Size(container_width, panel1.Location.Y + (fwVerLbl != null ? fwVerLbl.Height : 0) + SPACE_Y_2);
            }
            else {
                this.Size = new System.Drawing.Size(container_width, n11.Y + SPACE_X_BOTTOM + SPACE_Y_2);
            }

            // Stores addr for RefreshCbntNtwrkTree, so it has to come before that call.
            this.Addr = _addr;
            // Runs last: the colour pass inside FormatAndPlaceLblList hid the status label while
            // its text was empty, and this call sets the text and shows the label.
            this.RefreshCbntNtwrkTree();
        }

        /// <summary>
        /// Builds the summary card: one row per device group found among the actual addresses, with
        /// no address, status or firmware controls.
        /// </summary>
        public BlockStateIndication(int container_width)
        {
            this.clr_struct_arr_set();
            this.lstLabel = new List<Label>();
            this.t_bsi = t_type_bsi.common;

            List<byte> li_bADr = this.device.GetActualAddrs();
            List<string> ls_dev = new List<string>();

            string s_CKK = "";
            string s_MIR = "";
            string s_MU = "";
            string s_CFC = "";
            string s_CKC1 = "";
            string s_PRD1 = "";
            string s_VHD = "";
            string s_VYHD = "";
            string s_FPD = "";
            string s_LUM = "";
            string s_BP = "";

            for (int i = 0; i < li_bADr.Count; i++) {
                // The device type picks the group; types outside the switch fall into the default
                // branch and add nothing.
                byte b_myself_ctr_net_dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(li_bADr[i]);
                switch (b_myself_ctr_net_dev_type) {
                    case (byte)t_cbnt_ntwrk_dev_type.center: {
                        // Every entry except the first is preceded by a comma, so two center
                        // blocks numbered 1 and 3 give " №1, №3".
                        if (s_CKK.Length > 0) {
                            s_CKK += ",";
                        }
                        s_CKK += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                        break;
                    }
                    case (byte)t_cbnt_ntwrk_dev_type.mir: {
                        if (s_MIR.Length > 0) {
                            s_MIR += ",";
                        }
                        // MIR and MU entries use the Addr2String text instead of a block number
                        // and are joined by bare commas.
                        s_MIR += DevUtils.Addr2String((byte)li_bADr[i]);
                        break;
                    }
                    case (byte)t_cbnt_ntwrk_dev_type.mu: {
                        if (s_MU.Length > 0) {
                            s_MU += ",";
                        }
                        s_MU += DevUtils.Addr2String((byte)li_bADr[i]);
                        break;
                    }

                    case (byte)t_cbnt_ntwrk_dev_type.ch: {
                        // ch and tedsfx types split further by subtype. The continue in each inner
                        // default goes straight to the next address, so unknown subtypes are
                        // skipped.
                        switch (Device_t.GetDeviceSubTypeFromDevAdd((byte)li_bADr[i])) {
                            case t_cbnt_ntwrk_dev_subtype.cfc: {
                                if (s_CFC.Length > 0) {
                                    s_CFC += ",";
                                }
                                s_CFC += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            case t_cbnt_ntwrk_dev_subtype.ct: {
                                if (s_CKC1.Length > 0) {
                                    s_CKC1 += ",";
                                }
                                s_CKC1 += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            case t_cbnt_ntwrk_dev_subtype.rem: {
                                if (s_PRD1.Length > 0) {
                                    s_PRD1 += ",";
                                }
                                s_PRD1 += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            default: {
                                continue;
                            }
                        }
                        break;
                    }

                    case (byte)t_cbnt_ntwrk_dev_type.tedsfx: {
                        switch (Device_t.GetDeviceSubTypeFromDevAdd((byte)li_bADr[i])) {
                            case t_cbnt_ntwrk_dev_subtype.@in: {
                                if (s_VHD.Length > 0) {
                                    s_VHD += ",";
                                }
                                s_VHD += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            case t_cbnt_ntwrk_dev_subtype.@out: {
                                if (s_VYHD.Length > 0) {
                                    s_VYHD += ",";
                                }
                                s_VYHD += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            case t_cbnt_ntwrk_dev_subtype.sum: {
                                if (s_FPD.Length > 0) {
                                    s_FPD += ",";
                                }
                                s_FPD += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            case t_cbnt_ntwrk_dev_subtype.drs: {
                                if (s_LUM.Length > 0) {
                                    s_LUM += ",";
                                }
                                s_LUM += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            case t_cbnt_ntwrk_dev_subtype.bp: {
                                if (s_BP.Length > 0) {
                                    s_BP += ",";
                                }
                                s_BP += " №" + Device_t.GetBlockNum((byte)li_bADr[i]);
                                break;
                            }
                            default: {
                                continue;
                            }
                        }
                        break;
                    }

                    default: {
                        break;
                    }
                }
            }

            // Groups are emitted in this fixed order whatever the address order is, and empty
            // groups produce no row.
            if (s_CKK.Length != 0) {
                ls_dev.Add("ЦКК " + s_CKK);
            }

            if (s_MIR.Length != 0) {
                ls_dev.Add("МИР " + s_MIR);
            }

            if (s_MU.Length != 0) {
                ls_dev.Add("МУ " + s_MU);
            }

            if (s_CFC.Length != 0) {
                ls_dev.Add("СФС " + s_CFC);
            }

            if (s_CKC1.Length != 0) {
                ls_dev.Add("ЦКС/ЦКУ " + s_CKC1);
            }

            if (s_PRD1.Length != 0) {
                ls_dev.Add("ПРМ/ПРД " + s_PRD1);
            }

            if (s_VHD.Length != 0) {
                ls_dev.Add("ВХ " + s_VHD);
            }

            if (s_VYHD.Length != 0) {
                ls_dev.Add("ВЫХ " + s_VYHD);
            }

            if (s_FPD.Length != 0) {
                ls_dev.Add("ФПА " + s_FPD);
            }

            if (s_LUM.Length != 0) {
                ls_dev.Add("ЛУМ " + s_LUM);
            }

            if (s_BP.Length != 0) {
                ls_dev.Add("БП " + s_BP);
            }

            // space_y is the top of the next row. Rows sit at 5, 32, 59 and so on, each 22 high
            // with a 5 gap.
            int space_y = 5;
            for (int i = 0; i < ls_dev.Count; i++) {
                Label lbl1 = new Label();
                lbl1.Text = ls_dev[i];
                lbl1.BackColor = System.Drawing.Color.White;
                // Rows span the card width minus 15, e.g. 285 for a width of 300.
                lbl1.Size = new System.Drawing.Size(container_width - 15, 22);
                lbl1.Location = new System.Drawing.Point(SPACE_X, space_y);
                space_y += SPACE_Y_1 + lbl1.Size.Height;
                lbl1.TabIndex = i;
                lbl1.TextAlign = ContentAlignment.MiddleLeft;
                // Each row forwards mouse events, so the summary card selects and highlights like
                // a single-device card.
                lbl1.MouseEnter += new EventHandler(this.BlockStateIndication_MouseEnter);
                lbl1.MouseLeave += new EventHandler(this.BlockStateIndication_MouseLeave);
                lbl1.MouseClick += new MouseEventHandler(this.BlockStateIndication_MouseClick);
                this.lstLabel.Add(lbl1);
                this.Controls.Add(lbl1);
            }

            // With three rows the height is 59 + 22 + 5 = 86; with none it is 5 + 5 = 10.
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            // Height follows the last row. If no group matched, lstLabel is empty and the height
            // ends at the first row position.
            this.Size = new System.Drawing.Size(container_width, (lstLabel.Count > 0 ? lstLabel[lstLabel.Count - 1].Location.Y + lstLabel[lstLabel.Count - 1].Size.Height : space_y) + SPACE_Y_2); 
        }

        /// <summary>
        /// Repaints for the given state. Normal cards colour the status label by its text: "В
        /// работе" takes block_in_work, empty text hides the label, and any other text takes
        /// block_off. Rows reading "Неисправности:" or "Состояние:" take the header colour and all
        /// other rows the value colour. Common cards repaint only the background and rows.
        /// </summary>
        private void ChangeClrSchema(t_enum_bsi_stat stat)
        {
            if (t_bsi == t_type_bsi.normal)
            {
                this.BackColor = arr_ClrStruct[(int)stat].back_color;

                // STATUS LABEL
                if (lb_PwrStat.Text == "В работе")
                {
                    this.lb_PwrStat.Visible = true;
                    lb_PwrStat.BackColor = arr_ClrStruct[(int)stat].block_in_work;
                }
                else if (lb_PwrStat.Text == "")
                {
                    lb_PwrStat.Visible = false;
                }
                else
                {
                    lb_PwrStat.Visible = true;
                    lb_PwrStat.BackColor = arr_ClrStruct[(int)stat].block_off;
                }

                // INDICATIONS LABELS
                for (int i = 0; i < lstLabel.Count; i++)
                {
                    if (
                        (lstLabel[i].Text == "Неисправности:") ||
                        (lstLabel[i].Text == "Состояние:")
                        )
                    {
                        lstLabel[i].BackColor = arr_ClrStruct[(int)stat].header_indi;
                    }
                    else
                    {
                        lstLabel[i].BackColor = arr_ClrStruct[(int)stat].val_indi;
                    }
                }

                // label1 is touched only in the normal branch, since common cards never create it.
                label1.BackColor = arr_ClrStruct[(int)stat].addr_block;
            }
            else
            {
                this.BackColor = arr_ClrStruct[(int)stat].back_color;
                for (int i = 0; i < lstLabel.Count; i++)
                {
                    lstLabel[i].BackColor = arr_ClrStruct[(int)stat].val_indi;
                }
            }
        }

        /// <summary>
        /// The setter repaints from the current hover flag, then calls the matching delegate, even
        /// when the value has not changed.
        /// </summary>
        public bool IsBsiSelected
        {
            get { return is_bsi_selected;  }
            set { 
                is_bsi_selected = value;
                
                if (value)
                {
                    t_enum_bsi_stat stat = is_bsi_mouse_in ? t_enum_bsi_stat.selected_enter : t_enum_bsi_stat.selected_leave;
                    this.ChangeClrSchema(stat);

                    //Delegate
                    if (this.OnSelectDelegate != null)
                    {
                        OnSelectDelegate(this);
                    }
                }
                else
                {
                    t_enum_bsi_stat stat = is_bsi_mouse_in ? t_enum_bsi_stat.unselected_enter : t_enum_bsi_stat.unselected_leave;
                    this.ChangeClrSchema(stat);

                    //Delegate
                    if (this.OnDeselectDelegate != null)
                    {
                        OnDeselectDelegate(this);
                    }
                }
            }
        }

        #region Mouse event handlers

        /// <summary>
        /// A click always selects and calls OnSelectDelegate again, even when the card is already
        /// selected. Nothing in this class deselects, so the owner has to set IsBsiSelected to
        /// false.
        /// </summary>
        private void BlockStateIndication_MouseClick(object sender, MouseEventArgs e)
        {
            IsBsiSelected = true;
            // IsBsiSelected was just set to true, so this always picks selected_enter, overriding
            // the setter's choice when the hover flag was false.
            t_enum_bsi_stat stat = IsBsiSelected ? t_enum_bsi_stat.selected_enter : t_enum_bsi_stat.unselected_enter;
            this.ChangeClrSchema(stat);
        }

        /// <summary>
        /// Chooses the leave colours from the selection flag alone, then clears the hover flag for
        /// later setter calls.
        /// </summary>
        private void BlockStateIndication_MouseLeave(object sender, EventArgs e)
        {
            t_enum_bsi_stat stat = IsBsiSelected ? t_enum_bsi_stat.selected_leave : t_enum_bsi_stat.unselected_leave;
            this.ChangeClrSchema(stat);

            this.is_bsi_mouse_in = false;
        }

        private void BlockStateIndication_MouseEnter(object sender, EventArgs e)
        {
            this.is_bsi_mouse_in = true;
            t_enum_bsi_stat stat = IsBsiSelected ? t_enum_bsi_stat.selected_enter : t_enum_bsi_stat.unselected_enter;
            this.ChangeClrSchema(stat);
        }

        #endregion Mouse event handlers

        /// <summary>
        /// Updates normal cards only. A spec unit whose dev_add matches addr counts as an entry: a
        /// set LOST bit in its status shows "Нет связи!" in pink, otherwise the label shows "В
        /// работе". Without an entry, the master device's own address shows "В работе" and any
        /// other address shows "Нет данных!".
        /// </summary>
        public void RefreshCbntNtwrkTree()
        {
            if (this.t_bsi == t_type_bsi.normal)
            {
                Device_t.t_cbnt_ntwrk_unit_spec spec_unit = this.device.CbntNtwrkSpec.GetSpecUnitByAddr(this.addr);
                if (spec_unit.dev_add == this.addr)
                {
                    if ((spec_unit.status & (uint)Device_t.t_cbnt_ntwrk_dev_status_mask.LOST) > 0)
                    {
                        lb_PwrStat.Text = "Нет связи!";
                        lb_PwrStat.BackColor = Color.Pink;
                        lb_PwrStat.Visible = true;
                    }
                    else
                    {
                        lb_PwrStat.Text = "В работе";
                        // Uses the resting palette colour whatever the current state is; the next
                        // ChangeClrSchema call recolours it.
                        lb_PwrStat.BackColor = this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].block_in_work;
                        lb_PwrStat.Visible = true;
                    }

                }
                else
                {
                    if (this.addr == device.MstrDevID.DevAddr)
                    {
                        lb_PwrStat.Text = "В работе";
                        lb_PwrStat.BackColor = this.arr_ClrStruct[(int)t_enum_bsi_stat.unselected_leave].block_in_work;
                        lb_PwrStat.Visible = true;
                    }
                    else
                    {
                        lb_PwrStat.Text = "Нет данных!";
                        lb_PwrStat.BackColor = Color.Pink;
                        lb_PwrStat.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the firmware label with a heading line and the version text from Device_t, makes
        /// it 30 high for two lines, and resizes the card. With no rows the new height is 32 + 30 +
        /// 5 = 67.
        /// </summary>
        public void UpdateFirmwareVer()
        {
            if (this.fwVerLbl != null) {
                this.fwVerLbl.Text = "Версия ПО:\n";
                this.fwVerLbl.Text += device.GetOffFirmwareVerString(this.addr);
                this.fwVerLbl.Size = new System.Drawing.Size(this.fwVerLbl.Size.Width, 30);

                if (this.lstLabel.Count == 0) {
                    this.Size = new System.Drawing.Size(this.Size.Width, this.panel1.Location.Y + (fwVerLbl != null ? fwVerLbl.Height : 0) + SPACE_Y_2);
                }
                else {
                    // With rows, the height is the last row's top plus 5 + 5.
                    this.Size = new System.Drawing.Size(this.Size.Width, lstLabel[lstLabel.Count - 1].Location.Y + SPACE_X_BOTTOM + SPACE_Y_2);
                }
            }
        }

        /// <summary>
        /// Lays out lstLabel inside panel1 for normal cards. Header rows start at X 0, value rows
        /// are indented by 5, and each row is as tall as its word-wrapped text.
        /// </summary>
        public void FormatAndPlaceLblList()
        {
            if (this.t_bsi == t_type_bsi.normal)
            {
                this.CreateGraphics();

                var n11 = new Point(0, 0);
                int space_y = n11.Y;
                // Text is measured in a box 30 narrower than panel1 with a proposed height of 100,
                // e.g. 265 for a 295-wide panel.
                int lblWidth = panel1.Width - 30;
                Size sz2 = new Size(lblWidth, 100);

                for (int i = 0; i < lstLabel.Count; i++)
                {
                    if ((lstLabel[i].Text == "Неисправности:") ||
                        (lstLabel[i].Text == "Состояние:"))
                    {
                        lstLabel[i].Location = new Point(n11.X, space_y);
                        // Header width is panel1.Width - 5 - panel1.X, e.g. 295 - 5 - 5 = 285;
                        // value rows lose another 5 to their indent, giving 280.
                        lstLabel[i].Width = panel1.Width - n11.X - SPACE_X_BOTTOM - panel1.Location.X;

                    }
                    else
                    {
                        lstLabel[i].Location = new Point(n11.X + SPACE_X_BOTTOM, space_y);
                        lstLabel[i].Width = panel1.Width - n11.X - SPACE_X_BOTTOM - SPACE_X_BOTTOM - panel1.Location.X;

                    }

                    // The measured height lets multi-line texts get taller rows, and space_y then
                    // advances by that height plus 5.
                    Size sz = TextRenderer.MeasureText(lstLabel[i].Text, lstLabel[i].Font, sz2, TextFormatFlags.WordBreak);
                    lstLabel[i].Height = sz.Height;

                    space_y += lstLabel[i].Size.Height + SPACE_Y_1;

                    // Handlers are attached on every call, and the row is added to panel1's
                    // controls.
                    lstLabel[i].MouseEnter += new EventHandler(this.BlockStateIndication_MouseEnter);
                    lstLabel[i].MouseClick += new MouseEventHandler(this.BlockStateIndication_MouseClick);
                    lstLabel[i].MouseLeave += new EventHandler(this.BlockStateIndication_MouseLeave);

                    this.panel1.Controls.Add(lstLabel[i]);
                }

                // panel1 ends at the bottom of the last row, or is 5 high when there are no rows.
                if (lstLabel.Count > 0)
                {
                    this.panel1.Height = lstLabel[lstLabel.Count - 1].Location.Y + lstLabel[lstLabel.Count - 1].Height;
                }
                else
                {
                    this.panel1.Height = SPACE_X_BOTTOM;
                }


                // Repaints with the leave colours for the current selection, which also sets the
                // status label's visibility from its text.
                t_enum_bsi_stat stat = IsBsiSelected ? t_enum_bsi_stat.selected_leave : t_enum_bsi_stat.unselected_leave;
                this.ChangeClrSchema(stat);
            }
        }
    }
}
