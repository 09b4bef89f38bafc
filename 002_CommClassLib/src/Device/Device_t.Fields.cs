/*
 * Declares the state held by each Device_t and sets its starting values. Most fields are created
 * by initializers, and several of them call builder methods that return lookup tables for event
 * types, serializable types and supported structure versions. The constructor runs after all of
 * those initializers. It allocates further arrays and collections, fills two 12×64 command matrix
 * tables with CRC-stamped default entries, and then calls the methods that populate event groups,
 * error messages and indication modes once their containers exist.
 */
using CommClassLib.Containers;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using CommClassLib.Bootload;
using CommClassLib.Device.Controller_61850;
using CommClassLib.Device.DevDataTypes;
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;


namespace CommClassLib.Device
{
    public partial class Device_t
    {
        public Dictionary<CONTROLLER_61850_DEVICE_TYPES, string> Dictionary61850_DeviceNames = new Dictionary<CONTROLLER_61850_DEVICE_TYPES, string>();
        public Dictionary<int, string> Dictionary61850_TimeZones = new Dictionary<int, string>();
        /// <summary>
        /// Settings_61850 and Settings_61850_rd are two separately created objects, so writing to
        /// one does not change the other unless code copies values between them.
        /// </summary>
        public Settings_61850_t Settings_61850 = new Settings_61850_t();
        public Settings_61850_t Settings_61850_rd = new Settings_61850_t();
        public t_userSub[] Subs_61850 = new t_userSub[32];
        /// <summary>
        /// The table has 256 entries, so any index from 0 to 255 is in range.
        /// </summary>
        public t_subCommands[] SubTab_61850_cmd = new t_subCommands[256];
        public Logs_61850_t Logs_61850 = new Logs_61850_t();

        public DeviceBlock_info block_master = new DeviceBlock_info();
        public DeviceBlock_info block_slave = new DeviceBlock_info();
        public sConfig_ConverterLink Settings_ConverterLink = new sConfig_ConverterLink();
        public List<sEvent_ConverterLink> Events_ConverterLink = new List<sEvent_ConverterLink>();
        public sLogInfo_ConverterLink LogInfo_ConverterLink = new sLogInfo_ConverterLink();
        public List<sSchema_ConverterLink> Schema_ConverterLink = new List<sSchema_ConverterLink>();
        public DataSet ConverterLink_DataSet = new DataSet();

        /// <summary>
        /// A field initializer cannot use instance members, so
        /// GetSupportedSerializableTypesDictionary and the other builder calls in initializers in
        /// this file must be static. They still run again each time a Device_t is constructed.
        /// </summary>
        private IDictionary<CommClassLib.Utils.t_DevSerializeTypes, System.Type> devSupportedSerializeableTypes = GetSupportedSerializableTypesDictionary();
        private Dictionary<byte, List<CommClassLib.Device.DevDataTypes.BlockSettings.SavingSettingsClass>> dict_val =
                                    new Dictionary<byte, List<CommClassLib.Device.DevDataTypes.BlockSettings.SavingSettingsClass>>();


        /// <summary>
        /// Each structure version (v002, v001, v000) gets three two-element arrays: a plain one
        /// plus _rd and _wr copies. The hf settings below follow the same pattern.
        /// </summary>
        public t_rx_dgtl_settings_struct_v002[] dev_rx_dgtl_v002_settings = new t_rx_dgtl_settings_struct_v002[2];
        public t_rx_dgtl_settings_struct_v002[] dev_rx_dgtl_v002_settings_rd = new t_rx_dgtl_settings_struct_v002[2];
        public t_rx_dgtl_settings_struct_v002[] dev_rx_dgtl_v002_settings_wr = new t_rx_dgtl_settings_struct_v002[2];

        public t_rx_dgtl_settings_struct_v001[] dev_rx_dgtl_v001_settings = new t_rx_dgtl_settings_struct_v001[2];
        public t_rx_dgtl_settings_struct_v001[] dev_rx_dgtl_v001_settings_rd = new t_rx_dgtl_settings_struct_v001[2];
        public t_rx_dgtl_settings_struct_v001[] dev_rx_dgtl_v001_settings_wr = new t_rx_dgtl_settings_struct_v001[2];

