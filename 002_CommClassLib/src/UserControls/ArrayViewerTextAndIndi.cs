/*
 * Displays an array of UInt16 values as TextboxWithIndi controls, each captioned with the field
 * name and carrying an on/off indicator taken from a parallel bool array. SetArraysToView boxes
 * the values and hands them to the base class's UpdateComponents, which creates or refreshes the
 * editors. Each value is shown as its number followed by a units suffix. The viewer always
 * requests CanHideWithOneForAll, so the one-for-all box sets every element to one integer.
 */
using CommClassLib.Reflection;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    public class ArrayViewerTextAndIndi : ArrayViewerAbstract
    {
        /// <summary>
        /// Indicator states read only when editors are created. Giving a same-length array later
        /// does not rebuild the editors, so their indicators keep their old states.
        /// </summary>
        bool[] array_indi_view;

        bool handleSelection = false;
        string PrevValue = "0";
        string field_name = "";
        string Units_name = "";

        /// <summary>
        /// A positive num_columns fixes the column count; num_start offsets each element's
        /// displayed number.
        /// </summary>
        public ArrayViewerTextAndIndi(string _field_name, string _units, int num_columns, int _num_start, ArrayViewerEditType _ena_edit)
        {
            this.ArrayViewerInit(_field_name, _units, num_columns, _num_start, _ena_edit);
        }

        /// <summary>
        /// The shared-value box is created before InitCheckboxes, which reads it while applying the
        /// view type. If _ena_edit is not EditEnable, the requested CanHideWithOneForAll falls back
        /// to CanHide.
        /// </summary>
        public void ArrayViewerInit(string _field_name, string _units, int num_columns, int _num_start, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new List<Control>();
            cntrl_val_to_all = new TextBox();            
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Width = 40;
            pan_Hider.Controls.Add(cntrl_val_to_all);
            
            this.field_name = _field_name;
            if (num_columns > 0)
            {
                Num_columns = num_columns;
                this.NumColumnsIsFixed = true;
            }
            this.Units_name = _units;
            cntrl_val_to_all.KeyPress += new KeyPressEventHandler(TextUtils.textBoxUNumericFormat_TextChanged);
            InitCheckboxes(_num_start, ArrayViewerViewType.CanHideWithOneForAll, _ena_edit);            
        }

        private void cntrl_val_to_all_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (handleSelection)
            {
                if (!EnableChanges())
                {
                    handleSelection = false;
                    ((TextBox)sender).Text = PrevValue;
                    return;
                }
                PrevValue = ((TextBox)sender).Text;
            }
            handleSelection = true;
        }

        /// <summary>
        /// Convert.ToInt32 is used because the elements are boxed UInt16 values, which a direct
        /// (int) cast would not unbox.
        /// </summary>
        protected override void SetValueValToAllCntrl(object value)
        {
            handleSelection = false;
            PrevValue = Convert.ToInt32(value).ToString();
            cntrl_val_to_all.Text = Convert.ToInt32(value).ToString();
        }

        /// <summary>
        /// Unparseable text leaves everything unchanged. Otherwise every element becomes the parsed
        /// int and every editor shows it with the units suffix, for example 25 with units "V" shows
        /// "25V".
        /// </summary>
        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            int temp_val;
            if (int.TryParse(cntrl_val_to_all.Text, out temp_val))
            {

                for (int i = 0; i < array_to_view.Length; i++)
                {
                    array_to_view[i] = temp_val;
                    ((TextboxWithIndi)lst_cntrls_values[i]).Text = temp_val.ToString() + Units_name;
                }
            }
        }

        /// <summary>
        /// Renaming updates the caption of every existing editor.
        /// </summary>
        public string FieldName
        {
            get { return field_name; }
            set
            {
                field_name = value;
                if (lst_cntrls_values?.Count > 0)
                {
                    foreach (Control cntrl in lst_cntrls_values)
                    {
                        ((TextboxWithIndi)cntrl).SetTextLb(field_name);
                    }
                }
            }
        }
        /// <summary>
        /// Indicator states are applied only for indices that the bool array covers; later editors
        /// keep their default state. array_indi_view must not be null when the array has elements.
        /// Each editor's Tag holds its boxed value.
        /// </summary>
        protected override Control CreateCntrlForLst(int i)
        {
            TextboxWithIndi temp_lb = new TextboxWithIndi();
            temp_lb.SetTextLb(field_name);
            if (i < array_indi_view.Length)
            {
                temp_lb.IndiState = array_indi_view[i];
            }
            temp_lb.Num_val = i + num_start;
            temp_lb.Text = array_to_view[i].ToString() + Units_name;
            temp_lb.Tag = array_to_view[i];
            return temp_lb;
        }

        public void SetArraysToView(UInt16[] _array_to_view, bool[] _array_indi_view)
        {
            // A null values array is ignored, leaving the current values and indicators as they
            // are.
            if (_array_to_view != null)
            {
                UInt16[] temp_arr = _array_to_view;
                array_to_view = new object[(temp_arr.Length)];
                for (int i = 0; i < temp_arr.Length; i++)
                    array_to_view[i] = temp_arr[i];
                array_indi_view = _array_indi_view;
                UpdateComponents();
            }
        }

        /// <summary>
        /// Updates only the text of each editor; indicator states are not refreshed here.
        /// </summary>
        protected override void SetValuesToComponents()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                TextboxWithIndi lb = (TextboxWithIndi)lst_cntrls_values[i];
                lb.Text = array_to_view[i].ToString() + Units_name;
            }
        }
    }
}
