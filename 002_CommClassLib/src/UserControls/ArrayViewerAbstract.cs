/*
 * Provides the base for collapsible controls that show one small editor per array element,
 * arranged in a grid inside panControls. A header checkbox switches "one for all" mode, in which a
 * single control in pan_Hider replaces the element editors. Subclasses create the editors and move
 * values between array_to_view and the UI. This class rebuilds the editors when the array length
 * changes, computes rows, height and width, places the editors, and keeps the fold state
 * consistent with the checkbox. ViewType and EditType decide whether folding and one-for-all are
 * offered. Subclasses must create cntrl_val_to_all before calling InitCheckboxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.Reflection;

namespace CommClassLib.UserControls
{
    public abstract class ArrayViewerAbstract : ShowHideControl
    {
        /// <summary>
        /// Writing this field directly skips SetViewType; assign through ViewType so the child
        /// controls are updated.
        /// </summary>
        public ArrayViewerViewType viewType = ArrayViewerViewType.AlwaysOpen;
        
        bool numColumnsIsFixed = false;
        /// <summary>
        /// num_rows and base_height are derived by CalcLocParams from the array length and
        /// num_columns; base_height is the height of the editor grid without the header.
        /// </summary>
        protected int num_columns = 1;
        protected int num_rows = 1;
        protected int base_height = 0;

        protected int num_start = 0;

        protected ArrayViewerEditType _EditType = ArrayViewerEditType.EditEnable;

        public delegate void OnHidedChangedDelegate(Control sender, enumOpenCloseState hide);
        public OneForAllChangedDelegate On_OneForAllChanged;
        public delegate void OneForAllChangedDelegate(Control sender, bool oneforall);
        /// <summary>
        /// Raised on header clicks and Close with the current open/close state, but only while
        /// one-for-all is off.
        /// </summary>
        public OnHidedChangedDelegate On_HideChanged;
        public ArrayViewerViewType ViewType
        {
            get
            {
                return viewType;
            }

            set
            {
                viewType = value;
                SetViewType();
            }
        }

        /// <summary>
        /// Configures the one-for-all widgets and the fold state for the current view type.
        /// CanHideWithOneForAll is honoured only when editing is enabled. Otherwise the widgets are
        /// hidden and the stored view type is downgraded to CanHide. Both folding types start
        /// closed.
        /// </summary>
        private void SetViewType() 
        {   
            switch(viewType)
            {
                case ArrayViewerViewType.AlwaysOpen:
                    cntrl_val_to_all.Enabled = false;
                    cntrl_val_to_all.Visible = false;
                    chb_one_for_all.Visible = false;
                    chb_one_for_all.Checked = false;
                    CanChangeState = false;
                    OpenCloseState = enumOpenCloseState.AlwaysOpen;
                    break;
                case ArrayViewerViewType.CanHide:
                    cntrl_val_to_all.Enabled = false;
                    cntrl_val_to_all.Visible = false;
                    chb_one_for_all.Visible = false;
                    chb_one_for_all.Checked = false;
                    CanChangeState = true;
                    OpenCloseState = enumOpenCloseState.Close;
                    break;
                case ArrayViewerViewType.CanHideWithOneForAll:
                    if (_EditType == ArrayViewerEditType.EditEnable)
                    {
                        cntrl_val_to_all.Enabled = true;
                        cntrl_val_to_all.Visible = true;
                        chb_one_for_all.Visible = true;
                        if (_EditType == ArrayViewerEditType.ReadOnly)
                        {
                            chb_one_for_all.Visible = false;
                            ((TextBox)cntrl_val_to_all).ReadOnly = true;
                        }
                    }
                    else
                    {
                        cntrl_val_to_all.Enabled = false;
                        cntrl_val_to_all.Visible = false;
                        chb_one_for_all.Visible = false;
                        chb_one_for_all.Checked = false;
                        viewType = ArrayViewerViewType.CanHide;
                    }
                    CanChangeState = true;
                    OpenCloseState = enumOpenCloseState.Close;
                    break;
            }
            // Editors inside panControls are enabled only for EditEnable; EditDisable and ReadOnly
            // both disable them.
            bool ena = EditType == ArrayViewerEditType.EditEnable;
            foreach (Control lb in panControls.Controls)
            {
                lb.Enabled = ena;
            }
        }

        protected Control cntrl_val_to_all;
        public CheckBox chb_one_for_all;

        const string CHBX_ONEFORALL_DEF_TXT = "Применить для всех";

        private void SetOneForAllTxt(string txt)
        {
            chb_one_for_all.Text = txt;
        }

        public bool NumColumnsIsFixed
        {
            get
            {
                return numColumnsIsFixed;
            }

            set
            {
                numColumnsIsFixed = value;
            }
        }

        /// <summary>
        /// Reapplies the view configuration only when the value actually changes, so reassigning
        /// the same edit type has no effect.
        /// </summary>
        public ArrayViewerEditType EditType
        {
            get
            {
                return _EditType;
            }
            set
            {
                ArrayViewerEditType _new_value = value;
                if (_EditType != _new_value)
                {
                    _EditType = _new_value;
                    SetViewType();
                }               
            }
        }



        public enum ArrayViewerEditType
        {
            EditEnable,
            EditDisable,
            ReadOnly
        };

        /// <summary>
        /// Можно ли заморозить панель(запретить показ списка значений)
        /// </summary>
        public enum ArrayViewerViewType
        {
            AlwaysOpen,
            CanHide,
            CanHideWithOneForAll
        };

        public enum location_types
        {
            horizontal_numeration,
            vertical_numeration
        }
        protected location_types location_Types = location_types.horizontal_numeration;
        public location_types Location_Types
        {
            get
            {
                return location_Types;
            }

            set
            {
                location_Types = value;
                SetLocations();
            }
        }

        protected void InitCheckboxes(int _num_start, ArrayViewerViewType _viewType)
        {
            InitCheckboxes(_num_start, _viewType, ArrayViewerEditType.EditEnable);
        }

        /// <summary>
        /// Order matters here: num_start and _EditType are stored before ViewType is assigned,
        /// because SetViewType reads _EditType. It also touches chb_one_for_all, which must already
        /// exist.
        /// </summary>
        protected void InitCheckboxes(int _num_start, ArrayViewerViewType _viewType, ArrayViewerEditType _ena_edit)
        {
            chb_one_for_all = new CheckBox();
            chb_one_for_all.AutoSize = true;
            chb_one_for_all.Text = CHBX_ONEFORALL_DEF_TXT;
            // With AutoCheck off, a click does not toggle the box by itself; Chb_Click decides the
            // new state, so checking can require confirmation.
            chb_one_for_all.AutoCheck = false;
            chb_one_for_all.CheckedChanged += new EventHandler(this.Chb_CheckedChanged);
            this.SizeChanged += new System.EventHandler(this.SetLocations_OnSizeChanged);
            pan_Hider.Click += new System.EventHandler(this.Pan_Hider_Click);
            chb_one_for_all.Click += new System.EventHandler(this.Chb_Click);
            this.pan_Hider.Controls.Add(chb_one_for_all);
            num_start = _num_start;
            _EditType = _ena_edit;
            ViewType = _viewType;
        }

        /// <summary>
        /// Header clicks are reported only outside one-for-all mode, where the panel is locked
        /// closed.
        /// </summary>
        private void Pan_Hider_Click(object sender, EventArgs e)
        {
            if(!OneForAll)
            {
                if (On_HideChanged != null)
                    On_HideChanged(this, this.OpenCloseState);
            }
        }
        
        /// <summary>
        /// Has no effect in one-for-all mode; otherwise it folds the panel and notifies listeners.
        /// </summary>
        public void Close()
        {
            if (!OneForAll)
            {
                this.OpenCloseState = enumOpenCloseState.Close;
                if (On_HideChanged != null)
                    On_HideChanged(this, this.OpenCloseState);
            }
        }

        protected const int CB_CHB_SPACE = 10;
        protected const int BOTTOM_SPACE = 10;
        protected const int interval = 5;
        public const int MIN_WIDTH = 300;

        //Padding
        protected const int LEFT_PADDING = 14;
        protected const int TOP_PADDING = 7;
        protected const int RIGHT_PADDING = 5;

        /// <summary>
        /// Places each editor at its minimum size. Horizontal numeration fills rows first: with 3
        /// columns, index 4 goes to column 1, row 1. Vertical numeration fills columns first: with
        /// 4 rows, index 4 goes to column 1, row 0. A single column right-aligns the editors. Does
        /// nothing while there are no editors.
        /// </summary>
        protected void SetLocations()
        {
            if (lst_cntrls_values?.Count > 0)
            {

                // For example, a width of 314 with 3 columns gives column steps of (314 - 14) / 3
                // = 100 pixels.
                int col_width = (this.Width - LEFT_PADDING) / num_columns;
                int row_height = (this.base_height - BOTTOM_SPACE - TOP_PADDING) / num_rows;
                for (int i = 0; i < lst_cntrls_values.Count; i++)
                {
                    lst_cntrls_values[i].Size = lst_cntrls_values[i].MinimumSize;
                    if (num_columns > 1)
                    {
                        if (location_Types == location_types.horizontal_numeration)
                            lst_cntrls_values[i].Location = new Point((i % num_columns) * col_width
                                    + LEFT_PADDING,
                                (int)(i / num_columns) * (row_height)
                                + TOP_PADDING
                                );
                        else
                            lst_cntrls_values[i].Location = new Point((int)(i / num_rows) * col_width
                                    + LEFT_PADDING,
                                (i % num_rows) * (row_height)
                                + TOP_PADDING
                                );
                    }
                    else
                    {
                        lst_cntrls_values[i].Location = new Point(
                            this.Width - lst_cntrls_values[i].Width - RIGHT_PADDING,
                            i * (row_height) + TOP_PADDING
                            );
                    }
                }
                //'One For All' on center after pan_header(without any spaces by width)
                chb_one_for_all.Location = new Point(107, (pan_Hider.Height - chb_one_for_all.Height) / 2);
                cntrl_val_to_all.Location = new Point(chb_one_for_all.Location.X + chb_one_for_all.Width + 5, (pan_Hider.Height - cntrl_val_to_all.Height) / 2);
                // The maximum height is the header plus the grid height computed in CalcLocParams.
                MaxHeight = pan_Hider.Height + base_height;
                if (OpenCloseState == enumOpenCloseState.Open)
                {
                    OpenCloseState = enumOpenCloseState.Open;
                }
                else if (OpenCloseState == enumOpenCloseState.AlwaysOpen)
                {
                    OpenCloseState = enumOpenCloseState.AlwaysOpen;
                }
            }
        }

        private void SetLocations_OnSizeChanged(object sender, EventArgs e)
        {
            SetLocations();
        }

        /// <summary>
        /// Column count is how many minimum-width editors fit into the given width. A result of 0
        /// is rejected by the Num_columns setter, which still relays out. Requires array_to_view to
        /// be set and at least one editor to exist.
        /// </summary>
        public void SetNumColumnsByWidth(int width)
        {
            if (array_to_view.Length > 0)
            {
                Num_columns = width / lst_cntrls_values[0].MinimumSize.Width;
            }
        }

        public void SetNumColumnsByWidth()
        {
            if (array_to_view.Length > 0)
            {
                Num_columns = this.Width / lst_cntrls_values[0].MinimumSize.Width;
            }
        }

        /// <summary>
        /// Values of 0 or less keep the current count but still trigger a relayout.
        /// </summary>
        public int Num_columns
        {
            get => num_columns;
            set
            {
                if (value > 0)
                {
                    num_columns = value;
                    CalcLocParams();
                }

                SetLocations();
            }
        }

        /// <summary>
        /// Rows are the element count divided by the number of columns, rounded up: 10 elements in
        /// 3 columns give 4 rows. base_height is then the minimum editor height times 4, plus 17.
        /// Nothing happens for a null or empty array.
        /// </summary>
        public void CalcLocParams()
        {
            if (array_to_view != null)
                if (array_to_view.Length != 0)
                {
                    num_rows = array_to_view.Length / num_columns;
                    if (array_to_view.Length % num_columns > 0)
                    {
                        num_rows++;
                    }
                    base_height = lst_cntrls_values[0].MinimumSize.Height * num_rows + BOTTOM_SPACE + TOP_PADDING;
                    // The control widens to fit all columns of first-editor width, but never below
                    // MIN_WIDTH.
                    this.Width = num_columns * lst_cntrls_values[0].Width;
                    if (this.Width < MIN_WIDTH)
                        this.Width = MIN_WIDTH;
                }
        }

        /// <summary>
        /// Setting this directly raises CheckedChanged without the confirmation dialog that a user
        /// click goes through.
        /// </summary>
        public bool OneForAll
        {
            get => chb_one_for_all.Checked;
            set
            {
                chb_one_for_all.Checked = value;
            }
        }

        /// <summary>
        /// Returns true for a null, empty or single-element array; otherwise it compares every
        /// element to the first with ReflectionCommon.AreValuesEqual.
        /// </summary>
        protected bool IsOneForAll()
        {
            bool isone = true;
            if (array_to_view != null)
                for (int i = 1; i < array_to_view.Length; i++)
                {
                    if (!ReflectionCommon.AreValuesEqual(array_to_view[0], array_to_view[i]))
                    {
                        isone = false;
                        break;
                    }
                }
            return isone;
        }

        /// <summary>
        /// Turning one-for-all on needs a "Yes" in EnableChanges; turning it off needs no
        /// confirmation.
        /// </summary>
        protected void Chb_Click(object sender, EventArgs e)
        {
            if (!chb_one_for_all.Checked)
            {
                if (EnableChanges())
                    chb_one_for_all.Checked = true;
            }
            else
                chb_one_for_all.Checked = false;
        }

        /// <summary>
        /// Shows a modal Yes/No box and returns true only when the user chooses Yes.
        /// </summary>
        protected bool EnableChanges()
        {
            const string message = "Вы собираетесь изменить ВСЕ значения поля. Продолжить?";
            const string caption = "Внимание!";
            var result = System.Windows.Forms.MessageBox.Show(message, caption,
                                         System.Windows.Forms.MessageBoxButtons.YesNo);
            return (result == System.Windows.Forms.DialogResult.Yes);
        }

        /// <summary>
        /// Checking folds and locks the panel and loads the first element into the shared control,
        /// so the array must not be empty. Unchecking writes the shared value into every element.
        /// Either way, the layout is recomputed and On_OneForAllChanged is raised.
        /// </summary>
        protected void Chb_CheckedChanged(object sender, EventArgs e)
        {
            if (chb_one_for_all.Checked)
            {
                OpenCloseState = enumOpenCloseState.Close;
                CanChangeState = false;
                cntrl_val_to_all.Visible = true;
                SetValueValToAllCntrl(array_to_view[0]);
            }
            else
            {
                CanChangeState = true;
                SetValuesToLstCntrlsFromValToAllCntrl();
            }
            cntrl_val_to_all.Visible = chb_one_for_all.Checked;
            CalcLocParams();
            SetLocations();
            if (On_OneForAllChanged != null)
                On_OneForAllChanged(this, chb_one_for_all.Checked);
        }

        #region DataModelOps
        /// <summary>
        /// Must show the given element value in cntrl_val_to_all without triggering change
        /// confirmation.
        /// </summary>
        protected abstract void SetValueValToAllCntrl(object value);

        /// <summary>
        /// Must copy the shared control's value into every element of array_to_view and every
        /// editor.
        /// </summary>
        protected abstract void SetValuesToLstCntrlsFromValToAllCntrl();


        /// <summary>
        /// Elements are boxed so the shared layout code can work with any element type chosen by
        /// the subclass.
        /// </summary>
        protected object[] array_to_view;
        protected Type t_arr;

        protected List<Control> lst_cntrls_values = new List<Control>();
        /// <summary>
        /// Rebuilds the editors only when the element count differs from the editor count; old
        /// editors are removed from panControls and disposed. With an empty array, any old editors
        /// are removed and no layout work is done. array_to_view must not be null.
        /// </summary>
        protected void UpdateComponents()
        {
            bool needRebuild = false;
            if (lst_cntrls_values.Count != array_to_view.Length)
            {
                for (int i = lst_cntrls_values.Count - 1; i >= 0; i--)
                {
                    panControls.Controls.Remove(lst_cntrls_values[i]);
                    lst_cntrls_values[i].Dispose();
                }
                needRebuild = true;
                lst_cntrls_values = new List<Control>();

            }

            if (array_to_view.Length != 0)
            {
                if (needRebuild)
                {
                    for (int i = 0; i < array_to_view.Length; i++)
                    {
                        Control temp_lb = CreateCntrlForLst(i);
                        lst_cntrls_values.Add(temp_lb);
                    }
                    // Editors are added to panControls in reverse index order.
                    for (int i = array_to_view.Length - 1; i >= 0; i--)
                    {
                        panControls.Controls.Add(lst_cntrls_values[i]);
                    }
                }

                if (viewType == ArrayViewerViewType.CanHideWithOneForAll)
                {
                    // The handler is detached while the checkbox is set from the data, so that
                    // neither the value copy nor the On_OneForAllChanged notification runs.
                    chb_one_for_all.CheckedChanged -= new EventHandler(this.Chb_CheckedChanged);
                    chb_one_for_all.Checked = IsOneForAll();
                    chb_one_for_all.CheckedChanged += new EventHandler(this.Chb_CheckedChanged);
                }

                // In one-for-all mode the panel is kept closed and cannot be opened, and the
                // shared control shows the first element.
                if (chb_one_for_all.Checked)
                {
                    cntrl_val_to_all.Visible = true;
                    CanChangeState = false;
                    SetValueValToAllCntrl(array_to_view[0]);
                    OpenCloseState = enumOpenCloseState.Close;
                }
                else
                {
                    CanChangeState = true;
                    cntrl_val_to_all.Visible = false;
                }
                SetValuesToComponents();

                CalcLocParams();
                SetLocations();
            }
        }

        /// <summary>
        /// Must build the editor for index i from array_to_view[i]; it is called only during a
        /// rebuild.
        /// </summary>
        protected abstract Control CreateCntrlForLst(int i);

        /// <summary>
        /// Must write every element of array_to_view into the matching existing editor.
        /// </summary>
        protected abstract void SetValuesToComponents();
        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ArrayViewerAbstract
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ArrayViewerAbstract";
            this.ResumeLayout(false);
        }
    }
}
