/*
 * Shows an array of bytes as drop-down editors (LbCb), where each byte is an index into one shared
 * list of strings, and offers a single combo box that sets every element at once. Values are kept
 * boxed in the inherited object array array_to_view. The typed Array_to_view property boxes a
 * byte[] in and copies it back out. The overrides here build one editor per element, push stored
 * bytes into the editors, and copy the shared combo's choice to every element. A handleSelection
 * flag together with PrevSelectedIndex lets the shared combo undo a choice that EnableChanges
 * refuses.
 */
using System;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    public class ArrayCbViewer : ArrayViewerAbstract
    {
        private string[] array_str_values;

        /// <summary>
        /// The setter also refills the shared combo box with the same strings. CreateCntrlForLst
        /// fills each element editor from array_str_values, so the list must be set before the
        /// editors are built.
        /// </summary>
        public string[] Array_str_values
        {
            get => array_str_values;
            set
            {
                array_str_values = value;
                //Заполнение ComboBox cntrl_val_to_all
                ((ComboBox)cntrl_val_to_all).Items.Clear();
                ((ComboBox)cntrl_val_to_all).Items.AddRange(array_str_values);
            }
        }

        /// <summary>
        /// Starts false, so the first SelectedIndexChanged is not checked against EnableChanges;
        /// the handler then arms it. PrevSelectedIndex is the index restored when a change is
        /// refused.
        /// </summary>
        bool handleSelection = false;
        int PrevSelectedIndex = 0;

        public ArrayCbViewer(string[] str_values, int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit) : base()
        {
            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            cntrl_val_to_all = new ComboBox();
            (cntrl_val_to_all).MouseWheel += (sender, e) => ((HandledMouseEventArgs)e).Handled = true;
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Width = 45;
            pan_Hider.Controls.Add(cntrl_val_to_all);

            // Runs before InitCheckboxes because CreateCntrlForLst reads array_str_values for
            // every element editor.
            Array_str_values = str_values;

            // The selection handler is attached only after initialisation, so index changes raised
            // while the controls are built reach no handler.
            InitCheckboxes(_num_start, _viewType, _ena_edit);

            ((ComboBox)cntrl_val_to_all).SelectedIndexChanged += cntrl_val_to_all_SelectedIndexChanged;
        }

        /// <summary>
        /// Same as the first constructor, but sets the layout type and a wider combo box. It fixes
        /// the column count only when _num_columns is positive; zero or less leaves the base
        /// default.
        /// </summary>
        public ArrayCbViewer(string[] str_values, int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit, int _num_columns, location_types _location_types) : base()
        {
            location_Types = _location_types;
            if (_num_columns > 0)
            {
                Num_columns = _num_columns;
                NumColumnsIsFixed = true;
            }
            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            cntrl_val_to_all = new ComboBox();
            (cntrl_val_to_all).MouseWheel += (sender, e) => ((HandledMouseEventArgs)e).Handled = true;
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Width = 80;
            pan_Hider.Controls.Add(cntrl_val_to_all);

            Array_str_values = str_values;

            InitCheckboxes(_num_start, _viewType, _ena_edit);
            ((ComboBox)cntrl_val_to_all).SelectedIndexChanged += cntrl_val_to_all_SelectedIndexChanged;
        }

        /// <summary>
        /// Trace of a refused change: the index goes from 1 to 3 and EnableChanges returns false.
        /// The flag is cleared and the index is set back to 1. That raises this event again, which
        /// skips the check and only re-arms the flag. An accepted change records the new index as
        /// PrevSelectedIndex.
        /// </summary>
        private void cntrl_val_to_all_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (handleSelection)
            {
                if (!EnableChanges())
                {
                    handleSelection = false;
                    ((ComboBox)sender).SelectedIndex = PrevSelectedIndex;
                    return;
                }
                PrevSelectedIndex = ((ComboBox)sender).SelectedIndex;
            }
            handleSelection = true;
        }

        /// <summary>
        /// The value argument is ignored; the shared combo takes element 0 of array_to_view, so the
        /// array must be non-empty. The element is unboxed as byte before the int cast because a
        /// boxed byte cannot be unboxed straight to int. The flag is cleared so the index change
        /// made here skips the EnableChanges check.
        /// </summary>
        protected override void SetValueValToAllCntrl(object value)
        {
            handleSelection = false;
            PrevSelectedIndex = (byte)array_to_view[0];
            ((ComboBox)cntrl_val_to_all).Visible = true;
            ((ComboBox)cntrl_val_to_all).SelectedIndex = (int)(byte)array_to_view[0];
            handleSelection = true;
        }

        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {

            // A SelectedIndex of -1 (nothing chosen) is treated as index 0.
            byte val = (byte)(((ComboBox)cntrl_val_to_all).SelectedIndex >= 0 ? ((ComboBox)cntrl_val_to_all).SelectedIndex : 0);

            for (int i = 0; i < array_to_view.Length; i++)
            {
                array_to_view[i] = val;
                ((LbCb)lst_cntrls_values[i]).IndexVal = val;
            }
        }

        /// <summary>
        /// Num_val is the element number shown to the user, offset by num_start: with num_start 1,
        /// element 0 shows as 1. Tag keeps the boxed value the editor started with.
        /// </summary>
        protected override Control CreateCntrlForLst(int i)
        {
            LbCb cntrl = new LbCb
            {
                Num_val = i + num_start
            };

            cntrl.FillCb(array_str_values);

            cntrl.IndexVal = (byte)array_to_view[i];
            cntrl.Tag = array_to_view[i];
            return cntrl;
        }

        public byte[] Array_to_view
        {
            get
            {
                // The getter first syncs array_to_view from the screen. With chb_one_for_all
                // checked, the shared combo's index goes into every element; otherwise each
                // editor's own index is read. It then returns a new byte[], so later changes by
                // the caller do not reach the viewer.
                if (array_to_view != null)
                    if (array_to_view.Length > 0)
                    {
                        if (chb_one_for_all.Checked)
                        {
                            SetValuesToLstCntrlsFromValToAllCntrl();
                        }
                        else
                        {
                            for (int i = 0; i < array_to_view.Length; i++)
                            {
                                // An editor with no choice (negative IndexVal) stores 0.
                                byte indexVal = (byte)(((LbCb)lst_cntrls_values[i]).IndexVal >= 0 ? ((LbCb)lst_cntrls_values[i]).IndexVal : 0);
                                array_to_view[i] = indexVal;
                            }
                        }
                    }
                byte[] ret_arr = new byte[array_to_view.Length];
                for (int i = 0; i < ret_arr.Length; i++)
                {
                    ret_arr[i] = (byte)array_to_view[i];
                }

                return ret_arr;
            }
            set
            {
                // The setter boxes each byte into a fresh object array of the same length, then
                // calls UpdateComponents to refresh the controls.
                byte[] arrToSet = value;
                array_to_view = new object[arrToSet.Length];
                for (int i = 0; i < arrToSet.Length; i++)
                {
                    array_to_view[i] = arrToSet[i];
                }
                UpdateComponents();
            }
        }

        /// <summary>
        /// Assumes lst_cntrls_values holds at least one editor per array element, in the same
        /// order.
        /// </summary>
        protected override void SetValuesToComponents()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                LbCb cntrl = (LbCb)lst_cntrls_values[i];
                cntrl.IndexVal = (byte)array_to_view[i];
            }
        }
    }
}
