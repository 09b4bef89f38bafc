/*
 * Grid editor for the gate list of an LgSch. Each grid row keeps its LgGate in Tag, and
 * Source.Gates is the list the buttons add to and remove from, with the grid kept in step. The
 * index column shows each gate's 1-based position in that list. A click in the logic column cycles
 * the gate's Logic value. Row selection sets SelectedGate, and its change event updates the
 * buttons and is consumed by the enclosing editor.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Windows.Forms;

namespace CommClassLib.Controls.LogicSch
{
    public partial class ctlLgGateTable : UserControl
    {
        #region Source: LgSch

        /// <summary>
        /// Changing Source refreshes the button states but does not refill the grid; callers must
        /// call Refill themselves.
        /// </summary>
        private LgSch _Source;
        public LgSch Source
        {
            get
            {
                return _Source;
            }
            set
            {
                LgSch ologv = _Source;
                LgSch nlogv = value;
                if (ologv != nlogv)
                {
                    _Source = value;
                    this.OnSourceChanged(ologv, nlogv);
                }
            }
        }

        public event ChangedEventHandler<LgSch> SourceChanged;
        protected void OnSourceChanged(LgSch o, LgSch n)
        {
            ChangedEventArgs<LgSch> e = new ChangedEventArgs<LgSch>(o, n);
            if (SourceChanged != null) { SourceChanged(this, e); }
        }

        #endregion

        public ctlLgGateTable()
        {
            // Source is assigned before any handler exists, so no SourceChanged subscriber runs
            // here. That is why the buttons are evaluated explicitly below.
            Source = new LgSch();
            
            InitializeComponent();
            
            dgvGates.SelectionChanged += new EventHandler(dgvTable_SelectionChanged);
            btnGatesCreate.Click += new EventHandler(btnGatesCreate_Click);
            btnGatesDelete.Click += new EventHandler(btnGatesDelete_Click);
            // The buttons are re-evaluated when the selected gate changes and when Source changes.
            this.SelectedGateChanged += new ChangedEventHandler<LgGate>(btnGates_Enable);
            this.SourceChanged += new ChangedEventHandler<LgSch>(btnGates_Enable);
            btnGates_Enable();

            this.dgvGates.CellClick += new DataGridViewCellEventHandler(dgvTable_Cells_LogicClicked);
        }

        #region Gates

        private LgGate _SelectedGate;
        public LgGate SelectedGate
        {
            get
            {
                return _SelectedGate;
            }
            set
            {
                LgGate ologv = _SelectedGate;
                LgGate nlogv = value;
                if (ologv != nlogv)
                {
                    _SelectedGate = value;
                    this.OnSelectedGateChanged(ologv, nlogv);
                }
            }
        }

        public event ChangedEventHandler<LgGate> SelectedGateChanged;
        protected void OnSelectedGateChanged(LgGate o, LgGate n)
        {
            ChangedEventArgs<LgGate> e = new ChangedEventArgs<LgGate>(o, n);
            if (SelectedGateChanged != null) { SelectedGateChanged(this, e); }
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected. With no selection SelectedGate
        /// becomes null, which disables the delete button.
        /// </summary>
        private void dgvTable_SelectionChanged(object sender, EventArgs e)
        {
            LgGate selgate = null;
            if (dgvGates.SelectedRows.Count > 0)
            {  
                selgate = (LgGate)dgvGates.SelectedRows[0].Tag;
            }
            this.SelectedGate = selgate;
        }

        /// <summary>
        /// Each gate is re-added through dgvTable_Rows_Add, which selects its row. After a refill
        /// of a non-empty list, the last gate is therefore the selected one.
        /// </summary>
        public void Refill()
        {
            dgvGates.Rows.Clear();
            if(Source != null)
            {
                foreach(LgGate l in Source.Gates)
                {
                    dgvTable_Rows_Add(l);
                }
            }
        }

        private void dgvTable_Cells_Refill()
        {
            foreach(DataGridViewRow r in dgvGates.Rows)
            {
                dgvTable_Cells_Refill(r);
            }
        }
        /// <summary>
        /// Positions come from Source.Gates, so removing a gate renumbers every later row. A row
        /// whose gate is not in the list shows 0, because IndexOf returns -1.
        /// </summary>
        private void dgvTable_Cells_Refill(DataGridViewRow row)
        {
            LgGate lg = (LgGate)(row.Tag);
            DataGridViewTextBoxCell cell_num = (DataGridViewTextBoxCell)(row.Cells[0]);
            cell_num.Value = Source.Gates.IndexOf(lg) + 1;
            
            DataGridViewButtonCell cell_logic = (DataGridViewButtonCell)(row.Cells[1]);
            // Only Logic values 1 to 3 have a label; any other value is shown as "-".
            switch(lg.Logic)
            {
                case 1:
                    cell_logic.Value = "ИЛИ";
                    break;
                case 2:
                    cell_logic.Value = "И";
                    break;
                case 3:
                    cell_logic.Value = "НЕ";
                    break;
                default:
                    cell_logic.Value = "-";
                    break;
            }
        }
        private void dgvTable_Cells_LogicClicked(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 means the column header was clicked, and that is ignored.
            if (e.RowIndex > -1)
            {
                DataGridViewRow row = dgvGates.Rows[e.RowIndex];
                if (dgvGates.Columns[e.ColumnIndex] == clmGatesLogic)
                {
                    LgGate lg = (LgGate)(row.Tag);
                    // Cycles 1 → 2 → 3 → 1: from 3 the increment gives 4, which wraps to 1. An
                    // unlabelled 0 becomes 1 on the first click.
                    lg.Logic++;
                    if(lg.Logic > 3)
                    {
                        lg.Logic = 1;
                    }
                    dgvTable_Cells_Refill();
                }
            }
        }

        private void dgvTable_Rows_Add(LgGate gate)
        {
            // The single empty row is appended at the end, so the last index is the new row.
            dgvGates.Rows.Add(1);
            DataGridViewRow row = dgvGates.Rows[dgvGates.Rows.Count - 1];
            row.Tag = gate;
            // Clearing and then setting the selection moves the grid's selection to the new row.
            // Through SelectionChanged, this makes the new gate SelectedGate.
            row.Selected = false;
            row.Selected = true;
            dgvTable_Cells_Refill();
        }
        private void dgvTable_Rows_Remove(LgGate gate)
        {
            for(int i = 0; i < dgvGates.Rows.Count; i++)
            {
                DataGridViewRow row = dgvGates.Rows[i];
                LgGate lgt = (LgGate)(row.Tag);
                if (lgt == gate)
                {
                    dgvGates.Rows.Remove(row);
                    // Steps back after a removal so the row that shifted into slot i is still
                    // checked. Every row holding this gate is removed.
                    i--;
                }
            }
            dgvTable_Cells_Refill();
        }

        private void btnGatesCreate_Click(object sender, EventArgs e)
        {
            LgGate gate = new LgGate();
            Source.Gates.Add(gate);
            dgvTable_Rows_Add(gate);
        }
        /// <summary>
        /// The button is enabled only while SelectedGate is non-null, so the gate removed is the
        /// selected one.
        /// </summary>
        private void btnGatesDelete_Click(object sender, EventArgs e)
        {
            LgGate gate = SelectedGate;
            Source.Gates.Remove(gate);
            dgvTable_Rows_Remove(gate); 
        }
        private void btnGates_Enable()
        {
            btnGatesCreate.Enabled = Source != null;
            btnGatesDelete.Enabled = Source != null && SelectedGate != null;
        }
        private void btnGates_Enable(object sender, EventArgs e)
        {
            btnGates_Enable();
        }

        #endregion
    }
}
