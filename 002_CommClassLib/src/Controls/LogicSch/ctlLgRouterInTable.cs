/*
 * Edits a list of input bindings in a grid where each row's Tag holds its LgBindingsIn, so rows
 * and list items stay linked by reference. Assigning Source rebuilds the rows through Refill.
 * Ending a cell edit writes that row back into its item, then rereads every row, because the write
 * can change other items. The + and - buttons add a new item or remove the selected one from both
 * the list and the grid, and they are re-enabled whenever Source or SelectedRouter changes; grid
 * selection drives SelectedRouter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

using CommClassLib.Controls.Decorators;
using CommClassLib.Utils;
using CommClassLib.Device;

namespace CommClassLib.Controls.LogicSch
{
    /// <summary> Таблица привязок входов
    /// </summary>
    public partial class ctlLgRouterInTable : UserControl
    {
        #region Панимация : Основные
        List<LgBindingsIn> _Source;
        /// <summary> Таблица привязок
        /// </summary>
        public List<LgBindingsIn> Source
        {
            set
            {
                var o = _Source;
                var n = value;
                // Reference comparison: reassigning the same list does not rebuild the grid, so
                // call Refill after changing its contents from outside.
                if (o != n)
                {
                    _Source = value;
                    OnSourceChanged(o, n);
                }
            }
            get
            {
                return _Source;
            }
        }
        public event ChangedEventHandler<List<LgBindingsIn>> SourceChanged;
        protected void OnSourceChanged(List<LgBindingsIn> o, List<LgBindingsIn> n)
        {
            var e = new ChangedEventArgs<List<LgBindingsIn>>(o, n);
            if (SourceChanged != null)
            {
                SourceChanged(this, e);
            }
        }

        LgBindingsIn _SelectedRouter;
        /// <summary> Выбранная привязка
        /// </summary>
        public LgBindingsIn SelectedRouter
        {
            set
            {
                var o = _SelectedRouter;
                var n = value;
                if (o != n)
                {
                    _SelectedRouter = value;
                    OnSelectedRouterChanged(o, n);
                }
            }
            get
            {
                return _SelectedRouter;
            }
        }
        public event ChangedEventHandler<LgBindingsIn> SelectedRouterChanged;
        protected void OnSelectedRouterChanged(LgBindingsIn o, LgBindingsIn n)
        {
            var e = new ChangedEventArgs<LgBindingsIn>(o, n);
            if (SelectedRouterChanged != null)
            {
                SelectedRouterChanged(this, e);
            }
        }


        private void dgvTable_SelectionChanged(object sender, EventArgs e)
        {
            LgBindingsIn r = null;
            // With MultiSelect off at most one row is selected; no selection gives null, which
            // disables the delete button.
            if (dgvTable.SelectedRows.Count > 0)
            {
                r = (LgBindingsIn)dgvTable.SelectedRows[0].Tag;
            }
            SelectedRouter = r;
        }
        #endregion

        public ctlLgRouterInTable()
        {
            this.InitializeComponent();
            dgvTable.SelectionChanged += dgvTable_SelectionChanged;

            // Any new list, including null, rebuilds the grid through Refill.
            SourceChanged += dgvTable_Rows_Refill;
            dgvTable.CellEndEdit += dgvTable_Cells_Write;
            btnCreate.Click += btnCreate_Click;
            btnDelete.Click += btnDelete_Click;

            // Hooked to both change events and run once here because both properties start null,
            // so both buttons begin disabled until a list is assigned.
            SelectedRouterChanged += btn_Enable;
            SourceChanged += btn_Enable;
            btn_Enable();
        }


        /// <summary> Обновить (перезаписать) значения в таблице
        /// </summary>
        public void Refill()
        {
            // Rows are cleared first so a null Source leaves an empty grid rather than rows still
            // tagged with items of the previous list.
            dgvTable.Rows.Clear();
            if (Source != null)
            {
                foreach (var r in Source)
                {
                    dgvTable_Rows_Add(r);
                }
            }
        }
        
        #region Функции : Таблица
        /// <summary> Обновить (перезаписать) значения в таблице
        /// </summary>
        private void dgvTable_Cells_Read()
        {
            foreach (DataGridViewRow row in dgvTable.Rows)
            {
                dgvTable_Cells_Read(row);
            }
        }
        /// <summary> Изменить (перезаписать) значения в таблице
        /// </summary>
        private void dgvTable_Cells_Read(DataGridViewRow row)
        {
            var elm = (LgBindingsIn)row.Tag;
            var cmbxBindType = (DataGridViewComboBoxCell)row.Cells[0];
            // The item list is rebuilt before Value is set because a combo cell's value has to
            // match one of its items; the placeholder entry goes first, then every name from
            // LgInTypesEx.ToStringsAll.
            cmbxBindType.Items.Clear();
            cmbxBindType.Items.Add("-");
            cmbxBindType.Items.AddRange(LgInTypesEx.ToStringsAll());
            cmbxBindType.Value = LgInTypesEx.ToString(elm.AllowedType);

            var txtShift = (DataGridViewTextBoxCell)row.Cells[1];
            txtShift.Value = elm.Shift.ToString();

            var txtSize = (DataGridViewTextBoxCell)row.Cells[2];
            txtSize.Value = elm.Size.ToString();
        }
        /// <summary> Изменить (перезаписать) значения в таблице
        /// </summary>
        private void dgvTable_Cells_Write(DataGridViewRow row)
        {
            var elm = (LgBindingsIn)row.Tag;

            var cmbxBindType = (DataGridViewComboBoxCell)row.Cells[0];
            elm.AllowedType = LgInTypesEx.Parse((String)cmbxBindType.Value);
            // Each type may belong to one binding only: every other item in Source with the chosen
            // type is reset to LgInTypes.None. For example, if row B already has type T and the
            // user picks T in row A, B becomes None.
            var vals = Source.FindAll(itm => itm.AllowedType == elm.AllowedType);
            vals.Remove(elm);
            foreach (var v in vals)
            {
                v.AllowedType = LgInTypes.None;
            }

            var txtShift = (DataGridViewTextBoxCell)row.Cells[1];
            int i;
            // Shift and Size change only when the cell holds text that parses as an Int32;
            // otherwise the item keeps its old number and the reread below puts it back, so typing
            // "abc" over a Shift of 4 shows 4 again.
            if (Int32.TryParse(txtShift.Value as String, out i))
            {
                elm.Shift = i;
            }

            var txtSize = (DataGridViewTextBoxCell)row.Cells[2];
            int s;
            if (Int32.TryParse(txtSize.Value as String, out s))
            {
                elm.Size = s;
            }

            // Every row is reread, not just this one, because the uniqueness step above may have
            // changed other rows' items.
            dgvTable_Cells_Read();
        }
        /// <summary> Изменить (перезаписать) значения в таблице
        /// </summary>
        private void dgvTable_Cells_Write(object sender, DataGridViewCellEventArgs e)
        {
            // Whichever cell finished editing, the whole row is written back.
            var row = dgvTable.Rows[e.RowIndex];
            dgvTable_Cells_Write(row);
        }
        /// <summary> Создать привязку в таблице
        /// </summary>
        private void dgvTable_Rows_Add(LgBindingsIn elm)
        {
            dgvTable.Rows.Add();
            var row = dgvTable.Rows[dgvTable.Rows.Count - 1];
            // Tag must be set before the cells are read, since dgvTable_Cells_Read takes the item
            // from it.
            row.Tag = elm;
            // Clearing first makes the following assignment a real change even if the row was
            // already selected.
            row.Selected = false;
            row.Selected = true; // Сброс обработчиков
            dgvTable_Cells_Read(row);
        }
        /// <summary> Удалить привязку из таблицы
        /// </summary>
        private void dgvTable_Rows_Remove(LgBindingsIn elm)
        {
            for (int i = 0; i < dgvTable.Rows.Count; i++)
            {
                var row = dgvTable.Rows[i];
                // Rows are matched to the item by reference through their Tag.
                if (row.Tag == elm)
                {
                    dgvTable.Rows.RemoveAt(i);
                }
            }
        }
        /// <summary> Обновить (перезаписать) таблицу
        /// </summary>
        private void dgvTable_Rows_Refill(object sender, ChangedEventArgs<List<LgBindingsIn>> e)
        {
            this.Refill();
        }
        #endregion

        #region Кнопка : Создать
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // A default-constructed item goes into both Source and the grid; the button is enabled
            // only while Source is not null.
            var r = new LgBindingsIn();
            this.Source.Add(r);
            dgvTable_Rows_Add(r);
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The button is enabled only while both Source and SelectedRouter are set.
            var r = SelectedRouter;
            this.Source.Remove(r);
            dgvTable_Rows_Remove(r);
        }
        private void btn_Enable()
        {
            btnCreate.Enabled = Source != null;
            btnDelete.Enabled = (Source != null) && (SelectedRouter != null);
        }
        private void btn_Enable(object sender, EventArgs e)
        {
            btn_Enable();
        }
        #endregion
     }
}
