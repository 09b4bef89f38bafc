/*
 * Makes a DataGridView start editing a cell on a single click by handling CellClick and calling
 * BeginEdit. The handler moves from the old grid to the new one whenever Control changes.
 */
using System.Windows.Forms;

namespace CommClassLib.Controls.Decorators
{
    [System.ComponentModel.Description("Активирует редактирование ячейки при одиночном клике на неё.")]
    [System.ComponentModel.DesignerCategory("Декораторы")]
    public class dcDgvClickEdit : CustomDecorator
    {
        /// <summary>
        /// Hides the base property with a DataGridView type. The getter and the change handler
        /// cast, so a non-grid control assigned through the base property throws
        /// InvalidCastException there.
        /// </summary>
        [System.ComponentModel.Category("Поведение")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Description("Элемент управления, на который влияет данный декоратор.")]
        [System.ComponentModel.Browsable(true)]
        public new System.Windows.Forms.DataGridView Control
        {
            get
            {
                return (System.Windows.Forms.DataGridView)base.Control;
            }
            set
            {
                base.Control = value;
            }
        }

        public dcDgvClickEdit()
        {
            ControlChanged += Edit_ControlChanged;
        }

        private void Edit_ControlChanged(object sender, CommClassLib.Utils.ChangedEventArgs<System.Windows.Forms.Control> e)
        {
            if (e.Old != null)
                ((System.Windows.Forms.DataGridView)e.Old).CellClick -= Edit_CellClick;

            if (e.New != null)
                ((System.Windows.Forms.DataGridView)e.New).CellClick += Edit_CellClick;
        }

        private void Edit_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            // Header clicks report -1 indices and are excluded. BeginEdit(false) enters edit mode
            // without selecting all of the cell's contents.
            if ((e.RowIndex < dgv.RowCount) && (e.RowIndex >= 0) && (e.ColumnIndex < dgv.ColumnCount) && (e.ColumnIndex >= 0))
            {
                //
                // Выделенная ячейка попадает в область допустимых для редактирования. 
                dgv.BeginEdit(false);
            }
        }
    }
}
