/*
 * Shows one routing set: a header button naming the set's input, a vertical list with one control
 * per routing input, and a button that appends a new input. Assigning Source runs two handlers in
 * turn. One rewrites the header and moves the InChanged subscription, the other rebuilds the input
 * controls and moves the Inputs.Changed subscription. Each add, removal or resize of an input
 * re-runs the layout, which also sets this control's own height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls.LogicSch.Routing {
    public partial class ctlLgRoutingSet : UserControl {

        private LgRouting Routing = Device_t.Instance.LogicScheme.Routing;
        private LgRoutingSet _Source;
        private Dictionary<LgRoutingInput, ctlLgRoutingInput> ctlInputs;

        public event ChangedEventHandler<LgRoutingSet> SourceChanged;
        private void OnSourceChanged(LgRoutingSet o, LgRoutingSet n) {
            ChangedEventArgs<LgRoutingSet> e = new ChangedEventArgs<LgRoutingSet>(o, n);
            if(SourceChanged != null)
                SourceChanged(this, e);
        }
        public LgRoutingSet Source {
            get { return _Source; }
            set {
                LgRoutingSet old = _Source;
                LgRoutingSet n = value;
                if(old != n) {
                    _Source = value;
                    OnSourceChanged(old, n);
                }
            }
        }

        /// <summary>
        /// The parameterless form passes null; because _Source is already null, the setter sees no
        /// change and raises no event, so the control keeps its designer layout.
        /// </summary>
        public ctlLgRoutingSet() : this(null) { }
        public ctlLgRoutingSet(LgRoutingSet s) {
            InitializeComponent();

            this.SourceChanged += ctlIn_OnSourceChanged;

            ctlInputs = new Dictionary<LgRoutingInput, ctlLgRoutingInput>();
            // Both handlers are registered before Source is assigned, so a non-null initial set is
            // displayed through the same path as later assignments.
            this.SourceChanged += ctlInputs_OnSourceChanged;

            this.btnInputsCreate.Click += btnInputsCreate_Click;

            //Begin
            Source = s;
        }
        private void ctlIn_Read() {
            ctlSet.Text = LgRoutingInEx.ToString(Source.In);
        }
        private void ctlIn_Read(object sender, ChangedEventArgs<LgRoutingIn> e) {
            // Marshals the header update to the UI thread through Invoke before ctlSet is touched.
            this.Invoke(new MethodInvoker(() => {
                ctlIn_Read();
            }));
        }
        private void ctlIn_OnSourceChanged(object sender, ChangedEventArgs<LgRoutingSet> e) {
            ctlIn_Read();
            if(e.Old != null) {
                e.Old.InChanged -= ctlIn_Read;
            }
            if(e.New != null) {
                e.New.InChanged += ctlIn_Read;
            }
        }
        private void ctlInputs_OnSourceChanged(object sender, ChangedEventArgs<LgRoutingSet> e) {
            // Unhooks SizeChanged before disposing, so the old controls no longer trigger layout
            // passes.
            foreach(ctlLgRoutingInput ctlIn in ctlInputs.Values) {
                ctlIn.SizeChanged -= ctlInputs_Replace;
                ctlIn.Dispose();
            }
            ctlInputs.Clear();

            if(Source != null) {
                foreach(LgRoutingInput input in Source.Inputs) {
                    ctlLgRoutingInput ctlIn = new ctlLgRoutingInput(input);
                    ctlIn.SizeChanged += ctlInputs_Replace;
                    this.Controls.Add(ctlIn);
                    ctlInputs.Add(input, ctlIn);
                }
            }

            ctlInputs_Replace();

            if(e.Old != null) {
                e.Old.Inputs.Changed -= ctlInputs_OnInputsChanged;
            }
            if(e.New != null) {
                e.New.Inputs.Changed += ctlInputs_OnInputsChanged;
            }
        }
        private void ctlInputs_OnInputsChanged(object sender, ObservableArgs<int, LgRoutingInput> e) {
            this.Invoke(new MethodInvoker(() => {
                if(e.Old != null) {
                    ctlLgRoutingInput ctlIn = ctlInputs[e.Old];
                    ctlIn.SizeChanged -= ctlInputs_Replace;
                    ctlInputs.Remove(e.Old);
                    ctlIn.Dispose();
                }
                if(e.New != null) {
                    ctlLgRoutingInput ctlIn = new ctlLgRoutingInput(e.New);
                    // A control added here takes the full client width and stretches with this
                    // control; controls built in ctlInputs_OnSourceChanged keep their own width.
                    ctlIn.Width = this.ClientRectangle.Width;
                    ctlIn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    ctlIn.SizeChanged += ctlInputs_Replace;
                    this.Controls.Add(ctlIn);
                    ctlInputs.Add(e.New, ctlIn);
                }
                ctlInputs_Replace();
            }));
        }
        private void ctlInputs_Replace(object sender, EventArgs e) {
            ctlInputs_Replace();
        }
        private void ctlInputs_Replace() {
            int left = 0;
            // Inputs stack below the header with a 16-pixel gap before each one, then come a
            // 32-pixel gap, the add button and a 4-pixel margin. With the header bottom at 168 and
            // inputs 50 and 70 high, the tops are 184 and 250, the button top is 352 and this
            // control's height is 388.
            int top = ctlSet.Bottom;
            int width = ctlSet.Width;
            int height = ctlSet.Height;
            foreach(ctlLgRoutingInput ctlIn in ctlInputs.Values) {
                top += 16;

                width = Math.Max(width, ctlIn.Width);
                height = Math.Max(height, ctlIn.Height);
                ctlIn.Left = left;
                ctlIn.Top = top;

                top += ctlIn.Height;
            }
            top += 32;
            // Centres the button within the widest of the header and the inputs; a width of 348
            // and a 32-pixel button give 158.
            btnInputsCreate.Left = (width - btnInputsCreate.Height) / 2;
            btnInputsCreate.Top = top;
            top += btnInputsCreate.Height + 4;
            this.Height = top;
        }

        private void btnInputsCreate_Click(object sender, EventArgs e) {
            LgRoutingInput i = new LgRoutingInput();

            int num = 1;
            // Takes the smallest positive number not yet used by an input in this set: with 1, 2
            // and 4 taken it picks 3.
            while(Source.Inputs.Exists(itm => itm.Num == num)) { num++; }
            i.Num = num;

            int count = 0;
            // In128 gives four masks, In256 two, and any other configuration none; masks are
            // numbered from 1.
            if(this.Routing.Config == LgRoutingConfig.In128) {
                count = 4;
            } else if(this.Routing.Config == LgRoutingConfig.In256) {
                count = 2;
            }
            for(int n = 0; n < count; n++) {
                LgRoutingMask o = new LgRoutingMask();
                o.Num = n + 1;

                i.Masks.Add(o);
            }
            // Adding to the observable list raises Inputs.Changed, and ctlInputs_OnInputsChanged
            // then creates the matching control.
            Source.Inputs.Add(i);
        }
    }
}
