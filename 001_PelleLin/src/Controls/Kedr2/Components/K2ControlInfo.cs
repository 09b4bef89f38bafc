/*
 * A user control that polls a device once per second and shows four indicator flags by colouring
 * designer-made panels orange or black. Assigning a non-null Source starts the timer. Each tick
 * reads the FPA block's indicator-driver State, and a changed State raises PropertyChanged. The
 * constructor routes PropertyChanged to the overridden Refresh, which recolours the panels.
 */
using CommClassLib;
using CommClassLib.Controls;
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin.Controls.Kedr2.Components
{
    public partial class K2ControlInfo : UserControl
    {
        #region --- Source ---
        public Device_t Source
        {
            get { return _Source; }
            set
            {
                Device_t oldValue = _Source;
                Device_t newValue = value;
                if (oldValue != newValue)
                {
                    _Source = value;
                    OnSourceChanged(oldValue, newValue);
                }
            }
        }
        private Device_t _Source = null;
        public event ChangedEventHandler<Device_t> SourceChanged;
        /// <summary>
        /// The timer starts or stops only when the source moves to or from null, so replacing one
        /// device with another keeps polling.
        /// </summary>
        protected void OnSourceChanged(Device_t o, Device_t n)
        {
            if (o == null && n != null)
            {
                Source_Timer.Start();
            }
            else if (o != null && n == null)
            {
                Source_Timer.Stop();
            }
            var e = new ChangedEventArgs<Device_t>(o, n);
            if (SourceChanged != null)
            {
                SourceChanged(this, e);
            }
            OnPropertyChanged();
        }
        /// <summary>
        /// Only the first FPA block in the device's state dictionary is used.
        /// </summary>
        private void Source_Timer_Tick(System.Object sender, EventArgs e)
        {
            Device_t.CommonDevStates fpa = null;
            var bs = new Device_t.CommonDevStates[Source.StatesDict.Values.Count];
            Source.StatesDict.Values.CopyTo(bs, 0);
            for (int i = 0; i < bs.Length; i++)
            {
                var val = bs[i];
                if (val.block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA)
                {
                    fpa = val;
                    break;
                }
            }
            // With no FPA block, State is left as it was, so the panels keep their last colours.
            if (fpa == null)
            {
                return;
            }
            Device_t.FpaIndiDriverStates indi = (Device_t.FpaIndiDriverStates)fpa.BlockUtilityStatesLst.Find(x => x is Device_t.FpaIndiDriverStates);
            // An FPA block without an indicator driver resets State to Empty, which turns all four
            // panels black.
            var newState = Device_t.FpaIndiState.Empty;
            if (indi != null)
            {
                newState = indi.State;
            }
            State = newState;
        }
        private System.Windows.Forms.Timer Source_Timer;
        #endregion
        #region --- State ---
        public Device_t.FpaIndiState State
        {
            get { return _State; }
            set
            {
                Device_t.FpaIndiState oldValue = _State;
                Device_t.FpaIndiState newValue = value;
                // Comparing enum values means a repaint only happens when at least one flag
                // actually changed.
                if (oldValue != newValue)
                {
                    _State = value;
                    OnPropertyChanged();
                }
            }
        }
        private Device_t.FpaIndiState _State = Device_t.FpaIndiState.Empty;
        #endregion
        public event EventHandler PropertyChanged;
        protected void OnPropertyChanged()
        {
            EventArgs e = new EventArgs();
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        public K2ControlInfo() : base()
        {
            InitializeComponent();
            this.Source_Timer = new Timer();
            this.Source_Timer.Interval = 1000;
            this.Source_Timer.Tick += Source_Timer_Tick;
            this.PropertyChanged += Refresh;
        }
        protected void Refresh(object obj, EventArgs e)
        {
            // This calls the parameterless override below, not this handler, so the panel colours
            // are recomputed before the control repaints.
            Refresh();
        }

        public override void Refresh()
        {
            System.Drawing.Color c;
            // Each test requires every bit of the flag to be set, so a multi-bit flag that is only
            // partly set counts as off.
            if (((State & Device_t.FpaIndiState.TestGoose) == Device_t.FpaIndiState.TestGoose))
            {
                c = System.Drawing.Color.Orange;
            }
            else
            {
                c = System.Drawing.Color.Black;
            }
            pnlTesting.BackColor = c;
            if (((State & Device_t.FpaIndiState.ControlLocal) == Device_t.FpaIndiState.ControlLocal))
            {
                c = System.Drawing.Color.Orange;
            }
            else
            {
                c = System.Drawing.Color.Black;
            }
            pnlLocal.BackColor = c;
            if (((State & Device_t.FpaIndiState.ControlRemote) == Device_t.FpaIndiState.ControlRemote))
            {
                c = System.Drawing.Color.Orange;
            }
            else
            {
                c = System.Drawing.Color.Black;
            }
            pnlRemote.BackColor = c;
            if (((State & Device_t.FpaIndiState.Output) == Device_t.FpaIndiState.Output))
            {
                c = System.Drawing.Color.Orange;
            }
            else
            {
                c = System.Drawing.Color.Black;
            }
            pnlOutput.BackColor = c;
            base.Refresh();
        }
    }
}
