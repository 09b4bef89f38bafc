/*
 * Holds a routing configuration made of a list of routing sets and a Config mode, from which
 * GetMaxSets derives a set count. The constructor wires two handlers. Adding or replacing a set in
 * Sets points the set's Parent at this object. Changing Config refills the masks of every input in
 * every set. Parse, LoadFile, ToBytes and SaveFile pass the whole object to LgDecoder or
 * LgEncoder, which handle the binary form.
 */
using System;
using System.IO;

using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Device
{
    public class LgRouting
    {
        public ObservableList<LgRoutingSet> Sets;

        /// <summary>
        /// Starts at In128, so a new object reports 8 from GetMaxSets and no ConfigChanged is
        /// raised during construction.
        /// </summary>
        private LgRoutingConfig _Config = LgRoutingConfig.In128;

        public LgRoutingConfig Config
        {
            get { return _Config; }
            set
            {
                LgRoutingConfig old = _Config;
                LgRoutingConfig neo = value;
                // Assigning the current value does nothing, so the mask refill runs only on a real
                // change.
                if (old == neo)
                    return;
                // The field is updated before the event is raised, so handlers that read Config
                // see the new mode.
                _Config = neo;
                OnConfigChanged(old, neo);
            }
        }

        public event ChangedEventHandler<LgRoutingConfig> ConfigChanged;

        /// <summary>
        /// An override that does not call the base method also skips the ConfigChanged event, and
        /// with it the mask refill wired in the constructor.
        /// </summary>
        protected virtual void OnConfigChanged(LgRoutingConfig o, LgRoutingConfig n)
        {
            if (ConfigChanged != null)
            {
                ConfigChanged(this, new ChangedEventArgs<LgRoutingConfig>(o, n));
            }
        }

        public int GetMaxSets()
        {
            int res = 0;

            // Any mode other than In128 or In256 has no case and yields 0.
            switch (Config)
            {
                case LgRoutingConfig.In128:
                    res = 8;
                    break;
                case LgRoutingConfig.In256:
                    res = 16;
                    break;
            }

            return res;
        }

        private void Sets_Childs(object sender, ObservableArgs<Int32, LgRoutingSet> e)
        {
            if (e.Old != null )
            {
                // The outgoing set is detached only if it still points here, so a set already
                // moved to another routing keeps its new parent.
                if (e.Old.Parent == this)
                {
                    e.Old.Parent = null;
                }
            }
            if (e.New != null)
            {
                e.New.Parent = this;
            }
        }

        private void Sets_ConfigChanged(object sender, ChangedEventArgs<LgRoutingConfig> e)
        {
            foreach (LgRoutingSet set in Sets)
            {
                foreach (LgRoutingInput input in set.Inputs)
                {
                    // Reads Config, which the setter has already updated, so each input is
                    // refilled for the new mode.
                    input.Masks_Refill(Config);
                }
            }
        }

        public LgRouting()
        {
            Sets = new ObservableList<LgRoutingSet>();
            // Both subscriptions are made once here; a list assigned to Sets later is not watched,
            // and its sets get no Parent.
            Sets.Changed += Sets_Childs;
            ConfigChanged += Sets_ConfigChanged;
        }

        public void Parse(Byte[] data)
        {
            LgDecoder dec = new LgDecoder(data);
            dec.Routing(this);
        }

        public void Parse(FileStream fs)
        {
            LgDecoder dec = new LgDecoder(fs);
            dec.Routing(this);
        }

        public void LoadFile(String path)
        {
            // FileShare.ReadWrite lets the file be read while other handles hold it open for
            // reading or writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Parse(fs);
            }
        }

        public Byte[] ToBytes()
        {
            LgEncoder enc = new LgEncoder();

            enc.Routing(this);

            return enc.GetData();
        }

        public void SaveFile(String path)
        {
            // FileMode.Create overwrites an existing file from its start.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                Byte[] data = ToBytes();
                fs.Write(data, 0, data.Length);
            }
        }
    }
}
