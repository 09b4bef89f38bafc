/*
 * Scrollable panel that draws a schema as a vertical stack of ctlLgVisualGate blocks, one per gate
 * in Source.Gates order. Refill discards every existing block and builds fresh ones. Blocks
 * mirrors the child controls, so the index into Blocks is also used as the index into Controls.
 */
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls.LogicSch
{
    public class ctlLgSchVisual : Panel
    {
        #region Source: LgSch
        private LgSch _Source = null;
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

        protected ObservableList<ctlLgVisualGate> Blocks;

        public ctlLgSchVisual() 
        {
            this.AutoScroll = true;
            Blocks = new ObservableList<ctlLgVisualGate>();
        }

        public void Refill() 
        {
            // Removes from the end, disposing the child at the same index in Controls. Disposing a
            // WinForms child also takes it out of its parent's Controls.
            while(Blocks.Count > 0)
            {
                int ind = Blocks.Count - 1;
                this.Controls[ind].Dispose();
                Blocks.RemoveAt(ind);
            }

            if(Source != null)
            {
                int left = 0;
                int top = 0;
                for(int i = 0; i < Source.Gates.Count; i++)
                {
                    LgGate g = Source.Gates[i];
                    ctlLgVisualGate b = new ctlLgVisualGate();
                    b.Source = g;
                    b.Refill();
                    b.Left = left;
                    // Each block sits 32 px below the previous block's bottom, all at left 0. For
                    // blocks 100 px tall, the tops are 32, 164 and 296.
                    b.Top = top + 32;
                    top = b.Bottom;
                    Blocks.Add(b);
                    this.Controls.Add(b);
                }
            }
        }
    }
}
