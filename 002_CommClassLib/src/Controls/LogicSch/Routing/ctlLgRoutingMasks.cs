/*
 * Shows an observable list of routing masks as a horizontal row of mask controls inside a
 * scrolling panel. Assigning Source raises SourceChanged, whose handler moves the Changed
 * subscription from the old list to the new one and rebuilds the row. Later changes to the list
 * rebuild the whole row again on the UI thread. On disposal the control unsubscribes from
 * whichever list is current.
 */
using System.Drawing;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls.LogicSch.Routing {
    public partial class ctlLgRoutingMasks : UserControl {

        public event ChangedEventHandler<ObservableList<LgRoutingMask>> SourceChanged;
        protected void OnSourceChanged(ObservableList<LgRoutingMask> o, ObservableList<LgRoutingMask> n) {
            ChangedEventArgs<ObservableList<LgRoutingMask>> e = new ChangedEventArgs<ObservableList<LgRoutingMask>>(o, n);
            if(SourceChanged != null)
                SourceChanged(this, e);
        }
        private ObservableList<LgRoutingMask> _Source = null;
        public ObservableList<LgRoutingMask> Source {
            get { return _Source; }
            set {
                ObservableList<LgRoutingMask> old = _Source;
                ObservableList<LgRoutingMask> n = value;
                // Compares references, so assigning the same list again raises no event and does
                // no rebuild.
                if(old != n) {
                    _Source = value;
                    OnSourceChanged(old, n);
                }
            }
        }

        public ctlLgRoutingMasks() {
            InitializeComponent();
            this.SourceChanged += Masks_SourceChanged;
            // Unhooks only the list held at disposal time, because Masks_SourceChanged already
            // unhooked each earlier list.
            this.Disposed += (s, ev) => { if(_Source != null) _Source.Changed -= Mask_Refill; };
        }

        private void Masks_Refill() {
            // Disposing a child control removes it from pnl.Controls, so index 0 holds the next
            // remaining child and the loop ends once the panel is empty.
            while(pnl.Controls.Count > 0) {
                pnl.Controls[0].Dispose();
            }

            if(Source != null) {
                int width = 0;
                for(int i = 0; i < Source.Count; i++) {
                    LgRoutingMask mask = Source[i];
                    ctlLgRoutingMask ctlMask = new ctlLgRoutingMask(mask);
                    // Controls sit side by side at y 0, each at the summed widths of those before
                    // it; widths 40 and 60 give x 0 and 40.
                    ctlMask.Location = new Point(width, 0);
                    pnl.Controls.Add(ctlMask);

                    width += ctlMask.Width;
                }
            }
        }
        private void Mask_Refill(object sender, ObservableArgs<int, LgRoutingMask> e) {
            this.Invoke(new MethodInvoker(() => Masks_Refill()));
        }
        private void Masks_SourceChanged(object sender, ChangedEventArgs<ObservableList<LgRoutingMask>> e) {
            if(e.Old != null) {
                e.Old.Changed -= Mask_Refill;
            }
            if(e.New != null) {
                e.New.Changed += Mask_Refill;
            }
            if(this.InvokeRequired)
                this.Invoke(new MethodInvoker(() => Masks_Refill()));
            else
                Masks_Refill();
        }
    }
}
