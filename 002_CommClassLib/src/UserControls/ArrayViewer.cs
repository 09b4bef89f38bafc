/*
 * Displays and edits an array of integers as a grid of LbTx controls, with an optional "one for
 * all" mode in which a single text box sets every element at once. Values are held in the base
 * class's boxed object array. They are pushed into the controls by UpdateComponents and
 * SetValuesToComponents, and pulled back out whenever Array_to_view is read. The base class owns
 * the layout, the fold/unfold state and the one-for-all checkbox logic. This class supplies the
 * LbTx-specific steps: creating an editor, writing values into it, and copying the shared value
 * into every element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.UserControls
{
    public class ArrayViewer : ArrayViewerAbstract
    {        
        /// <summary>
        /// Layout style given to each LbTx when it is created in CreateCntrlForLst; changing it
        /// later does not affect editors that already exist.
        /// </summary>
        LbTx.location_type lbtx_location_Type;
        private const int CNTRL_VAL_TO_ALL_WIDTH = 60;

        private object tag;

        /// <summary>
        /// Together these suppress the confirmation dialog for programmatic text changes and keep
        /// the last accepted text so a refused edit can be rolled back.
        /// </summary>
        bool handleSelection = false;
        string PrevValue = "0";
        string field_name = "";

        /// <summary>
        /// A positive num_columns fixes the column count; zero or less leaves the column count to
        /// later calls such as SetNumColumnsByWidth.
        /// </summary>
        public ArrayViewer(string _field_name, LbTx.location_type _lbtx_location_type, location_types _numeration_type, int num_columns, int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            this.ArrayViewerInit(_field_name, _lbtx_location_type, _numeration_type, num_columns, _num_start, _viewType, _ena_edit);
        }

        /// <summary>
        /// Editors captioned with the field name and a number from 1, foldable, with one-for-all.
        /// </summary>
        public ArrayViewer(string _field_name)
        {
            this.ArrayViewerInit(_field_name, LbTx.location_type.Vertical, location_types.horizontal_numeration, 0, 1, ArrayViewerViewType.CanHideWithOneForAll, ArrayViewerEditType.EditEnable);
        }

        public ArrayViewer(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            this.ArrayViewerInit("", LbTx.location_type.Vertical, location_types.horizontal_numeration, 0, _num_start, _viewType, _ena_edit);
        }

        /// <summary>
        /// Creates the shared-value text box before InitCheckboxes runs, because InitCheckboxes
        /// assigns ViewType and SetViewType reads cntrl_val_to_all.
        /// </summary>
        public void ArrayViewerInit(string _field_name, LbTx.location_type _lbtx_location_type, location_types _numeration_type, int num_columns, int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            lst_cntrls_values = new List<Control>();
            cntrl_val_to_all = new TextBox();            
            cntrl_val_to_all.Visible = false;
            cntrl_val_to_all.Width = 40;
            cntrl_val_to_all.KeyPress += new KeyPressEventHandler(TextUtils.textBoxUNumericFormat_TextChanged);
            cntrl_val_to_all.TextChanged += new EventHandler(cntrl_val_to_all_SelectedIndexChanged);
            pan_Hider.Controls.Add(cntrl_val_to_all);

            this.lbtx_location_Type = _lbtx_location_type;
            Location_Types = _numeration_type;
            this.field_name = _field_name;
            this._EditType = _ena_edit;
            if (num_columns > 0)
            {
                Num_columns = num_columns;
                this.NumColumnsIsFixed = true;
            }
            InitCheckboxes(_num_start, _viewType, _ena_edit);
        }

        /// <summary>
        /// When the user types, the handler asks for confirmation. On "No" it clears
        /// handleSelection and restores PrevValue. The restore fires TextChanged again, and that
        /// nested call sees the flag cleared, so it skips the dialog and sets the flag back to
        /// true.
        /// </summary>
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
        /// Clears handleSelection around the assignment so the TextChanged it raises does not open
        /// the confirmation dialog. The previous-value cache is updated first, so a later refusal
        /// restores this value.
        /// </summary>
        protected override void SetValueValToAllCntrl(object value)
        {
            handleSelection = false;
            PrevValue = ((int)value).ToString();
            cntrl_val_to_all.Text = ((int)value).ToString();
            handleSelection = true;
        }

        protected override void SetValuesToLstCntrlsFromValToAllCntrl()
        {
            int temp_val;
            // Text that does not parse as an int, such as an empty box, leaves both the array and
            // the editors unchanged.
            if (int.TryParse(cntrl_val_to_all.Text, out temp_val))
            {

                for (int i = 0; i < array_to_view.Length; i++)
                {
                    array_to_view[i] = temp_val;
                    ((LbTx)lst_cntrls_values[i]).Val = temp_val;
                }
            }
        }

        /// <summary>
        /// Renaming relabels every existing editor, not only the ones created afterwards.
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
                        ((LbTx)cntrl).FieldName = field_name;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the value locally and on the base control, then copies it to the shared-value box
        /// and every editor. CreateCntrlForLst also copies it, so editors created later receive it
        /// as well.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.tag;
            }

            set
            {
                this.tag = value;
                base.Tag = value;
                if(cntrl_val_to_all != null)
                    cntrl_val_to_all.Tag = Tag;
                if (lst_cntrls_values != null)
                    for (int i = lst_cntrls_values.Count - 1; i >= 0; i--)
                        lst_cntrls_values[i].Tag = Tag;
            }
        }
        /// <summary>
        /// A ReadOnly edit type builds the editor with the LbTx(true) constructor. Num_val is
        /// offset by num_start, so with num_start 1 the element at index 0 is numbered 1.
        /// </summary>
        protected override Control CreateCntrlForLst(int i)
        {
            LbTx temp_lb;
            if (_EditType == ArrayViewerEditType.ReadOnly)
                temp_lb = new LbTx(true);
            else
                temp_lb = new LbTx();
            temp_lb.Num_val = i + num_start;
            temp_lb.Val = (int)array_to_view[i];
            temp_lb.FieldName = field_name;
            temp_lb.Location_Type = lbtx_location_Type;
            temp_lb.Tag = Tag;
            temp_lb.KeyPress += new KeyPressEventHandler(TextUtils.textBoxUNumericFormat_TextChanged);
            return temp_lb;
        }

        public int[] Array_to_view
        {
            get
            {
                // Reading first syncs the array from the UI. In one-for-all mode the box's value
                // is copied into every element; otherwise each editor's Val is read back.
                if (array_to_view != null)
                    if (array_to_view.Length != 0)
                    {
                        if (chb_one_for_all.Checked)
                        {
                            SetValuesToLstCntrlsFromValToAllCntrl();
                        }
                        else
                        {
                            for (int i = 0; i < array_to_view.Length; i++)
                                array_to_view[i] = ((LbTx)lst_cntrls_values[i]).Val;
                        }
                    }

                // Returns a fresh int array, so changing the result does not change the viewer.
                int[] temp_arr = new int[array_to_view.Length];
                for (int i = 0; i < temp_arr.Length; i++)
                    temp_arr[i] = (int)array_to_view[i];
                return temp_arr;
            }
            set
            {
                // Stores the values as boxed ints and calls UpdateComponents, which rebuilds the
                // editors only when the length changes and otherwise just rewrites their values.
                int[] temp_arr = value;
                array_to_view = new object[temp_arr.Length];
                for (int i = 0; i < temp_arr.Length; i++)
                    array_to_view[i] = temp_arr[i];
                UpdateComponents();
            }
        }

        /// <summary>
        /// Assumes lst_cntrls_values holds at least as many LbTx controls as the array has
        /// elements, which UpdateComponents guarantees before calling it.
        /// </summary>
        protected override void SetValuesToComponents()
        {
            for (int i = 0; i < array_to_view.Length; i++)
            {
                LbTx lb = (LbTx)lst_cntrls_values[i];
                lb.Val = (int)array_to_view[i];
            }
        }

        /// <summary>
        /// Each int is cast to byte, keeping only its low 8 bits, so 300 becomes 44 and -1 becomes
        /// 255.
        /// </summary>
        public byte[] GetByteArrToView()
        {
            int[] ushortarr = this.Array_to_view;
            byte[] temparr = new byte[this.array_to_view.Length];
            for (int i = 0; i < ushortarr.Length; i++)
                temparr[i] = (byte)ushortarr[i];
            return temparr;
        }

        /// <summary>
        /// Each int is cast to UInt16, keeping its low 16 bits, so 70000 becomes 4464 and -1
        /// becomes 65535.
        /// </summary>
        public UInt16[] GetUShortArrToView()
        {
            int[] ushortarr = this.Array_to_view;
            UInt16[] temparr = new UInt16[this.array_to_view.Length];
            for (int i = 0; i < ushortarr.Length; i++)
                temparr[i] = (UInt16)ushortarr[i];
            return temparr;
        }
    }
}
