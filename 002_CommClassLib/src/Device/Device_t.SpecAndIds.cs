/*
 * Converts device setting enums to and from display text and byte codes, checks a three-part link
 * version, and defines the packed layouts of a network specification in two versions, plus two
 * event records and device identifiers. CbntNtwrkSpecification holds one boxed v1 or v2
 * specification in its data field and records its type in specType. Its methods pick the unit-slot
 * array for a device type, so they can read a slot, claim a free one or clear one. SetSpec, Clear
 * or a successful byte-array parse must supply data before SetSpecUnits runs, because that method
 * does not check for null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommClassLib.Utils;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace CommClassLib {
    namespace Device {
        public partial class Device_t {
            public static partial class CCMAlarmRelayEx {
                /// <summary>
                /// Maps a display label back to its CCMAlarmRelay value. Most labels are the
                /// Device_t STR_CCM_* constants, and two are literal strings. Any text not listed
                /// falls through with Fault, including null, since a string switch with no default
                /// leaves res untouched. A caller therefore cannot tell an unknown label from a
                /// real Fault entry.
                /// </summary>
                public static CCMAlarmRelay Parse(string str) {
                    CCMAlarmRelay res = CCMAlarmRelay.Fault;

                    switch (str) {
                        case STR_CCM_ANY_FAULT:
                            res = CCMAlarmRelay.Fault;
                            break;

                        case STR_CCM_ANY_WARNING:
                            res = CCMAlarmRelay.Warning;
                            break;

                        case STR_CCM_TX_CMD:
                            res = CCMAlarmRelay.CmdTX;
                            break;

                        case STR_CCM_RX_CMD:
                            res = CCMAlarmRelay.CmdRX;
                            break;

                        case STR_CCM_ANY_CMD:
                            res = CCMAlarmRelay.CmdAny;
                            break;

                        case STR_CCM_RX_DISABLE:
                            res = CCMAlarmRelay.RXDisable;
                            break;

                        // These two labels are written inline rather than through constants, so
                        // editing the text in one place does not update any other place that
                        // builds the same label.
                        case "Не назначен":
                            res = CCMAlarmRelay.NotAssigned;
                            break;

                        case "Всегда замкнуто":
                            res = CCMAlarmRelay.AlwaysOn;
                            break;

                        case STR_CCM_ANY_INPUT:
                            res = CCMAlarmRelay.AnyInput;
                            break;

                        case STR_CCM_ANY_OUTPUT:
                            res = CCMAlarmRelay.AnyOutput;
                            break;

                        case STR_CCM_OUTPUT_OR_INPUT:
                            res = CCMAlarmRelay.AnyOutputInput;
                            break;
                    }

                    return res;
                }

                /// <summary>
                /// Looks up a raw byte among the declared CCMAlarmRelay members by scanning
                /// Enum.GetValues. The result is null when no member matches, so callers can reject
                /// unknown codes instead of getting a default.
                /// </summary>
                public static CCMAlarmRelay? Parse(byte i) {
                    CCMAlarmRelay? res = null;

                    Array arr = Enum.GetValues(typeof(CCMAlarmRelay));
                    foreach (object o in arr) {
                        CCMAlarmRelay rel = (CCMAlarmRelay)o;
                        // The comparison is done after casting each member to byte, so a member is
                        // found only if its value survives that cast unchanged. Enum.GetValues
                        // returns members sorted by value, so if two members share a value, the
                        // first in that order wins.
                        if ((byte)rel == i) {
                            res = rel;
                            break;
                        }
                    }

                    return res;
                }
            }

            /// <summary>
            /// Converts CmdsProcessScenario values to display labels, byte masks and back. ToString
            /// and Parse(string) must keep identical label text, or a round trip through a UI list
            /// will not return the same value.
            /// </summary>
            public static class CmdsProcessScenarioEx {
                /// <summary>
                /// Builds the labels in the order of Enum.GetValues, which is ascending numeric
                /// value, so an index into this array lines up with that same enumeration order. A
                /// member without a label appears as "-".
                /// </summary>
                public static string[] ToStringsAll() {
                    CmdsProcessScenario[] scenArray = (CmdsProcessScenario[])Enum.GetValues(typeof(CmdsProcessScenario));
                    string[] strArr = new string[scenArray.Length];

                    for (int i = 0; i < strArr.Length; i++) {
                        CmdsProcessScenario scen = scenArray[i];
                        strArr[i] = ToString(scen);
                    }

                    return strArr;
                }

                /// <summary>
                /// Each declared member gets a fixed label. Any other value, such as a combination
                /// made by ToByte, returns "-".
                /// </summary>
                public static string ToString(CmdsProcessScenario type) {
                    string res = "-";

                    switch (type) {
                        case CmdsProcessScenario.All:
                            res = "Отработка со всех каналов";
                            break;
                        case CmdsProcessScenario.HF16_CC32:
                            res = "1-16 с ВЧ, 17-32 с ЦК";
                            break;
                        case CmdsProcessScenario.HF32_CC16:
                            res = "17-32 с ВЧ, 1-16 с ЦК";
                            break;
                        case CmdsProcessScenario.CC:
                            res = "Только с ЦК";
                            break;
                        case CmdsProcessScenario.HF:
                            res = "Только с ВЧ";
                            break;
                        case CmdsProcessScenario.In2Out:
                            res = "Из ВХОДОВ в ВЫХОДЫ";
                            break;
                        case CmdsProcessScenario.In2OutVirt:
                            res = "ВИРТ.ВХ в Д.ВЫХ; Д.ВХ в ВИРТ.ВЫХ";
                            break;
                        case CmdsProcessScenario.NotWorking:
                            res = "Без отработки";
                            break;

                        case CmdsProcessScenario.HF116_CC132:
                            res = "1-16 с ВЧ1, 17-32 с ВЧ2";
                            break;

                        case CmdsProcessScenario.Switch:
                            res = "Коммутатор (ЭЛИС)";
                            break;

                        case CmdsProcessScenario.Routing:
                            res = "Маршрутизация";
                            break;
                    }

                    return res;
                }

                /// <summary>
                /// Wraps a single value in an array so both overloads share the same OR logic.
                /// </summary>
                public static byte ToByte(CmdsProcessScenario value) {
                    return ToByte(new CmdsProcessScenario[] { value });
                }

                /// <summary>
                /// Treats scenarios as bit flags and ORs them into one byte. For example, two
                /// members with values 1 and 4 give 5. An empty array gives 0. The result may not
                /// be a single declared member, and then Parse(byte) returns null for it.
                /// </summary>
                public static byte ToByte(CmdsProcessScenario[] values) {
                    byte res = 0;

                    // Each value is cast to byte before the OR, so only the low eight bits of each
                    // member take part.
                    foreach(CmdsProcessScenario v in values) {
                        res |= (byte)v;
                    }

                    return res;
                }

                /// <summary>
                /// Inverse of ToString: each label here must match the text there exactly. Unknown
                /// text, including "-" and null, returns All, so a failed lookup looks the same as
                /// a deliberate All.
                /// </summary>
                public static CmdsProcessScenario Parse(string str) {
                    CmdsProcessScenario res = CmdsProcessScenario.All;

                    switch (str) {
                        case "Отработка со всех каналов":
                            res = CmdsProcessScenario.All;
                            break;

                        case "1-16 с ВЧ, 17-32 с ЦК":
                            res = CmdsProcessScenario.HF16_CC32;
                            break;

                        case "17-32 с ВЧ, 1-16 с ЦК":
                            res = CmdsProcessScenario.HF32_CC16;
                            break;

                        case "Только с ЦК":
                            res = CmdsProcessScenario.CC;
                            break;

                        case "Только с ВЧ":
                            res = CmdsProcessScenario.HF;
                            break;

                        case "Из ВХОДОВ в ВЫХОДЫ":
                            res = CmdsProcessScenario.In2Out;
                            break;

                        case "ВИРТ.ВХ в Д.ВЫХ; Д.ВХ в ВИРТ.ВЫХ":
                            res = CmdsProcessScenario.In2OutVirt;
                            break;

                        case "Без отработки":
                            res = CmdsProcessScenario.NotWorking;
                            break;

                        case "Коммутатор (ЭЛИС)":
                            res = CmdsProcessScenario.Switch;
                            break;

                        case "1-16 с ВЧ1, 17-32 с ВЧ2":
                            res = CmdsProcessScenario.HF116_CC132;
                            break;

                        case "Маршрутизация":
                            res = CmdsProcessScenario.Routing;
                            break;

                    }

                    return res;

                }

                /// <summary>
                /// Same linear search as the relay version. It returns the matching declared
                /// member, or null for any byte that is not exactly one member's value.
                /// </summary>
                public static CmdsProcessScenario? Parse(byte i) {
                    CmdsProcessScenario? res = null;

                    Array arr = Enum.GetValues(typeof(CmdsProcessScenario));
                    foreach (object o in arr) {
                        CmdsProcessScenario rel = (CmdsProcessScenario)o;
                        if ((byte)rel == i) {
                            res = rel;
                            break;
                        }
                    }

                    return res;
                }
            }

            /// <summary>
            /// Holds a three-part link version read from a device reply and compares it with a
            /// version the caller supplies.
            /// </summary>
            public class SupportedLinkVersion {
                /// <summary>
                /// Elements are major, minor and revision, in that order. The array is left null if
                /// the constructor failed to parse.
                /// </summary>
                public UInt16[] LinkVerBytes;
                /// <summary>
                /// Formats as "major.minor.revision", for example {1, 2, 3} gives "1.2.3". It
                /// indexes the array directly, so callers should check IsParsed first.
                /// </summary>
                public string LinkVerString {
                    get {
                        return LinkVerBytes[0].ToString() + "." + LinkVerBytes[1].ToString() + "." + LinkVerBytes[2].ToString();
                    }
                }

                /// <summary>
                /// Set only by the constructor. It is true when three UInt16 values were read
                /// without an exception.
                /// </summary>
                public bool IsParsed { get; }= false;

                /// <summary>
                /// Reads three UInt16 values from the start of data through MemStreamReadUint16Arr.
                /// Any exception is swallowed and reported only through IsParsed. That includes a
                /// null array, which the MemoryStream constructor rejects.
                /// </summary>
                public SupportedLinkVersion(byte[] data) {
                    try {
                        using (MemoryStream tmp = new MemoryStream(data)) {
                            LinkVerBytes = CommClassLib.Utils.MemStreamUtils.MemStreamReadUint16Arr(tmp, 3);
                        }

                        IsParsed = true;
                    } catch (Exception) {
                        IsParsed = false;
                    }
                }

                /// <summary>
                /// Compares the stored version S with the given version G. It returns 1 when S is
                /// at or below G, 0 when major and minor match but S has the higher revision, and
                /// -1 when S has a higher major, or the same major with a higher minor. With S =
                /// 1.2.3: (1,2,5) gives 1, (2,0,0) gives 1, (1,2,1) gives 0, and (1,1,9) gives -1.
                /// </summary>
                public int CheckLinkCompability(int major, int minor, int revision) {
                    // Indexes LinkVerBytes without a null check, so it requires IsParsed to be
                    // true.
                    if (LinkVerBytes[0] < major) return 1;
                    else if (LinkVerBytes[0] == major && LinkVerBytes[1] < minor) return 1;
                    else if (LinkVerBytes[0] == major && LinkVerBytes[1] == minor && LinkVerBytes[2] <= revision) return 1;
                    else if (LinkVerBytes[0] == major && LinkVerBytes[1] == minor && LinkVerBytes[2] > revision) return 0;
                    else return -1;
                }
            }


            /// <summary>
            /// Byte-exact packed layout, version 1, used with Marshal for conversion to and from
            /// raw data. With Pack = 1 there is no padding, so field order and sizes define the
            /// wire format directly. Here size is a two-byte field and crc is the last field.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public struct t_cbnt_ntwrk_spec_v1 {

                [MarshalAs(UnmanagedType.U2)]
                public ushort size;
                /// <summary>
                /// Several unit arrays take their length from
                /// Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, so changing that constant
                /// changes the size of this struct's binary layout.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_erm;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_mm;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_rx;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_cmmn;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_ccm;

                /// <summary>
                /// The fields from status onward follow all the unit arrays in memory.
                /// CbntNtwrkSpecification uses a non-null curr_nobody_dev as its sign that the
                /// struct was filled in.
                /// </summary>
                [MarshalAs(UnmanagedType.U1)]
                public byte status;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
                public byte[] curr_nobody_dev;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
                public byte[] curr_dev;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
                public byte[] add2distrib;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
                public byte[] time_slots_used;

                [MarshalAs(UnmanagedType.U2)]
                public ushort crc;

                /// <summary>
                /// A default-constructed struct has null arrays. Reset allocates every array with
                /// the same length as its SizeConst and zeroes the scalars, so the struct can be
                /// marshaled and its unit slots edited.
                /// </summary>
                public void Reset() {
                    size = 0;

                    cbnt_ntwrk_unit_erm = new t_cbnt_ntwrk_unit_spec[Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END];
                    cbnt_ntwrk_unit_mm = new t_cbnt_ntwrk_unit_spec[Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END];
                    cbnt_ntwrk_unit_rx = new t_cbnt_ntwrk_unit_spec[6];
                    cbnt_ntwrk_unit_cmmn = new t_cbnt_ntwrk_unit_spec[Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END];
                    cbnt_ntwrk_unit_ccm = new t_cbnt_ntwrk_unit_spec[4];

                    // Version 1 resets status to 0, while version 2 uses 0xFF, so GetSpecStatus on
                    // an empty specification returns a different value depending on the version.
                    status = 0;
                    curr_nobody_dev = new byte[5];
                    curr_dev = new byte[5];
                    add2distrib = new byte[5];
                    time_slots_used = new byte[4];

                    crc = 0;

                }

            }

            /// <summary>
            /// Version 2 layout. Unlike v1, the header with size, version and crc comes first, size
            /// is four bytes, and time_slots_used holds eight bytes instead of four.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public struct t_cbnt_ntwrk_spec_v2 {

                [MarshalAs(UnmanagedType.U4)]
                public uint size;
                [MarshalAs(UnmanagedType.U4)]
                public uint version;
                [MarshalAs(UnmanagedType.U2)]
                public ushort crc;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_erm;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_mm;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_rx;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_cmmn;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
                public t_cbnt_ntwrk_unit_spec[] cbnt_ntwrk_unit_ccm;

                [MarshalAs(UnmanagedType.U1)]
                public byte status;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
                public byte[] curr_nobody_dev;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
                public byte[] curr_dev;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
                public byte[] add2distrib;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.Struct)]
                public byte[] time_slots_used;


                /// <summary>
                /// Unlike v1, Reset here writes fixed header values for size and version, so a
                /// cleared v2 specification is not all zeros.
                /// </summary>
                public void Reset() {
                    size = 960;
                    version = 1;
                    crc = 0;

                    cbnt_ntwrk_unit_erm = new t_cbnt_ntwrk_unit_spec[Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END];
                    cbnt_ntwrk_unit_mm = new t_cbnt_ntwrk_unit_spec[Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END];
                    cbnt_ntwrk_unit_rx = new t_cbnt_ntwrk_unit_spec[6];
                    cbnt_ntwrk_unit_cmmn = new t_cbnt_ntwrk_unit_spec[Device_t.CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END];
                    cbnt_ntwrk_unit_ccm = new t_cbnt_ntwrk_unit_spec[4];

                    status = 0xFF;
                    curr_nobody_dev = new byte[5];
                    curr_dev = new byte[5];
                    add2distrib = new byte[5];
                    // Eight entries, matching the SizeConst of this version's time_slots_used
                    // field.
                    time_slots_used = new byte[8];
                }
            }

            /// <summary>
            /// Event record laid out byte for byte. It is a class rather than a struct, so
            /// instances are references, and marshaling needs an existing or newly created object.
            /// The size depends on the layout of sCP56.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class t_Event_simple {
                [MarshalAs(UnmanagedType.U2)]
                public UInt16 num_ev;
                [MarshalAs(UnmanagedType.U1)]
                public byte hb_add_ie;
                [MarshalAs(UnmanagedType.U1)]
                public byte lb_add_ie;
                [MarshalAs(UnmanagedType.U1)]
                public byte obj_ie;
                [MarshalAs(UnmanagedType.Struct)]
                public sCP56 time;
                [MarshalAs(UnmanagedType.U2)]
                public UInt16 crc;
            }

            /// <summary>
            /// Second event layout with the time held as seconds plus milliseconds. Packed, it is
            /// 2+1+1+4+2+2 = 12 bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class t_Event_simple_v2 {
                [MarshalAs(UnmanagedType.U2)]
                public UInt16 num_ev;
                [MarshalAs(UnmanagedType.U1)]
                public byte type;
                [MarshalAs(UnmanagedType.U1)]
                public byte param;
                [MarshalAs(UnmanagedType.U4)]
                public UInt32 t_sec;
                [MarshalAs(UnmanagedType.U2)]
                public UInt16 t_msec;
                [MarshalAs(UnmanagedType.U2)]
                public UInt16 crc;
            }

            /// <summary>
            /// Device unique identifier of three UInt32 words, laid out inline for marshaling.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct UID {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public UInt32[] Str;

                public UID(UInt32[] _str) {
                    this.Str = _str;
                }

                /// <summary>
                /// Concatenates the decimal words with no separator, so {1, 23, 4} and {12, 3, 4}
                /// both give "1234". A null Str gives an empty string.
                /// </summary>
                public override string ToString() {
                    string res = string.Empty;

                    if (this.Str != null) {
                        for (int i = 0; i < this.Str.Length; i++) {
                            res += this.Str[i].ToString();
                        }
                    }

                    return res;
                }
            }

            /// <summary>
            /// Packs a device's UID, one-byte address and device type together in sequential
            /// layout.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]            
            public struct DevID {
                public UID DevUID;
                [MarshalAs(UnmanagedType.U1)]
                public byte DevAddr;
                public t_cbnt_ntwrk_dev_type DevType;

                public DevID(UID _UID, byte _addr, t_cbnt_ntwrk_dev_type _type) {
                    this.DevAddr = _addr; 
                    this.DevUID = _UID;
                    this.DevType = _type;
                }

                /// <summary>
                /// Takes the raw words and stores the array reference itself in DevUID, so later
                /// changes to the caller's array show through.
                /// </summary>
                public DevID(UInt32[] _UID, byte _addr, t_cbnt_ntwrk_dev_type _type) {
                    this.DevAddr = _addr;
                    this.DevUID.Str = _UID;
                    this.DevType = _type;
                }
            }

            public partial class CbntNtwrkSpecification {
                /// <summary>
                /// Holds a boxed t_cbnt_ntwrk_spec_v1 or t_cbnt_ntwrk_spec_v2. Because those are
                /// structs, any cast from Data yields a copy, and scalar changes must be written
                /// back by reassigning this field.
                /// </summary>
                private object data;
                public object Data {
                    get { return data; }
                }
                
                /// <summary>
                /// The only way to set data from outside. It rejects null and every other type with
                /// an Exception, and it keeps specType in step with the stored version.
                /// </summary>
                public void SetSpec(object data) {
                    if(((data is t_cbnt_ntwrk_spec_v1) || (data is t_cbnt_ntwrk_spec_v2))) {
                        specType = data.GetType();
                        this.data = data;
                    } else {
                        throw new Exception("Тип \"data\" должен быть \"t_cbnt_ntwrk_spec_v1\" или \"t_cbnt_ntwrk_spec_v2\"");
                    }
                                         
                }

                /// <summary>
                /// Replaces one unit array of the stored specification. The struct is unboxed to a
                /// copy, the field is changed, and the copy is boxed back into data. Data must be
                /// non-null, since GetType is called on it straight away. A specification without
                /// initialized arrays, or a devType outside the five listed, leaves the unit arrays
                /// unchanged.
                /// </summary>
                public void SetSpecUnits(t_cbnt_ntwrk_dev_type devType, t_cbnt_ntwrk_unit_spec[] specs) {
                    if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1)) {
                        t_cbnt_ntwrk_spec_v1 spec = (t_cbnt_ntwrk_spec_v1)Data;
                        if (spec.curr_nobody_dev != null) {
                            switch (devType) {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    spec.cbnt_ntwrk_unit_erm = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    spec.cbnt_ntwrk_unit_mm = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    spec.cbnt_ntwrk_unit_rx = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    spec.cbnt_ntwrk_unit_cmmn = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    spec.cbnt_ntwrk_unit_ccm = specs;
                                    break;
                            }
                            // Without this write-back, the change would be lost with the local
                            // copy.
                            this.data = spec;
                        }

                    } else if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2)) {
                        t_cbnt_ntwrk_spec_v2 spec = (t_cbnt_ntwrk_spec_v2)Data;
                        if (spec.curr_nobody_dev != null) {
                            switch (devType) {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    spec.cbnt_ntwrk_unit_erm = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    spec.cbnt_ntwrk_unit_mm = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    spec.cbnt_ntwrk_unit_rx = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    spec.cbnt_ntwrk_unit_cmmn = specs;
                                    break;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    spec.cbnt_ntwrk_unit_ccm = specs;
                                    break;
                            }
                            this.data = spec;
                        }
                    }
                }

                /// <summary>
                /// Returns the unit array for one device type, or null when there is no data, the
                /// arrays were never allocated, or the type is not handled. For the five single
                /// types it returns the array held inside data, so edits to its elements change the
                /// stored specification.
                /// </summary>
                public t_cbnt_ntwrk_unit_spec[] GetSpecUnits(t_cbnt_ntwrk_dev_type _dev) {
                    if(this.Data == null) return null;

                    if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1)) {
                        t_cbnt_ntwrk_spec_v1 spec = (t_cbnt_ntwrk_spec_v1)Data;
                        // A null curr_nobody_dev means Reset or a parse never filled this struct,
                        // so its unit arrays cannot be trusted either.
                        if (spec.curr_nobody_dev != null) {
                            switch (_dev) {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.cbnt_ntwrk_unit_erm;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.cbnt_ntwrk_unit_mm;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.cbnt_ntwrk_unit_rx;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.cbnt_ntwrk_unit_cmmn;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.cbnt_ntwrk_unit_ccm;
                                // ALL joins the five arrays into a new array in the order erm, mm,
                                // rx, cmmn, ccm. Changing its elements does not change data, so
                                // AddBlock and RemoveBlock have no effect through it.
                                case t_cbnt_ntwrk_dev_type.ALL:
                                    List<t_cbnt_ntwrk_unit_spec> res = new List<t_cbnt_ntwrk_unit_spec>();
                                    res.AddRange(spec.cbnt_ntwrk_unit_erm);
                                    res.AddRange(spec.cbnt_ntwrk_unit_mm);
                                    res.AddRange(spec.cbnt_ntwrk_unit_rx);
                                    res.AddRange(spec.cbnt_ntwrk_unit_cmmn);
                                    res.AddRange(spec.cbnt_ntwrk_unit_ccm);
                                    return res.ToArray();
                            }
                        }
                    } else if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2)) {
                        t_cbnt_ntwrk_spec_v2 spec = (t_cbnt_ntwrk_spec_v2)Data;
                        if (spec.curr_nobody_dev != null) {
                            switch (_dev) {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    return spec.cbnt_ntwrk_unit_erm;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    return spec.cbnt_ntwrk_unit_mm;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    return spec.cbnt_ntwrk_unit_rx;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    return spec.cbnt_ntwrk_unit_cmmn;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    return spec.cbnt_ntwrk_unit_ccm;
                                case t_cbnt_ntwrk_dev_type.ALL:
                                    List<t_cbnt_ntwrk_unit_spec> res = new List<t_cbnt_ntwrk_unit_spec>();
                                    res.AddRange(spec.cbnt_ntwrk_unit_erm);
                                    res.AddRange(spec.cbnt_ntwrk_unit_mm);
                                    res.AddRange(spec.cbnt_ntwrk_unit_rx);
                                    res.AddRange(spec.cbnt_ntwrk_unit_cmmn);
                                    res.AddRange(spec.cbnt_ntwrk_unit_ccm);
                                    return res.ToArray();
                            }
                        }
                    }

                    return null;
                }

                public CbntNtwrkSpecification() {}

                /// <summary>
                /// TryParse is expected to fill data from the raw bytes. specType is updated only
                /// if that produced a value, otherwise the object stays empty and IsDataCorrect is
                /// false.
                /// </summary>
                public CbntNtwrkSpecification(byte[] _arr) {
                    this.TryParse(_arr);

                    if (this.data != null) {
                        specType = this.data.GetType();
                    } 
                }
                                
                /// <summary>
                /// Registers a device address in the first free slot of its type's unit array. A
                /// slot counts as free when its dev_add is 0. The device type and subtype are both
                /// derived from the address. The slot is edited in place through the array returned
                /// by GetSpecUnits, so no write-back to data is needed.
                /// </summary>
                public void AddBlock(byte addr) {
                    t_cbnt_ntwrk_dev_type dev = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr);
                    t_cbnt_ntwrk_dev_subtype type = GetDeviceSubTypeFromDevAdd(addr);

                    // When there is no data, or the derived type gives no array, specs is null and
                    // the method returns without changing anything.
                    t_cbnt_ntwrk_unit_spec[] specs = GetSpecUnits(dev);
                    int blockNum = -1;
                    if (specs != null) {                        
                        for (int i = 0; i < specs.Length; i++) {
                            // Addresses already present are not searched for, so adding the same
                            // address twice fills two slots. Adding address 0 writes into a slot
                            // that still counts as free.
                            if (specs[i].dev_add == 0) {
                                blockNum = i;
                                break;
                            }
                        }
                    }

                    // A full array leaves blockNum at -1, so nothing is written and no error is
                    // reported. A claimed slot gets status 3.
                    if (blockNum > -1 && blockNum < specs.Length) {
                        specs[blockNum].dev_add = addr;
                        specs[blockNum].sub_type = (byte)type;
                        specs[blockNum].status = 3;
                    }
                }

                /// <summary>
                /// Clears the first slot holding addr back to all zeros, which frees it for
                /// AddBlock. An address not present changes nothing.
                /// </summary>
                public void RemoveBlock(byte addr) {
                    t_cbnt_ntwrk_dev_type dev = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr);
                    t_cbnt_ntwrk_dev_subtype type = GetDeviceSubTypeFromDevAdd(addr);

                    t_cbnt_ntwrk_unit_spec[] specs = GetSpecUnits(dev);
                    int blockNum = -1;
                    if (specs != null) {
                        for (int i = 0; i < specs.Length; i++) {
                            // Only the first match is cleared, so an address added twice needs two
                            // calls to remove.
                            if (specs[i].dev_add == addr) {
                                blockNum = i;
                                break;
                            }
                        }
                    }

                    if (blockNum > -1 && blockNum < specs.Length) {
                        specs[blockNum].dev_add = 0;
                        specs[blockNum].sub_type = 0;
                        specs[blockNum].status = 0;
                    }
                }

                /// <summary>
                /// Replaces data with a freshly Reset specification of the version recorded in
                /// specType. SetSpec then updates specType again.
                /// </summary>
                public void Clear() {
                    if (specType == typeof(t_cbnt_ntwrk_spec_v1)) {
                        t_cbnt_ntwrk_spec_v1 spec = new t_cbnt_ntwrk_spec_v1();
                        spec.Reset();
                        this.SetSpec(spec);
                    } else if (specType == typeof(t_cbnt_ntwrk_spec_v2)) {
                        t_cbnt_ntwrk_spec_v2 spec = new t_cbnt_ntwrk_spec_v2();
                        spec.Reset();
                        this.SetSpec(spec);
                    } else {
                        // With no recorded version, for example on an object built with the empty
                        // constructor, a v2 specification is created.
                        t_cbnt_ntwrk_spec_v2 spec = new t_cbnt_ntwrk_spec_v2();
                        spec.Reset();
                        this.SetSpec(spec);
                    }
                }

                /// <summary>
                /// Checks only that some specification is stored. It does not check the CRC, size
                /// or array contents.
                /// </summary>
                public bool IsDataCorrect {
                    get {
                        bool res = (null == Data) ? false : true;

                        return res;
                    }
                }

                /// <summary>
                /// Returns the status byte of whichever version is stored, or 0 when there is none.
                /// A freshly cleared v2 specification reports 0xFF here.
                /// </summary>
                public byte GetSpecStatus() {
                    if(Data == null) return 0;
                    else if(Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1)) {
                        return ((t_cbnt_ntwrk_spec_v1)Data).status;
                    } else if(Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2)) {
                        return ((t_cbnt_ntwrk_spec_v2)Data).status;
                    }

                    return 0;
                }

                /// <summary>
                /// Returns true for any of the five single device types as soon as the stored
                /// specification has allocated arrays. Slot contents are not examined, and ALL or
                /// an empty object gives false.
                /// </summary>
                public bool ContainsDevType(t_cbnt_ntwrk_dev_type _dev) {
                    if (Data != null) {
                        if(Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1)) {
                            if (((t_cbnt_ntwrk_spec_v1)Data).curr_nobody_dev != null) {
                                switch (_dev) {
                                    case t_cbnt_ntwrk_dev_type.ERM:
                                    case t_cbnt_ntwrk_dev_type.MM:
                                    case t_cbnt_ntwrk_dev_type.RXTX:
                                    case t_cbnt_ntwrk_dev_type.COMMON:
                                    case t_cbnt_ntwrk_dev_type.CCM:
                                        return true;
                                }
                            }

                        } else if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2)) {
                            if (((t_cbnt_ntwrk_spec_v2)Data).curr_nobody_dev != null) {
                                switch (_dev) {
                                    case t_cbnt_ntwrk_dev_type.ERM:
                                    case t_cbnt_ntwrk_dev_type.MM:
                                    case t_cbnt_ntwrk_dev_type.RXTX:
                                    case t_cbnt_ntwrk_dev_type.COMMON:
                                    case t_cbnt_ntwrk_dev_type.CCM:
                                        return true;
                                }
                            }
                        }
                    }

                    return false;
                }
            }
        }
    }
}