        public t_rx_dgtl_settings_struct_v000[] dev_rx_dgtl_v000_settings = new t_rx_dgtl_settings_struct_v000[2];
        public t_rx_dgtl_settings_struct_v000[] dev_rx_dgtl_v000_settings_rd = new t_rx_dgtl_settings_struct_v000[2];
        public t_rx_dgtl_settings_struct_v000[] dev_rx_dgtl_v000_settings_wr = new t_rx_dgtl_settings_struct_v000[2];

        /// <summary>
        /// Entries are looked up by position: index 0 gives "-", 1 gives "К1" and 2 gives "К2". Any
        /// index outside 0..2 throws IndexOutOfRangeException.
        /// </summary>
        public string[] RET_DIRECTION_STR = new string[] { "-", "К1", "К2" };
        /// <summary>
        /// Entries are looked up by position: index 0 gives "0", 1 gives "5" and 2 gives "10". Any
        /// other index throws IndexOutOfRangeException.
        /// </summary>
        public string[] COM_ANTIBOUNCE_STR = new string[] { "0", "5", "10" };

        public t_rx_hf_settings_struct_v002[] dev_rx_hf_v002_settings = new t_rx_hf_settings_struct_v002[2];
        public t_rx_hf_settings_struct_v002[] dev_rx_hf_v002_settings_rd = new t_rx_hf_settings_struct_v002[2];
        public t_rx_hf_settings_struct_v002[] dev_rx_hf_v002_settings_wr = new t_rx_hf_settings_struct_v002[2];

        public t_rx_hf_settings_struct_v001[] dev_rx_hf_v001_settings = new t_rx_hf_settings_struct_v001[2];
        public t_rx_hf_settings_struct_v001[] dev_rx_hf_v001_settings_rd = new t_rx_hf_settings_struct_v001[2];
        public t_rx_hf_settings_struct_v001[] dev_rx_hf_v001_settings_wr = new t_rx_hf_settings_struct_v001[2];


        public t_rx_hf_settings_struct_v000[] dev_rx_hf_v000_settings = new t_rx_hf_settings_struct_v000[2];
        public t_rx_hf_settings_struct_v000[] dev_rx_hf_v000_settings_rd = new t_rx_hf_settings_struct_v000[2];
        public t_rx_hf_settings_struct_v000[] dev_rx_hf_v000_settings_wr = new t_rx_hf_settings_struct_v000[2];

        //--Поля для информации по устройству класса----------------------
        public DeviceDataStorage<CommonDevUtilityDesc> CommonDevUtilityDescriptions = new DeviceDataStorage<CommonDevUtilityDesc>();
        /// <summary>
        /// All of the per-block dictionaries here use a byte key, so at most 256 distinct blocks
        /// can have an entry in each.
        /// </summary>
        public Dictionary<byte, FirmwareVersion> BlocksFirmwareDict = new Dictionary<byte, FirmwareVersion>();
        public Dictionary<byte, FirmwareVersion> BlocksPLISDict = new Dictionary<byte, FirmwareVersion>();
        public Dictionary<byte, FirmwareVersion> BlocksBridgeDict = new Dictionary<byte, FirmwareVersion>();
        public Dictionary<byte, HardwareVersion> BlocksHardwareDict = new Dictionary<byte, HardwareVersion>();
        public Dictionary<byte, SupportedLinkVersion> SupportedLinkVerDict = new Dictionary<byte, SupportedLinkVersion>();
        public DeviceSettingsDict BlockSettingsDict = new DeviceSettingsDict();
        public DeviceSettingsDict BlockHWRParametersDict = new DeviceSettingsDict();

        // информация о сохраненных настройках блоков 
        public DeviceSettingsDict BlockLoadedSettingsDict = new DeviceSettingsDict();
        //-----------------------------------------------------------------

        public DataContainerStringInfo0 dc_info = new DataContainerStringInfo0();

