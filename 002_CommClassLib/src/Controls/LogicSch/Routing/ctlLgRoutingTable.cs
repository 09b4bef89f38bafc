/*
 * Shows a logic scheme's routing as a grid and keeps it in step with the device model. Each
 * routing set gets 32 rows: for each of its 16 inputs there is a direct row and an inverse row.
 * Their text columns list the masks and keys that route the input to the output, virtual (GOOSE)
 * output, ERM, digital transmit and HF transmit groups. Change events from sets, inputs, masks and
 * keys are chained so every nested object is subscribed, and each event only restarts a one-shot
 * timer, so a burst of changes ends in one rebuild or refresh on the UI thread. Ticking the on box
 * adds or removes the input in the model, and selecting a row hands that input's mask list to the
 * embedded mask editor.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls.LogicSch.Routing
{
    public partial class ctlLgRoutingTable : UserControl
    {        
        /// <summary>
        /// Routing model taken from the device singleton at construction; every grid row index maps
        /// into its Sets list at 32 rows per set.
        /// </summary>
        private LgRouting Source;
        /// <summary>
        /// One-shot timer that delays a full row rebuild; restarting it on each change collapses a
        /// burst of changes into one rebuild.
        /// </summary>
        private System.Timers.Timer Rows_RefillTimer;
        /// <summary>
        /// One-shot timer for the lighter refresh, which rewrites cell text and visibility without
        /// changing the number of rows.
        /// </summary>
        private System.Timers.Timer Rows_RefreshTimer;


        public ctlLgRoutingTable()
        {
            // Must be assigned before Rows_Refill below, which reads Source.Sets.
            Source = Device_t.Instance.LogicScheme.Routing;

            InitializeComponent();

            // Builds rows for the sets present now; later changes to the set list rebuild through
            // the refill timer instead.
            Rows_Refill(); // Предзаполнение ячеек

            Rows_RefillTimer = new System.Timers.Timer();
            Rows_RefillTimer.AutoReset = false;
            Rows_RefillTimer.Elapsed += new System.Timers.ElapsedEventHandler(Rows_RefillTimed_OnElapsed);

            Rows_RefreshTimer = new System.Timers.Timer();
            Rows_RefreshTimer.AutoReset = false;
            Rows_RefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(Rows_RefreshTimed_OnElapsed);

            // Subscribing must come after the timers are created, because the handler restarts
            // Rows_RefillTimer.
            Source.Sets.Changed += Row_SetsChanged;
            // Sets that already exist raised no Changed event, so each is replayed as newly added
            // (old null) to attach handlers all the way down to the keys.
            for (int i = 0; i < Source.Sets.Count; i++)
                Row_SetsChanged(Source.Sets, new ObservableArgs<int, LgRoutingSet>(i, null, Source.Sets[i]));
            dataGridView.CellValueChanged += btnTurnOn_Click;
            // Commits a checkbox edit as soon as it is clicked; otherwise CellValueChanged would
            // only fire when the cell loses focus, and the model would not follow the click.
            dataGridView.CellContentClick += (sender, e) => { dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit); };
            dataGridView.SelectionChanged += Masks_SelectionChanged;
        }


        /// <summary>
        /// Debounces a full rebuild: stopping and restarting resets the countdown, so with the
        /// default 100 ms, calls 30 ms apart lead to a single rebuild 100 ms after the last call.
        /// </summary>
        public void Rows_RefillTimed(double ms = 100)
        {
            Rows_RefillTimer.Stop();
            Rows_RefillTimer.Interval = ms;
            Rows_RefillTimer.Start();
        }
        /// <summary>
        /// Elapsed runs on a thread-pool thread, so the rebuild is marshalled to the UI thread; in
        /// the designer or before a handle exists, the tick does nothing.
        /// </summary>
        private void Rows_RefillTimed_OnElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!DesignMode && IsHandleCreated)
            {
                Invoke(new MethodInvoker(() => {
                    Rows_Refill();
                }));
            }
        }
        /// <summary>
        /// Rebuilds the grid at 32 rows per set, e.g. 3 sets give 96 rows, and the guard keeps Add
        /// from being called with zero. Visibility is computed before the text refresh and again at
        /// its end.
        /// </summary>
        private void Rows_Refill()
        {
            ControlUtils.SuspendDrawing(dataGridView);
            dataGridView.Rows.Clear();
            ControlUtils.ResumeDrawing(dataGridView);

            if (Source.Sets.Count > 0) dataGridView.Rows.Add(Source.Sets.Count * 16 * 2);

            Visible_Refresh();
            Rows_Refresh();
        }


        /// <summary>
        /// Same debouncing as Rows_RefillTimed, but it schedules only the cell-text refresh.
        /// </summary>
        public void Rows_RefreshTimed(double ms = 100)
        {
            Rows_RefreshTimer.Stop();
            Rows_RefreshTimer.Interval = ms;
            Rows_RefreshTimer.Start();
        }
        /// <summary>
        /// Marshals the refresh to the UI thread the same way the refill tick does.
        /// </summary>
        private void Rows_RefreshTimed_OnElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!DesignMode && IsHandleCreated)
            {
                Invoke(new MethodInvoker(() => {
                    Rows_Refresh();
                }));
            }
        }
        /// <summary>
        /// Rewrites all text for the existing rows without adding or removing any. Row 2k is the
        /// direct row and row 2k+1 the inverse row of the same input, walked set by set in the same
        /// order as the row layout.
        /// </summary>
        private void Rows_Refresh()
        {
            int row = 0;
            ControlUtils.SuspendDrawing(dataGridView);
            foreach (LgRoutingSet set in Source.Sets)
            {
                const int rows = 16;
                for (int inpNum = 1; inpNum <= rows; inpNum++, row += 2)
                {
                    // Stops when the grid has fewer rows than the model, e.g. a set was added and
                    // its refill is still pending; the counter then stays put, so every later set
                    // stops here too.
                    if (dataGridView.Rows.Count <= row) break;

                    DataGridViewRow rowN = dataGridView.Rows[row];
                    DataGridViewRow rowI = dataGridView.Rows[row + 1];
                    // Blanks every text cell first so text from an earlier pass is dropped; the
                    // string casts in the appends below rely on these cells holding "" rather than
                    // null.
                    for (int c = 0; c < rowN.Cells.Count; c++)
                    {
                        DataGridViewCell cell = rowN.Cells[c];
                        if (cell.FormattedValueType == typeof(string)) cell.Value = "";
                    }
                    for (int c = 0; c < rowI.Cells.Count; c++)
                    {
                        DataGridViewCell cell = rowI.Cells[c];
                        if (cell.FormattedValueType == typeof(string)) cell.Value = "";
                    }

                    string valueWithInverse = LgRoutingInput.ToString(inpNum, set.In);
                    LgRoutingInput input = set.Inputs.Find(itm => itm.Num == inpNum);

                    rowN.Cells[clmIn.Index].Value = valueWithInverse;
                    rowI.Cells[clmIn.Index].Value = valueWithInverse + " (Инв.)";

                    // Both rows of a pair show the same on state because they describe the same
                    // input, which exists in the model only while it is switched on.
                    rowN.Cells[clmOn.Index].Value = input != null;
                    rowI.Cells[clmOn.Index].Value = input != null;

                    if (input != null)
                    {
                        foreach (LgRoutingMask mask in input.Masks)
                        {
                            // Inverse masks are listed on the inverse row, all others on the
                            // direct row.
                            DataGridViewRow r = rowN;
                            if (mask.Inverse) r = rowI;

                            DataGridViewCell cellOut = null;
                            DataGridViewCell cellKey = null;

                            // Each group of eight mask-set constants maps to one key/output column
                            // pair; a set value not listed here leaves both cells null, and the
                            // mask adds nothing.
                            switch (mask.Set)
                            {
                                #region Выход (прямой)
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_1_8:
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_9_16:
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_17_24:
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_25_32:
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_33_40:
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_41_48:
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_49_56:
                                case LgRoutingOut.DSR_MASK_SET_OUTPUT_57_64:
                                    cellOut = r.Cells[clmRelayOut.Index];
                                    cellKey = r.Cells[clmRelayKey.Index];
                                    break;
                                #endregion

                                #region GOOSE
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_1_8:
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_9_16:
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_17_24:
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_25_32:
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_33_40:
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_41_48:
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_49_56:
                                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_57_64:
                                    cellOut = r.Cells[clmGooseOut.Index];
                                    cellKey = r.Cells[clmGooseKey.Index];
                                    break;
                                #endregion

                                #region ИспСх
                                case LgRoutingOut.DSR_MASK_SET_ERM_1_8:
                                case LgRoutingOut.DSR_MASK_SET_ERM_9_16:
                                case LgRoutingOut.DSR_MASK_SET_ERM_17_24:
                                case LgRoutingOut.DSR_MASK_SET_ERM_25_32:
                                case LgRoutingOut.DSR_MASK_SET_ERM_33_40:
                                case LgRoutingOut.DSR_MASK_SET_ERM_41_48:
                                case LgRoutingOut.DSR_MASK_SET_ERM_49_56:
                                case LgRoutingOut.DSR_MASK_SET_ERM_57_64:
                                    cellOut = r.Cells[clmErmOut.Index];
                                    cellKey = r.Cells[clmErmKey.Index];
                                    break;
                                #endregion

                                #region TXDGTL
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_1_8:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_9_16:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_17_24:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_25_32:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_33_40:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_41_48:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_49_56:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_57_64:
                                    cellOut = r.Cells[clmOk11Out.Index];
                                    cellKey = r.Cells[clmOk11Key.Index];
                                    break;

                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_1_8:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_9_16:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_17_24:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_25_32:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_33_40:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_41_48:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_49_56:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_57_64:
                                    cellOut = r.Cells[clmOk12Out.Index];
                                    cellKey = r.Cells[clmOk12Key.Index];
                                    break;

                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_1_8:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_9_16:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_17_24:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_25_32:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_33_40:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_41_48:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_49_56:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_57_64:
                                    cellOut = r.Cells[clmOk21Out.Index];
                                    cellKey = r.Cells[clmOk21Key.Index];
                                    break;

                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_1_8:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_9_16:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_17_24:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_25_32:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_33_40:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_41_48:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_49_56:
                                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_57_64:
                                    cellOut = r.Cells[clmOk22Out.Index];
                                    cellKey = r.Cells[clmOk22Key.Index];
                                    break;
                                #endregion

                                #region TXHF
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_1_8:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_9_16:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_17_24:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_25_32:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_33_40:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_41_48:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_49_56:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_57_64:
                                    cellOut = r.Cells[clmSFS1Out.Index];
                                    cellKey = r.Cells[clmSFS1Key.Index];
                                    break;

                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_1_8:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_9_16:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_17_24:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_25_32:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_33_40:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_41_48:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_49_56:
                                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_57_64:
                                    cellOut = r.Cells[clmSFS2Out.Index];
                                    cellKey = r.Cells[clmSFS2Key.Index];
                                    break;
                                    #endregion
                            }

                            // Appends the mask text comma-separated and skips it when the cell
                            // text already contains it, e.g. "" becomes "A" and then "A, B", and a
                            // second "A" is not added.
                            if (cellOut != null)
                            {
                                string maskFormat = mask.ToString();
                                if (maskFormat.Length > 0 && !((string)cellOut.Value).Contains(maskFormat))
                                {
                                    if (cellOut.Value != null && ((string)cellOut.Value).Length > 0) cellOut.Value += ", ";
                                    cellOut.Value += maskFormat;
                                }
                            }
                            if (cellKey != null)
                            {
                                // Keys from every mask in the same group are gathered into one key
                                // cell by the same contains-then-append rule.
                                foreach (LgRoutingKey key in mask.Keys)
                                {
                                    string keyFormat = key.ToString();
                                    if (keyFormat.Length > 0 && !((string)cellKey.Value).Contains(keyFormat))
                                    {
                                        if (cellKey.Value != null && ((string)cellKey.Value).Length > 0) cellKey.Value += ", ";
                                        cellKey.Value += keyFormat;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            ControlUtils.ResumeDrawing(dataGridView);

            // Visibility is recomputed after the text is written because it depends on which cells
            // are non-empty.
            Visible_Refresh();
        }
        /// <summary>
        /// Hides each text column that is empty in every row and leaves the checkbox column alone.
        /// It then shows an inverse row only when its input has at least one inverse mask with a
        /// non-zero value.
        /// </summary>
        private void Visible_Refresh()
        {
            for (int col = 0; col < dataGridView.Columns.Count; col++)
            {
                DataGridViewColumn column = dataGridView.Columns[col];
                if (column.CellType == typeof(DataGridViewTextBoxCell))
                {
                    bool visibility = false;
                    for (int r = 0; r < dataGridView.Rows.Count; r++)
                    {
                        DataGridViewCell cell = dataGridView.Rows[r].Cells[col];
                        if (cell.Value != null && ((string)cell.Value).Length > 0)
                        {
                            visibility = true;
                            break;
                        }
                    }
                    column.Visible = visibility;
                }
            }

            for (int row = 0; row < dataGridView.Rows.Count; row++)
            {
                // Only odd rows, the inverse rows, are toggled; direct rows stay visible.
                if (row % 2 != 0)
                {
                    // Row to input: set index = row / 32 and input number = 1 + (row - index * 32)
                    // / 2; e.g. row 37 gives set index 1 and input 3, on the inverse row.
                    int index = row / (16 * 2);
                    // Rows beyond the current set count, left over until a pending refill runs,
                    // are not touched.
                    if (index >= Source.Sets.Count) break;
                    LgRoutingSet set = Source.Sets[index];
                    int inpNum = 1 + (row - (index * 16 * 2)) / 2;
                    LgRoutingInput input = set.Inputs.Find(itm => itm.Num == inpNum);
                    bool visibility = false;
                    if (input != null)
                    {
                        foreach (LgRoutingMask mask in input.Masks)
                        {
                            visibility = mask.Inverse && mask.Value > 0;
                            if (visibility) break;
                        }
                    }
                    dataGridView.Rows[row].Visible = visibility;
                }
            }
        }


        /// <summary>
        /// Handles a set being replaced, added (old null) or removed (new null). It schedules a
        /// full rebuild because the row count follows the set count, then moves the handlers from
        /// the old set to the new one. It walks the inputs pairwise by index up to the larger
        /// count, so nested inputs, masks and keys are rewired too.
        /// </summary>
        private void Row_SetsChanged(object sender, ObservableArgs<int, LgRoutingSet> e)
        {
            InvokeIfCreated(new MethodInvoker(() => Rows_RefillTimed()));

            if (e.Old != null)
            {
                e.Old.Inputs.Changed -= Row_InputsChanged;
                e.Old.PropertyChanged -= Row_Refresh;
            }
            if (e.New != null)
            {
                e.New.Inputs.Changed += Row_InputsChanged;
                e.New.PropertyChanged += Row_Refresh;
            }

            int count = 0;
            if (e.Old != null) count = Math.Max(count, e.Old.Inputs.Count);
            if (e.New != null) count = Math.Max(count, e.New.Inputs.Count);

            for (int i = 0; i < count; i++)
            {
                LgRoutingInput old = null;
                LgRoutingInput n = null;
                if (e.Old != null && e.Old.Inputs.Count > i) old = e.Old.Inputs[i];
                if (e.New != null && e.New.Inputs.Count > i) n = e.New.Inputs[i];

                Row_InputsChanged(sender, new ObservableArgs<int, LgRoutingInput>(i, old, n));
            }
        }
        /// <summary>
        /// Needs only a refresh, since inputs never change the row count; handlers and children are
        /// rewired as for sets, one level down.
        /// </summary>
        private void Row_InputsChanged(object sender, ObservableArgs<int, LgRoutingInput> e)
        {
            InvokeIfCreated(new MethodInvoker(() => Rows_RefreshTimed()));

            if (e.Old != null)
            {
                e.Old.Masks.Changed -= Row_MasksChanged;
                e.Old.NumChanged -= Row_Refresh;
            }
            if (e.New != null)
            {
                e.New.Masks.Changed += Row_MasksChanged;
                e.New.NumChanged += Row_Refresh;
            }

            int count = 0;
            if (e.Old != null) count = Math.Max(count, e.Old.Masks.Count);
            if (e.New != null) count = Math.Max(count, e.New.Masks.Count);

            for (int i = 0; i < count; i++)
            {
                LgRoutingMask old = null;
                LgRoutingMask n = null;
                if (e.Old != null && e.Old.Masks.Count > i) old = e.Old.Masks[i];
                if (e.New != null && e.New.Masks.Count > i) n = e.New.Masks[i];

                Row_MasksChanged(sender, new ObservableArgs<int, LgRoutingMask>(i, old, n));
            }
        }
        /// <summary>
        /// Subscribes to each mask property that the refresh displays or uses for row visibility,
        /// then rewires the mask's keys pairwise by index.
        /// </summary>
        private void Row_MasksChanged(object sender, ObservableArgs<int, LgRoutingMask> e)
        {
            InvokeIfCreated(new MethodInvoker(() => Rows_RefreshTimed()));

            if (e.Old != null)
            {
                e.Old.NumChanged -= Row_Refresh;
                e.Old.SetChanged -= Row_Refresh;
                e.Old.ValueChanged -= Row_Refresh;
                e.Old.InverseChanged -= Row_Refresh;
                e.Old.Keys.Changed -= Row_KeysChanged;
            }
            if (e.New != null)
            {
                e.New.NumChanged += Row_Refresh;
                e.New.SetChanged += Row_Refresh;
                e.New.ValueChanged += Row_Refresh;
                e.New.InverseChanged += Row_Refresh;
                e.New.Keys.Changed += Row_KeysChanged;
            }

            int count = 0;
            if (e.Old != null) count = Math.Max(count, e.Old.Keys.Count);
            if (e.New != null) count = Math.Max(count, e.New.Keys.Count);

            for (int i = 0; i < count; i++)
            {
                LgRoutingKey old = null;
                LgRoutingKey n = null;
                if (e.Old != null && e.Old.Keys.Count > i) old = e.Old.Keys[i];
                if (e.New != null && e.New.Keys.Count > i) n = e.New.Keys[i];

                Row_KeysChanged(sender, new ObservableArgs<int, LgRoutingKey>(i, old, n));
            }
        }
        /// <summary>
        /// Keys have no nested collections, so only their property events are moved from the old
        /// key to the new one.
        /// </summary>
        private void Row_KeysChanged(object sender, ObservableArgs<int, LgRoutingKey> e)
        {
            InvokeIfCreated(new MethodInvoker(() => Rows_RefreshTimed()));

            if (e.Old != null)
            {
                e.Old.KeyNumChanged -= Row_Refresh;
                e.Old.BitNumChanged -= Row_Refresh;
                e.Old.GroupedChanged -= Row_Refresh;
                e.Old.KeyGroupChanged -= Row_Refresh;
                e.Old.InverseChanged -= Row_Refresh;
            }
            if (e.New != null)
            {
                e.New.KeyNumChanged += Row_Refresh;
                e.New.BitNumChanged += Row_Refresh;
                e.New.GroupedChanged += Row_Refresh;
                e.New.KeyGroupChanged += Row_Refresh;
                e.New.InverseChanged += Row_Refresh;
            }
        }
        /// <summary>
        /// Shared handler for property changes at every level; it only schedules a refresh.
        /// </summary>
        private void Row_Refresh(object sender, EventArgs e)
        {
            InvokeIfCreated(new MethodInvoker(() => Rows_RefreshTimed()));
        }
        /// <summary>
        /// Runs the action on the UI thread through Invoke once a handle exists, and directly
        /// otherwise, e.g. while the constructor replays existing sets.
        /// </summary>
        private void InvokeIfCreated(MethodInvoker action)
        {
            if (IsHandleCreated) Invoke(action);
            else action();
        }


        /// <summary>
        /// Handles CellValueChanged for every cell but acts only on the on column: a ticked box
        /// with no input adds an input with that number, and a cleared box removes it. Values
        /// written by Rows_Refresh reach this handler too, but they always match the model, so
        /// neither branch runs.
        /// </summary>
        private void btnTurnOn_Click(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == clmOn.Index) // Включение и отключение
            {
                DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

                // Uses the same row-to-input mapping as Visible_Refresh, so both rows of a pair
                // lead to the same input.
                int index = e.RowIndex / (16 * 2);
                LgRoutingSet set = Source.Sets[index];
                int inpNum = 1 + (e.RowIndex - (index * 16 * 2)) / 2;
                LgRoutingInput input = set.Inputs.Find(itm => itm.Num == inpNum);

                if (input == null && (bool)cell.Value)
                {
                    input = new LgRoutingInput();
                    input.Num = inpNum;
                    // Adding or removing raises Inputs.Changed, which rewires handlers and
                    // schedules the refresh that updates the other row's box.
                    set.Inputs.Add(input);
                }
                else if (input != null && !(bool)cell.Value)
                {
                    set.Inputs.Remove(input);
                }

                // The mask editor gets the input's masks only while the input still has a parent
                // set; otherwise it is cleared.
                if (cell.Selected) // Обновление маски, если данный вход выбран
                {
                    ObservableList<LgRoutingMask> masks = null;
                    if (input != null && input.ParentSet != null) masks = input.Masks;
                    ctlLgRoutingMasks.Source = masks;
                }
            }
        }
        /// <summary>
        /// With single full-row selection, the first selected row decides the input; the mask
        /// editor is cleared when nothing is selected or the input is switched off.
        /// </summary>
        private void Masks_SelectionChanged(object sender, EventArgs e)
        {
            ObservableList<LgRoutingMask> masks = null;

            DataGridViewSelectedRowCollection rows = dataGridView.SelectedRows;
            if (rows.Count > 0)
            {
                int row = rows[0].Index;

                int index = row / (16 * 2);
                LgRoutingSet set = Source.Sets[index];
                int inpNum = 1 + (row - (index * 16 * 2)) / 2;
                LgRoutingInput input = set.Inputs.Find(itm => itm.Num == inpNum); // Считывание маски
                if (input != null)
                {
                    masks = input.Masks;
                }
            }
            ctlLgRoutingMasks.Source = masks;
        }
    }
}
