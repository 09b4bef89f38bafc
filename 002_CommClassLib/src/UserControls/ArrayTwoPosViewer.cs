/*
 * Shows an array of booleans as two-position switches (TwoPosCntrl), each labelled with a pair of
 * position names and an optional field name plus element number. A shared switch can set them all.
 * Values are kept boxed in the inherited array_to_view, and Array_to_view converts them to and
 * from bool[]. After a new array is loaded, each switch's edit_ena flag follows the edit type.
 * SetValuesToComponents briefly enables read-only switches so it can write their state.
 */
using System;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    public class ArrayTwoPosViewer : ArrayViewerAbstract
    {
        const int Numer_Width = 30;

        /// <summary>
        /// Names of the two positions. The constructors replace them only with an array of at least
        /// two entries; a shorter array keeps these defaults.
        /// </summary>
        string[] nam_val = { "A", "Б" };
        TwoPosCntrl.TPC_String_Location String_Location = TwoPosCntrl.TPC_String_Location.Right;
        /// <summary>
        /// fieldNameWidth is the pixel width of the name column, shared by the shared switch and
        /// each element switch.
        /// </summary>
        int fieldNameWidth = 0;
        int fieldValueWidth = 20;
        string fieldName = "";
        int setted_num_columns = -1;

        public ArrayTwoPosViewer(int _num_start, string _field_name, TwoPosCntrl.TPC_String_Location _string_Location, int _num_columns, location_types _location_types, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit, string[] _nam_val, int _fieldValueWidth)
        {
            if (_nam_val.Length >= 2)
            {
                nam_val = _nam_val;
            }

            String_Location = _string_Location;
            fieldName = _field_name;
            // The name is measured with the control's font and padded by 15 pixels, so a name
            // measuring 40 pixels gets 55. An empty name measures 0 and falls back to Numer_Width,
            // which is 30.
            fieldNameWidth = (TextRenderer.MeasureText(fieldName, Font).Width > 0 ? TextRenderer.MeasureText(fieldName, Font).Width + 15 : Numer_Width);
            fieldValueWidth = _fieldValueWidth;
            location_Types = _location_types;

            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            // The shared switch uses the same names, label side and widths as the element
            // switches. AutoCheck is off, so only the Click handler below can flip it.
            cntrl_val_to_all = new TwoPosCntrl(nam_val)
            {
                Visible = false,
                Text = "",
                String_Location = _string_Location,
                Name_Width = fieldNameWidth,
                Value_Width = fieldValueWidth,
                AutoCheck = false
            };

            ((TwoPosCntrl)cntrl_val_to_all).Click += new EventHandler(cntrl_val_to_all_Click);
            pan_Hider.Controls.Add(cntrl_val_to_all);

            // A positive column count is fixed; zero or less leaves the base layout to choose.
            if (_num_columns > 0)
            {
                Num_columns = _num_columns;
                NumColumnsIsFixed = true;
            }

            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }
        /// <summary>
        /// Uses the default position names and a 39-pixel shared switch. Only the element switches
        /// get the Numer_Width name column.
        /// </summary>
        public ArrayTwoPosViewer(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            cntrl_val_to_all = new TwoPosCntrl(nam_val)
            {
                Visible = false,
                Text = "",
                Width = 39,
                AutoCheck = false
            };

            ((TwoPosCntrl)cntrl_val_to_all).Click += new EventHandler(cntrl_val_to_all_Click);
            pan_Hider.Controls.Add(cntrl_val_to_all);
            fieldNameWidth = Numer_Width;
            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }
        /// <summary>
        /// Like the short constructor, but takes position names when at least two are given.
        /// </summary>
        public ArrayTwoPosViewer(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit, string[] _nam_val)
        {
            if (_nam_val.Length >= 2)
            {
                nam_val = _nam_val;
            }
            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            cntrl_val_to_all = new TwoPosCntrl(nam_val)
            {
                Visible = false,
                Text = "",
                Width = 39,
                AutoCheck = false
            };

            ((TwoPosCntrl)cntrl_val_to_all).Click += new EventHandler(cntrl_val_to_all_Click);
            pan_Hider.Controls.Add(cntrl_val_to_all);
            fieldNameWidth = Numer_Width;
            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }

        protected override void SetValueValToAllCntrl(object value)
        {
            ((TwoPosCntrl)cntrl_val_to_all).Checked = (bool)value;
        }

        /// <summary>
        /// Copies the shared switch's state into every element and every element switch.
        /// </summary>
        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                array_to_view[i] = ((TwoPosCntrl)cntrl_val_to_all).Checked;

                ((TwoPosCntrl)(lst_cntrls_values[i])).Checked = (bool)array_to_view[i];
            }
        }
        /// <summary>
        /// Flips the shared switch manually, since AutoCheck is off, and only when EnableChanges
        /// agrees.
        /// </summary>
        protected void cntrl_val_to_all_Click(object sender, EventArgs e)
        {
            if (EnableChanges())
            {
                ((TwoPosCntrl)cntrl_val_to_all).Checked = !((TwoPosCntrl)cntrl_val_to_all).Checked;
            }
        }

        /// <summary>
        /// Each label is fieldName followed by the element number: with fieldName "K", num_start 1
        /// and i 2, it reads "K3".
        /// </summary>
        protected override Control CreateCntrlForLst(int i)
        {
            TwoPosCntrl cntrl = new TwoPosCntrl(nam_val)
            {
                String_Location = String_Location,

                Text = fieldName + (i + num_start).ToString(),
                Checked = (bool)array_to_view[i],
                Tag = array_to_view[i],
                Name_Width = fieldNameWidth,
                Value_Width = fieldValueWidth
            };
            return cntrl;
        }
        /// <summary>
        /// Sets only the shared switch. The elements take this value when Array_to_view is read
        /// with chb_one_for_all checked.
        /// </summary>
        public void SetValue(bool value)
        {
            SetValueValToAllCntrl(value);
        }
        /// <summary>
        /// The setter rebuilds the controls, then turns editing on for all switches only under
        /// EditEnable; otherwise they stay read-only.
        /// </summary>
        public bool[] Array_to_view
        {
            // Syncs array_to_view from the switches, or from the shared switch when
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
                                array_to_view[i] = ((TwoPosCntrl)lst_cntrls_values[i]).Checked;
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
                bool[] arrToSet = value;
                array_to_view = new object[arrToSet.Length];
                for (int i = 0; i < arrToSet.Length; i++)
                {
                    array_to_view[i] = arrToSet[i];
                }
                UpdateComponents();

                for (int i = 0; i < array_to_view.Length; i++)
                {
                    TwoPosCntrl cntrl = (TwoPosCntrl)lst_cntrls_values[i];
                    cntrl.edit_ena = (_EditType == ArrayViewerEditType.EditEnable);
                }
            }
        }

        /// <summary>
        /// When a switch is read-only, edit_ena is set to true only around the Checked assignment
        /// and back to false afterwards. This leaves the switch read-only as before while it still
        /// receives the stored value.
        /// </summary>
        protected override void SetValuesToComponents()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                TwoPosCntrl cntrl = (TwoPosCntrl)lst_cntrls_values[i];
                //Не давал ручками зарядить и синхронизировался с библиотекой, так как edit_ena = false
                if (cntrl.edit_ena)
                {
                    if ((bool)array_to_view[i])
                    {
                        cntrl.Checked = true;
                    }
                    else
                    {
                        cntrl.Checked = false;
                    }
                }
                else
                {
                    cntrl.edit_ena = true;
                    if ((bool)array_to_view[i])
                    {
                        cntrl.Checked = true;
                    }
                    else
                    {
                        cntrl.Checked = false;
                    }
                    cntrl.edit_ena = false;
                }
            }
        }
    }
}
