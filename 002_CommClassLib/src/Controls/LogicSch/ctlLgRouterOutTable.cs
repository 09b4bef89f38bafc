/*
 * Edits a list of LgBindingsOut elements in a grid where each row's Tag holds its element, and
 * shows the selected element's Destinations in the embedded ctlLgRouterOutDistTable. Assigning
 * Source raises SourceChanged, which rebuilds the rows and updates the buttons. Selecting a row
 * sets SelectedRouter, whose change event passes that element's Destinations to the side table and
 * also updates the buttons. Finishing a cell edit writes that row back into its element and then
 * redraws every row. The "+" and "-" buttons add to or remove from both Source and the grid.
 */
using CommClassLib.Device;
using CommClassLib.Utils;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls.LogicSch
{
    public partial class ctlLgRouterOutTable: UserControl
    {
        public ctlLgRouterOutTable()
        {
            InitializeComponent();

            dgvTable.SelectionChanged += new EventHandler(dgvTable_SelectionChanged);
            SourceChanged += new ChangedEventHandler<List<LgBindingsOut>>(dgvTable_Rows_Refill);
            dgvTable.CellEndEdit += new DataGridViewCellEventHandler(dgvTable_Cells_Write);

            SelectedRouterChanged += new ChangedEventHandler<LgBindingsOut>(ctlLgRouterOutDistTable_SelectedRouterChanged);

            btnCreate.Click += new EventHandler(btnCreate_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);

            SelectedRouterChanged += new ChangedEventHandler<LgBindingsOut>(btn_Enable);
            SourceChanged += new ChangedEventHandler<List<LgBindingsOut>>(btn_Enable);
            // Source and SelectedRouter both start as null, so this first call disables both
            // buttons.
            btn_Enable();
        }

        private List<LgBindingsOut> _Source = null;
        public List<LgBindingsOut> Source
        {
            get => _Source;
            set
            {
                List<LgBindingsOut> o = _Source;
                List<LgBindingsOut> n = value;
                // Only the reference is compared. Changing the contents of the same list raises
                // nothing, so call Refill for that case.
                if (o != n)
                {
                    _Source = value;
                    OnSourceChanged(o, n);
                }
            }
        }

        public event ChangedEventHandler<List<LgBindingsOut>> SourceChanged;
        protected void OnSourceChanged(List<LgBindingsOut> o, List<LgBindingsOut> n)
        {
            ChangedEventArgs<List<LgBindingsOut>> args = new ChangedEventArgs<List<LgBindingsOut>>(o, n);
            if (SourceChanged != null)
            {
                SourceChanged(this,args);
            }
        }

        private LgBindingsOut _SelectedRouter = null;
        public LgBindingsOut SelectedRouter
        {
            get => _SelectedRouter;
            set
            {
                LgBindingsOut o = _SelectedRouter;
                LgBindingsOut n = value;
                if (o != n)
                {
                    _SelectedRouter = value;
                    OnSelectedRouterChanged(o, n);
                }
            }
        }

        public event ChangedEventHandler<LgBindingsOut> SelectedRouterChanged;
        protected void OnSelectedRouterChanged(LgBindingsOut o, LgBindingsOut n)
        {
            ChangedEventArgs<LgBindingsOut> args = new ChangedEventArgs<LgBindingsOut>(o, n);
            if (SelectedRouterChanged != null)
            {
                SelectedRouterChanged(this, args);
            }
        }

        private void dgvTable_SelectionChanged(object sender, EventArgs e)
        {
            LgBindingsOut elm = null;

            if (dgvTable.SelectedRows.Count > 0)
            {
                // MultiSelect is off, so at most one row can be selected.
                elm = (LgBindingsOut)dgvTable.SelectedRows[0].Tag;
            }

            SelectedRouter = elm;
        }

        public void Refill()
        {
            // Rebuilds the rows from the current Source, the same way the SourceChanged handler
            // rebuilds them from e.New.
            dgvTable.Rows.Clear();

            if (Source != null)
            {
                foreach (LgBindingsOut elm in Source)
                {
                    dgvTable_Rows_Add(elm);
                }
            }
        }

        private void dgvTable_Cells_Read()
        {
            foreach (DataGridViewRow row in dgvTable.Rows)
            {
                dgvTable_Cells_Read(row);
            }
        }

        private void dgvTable_Cells_Read(DataGridViewRow row)
        {
            LgBindingsOut elm = (LgBindingsOut)row.Tag;

            DataGridViewComboBoxCell cell0 = (DataGridViewComboBoxCell)row.Cells[0];
            // The item list is rebuilt on every read: "-" comes first, then every type string, and
            // the value is the element's type as text.
            cell0.Items.Clear();
            cell0.Items.Add("-");
            cell0.Items.AddRange(LgOutTypesEx.ToStringsAll());
            cell0.Value = LgOutTypesEx.ToString(elm.AllowedType);

            DataGridViewTextBoxCell cell1 = (DataGridViewTextBoxCell)row.Cells[1];
            cell1.Value = elm.Shift.ToString();

            DataGridViewTextBoxCell cell2 = (DataGridViewTextBoxCell)row.Cells[2];
            cell2.Value = elm.Size.ToString();
        }

        /// <summary>
        /// Writes the row back into its element. Its type is parsed first, and every other element
        /// in Source with the same type is reset to 0. Example: A has type X, the user picks X on
        /// row B, so A becomes 0. The effect is that no two elements share a nonzero type.
        /// </summary>
        private void dgvTable_Cells_Write(DataGridViewRow row)
        {
            LgBindingsOut elm = (LgBindingsOut)row.Tag;

            DataGridViewComboBoxCell cell0 = (DataGridViewComboBoxCell)row.Cells[0];
            elm.AllowedType = LgOutTypesEx.Parse((string)cell0.Value);

            List<LgBindingsOut> elms = Source.FindAll(delegate (LgBindingsOut itm) { return itm.AllowedType == elm.AllowedType; });
            elms.Remove(elm);
            foreach (LgBindingsOut elmb in elms)
            {
                elmb.AllowedType = 0;
            }

            DataGridViewTextBoxCell cell1 = (DataGridViewTextBoxCell)row.Cells[1];
            // A value that is not a string becomes null and fails to parse, so the element keeps
            // its old Shift. The reread below then shows that old value again.
            if (int.TryParse(cell1.Value as string, out int value1))
            {
                elm.Shift = value1;
            }

            DataGridViewTextBoxCell cell2 = (DataGridViewTextBoxCell)row.Cells[2];
            if (int.TryParse(cell2.Value as string, out int value2))
            {
                elm.Size = value2;
            }

            // All rows are reread because other rows' types may have been reset above.
            dgvTable_Cells_Read();
        }

        private void dgvTable_Cells_Write(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = dgvTable.Rows[e.RowIndex];
            dgvTable_Cells_Write(row);
        }

        private void dgvTable_Rows_Add(LgBindingsOut elm)
        {
            dgvTable.Rows.Add();
            // The Tag is set before the row is selected. Selecting the row raises
            // SelectionChanged, and its handler reads the Tag to set SelectedRouter to the new
            // element.
            DataGridViewRow row = dgvTable.Rows[dgvTable.Rows.Count - 1];
            row.Tag = elm;
            row.Selected = false;
            row.Selected = true;

            dgvTable_Cells_Read(row);
        }

        private void dgvTable_Rows_Remove(LgBindingsOut elm)
        {
            // Rows are matched by reference to the element.
            for (int i = 0; i < dgvTable.Rows.Count; i++)
            {
                DataGridViewRow row = dgvTable.Rows[i];
                if (row.Tag == elm)
                {
                    dgvTable.Rows.RemoveAt(i);
                }
            }
        }

        private void dgvTable_Rows_Refill(object sender, ChangedEventArgs<List<LgBindingsOut>> e)
        {
            dgvTable.Rows.Clear();
            if (e.New != null)
            {
                foreach (LgBindingsOut elm in e.New)
                {
                    dgvTable_Rows_Add(elm);
                }
            }
        }

        private void ctlLgRouterOutDistTable_SelectedRouterChanged(object sender, ChangedEventArgs<LgBindingsOut> e)
        {
            // A null selection leaves the side table showing the last selected element's
            // Destinations.
            if (e.New != null)
            {
                ctlLgRouterOutDistTable.Source = e.New.Destinations;
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Needs Source to be non-null; btn_Enable enables this button only in that case.
            LgBindingsOut elm = new LgBindingsOut();
            Source.Add(elm);
            dgvTable_Rows_Add(elm);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // This button is enabled only when SelectedRouter is non-null. Removing the row
            // changes the grid selection, and SelectedRouter follows it.
            LgBindingsOut elm = SelectedRouter;
            Source.Remove(elm);
            dgvTable_Rows_Remove(elm);
        }

        private void btn_Enable()
        {
            // Create needs a list to add to; Delete also needs a selected element.
            btnCreate.Enabled = Source != null;
            btnDelete.Enabled = Source != null && SelectedRouter != null;
        }

        private void btn_Enable(object sender, EventArgs e)
        {
            btn_Enable();
        }
    }
}
