/*
 * Maps device setting identifiers to Russian display descriptions, keyed by IdentityStruct, which
 * combines an enum member with up to two integer parameters such as a channel index. A single
 * shared instance fills its dictionary in the constructor through Refill. Callers read text
 * through the indexers, and only the IdentityStruct indexer falls back to the member's name when
 * nothing is registered. IdentityStruct's Equals and GetHashCode decide which keys are the same,
 * and SettingsChangedArgs carries an IdentityStruct along with the old and new values of a changed
 * setting.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace CommClassLib.Device {
	/// <summary>
	/// Класс содержит человекопонятное описание настроек устройств
	/// </summary>
	public class SettingsFieldsDesc {
		/// <summary>
		/// An unregistered identity yields PoleIdentity.ToString(), which for an enum member is its
		/// name. The protected setter is the single write path, since the other indexer's setter
		/// and Refill both go through it. Assigning a key that already exists overwrites it rather
		/// than throwing.
		/// </summary>
		public string this[IdentityStruct identity] {
			get {
				if (!this.Dict.TryGetValue(identity, out string desc_str)) {
					desc_str = identity.PoleIdentity.ToString();
				}
				return desc_str;
			}
			protected set {
				this.Dict[identity] = value;
			}
		}
		/// <summary>
		/// Omitted parameters default to -1, so this[M] builds the key (M, -1, -1) and this[M, 0]
		/// builds (M, 0, -1). The ints are boxed into object properties, which IdentityStruct
		/// compares by value.
		/// </summary>
		public string this[object pole_identity, int param1 = -1, int param2 = -1] {
			get {
				IdentityStruct identity = new IdentityStruct(pole_identity, param1, param2);
				// This reads the dictionary directly, so an unregistered combination throws
				// KeyNotFoundException instead of falling back to the name as the IdentityStruct
				// indexer does.
				return this.Dict[identity];
			}
			protected set {
				IdentityStruct identity = new IdentityStruct(pole_identity, param1, param2);
				this[identity] = value;
			}
		}
		//Словарь АР
		private System.Collections.Generic.Dictionary<IdentityStruct, string> Dict = new System.Collections.Generic.Dictionary<IdentityStruct, string>();
		/// <summary>
		/// Being protected, this constructor leaves outside code only the shared object from
		/// Instance, and the table is filled before the constructor returns.
		/// </summary>
		protected SettingsFieldsDesc() {
			this.Refill();
		}

		/// <summary>
		/// Clearing first drops any earlier entries, and the assignments below then repopulate the
		/// table. Members of different enum types that share a name, such as DEV_VERSION in
		/// CommonPartSettingsEnum and in enum_ccm_settings_identity, stay separate keys. This holds
		/// because boxed enums of different types are never equal and the hash includes the runtime
		/// type.
		/// </summary>
		public void Refill() {
			this.Dict.Clear();

			//Словарь описания
			this[Device_t.CommonPartSettingsEnum.LOCATION] = "Положение в шкафу";
			this[Device_t.CommonPartSettingsEnum.DEV_VERSION] = "Версия";

			//t_input_state_scan_settings_nt
			this[Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD] = "Задержка срабатывания дискретного входа, мс\n(защита от дребезга контактов)";
			this[Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD] = "Период блокировки, мс";

			//t_input_for_selftest_settings_nt
			this[Device_t.t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD] = "Период самотестирования, мс";

			//t_relay_driver_settings_nt
			this[Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0] = "Задержка на включение реле, мс";
			this[Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0] = "Задержка на выключение реле, мс";
			this[Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS] = "Период самотестирования, мс";

			//enum_lpa_work_manager_identity
			this[Device_t.enum_lpa_work_manager_identity.LF_VERSION] = "Версия ЛФ";
			this[Device_t.enum_lpa_work_manager_identity.MODE] = "Режим работы";
			this[Device_t.enum_lpa_work_manager_identity.DDS_FREQ] = "Частота DDS";

			//enum_fpa_identity
			this[Device_t.enum_fpa_identity.CMDS_CS_INDI_ROUTE] = "Настройка индикации";

			//enum_eth_comm_identity
			this[Device_t.enum_eth_comm_identity.IP] = "IP-адрес";
			this[Device_t.enum_eth_comm_identity.GW] = "Шлюз";
			this[Device_t.enum_eth_comm_identity.MASK] = "Маска подсети";

			//enum_ccm_settings_identity
			this[Device_t.enum_ccm_settings_identity.DEV_VERSION] = "Версия";
			this[Device_t.enum_ccm_settings_identity.ALARM_RELAY] = "Реле сигнализации";
			this[Device_t.enum_ccm_settings_identity.CABINET_ARCHY] = "Архитектура ШЭТ УПАСК";
			this[Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT] = "Назначение дискретных входов";
			this[Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT] = "Назначение кнопки 1 (ФПА)";
			this[Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS] = "Режим управления по умолчанию";

			//enum_erm_settings_identity
			this[Device_t.enum_erm_settings_identity.DEV_TYPE] = "Тип устройства";
			this[Device_t.enum_erm_settings_identity.DEV_VERSION] = "Версия";

			//enum_mm_settings_identity
			this[Device_t.enum_mm_settings_identity.DEV_TYPE] = "Тип устройства";
			this[Device_t.enum_mm_settings_identity.DEV_VERSION] = "Версия";
			this[Device_t.enum_mm_settings_identity.KEY_ANTIBOUNCE] = "Задержка фиксации ключей, мс";
			this[Device_t.enum_mm_settings_identity.KEY_LOCK_PERIOD] = "Период блокировки ключей, мс";
			this[Device_t.enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE] = "Задержка фиксации входов, мс";
			this[Device_t.enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD] = "Период блокировки входов, мс";

			//enum_rxtx_hf_settings_identity
			this[Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE] = "Тип канала";
			this[Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM] = "Функциональный план";
			this[Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX] = "Функциональный план приемника";
			this[Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX] = "Функциональный план передатчика";
			this[Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX] = "Частота ПРМ, Fн (Гц)";
			this[Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX] = "Частота ПРД, Fн (Гц)";
			this[Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO] = "Приоритет команды ПРД";
			this[Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN] = "Длительность команды ПРД (мс)";
			this[Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL] = "Уровень передачи КС в %";
			this[Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN] = "Уровень запаса по КС, включающий сигнализацию \"Предупреждение\"";
			this[Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT] = "Уровень запаса по КС, включающий сигнализацию \"Неисправность\"";
			this[Device_t.enum_rxtx_hf_settings_identity.PRG_ATT] = "Программный аттенюатор";
			this[Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL] = "Уровень чувствительности по КС";
			this[Device_t.enum_rxtx_hf_settings_identity.DEV_VERSION] = "Версия";
			this[Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD] = "Порог срабатывания КС";
			this[Device_t.enum_rxtx_hf_settings_identity.RESERVE] = "Резерв";
			this[Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY] = "Управление режимом телемеханики (ТМ)";
			this[Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS] = "Разрешение петлевого теста";
			this[Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S] = "Период петлевого теста в секундах";

			//enum_apk_intervals_identity
			this[Device_t.enum_apk_intervals_identity.Normal] = "Интервал нормальной периодичности проверок (час)";
			this[Device_t.enum_apk_intervals_identity.Fast] = "Интервал ускоренной периодичности проверок (мин)";
			this[Device_t.enum_apk_intervals_identity.Debug] = "Интервал отладочной периодичности проверок (сек)";
			this[Device_t.enum_apk_intervals_identity.RetestingNormalFast] = "Интервал до повтора проверки при нормальной и ускоренной периодичностях проверки канала";
			this[Device_t.enum_apk_intervals_identity.RetestingDebug] = "Интервал до повтора проверки при беглой периодичности проверки канала";

			//enum_apk_settings_identity
			this[Device_t.enum_apk_settings_identity.ProtocolType] = "Тип протокола";
			this[Device_t.enum_apk_settings_identity.AutocontrolType] = "Тип автоконтроля";
			this[Device_t.enum_apk_settings_identity.AutocontrolPeriod] = "Период автоконтроля";
			this[Device_t.enum_apk_settings_identity.PostsCount] = "Количество постов";
			this[Device_t.enum_apk_settings_identity.PostNumber] = "Номер поста";
			this[Device_t.enum_apk_settings_identity.CommissioningDuration] = "Длительность наладочного пуска, минут";
			this[Device_t.enum_apk_settings_identity.Flags] = "Флаги АПК";

			//enum_apk_params_identity
			this[Device_t.enum_apk_params_identity.TimeWithoutManipulationMinutes] = "Допустимое время без манипуляции";
			this[Device_t.enum_apk_params_identity.InterferenceIntervalTesting] = "Допустимый интервал помехи при проверке";
			this[Device_t.enum_apk_params_identity.ThresholdDFZ] = "Порог срабатывания ДФЗ";
			this[Device_t.enum_apk_params_identity.TimeWithoutManipulationHours] = "Допустимое время без манипуляции";
			this[Device_t.enum_apk_params_identity.DelayAPC] = "Задержка АПК после пуска защиты 4..60 сек";

			//enum_apk_standard_proto_identity
			this[Device_t.enum_apk_standard_proto_identity.CallPulseDuration] = "Длительность импульса \"Вызов\"";
			this[Device_t.enum_apk_standard_proto_identity.PausePulseDuration] = "Длительность импульса паузы";
			this[Device_t.enum_apk_standard_proto_identity.LogPulseDuration0] = "Длительность импульса лог. \"0\"";
			this[Device_t.enum_apk_standard_proto_identity.LogPulseDuration1] = "Длительность импульса лог. \"1\"";
			this[Device_t.enum_apk_standard_proto_identity.ReceiptPulseDuration] = "Длительность импульса квитанции";
			this[Device_t.enum_apk_standard_proto_identity.ResponsePulseDuration] = "Длительность импульса паузы при ответах";

			//enum_rxtx_dgtl_settings_identity
			this[Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, 0] = "Тип канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, 1] = "Тип канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, 0] = "Протокол канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, 1] = "Протокол канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE, 0] = "Тип линии канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE, 1] = "Тип линии канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE, 0] = "Тип кодирования для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE, 1] = "Тип кодирования для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, 0] = "Адрес ПРД для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, 1] = "Адрес ПРД для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, 0] = "Адрес встречного ПРД для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, 1] = "Адрес встречного ПРД для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, 0] = "Длительность передачи команды для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, 1] = "Длительность передачи команды для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE, 0] = "Разрешение отработки команд для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE, 1] = "Разрешение отработки команд для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, 0] = "Ретрансляция команд для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, 1] = "Ретрансляция команд для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR, 0] = "Направление ретрансляции для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR, 1] = "Направление ретрансляции для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, 0] = "Разрешение отображения команд для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, 1] = "Разрешение отображения команд для канала №2";
			this[Device_t.enum_rxtx_dgtl_settings_identity.DISP_RETRANSL_CMD, 0] = "Разрешение отображения переданных команд для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.DISP_RETRANSL_CMD, 1] = "Разрешение отображения переданных команд для канала №2";
			// This three-argument form sets Param1 to the channel and Param2 to 0, so a lookup
			// must pass both, as in this[RELAYING_SHIFT, 1, 0]. Writing this[RELAYING_SHIFT, 1]
			// builds (1, -1) and does not match.
			this[Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, 0, 0] = "Сдвиг команд на ретрансляцию для канала №1";
			this[Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, 1, 0] = "Сдвиг команд на ретрансляцию для канала №2";

			//t_loop_test_enum
			this[Device_t.t_loop_test_enum.Params] = "Активация теста";
			this[Device_t.t_loop_test_enum.TestCmd] = "Номер тестовой команды";
			this[Device_t.t_loop_test_enum.PeriodM] = "Период тестирования";

			//enum_one_for_all_settings_identity
			this[Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO] = "Сценарий отработки команд";
			this[Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT] = "Квитирование";

			//enum_profile_exe_pa_identity
			this[Device_t.enum_profile_exe_pa_identity.DESC] = "Максимально разрешено одновременных команд";
		}
		/// <summary>
		/// This is created during type initialization, and its constructor runs Refill, so the
		/// table is already filled the first time Instance returns it.
		/// </summary>
		private static SettingsFieldsDesc _Instance = new SettingsFieldsDesc();
		public static SettingsFieldsDesc Instance {
			get {
				return SettingsFieldsDesc._Instance;
			}
		}
	}
	/// <summary>
	/// Структура, описывающая суть настройки устройства - для предоставления АР
	/// </summary>
	public class IdentityStruct {
		/// <summary>
		/// The setters are protected and the hash depends on all three values, so changing one
		/// after the object is used as a dictionary key would leave that entry unreachable.
		/// </summary>
		public object PoleIdentity { get; protected set; }
		public object Param1 { get; protected set; }
		public object Param2 { get; protected set; }

		/// <summary>
		/// The parameters are object so any value can be passed, and the indexers pass boxed ints.
		/// GetHashCode calls GetHashCode on all three, so none may be null when the object serves
		/// as a dictionary key.
		/// </summary>
		public IdentityStruct(object pole_identity, object param1, object param2) {
			this.PoleIdentity = pole_identity;
			this.Param1 = param1;
			this.Param2 = param2;
		}

		/// <summary>
		/// A boxed enum hashes like its underlying number, so the type term is what separates
		/// same-valued members of different enum types. Int32 hashes to itself, so for the key (M,
		/// 0, -1) the result is hash(M)*17 + hash(typeof M) + 0 + (-1).
		/// </summary>
		public override int GetHashCode() {
			int pi_qes = this.PoleIdentity.GetHashCode() * 17;
			int pi_type = this.PoleIdentity.GetType().GetHashCode();
			int p1_qes = this.Param1.GetHashCode();
			int p2_qes = this.Param2.GetHashCode();
			return pi_qes + pi_type + p1_qes + p2_qes;
		}
		/// <summary>
		/// Two identities count as equal when their member and both params are equal; anything
		/// that is not an IdentityStruct is never equal.
		/// </summary>
		public override bool Equals(object obj) {
			IdentityStruct another = obj as IdentityStruct;
			if (another == null) {
				return false;
			}
			// object.Equals compares the boxed values through their own Equals. Two boxed ints 0
			// therefore match, while enum members of different types never do, even when their
			// values are equal. Equal objects get equal hashes because GetHashCode uses only these
			// three values.
			bool ret = object.Equals(this.PoleIdentity, another.PoleIdentity)
				&& object.Equals(this.Param1, another.Param1)
				&& object.Equals(this.Param2, another.Param2);
			return ret;
		}
	}
	/// <summary>
	/// Параметры произошедшего изменения настройки устройства
	/// </summary>
	public class SettingsChangedArgs<T> : CommClassLib.Utils.ChangedEventArgs<T> {
		/// <summary>
		/// This uses the same key form as SettingsFieldsDesc, so a handler can pass it to the
		/// IdentityStruct indexer to get a display name for the changed setting.
		/// </summary>
		public IdentityStruct Identity;
		/// <summary>
		/// The values o and n go unchanged to the base constructor; only the identity is stored
		/// here.
		/// </summary>
		public SettingsChangedArgs(IdentityStruct identity, T o, T n)
				: base(o, n) {
			this.Identity = identity;
		}
	}
}