        public Passport Passport = new Passport();

        /// <summary>
        /// Each of these three tables maps a device type to a list of ushort version numbers. They
        /// are built by static fill methods once per Device_t.
        /// </summary>
        public Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> DictSupportedVersionsStruct_Specifications = FillDictStructuresVersion_SpecificationsSupported();
        public Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> DictSupportedVersionsStruct_SpecificSettings = FillDictStructuresVersion_SpecificSettingsSupported();
        public Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> DictSupportedVersionsStruct_GeneralizedSettings = FillDictStructuresVersion_GeneralizedSettingsSupported();

        public Dictionary<byte, StructuresVersion> DictBlockStructureVersion = new Dictionary<byte, StructuresVersion>();

        /// <summary>
        /// Every event-type table is keyed by an int code. Each one is produced by its own static
        /// builder method during construction.
        /// </summary>
        private Dictionary<int, string> devEventTypes = GetDevEventTypesDictionary();
        private Dictionary<int, string> devEventTypesFlt = GetDevEventTypesFltrDictionary();
        private Dictionary<int, string> devEventTypesMM = GetDevEventTypesMMDictionary();
        private Dictionary<int, string> devEventTypesERM = GetDevEventTypesERMDictionary();
        private Dictionary<int, string> devEventTypesRxTx_hf = GetDevEventTypesRXTX_HF_Dictionary();
        private Dictionary<int, string> devEventTypesRxTx_hf_APK = GetDevEventTypesRXTX_HF_APK_Dictionary();
        private Dictionary<int, string> devEventTypesRxTx_dgtl = GetDevEventTypesRXTX_DGTL_Dictionary();
        private Dictionary<int, string> devEventTypesRxTx_nosubtype = GetDevEventTypesRXTX_NoSybtype_Dictionary();
        private Dictionary<int, string> devEventTypesIn = GetDevEventTypesINDictionary();
        private Dictionary<int, string> devEventTypesOut = GetDevEventTypesOUTDictionary();
        private Dictionary<int, string> devEventTypesCCM = GetDevEventTypesCCMDictionary();

        private Dictionary<int, string> devEventTypesAlarmCCM = GetDevEventTypesAlarmCCMDictionary();

        private Dictionary<int, string> devEventTypesModuleCCM = GetDevEventTypesModuleCCMDictionary();

        private Dictionary<int, string> devEventTypesFpa = GetDevEventTypesFPADictionary();
        private Dictionary<int, string> devEventTypesLpa = GetDevEventTypesLPADictionary();

        public List<sLinkApp> PACS_LinkApps = new List<sLinkApp>();
        public List<byte> PACS_ReqTypes = new List<byte>();
        public sPACS_LogoutInfo PACS_LogoutInfo = new sPACS_LogoutInfo();
        public List<sPACS_User> PACS_Users = new List<sPACS_User>();
        public sPACS_LogInfo PACS_LogInfo = new sPACS_LogInfo();
        public List<sPACS_Event> PACS_Events = new List<sPACS_Event>();
        public DataSet PACS_DataSet = new DataSet();

        /// <summary>
        /// Both PACS buffers are fixed at 2024 bytes. The paired length fields start at 0 and are
        /// tracked separately from the array size, which stays 2024. PACS_AnswerReady starts false.
        /// </summary>
        public byte[] PACS_LinkBuffer = new byte[2024];
        public int PACS_LinkBufferLength = 0;
        public byte[] PACS_DeviceBuffer = new byte[2024];
        public int PACS_DeviceBufferLength = 0;
        public bool PACS_AnswerReady = false;

