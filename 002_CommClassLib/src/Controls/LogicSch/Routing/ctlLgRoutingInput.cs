/*
 * Displays and edits one routing input: its number and a grid of mask controls. The number is kept
 * in step both ways between the NumericUpDown and Input.Num. Any change to Input.Masks rebuilds
 * the whole grid, and each rebuild or resize lays the masks out in rows and resizes this control
 * to fit them, or to a 32-pixel header when folded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch.Routing
{
    public partial class ctlLgRoutingInput : UserControl
    {
        private LgRoutingInput _Input;
        public LgRoutingInput Input
        {
            get
            {
                return _Input;
            }
            set
            {
                var old = _Input;
                var _new = value;
                // InputChanged is raised only when the reference changes. In the constructor no
                // handler is attached yet, so the first assignment notifies no one.
                if (old != _new)
                {
                    _Input = value;
                    OnInputChanged(old, _new);
                }
            }
        }
        public event ChangedEventHandler<LgRoutingInput> InputChanged;
        private void OnInputChanged(LgRoutingInput o, LgRoutingInput n)
        {
            var e = new ChangedEventArgs<LgRoutingInput>(o, n);
            if (InputChanged != null)
                InputChanged(this, e);
        }

        /// <summary>
        /// When true, the control shrinks to the header row with the delete and fold buttons, the
        /// title and the number box.
        /// </summary>
        private bool Folded = false;

        public ctlLgRoutingInput(LgRoutingInput input)
        {
            Input = input;
            InitializeComponent();
            // The first read happens before ValueChanged is hooked, so filling the box does not
            // write the number back. A Num outside 0..1000 (the designer's range) makes the Value
            // setter throw.
            nudNum_Read();
            Input.NumChanged += nudNum_Read;
            nudNum.ValueChanged += nudNum_Write;
            pnlMasks_Refill();
            Input.Masks.Changed += pnlMasks_Refill;
            this.SizeChanged += pnlMasks_Repos;

            btnFold.Click += btnFold_Click;
            btnDelete.Click += btnDelete_Click;
        }

        private void nudNum_Read()
        {
            nudNum.Value = Input.Num;
        }
        private void nudNum_Read(object sender, ChangedEventArgs<int> e)
        {
            this.Invoke(
                (MethodInvoker)delegate
                {
                    nudNum_Read();
                });
        }
        private void nudNum_Write(object sender, EventArgs e)
        {
            // The cast is exact because the box uses the default of zero decimal places.
            Input.Num = (int)nudNum.Value;
        }
        private void pnlMasks_Refill()
        {
            // Disposing a child removes it from pnlMasks.Controls, so index 0 always holds the
            // next remaining child until the list is empty.
            while (pnlMasks.Controls.Count > 0)
            {
                var c = pnlMasks.Controls[0];
                c.Dispose();
            }

            // Controls are added in mask order, so Controls[i] shows Masks[i], and the layout
            // depends on that.
            for (int i = 0; i < Input.Masks.Count; i++)
            {
                var mask = Input.Masks[i];
                var vm = new ctlLgRoutingMask(mask);
                pnlMasks.Controls.Add(vm);
            }

            pnlMasks_Repos();
        }
        /// <summary>
        /// Any change to the masks, whatever its index, rebuilds the panel in full on the UI
        /// thread.
        /// </summary>
        private void pnlMasks_Refill(object sender, Utils.Observable.ObservableArgs<int, LgRoutingMask> e)
        {
            this.Invoke(
                (MethodInvoker)delegate
                {
                    pnlMasks_Refill();
                });
        }
        private void pnlMasks_Repos()
        {
            // With no masks, positions and height stay as they were.
            if (pnlMasks.Controls.Count > 0)
            {
                // Every mask control is assumed to be the size of the first.
                int w = pnlMasks.Controls[0].Width;
                int h = pnlMasks.Controls[0].Height;

                // For example, a panel 350 wide with masks 170 wide gives 2 columns, and 5 masks
                // then need ceil(5/2) = 3 rows. Max keeps one column when the panel is narrower
                // than a mask.
                int col = Math.Max(1, pnlMasks.Width / w);
                int rows = (int)Math.Ceiling((float)pnlMasks.Controls.Count / col);

                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < col; c++)
                    {
                        // Row-major order: with 2 columns, mask 3 goes to row 1, column 1.
                        int i = c + r * col;
                        int MX = w * c;
                        int my = h * r;

                        if (i < pnlMasks.Controls.Count)
                        {
                            var m = (ctlLgRoutingMask)pnlMasks.Controls[i];
                            m.Location = new Point(MX, my);
                        }
                    }
                }

                if (Folded)
                {
                    this.Height = 32;
                }
                else
                {
                    // pnlMasks is anchored top and bottom, so growing this control by the gap
                    // makes the panel exactly rows*h tall. With h = 60, 3 rows and a panel 133
                    // high, the control grows by 47. The SizeChanged this raises re-enters the
                    // layout and finds a gap of zero.
                    int pnl_dh = (h * rows) - pnlMasks.Height;
                    this.Height += pnl_dh;
                }
            }
        }
        private void pnlMasks_Repos(object sender, EventArgs e)
        {
            // SizeChanged usually arrives on the UI thread, where a direct call avoids a needless
            // Invoke.
            if (!this.InvokeRequired)
            {
                pnlMasks_Repos();
            }
            else
            {
                this.Invoke(
                    (MethodInvoker)delegate
                    {
                        pnlMasks_Repos();
                    });
            }
        }
        private void btnFold_Click(object sender, EventArgs e)
        {
            // The arrow glyph shows the action the next click will take, and the relayout applies
            // the new height.
            Folded = !Folded;
            if (Folded)
                btnFold.Text = "˅";
            else
                btnFold.Text = "˄";
            pnlMasks_Repos();
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Only the model changes here, and this control does not dispose or detach itself.
            Input.ParentSet.Inputs.Remove(Input);
        }
    }
}
