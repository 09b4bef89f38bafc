/*
 * Shows the device's routing sets as a vertical stack of set controls in a scrolling panel, keyed
 * by the set each one displays. Two handlers watch the device's set list. The first creates or
 * disposes the control for the added or removed set on the UI thread. The second hooks the new
 * control's SizeChanged and restacks every control, so a set that grows pushes the ones below it
 * down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls.LogicSch.Routing {
    public partial class ctlLgRoutingSch : UserControl {

        private Dictionary<LgRoutingSet, ctlLgRoutingSet> ctlInputs;
        private Device_t Device = Device_t.Instance;

        public ctlLgRoutingSch() {
            InitializeComponent();

            ctlInputs = new Dictionary<LgRoutingSet, ctlLgRoutingSet>();
            this.Device.LogicScheme.Routing.Sets.Changed += ctlInputs_OnInputsChanged;
            // Subscription order matters: the first handler must have put the new set's control
            // into ctlInputs before this one looks it up, and Invoke blocks until the UI thread
            // has run that update.
            this.Device.LogicScheme.Routing.Sets.Changed += ctlInputs_Repos_SetsChanged;
        }

        private void ctlInputs_OnInputsChanged(object sender, ObservableArgs<int, LgRoutingSet> e) {
            this.Invoke(new MethodInvoker(() => {
                if(e.Old != null) {
                    // A removed set is expected to have a control in ctlInputs; the dictionary
                    // indexer throws otherwise.
                    ctlLgRoutingSet ctlIn = ctlInputs[e.Old];
                    ctlInputs.Remove(e.Old);
                    ctlIn.Dispose();
                }
                if(e.New != null) {
                    ctlLgRoutingSet ctlIn = new ctlLgRoutingSet(e.New);
                    ctlIn.Width = pnlSch.Width;
                    ctlIn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    ctlInputs.Add(e.New, ctlIn);
                    pnlSch.Controls.Add(ctlIn);
                }
            }));
        }
        private void ctlInputs_Repos_SetsChanged(object sender, ObservableArgs<int, LgRoutingSet> e) {
            if(e.Old != null && ctlInputs.ContainsKey(e.Old)) {
                ctlInputs[e.Old].SizeChanged -= ctlInputs_Repos;
            }
            if(e.New != null && ctlInputs.ContainsKey(e.New)) {
                ctlInputs[e.New].SizeChanged += ctlInputs_Repos;
            }
            ctlInputs_Repos(sender, e);
        }
        private void ctlInputs_Repos(object sender, EventArgs e) {
            this.Invoke(new MethodInvoker(() => {
                // Starting at AutoScrollPosition, which is zero or negative once the panel is
                // scrolled, keeps the stack aligned with the scrolled content.
                int left = pnlSch.AutoScrollPosition.X;
                int top = pnlSch.AutoScrollPosition.Y;

                int sch_width = 0;
                int sch_height = 0;
                foreach(ctlLgRoutingSet ctlIn in ctlInputs.Values) {
                    ctlIn.Left = left;
                    ctlIn.Top = top;

                    sch_width = Math.Max(sch_width, ctlIn.Width);
                    sch_height += ctlIn.Height;

                    // Each control follows the previous one with a 10-pixel gap, in the
                    // dictionary's enumeration order; heights 100 and 50 at scroll 0 give tops 0
                    // and 110.
                    top += ctlIn.Height + 10;
                }
            }));
        }
    }
}
