/*
 * Shows an array of booleans as a row of numbered check boxes, plus one shared check box that can
 * set them all. Values are kept boxed in the inherited array_to_view, and the typed Array_to_view
 * property converts them to and from bool[]. The shared box does not toggle on its own: its Click
 * handler flips it only when EnableChanges allows, and its state reaches the elements when the
 * getter runs with chb_one_for_all checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    public class ArrayChbxViewer : ArrayViewerAbstract
    {
        public ArrayChbxViewer(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            // AutoCheck is turned off below, so a click never flips this box by itself;
            // cntrl_val_to_all_Click decides.
            cntrl_val_to_all = new CheckBox();
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Text = "Все";
            cntrl_val_to_all.Width = 45;
            ((CheckBox)cntrl_val_to_all).AutoCheck = false;
            ((CheckBox)cntrl_val_to_all).Click += new System.EventHandler(this.cntrl_val_to_all_Click);
            pan_Hider.Controls.Add(cntrl_val_to_all);
            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }

        protected override void SetValueValToAllCntrl(object value)
        {
            ((CheckBox)cntrl_val_to_all).Checked = (bool)value;
        }

        /// <summary>
        /// Every element and every element check box takes the shared box's current state.
        /// </summary>
        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                array_to_view[i] = ((CheckBox)cntrl_val_to_all).Checked;

                ((CheckBox)(lst_cntrls_values[i])).Checked = (bool)array_to_view[i];
            }
        }

        /// <summary>
        /// The label is the element number offset by num_start, so with num_start 0 the first box
        /// reads "0". MinimumSize gives each box at least 48×20 pixels.
        /// </summary>
        protected override Control CreateCntrlForLst(int i)
        {
            CheckBox cntrl = new CheckBox();

            cntrl.Text = (i + num_start).ToString();
            cntrl.Checked = (bool)array_to_view[i];
            cntrl.Tag = array_to_view[i];
            cntrl.MinimumSize = new Size(48, 20);
            return cntrl;
        }

        /// <summary>
        /// Toggles the shared box manually, since AutoCheck is off, and only when EnableChanges
        /// returns true.
        /// </summary>
        protected void cntrl_val_to_all_Click(object sender, EventArgs e)
        {
            if (EnableChanges())
            {
                ((CheckBox)cntrl_val_to_all).Checked = !((CheckBox)cntrl_val_to_all).Checked;
            }
        }

        public bool[] Array_to_view
        {
            // Syncs array_to_view from the check boxes, or from the shared box when
            // chb_one_for_all is checked, then returns a new bool[] copy.
            get
            {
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
                                array_to_view[i] = ((CheckBox)lst_cntrls_values[i]).Checked;
                            }
                        }
                    }

                bool[] ret_arr = new bool[array_to_view.Length];
                for (int i = 0; i < ret_arr.Length; i++)
                {
                    ret_arr[i] = (bool)array_to_view[i];
                }

                return ret_arr;
            }
            set
            {
                // Boxes each bool into a new object array and refreshes the controls through
                // UpdateComponents.
                bool[] arrToSet = value;
                array_to_view = new object[arrToSet.Length];
                for (int i = 0; i < arrToSet.Length; i++)
                {
                    array_to_view[i] = arrToSet[i];
                }
                UpdateComponents();
            }
        }
        /// <summary>
        /// Writes each stored bool into the check box at the same index.
        /// </summary>
        protected override void SetValuesToComponents()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                CheckBox cntrl = (CheckBox)lst_cntrls_values[i];
                cntrl.Checked = (bool)array_to_view[i];
            }
        }
    }
}
