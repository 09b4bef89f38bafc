/*
 * Holds comtrade settings in either the version 1 or the version 2 layout and presents both
 * through one set of accessors phrased in version 2 channel groups. Data holds the settings object
 * and Type says which layout it is; with Type _none, getters return placeholders and setters do
 * nothing. Settings come from the typed constructors, from Set, from raw bytes through TryParse,
 * or from an XML element through TryDeserialize. TryParse picks the layout whose marshalled size
 * equals the array length. Version 1 groups map onto even version 2 slots through V1toV2_index,
 * and Edge is widened or narrowed on each crossing; the 33-64 halves exist only in version 2.
 */
using System;
using CommClassLib.Utils;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace CommClassLib.Device
{
    public class Controller_61850_Comtrade_Settings
    {
        /* Types of st-cmtr data */
        private enum _cmtrd_type : int
        {
            /// <summary>
            /// _none is the zero value, so an instance whose constructor parse failed reads as
            /// empty.
            /// </summary>
            _none = 0,
            _v1,
            _v2
        }

        /* internal data */
        private object Data;
        /// <summary>
        /// Selects the cast used by every accessor; Set, the typed constructors and a successful
        /// TryDeserialize set it together with Data.
        /// </summary>
        private _cmtrd_type Type;
        /* version 2 index of each version 1 channel group */
        private static readonly int[] V1toV2_index = { 8, 10, 4, 6, 0, 2, 12 };

        /* === Public methods === */
        public Controller_61850_Comtrade_Settings()
        {
            // Starts empty, with Data null until Set, TryParse or TryDeserialize succeeds.
            Type = _cmtrd_type._none;
        }

        public Controller_61850_Comtrade_Settings(byte[] data)
        {
            // The result of TryParse is dropped; when it returns false the object stays empty.
            TryParse(data);
        }

        public Controller_61850_Comtrade_Settings(Device_t.t_comtrade_v2_settings _cmtrd)
        {
            // The given object is stored, not copied, so later property writes change the caller's
            // settings object.
            Data = _cmtrd;
            Type = _cmtrd_type._v2;
        }

        public Controller_61850_Comtrade_Settings(Device_t.t_comtrade_v1_settings _cmtrd)
        {
            Data = _cmtrd;
            Type = _cmtrd_type._v1;
        }

        public bool TryParse(byte[] data)
        {
            bool res = false;
            // Null returns false without touching the current settings.
            if (data != null)
            {
                var tmp = (Device_t.t_comtrade_v2_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_comtrade_v2_settings));
                // The first marshal only serves to measure: Marshal.SizeOf on the instance gives
                // the unmanaged size of its type, and data.Length must equal it exactly.
                int len = Marshal.SizeOf(tmp);

                // Version 2 is tried first, so if both sizes ever matched, version 2 would win;
                // any other length falls through to the version 1 test.
                if (data.Length == len)
                {
                    Set((Device_t.t_comtrade_v2_settings)(CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_comtrade_v2_settings))));
                    res = true;
                }
                else
                {
                    var tmp2 = (Device_t.t_comtrade_v1_settings)CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_comtrade_v1_settings));
                    len = Marshal.SizeOf(tmp2);
                    if (data.Length == len)
                    {
                        Set((Device_t.t_comtrade_v1_settings)(CommonUtils.MarshallArrayToStruct(data, typeof(Device_t.t_comtrade_v1_settings))));
                        res = true;
                    }
                }
            }
            // False when no size matches; Data and Type then keep their earlier values.
            return res;
        }

        /// <summary>
        /// Reads one settings element called name from an XML file. When both globalname and
        /// globalval are non-empty, the reader first skips to the first globalname element whose
        /// text equals globalval. The search then starts after that element. Both versions share
        /// the element name, so an element holding MaxChannels, which only version 1 has, is read
        /// as version 1 and any other as version 2. If neither fits, the method returns false and
        /// keeps the previous Data and Type.
        /// </summary>
        public bool TryDeserialize(string filename, string name, string globalname, string globalval)
        {
            bool res = false;
            // Both serializers take name as their root element, so either one can read the same
            // element.
            XmlSerializer MyCommMxLogicSerializer_v1 = new XmlSerializer(typeof(Device_t.t_comtrade_v1_settings), new XmlRootAttribute { ElementName = name });
            XmlSerializer MyCommMxLogicSerializer_v2 = new XmlSerializer(typeof(Device_t.t_comtrade_v2_settings), new XmlRootAttribute { ElementName = name });

            Device_t.t_comtrade_v2_settings curr_cmtrd_v2 = null;
            Device_t.t_comtrade_v1_settings curr_cmtrd_v1 = null;

            using (XmlReader reader = XmlReader.Create(filename))
            {
                // Without both values, the search for name starts at the top of the file.
                if (globalname != null && globalname.Length > 0 && globalval != null && globalval.Length > 0)
                {
                    while (reader.ReadToFollowing(globalname))
                    {
                        // ReadElementContentAsString consumes the element, so the break leaves the
                        // reader just past the match; with no match the loop runs to the end and
                        // the search below finds nothing.
                        if (reader.ReadElementContentAsString(globalname, "") == globalval)
                            break;
                    }
                }

                // IsStartElement is tried first because the reader may already stand on a name
                // element, and ReadToFollowing reads before testing, which would pass that element
                // by.
                if (!reader.IsStartElement(name) && !reader.ReadToFollowing(name))
                    return res;

                // ReadNode copies the element and its subtree into a detached node; each test
                // below wraps it in a new XmlNodeReader, since a reader can be consumed only once.
                XmlNode node = new XmlDocument().ReadNode(reader);
                // CanDeserialize looks only at the root element, which both serializers accept, so
                // the MaxChannels test alone keeps version 1 elements out of this branch.
                if (node["MaxChannels"] == null && MyCommMxLogicSerializer_v2.CanDeserialize(new XmlNodeReader(node)))
                {
                    curr_cmtrd_v2 = (Device_t.t_comtrade_v2_settings)MyCommMxLogicSerializer_v2.Deserialize(new XmlNodeReader(node));
                    res = true;
                    Type = _cmtrd_type._v2;
                }
                else if (MyCommMxLogicSerializer_v1.CanDeserialize(new XmlNodeReader(node)))
                {
                    curr_cmtrd_v1 = (Device_t.t_comtrade_v1_settings)MyCommMxLogicSerializer_v1.Deserialize(new XmlNodeReader(node));
                    res = true;
                    Type = _cmtrd_type._v1;
                }

                // Data is replaced only after a successful read; errors from opening the file or
                // deserializing are not caught and reach the caller.
                if (curr_cmtrd_v2 != null)
                    Data = curr_cmtrd_v2;
                else if (curr_cmtrd_v1 != null)
                    Data = curr_cmtrd_v1;
            }
            return res;
        }

        public void Set(Device_t.t_comtrade_v2_settings _publisher)
        {
            // Stores the reference as given; no copy is made.
            Data = _publisher;
            Type = _cmtrd_type._v2;
        }

        public void Set(Device_t.t_comtrade_v1_settings _publisher)
        {
            Data = _publisher;
            Type = _cmtrd_type._v1;
        }

        /// <summary>
        /// Returns the stored object: null when empty, otherwise a version 1 or version 2 settings
        /// object the caller must test for.
        /// </summary>
        public object Get()
        {
            return Data;
        }

        /* === Methods === */
        private Device_t.t_comtrade_osc_channels_v2_settings ConvertChanel_V1toV2(Device_t.t_comtrade_osc_channels_v1_settings v1_ch)
        {
            // ChannelsMask and Type are copied as they are; only Edge is converted.
            Device_t.t_comtrade_osc_channels_v2_settings ch = new Device_t.t_comtrade_osc_channels_v2_settings();
            ch.ChannelsMask = v1_ch.ChannelsMask;
            ch.Type = v1_ch.Type;
            // Only a version 1 Edge of exactly 1 becomes all bits set, 0xFFFFFFFF; 0, 2 or any
            // other value becomes 0.
            if (v1_ch.Edge == 1)
                ch.Edge = 0xFFFFFFFF;
            else
                ch.Edge = 0;
            return ch;
        }

        private Device_t.t_comtrade_osc_channels_v1_settings ConvertChanel_V2toV1(Device_t.t_comtrade_osc_channels_v2_settings v2_ch)
        {
            Device_t.t_comtrade_osc_channels_v1_settings ch = new Device_t.t_comtrade_osc_channels_v1_settings();
            ch.ChannelsMask = v2_ch.ChannelsMask;
            ch.Type = v2_ch.Type;
            // Any set bit collapses to 1, so a version 2 Edge of 0x00000005 becomes 1 here and
            // 0xFFFFFFFF on the way back: single-bit edges do not survive a version 1 round trip.
            if (v2_ch.Edge != 0)
                ch.Edge = 1;
            else
                ch.Edge = 0;
            return ch;
        }

        public char[] ID_station
        {
            get
            {
                // The stored array itself is returned, so writing into its elements changes Data;
                // when empty, a new one-character array holding '\0' is returned and writes to it
                // go nowhere.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return (Data as Device_t.t_comtrade_v1_settings).ID_station;
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).ID_station;
                    default:
                        return new char[1] { '\0' };
                }
            }
            set
            {
                // The setter replaces the stored array reference; when empty the value is dropped
                // without error.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).ID_station = value;
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).ID_station = value;
                        break;
                    default:
                        break;
                }
            }
        }

        public char[] ID_device
        {
            get
            {
                // ID_device, ID_panel and ID_fsk_division follow the same dispatch as ID_station,
                // each over its own field of the stored settings.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return (Data as Device_t.t_comtrade_v1_settings).ID_device;
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).ID_device;
                    default:
                        return new char[1] { '\0' };
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).ID_device = value;
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).ID_device = value;
                        break;
                    default:
                        break;
                }
            }
        }

        public char[] ID_panel
        {
            get
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return (Data as Device_t.t_comtrade_v1_settings).ID_panel;
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).ID_panel;
                    default:
                        return new char[1] { '\0' };
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).ID_panel = value;
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).ID_panel = value;
                        break;
                    default:
                        break;
                }
            }
        }

        public char[] ID_fsk_division
        {
            get
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return (Data as Device_t.t_comtrade_v1_settings).ID_fsk_division;
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).ID_fsk_division;
                    default:
                        return new char[1] { '\0' };
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).ID_fsk_division = value;
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).ID_fsk_division = value;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Always presents version 2 channels. For version 1, the result is a new 16-entry array:
        /// converted version 1 channels sit in their version 2 slots and the rest stay default.
        /// Edits to that array are not written back until it is assigned.
        /// </summary>
        public Device_t.t_comtrade_osc_channels_v2_settings[] Channels
        {
            get
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        // Group 4 lands in slot 0 and group 0 in slot 8; odd slots and slots 14
                        // and 15 keep their default values.
                        var tmp_ch = new Device_t.t_comtrade_osc_channels_v2_settings[16];
                        // The loop runs over the stored version 1 groups and indexes V1toV2_index
                        // with each, so it relies on there being no more than seven groups, the
                        // length of that table.
                        for (int i = 0; i < (Data as Device_t.t_comtrade_v1_settings).Channels.Length; i++)
                        {
                            tmp_ch[V1toV2_index[i]] = ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[i]);
                        }
                        return tmp_ch;
                    case _cmtrd_type._v2:
                        // Version 2 hands out the stored array itself, so element writes change
                        // Data directly, unlike the version 1 copy.
                        return (Data as Device_t.t_comtrade_v2_settings).Channels;
                    default:
                        // Empty returns a one-element array, so indexing past slot 0 throws.
                        return new Device_t.t_comtrade_osc_channels_v2_settings[1];
                }
            }
            set
            {
                switch (Type)
                {
                    // Each pass reads value at V1toV2_index[i], up to slot 12, so value needs at
                    // least 13 entries; Edge is narrowed to 0 or 1 on the way in.
                    case _cmtrd_type._v1:
                        // For version 1, value is in the version 2 layout, and only the slots of
                        // the version 1 groups are used.
                        for (int i = 0; i < (Data as Device_t.t_comtrade_v1_settings).Channels.Length; i++)
                        {
                            (Data as Device_t.t_comtrade_v1_settings).Channels[i] = ConvertChanel_V2toV1(value[V1toV2_index[i]]);
                        }
                        break;
                    // Version 2 keeps the caller's array as its own.
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels = value;
                        break;
                    default:
                        break;
                }
            }
        }

        /* === Channels === */
        // ch_rx_cmd_1_32
        public Device_t.t_comtrade_osc_channels_v2_settings ch_rx_cmd_1_32
        {
            get
            {
                // Version 1 group 4 pairs with version 2 slot 0. The version 1 result is a new
                // converted object, so changes to it reach Data only by assigning it back.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[4]);
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[0];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    // Stores a converted copy, so Edge is narrowed to 0 or 1.
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).Channels[4] = ConvertChanel_V2toV1(value);
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[0] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_rx_cmd_33_64
        public Device_t.t_comtrade_osc_channels_v2_settings ch_rx_cmd_33_64
        {
            get
            {
                // Slot 1 exists only in version 2: for version 1 the getter returns a new default
                // object and the setter does nothing.
                switch (Type)
                {
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[1];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    // The explicit version 1 case has the same effect as default: the value is
                    // dropped.
                    case _cmtrd_type._v1:
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[1] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_tx_cmd_1_32
        public Device_t.t_comtrade_osc_channels_v2_settings ch_tx_cmd_1_32
        {
            get
            {
                // Version 1 group 5 pairs with version 2 slot 2, converted in both directions.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[5]);
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[2];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).Channels[5] = ConvertChanel_V2toV1(value);
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[2] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_tx_cmd_33_64
        public Device_t.t_comtrade_osc_channels_v2_settings ch_tx_cmd_33_64
        {
            get
            {
                // Version 2 slot 3 only; version 1 reads a new default object.
                switch (Type)
                {
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[3];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[3] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_phy_in_1_32
        public Device_t.t_comtrade_osc_channels_v2_settings ch_phy_in_1_32
        {
            get
            {
                // Version 1 group 2 pairs with version 2 slot 4.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[2]);
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[4];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).Channels[2] = ConvertChanel_V2toV1(value);
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[4] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_phy_in_33_64
        public Device_t.t_comtrade_osc_channels_v2_settings ch_phy_in_33_64
        {
            get
            {
                // Version 2 slot 5 only.
                switch (Type)
                {
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[5];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[5] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_phy_out_1_32
        public Device_t.t_comtrade_osc_channels_v2_settings ch_phy_out_1_32
        {
            get
            {
                // Version 1 group 3 pairs with version 2 slot 6.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[3]);
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[6];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).Channels[3] = ConvertChanel_V2toV1(value);
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[6] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_phy_out_33_64
        public Device_t.t_comtrade_osc_channels_v2_settings ch_phy_out_33_64
        {
            get
            {
                // Version 2 slot 7 only.
                switch (Type)
                {
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[7];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[7] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_virt_in_1_32
        public Device_t.t_comtrade_osc_channels_v2_settings ch_virt_in_1_32
        {
            get
            {
                // Version 1 group 0 pairs with version 2 slot 8.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[0]);
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[8];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).Channels[0] = ConvertChanel_V2toV1(value);
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[8] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_virt_in_33_64
        public Device_t.t_comtrade_osc_channels_v2_settings ch_virt_in_33_64
        {
            get
            {
                // Version 2 slot 9 only.
                switch (Type)
                {
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[9];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[9] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_virt_out_1_32
        public Device_t.t_comtrade_osc_channels_v2_settings ch_virt_out_1_32
        {
            get
            {
                // Version 1 group 1 pairs with version 2 slot 10.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[1]);
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[10];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).Channels[1] = ConvertChanel_V2toV1(value);
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[10] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        // ch_virt_out_33_64
        public Device_t.t_comtrade_osc_channels_v2_settings ch_virt_out_33_64
        {
            get
            {
                // Version 2 slot 11 only.
                switch (Type)
                {
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[11];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[11] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        //ch_signals
        public Device_t.t_comtrade_osc_channels_v2_settings ch_signals
        {
            get
            {
                // Version 1 group 6 pairs with version 2 slot 12, the highest slot any property
                // here names; slots 13 to 15 are reachable only through Channels.
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        return ConvertChanel_V1toV2((Data as Device_t.t_comtrade_v1_settings).Channels[6]);
                    case _cmtrd_type._v2:
                        return (Data as Device_t.t_comtrade_v2_settings).Channels[12];
                    default:
                        return new Device_t.t_comtrade_osc_channels_v2_settings();
                }
            }
            set
            {
                switch (Type)
                {
                    case _cmtrd_type._v1:
                        (Data as Device_t.t_comtrade_v1_settings).Channels[6] = ConvertChanel_V2toV1(value);
                        break;
                    case _cmtrd_type._v2:
                        (Data as Device_t.t_comtrade_v2_settings).Channels[12] = value;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Delegates to the stored object's own isNotNull and returns false when empty. The direct
        /// casts throw if Data is not of the type that Type names.
        /// </summary>
        public bool isNotNull()
        {
            bool res = false;
            if (Type != _cmtrd_type._none)
            {
                switch (Type)
                {
                    case _cmtrd_type._v2:
                        var _tmp_cmtr_2 = (Device_t.t_comtrade_v2_settings)Data;
                        return _tmp_cmtr_2.isNotNull();
                    case _cmtrd_type._v1:
                        var _tmp_cmtr_1 = (Device_t.t_comtrade_v1_settings)Data;
                        return _tmp_cmtr_1.isNotNull();
                    default:
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// MemberwiseClone copies the fields, so the result has the same Type and refers to the
        /// same Data object as this instance.
        /// </summary>
        public Controller_61850_Comtrade_Settings DeepCopy()
        {
            return (Controller_61850_Comtrade_Settings)this.MemberwiseClone();
        }        
    }
}
