/*
 * Holds one settings record in either of two binary layouts, a 32-command one or a 64-command one,
 * stored as an untyped object alongside a tag that names the layout. A record comes in through a
 * constructor, through Set, from a whole byte block via TryParse (the layout is picked by exact
 * byte length), from an XML file via TryDeserialize, or through TryParseSingle, which gathers
 * fixed-size pieces into a buffer and parses it once the last piece arrives. The properties and
 * settings_mas then read or write single t_one_rcb_settings entries by casting the object
 * according to the tag. When the held layout lacks a field, reads give a default entry.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using static CommClassLib.Utils.CommonUtils;

namespace CommClassLib.Device
{
    /// <summary>
    /// Data and Type must always change together, because every accessor trusts Type to choose the
    /// cast applied to Data; a mismatch would make the cast throw.
    /// </summary>
    public class Controller_61850_RCB_Settings
    {
        /// <summary>
        /// Tags the layout held in Data. _none is the enum's zero value, so it is also what Type
        /// holds when no constructor or parse ever set it.
        /// </summary>
        enum _rcb_type
        {
            _none,
            _32_cmd,
            _64_cmd
        }

        /// <summary>
        /// Holds the current layout struct as an object, or null while Type is _none.
        /// </summary>
        private object Data;
        private _rcb_type Type;




        /// <summary>
        /// Reassembly buffer for TryParseSingle. It is sized to the 64-command layout, so a
        /// completed buffer has that layout's length, and TryParse on it always takes the
        /// 64-command branch.
        /// </summary>
        byte[] mas = new byte[Marshal.SizeOf(typeof(Device_t.t_server61850_rcb_settings_64cmd))];
        /// <summary>
        /// Counts pieces passed to TryParseSingle since the last reset. It is public, so outside
        /// code can read or clear it between rounds.
        /// </summary>
        public int rcv_counter = 0;


        //CONSTRUCTORS/////////////////////////////////////////////////////////
        public Controller_61850_RCB_Settings()
        {
            // Data stays null here. Getters return default entries and isNotNull returns false
            // until a record is set or parsed.
            Type = _rcb_type._none;
        }
        public Controller_61850_RCB_Settings(byte[] data)
        {
            // If the length matches neither layout, nothing is assigned: Type keeps its default
            // _none and Data stays null.
            TryParse(data);
        }

        public Controller_61850_RCB_Settings(Device_t.t_server61850_rcb_settings_64cmd _publisher)
        {
            Data = _publisher;
            Type = _rcb_type._64_cmd;
        }
        public Controller_61850_RCB_Settings(Device_t.t_server61850_rcb_settings_32cmd _publisher)
        {
            Data = _publisher;
            Type = _rcb_type._32_cmd;
        }


        /// <summary>
        /// Returns true only when the block length equals one layout's marshalled size exactly. On
        /// false, Data and Type keep their earlier values.
        /// </summary>
        public bool TryParse(byte[] data)
        {
            bool flag = false;
            // A null block returns false without touching the current record.
            if (data != null) {
                {
                    // The 64-command layout is tried first. Marshal.SizeOf on the parsed value
                    // gives the fixed size of that type, whatever the content, so only the byte
                    // count decides the match.
                    var parce_64 = (Device_t.t_server61850_rcb_settings_64cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_64cmd));
                    var length1 = Marshal.SizeOf(parce_64);
                    if ((int)data.Length == length1) {
                        Set((Device_t.t_server61850_rcb_settings_64cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_64cmd)));
                        flag = true;
                    } else {
                        // Reached only when the length differs from the 64-command size. A block
                        // of any third length leaves flag false.
                        var parce_32 = (Device_t.t_server61850_rcb_settings_32cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_32cmd));
                        var length2 = Marshal.SizeOf(parce_32);
                        if ((int)data.Length == length2) {
                            Set((Device_t.t_server61850_rcb_settings_32cmd)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_server61850_rcb_settings_32cmd)));
                            flag = true;
                        }
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Loads a record from the XML file. name is the element holding the record. globalname and
        /// globalval optionally narrow the search to the part of the file after the first
        /// globalname element whose text equals globalval.
        /// </summary>
        public bool TryDeserialize(string filename, string name, string globalname, string globalval)
        {
            bool flag = false;
            // Both serializers take name as their root, because the record element is named by the
            // caller, not by the struct type.
            XmlSerializer sr_32 = new XmlSerializer(typeof(Device_t.t_server61850_rcb_settings_32cmd), new XmlRootAttribute(name));
            XmlSerializer sr_64 = new XmlSerializer(typeof(Device_t.t_server61850_rcb_settings_64cmd), new XmlRootAttribute(name));
            using (XmlReader reader = XmlReader.Create(filename)) {
                // The filter applies only when both strings are non-empty.
                // ReadElementContentAsString moves the reader past each element it checks, so
                // after a match the search for name starts just after that element. If nothing
                // matches, the reader ends at the end of the file and the name search below fails.
                if (globalname != null && globalname.Length > 0 && globalval != null && globalval.Length > 0) {
                    while (reader.ReadToFollowing(globalname)) {
                        if (reader.ReadElementContentAsString(globalname, "") == globalval) {
                            break;
                        }
                    }
                }

                // If name is not found, the method returns false with Data and Type unchanged.
                if (!reader.IsStartElement(name) && !reader.ReadToFollowing(name))
                    return flag;
                // Both serializers use the same root name, so the 64-command layout is told by its
                // cmdRx_33_64 element; without it the 32-command layout is read.
                XmlNode node = new XmlDocument().ReadNode(reader);
                // CanDeserialize only checks that the node's root is name, so it passes for both
                // serializers. The cmdRx_33_64 test is what separates the layouts.
                if (node["cmdRx_33_64"] != null && sr_64.CanDeserialize(new XmlNodeReader(node)) == true) {
                    var rcb = (Device_t.t_server61850_rcb_settings_64cmd)sr_64.Deserialize(new XmlNodeReader(node));
                    Data = rcb;
                    Type = _rcb_type._64_cmd;
                    flag = true;
                } else if (sr_32.CanDeserialize(new XmlNodeReader(node)) == true) {
                    var rcb = (Device_t.t_server61850_rcb_settings_32cmd)sr_32.Deserialize(new XmlNodeReader(node));
                    Data = rcb;
                    Type = _rcb_type._32_cmd;
                    flag = true;
                }
            }
            return flag;
        }





        //Для сообщений по Data-SET
        public bool TryParseSingle(byte[] data, UInt16 index)
        {
            // Starts true and turns false only on the length check below. An index beyond the
            // buffer is counted but copied nowhere, and still returns true.
            bool flag = true;
            // Counted before the index check, so out-of-range pieces also count toward the round.
            rcv_counter++;

            // Number of whole pieces the buffer holds. For example, with mas_num of 4, slot 2
            // starts at 2 times the piece size, and index 3 is the last slot.
            int mas_num = mas.Length / Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings));
            if (index < mas_num) {
                var start = index * Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings));
                // The slot must fit entirely inside mas before copying; otherwise the call returns
                // false with nothing copied.
                if (mas.Length >= start + Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings))) {
                    Array.Copy(data, 0, mas, start, Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings)));
                }
                else {
                    return false;
                }
            }

            // Only the last slot ends a round. With mas_num of 4, pieces 0, 1, 2 and 3 each sent
            // once bring rcv_counter to 4 at index 3, so the buffer is parsed. If piece 2 was
            // lost, the counter is 3, no parse runs, and the stale slot 2 stays in the buffer for
            // the next round.
            if (index == mas_num - 1) {
                if (rcv_counter == mas_num) {
                    // The result is ignored, and flag is still returned as true. Because mas has
                    // the 64-command length, this can only set that layout.
                    TryParse(mas);
                }
                // Reset after every last-slot piece, parsed or not, so each round counts from
                // zero. Pieces arriving after the last slot count toward the next round.
                rcv_counter = 0;
            }
            return flag;
        }





        /// <summary>
        /// Replaces the record and retags it as the 64-command layout.
        /// </summary>
        public void Set(Device_t.t_server61850_rcb_settings_64cmd _publisher)
        {
            Data = _publisher;
            Type = _rcb_type._64_cmd;
        }
        /// <summary>
        /// Replaces the record and retags it as the 32-command layout.
        /// </summary>
        public void Set(Device_t.t_server61850_rcb_settings_32cmd _publisher)
        {
            Data = _publisher;
            Type = _rcb_type._32_cmd;
        }
        /// <summary>
        /// Returns the held object, null while Type is _none. Callers need Type's layout to cast
        /// it.
        /// </summary>
        public object Get()
        {
            return Data;
        }

        //GETTERS AND SETTERS///////////////////////////////////////////////
        public Device_t.t_one_rcb_settings signal
        {
            // Both layouts have signal, so a default entry is returned only while Type is _none.
            get {
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).signal;
                } else if (Type == _rcb_type._32_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).signal;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Writes into the held object for either layout. While Type is _none the value is
            // silently dropped.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).signal = value;
                }
                if (Type == _rcb_type._32_cmd) {
                    ((Device_t.t_server61850_rcb_settings_32cmd)Data).signal = value;
                }
            }
        }

        public Device_t.t_one_rcb_settings sac
        {
            // Same pattern as signal: both layouts carry sac, and only _none yields a default
            // entry.
            get {
                if (Type == _rcb_type._64_cmd) { return ((Device_t.t_server61850_rcb_settings_64cmd)Data).sac; } else if (Type == _rcb_type._32_cmd) { return ((Device_t.t_server61850_rcb_settings_32cmd)Data).sac; }
                return new Device_t.t_one_rcb_settings();
            }
            // Stores into whichever layout is held; with Type _none the value is discarded.
            set {
                if (Type == _rcb_type._64_cmd) { ((Device_t.t_server61850_rcb_settings_64cmd)Data).sac = value; }
                if (Type == _rcb_type._32_cmd) { ((Device_t.t_server61850_rcb_settings_32cmd)Data).sac = value; }
            }
        }



        public Device_t.t_one_rcb_settings cmdRx_1_32
        {
            // Present in both layouts, so only _none reaches the default return.
            get {
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_1_32;
                }
                if (Type == _rcb_type._32_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdRx_1_32;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Assigns into the held layout; nothing is stored while Type is _none.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_1_32 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                    ((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdRx_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings cmdRx_33_64
        {
            // Only the 64-command layout has this field. A 32-command record reads a default
            // entry, not an error.
            get {
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_33_64;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Writes take effect only for the 64-command layout. With the 32-command layout, or
            // with Type _none, the value is dropped.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_33_64 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                }
            }
        }



        public Device_t.t_one_rcb_settings cmdTx_1_32
        {
            // Present in both layouts. The order of the checks does not matter, because Type
            // matches at most one branch.
            get {
                if (Type == _rcb_type._32_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdTx_1_32;
                }
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_1_32;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Stored in either layout, or ignored while Type is _none.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_1_32 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                    ((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdTx_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings cmdTx_33_64
        {
            // Exists only in the 64-command layout; any other tag reads a default entry.
            get {
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_33_64;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Ignored unless the 64-command layout is held.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_33_64 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                }
            }
        }



        public Device_t.t_one_rcb_settings outputs_1_32
        {
            // Read from either layout; a default entry comes back only for _none.
            get {
                if (Type == _rcb_type._32_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).outputs_1_32;
                }
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_1_32;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Written into either layout, or dropped while Type is _none.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_1_32 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                    ((Device_t.t_server61850_rcb_settings_32cmd)Data).outputs_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings outputs_33_64
        {
            // A 64-command-only field; a 32-command record reads a default entry.
            get {
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_33_64;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Writes reach only a 64-command record.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_33_64 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                }
            }
        }



        public Device_t.t_one_rcb_settings output_sa_1_32
        {
            // Available in both layouts; only _none gives a default entry.
            get {
                if (Type == _rcb_type._32_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).output_sa_1_32;
                }
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_1_32;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Stored in the held layout of either kind.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_1_32 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                    ((Device_t.t_server61850_rcb_settings_32cmd)Data).output_sa_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings output_sa_33_64
        {
            // Exists only in the 64-command layout.
            get {
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_33_64;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Writes reach only a 64-command record; other tags drop the value.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_33_64 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                }
            }
        }



        public Device_t.t_one_rcb_settings inputs_1_32
        {
            // Both layouts carry this field; only _none gives a default entry.
            get {
                if (Type == _rcb_type._32_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_1_32;
                }
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_1_32;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Written into either layout, or dropped while Type is _none.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_1_32 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                    ((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_1_32 = value;
                }
            }
        }
        public Device_t.t_one_rcb_settings inputs_33_64
        {
            // Only the 64-command layout has this field; other tags read a default entry.
            get {
                if (Type == _rcb_type._64_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_33_64;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Writes reach only a 64-command record. The early return for the 32-command case has
            // the same effect as falling through.
            set {
                if (Type == _rcb_type._64_cmd) {
                    ((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_33_64 = value;
                }
                if (Type == _rcb_type._32_cmd) {
                    return;
                }
            }
        }



        public Device_t.t_one_rcb_settings inputs_sa_1_32
        {
            // Unlike the other fields, this one is read only from the 32-command layout. A
            // 64-command record reads a default entry.
            get {
                if (Type == _rcb_type._32_cmd) {
                    return ((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_sa_1_32;
                }
                return new Device_t.t_one_rcb_settings();
            }
            // Writes reach only a 32-command record; a 64-command record drops the value.
            set {
                if (Type == _rcb_type._32_cmd) {
                    ((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_sa_1_32 = value;
                }
                if (Type == _rcb_type._64_cmd) { return; }
            }
        }



        /// <summary>
        /// Builds a new list on each read, so changing the list does not change the record. The
        /// 32-command list has seven entries and the 64-command list twelve, in the order added
        /// below. With Type _none the list is empty.
        /// </summary>
        public List<Device_t.t_one_rcb_settings> settings_mas
        {
            get {
                List<Device_t.t_one_rcb_settings> mas = new List<Device_t.t_one_rcb_settings>();

                // inputs_sa_1_32 is not part of this list, although the layout and its property
                // carry it.
                if (Type == _rcb_type._32_cmd) {
                    mas.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).signal);
                    mas.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).sac);
                    mas.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdRx_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).cmdTx_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).outputs_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).output_sa_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_32cmd)Data).inputs_1_32);
                }

                // Each 33_64 entry follows its 1_32 counterpart.
                if (Type == _rcb_type._64_cmd) {
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).signal);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).sac);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdRx_33_64);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).cmdTx_33_64);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).outputs_33_64);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).output_sa_33_64);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_1_32);
                    mas.Add(((Device_t.t_server61850_rcb_settings_64cmd)Data).inputs_33_64);
                }
                return mas;
            }
        }



        //TechMethods////////////////////////////////////////////////////////////////////
        public bool isNotNull()
        {
            bool flag = false;
            if (Type != _rcb_type._none) {
                if (Type == _rcb_type._64_cmd) {
                    Device_t.t_server61850_rcb_settings_64cmd rcb64 = (Device_t.t_server61850_rcb_settings_64cmd)Data;
                    return rcb64.isNotNull();
                } else if (Type == _rcb_type._32_cmd) {
                    Device_t.t_server61850_rcb_settings_32cmd rcb32 = (Device_t.t_server61850_rcb_settings_32cmd)Data;
                    return rcb32.isNotNull();
                }
            }
            return flag;
        }
        /// <summary>
        /// MemberwiseClone copies field values only. The copy shares the mas buffer and the object
        /// that Data refers to, so TryParseSingle on one instance writes into the same buffer the
        /// other reads.
        /// </summary>
        public Controller_61850_RCB_Settings DeepCopy()
        {
            Controller_61850_RCB_Settings other = (Controller_61850_RCB_Settings)MemberwiseClone();
            return other;
        }
    }
}
