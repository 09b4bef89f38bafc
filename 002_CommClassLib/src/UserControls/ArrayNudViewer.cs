/*
 * Shows an array of decimals as numbered numeric editors (LbNud), each bounded by min_val and
 * max_val, plus a shared TextBox whose number can set every element. Values are kept boxed as
 * decimals in the inherited array_to_view. Array_to_view converts them to and from decimal[], and
 * two helpers cast the result to byte[] or ushort[]. The class's own Tag is copied to the base
 * control, the shared box and every element editor.
 */
using System;
using System.Windows.Forms;
namespace CommClassLib.UserControls
{ 
    public class ArrayNudViewer : ArrayViewerAbstract
    {
        private const int CNTRL_VAL_TO_ALL_WIDTH = 60;

        private object tag = null;
        /// <summary>
        /// Hides Control.Tag but also writes base.Tag, so reads through a Control reference see the
        /// same value. Existing editors get it in the setter, and editors built later get it in
        /// CreateCntrlForLst.
        /// </summary>
        public new object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
                base.Tag = value;
                if (cntrl_val_to_all != null)
                {
                    cntrl_val_to_all.Tag = Tag;
                }
                if (lst_cntrls_values != null)
                {
                    for (int i = lst_cntrls_values.Count - 1; i >= 0; i--)
                    {
                        lst_cntrls_values[i].Tag = Tag;
                    }
                }
            }
        }
        /// <summary>
        /// Width in pixels of the shared TextBox.
        /// </summary>
        public const int MIN_TB_VAL = 40;

        bool handleSelection = false;
        string PrevValue = "0";

        string field_name = "";

        /// <summary>
        /// Default limits of 1 to 64; both constructors replace them with the caller's bounds.
        /// </summary>
        decimal min_val = 1;
        decimal max_val = 64;

        public ArrayNudViewer(int _num_start, decimal _min_val, decimal _max_val, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            cntrl_val_to_all = new TextBox();
            cntrl_val_to_all.Visible = false;
            field_name = "№";
            cntrl_val_to_all.Width = MIN_TB_VAL;
            pan_Hider.Controls.Add(cntrl_val_to_all);

            // Tests the inherited num_columns field and, if it is positive, assigns it back
            // through Num_columns. Unlike the other constructor, this leaves NumColumnsIsFixed
            // false.
            if (num_columns > 0)
            {
                Num_columns = num_columns;
                NumColumnsIsFixed = false;
            }

            // The limits are stored before InitCheckboxes; CreateCntrlForLst reads them for each
            // editor it builds.
            max_val = _max_val;
            min_val = _min_val;
            location_Types = location_types.horizontal_numeration;
            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }

        public ArrayNudViewer(int _num_start, decimal _min_val, decimal _max_val, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit, int _num_columns, location_types _location_types)
        {
            lst_cntrls_values = new System.Collections.Generic.List<Control>();

            cntrl_val_to_all = new TextBox();
            cntrl_val_to_all.Visible = false;
            field_name = "№";
            cntrl_val_to_all.Width =  MIN_TB_VAL;
            pan_Hider.Controls.Add(cntrl_val_to_all);

            if (_num_columns > 0)
            {
                Num_columns = _num_columns;
                NumColumnsIsFixed = true;
            }

            max_val = _max_val;
            min_val = _min_val;
            location_Types = _location_types;
            InitCheckboxes(_num_start, _viewType, _ena_edit);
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
        /// The value is a boxed decimal, as the array holds.
        /// </summary>
        protected override void SetValueValToAllCntrl(object value)
        {
            handleSelection = false;
            // PrevValue and the box text both use decimal's default ToString, so 12.5m shows as
            // "12.5" in the current culture.
            PrevValue = ((decimal)value).ToString();
            cntrl_val_to_all.Text = ((decimal)value).ToString();
        }

        /// <summary>
        /// Text that is not a number leaves the array and the editors unchanged; each element
        /// takes the value as its editor keeps it within min_val..max_val.
        /// </summary>
        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            decimal temp_val;
            if (decimal.TryParse(cntrl_val_to_all.Text, out temp_val))
            {
                for (int i = 0; i < array_to_view.Length; i++)
                {
                    ((LbNud)lst_cntrls_values[i]).Value = temp_val;
                    // The element is read back from the editor rather than set from temp_val, so
                    // the array holds whatever value the editor accepted.
                    array_to_view[i] = ((LbNud)lst_cntrls_values[i]).Value;
                }
            }
        }

        protected override Control CreateCntrlForLst(int i)
        {
            // Num_val shows i + num_start. The editor receives the stored value before its limits
            // are applied, and it shares the viewer's Tag.
            LbNud cntrl = new LbNud();
            cntrl.Num_val = i + num_start;
            cntrl.Value = (decimal)array_to_view[i];
            cntrl.SetMax(max_val);
            cntrl.SetMin(min_val);
            cntrl.Tag = Tag;
            return cntrl;
        }

        public decimal[] Array_to_view
        {
            // Syncs array_to_view from the editors, or from the shared TextBox when
            // chb_one_for_all is checked, then returns a new decimal[] copy.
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
                                array_to_view[i] = ((LbNud)lst_cntrls_values[i]).Value;
                            }
                        }
                    }
                decimal[] ret_arr = new decimal[array_to_view.Length];
                for (int i = 0; i < ret_arr.Length; i++)
                {
                    ret_arr[i] = (decimal)array_to_view[i];
                }

                return ret_arr;

            }
            set
            {
                // Boxes each decimal into a new object array and calls UpdateComponents.
                decimal[] arrToSet = value;
                array_to_view = new object[arrToSet.Length];
                for (int i = 0; i < arrToSet.Length; i++)
                {
                    array_to_view[i] = arrToSet[i];
                }
                UpdateComponents();
            }
        }

        protected override void SetValuesToComponents()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                LbNud cntrl = (LbNud)lst_cntrls_values[i];
                cntrl.Value = (decimal)array_to_view[i];
            }
        }

        /// <summary>
        /// Takes the synced values from Array_to_view and casts each one to byte. The cast
        /// truncates toward zero, so 12.7 becomes 12, and a value outside 0..255 throws
        /// OverflowException.
        /// </summary>
        public byte[] GetByteArrToView()
        {
            decimal[] arr_to_view = Array_to_view;
            byte[] ret_arr = new byte[array_to_view.Length];
            for (int i = 0; i < arr_to_view.Length; i++)
            {
                ret_arr[i] = (byte)arr_to_view[i];
            }
            return ret_arr;
        }

        /// <summary>
        /// Same as GetByteArrToView but casts to ushort, so values must stay within 0..65535 and
        /// fractions are dropped.
        /// </summary>
        public ushort[] GetUShortArrToView()
        {
            decimal[] arr_to_view = Array_to_view;
            ushort[] ret_arr = new ushort[array_to_view.Length];
            for (int i = 0; i < arr_to_view.Length; i++)
            {
                ret_arr[i] = (ushort)arr_to_view[i];
            }
            return ret_arr;
        }
    }
}
