/*
 * Edits the list of output destinations for one router output as rows of a grid. Each row's Tag
 * holds an LgBindingsOutDst, the Shift column is edited as text, and the Type column offers the
 * allowed types gathered from the enclosing ctlLgRouterOutTable. Assigning Source raises
 * SourceChanged, which rebuilds the rows and updates the + and - buttons; selecting a row sets
 * SelectedDist. A finished cell edit is written back into the tagged entry, and then every row is
 * re-read so the grid shows the corrected values. The + and - buttons add to or remove from Source
 * and the grid together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommClassLib.Controls;
using CommClassLib.Controls.Decorators;
using CommClassLib.Device;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch
{
    public partial class ctlLgRouterOutDistTable
        : UserControl
    {
        //---------------------------------------------------------------------
        private List<LgBindingsOutDst> _Source;
        /// <summary>Источник данных</summary>
        [XmlIgnore]
        public List<LgBindingsOutDst> Source
        {
            get { return _Source; }
            set
            {
                // Only a different list reference raises SourceChanged; assigning the same list
                // again does not rebuild the rows, even if its contents have changed.
                List<LgBindingsOutDst> oldValue = _Source;
                List<LgBindingsOutDst> newValue = value;
                if (oldValue != newValue)
                {
                    _Source = value;
                    OnSourceChanged(oldValue, newValue);
                }
            }
        }
        /// <summary>Возникает при изменении свойства Source</summary>
        public event ChangedEventHandler<List<LgBindingsOutDst>> SourceChanged;
        /// <summary>Генерация события SourceChanged</summary>
        protected void OnSourceChanged
            (List<LgBindingsOutDst> o,
            List<LgBindingsOutDst> n)
        {
            var args = new ChangedEventArgs<List<LgBindingsOutDst>>(o, n);
            if (SourceChanged != null) SourceChanged(this, args);
        }
        //---------------------------------------------------------------------
        /// <summary>Удобное свойство</summary>
        public ctlLgRouterOutTable Parent
        {
            // Walks up from the direct container until it meets a ctlLgRouterOutTable and returns
            // the nearest one; returns null when no ancestor is of that type.
            get
            {
                Control ctl = base.Parent;
                ctlLgRouterOutTable result = null;
                while (ctl != null)
                {
                    if (ctl is ctlLgRouterOutTable)
                    {
                        result = (ctlLgRouterOutTable)ctl;
                        ctl = null;
                    }
                    else
                    {
                        ctl = ctl.Parent;
                    }
                }
                return result;
            }
        }
        private List<LgOutTypes> Parent_GetTypesList()
        {
            // Collects the distinct non-None AllowedType values of the enclosing table's Source in
            // order of first appearance, e.g. [A, None, A, B] gives [A, B]. Needs an ancestor
            // ctlLgRouterOutTable whose Source is not null.
            var result = new List<LgOutTypes>();
            foreach (var itm in Parent.Source)
            {
                if (itm.AllowedType != LgOutTypes.None
                    && (!result.Contains(itm.AllowedType)))
                    result.Add(itm.AllowedType);
            }
            return result;
        }
        //---------------------------------------------------------------------
        private LgBindingsOutDst _SelectedDist;
        /// <summary>Выбранный путь</summary>
        public LgBindingsOutDst SelectedDist
        {
            get { return _SelectedDist; }
            set
            {
                LgBindingsOutDst oldValue = _SelectedDist;
                LgBindingsOutDst newValue = value;
                if (oldValue != newValue)
                {
                    _SelectedDist = value;
                    OnSelectedDistChanged(oldValue, newValue);
                }
            }
        }
        /// <summary>Возникает при изменении свойства SelectedDist</summary>
        public event ChangedEventHandler<LgBindingsOutDst> SelectedDistChanged;
        /// <summary>Генерация события SelectedDistChanged</summary>
        protected void OnSelectedDistChanged(LgBindingsOutDst o, LgBindingsOutDst n)
        {
            var args = new ChangedEventArgs<LgBindingsOutDst>(o, n);
            if (SelectedDistChanged != null) SelectedDistChanged(this, args);
        }
        //---------------------------------------------------------------------
        private void dgvTable_SelectionChanged(object sender, EventArgs e)
        {
            LgBindingsOutDst itm = null;
            // With MultiSelect off, at most one row is selected; an empty selection yields null,
            // which disables the delete button through SelectedDistChanged.
            if (dgvTable.SelectedRows.Count > 0)
                itm = (LgBindingsOutDst) dgvTable.SelectedRows[0].Tag;
            SelectedDist = itm;
        }
        //---------------------------------------------------------------------
        public ctlLgRouterOutDistTable()
        {
            InitializeComponent();

            // The refill handler is subscribed to SourceChanged before btn_Enable, so on each
            // Source change the rows are rebuilt before the buttons are re-evaluated.
            dgvTable.SelectionChanged += dgvTable_SelectionChanged;

            SourceChanged += dgvTable_Rows_Refill;
            dgvTable.CellEndEdit += dgvTable_Cells_Write;

            btnCreate.Click += btnCreate_Click;
            btnDelete.Click += btnDelete_Click;

            SelectedDistChanged += btn_Enable;
            SourceChanged += btn_Enable;

            // Source and SelectedDist are still null here, so both buttons start disabled.
            btn_Enable();
        }
        //---------------------------------------------------------------------
        /// <summary>Передать элементы Source в dgvTable</summary>
        private void dgvTable_Cells_Read()
        {
            // Re-reads every row; this runs after each edit because one edit can reset the type of
            // other entries.
            foreach (DataGridViewRow row in dgvTable.Rows)
            {
                dgvTable_Cells_Read(row);
            }
        }
        /// <summary>Передать элементы Source в dgvTable</summary>
        private void dgvTable_Cells_Read(DataGridViewRow row)
        {
            var dist = (LgBindingsOutDst) row.Tag;
            var clm0 = (DataGridViewTextBoxCell) row.Cells[0];
            clm0.Value = dist.Shift.ToString();
            var clm1 = (DataGridViewComboBoxCell) row.Cells[1];
            // The item list is rebuilt for each row from the parent table's current types, with
            // "-" as the first choice.
            clm1.Items.Clear();
            clm1.Items.Add("-");
            List<LgOutTypes> types = Parent_GetTypesList();
            clm1.Items.AddRange(LgOutTypesEx.ToString(types.ToArray()));
            // An entry whose type is no longer offered is reset to None here, so reading a row can
            // change the underlying data, not only the grid.
            if (types.Contains(dist.AllowedType)) { }
            else
            {
                dist.AllowedType = LgOutTypes.None;
            }
            clm1.Value = LgOutTypesEx.ToString(dist.AllowedType);
        }
        /// <summary>Передать текст ячейки в свойство</summary>
        private void dgvTable_Cells_Write(DataGridViewRow row)
        {
            var dist = (LgBindingsOutDst) row.Tag;
            int tryI;
            var clm0 = (DataGridViewTextBoxCell) row.Cells[0];
            // Text that does not parse as an int, such as "" or "1a", leaves Shift unchanged; the
            // re-read at the end then puts the old value back into the cell.
            if (int.TryParse(clm0.Value as string, out tryI))
            {
                dist.Shift = tryI;
            }
            var clm1 = (DataGridViewComboBoxCell) row.Cells[1];
            // The chosen combo text is parsed back into a type, then checked against the parent's
            // offered types in the same way as on read.
            dist.AllowedType = LgOutTypesEx.Parse((string) clm1.Value);

            List<LgOutTypes> types = Parent_GetTypesList();
            if (types.Contains(dist.AllowedType)) { }
            else
            {
                dist.AllowedType = LgOutTypes.None;
            }

            // Keeps each type on at most one destination: every other entry that held the same
            // type is reset to None. For example, if rows 1 and 3 both hold type B after row 3 is
            // edited, row 1 becomes None.
            List<LgBindingsOutDst> finded =
                Source.FindAll((itm) => itm.AllowedType == dist.AllowedType);
            finded.Remove(dist);
            foreach (var itm in finded)
            {
                itm.AllowedType = LgOutTypes.None;
            }
            dgvTable_Cells_Read();
        }
        /// <summary>Передать текст ячейки в свойство</summary>
        private void dgvTable_Cells_Write(object sender, DataGridViewCellEventArgs e)
        {
            // Handler for CellEndEdit; the whole row is written back, not just the edited cell.
            DataGridViewRow row = this.dgvTable.Rows[e.RowIndex];
            dgvTable_Cells_Write(row);
        }
        private void dgvTable_Rows_Add(LgBindingsOutDst dist)
        {
            // The new row is appended last and tagged before its cells are filled, because reading
            // the cells needs the Tag.
            dgvTable.Rows.Add(1);
            DataGridViewRow row = dgvTable.Rows[dgvTable.Rows.Count - 1];
            row.Tag = dist;
            // Clearing and then setting Selected makes the new row the selected one, so
            // SelectedDist can follow the added entry through SelectionChanged.
            row.Selected = false;
            row.Selected = true;
            dgvTable_Cells_Read(row);
        }
        private void dgvTable_Rows_Remove(LgBindingsOutDst dist)
        {
            // Removes the rows whose Tag is == to dist.
            for (int i = 0; i < dgvTable.Rows.Count; i++)
            {
                DataGridViewRow row = this.dgvTable.Rows[i];
                LgBindingsOutDst itm = (LgBindingsOutDst) row.Tag;
                if (itm == dist)
                {
                    dgvTable.Rows.RemoveAt(i);
                }
            }
        }
        private void dgvTable_Rows_Refill(object sender,
            ChangedEventArgs<List<LgBindingsOutDst>> e)
        {
            // Handler for SourceChanged: empties the grid and adds one row per item of the new
            // list; a null list leaves the grid empty.
            dgvTable.Rows.Clear();
            if (e.New != null)
            {
                foreach (var itm in e.New)
                {
                    dgvTable_Rows_Add(itm);
                }
            }
        }
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // The button is enabled only while Source is not null. The new entry is appended both
            // to Source and, as the last row, to the grid.
            LgBindingsOutDst dist = new LgBindingsOutDst();
            this.Source.Add(dist);
            dgvTable_Rows_Add(dist);
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The button is enabled only while an entry is selected. The entry is removed from
            // Source first, then its row is removed from the grid.
            LgBindingsOutDst dist = this.SelectedDist;
            this.Source.Remove(dist);
            dgvTable_Rows_Remove(dist);
        }
        private void btn_Enable()
        {
            // Re-run on every SourceChanged and SelectedDistChanged.
            btnCreate.Enabled = (Source != null);
            btnDelete.Enabled = (Source != null) && (SelectedDist != null);
        }
        private void btn_Enable(object sender, EventArgs e)
        {
            btn_Enable();
        }
    }
}
