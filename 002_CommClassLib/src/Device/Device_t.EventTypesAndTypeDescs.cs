/*
 * Supplies lookup tables and helpers for a device model: per-source dictionaries that map numeric
 * event-log types to Russian descriptions, two-way conversion between application, device-type and
 * device-subtype enum values and their display names, and lists of the device types and subtypes
 * that each application or type permits. Name-to-value conversion runs through GetKeyForValue, a
 * linear scan of dictionaries that the static properties rebuild on every access, while
 * value-to-name conversion uses a direct key lookup. The instance helpers work on the
 * command-matrix table devices_comm_mx: devices_comm_mx_clear fills it with 12 by 64 empty
 * entries, each marked by 0xFF in the first switching byte, and ExSch_FromCommMx turns every
 * non-empty entry into a command in ExSch. Nested types hold per-block information, plus flags and
 * per-address read records for the connected device.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// возвращает ключ в словаре по его значению (первый найденный)
        /// </summary>
        /// <typeparam name="TKey">тип ключа</typeparam>
        /// <typeparam name="TValue">тип значения</typeparam>
        /// <param name="dictionary">словарь</param>
        /// <param name="val">значение для поиска</param>
        /// <returns>ключ</returns>
        static TKey GetKeyForValue<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TValue val)
        {
            // Scans every pair in enumeration order and stops at the first value equal to val.
            // When two keys share one description, only one of them can be recovered. The cost
            // grows with the dictionary size. Equals is called on the stored value, so stored
            // values must be non-null.
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
                if (pair.Value.Equals(val)) return pair.Key;

            // No match, including a null val, falls through to default(TKey). That is 0 for int
            // keys and the enum value 0 for enum keys, and callers cannot tell it apart from a
            // real key with that value.
            return default(TKey);
        }

        #region события 

        /// <summary>
        /// Словать описаний типов журнала событий для кдр команд
        /// ключ - тип события
        /// значение - описание
        /// </summary>
        public static Dictionary<int, string> GetDevEventTypesCCMDictionary()
        {
            // A new dictionary is built on each call, so callers may modify the result freely, and
            // repeated calls allocate again. Keys mix literals with named constants of the class.
            // Add throws ArgumentException if any constant equals another key here, which makes
            // the whole call fail.
            Dictionary<int, string> dev_evnt_ccm_dictionary = new Dictionary<int, string>();

            // Entries are not in numeric order, which has no effect on key lookup. Texts
            // containing #PARAM keep that token literally; this method does not fill it in.
            dev_evnt_ccm_dictionary.Add(48, "ВКЛ КУ №#PARAM");
            dev_evnt_ccm_dictionary.Add(49, "ВЫКЛ КУ №#PARAM");
            dev_evnt_ccm_dictionary.Add(53, "Режим управления переключен на МЕСТНОЕ");
            dev_evnt_ccm_dictionary.Add(54, "КУ №#PARAM изменён запросом дистанционно");
            dev_evnt_ccm_dictionary.Add(55, "Режим управления переключен на ДИСТАНЦИОННОЕ");
            dev_evnt_ccm_dictionary.Add(64, "Начало воздействия на виртуальном входе №#PARAM");
            dev_evnt_ccm_dictionary.Add(65, "Конец воздействия на виртуальном входе №#PARAM");
            dev_evnt_ccm_dictionary.Add(EVENT_CCM_CBNT_NTWRK_SPEC_LCKD, "Cпецификация устройства заблокирована");
            dev_evnt_ccm_dictionary.Add(EVENT_CCM_CBNT_NTWRK_SPEC_UNLCKD, "Cпецификация устройства разблокирована");
            dev_evnt_ccm_dictionary.Add(EVENT_CCM_CBNT_NTWRK_SPEC_SET_DFLT, "Cпецификация устройства сброшена");
            dev_evnt_ccm_dictionary.Add(EVENT_CCM_ALARM_RELAY_CHANGE_EVENT_NOT_COMMON, "Изменение состояния реле сигнализации");
            dev_evnt_ccm_dictionary.Add(51, "Ошибка конфигурации блока ЦКК");
            dev_evnt_ccm_dictionary.Add(EVENT_CCM_DISCRETE_INPUT_STARTED_TO_FAIL, "Возникла неисправность в цепи дискретного ВХ №");
            dev_evnt_ccm_dictionary.Add(EVENT_CCM_DISCRETE_INPUT_ENDED_TO_FAIL, "Исчезла неисправность в цепи дискретного ВХ №");
            dev_evnt_ccm_dictionary.Add(72, "Подмена блоков");
            dev_evnt_ccm_dictionary.Add(73, "Устройство #PARAM добавлено в спецификацию сети");
            // Keys 32 to 36 are added after higher keys. The same numbers can carry other texts in
            // the other dictionaries, so a key is only meaningful together with the dictionary
            // chosen for its source.
            dev_evnt_ccm_dictionary.Add(32, "Короткое замыкание в обмотке реле №#PARAM");
            dev_evnt_ccm_dictionary.Add(33, "Обрыв обмотки реле №#PARAM");
            dev_evnt_ccm_dictionary.Add(34, "Команда №#PARAM разрешена к исполнению");
            dev_evnt_ccm_dictionary.Add(35, "Срабатывание исполнительного реле №#PARAM");
            dev_evnt_ccm_dictionary.Add(36, "Возврат исполнительного реле №#PARAM");
            dev_evnt_ccm_dictionary.Add(EVENT_RELAY_CONTROL_CIRCUIT_ERR, "Неисправность цепи управления реле №#PARAM");
            dev_evnt_ccm_dictionary.Add(66, "Начало воздействия на ВХ№#PARAM");
            dev_evnt_ccm_dictionary.Add(67, "Конец воздействия на ВХ№#PARAM");
            dev_evnt_ccm_dictionary.Add(68, "Возникла ошибка автоконтроля цепи ВХ№#PARAM");
            dev_evnt_ccm_dictionary.Add(69, "Исчезла ошибка автоконтроля цепи ВХ№#PARAM");
            dev_evnt_ccm_dictionary.Add(70, "Начало воздействия на ВХ№#PARAM, не превышающее период антидребезга");
            dev_evnt_ccm_dictionary.Add(71, "Конец воздействия на ВХ№#PARAM, не превышающее период антидребезга");

            return dev_evnt_ccm_dictionary;
        }

        /// <summary>
        /// Словать описаний типов журнала событий для аварий блока ЦКК
        /// ключ - тип события
        /// значение - описание
        /// </summary>
        public static Dictionary<int, string> GetDevEventTypesAlarmCCMDictionary()
        {
            // Alarm-relay events form the dense range 0 to 11 in pairs. An even key is the operate
            // event of a relay and the next odd key is its release, e.g. keys 4 and 5 both refer
            // to the same relay text.
            Dictionary<int, string> dev_evnt_alarm_ccm_dictionary = new Dictionary<int, string>();

            dev_evnt_alarm_ccm_dictionary.Add(0, "Срабатывание реле НЕИСПРАВНОСТЬ");
            dev_evnt_alarm_ccm_dictionary.Add(1, "Отпускание реле НЕИСПРАВНОСТЬ");
            dev_evnt_alarm_ccm_dictionary.Add(2, "Срабатывание реле ПРЕДУПРЕЖДЕНИЕ");
            dev_evnt_alarm_ccm_dictionary.Add(3, "Отпускание реле ПРЕДУПРЕЖДЕНИЕ");
            dev_evnt_alarm_ccm_dictionary.Add(4, "Срабатывание реле КОМАНДА ПРД");
            dev_evnt_alarm_ccm_dictionary.Add(5, "Отпускание реле КОМАНДА ПРД");
            dev_evnt_alarm_ccm_dictionary.Add(6, "Срабатывание реле КОМАНДА ПРМ");
            dev_evnt_alarm_ccm_dictionary.Add(7, "Отпускание реле КОМАНДА ПРМ");
            dev_evnt_alarm_ccm_dictionary.Add(8, "Срабатывание реле КОМАНДА");
            dev_evnt_alarm_ccm_dictionary.Add(9, "Отпускание реле КОМАНДА");
            dev_evnt_alarm_ccm_dictionary.Add(10, "Срабатывание реле ВЫВОД ПРМ");
            dev_evnt_alarm_ccm_dictionary.Add(11, "Отпускание реле ВЫВОД ПРМ");

            return dev_evnt_alarm_ccm_dictionary;
        }

        /// <summary>
        /// Словать описаний типов журнала событий для блока ЦКК для модуля
        /// ключ - тип события
        /// значение - описание
        /// </summary>
        public static Dictionary<int, string> GetDevEventTypesModuleCCMDictionary()
        {
            // Network-module signals run from 1 to 16 as appear/clear pairs, e.g. 1 is a reception
            // fault appearing and 2 is the same fault clearing. Two entries use named constants
            // instead of literals, and Add throws if either equals a literal key here.
            Dictionary<int, string> dev_evnt_module_ccm_dictionary = new Dictionary<int, string>();

            dev_evnt_module_ccm_dictionary.Add(1, "Сигнализация сетевого модуля. Появилась НЕИСПРАВНОСТЬ приема GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(2, "Сигнализация сетевого модуля. Пропала НЕИСПРАВНОСТЬ приема GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(3, "Сигнализация сетевого модуля. Появилась НЕИСПРАВНОСТЬ выдачи GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(4, "Сигнализация сетевого модуля. Пропала НЕИСПРАВНОСТЬ выдачи GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(5, "Сигнализация сетевого модуля. Появилось ПРЕДУПРЕЖДЕНИЕ приема GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(6, "Сигнализация сетевого модуля. Пропало ПРЕДУПРЕЖДЕНИЕ приема GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(7, "Сигнализация сетевого модуля. Появилось ПРЕДУПРЕЖДЕНИЕ выдачи GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(8, "Сигнализация сетевого модуля. Пропало ПРЕДУПРЕЖДЕНИЕ выдачи GOOSE сообщений.");
            dev_evnt_module_ccm_dictionary.Add(9, "Сигнализация сетевого модуля. Появилась НЕИСПРАВНОСТЬ обмена MCU_COMM.");
            dev_evnt_module_ccm_dictionary.Add(10, "Сигнализация сетевого модуля. Пропала НЕИСПРАВНОСТЬ обмена MCU_COMM.");
            dev_evnt_module_ccm_dictionary.Add(11, "Сигнализация сетевого модуля. Появилось ПРЕДУПРЕЖДЕНИЕ опроса ключей.");
            dev_evnt_module_ccm_dictionary.Add(12, "Сигнализация сетевого модуля. Пропало ПРЕДУПРЕЖДЕНИЕ опроса ключей.");
            dev_evnt_module_ccm_dictionary.Add(13, "Сигнализация сетевого модуля. Появилось ПРЕДУПРЕЖДЕНИЕ о пропаже связи по порту 1.");
            dev_evnt_module_ccm_dictionary.Add(CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END, "Сигнализация сетевого модуля. Пропало ПРЕДУПРЕЖДЕНИЕ о пропаже связи по порту 1.");
            dev_evnt_module_ccm_dictionary.Add(CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START, "Сигнализация сетевого модуля. Появилось ПРЕДУПРЕЖДЕНИЕ о пропаже связи по порту 2.");
            dev_evnt_module_ccm_dictionary.Add(16, "Сигнализация сетевого модуля. Пропало ПРЕДУПРЕЖДЕНИЕ о пропаже связи по порту 2.");

            return dev_evnt_module_ccm_dictionary;
        }
        
        /// <summary>
        /// Словать описаний типов журнала событий для LPA
        /// ключ - тип события
        /// значение - описание
        /// </summary>
        public static Dictionary<int, string> GetDevEventTypesLPADictionary()
        {
            Dictionary<int, string> dev_evnt_lpa_dictionary = new Dictionary<int, string>();

            // Keys 48 to 51 and 64 to 73 are also used by GetDevEventTypesCCMDictionary with
            // different texts. For example, 64 is a temperature warning here but the start of a
            // virtual-input action there, so the dictionary must match the log's source.
            dev_evnt_lpa_dictionary.Add(64, "Температура блока повышена");
            dev_evnt_lpa_dictionary.Add(65, "Температура блока достигла критического уровня");
            dev_evnt_lpa_dictionary.Add(66, "Температура блока вернулась к нормальному уровню");
            dev_evnt_lpa_dictionary.Add(67, "Сработала схема перегрузки ПН по току (±2,2 А), сигнал «РNOFF»");
            dev_evnt_lpa_dictionary.Add(68, "Неисправность преобразователя напряжения устранена");
            dev_evnt_lpa_dictionary.Add(69, "Зафиксирована неисправность блока");
            dev_evnt_lpa_dictionary.Add(70, "Неисправность блока устранена");
            dev_evnt_lpa_dictionary.Add(71, "Зафиксировано понижение уровня выходного напряжения");
            dev_evnt_lpa_dictionary.Add(72, "Зафиксировано повышение уровня выходного напряжения ");
            dev_evnt_lpa_dictionary.Add(73, "Уровень выходного напряжения вернулся к нормальным значениям");
            dev_evnt_lpa_dictionary.Add(74, "Зафиксировано снижение сопротивления нагрузки");
            dev_evnt_lpa_dictionary.Add(75, "Зафиксировано превышение сопротивления нагрузки");
            dev_evnt_lpa_dictionary.Add(76, "Сопротивление нагрузки вернулось к нормальным значениям");
            dev_evnt_lpa_dictionary.Add(77, "Зафиксированно понижение уровня входного напряжения");
            dev_evnt_lpa_dictionary.Add(EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH, "Зафиксированно превышение уровня входного напряжения");
            dev_evnt_lpa_dictionary.Add(EVENT_LPA_INPUT_VOLTAGE_BECAME_NORMAL, "Уровень входного напряжения вернулся к нормальным значениям");
            // Transmission-level and periodic temperature entries are added after the 64-and-up
            // range; insertion order does not matter for lookups.
            dev_evnt_lpa_dictionary.Add(48, "Уровень передачи восстановлен");
            dev_evnt_lpa_dictionary.Add(49, "Пониженный уровень передачи ВЧ сигнала");
            dev_evnt_lpa_dictionary.Add(50, "Низкий уровень передачи ВЧ сигнала");
            dev_evnt_lpa_dictionary.Add(51, "Периодическое измерение температуры");

            return dev_evnt_lpa_dictionary;
        }

        /// <summary>
        /// Словать описаний типов журнала событий
        /// ключ - тип события
        /// значение - описание
        /// </summary>
        public static Dictionary<int, string> GetDevEventTypesFltrDictionary()
        {
            // Most keys here are named constants defined elsewhere in the class, with only a few
            // literals such as 88 and 114. A repeated key is therefore detected only at run time,
            // when Add throws.
            Dictionary<int, string> dev_evnt_fltr_dictionary = new Dictionary<int, string>();

            dev_evnt_fltr_dictionary.Add(1, "Рестарт");
            dev_evnt_fltr_dictionary.Add(9, "Устройство выведено из работы");
            dev_evnt_fltr_dictionary.Add(10, "Устройство введено в работу");
            dev_evnt_fltr_dictionary.Add(11, "Недопустимая  пауза в  работе устройства (отсутствие питания 24В более 10 секунд)");
            dev_evnt_fltr_dictionary.Add(12, "Поступил запрос по  ШС на вывод устройства");
            dev_evnt_fltr_dictionary.Add(13, "Устройство было заменено");
            dev_evnt_fltr_dictionary.Add(16, "Начало приёма команды");
            dev_evnt_fltr_dictionary.Add(17, "Конец приёма команды");
            dev_evnt_fltr_dictionary.Add(18, "Внешняя блокировка введена");
            dev_evnt_fltr_dictionary.Add(19, "Внешняя блокировка выведена");
            dev_evnt_fltr_dictionary.Add(20, "Ключ 'RST-включение тестового режима' введен");
            dev_evnt_fltr_dictionary.Add(21, "Ключ 'RST-включение тестового режима' выведен");
            dev_evnt_fltr_dictionary.Add(22, "Количество зафиксированных одновременно команд превышает разрешенное профилем");
            dev_evnt_fltr_dictionary.Add(23, "Сигнализация сброшена");
            dev_evnt_fltr_dictionary.Add(EVENT_POWER_REDUCTION_ON, "Снижение напряжения питания");
            dev_evnt_fltr_dictionary.Add(EVENT_POWER_REDUCTION_OFF, "Напряжение питания восстановлено");
            dev_evnt_fltr_dictionary.Add(EVENT_COMM_MX_CHANGE_SUCC, "Исполнительная схема успешно изменена");
            dev_evnt_fltr_dictionary.Add(EVENT_COMM_MX_CHANGE_FAIL, "Не удалось изменить исполнительную схему");
            dev_evnt_fltr_dictionary.Add(EVENT_ERM_DEV_WRONG_PA_COMM_MX, "Устройство содержит неверную исп. схему");
            dev_evnt_fltr_dictionary.Add(EVENT_DEV_WRONG_SETTINGS, "Неверные настройки устройства");
            dev_evnt_fltr_dictionary.Add(EVENT_DEV_INFO_NOT_FILLED, "Не заполнен бланк ввода в работу");
            dev_evnt_fltr_dictionary.Add(EVENT_DEV_SETTINGS_CHANGE_SUCC, "Настройки устройства успешно изменены");
            dev_evnt_fltr_dictionary.Add(88, "Не удалось изменить настройки устройства");
            dev_evnt_fltr_dictionary.Add(EVENT_CBNT_NTWRK_RECEPTION_RESUMED, "Восстановлен прием по ШС");
            dev_evnt_fltr_dictionary.Add(EVENT_DEV_INFO_FILLED, "Заполнен бланк ввода в работу");
            dev_evnt_fltr_dictionary.Add(EVENT_LOST_RECEPTION_ON_CBNT_NTWRK, "Нет приёма по ШС");
            dev_evnt_fltr_dictionary.Add(EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON, "Ухудшение качества связи по ШС.");
            dev_evnt_fltr_dictionary.Add(EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF, "Качество связи по ШС восстановлено.");
            dev_evnt_fltr_dictionary.Add(EVENT_CBNT_NTWRK_LOST_DEVICE, "Потеряно устройство из ШС");
            dev_evnt_fltr_dictionary.Add(EVENT_CBNT_NTWRK_UNLOST_DEVICE, "В ШС появилось потерянное ранее устройство");
            dev_evnt_fltr_dictionary.Add(EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE, "В ШС обнаружено устройство с неисправностью");
            dev_evnt_fltr_dictionary.Add(EVENT_BLOCK_RX_ON, "Блокировка ПРМ введена");
            dev_evnt_fltr_dictionary.Add(EVENT_BLOCK_RX_OFF, "Блокировка ПРМ выведена");
            dev_evnt_fltr_dictionary.Add(EVENT_BLOCK_TX_ON, "Блокировка ПРД введена");
            dev_evnt_fltr_dictionary.Add(EVENT_BLOCK_TX_OFF, "Блокировка ПРД выведена");
            dev_evnt_fltr_dictionary.Add(EVENT_EXTERNAL_TEST_START, "Запуск внешнего теста");
            dev_evnt_fltr_dictionary.Add(EVENT_EXTERNAL_TEST_END_OK, "Внешний тест завершен успешно");
            dev_evnt_fltr_dictionary.Add(114, "Внешний тест завершен неуспешно");
            dev_evnt_fltr_dictionary.Add(EVENT_LINK_SESSION_OPEN, "Открыт сеанс связи с ПК");
            dev_evnt_fltr_dictionary.Add(EVENT_LINK_SESSION_CLOSE, "Закрыт сеанс связи с ПК");
            dev_evnt_fltr_dictionary.Add(EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE, "Изменён уровень прав пользователя");
            dev_evnt_fltr_dictionary.Add(EVENT_LINK_PSSWRD_CHANGED, "Пароль изменён");
            dev_evnt_fltr_dictionary.Add(EVENT_LINK_PSSWRD_IS_INCORRECT, "Введен неверный пароль");
            dev_evnt_fltr_dictionary.Add(EVENT_LINK_PSSWRD_IS_CORRECT, "Введен верный пароль");
            dev_evnt_fltr_dictionary.Add(EVENT_LOG_READED, "Прочитан журнал событий");
            dev_evnt_fltr_dictionary.Add(EVENT_LOG_SAVED_TO_FILE, "Журнал событий сохранен в файл");
            dev_evnt_fltr_dictionary.Add(EVENT_FW_UPDATED, "ВПО успешно обновлено");
            dev_evnt_fltr_dictionary.Add(EVENT_CLOCK_CORRECTED, "Часы устройства скорректированы");

            return dev_evnt_fltr_dictionary;
        }
        #endregion события

        /// <summary>
        /// Per-block record pairing a received flag with settings and service-function definitions.
        /// Both members are created together with the object, so neither is null after construction
        /// unless it is reassigned.
        /// </summary>
        public class DeviceBlock_info
        {
            /// <summary>
            /// Starts false and is changed only by code outside this type.
            /// </summary>
            public bool info_has_gotten = false;

            public Settings_61850_t settings = new Settings_61850_t();
            public ACSProtocols_IEC61850_t service_functions_definitions = new ACSProtocols_IEC61850_t();

            public DeviceBlock_info GetCopy()
            {
                // MemberwiseClone copies each field's value as is. The flag is duplicated, but if
                // settings or service_functions_definitions are reference types, the copy and the
                // original share the same objects, so a change made through one is seen by the
                // other.
                DeviceBlock_info new_obj = (DeviceBlock_info)MemberwiseClone();
                return new_obj;
            }
        }

        /// <summary>
        /// Текущий тип контроллера МИР-ДПА
        /// </summary>
        public static CONTROLLER_61850_DEVICE_TYPES CurrDevType = Device_t.CONTROLLER_61850_DEVICE_TYPES.CTRL_61850_DEVTYPE_UNDEF;

        /// <summary>
        /// Public static arrays of display strings used as option lists. They are not readonly, so
        /// an element written by any caller changes the list for every user of Device_t.
        /// </summary>
        public static string[] STR_DGTL_RX_COM_DRTN_ARR = new string[] { "50", "100", "Длительная" };
        public static string[] COM_DRTN_STR = new string[] { "50", "10", "20", "30", "40", "60", "70", "80", "90", "100" };
        public static string[] COM_DRTN_STR_CONFIGURATOR = new string[] { "50", "100", "90", "80", "70", "60", "50", "40", "30" };
        
        /// <summary>
        /// A lock object and a single shared Device_t slot; the slot starts as null.
        /// </summary>
        private static readonly object s_lock = new object();
        private static Device_t instance = null;

        /// <summary>
        /// словарь описаний типов приложения
        /// </summary>
        static Dictionary<t_app_type, string> AppTypeDictionary
        {
            // Each get builds and returns a fresh dictionary. Every lookup through AppTypeValueGet
            // or AppTypeDescGet therefore allocates again, and changes made to a returned
            // dictionary are not kept.
            get
            {
                Dictionary<t_app_type, string> app_dicionary = new Dictionary<t_app_type, string>();

                app_dicionary.Add(t_app_type.t_APP_TYPE_NONE, "Не задан");
                app_dicionary.Add(t_app_type.t_APP_TYPE_UPASK, "КЕДР-2.0");
                app_dicionary.Add(t_app_type.t_APP_TYPE_ACS_CONTROLLER, "Контроллер АСУ ТП (БИ-2)");
                app_dicionary.Add(t_app_type.t_APP_TYPE_ACS_CONVERTER, "Конвертер протоколов");
                app_dicionary.Add(t_app_type.t_APP_TYPE_ALICE, "ИСУВ ЭЛИС");
                app_dicionary.Add(t_app_type.t_APP_TYPE_PACS, "СКУД");

                return app_dicionary;
            }
        }

        /// <summary>
        /// описание типа устройства
        /// </summary>
        static Dictionary<t_cbnt_ntwrk_dev_type, string> DevTypeDictionary
        {
            // Rebuilt on every access, like AppTypeDictionary. Each description must stay unique,
            // because DevTypeValueGet returns only the first key whose text matches.
            get
            {
                Dictionary<t_cbnt_ntwrk_dev_type, string> type_dicionary = new Dictionary<t_cbnt_ntwrk_dev_type, string>();
                type_dicionary.Add(t_cbnt_ntwrk_dev_type.CCM, "ЦКК");
                type_dicionary.Add(t_cbnt_ntwrk_dev_type.COMMON, "COMMON");
                type_dicionary.Add(t_cbnt_ntwrk_dev_type.RXTX, "RX/TX");
                type_dicionary.Add(t_cbnt_ntwrk_dev_type.ERM, "МИР");
                type_dicionary.Add(t_cbnt_ntwrk_dev_type.MM, "МУ");
                type_dicionary.Add(t_cbnt_ntwrk_dev_type.NO_TYPE, "-");
                return type_dicionary;
            }
        }

        /// <summary>
        /// описание подтипа устройства
        /// </summary>
        static Dictionary<t_cbnt_ntwrk_dev_subtype, string> DevSubTypeDictionary
        {
            get
            {
                // Every subtype maps to a distinct label, which keeps the reverse lookup in
                // DevSubTypeValueGet one-to-one. A subtype with no entry here gets an empty string
                // from DevSubTypeDescGet.
                Dictionary<t_cbnt_ntwrk_dev_subtype, string> subtype_dicionary = new Dictionary<t_cbnt_ntwrk_dev_subtype, string>();
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA, "ЛУМ");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA, "ФПА");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT, "ВХ");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, "-");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT, "ВЫХ");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY, "БП");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, "ЦКС/ЦКУ");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, "СФС");
                subtype_dicionary.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER, "Other");

                return subtype_dicionary;
            }
        }

        /// <summary>
        /// Reverse lookup from display text to enum value, e.g. "СКУД" gives t_APP_TYPE_PACS. The
        /// match is exact and case-sensitive, and unknown text yields the enum value 0.
        /// </summary>
        public static t_app_type AppTypeValueGet(string app_type)
        {
            return GetKeyForValue(AppTypeDictionary, app_type);
        }

        /// <summary>
        /// Example: "МУ" gives MM. Text not found in DevTypeDictionary, including text with extra
        /// spaces, yields the enum value 0.
        /// </summary>
        public static t_cbnt_ntwrk_dev_type DevTypeValueGet(string dev_type)
        {
            return GetKeyForValue(DevTypeDictionary, dev_type);
        }

        /// <summary>
        /// Same exact-text reverse lookup over DevSubTypeDictionary, e.g. "ВХ" gives
        /// DEV_SUBTYPE_INPUT.
        /// </summary>
        public static t_cbnt_ntwrk_dev_subtype DevSubTypeValueGet(string dev_sub_type)
        {
            return GetKeyForValue(DevSubTypeDictionary, dev_sub_type);
        }

        /// <summary>
        /// Returns a new list of six application types, in an order different from
        /// AppTypeDictionary. Each of them has a case in GetAllowedDevType.
        /// </summary>
        public static List<t_app_type> GetAllowedAppType()
        {
            List<t_app_type> allowedTypes = new List<t_app_type>();

            allowedTypes.Add(t_app_type.t_APP_TYPE_NONE);
            allowedTypes.Add(t_app_type.t_APP_TYPE_ACS_CONVERTER);
            allowedTypes.Add(t_app_type.t_APP_TYPE_ACS_CONTROLLER);
            allowedTypes.Add(t_app_type.t_APP_TYPE_ALICE);
            allowedTypes.Add(t_app_type.t_APP_TYPE_UPASK);
            allowedTypes.Add(t_app_type.t_APP_TYPE_PACS);

            return allowedTypes;
        }

        /// <summary>
        /// First step of a cascade: the application type gives the allowed device types, which
        /// GetAllowedDevSubType then narrows to subtypes.
        /// </summary>
        public static List<t_cbnt_ntwrk_dev_type> GetAllowedDevType(t_app_type app)
        {
            List<t_cbnt_ntwrk_dev_type> allowedTypes = new List<t_cbnt_ntwrk_dev_type>();

            // Four applications allow only NO_TYPE, ALICE allows ERM and MM, and UPASK allows all
            // five concrete types. An app value without a case falls through the switch and yields
            // an empty list rather than an exception.
            switch (app)
            {
                case t_app_type.t_APP_TYPE_NONE:
                case t_app_type.t_APP_TYPE_ACS_CONVERTER:
                case t_app_type.t_APP_TYPE_ACS_CONTROLLER:
                case t_app_type.t_APP_TYPE_PACS:
                    {
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.NO_TYPE);
                        break;
                    }
                case t_app_type.t_APP_TYPE_ALICE:
                    {
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.ERM);
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.MM);
                        break;
                    }
                case t_app_type.t_APP_TYPE_UPASK:
                    {
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.ERM);
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.MM);
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.CCM);
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.COMMON);
                        allowedTypes.Add(t_cbnt_ntwrk_dev_type.RXTX);
                        break;
                    }
            }

            return allowedTypes;
        }

        /// <summary>
        /// Second step of the cascade. Example: UPASK allows COMMON, which in turn allows LPA, FPA,
        /// INPUT, OUTPUT and POWER_SUPPLY.
        /// </summary>
        public static List<t_cbnt_ntwrk_dev_subtype> GetAllowedDevSubType(t_cbnt_ntwrk_dev_type dev)
        {
            List<t_cbnt_ntwrk_dev_subtype> allowedSubTypes = new List<t_cbnt_ntwrk_dev_subtype>();

            // NO_TYPE, ERM and MM allow only DEV_SUBTYPE_NONE, and CCM adds DEV_SUBTYPE_OTHER.
            // COMMON and RXTX get their own subtypes and never NONE. A type without a case yields
            // an empty list.
            switch (dev)
            {
                case t_cbnt_ntwrk_dev_type.NO_TYPE:
                case t_cbnt_ntwrk_dev_type.ERM:
                case t_cbnt_ntwrk_dev_type.MM:
                    {
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
                        break;
                    }
                case t_cbnt_ntwrk_dev_type.CCM:
                    {
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER);
                        break;
                    }
                case t_cbnt_ntwrk_dev_type.COMMON:
                    {
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA);
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA);
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT);
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT);
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY);
                        break;
                    }
                case t_cbnt_ntwrk_dev_type.RXTX:
                    {
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL);
                        allowedSubTypes.Add(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL);
                        break;
                    }
            }

            return allowedSubTypes;
        }

        /// <summary>
        /// Direct key lookup, unlike the scan in GetKeyForValue. A key missing from _dic returns
        /// string.Empty rather than throwing.
        /// </summary>
        private static string GetDescriptionByValue<T>(T _arg, Dictionary<T,string> _dic)
        {
            if (_dic.ContainsKey(_arg))
            {
                return _dic[_arg];
            }
            return string.Empty;
        }

        /// <summary>
        /// Generic wrapper over GetKeyForValue, so it has the same first-match and default-on-miss
        /// behaviour.
        /// </summary>
        private static T GetValueByDescription<T>(string _desc, Dictionary<T, string> _dic)
        {
            return GetKeyForValue(_dic, _desc);
        }

        /// <summary>
        /// Example: t_APP_TYPE_ACS_CONVERTER gives "Конвертер протоколов". Feeding that text back
        /// to AppTypeValueGet returns the same value, because every label in AppTypeDictionary is
        /// distinct.
        /// </summary>
        public static string AppTypeDescGet(t_app_type app_type)
        {
            return GetDescriptionByValue(app_type, AppTypeDictionary);
        }

        /// <summary>
        /// Device types round-trip the same way through DevTypeValueGet, e.g. CCM gives "ЦКК" and
        /// "ЦКК" gives CCM.
        /// </summary>
        public static string DevTypeDescGet(t_cbnt_ntwrk_dev_type dev_type)
        {
            return GetDescriptionByValue(dev_type, DevTypeDictionary);
        }

        /// <summary>
        /// Any subtype value not listed in DevSubTypeDictionary returns an empty string.
        /// </summary>
        public static string DevSubTypeDescGet(t_cbnt_ntwrk_dev_subtype dev_sub_type)
        {
            return GetDescriptionByValue(dev_sub_type, DevSubTypeDictionary);
        }

        /// <summary>
        /// Clears cmd and relay in the first 12 entries of erm_mx_reaction. The field must already
        /// hold at least 12 elements, otherwise indexing throws IndexOutOfRangeException.
        /// </summary>
        public void MxReactionNullSet()
        {
            for (byte braker = 0; braker < 12; braker++)
            {
                if (erm_mx_reaction[braker].cmd != null)
                {
                    erm_mx_reaction[braker].cmd = null;
                }
                if (erm_mx_reaction[braker].relay != null)
                {
                    erm_mx_reaction[braker].relay = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds ExSch from devices_comm_mx, row by row and slot by slot. The list is emptied
        /// first, so repeated calls do not stack duplicates. devices_comm_mx and each of its rows
        /// must be non-null, as devices_comm_mx_clear leaves them.
        /// </summary>
        public void ExSch_FromCommMx()
        {
            ExSch.Clear();
            for (int i = 0; i < devices_comm_mx.Length; i++)
            {
                for (int j = 0; j < devices_comm_mx[i].Length; j++)
                {
                    t_erm_pa_comm_mx_v2_struct devMx = devices_comm_mx[i][j];

                    // A missing switching string is given a 66-byte buffer whose first byte is
                    // 0xFF, the same empty marker devices_comm_mx_clear writes. The check below
                    // then skips it instead of failing on null.
                    if (devMx.sw_str == null)
                    {
                        devMx.sw_str = new byte[66];
                        devMx.sw_str[0] = 0xFF;
                    }

                    // Only entries whose first byte is not 0xFF are parsed by ExCommand.FromBytes
                    // and added.
                    if (!(devMx.sw_str[0] == 0xFF))
                    {
                        var temp = ExCommand.FromBytes(devMx.sw_str);
                        // Num is the 1-based slot index and Module is the row index plus 18. For
                        // example, row 0, slot 0 gives Num 1 and Module 18, and row 11, slot 63
                        // gives Num 64 and Module 29.
                        temp.Num = j + 1;
                        temp.Module = (i + 18);
                        ExSch.Add(temp);
                    }
                }
            }
        }

        /// <summary>
        /// класс общей информации по устройству
        /// </summary>
        public class CommonDevInfo_t
        {
            /// <summary>
            /// Flags and the address of the device attached to the PC; SetDefault returns all of
            /// these to their starting values.
            /// </summary>
            public bool isDevCnnctd2PCInBootMode;
            public byte DevCnnctd2PCAddr;
            public bool isMstrStoreBackUpNow;
            public bool isSettingsWasChanged;
            public bool isCommMXWasChanged;
            /// <summary>
            /// Address lists recording which devices have had settings, advanced states or advanced
            /// properties read. The helper methods below keep each address in a list at most once.
            /// </summary>
            List<byte> SettingsReadedDevList = new List<byte>();
            List<byte> AdvancedStatesReadedDevList = new List<byte>();
            List<byte> AdvancedPropertiesReadedDevList = new List<byte>();
            public t_app_type AppType = t_app_type.t_APP_TYPE_NONE;
            /// <summary>
            /// Private with no accessor in this type, so within the shown code only SetDefault
            /// writes it.
            /// </summary>
            private t_lolevel_connection_type LoLevelType = t_lolevel_connection_type.t_lolevel_connection_none;

            public CommonDevInfo_t()
            {
                // Field initializers have already created the lists by this point, so SetDefault
                // can clear them.
                SetDefault();
            }

            /// <summary>
            /// Resets the flags, the address, AppType and LoLevelType, and empties the settings and
            /// advanced-states read lists, so those two kinds of read start over.
            /// </summary>
            public void SetDefault()
            {
                isDevCnnctd2PCInBootMode = false;
                isMstrStoreBackUpNow = false;
                isSettingsWasChanged = false;
                isCommMXWasChanged = false;

                AppType = t_app_type.t_APP_TYPE_NONE;
                LoLevelType = t_lolevel_connection_type.t_lolevel_connection_none;
                DevCnnctd2PCAddr = 0;
                SettingsReadedDevList.Clear();
                AdvancedStatesReadedDevList.Clear();
            }

            public void Cnnctd2PCDevInBootModeSet(bool value)
            {
                isDevCnnctd2PCInBootMode = value;
            }

            public void Cnnctd2PCDevAddrSet(byte value)
            {
                DevCnnctd2PCAddr = value;
            }

            /// <summary>
            /// Derives AppType from the master device type: CCM selects UPASK and MM selects ALICE,
            /// matching GetAllowedDevType, where those apps permit these types. Any other type
            /// leaves AppType as it was instead of resetting it.
            /// </summary>
            public void AppTypeSet(t_cbnt_ntwrk_dev_type _mstr_dev_type)
            {
                switch (_mstr_dev_type)
                {
                    case t_cbnt_ntwrk_dev_type.CCM:
                        AppType = t_app_type.t_APP_TYPE_UPASK;
                        break;
                    case t_cbnt_ntwrk_dev_type.MM:
                        AppType = t_app_type.t_APP_TYPE_ALICE;
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// Records an address only once: FindIndex returns -1 when the address is absent, so a
            /// second call with the same address adds nothing. The search is linear, bounded by the
            /// 256 possible byte addresses.
            /// </summary>
            public void SettingsReadFromDev(byte _dev_addr)
            {
                if (SettingsReadedDevList.FindIndex(x => x == _dev_addr) < 0)
                {
                    SettingsReadedDevList.Add(_dev_addr);
                }
            }

            /// <summary>
            /// True only after SettingsReadFromDev has recorded this address and SetDefault has not
            /// cleared the list since.
            /// </summary>
            public bool isSettingsRead(byte _dev_addr)
            {
                if (SettingsReadedDevList.FindIndex(x => x == _dev_addr) < 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Same once-only recording as SettingsReadFromDev, for the advanced-states list.
            /// </summary>
            public void AdvancedStatesReadFromDev(byte _dev_addr)
            {
                if (AdvancedStatesReadedDevList.FindIndex(x => x == _dev_addr) < 0)
                {
                    AdvancedStatesReadedDevList.Add(_dev_addr);
                }
            }

            /// <summary>
            /// Checks the list filled by AdvancedStatesReadFromDev.
            /// </summary>
            public bool isAdvancedStatesSettingsRead(byte _dev_addr)
            {
                if (AdvancedStatesReadedDevList.FindIndex(x => x == _dev_addr) < 0)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Same once-only recording, for the advanced-properties list.
            /// </summary>
            public void AdvancedPropertiesReadFromDev(byte _dev_addr)
            {
                if (AdvancedPropertiesReadedDevList.FindIndex(x => x == _dev_addr) < 0)
                {
                    AdvancedPropertiesReadedDevList.Add(_dev_addr);
                }
            }

            /// <summary>
            /// Checks the list filled by AdvancedPropertiesReadFromDev.
            /// </summary>
            public bool isAdvancedPropertiesRead(byte _dev_addr)
            {
                if (AdvancedPropertiesReadedDevList.FindIndex(x => x == _dev_addr) < 0)
                {
                    return false;
                }
                return true;
            }

        }

        /// <summary>
        /// получение исп.схемы
        /// </summary>
        public bool[] CommMxWasRead
        {
            // Anyone can read it, but only code inside Device_t can replace the array. Elements of
            // the returned array can still be changed through the getter.
            get;
            private set;
        }
        
        /// <summary>
        /// сброс массива исп.схемы
        /// </summary>
        public void devices_comm_mx_clear()
        {
            // Replaces the whole table rather than editing it, so any reference to the old array
            // held elsewhere keeps the old contents. The layout is 12 rows of 64 entries, and
            // ExSch_FromCommMx walks it through the Length values.
            devices_comm_mx = new t_erm_pa_comm_mx_v2_struct[12][];
            for (int i = 0; i < devices_comm_mx.Length; i++)
            {
                devices_comm_mx[i] = new t_erm_pa_comm_mx_v2_struct[64];

                for (int j = 0; j < 64; j++)
                {

                    // Each entry gets a 66-byte switching string, marked empty by 0xFF in its
                    // first byte, and a priority equal to its row index, e.g. every entry in row 3
                    // has priority 3.
                    t_erm_pa_comm_mx_v2_struct dev_struct = new t_erm_pa_comm_mx_v2_struct();
                    dev_struct.sw_str = new byte[66];
                    dev_struct.priority = (byte)i;
                    dev_struct.sw_str[0] = 0xFF;

                    // The checksum covers the marshalled struct minus its final two bytes, the
                    // size of the 16-bit crc. sw_str and priority must be set before this step, or
                    // the crc would not match the stored data.
                    byte[] resbuf = CommonUtils.MarshallStructToArray(dev_struct);
                    System.Array.Resize<byte>(ref resbuf, resbuf.Length - 2);
                    dev_struct.crc = (ushort)CrcTool.CRC16ArrTable(resbuf, resbuf.Length);

                    // The finished entry, crc included, is stored in its slot.
                    devices_comm_mx[i][j] = dev_struct;
                }
            }
        }
    }
}