        //--Поля для информации по устройству класса----------------------
        public DeviceDataStorage<Bootload.Firmware> DevFirmware = new DeviceDataStorage<Bootload.Firmware>();
        public CommonDevInfo_t CommonDevInfo = new CommonDevInfo_t();
        public DeviceDataStorage<CbntNtwrkContext> CbntNtwrkContexts = new DeviceDataStorage<CbntNtwrkContext>();
        public DevEvents Events = new DevEvents();
        public List<dev_info_where_events_from> lst_Where_Events_From = new List<dev_info_where_events_from>();
        public SynchList<t_dev_logs_class> dev_logs = new SynchList<t_dev_logs_class>();
        public SynchList<t_Event> dev_test_events = new SynchList<t_Event>();
        public CbntNtwrkSpecification CbntNtwrkSpec = new CbntNtwrkSpecification();
        public DeviceDataStorage<t_indi_list> DevErrLists = new DeviceDataStorage<t_indi_list>();
        public DeviceDataStorage<t_indi_list> DevMessLists = new DeviceDataStorage<t_indi_list>();
        public Dictionary<byte, ushort> BlocksDevStatesDict = new Dictionary<byte, ushort>();
        public DeviceDataStorage<t_CommonDevSetting> CommonDevSettings = new DeviceDataStorage<t_CommonDevSetting>();
        public DeviceStatesDict StatesDict = new DeviceStatesDict();
        public DeviceStatesExtDict ExtStatesDict = new DeviceStatesExtDict();
        public DevicePropertiesDict PropertiesDict = new DevicePropertiesDict();
        public LogicScheme LogicScheme = new LogicScheme();
        public ObservableList<DevDataTypes.Oscillograms.OscFile> OscFiles = new ObservableList<DevDataTypes.Oscillograms.OscFile>();

        /// <summary>
        /// These _wr arrays hold 12, 12, 2 and 2 slots. The constructor gives the plain and _rd
        /// arrays of the same structure types 13, 13, 5 and 3 slots, so indices must be checked
        /// against each array's own length.
        /// </summary>
        public t_erm_settings_struct[] dev_erm_settings_wr = new t_erm_settings_struct[12];
        public t_mm_settings_struct[] dev_mm_settings_wr = new t_mm_settings_struct[12];
        public t_rxtx_hf_settings_struct[] dev_rx_hf_settings_wr = new t_rxtx_hf_settings_struct[2];
        public t_ccm_settings[] dev_ccm_settings_wr = new t_ccm_settings[2];

        public SynchList<t_cbnt_session_info_struct> login_list = new SynchList<t_cbnt_session_info_struct>();
        public ACSProtocols_IEC61850_t ACSProtocols_61850 = new ACSProtocols_IEC61850_t();
        public List<string> FPAScreenPages = new List<string>();

