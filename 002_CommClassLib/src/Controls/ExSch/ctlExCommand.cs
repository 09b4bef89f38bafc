/*
 * Shows one command as a wiring schematic: an entry port, the command's own keys, and for each
 * relay its keys and the relay itself, each as a child control. Setting Command raises
 * CommandChanged, which the constructor hooks to a rebuild. The rebuild disposes the old children,
 * creates one control per model object and stores it in ctlElements under that object, then sizes
 * the control, positions the children and repaints. ctlExLines draws the connecting wires on Paint
 * by looking up those same objects in ctlElements, so the dictionary must match the current
 * Command whenever a paint happens. Layout uses fixed columns: entry at x=30, command keys at 110,
 * relay keys at 210 and relays at 350.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CommClassLib.Utils;

namespace CommClassLib.Controls.ExSch
{
    public class ctlExCommand : Control
    {
        /// <summary>
        /// Maps each model object (the command itself, each key, each relay) to the control that
        /// draws it. The layout code and ctlExLines look controls up by these objects.
        /// </summary>
        public Dictionary<object, ctlExElement> ctlElements;
        /// <summary>
        /// Holds the painter that draws the wires. It subscribes itself to this control's Paint and
        /// Disposed events.
        /// </summary>
        private ctlExLines Lines;

        private Device.ExCommand _Command = null;
        public Device.ExCommand Command
        {
            get => _Command;
            set
            {
                var old = _Command;
                var n = value;
                // Only a different reference raises CommandChanged, so assigning the same command
                // again does not rebuild.
                if (old != n)
                {
                    _Command = value;
                    OnCommandChanged(old, n);
                }
            }
        }
        public event ChangedEventHandler<Device.ExCommand> CommandChanged;
        protected void OnCommandChanged(Device.ExCommand o, Device.ExCommand n)
        {
            var e = new ChangedEventArgs<Device.ExCommand>(o, n);
            CommandChanged?.Invoke(this, e);
        }

        public ctlExCommand()
        {
            ctlElements = new Dictionary<object, ctlExElement>();
            // Subscribed before any command can be assigned, so the constructor taking a command
            // already builds its children.
            CommandChanged += ctlElements_Refill;

            BackColor = Color.White;
            Lines = new ctlExLines(this);
        }
        public ctlExCommand(Device.ExCommand cmd) : this() { Command = cmd; }


        public void Refill()
        {
            ctlElements_Refill();
        }
        /// <summary>
        /// Reads Command.Keys and Command.Relays, so Command must be set when this runs.
        /// </summary>
        protected void ctlElements_Refill()
        {
            #region Dispose and Clear
            // The loop only removes and disposes; the dictionary is cleared after it, so the
            // collection being enumerated is not changed during the loop.
            foreach (var ctl in ctlElements.Values)
            {
                Controls.Remove(ctl);
                ctl.Dispose();
            }
            ctlElements.Clear();
            #endregion

            #region Refill
            #region Entry
            var src = Command;
            var ctlEntry = new ctlExEntry(src);
            // The command object itself is the key for the entry control, which is how Autosize,
            // Repos and ctlExLines find it.
            ctlElements[src] = ctlEntry;
            Controls.Add(ctlEntry);
            #endregion
            #region Keys
            foreach (var baseKey in src.Keys)
            {
                var ctlKey = new ctlExKey(baseKey);
                ctlElements[baseKey] = ctlKey;
                Controls.Add(ctlKey);
            }
            #endregion
            #region Relays
            foreach (var relay in src.Relays)
            {
                foreach (var key in relay.Keys)
                {
                    var ctlKey = new ctlExKey(key);
                    // A key object that was already stored replaces the earlier dictionary entry.
                    ctlElements[key] = ctlKey;
                    Controls.Add(ctlKey);
                }
                var ctlRelay = new ctlExRelay(relay);
                ctlElements[relay] = ctlRelay;
                Controls.Add(ctlRelay);
            }
            #endregion
            #endregion

            #region Refresh
            // Must run before Repos, because Repos centres the entry using the Height set here.
            ctlElements_Autosize();
            ctlElements_Repos();

            Invalidate();
            #endregion
        }
        private void ctlElements_Refill(object sender, ChangedEventArgs<Device.ExCommand> e)
        {
            ctlElements_Refill();
        }
        /// <summary>
        /// Height is the largest of three figures: twice the entry height plus 22; the command key
        /// count times (key image height + 32); and the running height of the relay column. Width
        /// is fixed at 600.
        /// </summary>
        protected void ctlElements_Autosize()
        {
            var cmd = Command;

            var prr = ctlExPrerenders.Instance;
            var ctlEntry = (ctlExEntry)ctlElements[cmd];
            int height = (ctlEntry.Height + 20 + 2) * 2;

            int keyHeight = Math.Max(height, (cmd.Keys.Count * (prr.Key.Height + 2 + 20 + 10)));
            height = Math.Max(height, keyHeight);

            int r = 0;
            int y1 = 10;
            // Mirrors the steps in Repos so the height covers every relay block. Example: y1
            // starts at 10, two relay keys 60 high give 150, and a 40-high relay gives max(150,
            // 40+10+70+10=130)+10 = 160.
            for (int i = 0; i < cmd.Relays.Count; i++)
            {
                r = y1;
                var relay = cmd.Relays[i];
                for (int j = 0; j < relay.Keys.Count; j++)
                {
                    var key = relay.Keys[j];
                    var ctlKey = (ctlExKey)ctlElements[key];
                    y1 += ctlKey.Height + 10;
                }
                var ctlRelay = (ctlExRelay)ctlElements[relay];
                y1 = Math.Max(y1, ctlRelay.Height + r + ((y1 - r) / 2) + 10) + 10;
            }
            height = Math.Max(height, y1);

            Size = new Size(600, height);
        }
        protected void ctlElements_Repos()
        {
            var y = 0;
            var y1 = 10;
            var cmd = Command;

            for (int i = 0; i < cmd.Relays.Count; i++)
            {
                y = y1;
                var relay = cmd.Relays[i];
                // Keys are placed in ascending Num order, whatever order the relay lists them in.
                var sortKeys = new List<Device.ExKey>(relay.Keys);
                sortKeys.Sort((k1, k2) => k1.Num.CompareTo(k2.Num));
                for (int j = 0; j < sortKeys.Count; j++)
                {
                    var key = sortKeys[j];
                    var ctlKey = (ctlExKey)ctlElements[key];
                    ctlKey.Location = new Point(210, y1);
                    y1 += ctlKey.Height + 10;
                }
                var ctlRelay = (ctlExRelay)ctlElements[relay];
                // Places the relay 10 px below the vertical midpoint of its key stack.
                ctlRelay.Location = new Point(350, y + ((y1 - y) / 2) + 10);
                // The next block starts 10 px below whichever ends lower, the keys or the relay.
                y1 = Math.Max(y1, ctlRelay.Bottom) + 10;
            }
            var ctlEntry = (ctlExEntry)ctlElements[cmd];
            ctlEntry.Location = new Point(30, (Height - ctlEntry.Height) / 2);
            var sortKeys1 = new List<Device.ExKey>(cmd.Keys);
            sortKeys1.Sort((k1, k2) => k1.Num.CompareTo(k2.Num));
            for (int i = 0; i < sortKeys1.Count; i++)
            {
                var subKey = sortKeys1[i];
                var ctlKey = (ctlExKey)ctlElements[subKey];
                // Centres the key stack on the entry's output Y. The multiplication runs before
                // the integer halving. Example: 2 keys 60 high give offsets of -70 and 0 from
                // PointOut.Y, each minus 2.
                ctlKey.Location = new Point(110, ctlEntry.PointOut.Y - cmd.Keys.Count * (ctlKey.Height + 10) / 2 + i * (ctlKey.Height + 10) - 2);
            }
        }
    }
}
