/*
 * Draws the wires of a ctlExCommand onto its paint surface. It hooks the parent's Paint event and
 * unhooks itself when the parent is disposed. Each paint draws a light grid, then, if a command is
 * set: the input bus and entry stub, entry to command keys, command keys to each relay's keys, and
 * each relay's feed plus the output bus. Each element is found through Parent.ctlElements by its
 * model object, so a Refill for the current Command must already have happened. Keys turns And and
 * Or logic into wiring: And means a series chain, Or means parallel branches.
 */
using CommClassLib.Device;
using CommClassLib.Utils;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls.ExSch
{
    internal class ctlExLines
    {
        public ctlExCommand Parent;

        public ctlExLines(ctlExCommand parent)
        {
            Parent = parent;
            Parent.Paint += Draw;
            Parent.Disposed += Dispose;
        }
        /// <summary>
        /// Unhooks both events and drops the parent reference, so Draw must not run afterwards.
        /// </summary>
        public void Dispose()
        {
            Parent.Disposed -= Dispose;
            Parent.Paint -= Draw;
            Parent = null;
        }
        private void Dispose(object sender, EventArgs e)
        {
            Dispose();
        }
        public void Draw(Graphics g)
        {
            Grid(g);
            if (Parent.Command == null)
                return;
            Enter(g);
            AllowKeys(g);
            BaseKeys(g);
            Relays(g);
        }

        private void Draw(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        private void Enter(Graphics g)
        {
            // A 6 px input bus at x=12 runs the full height, and a 2 px stub joins it to the
            // entry's input.
            Pen p1 = new Pen(Color.Goldenrod, 6f);
            g.DrawLine(p1, 12, 0, 12, Parent.Height);

            var cmd = Parent.Command;

            p1 = new Pen(Color.Goldenrod, 2f);
            var ctlEntry = (ctlExEntry)Parent.ctlElements[cmd];
            g.DrawLine(p1, 12, ctlEntry.PointIn.Y, ctlEntry.PointIn.X, ctlEntry.PointIn.Y);
        }
        private void AllowKeys(Graphics g)
        {
            var cmd = Parent.Command;
            var ctlEntry = (ctlExEntry)Parent.ctlElements[cmd];
            var ctlKeysIn = new ctlExElement[cmd.Keys.Count];
            for (int i = 0; i < cmd.Keys.Count; i++)
            {
                ctlKeysIn[i] = Parent.ctlElements[cmd.Keys[i]];
            }
            LogicTypes onExit = cmd.Logic;
            // The entry is the single source, and the command keys are the targets under the
            // command's own logic.
            Keys(g, new ctlExElement[] { ctlEntry }, ctlKeysIn, LogicTypes.And, onExit);
        }
        private void BaseKeys(Graphics g)
        {
            var cmd = Parent.Command;
            foreach (var relay in cmd.Relays)
            {
                var ctlKeysOut = new ctlExElement[cmd.Keys.Count];
                // With no command keys, relay keys are fed straight from the entry.
                if (cmd.Keys.Count > 0)
                {
                    for (int i = 0; i < cmd.Keys.Count; i++)
                    {
                        ctlKeysOut[i] = Parent.ctlElements[cmd.Keys[i]];
                    }
                }
                else
                {
                    ctlKeysOut = new ctlExElement[] { Parent.ctlElements[cmd] };
                }

                var ctlKeysIn = new ctlExElement[relay.Keys.Count];
                for (int i = 0; i < relay.Keys.Count; i++)
                {
                    ctlKeysIn[i] = Parent.ctlElements[relay.Keys[i]];
                }
                if (relay.Keys.Count > 0)
                {
                    LogicTypes onExit = cmd.Logic;
                    // Inverted is wired like Or on the output side. Nothing is drawn for a relay
                    // without keys; Relay feeds its coil directly instead.
                    if (onExit == LogicTypes.Inverted)
                        onExit = LogicTypes.Or;
                    Keys(g, ctlKeysOut, ctlKeysIn, onExit, relay.Logic);
                }
            }
        }

        private void Relays(Graphics g)
        {
            var cmd = Parent.Command;
            foreach (var relay in cmd.Relays)
            {
                Relay(g, relay);
            }

            var prr = ctlExPrerenders.Instance;
            Pen p1 = new Pen(Color.Goldenrod, 6f);
            var x = 350 + prr.RelayCoil.Width + 15;
            g.DrawLine(p1, x, 0, x, Parent.Height);
        }
        /// <summary>
        /// Feeds the coil from the relay's keys, or else from the command keys, or else from the
        /// entry. It then runs the coil output to the output bus at x = 350 + coil width + 15, the
        /// same x as the thick bus drawn in Relays.
        /// </summary>
        private void Relay(Graphics g, ExRelay relay)
        {
            var cmd = Parent.Command;

            LogicTypes onEntry = LogicTypes.And;
            var listKeys = new System.Collections.Generic.List<object>();
            if (relay.Keys.Count > 0)
            {
                foreach (var key in relay.Keys)
                {
                    listKeys.Add(key);
                }
                onEntry = relay.Logic;
            }
            else if (cmd.Keys.Count > 0)
            {
                foreach (var key in cmd.Keys)
                {
                    listKeys.Add(key);
                }
                onEntry = cmd.Logic;
                if (onEntry == LogicTypes.Inverted)
                    onEntry = LogicTypes.Or;
            }
            else
            {
                listKeys.Add(cmd);
            }

            var ctlsOut = new ctlExElement[listKeys.Count];
            for (int i = 0; i < listKeys.Count; i++)
            {
                ctlsOut[i] = Parent.ctlElements[listKeys[i]];
            }
            var ctlsIn = new ctlExElement[] { Parent.ctlElements[relay] };
            {
                Keys(g, ctlsOut, ctlsIn, onEntry, LogicTypes.And);
            }


            var prr = ctlExPrerenders.Instance;

            var ctlRelay = (ctlExRelay)Parent.ctlElements[relay];

            Pen p1 = new Pen(Color.Goldenrod, 2f);
            var x1 = (float)ctlRelay.ctlCoil.PointOut.X;
            var y1 = (float)ctlRelay.ctlCoil.PointOut.Y;
            var x2 = 350 + prr.RelayCoil.Width + 15;
            g.DrawLine(p1, x1, y1, x2, y1);
        }
        private void Grid(Graphics g)
        {
            var prr = ctlExPrerenders.Instance;

            Pen p1 = new Pen(Color.FromArgb(245, 245, 245), 2f);
            // Each grid line sits midway between one column's right edge and the next column's
            // left. Example: a CmdPort width of 50 gives an edge at 80 and a line at 80 + (110 -
            // 80) / 2 = 95.
            var x1 = 30 + prr.CmdPort.Width + (110 - (30 + prr.CmdPort.Width)) / 2;
            g.DrawLine(p1, x1, 0, x1, Parent.Height);
            var x2 = 110 + prr.Key.Width + (210 - (110 + prr.Key.Width)) / 2;
            g.DrawLine(p1, x2, 0, x2, Parent.Height);
            var x3 = 210 + prr.Key.Width + (350 - (210 + prr.Key.Width)) / 2;
            g.DrawLine(p1, x3, 0, x3, Parent.Height);
            var x4 = 350 + prr.RelayCoil.Width + prr.RelayContact.Width + 30 + 62 + 10;
            g.DrawLine(p1, x4, 0, x4, Parent.Height);
        }

        /// <summary>
        /// Draws an orthogonal route of four segments: a stub to the left of pIn, a stub to the
        /// right of pOut, a vertical at pOut.X + indentWIn from pOut.Y to pIn.Y, and a horizontal
        /// along pIn.Y to the pIn stub. With flip, the stubs and the vertical go to the other side.
        /// Turning an indent off shrinks its stub to the 2 px pen width.
        /// </summary>
        private void Line(Graphics g, Point pOut, Point pIn, bool flip = false, bool indentIn = true, bool indentOut = true)
        {
            var p1 = Point.Empty;
            var p2 = Point.Empty;

            int indentWeight = 2;
            Pen p0 = new Pen(Color.Goldenrod, indentWeight);
            var indentWIn = indentIn ? 10 : indentWeight;
            var indentWOut = indentOut ? 10 : indentWeight;
            if (!flip)
            {
                p1 = pIn;
                p2 = pIn;
                p2.X -= indentWIn;
                g.DrawLine(p0, p1, p2);

                p1 = pOut;
                p2 = pOut;
                p2.X += indentWOut;
                g.DrawLine(p0, p1, p2);

                p1.X = pOut.X + indentWIn;
                p1.Y = pOut.Y;
                p2.X = p1.X;
                p2.Y = pIn.Y;
                g.DrawLine(p0, p1, p2);

                p1.X = pOut.X + indentWIn;
                p1.Y = pIn.Y;
                p2.X = pIn.X - indentWIn;
                p2.Y = pIn.Y;
                g.DrawLine(p0, p1, p2);
            }
            else
            {
                p1 = pOut;
                p2 = pOut;
                p2.X -= indentWOut;
                g.DrawLine(p0, p1, p2);

                p1 = pIn;
                p2 = pIn;
                p1.X -= indentWIn;
                g.DrawLine(p0, p1, p2);

                p1.X = pOut.X - indentWIn;
                p1.Y = pOut.Y;
                p2.X = p1.X;
                p2.Y = pIn.Y;
                g.DrawLine(p0, p1, p2);

                p1.X = pOut.X - indentWIn;
                p1.Y = pIn.Y;
                p2.X = pIn.X + indentWIn;
                p2.Y = pIn.Y;
                g.DrawLine(p0, p1, p2);
            }
        }
        /// <summary>
        /// And on the output side wires only the last source element; Or wires all of them. And on
        /// the input side wires only the first target; Or wires all of them. Every chosen source is
        /// joined to every chosen target. Any other logic value selects nothing on that side, so no
        /// cross wires are drawn.
        /// </summary>
        private void Keys(Graphics g, ctlExElement[] ctlsOut, ctlExElement[] ctlsIn, LogicTypes logicOut, LogicTypes logicIn)
        {
            ctlExElement[] clsOut = null;
            ctlExElement[] clsIn = null;

            if (ctlsOut != null && ctlsOut.Length > 0)
            {
                if (logicOut == LogicTypes.And)
                {
                    clsOut = new[] { ctlsOut[ctlsOut.Length - 1] };
                }
                else if (logicOut == LogicTypes.Or)
                {
                    clsOut = ctlsOut;
                }
            }
            if (ctlsIn != null && ctlsIn.Length > 0)
            {
                if (logicIn == LogicTypes.And)
                {
                    clsIn = new[] { ctlsIn[0] };
                }
                else if (logicIn == LogicTypes.Or)
                {
                    clsIn = ctlsIn;
                }
            }

            if (clsIn != null && clsOut != null)
            {
                for (int i = 0; i < clsIn.Length; i++)
                {
                    var cIn = clsIn[i];
                    for (int j = 0; j < clsOut.Length; j++)
                    {
                        var cOut = clsOut[j];
                        Line(g, cOut.PointOut, cIn.PointIn);
                    }
                }
            }

            // Chains And targets in series: each element's output and the next one's input both
            // meet at a point centred under the first, halfway down the gap. Example: three And
            // keys get two such links.
            if (logicIn == LogicTypes.And)
            {
                for (int i = 0; i < ctlsIn.Length - 1; i++)
                {
                    var o = ctlsIn[i];
                    var i1 = ctlsIn[i + 1];
                    var pOut = new Point { X = o.Right - o.Width / 2, Y = o.Bottom + ((i1.Top - o.Bottom) / 2) };
                    Line(g, o.PointOut, pOut, indentIn: false, indentOut: false);
                    Line(g, i1.PointIn, pOut, flip: true, indentIn: false, indentOut: false);
                }
            }
        }
    }
}