        public Device_t()
        {
            // The master device ID starts with its address taken from this constant and with type
            // NO_TYPE.
            MstrDevID.DevAddr = CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
            MstrDevID.DevType = t_cbnt_ntwrk_dev_type.NO_TYPE;
            // LostDevices_t receives this object while the constructor is still running. At that
            // point every field initializer has run, but none of the assignments that follow in
            // this constructor have.
            LostDevices = new LostDevices_t(this);
            pa_comm_mx = new t_erm_pa_comm_mx_struct[64];
            current_dev_pa_comm_mx = new t_erm_pa_comm_mx_v2_struct[64];
            ExSch = new ObservableList<ExCommand>();
            // Every Changed notification re-sorts ExSch in ascending Num order. For example,
            // entries added with Num 5 then Num 2 end up in the order 2, 5.
            ExSch.Changed += delegate (object sender, ObservableArgs<int, ExCommand> e)
            {
                ExSch.Sort((x, y) => x.Num.CompareTo(y.Num));
            };

            // There are 12 flags, the same count as the rows of the two command matrices allocated
            // next.
            CommMxWasRead = new bool[12];

            // These are jagged arrays: 12 rows whose 64-entry inner arrays are created in the loop
            // below.
            devices_comm_mx = new t_erm_pa_comm_mx_v2_struct[12][];
            devices_comm_mx_for_compare = new t_erm_pa_comm_mx_v2_struct[12][];

            for (int i = 0; i < devices_comm_mx.Length; i++)
            {
                devices_comm_mx[i] = new t_erm_pa_comm_mx_v2_struct[64];
                devices_comm_mx_for_compare[i] = new t_erm_pa_comm_mx_v2_struct[64];

                // Every cell of row i receives identical content: priority i and a 66-byte sw_str
                // whose first byte is 255. All 64 entries in a row therefore carry the same CRC.
                // For example, every entry in row 3 gets priority 3.
                for (int j = 0; j < 64; j++)
                {
                    t_erm_pa_comm_mx_v2_struct tmp = new t_erm_pa_comm_mx_v2_struct();
                    tmp.sw_str = new byte[66];
                    tmp.priority = (byte)i;
                    tmp.sw_str[0] = 255;
                    // The struct is marshalled to bytes and trimmed by two bytes, which is the
                    // size of the ushort crc. The CRC16 is then computed over the remaining bytes.
                    byte[] tmparr = CommonUtils.MarshallStructToArray(tmp);
                    Array.Resize(ref tmparr, tmparr.Length - 2);
                    tmp.crc = (ushort)CrcTool.CRC16ArrTable(tmparr, tmparr.Length);
                    // The same tmp value goes into both tables, so the comparison table starts out
                    // identical to the working table for every cell.
                    devices_comm_mx[i][j] = tmp;
                    devices_comm_mx_for_compare[i][j] = tmp;
                }
            }


            // The plain and _rd tables get 13, 13, 5 and 3 slots respectively.
            dev_mm_settings = new t_mm_settings_struct[13];
            dev_erm_settings = new t_erm_settings_struct[13];
            dev_rx_hf_settings = new t_rxtx_hf_settings_struct[5];
            dev_ccm_settings = new t_ccm_settings[3];

            dev_mm_settings_rd = new t_mm_settings_struct[13];
            dev_erm_settings_rd = new t_erm_settings_struct[13];
            dev_rx_hf_settings_rd = new t_rxtx_hf_settings_struct[5];
            dev_ccm_settings_rd = new t_ccm_settings[3];

            // An empty array rather than null, so reading bKey.Length gives 0 before any key is
            // set.
            cbnt_key_state.bKey = new byte[0];
            erm_mx_reaction = new t_mx_reaction_struct[12];
            // This assigns a fresh empty list, replacing the one created by the field initializer.
            dev_test_events = new SynchList<t_Event>();

            //Инициализация списка соответствий идентификаторов типов событий устройства
            devEventTypeGroups = new List<Device_t.EventGroup>();

            //Инициализация списка соответствий идентификаторов типов ошибок устройства
            devErrMess = new Dictionary<err_mess, string>();
            devIndiMode = new Dictionary<indi_mode, string>();


            FirmwareInProcess = new Bootload.Firmware();
            // This also replaces the list created by the login_list field initializer.
            login_list = new SynchList<t_cbnt_session_info_struct>();
            // The array length comes from the value of this constant. Every element of a new bool
            // array is false.
            PwrState = new bool[CCM_BRIDGE_PARAM_INVALID_SIGNALS_TRUE];
            PwrState.Initialize();
            iec101_settings = new t_iec101_settings();
            // Each of the 42 slots is given its own SynchList by the loop below, so no element is
            // left null.
            FRAM = new SynchList<t_fram>[42];
            for (int i = 0; i < FRAM.Length; i++)
                FRAM[i] = new SynchList<t_fram>();

            // Common device info is reset to its defaults before the fill methods run.
            CommonDevInfo.SetDefault();

            //Инициализация списка соответствий идентификаторов типов ошибок устройства
            FillDevEventTypeGroups();
            // These fill calls come after devEventTypeGroups, devErrMess and devIndiMode were
            // allocated earlier in this constructor, so those containers already exist when they
            // run.
            FillErrMessTypes();
            FillIndiModeTypes();

            // rxtx_prop is replaced with a new value, and its temperature and the two tx shift
            // values are set explicitly to 0.0f.
            rxtx_prop = new t_rxtx_properties_struct();
            rxtx_prop.self_temper = 0.0f;
            rxtx_prop.tx_i_shift = 0.0f;
            rxtx_prop.tx_q_shift = 0.0f;
        }
    }
}
