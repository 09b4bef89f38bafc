using System;
using System.Collections.Generic;
using System.Linq;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    /// <summary>
    /// Запросы к модели, которыми пользуются окна и менеджер запросов.
    /// </summary>
    public partial class Device_t
    {
        #region Настройки и адреса
        /// <summary>
        /// Настройки, с которыми сейчас работает программа: прочитанные из устройства, а если их
        /// нет - загруженные из файла или созданные конфигуратором.
        /// </summary>
        public DeviceSettingsDict GetActualSettings()
        {
            return BlockSettingsDict.Count > 0 ? BlockSettingsDict : BlockLoadedSettingsDict;
        }

        /// <summary>
        /// Адреса блоков по спецификации сети (ведущий и все блоки с допустимым адресом),
        /// по возрастанию. Без спецификации, а без связи с устройством - если есть настройки,
        /// адреса действующих настроек: файл, загруженный после конфигуратора, меняет настройки,
        /// а не спецификацию.
        /// </summary>
        public List<byte> GetActualAddrs()
        {
            List<byte> addrs = new List<byte>();
            if (CbntNtwrkSpec.Data != null && (RequestManager.RequestManager_t.Instance.IsLinked || GetActualSettings().Count == 0))
            {
                if (MstrDevID.DevAddr != Consts.DevAddrs.None && MstrDevID.DevAddr != 0)
                    addrs.Add(MstrDevID.DevAddr);
                foreach (t_cbnt_ntwrk_dev_type type in GetDeviceTypesList())
                    addrs.AddRange(GetSpecAddrs(type));
            }
            if (addrs.Count == 0)
                addrs.AddRange(GetActualSettings().Keys);
            addrs = addrs.Distinct().ToList();
            addrs.Sort();
            return addrs;
        }

        /// <summary>
        /// Адреса, для которых в словаре есть настройки, по возрастанию.
        /// </summary>
        public List<byte> GetSettingsAddrs(Dictionary<byte, BlockSettingsAbstract> settings)
        {
            List<byte> addrs = new List<byte>(settings.Keys);
            addrs.Sort();
            return addrs;
        }

        /// <summary>
        /// Все адреса, которые может иметь блок данного типа (без устройства их предлагают на
        /// выбор).
        /// </summary>
        public List<byte> GetAddrsByTypeAll(t_cbnt_ntwrk_dev_type type)
        {
            List<byte> addrs = new List<byte>();
            byte first = GetStartAddrForDevtype(type);
            byte last = GetEndAddrForDevtype(type);
            if (first != Consts.DevAddrs.None)
            {
                for (int addr = first; addr <= last; addr++)
                    addrs.Add((byte)addr);
            }
            return addrs;
        }

        // Адреса блоков данного типа из спецификации сети, по возрастанию. Блоки со статусом 0x20
        // и адресом вне диапазона типа не входят.
        private List<byte> GetSpecAddrs(t_cbnt_ntwrk_dev_type type)
        {
            List<byte> addrs = new List<byte>();
            t_cbnt_ntwrk_unit_spec[] units = CbntNtwrkSpec.GetSpecUnits(type);
            if (units != null)
            {
                foreach (var unit in units)
                {
                    if ((unit.status & 0x20u) == 0
                        && unit.dev_add >= GetStartAddrForDevtype(type)
                        && unit.dev_add <= GetEndAddrForDevtype(type))
                    {
                        addrs.Add(unit.dev_add);
                    }
                }
            }
            addrs.Sort();
            return addrs;
        }

        /// <summary>
        /// Адреса блоков данного типа, подтип которых (по адресу) равен заданному.
        /// </summary>
        public List<byte> GetAllAddrByTypeAndSubtype(t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype subtype)
        {
            return GetSpecAddrs(type).FindAll(addr => GetDeviceSubTypeFromDevAdd(addr) == subtype);
        }

        /// <summary>
        /// Настройки ведущего блока (ЦКК); null, если их нет.
        /// </summary>
        public BlockSettingsAbstract GetMasterSettings()
        {
            DeviceSettingsDict settings = GetActualSettings();
            byte addr = MstrDevID.DevAddr;
            if ((t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr) != t_cbnt_ntwrk_dev_type.CCM)
                addr = Consts.DevAddrs.CCM_First;
            BlockSettingsAbstract master;
            return settings.TryGetValue(addr, out master) ? master : null;
        }

        /// <summary>
        /// Есть ли в устройстве блоки, исполняющие команды (РЛМ-С или выходные блоки).
        /// </summary>
        public bool HasCommands()
        {
            return GetActualAddrs().Exists(addr =>
                (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr) == t_cbnt_ntwrk_dev_type.ERM
                || GetDeviceSubTypeFromDevAdd(addr) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT);
        }

        /// <summary>
        /// Слово состояния блока из последнего ответа; 0, если его не было.
        /// </summary>
        public UInt16 GetDevState(byte addr)
        {
            ushort state;
            return BlocksDevStatesDict.TryGetValue(addr, out state) ? state : (ushort)0;
        }

        /// <summary>
        /// Запоминает версии структур настроек блока.
        /// </summary>
        public void SetStructureVersion(byte addr, StructuresVersion version)
        {
            DictBlockStructureVersion[addr] = version;
        }

        // Версии структур, которые умеет разбирать программа, по типам блоков
        private static Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> FillDictStructuresVersion(params ushort[] versions)
        {
            var dict = new Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>>();
            foreach (t_cbnt_ntwrk_dev_type type in new[] { t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_type.MM,
                t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_type.CCM })
            {
                dict[type] = new List<ushort>(versions);
            }
            return dict;
        }

        public static Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> FillDictStructuresVersion_SpecificationsSupported()
        {
            return FillDictStructuresVersion(1, 2);
        }

        public static Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> FillDictStructuresVersion_SpecificSettingsSupported()
        {
            return FillDictStructuresVersion(0, 1, 2);
        }

        public static Dictionary<t_cbnt_ntwrk_dev_type, List<ushort>> FillDictStructuresVersion_GeneralizedSettingsSupported()
        {
            return FillDictStructuresVersion(0, 1);
        }
        #endregion

        #region События
        /// <summary>
        /// Копия записи журнала в расширенном виде; адрес блока и номер журнала ставит вызывающий.
        /// </summary>
        public static t_Event CopyStructEvent(t_Event_simple ev)
        {
            t_Event res = new t_Event();
            res.num_ev = ev.num_ev;
            res.hb_add_ie = ev.hb_add_ie;
            res.lb_add_ie = ev.lb_add_ie;
            res.obj_ie = ev.obj_ie;
            res.time = ev.time;
            res.crc = ev.crc;
            return res;
        }

        /// <summary>
        /// Запись журнала второй версии (тип, параметр, секунды от 01.01.1970 и миллисекунды) в
        /// виде записи первой версии.
        /// </summary>
        public static t_Event_simple CreateEvent(t_Event_simple_v2 ev)
        {
            t_Event_simple res = new t_Event_simple();
            res.num_ev = ev.num_ev;
            res.obj_ie = ev.type;
            res.hb_add_ie = ev.param;
            res.lb_add_ie = 0;
            res.time = CommonUtils.GetCP56FromDateTime(new DateTime(1970, 1, 1).AddSeconds(ev.t_sec).AddMilliseconds(ev.t_msec));
            res.crc = ev.crc;
            return res;
        }

        /// <summary>
        /// Порядок сеансов по времени начала.
        /// </summary>
        public static int CompareSessionInfoByBeginTime(t_cbnt_session_info_struct x, t_cbnt_session_info_struct y)
        {
            return CommonUtils.GetDateTimeFromCP56(x.BeginTimeStamp).CompareTo(CommonUtils.GetDateTimeFromCP56(y.BeginTimeStamp));
        }
        #endregion

        #region Исполнительная схема
        // Заголовок группы ключей: биты 7-6 - логика (t_key_group_logic_type), биты 3-0 - число ключей
        public static byte CommMX_PA_GROUP_LOGIC_TYPE_GET(byte header)
        {
            return (byte)((header & 0xC0) >> 6);
        }

        public static byte CommMX_PA_KEY_NBR_GET(byte header)
        {
            return (byte)(header & 0x0F);
        }

        /// <summary>
        /// Запись неверна, если нет строки ключей или crc не совпадает.
        /// </summary>
        public static bool Comm_MX_PA_IsInvalid(t_erm_pa_comm_mx_v2_struct mx)
        {
            return mx.sw_str == null || mx.sw_str.Length != NET_MODULE_SW_STRING_MAX_SIZE || !CrcTool.CheckStructCRC(mx);
        }

        /// <summary>
        /// Делает запись пустой (0xFF в начале строки ключей) с верной crc.
        /// </summary>
        public static void Comm_MX_PA_Clear(ref t_erm_pa_comm_mx_v2_struct mx)
        {
            mx.sw_str = new byte[NET_MODULE_SW_STRING_MAX_SIZE];
            mx.sw_str[0] = 0xFF;
            mx.crc = CrcTool.CRC16ArrTable((object)mx);
        }

        public static bool CommMX_PA_Compare_Struct(t_erm_pa_comm_mx_v2_struct x, t_erm_pa_comm_mx_v2_struct y)
        {
            if (x.priority != y.priority || x.crc != y.crc)
                return false;
            if (x.sw_str == null || y.sw_str == null)
                return x.sw_str == y.sw_str;
            return x.sw_str.SequenceEqual(y.sw_str);
        }

        public static bool CommMX_PA_Compare_Arr(t_erm_pa_comm_mx_v2_struct[] x, t_erm_pa_comm_mx_v2_struct[] y)
        {
            if (x == null || y == null)
                return x == y;
            if (x.Length != y.Length)
                return false;
            for (int i = 0; i < x.Length; i++)
            {
                if (!CommMX_PA_Compare_Struct(x[i], y[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Копия для сравнения становится равной текущей схеме (строки ключей копируются).
        /// </summary>
        public void SetCommMxForCompareEqualCurrent()
        {
            devices_comm_mx_for_compare = new t_erm_pa_comm_mx_v2_struct[devices_comm_mx.Length][];
            for (int i = 0; i < devices_comm_mx.Length; i++)
            {
                if (devices_comm_mx[i] == null)
                    continue;
                devices_comm_mx_for_compare[i] = new t_erm_pa_comm_mx_v2_struct[devices_comm_mx[i].Length];
                for (int j = 0; j < devices_comm_mx[i].Length; j++)
                {
                    t_erm_pa_comm_mx_v2_struct mx = devices_comm_mx[i][j];
                    if (mx.sw_str != null)
                        mx.sw_str = (byte[])mx.sw_str.Clone();
                    devices_comm_mx_for_compare[i][j] = mx;
                }
            }
        }
        #endregion
    }
}
