/*
 * Composes the gate table with two element tables, one for a gate's inputs and one for its
 * outputs. Setting Source hands the schema to the gate table. Selecting a gate there hands that
 * gate's Input and Output collections to the element tables, and a cleared selection empties both.
 * Changing Source does not repopulate any grid, so callers call Refill afterwards.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System.Windows.Forms;

namespace CommClassLib.Controls.LogicSch
{
    public partial class ctlLgSchEditor : UserControl
    {
        #region Source: LgSch

        private LgSch _Source;
        public LgSch Source
        {
            get
            {
                return _Source;
            }
            set
            {
                LgSch ologv = _Source;
                LgSch nlogv = value;
                if (ologv != nlogv)
                {
                    _Source = value;
                    this.OnSourceChanged(ologv, nlogv);
                }
            }
        }

        public event ChangedEventHandler<LgSch> SourceChanged;
        protected void OnSourceChanged(LgSch o, LgSch n)
        {
            ChangedEventArgs<LgSch> e = new ChangedEventArgs<LgSch>(o, n);
            if (SourceChanged != null) { SourceChanged(this, e); }
        }

        #endregion

        public ctlLgSchEditor()
        {
            InitializeComponent();

            this.SourceChanged += new ChangedEventHandler<LgSch>(ctlLgSchEditor_SourceChanged);
            this.ctlLgGateTable.SelectedGateChanged += new ChangedEventHandler<LgGate>(ctlLgGateTable_SelectedGateChanged);
        }

        public void Refill()
        {
            ctlLgGateTable.Refill();
            ctlLgInput.Refill();
            ctlLgOutput.Refill();
        }

        private void ctlLgSchEditor_SourceChanged(object sender, ChangedEventArgs<LgSch> e)
        {
            // Both branches give the gate table exactly e.New, null included.
            if(e.New != null)
            {
                ctlLgGateTable.Source = e.New;
            } else
            {
                ctlLgGateTable.Source = null;
            }
        }

        /// <summary>
        /// Only the Source of the element tables changes here; their grids refresh through their
        /// own handling or a later Refill.
        /// </summary>
        private void ctlLgGateTable_SelectedGateChanged(object sender, ChangedEventArgs<LgGate> e)
        {
            if(e.New != null)
            {
                ctlLgInput.Source = e.New.Input;
                ctlLgOutput.Source = e.New.Output;
            } else
            {
                ctlLgInput.Source = null;
                ctlLgOutput.Source = null;
            }
        }
    }
}
