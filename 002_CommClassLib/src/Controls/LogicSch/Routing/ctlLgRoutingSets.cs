/*
 * Lets the user choose which routing inputs have a set, with one checkbox per input value, and
 * shows how many sets exist against the allowed maximum. The checkboxes are built in the
 * constructor. A click writes the whole checkbox state into the device's set list. Any change to
 * that list or to the routing configuration reads the list back into the checkboxes and title on
 * the UI thread. Both subscriptions are removed on disposal.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls.LogicSch.Routing {
    public partial class ctlLgRoutingSets : UserControl {

        private Device_t Device = Device_t.Instance;

        public ctlLgRoutingSets() {
            InitializeComponent();

            pnlCheckBoxes_Refill();
            this.Device.LogicScheme.Routing.Sets.Changed += pnlCheckBoxes_Read;
            this.Device.LogicScheme.Routing.ConfigChanged += pnlCheckBoxes_Read;
            this.Disposed += (s, e) => {
                this.Device.LogicScheme.Routing.Sets.Changed -= pnlCheckBoxes_Read;
                this.Device.LogicScheme.Routing.ConfigChanged -= pnlCheckBoxes_Read;
            };
        }

        protected void pnlCheckBoxes_Refill() {
            LgRoutingIn[] values = (LgRoutingIn[])Enum.GetValues(typeof(LgRoutingIn));
            // Starts at 1, so the first value returned by Enum.GetValues, which sorts by
            // underlying value, never gets a checkbox.
            for(int i = 1; i < values.Length; i++) {
                LgRoutingIn rIn = values[i];
                string rInEx = LgRoutingInEx.ToString(rIn);

                CheckBox chbx = new CheckBox();
                // The name is the display string, which pnlCheckBoxes_Read and pnlCheckBoxes_Write
                // use to find the box again, so the display strings must be distinct.
                chbx.Name = rInEx;
                chbx.Tag = rIn;
                chbx.Text = rInEx;
                chbx.Size = new Size(pnlCheckboxes.Width, 32);
                // Boxes stack 32 pixels apart from the top, so the value at index 3 lands at y 64.
                chbx.Location = new Point(8, (i - 1) * 32);
                chbx.Click += pnlCheckBoxes_Write;

                pnlCheckboxes.Controls.Add(chbx);
            }
            pnlCheckBoxes_Read();
        }
        private void pnlCheckBoxes_Read() {
            // Both figures are shown as they are, so 3 sets out of a maximum of 8 show as "3/8".
            int count = Device.LogicScheme.Routing.Sets.Count;
            int max = Device.LogicScheme.Routing.GetMaxSets();
            lblTitle.Text = "Входные группы (" + count + "/" + max + ")";

            LgRoutingIn[] values = (LgRoutingIn[])Enum.GetValues(typeof(LgRoutingIn));
            for(int i = 1; i < values.Length; i++) {
                LgRoutingIn rIn = values[i];
                string rInEx = LgRoutingInEx.ToString(rIn);
                CheckBox chbx = (CheckBox)pnlCheckboxes.Controls[rInEx];
                // A box is checked exactly when some set uses its input.
                chbx.Checked = Device.LogicScheme.Routing.Sets.Exists(x => x.In == rIn);
            }
        }
        private void pnlCheckBoxes_Read(object sender, EventArgs e) {
            this.Invoke(new MethodInvoker(() => {
                pnlCheckBoxes_Read();
            }));
        }
        private void pnlCheckBoxes_Write(object sender, EventArgs e) {
            LgRoutingIn[] values = (LgRoutingIn[])Enum.GetValues(typeof(LgRoutingIn));
            for(int i = 1; i < values.Length; i++) {
                LgRoutingIn rIn = values[i];
                string rInEx = LgRoutingInEx.ToString(rIn);
                CheckBox chbx = (CheckBox)pnlCheckboxes.Controls[rInEx];

                ObservableList<LgRoutingSet> sets = Device.LogicScheme.Routing.Sets;
                // A checked box with no matching set adds a set only while the count is below
                // GetMaxSets; at the limit, for example 8 of 8, the box is unchecked again
                // instead.
                if(chbx.Checked && !Device.LogicScheme.Routing.Sets.Exists(x => x.In == rIn)) {
                    LgRoutingSet set = new LgRoutingSet(rIn);
                    if(Device.LogicScheme.Routing.Sets.Count < Device.LogicScheme.Routing.GetMaxSets()) {
                        Device.LogicScheme.Routing.Sets.Add(set);
                    } else {
                        chbx.Checked = false;
                    }
                } else if(!chbx.Checked && Device.LogicScheme.Routing.Sets.Exists(x => x.In == rIn)) {
                    // An unchecked box removes every set bound to its input, not only the first
                    // one.
                    Device.LogicScheme.Routing.Sets.RemoveAll(x => x.In == rIn);
                }
            }
        }
    }
}
