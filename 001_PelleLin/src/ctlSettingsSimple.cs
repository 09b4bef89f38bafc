/*
 * Builds a device settings panel as a tree of field controls and binds each field to a read
 * delegate and a write delegate that move values between the control and the per-block settings
 * held by the Device_t singleton. The panel covers inputs, relays, the HF channel, the digital
 * channels of blocks 52 and 53, the loop test, alarm acknowledgement and the service Ethernet
 * port. Array read delegates walk Device.GetActualAddrs in order and flatten one or more values
 * per block into a single array. The matching write delegates walk the same list with the same
 * filter and consume the edited array through a running index, so the two sides must skip exactly
 * the same blocks. All fields are re-read when device data loads, and again when the script
 * machine finishes a GetSettings script; that second path is marshalled onto the form's thread.
 * Turning relaying direction off or back on saves or restores the mask, direction and shift in the
 * executable's configuration file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace PelleLin
{
	public class ctlSettingsSimple : FieldsPanel
	{
		/// <summary>
		/// Opened once for the whole type. TranslDir_OnWriting reads and writes the
		/// SavedRelayingMask/Dir/Shift keys in its appSettings and saves the file with
		/// ConfigurationSaveMode.Modified.
		/// </summary>
		private static System.Configuration.Configuration Config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

		/// <summary>
		/// Process-wide singletons. Every read and write delegate fetches GetActualSettings and
		/// GetActualAddrs afresh on each call, so the fields always reflect the current block set.
		/// </summary>
		private Device_t Device = Device_t.Instance;
		private ScriptMachine ScriptMachine = ScriptMachine.Instance;

		/// <summary>
		/// Array fields with one element per input, relay or block. They are kept as members so
		/// Refill can configure them in place; Read, AcceptChanges and the event handlers reach
		/// them through Fields.
		/// </summary>
		private FieldControlArrayNum fAntibounce = new FieldControlArrayNum();
		private FieldControlArrayNum fRelayOnDelayArr = new FieldControlArrayNum();
		private FieldControlArrayNum fRelayOffDelayArr = new FieldControlArrayNum();
		private FieldControlArrayCombo fDurationTN = new FieldControlArrayCombo();
		private FieldControlArrayCombo fCommandLong = new FieldControlArrayCombo();
		private FieldControlArrayCombo fTmMode = new FieldControlArrayCombo();
		private FieldControlArrayCombo fCmdTypeAB = new FieldControlArrayCombo();
		private FieldControlArrayNum fMarginWarn = new FieldControlArrayNum();
		private FieldControlArrayNum fMarginFault = new FieldControlArrayNum();
		private FieldControlArrayNum fSnrThreshold = new FieldControlArrayNum();
		/// <summary>
		/// One relaying-direction combo per digital block and channel, filled in Refill at index cc
		/// + (b - 52) * 2. For example, block 53 channel 1 gives 1 + 1 * 2 = 3. Relaying_React
		/// looks the combo up with the same formula.
		/// </summary>
		private FieldControlCombo[] fTranslDir = new FieldControlCombo[4] { null, null, null, null };

		/// <summary>
		/// Refill builds every field and performs the first Read before the handlers are attached.
		/// The singletons then hold references to this panel through the two event subscriptions.
		/// </summary>
		public ctlSettingsSimple()
		{
			Refill();

			Device.DataLoaded += Read_FileLoaded;
			ScriptMachine.ScriptFinished += Read_OnSettingsReaded;
		}

		/// <summary>
		/// Adds the groups to Fields in the order shown: inputs, relays, HF, digital, then common
		/// settings. Each field gets its range, item list, Args and delegates before it is added,
		/// and a final Read fills every field from the current settings.
		/// </summary>
		protected void Refill()
		{
			Colorized = true;

			//Входные дискретные сигналы
			FieldControlGrp grp_input = new FieldControlGrp();
			grp_input.Text = "Параметры входов";
			grp_input.Font = new Font(grp_input.Font, FontStyle.Bold);
			Fields.Add(grp_input);
			{
				// Each per-input element is limited to 4..20 ms. AntibouncePeriod_Write converts
				// the values to ushort, so the range keeps the conversion from overflowing.
				ushort _min = 4;
				ushort _max = 20;
				fAntibounce.Text = "   Задержка срабатывания дискретных входов передатчика, мс";
				fAntibounce.Fields.Rows = 8;
				fAntibounce.Fields.Columns = -1;
				fAntibounce.Fields.LabelsWidth = 80;
				fAntibounce.Fields.ElementsWidth = 40;
				fAntibounce.ValueMin = _min;
				fAntibounce.ValueMax = _max;
				fAntibounce.ReadFunc = AntibouncePeriod_Read;
				fAntibounce.WriteFunc = AntibouncePeriod_Write;
				grp_input.Fields.Add(fAntibounce);
			}

			//Выходные дискретные сигналы
			FieldControlGrp grp_relays = new FieldControlGrp();
			grp_relays.Text = "Параметры выходов";
			grp_relays.Font = new Font(grp_relays.Font, FontStyle.Bold);
			Fields.Add(grp_relays);

			{
				// The on-delay range is 3..65535 and the off-delay range below is 0..65535. Both
				// upper limits equal ushort.MaxValue, which the relay write delegates convert each
				// value to.
				ushort _min = 3;
				ushort _max = 65535;
				fRelayOnDelayArr.Text = "   Задержка на включение реле, мс";
				fRelayOnDelayArr.Fields.Rows = 8;
				fRelayOnDelayArr.Fields.Columns = -1;
				fRelayOnDelayArr.Fields.LabelsWidth = 80;
				fRelayOnDelayArr.Fields.ElementsWidth = 40;
				fRelayOnDelayArr.ValueMin = _min;
				fRelayOnDelayArr.ValueMax = _max;
				fRelayOnDelayArr.ReadFunc = RelayOnDelayArr_Read;
				fRelayOnDelayArr.WriteFunc = RelayOnDelayArr_Write;
				grp_relays.Fields.Add(fRelayOnDelayArr);
			}

			{
				ushort _min = 0;
				ushort _max = 65535;
				fRelayOffDelayArr.Text = "   Задержка на выключение реле, мс"; // 0 ... 65535
				fRelayOffDelayArr.Fields.Rows = 8;
				fRelayOffDelayArr.Fields.Columns = -1;
				fRelayOffDelayArr.Fields.LabelsWidth = 80;
				fRelayOffDelayArr.Fields.ElementsWidth = 40;
				fRelayOffDelayArr.ValueMin = _min;
				fRelayOffDelayArr.ValueMax = _max;
				fRelayOffDelayArr.ReadFunc = RelayOffDelayArr_Read;
				fRelayOffDelayArr.WriteFunc = RelayOffDelayArr_Write;
				grp_relays.Fields.Add(fRelayOffDelayArr);
			}

			//Настройки ВЧ
			FieldControlGrp grp_hf = new FieldControlGrp();
			grp_hf.Text = "Настройки УПАСК в ВЧ канале";
			grp_hf.Font = new Font(grp_hf.Font, FontStyle.Bold);
			Fields.Add(grp_hf);
			{//Длительность посылки
				fDurationTN.Text = "   Длительность передачи команды, мс";
				// The item index is the value stored in the low nibble of each TX_COM_FLAGS_DRTN
				// byte, so the order of COM_DRTN_STR defines the encoding used by DurationTN_Read
				// and DurationTN_Write.
				fDurationTN.Items.AddRange(Device_t.COM_DRTN_STR);
				fDurationTN.ReadFunc = DurationTN_Read;
				fDurationTN.WriteFunc = DurationTN_Write;
				grp_hf.Fields.Add(fDurationTN);
			}

			{//Длительная команда
				fCommandLong.Text = "   Длительная команда";
				// Index 0 means bit 5 of TX_COM_FLAGS_DRTN is clear and index 1 means it is set,
				// as read and written by CommandLong_Read/Write.
				fCommandLong.Items.Add("Фиксированная");
				fCommandLong.Items.Add("Длительная");
				fCommandLong.ReadFunc = CommandLong_Read;
				fCommandLong.WriteFunc = CommandLong_Write;
				grp_hf.Fields.Add(fCommandLong);
			}

			{//Управление режимом ТМ
				fTmMode.Text = "   Передача ТМ. Управление режимом";
				// The three indices map to codes 1, 2 and 6 in the low three bits of
				// RX_TX_MODE_KEY. TmMode_Read reports -1 for any other code.
				fTmMode.Items.AddRange(new string[] { "ТМ выключена", "ТМ включена без инверсии входных данных", "ТМ включена с инверсией входных данных" });
				fTmMode.ReadFunc = TmMode_Read;
				fTmMode.WriteFunc = TmMode_Write;
				fTmMode.SingleMode = true;
				grp_hf.Fields.Add(fTmMode);
			}

			{//Разбиение команд по группам А/Б
				fCmdTypeAB.Text = "   Разбиение команд по группам А/Б";
				// Index 0 ("A") corresponds to bit 4 of TX_COM_FLAGS_DRTN being set, and index 1
				// ("Б") to it being clear. This inverted mapping is kept by both CommandTypeAB
				// delegates.
				fCmdTypeAB.Items.AddRange(new string[] { "A", "Б" });
				fCmdTypeAB.ReadFunc = CommandTypeAB_Read;
				fCmdTypeAB.WriteFunc = CommandTypeAB_Write;
				grp_hf.Fields.Add(fCmdTypeAB);
			}

			{//Уровень запаса по КС, включающий сигнализацию "Предупреждение"
				fMarginWarn.Text = "   Уровень запаса по КС, включающий сигнализацию \"Предупреждение\", дБ";
				fMarginWarn.ValueMin = 6;
				fMarginWarn.ValueMax = 22;
				// Args[0] holds the identity of the register this field edits. MarginWarn_React
				// casts it when deciding whether the field is visible.
				fMarginWarn.Args.Add(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN);
				fMarginWarn.ReadFunc = MarginWarn_Read;
				fMarginWarn.WriteFunc = MarginWarn_Write;
				fMarginWarn.ReactFunc = MarginWarn_React;
				grp_hf.Fields.Add(fMarginWarn);
			}

			{//Уровень запаса по КС, включающий сигнализацию "Неисправность"
				fMarginFault.Text = "   Уровень запаса по КС, включающий сигнализацию \"Неисправность\", дБ";
				fMarginFault.ValueMin = 0;
				fMarginFault.ValueMax = 6;
				fMarginFault.Args.Add(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT);
				fMarginFault.ReadFunc = MarginFault_Read;
				fMarginFault.WriteFunc = MarginFault_Write;
				// The fault margin reuses MarginWarn_React, so both margin fields appear or hide
				// together, depending on whether any block runs in a receive mode.
				fMarginFault.ReactFunc = MarginWarn_React;
				grp_hf.Fields.Add(fMarginFault);
			}

			{//Отношение сигнал/шум ниже допустимого
				fSnrThreshold.Text = "   Отношение сигнал/шум ниже допустимого (\"Неисправность\"), дБ";
				// Unlike the two margin fields, no ValueMin or ValueMax is set here, so the SNR
				// field keeps whatever range FieldControlArrayNum defaults to.
				fSnrThreshold.ReadFunc = SnrThreshold_Read;
				fSnrThreshold.WriteFunc = SnrThreshold_Write;
				grp_hf.Fields.Add(fSnrThreshold);
			}

			//Настройки цифровые
			FieldControlGrp grp_dgtl = new FieldControlGrp();
			grp_dgtl.Text = "Настройки УПАСК в цифровом (оптическом) канале связи";
			grp_dgtl.Font = new Font(grp_dgtl.Font, FontStyle.Bold);
			Fields.Add(grp_dgtl);

			// Blocks 52 and 53 each get two channel sub-groups, four in total. Everything inside
			// uses b as the block address and cc as the zero-based channel.
			for (byte b = 52; b <= 53; b++)
			{
				for (int cc = 0; cc < 2; cc++)
				{
					FieldControlGrp grp_block = new FieldControlGrp();
					// The title is the block name without " №" plus a 1-based channel number, e.g.
					// cc = 0 shows "Канал 1".
					grp_block.Text = String.Format("   {0} Канал {1}", DevUtils.Addr2String(b).Replace(" №", ""), cc + 1);
					grp_block.Font = new Font(grp_block.Font, FontStyle.Bold);
					grp_dgtl.Fields.Add(grp_block);

					{//Адрес передатчика
						FieldControlUDNum f = new FieldControlUDNum();
						f.Text = String.Format("      Адрес передатчика для {0} канал {1}", DevUtils.Addr2String(b).Replace(" №", ""), cc + 1);
						f.ValueMin = 1;
						f.ValueMax = 9;
						// Args are [block address, channel, min, max]. The delegates unbox args[0]
						// as byte and args[1] as int, so these boxed types must stay byte and int
						// or the unboxing casts throw.
						f.Args.AddRange(new object[4] { b, cc, (byte)f.ValueMin, (byte)f.ValueMax });
						f.ReadFunc = TxAddr_Read;
						f.WriteFunc = TxAddr_Write;
						f.ReactFunc = TxAddr_React;
						// The field is made to react to itself, so TxAddr_React adjusts this
						// field's own range, enabled state and visibility from the channel
						// protocol.
						f.ReactToField(f);
						grp_block.Fields.Add(f);
					}
					{//Адрес встречного передатчика
						FieldControlUDNum f = new FieldControlUDNum();
						f.Text = String.Format("      Адрес встречного передатчика для {0} канал {1}", DevUtils.Addr2String(b).Replace(" №", ""), cc + 1);
						f.ValueMin = 1;
						f.ValueMax = 9;
						f.Args.AddRange(new object[4] { b, cc, (byte)f.ValueMin, (byte)f.ValueMax });
						f.ReadFunc = TxAddrOppose_Read;
						f.WriteFunc = TxAddrOppose_Write;
						f.ReactFunc = TxAddrOppose_React;
						f.ReactToField(f);
						grp_block.Fields.Add(f);
					}
					{
						FieldControlArrayCombo f = new FieldControlArrayCombo();
						f.Text = String.Format("      Длительность передачи команды для {0} канал {1}", DevUtils.Addr2String(b).Replace(" №", ""), cc + 1);
						f.Items.AddRange(Device_t.STR_DGTL_RX_COM_DRTN_ARR);
						// Args are block, channel, and the first and last valid item indices;
						// ComDur_Read and ComDur_Write use only the first two.
						f.Args.AddRange(new object[] { b, cc, 0, Device_t.STR_DGTL_RX_COM_DRTN_ARR.Length - 1 });
						f.ReadFunc = ComDur_Read;
						f.WriteFunc = ComDur_Write;
						grp_block.Fields.Add(f);
					}
					{//Разрешение отработки на прием команд с вна ЦКУ
						FieldControlArrayCombo f = new FieldControlArrayCombo();
						f.Text = "      Разрешение отработки на прием";
						f.Items.AddRange(new string[] { "Откл.", "Вкл." });
						f.Args.Add(b);
						// The register identity is stored in Args, so one pair of handlers,
						// OwnUse_Read and OwnUse_Write, serves both this receive mask and the
						// transmit mask below.
						f.Args.Add(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE, cc, -1));
						f.ReadFunc = OwnUse_Read;
						f.WriteFunc = OwnUse_Write;
						grp_block.Fields.Add(f);
					}
					{//Разрешение отработки на передачу команд с вна ЦКУ
						FieldControlArrayCombo f = new FieldControlArrayCombo();
						f.Text = "      Разрешение отработки на передачу";
						f.Items.AddRange(new string[] { "Откл.", "Вкл." });
						f.Args.Add(b);
						f.Args.Add(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE, cc, -1));
						f.ReadFunc = OwnUse_Read;
						f.WriteFunc = OwnUse_Write;
						grp_block.Fields.Add(f);
					}
					{//Направление ретрансляции
						// Stores the combo in the shared fTranslDir slot for this block and
						// channel, so the shift field below and Relaying_React can find it.
						int pos = cc + (b - 52) * 2;
						fTranslDir[pos] = new FieldControlCombo();
						fTranslDir[pos].Text = "      Направление ретрансляции команд";
						fTranslDir[pos].Args.Add(b);
						fTranslDir[pos].Args.Add(cc);
						fTranslDir[pos].Items.AddRange(new string[] { "НЕТ", "Цифровой канал №1", "Цифровой канал №2" });
						fTranslDir[pos].ReadFunc = TranslDir_Read;
						fTranslDir[pos].WriteFunc = TranslDir_Write;
						// BeforeWrite runs TranslDir_OnWriting, which saves the relaying
						// parameters to the config when the direction is set to index 0 and
						// restores them when it leaves index 0.
						fTranslDir[pos].BeforeWrite += TranslDir_OnWriting;
						grp_block.Fields.Add(fTranslDir[pos]);
					}
					{//Ретрансляция команд
						FieldControlArrayCombo f = new FieldControlArrayCombo();
						f.Text = "      Ретрансляция команд";
						f.Items.AddRange(new string[] { "Откл.", "Вкл." });
						f.Args.AddRange(new object[] { b, cc });
						f.ReadFunc = RelMask_Read;
						f.WriteFunc = RelMask_Write;
						grp_block.Fields.Add(f);
					}
					{//Сдвиг команд на ретрансляцию
						FieldControlUDNum f = new FieldControlUDNum();
						// The user sees shifts 1..64. Relaying_Write stores the value minus one
						// and Relaying_Read adds one back.
						f.ValueMin = 1;
						f.ValueMax = 64;
						f.DecimalPlaces = 0;
						f.Text = "      Сдвиг команд на ретрансляцию";
						f.Args.AddRange(new object[] { b, cc });
						f.ReadFunc = Relaying_Read;
						f.ReactFunc = Relaying_React;     //Форма доступна только если включена ретрансляция
						f.WriteFunc = Relaying_Write;
						// Ties the shift field to the direction combo of the same block and
						// channel, so Relaying_React hides it while the direction is empty or
						// "НЕТ".
						f.ReactToField(fTranslDir[cc + (b - 52) * 2]);
						grp_block.Fields.Add(f);
					}
				}
			}

			//Общие настройки
			FieldControlGrp grp_common = new FieldControlGrp();
			grp_common.Text = "Общие настройки";
			grp_common.Font = new Font(grp_common.Font, FontStyle.Bold);
			Fields.Add(grp_common);

			FieldControlGrp grp_loop = new FieldControlGrp();
			grp_loop.Text = "   Петлевой тест";
			grp_loop.Font = new Font(grp_loop.Font, FontStyle.Bold);
			grp_common.Fields.Add(grp_loop);
			{
				FieldControlCombo f_loop = new FieldControlCombo();
				f_loop.Text = "      Активация теста для всех каналов";
				f_loop.Items.AddRange(new string[2] { "Откл.", "Вкл." });
				f_loop.ReadFunc = TestParams_Read;
				f_loop.WriteFunc = TestParams_Write;
				grp_loop.Fields.Add(f_loop);

				// One test-command field each for addresses 50 and 51; the address travels in
				// Args[0] as a byte for TestCmd_Read and TestCmd_Write.
				for (byte d = 50; d <= 51; d++)
				{
					FieldControlUDNum f_cmd = new FieldControlUDNum();
					f_cmd.ValueMin = 1;
					f_cmd.ValueMax = 64;
					// The label strips both " №" and "/ЦКУ" from the address name before appending
					// it.
					f_cmd.Text = "      Номер тестовой команды для " + DevUtils.Addr2String(d).Replace(" №", "").Replace("/ЦКУ", "");
					f_cmd.Args.Add(d);
					f_cmd.ReadFunc = TestCmd_Read;
					f_cmd.WriteFunc = TestCmd_Write;
					grp_loop.Fields.Add(f_cmd);
				}

				// The loop-test period is in minutes and limited to 3..65535, matching the ushort
				// that PeriodM_Write stores.
				ushort _min = 3;
				ushort _max = 65535;
				FieldControlArrayNum f_period_m = new FieldControlArrayNum();
				f_period_m.SingleMode = true;
				f_period_m.ValueMin = _min;
				f_period_m.ValueMax = _max;
				f_period_m.Text = "      Период тестирования, мин";
				f_period_m.ReadFunc = PeriodM_Read;
				f_period_m.WriteFunc = PeriodM_Write;
				grp_loop.Fields.Add(f_period_m);
			}

			//Квитирование предупреждений и неисправностей
			FieldControlGrp grp_alarm = new FieldControlGrp();
			grp_alarm.Text = "   Настройка квитирования предупреждений и неисправностей";
			grp_alarm.Font = new Font(grp_alarm.Font, FontStyle.Bold);
			grp_common.Fields.Add(grp_alarm);
			{
				FieldControlArrayCombo f_switch_sac2 = new FieldControlArrayCombo();
				f_switch_sac2.SingleMode = true;
				f_switch_sac2.Text = "      Тип ключа переключателя режима управления SAC2";
				f_switch_sac2.Items.AddRange(new string[2] { "Без фиксации", "С фиксацией" });
				f_switch_sac2.ReadFunc = SAC2_Read;
				f_switch_sac2.WriteFunc = SAC2_Write;
				grp_alarm.Fields.Add(f_switch_sac2);
			}
			{
				FieldControlCombo f_global_fault = new FieldControlCombo();
				f_global_fault.Text = "      Способ сброса сигнализации \"Неисправность устройства\"";
				f_global_fault.Items.AddRange(new string[2] { "Ручной", "Автоматический" });
				// Each of the three reset-mode combos passes its own bit of GLOBAL_ALRM_SETT in
				// Args[0], so GlobalAlarm_Read and GlobalAlarm_Write serve all three. Index 0
				// means the bit is clear and index 1 means it is set.
				f_global_fault.Args.Add(Device_t.enumBITS_GlobalAlarmSett.ALL_DEV_FAULTS_WITHOUT_CHECK_BACK_BIT);
				f_global_fault.ReadFunc = GlobalAlarm_Read;
				f_global_fault.WriteFunc = GlobalAlarm_Write;
				grp_alarm.Fields.Add(f_global_fault);
			}
			{
				FieldControlCombo f_global_warning = new FieldControlCombo();
				f_global_warning.Text = "      Способ сброса сигнализации \"Предупреждение\"";
				f_global_warning.Items.AddRange(new string[2] { "Ручной", "Автоматический" });
				f_global_warning.Args.Add(Device_t.enumBITS_GlobalAlarmSett.ALL_WARNINGS_WITHOUT_CHECK_BACK_BIT);
				f_global_warning.ReadFunc = GlobalAlarm_Read;
				f_global_warning.WriteFunc = GlobalAlarm_Write;
				grp_alarm.Fields.Add(f_global_warning);
			}
			{
				FieldControlCombo f_ch_fault = new FieldControlCombo();
				f_ch_fault.Text = "      Способ сброса сигнализации \"Неисправность канала\"";
				f_ch_fault.Items.AddRange(new string[2] { "Ручной", "Автоматический" });
				f_ch_fault.Args.Add(Device_t.enumBITS_GlobalAlarmSett.ALL_CH_FAULTS_WITHOUT_CHCK_BCK_BIT);
				f_ch_fault.ReadFunc = GlobalAlarm_Read;
				f_ch_fault.WriteFunc = GlobalAlarm_Write;
				grp_alarm.Fields.Add(f_ch_fault);
			}
			{
				FieldControlArrayCombo f_lock = new FieldControlArrayCombo();
				f_lock.SingleMode = true;
				f_lock.Text = "      Снятие блокировки после исчезновения аппаратной неисправности";
				f_lock.Items.AddRange(new string[2] { "Ручной", "Автоматический" });
				// Locking_Read yields two entries per block, for bits 8 and 9 of GLOBAL_ALRM_SETT,
				// and Locking_Write consumes them in the same pairs.
				f_lock.ReadFunc = Locking_Read;
				f_lock.WriteFunc = Locking_Write;
				grp_alarm.Fields.Add(f_lock);
			}

			//Настройки доступа через сервисный порт
			FieldControlGrp grp_eth = new FieldControlGrp();
			grp_eth.Text = "   Настройки доступа через сервисный порт на ФПА";
			grp_eth.Font = new Font(grp_eth.Font, FontStyle.Bold);
			grp_common.Fields.Add(grp_eth);
			{//Настройка интегрированного коммуникационного модуля сервисного интерфейса
				FieldControlText f_ccm_ip = new FieldControlText();
				f_ccm_ip.Text = "      IP адрес";
				// Args[0] selects the Ethernet register. IP_Read and IP_Write use only that
				// element; the two IPAddress values after it are not read by them.
				f_ccm_ip.Args.AddRange(new object[3] { Device_t.enum_eth_comm_identity.IP, IPAddress.Parse("0.0.0.0"), IPAddress.Parse("255.255.255.255") });
				f_ccm_ip.ReadFunc = IP_Read;
				f_ccm_ip.WriteFunc = IP_Write;
				grp_eth.Fields.Add(f_ccm_ip);
			}//Настройка интегрированного коммуникационного модуля сервисного интерфейса
			{//Настройка интегрированного коммуникационного модуля сервисного интерфейса
				FieldControlText f_ccm_gtw = new FieldControlText();
				f_ccm_gtw.Text = "      Шлюз";
				f_ccm_gtw.Args.AddRange(new object[3] { Device_t.enum_eth_comm_identity.GW, IPAddress.Parse("0.0.0.0"), IPAddress.Parse("255.255.255.255") });
				f_ccm_gtw.ReadFunc = IP_Read;
				f_ccm_gtw.WriteFunc = IP_Write;
				grp_eth.Fields.Add(f_ccm_gtw);
			}//Настройка интегрированного коммуникационного модуля сервисного интерфейса
			{//Настройка интегрированного коммуникационного модуля сервисного интерфейса
				FieldControlText f_ccm_sn = new FieldControlText();
				f_ccm_sn.Text = "      Маска подсети";
				f_ccm_sn.Args.AddRange(new object[3] { Device_t.enum_eth_comm_identity.MASK, IPAddress.Parse("0.0.0.0"), IPAddress.Parse("255.255.255.255") });
				f_ccm_sn.ReadFunc = IP_Read;
				f_ccm_sn.WriteFunc = IP_Write;
				// Only the subnet mask gets a validation function, which accepts any text
				// IPAddress.TryParse can parse.
				f_ccm_sn.ValidationFunc = IP_Validation;
				grp_eth.Fields.Add(f_ccm_sn);
			}//Настройка интегрированного коммуникационного модуля сервисного интерфейса

			Read();
		}

		/// <summary>
		/// Handles Device.DataLoaded. Without a Good connection, every top-level field's
		/// AcceptChanges runs before the values are re-read; with a good connection only Read runs.
		/// </summary>
		public void Read_FileLoaded(Object sender, EventArgs e)
		{
			if (RequestManager_t.Instance.Connection != t_ConnectionStat.Good)
			{
				AcceptChanges();
			}

			Read();
		}

		/// <summary>
		/// Handles ScriptFinished and reacts only to the GetSettings script signature. As the
		/// comment below says, the event arrives on the caller's thread, so the refresh is pushed
		/// to the form's thread with a synchronous Invoke. If the panel has no parent form yet, or
		/// the form's handle is not created, the refresh is skipped.
		/// </summary>
		private void Read_OnSettingsReaded(Object sender, ValueEventArgs<Script> e)
		{
			if (e.Value.Signature == (uint)RequestManager_t.ScriptSignatures.GetSettings)
			{
				Form form = ControlUtils.GetParentForm(this);

				// Callback в том потоке, из которого оно вызывается, поэтому дополнительно отправляем запрос на перерисовку
				if (form != null && form.IsHandleCreated)
				{
					form.Invoke(new MethodInvoker(delegate
					{
						this.AcceptChanges();
						Read();
					}));
				}
			}
		}

		/// <summary>
		/// Calls AcceptChanges on the top-level fields only, which are the group controls added in
		/// Refill. Nested fields are reached only if a group passes the call on.
		/// </summary>
		public void AcceptChanges()
		{
			foreach (IFieldControl field in Fields)
			{
				field.AcceptChanges();
			}
		}

		/// <summary>
		/// Flattens ANTIBOUNCE_PERIOD from every typed block with settings into one value list,
		/// plus two outputs: per-element labels and a per-block element count. A block's array is
		/// either flat ushort values or one ushort[] per channel. In the channel case the numbering
		/// continues across channels, and the count is channels times the length of the first
		/// channel. For example, two channels of four inputs give labels №1..№8 and a count of 8.
		/// Blocks whose type is NO_TYPE or that have no settings are skipped.
		/// </summary>
		private decimal[] AntibouncePeriod_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<decimal> vallist = new List<decimal>();
			List<string> addrlist = new List<string>();
			List<int> chanlist = new List<int>();

			foreach (byte addr in actaddr)
			{
				byte grpnum = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
				t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

				if ((grpnum != (byte)t_cbnt_ntwrk_dev_type.NO_TYPE) && settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array period_val = setting.GetSettingsArray(Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD, -1, -1);

					if (period_val != null)
					{
						// The first element decides the layout. A non-array element means a flat
						// list; anything else is treated as an array of per-channel ushort arrays.
						if (period_val.Length > 0 && !period_val.GetValue(0).GetType().IsArray)
						{
							for (int ibit = 0; ibit < period_val.Length; ibit++)
							{
								addrlist.Add(DevUtils.Addr2String(addr).Replace(" №", "") + " №" + (ibit + 1).ToString());

								ushort val = (ushort)period_val.GetValue(ibit);
								vallist.Add(val);
							}
							chanlist.Add(period_val.Length);
						}
						else
						{
							int num = 0;
							int total = period_val.Length * ((Array)period_val.GetValue(0)).Length;
							for (int cc = 0; cc < period_val.Length; cc++)
							{
								ushort[] chan_val = (ushort[])period_val.GetValue(cc);
								for (int ibit = 0; ibit < chan_val.Length; ibit++)
								{
									addrlist.Add(DevUtils.Addr2String(addr).Replace(" №", "") + " №" + (num + 1).ToString());
									vallist.Add(chan_val[ibit]);
									num++;
								}
							}
							chanlist.Add(total);
						}
					}
				}
			}

			// output[0] holds the labels and output[1] the per-block counts. success is false when
			// no block contributed a value.
			output = new object[] { addrlist.ToArray(), chanlist.ToArray() };
			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Writes input back in the same block and element order that AntibouncePeriod_Read
		/// produced, advancing inx across blocks. Elements left over after input runs out keep
		/// their current values.
		/// </summary>
		private void AntibouncePeriod_Write(decimal[] input, object[] args, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			int inx = 0;
			DeviceSettingsDict settings = Device.GetActualSettings();

			foreach (byte addr in actaddr)
			{
				byte grpnum = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
				t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

				if ((grpnum != (byte)t_cbnt_ntwrk_dev_type.NO_TYPE) && settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array period_val = setting.GetSettingsArray(Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD, -1, -1);

					if (period_val != null)
					{
						if (period_val.Length > 0 && !period_val.GetValue(0).GetType().IsArray)
						{
							// The array returned by GetSettingsArray is cast and modified in
							// place, then handed back through SetSettingsValueFromObject below.
							ushort[] flat_val = (ushort[])period_val;
							for (int ibit = 0; ibit < period_val.Length; ibit++)
							{
								if (inx < input.Length)
								{
									ushort val = (ushort)input[inx];
									flat_val[ibit] = val;
									inx++;
								}
							}
						}
						else
						{
							for (int cc = 0; cc < period_val.Length; cc++)
							{
								ushort[] chan_val = (ushort[])period_val.GetValue(cc);
								for (int ibit = 0; ibit < chan_val.Length; ibit++)
								{
									if (inx < input.Length)
									{
										ushort val = (ushort)input[inx];
										chan_val[ibit] = val;
										inx++;
									}
								}
								// Puts each modified channel array back into the outer array
								// before the whole structure is written at the end.
								period_val.SetValue(chan_val, cc);
							}
						}
						setting.SetSettingsValueFromObject(period_val, Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD, -1, -1);
					}
				}
			}
		}

		/// <summary>
		/// Same flattening as AntibouncePeriod_Read, applied to RELAY_ON_DELAY_MS_0. The num &lt;
		/// total guard limits the channel case to channels times the length of the first channel.
		/// </summary>
		private decimal[] RelayOnDelayArr_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<decimal> vallist = new List<decimal>();
			List<string> addrlist = new List<string>();
			List<int> chanlist = new List<int>();

			foreach (byte addr in actaddr)
			{
				byte grpnum = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
				t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

				if ((grpnum != (byte)t_cbnt_ntwrk_dev_type.NO_TYPE) && settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array relay_val = setting.GetSettingsArray(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, -1);

					if (relay_val != null)
					{
						if (relay_val.Length > 0 && !relay_val.GetValue(0).GetType().IsArray)
						{
							for (int ibit = 0; ibit < relay_val.Length; ibit++)
							{
								addrlist.Add(DevUtils.Addr2String(addr).Replace(" №", "") + " №" + (ibit + 1).ToString());

								ushort val = (ushort)relay_val.GetValue(ibit);
								vallist.Add(val);
							}
							chanlist.Add(relay_val.Length);
						}
						else
						{
							int num = 0;
							int total = relay_val.Length * ((Array)relay_val.GetValue(0)).Length;
							for (int cc = 0; cc < relay_val.Length; cc++)
							{
								ushort[] chan_val = (ushort[])relay_val.GetValue(cc);
								for (int ibit = 0; ibit < chan_val.Length; ibit++)
								{
									if (num < total)
									{
										addrlist.Add(DevUtils.Addr2String(addr).Replace(" №", "") + " №" + (num + 1).ToString());
										vallist.Add(chan_val[ibit]);
										num++;
									}
								}
							}
							chanlist.Add(total);
						}
					}
				}
			}
			output = new object[] { addrlist.ToArray(), chanlist.ToArray() };
			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Consumes input in the order RelayOnDelayArr_Read produced it. The flat case overwrites
		/// the existing array, so elements beyond the input keep their old values. The channel case
		/// builds a fresh ushort[chanCount][bitCount] sized from the first channel, so any element
		/// without input is written as 0.
		/// </summary>
		private void RelayOnDelayArr_Write(decimal[] input, object[] args, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			int inx = 0;
			DeviceSettingsDict settings = Device.GetActualSettings();

			foreach (byte addr in actaddr)
			{
				byte grpnum = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
				t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

				if ((grpnum != (byte)t_cbnt_ntwrk_dev_type.NO_TYPE) && settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array relay_val = setting.GetSettingsArray(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, -1);

					if (relay_val != null)
					{
						if (relay_val.Length > 0 && !relay_val.GetValue(0).GetType().IsArray)
						{
							ushort[] flat_val = (ushort[])relay_val;
							for (int ibit = 0; ibit < flat_val.Length; ibit++)
							{
								if (inx < input.Length)
								{
									ushort val = (ushort)input[inx];
									flat_val[ibit] = val;
									inx++;
								}
							}
							setting.SetSettingsValueFromObject(flat_val, Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, -1);
						}
						else
						{
							int chanCount = relay_val.Length;
							int bitCount = ((Array)relay_val.GetValue(0)).Length;
							ushort[][] new_val = new ushort[chanCount][];
							for (int cc = 0; cc < chanCount; cc++)
							{
								new_val[cc] = new ushort[bitCount];
								for (int ibit = 0; ibit < bitCount; ibit++)
								{
									if (inx < input.Length)
									{
										ushort val = (ushort)input[inx];
										new_val[cc][ibit] = val;
										inx++;
									}
								}
							}
							setting.SetSettingsValueFromObject(new_val, Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, -1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads RELAY_OFF_DELAY_MS_0 with the same layout handling, labels and per-block counts as
		/// RelayOnDelayArr_Read.
		/// </summary>
		private decimal[] RelayOffDelayArr_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<decimal> vallist = new List<decimal>();
			List<string> addrlist = new List<string>();
			List<int> chanlist = new List<int>();

			foreach (byte addr in actaddr)
			{
				byte grpnum = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
				t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

				if ((grpnum != (byte)t_cbnt_ntwrk_dev_type.NO_TYPE) && settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array relay_val = setting.GetSettingsArray(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0, -1, -1);

					if (relay_val != null)
					{
						if (relay_val.Length > 0 && !relay_val.GetValue(0).GetType().IsArray)
						{
							for (int ibit = 0; ibit < relay_val.Length; ibit++)
							{
								addrlist.Add(DevUtils.Addr2String(addr).Replace(" №", "") + " №" + (ibit + 1).ToString());

								ushort val = (ushort)relay_val.GetValue(ibit);
								vallist.Add(val);
							}
							chanlist.Add(relay_val.Length);
						}
						else
						{
							int num = 0;
							int total = relay_val.Length * ((Array)relay_val.GetValue(0)).Length;
							for (int cc = 0; cc < relay_val.Length; cc++)
							{
								ushort[] chan_val = (ushort[])relay_val.GetValue(cc);
								for (int ibit = 0; ibit < chan_val.Length; ibit++)
								{
									if (num < total)
									{
										addrlist.Add(DevUtils.Addr2String(addr).Replace(" №", "") + " №" + (num + 1).ToString());
										vallist.Add(chan_val[ibit]);
										num++;
									}
								}
							}
							chanlist.Add(total);
						}
					}
				}
			}
			output = new object[] { addrlist.ToArray(), chanlist.ToArray() };
			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Writes RELAY_OFF_DELAY_MS_0 in the same way as RelayOnDelayArr_Write, including
		/// zero-filling uncovered elements in the per-channel case.
		/// </summary>
		private void RelayOffDelayArr_Write(decimal[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<byte> actaddr = Device.GetActualAddrs();
			int inx = 0;

			foreach (byte addr in actaddr)
			{
				byte grpnum = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
				t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

				if ((grpnum != (byte)t_cbnt_ntwrk_dev_type.NO_TYPE) && settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array relay_val =
						setting.GetSettingsArray(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0,
							-1, -1);

					if (relay_val != null)
					{
						if (relay_val.Length > 0 && !relay_val.GetValue(0).GetType().IsArray)
						{
							ushort[] flat_val = (ushort[])relay_val;
							for (int ibit = 0; ibit < flat_val.Length; ibit++)
							{
								if (inx < input.Length)
								{
									ushort val = (ushort)input[inx];
									flat_val[ibit] = val;
									inx++;
								}
							}
							setting.SetSettingsValueFromObject(flat_val, Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0, -1, -1);
						}
						else
						{
							int chanCount = relay_val.Length;
							int bitCount = ((Array)relay_val.GetValue(0)).Length;
							ushort[][] new_val = new ushort[chanCount][];
							for (int cc = 0; cc < chanCount; cc++)
							{
								new_val[cc] = new ushort[bitCount];
								for (int ibit = 0; ibit < bitCount; ibit++)
								{
									if (inx < input.Length)
									{
										ushort val = (ushort)input[inx];
										new_val[cc][ibit] = val;
										inx++;
									}
								}
							}
							setting.SetSettingsValueFromObject(new_val, Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0, -1, -1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the low nibble of every TX_COM_FLAGS_DRTN byte from each block that has
		/// settings, with no device-type filter. For example, 0x35 gives 5, which is used as the
		/// combo index.
		/// </summary>
		private int[] DurationTN_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<int> vallist = new List<int>();

			foreach (byte addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array duration =
						setting.GetSettingsArray(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);

					if (duration != null)
					{
						for (int dd = 0; dd < duration.Length; dd++)
						{
							vallist.Add((byte)duration.GetValue(dd) & 0b1111);
						}
					}
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Keeps the upper nibble of each byte and ORs in the chosen index, so the index must fit
		/// in four bits. For example, old 0x35 and input 2 give 0x30 | 2 = 0x32.
		/// </summary>
		private void DurationTN_Write(int[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inx = 0;

			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					byte[] duration =
						(byte[])setting.GetSettingsArray(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);

					if (duration != null)
					{
						for (int dd = 0; dd < duration.Length; dd++)
						{
							if (inx < input.Length)
							{
								byte val = (byte)input[inx];
								val = (byte)((duration[dd] & 0b11110000) | val);
								duration[dd] = val;
								inx++;
							}
						}
						setting.SetSettingsValueFromObject(duration, Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);
					}
				}
			}
		}

		/// <summary>
		/// Returns bit 5 of each TX_COM_FLAGS_DRTN byte. The shift binds tighter than &amp;, so
		/// 0x20 gives (0x20 &gt;&gt; 5) &amp; 1 = 1.
		/// </summary>
		private int[] CommandLong_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<int> vallist = new List<int>();

			foreach (byte addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array durationreg =
						setting.GetSettingsArray(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);

					if (durationreg != null)
					{
						for (int dd = 0; dd < durationreg.Length; dd++)
						{
							vallist.Add((byte)durationreg.GetValue(dd) >> 5 & 1);
						}
					}
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Input 1 sets bit 5 and input 0 clears it; the other bits of the byte are left as they
		/// were.
		/// </summary>
		private void CommandLong_Write(int[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inx = 0;

			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					byte[] durationreg =
						(byte[])setting.GetSettingsArray(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);

					if (durationreg != null)
					{
						for (int dd = 0; dd < durationreg.Length; dd++)
						{
							if (inx < input.Length)
							{
								byte val = (byte)input[inx];
								if (val == 0x1)
								{
									val = (byte)(durationreg[dd] | 1 << 5);
								}
								else if (val == 0x0)
								{
									val = (byte)(durationreg[dd] & ~(1 << 5));
								}
								durationreg[dd] = val;
								inx++;
							}
						}
						setting.SetSettingsValueFromObject(durationreg, Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);
					}
				}
			}
		}

		/// <summary>
		/// Maps the low three bits of RX_TX_MODE_KEY to a combo index, one entry per block: 1→0,
		/// 2→1, 6→2, any other code→-1. For example, 0x0E masks to 6 and gives index 2.
		/// </summary>
		private int[] TmMode_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<int> vallist = new List<int>();

			foreach (byte addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsByte(out byte byteVal, Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1))
				{
					byteVal &= 0b111;
					int val = -1;
					if (byteVal == 1)
					{
						val = 0;
					}
					else if (byteVal == 2)
					{
						val = 1;
					}
					else if (byteVal == 6)
					{
						val = 2;
					}
					vallist.Add(val);
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// inxArr holds one index per qualifying block, in the order TmMode_Read produced. The low
		/// three bits are cleared and replaced with the code for the index, and the upper five bits
		/// are kept. For example, old 0xF9 with index 1 gives 0xF8 | 0b010 = 0xFA.
		/// </summary>
		private void TmMode_Write(int[] inxArr, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inxCount = 0;

			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsByte(out byte byteVal, Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1))
				{
					byte pwrbit = 0;
					if (inxArr[inxCount] == 0)
					{
						pwrbit = 0b001;
					}
					else if (inxArr[inxCount] == 1)
					{
						pwrbit = 0b010;
					}
					else if (inxArr[inxCount] == 2)
					{
						pwrbit = 0b110;
					}

					byteVal = (byte)(byteVal & 0b11111000); //сброс ТМ из insert
					byteVal |= pwrbit; //Установка ТМ из insert

					setting.SetSettingsValueFromObject(byteVal, Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1);
					inxCount++;
				}
			}
		}

		/// <summary>
		/// Returns 1 when bit 4 of a TX_COM_FLAGS_DRTN byte is clear and 0 when it is set, matching
		/// the item order "A", "Б".
		/// </summary>
		private int[] CommandTypeAB_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<int> vallist = new List<int>();

			foreach (byte addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array durationreg =
						setting.GetSettingsArray(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);

					if (durationreg != null)
					{
						for (int dd = 0; dd < durationreg.Length; dd++)
						{
							vallist.Add((((byte)durationreg.GetValue(dd) & (1 << 4)) == 0) ? 1 : 0);
						}
					}
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Index 0 sets bit 4 and index 1 clears it, the inverse of the usual bit sense, so the
		/// result round-trips through CommandTypeAB_Read.
		/// </summary>
		private void CommandTypeAB_Write(int[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inx = 0;

			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					Array durationreg =
						setting.GetSettingsArray(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);

					if (durationreg != null)
					{
						for (int dd = 0; dd < durationreg.Length; dd++)
						{
							if (inx < input.Length)
							{
								byte val = (byte)input[inx];
								if (val == 0x0)
								{
									val = (byte)((byte)durationreg.GetValue(dd) | 1 << 4);
								}
								else if (val == 0x1)
								{
									val = (byte)((byte)durationreg.GetValue(dd) & ~(1 << 4));
								}
								durationreg.SetValue(val, dd);
								inx++;
							}
						}
						setting.SetSettingsValueFromObject(durationreg, Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);
					}
				}
			}
		}

		/// <summary>
		/// Collects GUARD_MARGIN_WARN from each block where TryGetSettingsByte succeeds, one entry
		/// per such block.
		/// </summary>
		private decimal[] MarginWarn_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<decimal> vallist = new List<decimal>();

			foreach (byte addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsByte(out byte strVal, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1))
				{
					vallist.Add(strVal);
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Skips blocks where ExistSettingsField is false, so the running index stays aligned with
		/// the entries MarginWarn_Read returned for the same blocks.
		/// </summary>
		private void MarginWarn_Write(decimal[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inx = 0;

			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) && setting.ExistSettingsField(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1))
				{
					byte val = (byte)input[inx];
					setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1);
					inx++;
				}
			}
		}
		/// <summary>
		/// Shows the field only if at least one actual block reports MODE as "ПРМ" or "ПРД/ПРМ".
		/// With no such block, or no blocks at all, the field stays hidden. The enabled flag is
		/// left untouched.
		/// </summary>
		private void MarginWarn_React(IFieldControl f, ref bool visible, ref bool enabled)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			Device_t.enum_rxtx_hf_settings_identity ids = (Device_t.enum_rxtx_hf_settings_identity)f.Args[0];

			visible = false;
			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting))
				{
					IdentityStruct id = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.MODE, -1, -1);
					if (setting.ExistSettingsField(id))
					{
						string txt = setting.GetStringForEnum(id);
						if ((txt == "ПРМ") || (txt == "ПРД/ПРМ"))
						{
							visible = true;
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// Collects GUARD_MARGIN_FAULT per block that has it, in the same way MarginWarn_Read
		/// handles its register.
		/// </summary>
		private decimal[] MarginFault_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<decimal> vallist = new List<decimal>();

			foreach (byte addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsByte(out byte strVal, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1))
				{
					vallist.Add(strVal);
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Writes one value per block that has GUARD_MARGIN_FAULT, consuming input in the same
		/// block order.
		/// </summary>
		private void MarginFault_Write(decimal[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inx = 0;

			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) && setting.ExistSettingsField(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1))
				{
					byte val = (byte)input[inx];
					setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1);
					inx++;
				}
			}
		}

		/// <summary>
		/// Collects SNR_THRESHOLD per block that has it, one value per block.
		/// </summary>
		private decimal[] SnrThreshold_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			List<decimal> vallist = new List<decimal>();

			foreach (byte addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsByte(out byte strVal, Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1))
				{
					vallist.Add(strVal);
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Writes one value per block that has SNR_THRESHOLD, in address order, so the input must
		/// match what SnrThreshold_Read returned.
		/// </summary>
		private void SnrThreshold_Write(decimal[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inx = 0;

			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) && setting.ExistSettingsField(Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1))
				{
					byte val = (byte)input[inx];
					setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1);
					inx++;
				}
			}
		}

		/// <summary>
		/// Reads TX_ADD for the channel in args[1] of the block in args[0]. When the block has no
		/// settings, it returns 0 with success false.
		/// </summary>
		private decimal TxAddr_Read(object[] args, ref bool success, ref object[] output)
		{
			byte dev = (byte)args[0];
			int inx = (int)args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();

			success = settings.TryGetValue(dev, out BlockSettingsAbstract setting);

			byte val = 0;
			if (success)
			{
				val = (byte)setting.GetSettingsByte(Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, inx, 0);
			}

			return val;
		}
		/// <summary>
		/// Converts the decimal to byte and stores it as TX_ADD for the channel; nothing happens if
		/// the block has no settings.
		/// </summary>
		private void TxAddr_Write(decimal input, object[] args, ref object[] output)
		{
			byte dev = (byte)args[0];
			int inx = (int)args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();

			bool success = settings.TryGetValue(dev, out BlockSettingsAbstract setting);

			byte val = (byte)input;
			if (success)
			{
				setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, inx, 0);
			}
		}
		/// <summary>
		/// Sets this address field's range, enabled state and visibility from the channel's
		/// CHN_PROTO enum text. A missing block leaves the protocol empty, which hides the field.
		/// </summary>
		private void TxAddr_React(IFieldControl f, ref bool visible, ref bool enabled)
		{
			byte addr = (byte)f.Args[0];
			int num = (int)f.Args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();
			settings.TryGetValue(addr, out BlockSettingsAbstract setting);
			IdentityStruct proto_id = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, num, 0);
			string protocol = "";
			if (setting != null)
			{
				protocol = setting.GetStringForEnum(proto_id);
			}

			// The synchronous protocol, or the mixed protocol on the second channel (num == 1),
			// limits the address to 1..9; every other protocol allows 1..255.
			if (protocol == "СИНХРОННЫЙ(Е1/С37.94)" || (protocol == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && num == 1))
			{
				((FieldControlUDNum)f).ValueMax = 9;
				((FieldControlUDNum)f).ValueMin = 1;
			}
			else
			{
				((FieldControlUDNum)f).ValueMax = 255;
				((FieldControlUDNum)f).ValueMin = 1;
			}

			// Disables the field for the fiber protocol and for the first channel of the mixed
			// protocol. The flag is only ever set to false here and never back to true.
			if (protocol == "КЕДР1ВОЛС" || (protocol == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && num == 0))
			{
				enabled = false;
			}

			visible = protocol != "" && protocol != "КЕДР1ВОЛС";
		}
		/// <summary>
		/// Reads TX_ADD_OPPOSITE for the channel. success is false and the result is 0 if either
		/// the block or the field is missing.
		/// </summary>
		private decimal TxAddrOppose_Read(object[] args, ref bool success, ref object[] output)
		{
			byte dev = (byte)args[0];
			int inx = (int)args[1];
			DeviceSettingsDict devsetts = Device.GetActualSettings();

			success = devsetts.TryGetValue(dev, out BlockSettingsAbstract setting);
			byte val = 0;
			if (success)
			{
				success = setting.TryGetSettingsByte(out val, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, inx, 0);
			}
			return (decimal)val;
		}
		/// <summary>
		/// Stores the decimal as a byte in TX_ADD_OPPOSITE for the channel when the block has
		/// settings.
		/// </summary>
		private void TxAddrOppose_Write(decimal input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			byte dev = (byte)args[0];
			int inx = (int)args[1];

			if (settings.TryGetValue(dev, out BlockSettingsAbstract setting))
			{
				byte val = (byte)input;
				setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, inx, 0);
			}
		}
		/// <summary>
		/// Same range and visibility rules as TxAddr_React, but this field is never disabled.
		/// </summary>
		private void TxAddrOppose_React(IFieldControl f, ref bool visible, ref bool enabled)
		{
			byte addr = (byte)f.Args[0];
			int num = (int)f.Args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();
			settings.TryGetValue(addr, out BlockSettingsAbstract setting);
			IdentityStruct proto_id = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, num, 0);
			string protocol = "";
			if (setting != null)
			{
				protocol = setting.GetStringForEnum(proto_id);
			}

			if (protocol == "СИНХРОННЫЙ(Е1/С37.94)" || (protocol == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && num == 1))
			{
				((FieldControlUDNum)f).ValueMax = 9;
				((FieldControlUDNum)f).ValueMin = 1;
			}
			else
			{
				((FieldControlUDNum)f).ValueMax = 255;
				((FieldControlUDNum)f).ValueMin = 1;
			}

			visible = (protocol != "") && (protocol != "КЕДР1ВОЛС");
		}

		/// <summary>
		/// Decodes COM_DRTN for one channel into one 2-bit code per command, used as an index into
		/// STR_DGTL_RX_COM_DRTN_ARR. Bit 0 of command k comes from word 0 and bit 1 from word 1;
		/// commands 32..63 use words 2 and 3. A firmware version string containing "2.9.17" limits
		/// decoding to 32 commands.
		/// </summary>
		private static int[] ComDur_Read(object[] args, ref bool success, ref object[] output)
		{
			byte dev = (byte)args[0];
			int inx = (int)args[1];

			DeviceSettingsDict devsetts = Device_t.Instance.GetActualSettings();

			success = devsetts.TryGetValue(dev, out BlockSettingsAbstract setting);
			List<int> vallist = new List<int>();
			if (success)
			{
				int bitCount = 0;
				if (Device_t.Instance.GetFirmwareVerString(dev).Contains("2.9.17"))
				{//Для старой прошивки 2.9.17 при описании регистра с длинной посылки не был применен BitMask
					bitCount = 32;
				}
				else
				{
					bitCount = 64;
				}

				uint[] val = (uint[])setting.GetSettingsArrayUInt32(Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, inx, -1);

				if (val != null)
				{
					for (int ibit = 0; ibit < bitCount; ibit++)
					{
						int bitnum = ibit;
						// Worked example for command 35: bitnum becomes 3 and the words become 2
						// and 3. If bit 3 is set in val[2] and clear in val[3], the code is 1.
						int index1 = 0, index2 = 1;
						if (bitnum >= 32)
						{
							index1 += 2;
							index2 += 2;
							bitnum -= 32;
						}

						byte bit0 = (byte)((((val[index1] & (1UL << bitnum)) > 0) ? 1 : 0));
						byte bit1 = (byte)((((val[index2] & (1UL << bitnum)) > 0) ? 1 : 0) << 1);
						int bit = bit1 | bit0;
						vallist.Add(bit);
					}
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Rebuilds COM_DRTN from the per-command codes and then writes a CRC16 of the new words.
		/// input must hold at least bitCount entries.
		/// </summary>
		private static void ComDur_Write(int[] input, object[] args, ref object[] output)
		{
			byte dev = (byte)args[0];
			int inx = (int)args[1];
			DeviceSettingsDict setts = Device_t.Instance.GetActualSettings();
			bool success = setts.TryGetValue(dev, out BlockSettingsAbstract setting);

			int inxTmp = 0;
			uint[] val = null;
			int bitCount = 0;
			if (Device_t.Instance.GetFirmwareVerString(dev).Contains("2.9.17"))
			{//Для старой прошивки 2.9.17 при описании регистра с длинной посылки не был применен BitMask
				bitCount = 32;
			}
			else
			{
				bitCount = 64;
			}

			if (success && setting.TryGetSettingsArrayUInt32(out val, Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, inx, -1))
			{
				ushort sum = 0x0000;
				// Starts from a zeroed array of the same length, so every bit not covered by
				// bitCount, such as words 2 and 3 under 32-bit firmware, is written as 0.
				val = new uint[val.Length];
				for (int ibit = 0; ibit < bitCount; ibit++)
				{
					int bitnum = ibit;
					int index1 = 0, index2 = 1;
					if (bitnum >= 32)
					{
						index1 += 2;
						index2 += 2;
						bitnum -= 32;
					}

					int tmpBit = input[ibit + inxTmp];
					byte bit0 = (byte)(tmpBit & 0b00000001);
					byte bit1 = (byte)((tmpBit & 0b00000010) >> 1);

					val[index1] = (val[index1] | ((uint)bit0 << bitnum));
					val[index2] = (val[index2] | ((uint)bit1 << bitnum));

					int offset = 0;
					byte[] new_arr;
					// Serialises all words with BitConverter byte order into one buffer for the
					// CRC. This is repeated on every pass, so the final sum covers the fully
					// assembled array.
					byte[] crc16_arr = new byte[val.Length * sizeof(uint)];
					for (int i = 0; i < val.Length; i++)
					{
						new_arr = BitConverter.GetBytes(val[i]);
						new_arr.CopyTo(crc16_arr, offset);
						offset += new_arr.Length;
					}

					sum = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(crc16_arr, crc16_arr.Length);
				}
				// inxTmp stays 0 throughout the loop above, so input is read from index 0.
				inxTmp += bitCount;

				// The words are stored first and their CRC second, into COM_DRTN_CRC, for the same
				// channel.
				setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, inx, -1);

				setting.SetSettingsValueFromObject(sum, Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN_CRC, inx, -1);
			}
		}

		/// <summary>
		/// Expands the 64-bit mask identified by args[1] into 64 entries of 0 or 1, where entry k
		/// is bit k. If the block or the field is missing, it still returns 64 zeros, with success
		/// false.
		/// </summary>
		private int[] OwnUse_Read(object[] args, ref bool success, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			success = settings.TryGetValue((byte)args[0], out BlockSettingsAbstract setting);
			IdentityStruct ident = (IdentityStruct)args[1];

			ulong o_mask = 0;

			if (success)
			{
				success = setting.TryGetSettingsUInt64(ident, out o_mask);
			}
			int[] list = new int[64];
			if (success)
			{
				for (int cc = 0; cc < list.Length; cc++)
				{
					list[cc] = ((o_mask & (1UL << cc)) != 0) ? 1 : 0;
				}
			}
			return list;
		}
		/// <summary>
		/// Sets bit k for every entry greater than 0 and stores the resulting ulong under the same
		/// identity.
		/// </summary>
		private void OwnUse_Write(int[] arr, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();

			bool success = settings.TryGetValue((byte)args[0], out BlockSettingsAbstract setting);
			IdentityStruct ident = (IdentityStruct)args[1];

			if (success)
			{
				ulong val = 0;
				for (int cc = 0; cc < arr.Length; cc++)
				{
					if (arr[cc] > 0)
					{
						val |= (1UL << cc);
					}
				}
				setting.SetSettingsValueFromObject(ident, val);
			}
		}

		/// <summary>
		/// Returns the low nibble of RELAYING_DIR as the combo index (0 = none, 1 or 2 = digital
		/// channel), or -1 if the block or the field is missing.
		/// </summary>
		private int TranslDir_Read(object[] args, ref bool success, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			success = settings.TryGetValue((byte)args[0], out BlockSettingsAbstract setting);
			int num = (int)args[1];

			byte val = 0;
			if (success)
			{
				success = setting.TryGetSettingsByte(out val, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, num, -1);
			}

			int o_val = -1;
			if (success)
			{
				val &= 0b1111;
				o_val = (int)val;
			}
			return o_val;
		}
		/// <summary>
		/// Keeps flag bits 7 and 6 and replaces bits 0..5 with the selected index. For example, old
		/// 0xC1 with index 2 gives 0xC0 | 2 = 0xC2.
		/// </summary>
		private void TranslDir_Write(int inx, object[] args, ref object[] output)
		{
			DeviceSettingsDict settass = Device.GetActualSettings();
			byte addr = (byte)args[0];
			if (settass.TryGetValue(addr, out BlockSettingsAbstract setting))
			{
				int ifield = (int)args[1];
				byte val = 0;
				if (setting.TryGetSettingsByte(out val, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, ifield, -1))
				{
					val = (byte)((val & 0b10000000) | (val & 0b01000000) | inx);//Не меняем флаги, меняем направление
					setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, ifield, -1);
				}
			}
		}
		/// <summary>
		/// Runs as the direction combo's BeforeWrite handler. Switching to index 0 saves the
		/// current mask, direction and shift under keys built from the block number and channel,
		/// saves the config, and zeroes each of the three that is nonzero. Switching from index 0
		/// to another index restores all three, and any value that fails to read or parse becomes
		/// 0. A change between 1 and 2 does nothing here.
		/// </summary>
		private void TranslDir_OnWriting(Object sender, ChangedResultEventArgs<int> e)
		{
			FieldControlCombo fcc = (FieldControlCombo)sender;

			byte addr = (byte)fcc.Args[0];
			int num = (int)fcc.Args[1];
			byte num_b = Device_t.GetBlockNum_b(addr);

			DeviceSettingsDict setts = Device.GetActualSettings();
			if (setts.TryGetValue(addr, out BlockSettingsAbstract setting))
			{
				ulong mask = setting.GetSettingsUInt64(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, num, 0);
				byte dir = setting.GetSettingsByte(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, num, -1);
				sbyte shift = setting.GetSettingsSByte(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, num, 0);

				int newInx = (int)e.New;
				int inx = (int)e.Old;
				if (newInx != inx)
				{
					if (newInx == 0)
					{
						// These keys must already exist in appSettings, because this branch
						// indexes them and sets Value without any guard.
						Config.AppSettings.Settings[string.Format("SavedRelayingMask_{0}_{1}", num_b, num)].Value = mask.ToString();
						Config.AppSettings.Settings[string.Format("SavedRelayingDir_{0}_{1}", num_b, num)].Value = dir.ToString();
						Config.AppSettings.Settings[string.Format("SavedRelayingShift_{0}_{1}", num_b, num)].Value = shift.ToString();
						Config.Save(System.Configuration.ConfigurationSaveMode.Modified);

						if (mask != 0)
						{
							setting.SetSettingsValueFromObject(0UL, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, num, 0);
						}

						if (dir != 0)
						{
							setting.SetSettingsValueFromObject((byte)0, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, num, -1);
						}

						if (shift != 0)
						{
							setting.SetSettingsValueFromObject((sbyte)0, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, num, 0);
						}
					}
					else if (inx == 0)
					{
						try
						{
							mask = ulong.Parse(Config.AppSettings.Settings[string.Format("SavedRelayingMask_{0}_{1}", num_b, num)].Value);
						}
						catch (Exception)
						{
							mask = 0;
						}
						try
						{
							dir = byte.Parse(Config.AppSettings.Settings[string.Format("SavedRelayingDir_{0}_{1}", num_b, num)].Value);
						}
						catch (Exception)
						{
							dir = 0;
						}
						try
						{
							shift = sbyte.Parse(Config.AppSettings.Settings[string.Format("SavedRelayingShift_{0}_{1}", num_b, num)].Value);
						}
						catch (Exception)
						{
							shift = 0;
						}

						setting.SetSettingsValueFromObject(mask, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, num, 0);
						setting.SetSettingsValueFromObject(dir, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, num, -1);
						setting.SetSettingsValueFromObject(shift, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, num, 0);
					}
				}
			}
		}

		/// <summary>
		/// Expands the 64-bit RELAYING_MASK of the channel into 64 entries of 0 or 1. The result is
		/// empty, with success false, when the block or the field is missing.
		/// </summary>
		private int[] RelMask_Read(object[] args, ref bool success, ref object[] output)
		{
			byte dev = (byte)args[0];
			int ch = (int)args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();
			success = settings.TryGetValue(dev, out BlockSettingsAbstract setting);

			int cnt = 64;//По умолчанию для работы через ВНА64
			ulong o_mask = 0;

			if (success)
			{
				success = setting.TryGetSettingsUInt64(out o_mask, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, ch, -1);
			}

			List<int> rtrnlst = new List<int>();
			if (success)
			{
				for (int cc = 0; cc < cnt; cc++)
				{
					int val = 0;
					if (((o_mask & (1UL << cc)) > 0))
					{
						val = 1;
					}
					rtrnlst.Add(val);
				}
			}

			success = rtrnlst.Count > 0;
			return rtrnlst.ToArray();
		}
		/// <summary>
		/// Only entries exactly equal to 1 set their bit; input is read even when the block is
		/// missing, but nothing is stored then.
		/// </summary>
		private void RelMask_Write(int[] input, object[] args, ref object[] output)
		{
			byte dev = (byte)args[0];
			int ch = (int)args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();
			bool success = settings.TryGetValue(dev, out BlockSettingsAbstract setting);

			ulong outRelMask = 0;

			for (int i = 0; i < input.Length; i++)
			{
				if (input[i] == 1)
				{
					outRelMask |= (ulong)((ulong)1 << i);
				}
			}

			if (success)
			{
				setting.SetSettingsValueFromObject(outRelMask, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, ch, -1);
			}
		}

		/// <summary>
		/// Stores a 0-based shift and shows a 1-based one, so a stored 0 reads as 1. A missing
		/// field also reads as 1, with success false.
		/// </summary>
		private decimal Relaying_Read(object[] args, ref bool success, ref object[] output)
		{
			byte dev = (byte)args[0];
			int ch = (int)args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();
			success = settings.TryGetValue(dev, out BlockSettingsAbstract setting);

			sbyte val = 0;
			if (success)
			{
				success = setting.TryGetSettingsSByte(out val, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, ch, 0);
			}
			return val + 1; //Конвертация номера канала для человека
		}
		/// <summary>
		/// Converts the displayed 1..64 back to a stored shift of 0..63.
		/// </summary>
		private void Relaying_Write(decimal input, object[] args, ref object[] output)
		{
			byte dev = (byte)args[0];
			int ch = (int)args[1];
			DeviceSettingsDict settings = Device.GetActualSettings();
			bool success = settings.TryGetValue(dev, out BlockSettingsAbstract setting);
			sbyte val = (sbyte)(input - 1); //Конвертация номера канала для процессора

			if (success)
			{
				setting.SetSettingsValueFromObject(val, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, ch, 0);
			}
		}
		/// <summary>
		/// Finds the direction combo with the same cc + (block - 52) * 2 index used in Refill, and
		/// shows the shift only for a direction other than empty or "НЕТ".
		/// </summary>
		private void Relaying_React(IFieldControl f, ref bool visible, ref bool enabled)
		{
			byte dev = (byte)f.Args[0];
			int num = (int)f.Args[1] + ((dev - 52) * 2);

			string dir = fTranslDir[num].GetValueStr();
			visible = ((dir != "") && (dir != "НЕТ"));
		}

		/// <summary>
		/// Examines bits 0 and 1 of Params in every block that has the field. Because val is set
		/// only when it is -1 or already equal, the first assignment fixes it: the result is bit 0
		/// of the first such block. It is -1, with success false, when no block has the field.
		/// </summary>
		private int TestParams_Read(object[] args, ref bool success, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();

			int val = -1;
			success = false;
			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsByte(out byte value, Device_t.t_loop_test_enum.Params, -1, -1))
				{
					for (byte en = 1; en <= 2; en++)
					{
						int tmp = (((value & en) != 0) ? 1 : 0);

						if ((val == -1) || (val == tmp))
						{
							val = tmp;
						}
					}
					success = true;
				}
			}

			return val;
		}
		/// <summary>
		/// input 1 sets bits 0 and 1 of Params in every block that has the field, and any other
		/// input clears both. All other bits are kept.
		/// </summary>
		private void TestParams_Write(int input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();

			bool success = true;
			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsByte(out byte val, Device_t.t_loop_test_enum.Params, -1, -1))
				{
					for (byte en = 1; en <= 2; en++)
					{
						int num = val & ~en;
						int en_val = 0;
						if (input == 1)
						{
							en_val = en;
						}
						val = (byte)(num | en_val);
					}
					success &= setting.SetSettingsValueFromObject(val, Device_t.t_loop_test_enum.Params, -1, -1);
				}
			}
		}

		/// <summary>
		/// Reads TestCmd from the block whose address is in args[0], returning 0 with success false
		/// when it is missing.
		/// </summary>
		private decimal TestCmd_Read(object[] args, ref bool success, ref object[] output)
		{
			byte addr = (byte)args[0];
			DeviceSettingsDict settings = Device.GetActualSettings();

			success = settings.TryGetValue(addr, out BlockSettingsAbstract setting);

			byte val = 0;
			if (success)
			{
				success = setting.TryGetSettingsByte(out val, Device_t.t_loop_test_enum.TestCmd, -1, -1);
			}

			return (decimal)val;
		}
		/// <summary>
		/// Stores the test command number as a byte in the block given by args[0].
		/// </summary>
		private void TestCmd_Write(decimal input, object[] args, ref object[] output)
		{
			byte addr = (byte)args[0];
			DeviceSettingsDict settings = Device.GetActualSettings();
			bool success = settings.TryGetValue(addr, out BlockSettingsAbstract setting);
			byte val = (byte)input;

			if (success)
			{
				setting.SetSettingsValueFromObject(val, Device_t.t_loop_test_enum.TestCmd, -1, -1);
			}
		}

		/// <summary>
		/// Collects the PeriodM value of every block where TryGetSettingsUInt16 succeeds, in
		/// address order.
		/// </summary>
		private decimal[] PeriodM_Read(object[] args, ref bool success, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();

			List<decimal> vallist = new List<decimal>();
			foreach (byte addr in Device.GetActualAddrs())
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsUInt16(out ushort val, Device_t.t_loop_test_enum.PeriodM, -1, -1))
				{
					vallist.Add((decimal)val);
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Consumes one input value per block that has PeriodM, matching the order of PeriodM_Read.
		/// </summary>
		private void PeriodM_Write(decimal[] input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settts = Device.GetActualSettings();
			int inx = 0;
			List<byte> actaddr = Device.GetActualAddrs();

			for (int cc = 0; cc < actaddr.Count; cc++)
			{
				byte addr = actaddr[cc];
				if (settts.TryGetValue(addr, out BlockSettingsAbstract setting) &&
				 setting.ExistSettingsField(Device_t.t_loop_test_enum.PeriodM, -1, -1))
				{
					setting.SetSettingsValueFromObject((ushort)input[inx], Device_t.t_loop_test_enum.PeriodM, -1, -1);
					inx++;
				}
			}
		}

		/// <summary>
		/// Reports bit 2 of CONTROL_SETTINGS, one entry per block that has it.
		/// </summary>
		private int[] SAC2_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();

			List<int> vallist = new List<int>();
			foreach (var addr in actaddr)
			{
				uint settVal = 0;
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.TryGetSettingsUInt32(out settVal, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1))
				{
					int val = (((settVal & 0x00000004) != 0) ? 1 : 0);
					vallist.Add(val);
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Replaces bit 2 with the selected index, which must be 0 or 1. For example, 0x01 with
		/// index 1 becomes 0x05. The index advances per block that has the field, whether or not
		/// its value can be read.
		/// </summary>
		private void SAC2_Write(int[] input, object[] args, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();
			int inx = 0;
			for (int cc = 0; cc < actaddr.Count; cc++)
			{
				byte addr = actaddr[cc];
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
					setting.ExistSettingsField(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1))
				{
					int newVal = input[inx];
					inx++;

					if (setting.TryGetSettingsUInt32(out uint settVal, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1))
					{
						settVal = (uint)((long)(settVal & ~0x00000004UL) | (long)newVal << 2);
						setting.SetSettingsValueFromObject(new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1), settVal);
					}
				}
			}
		}

		/// <summary>
		/// Reads only the master block's GLOBAL_ALRM_SETT and reports the bit from Args[0] as 0 or
		/// 1, or -1 when the master block or the field is missing.
		/// </summary>
		private int GlobalAlarm_Read(object[] args, ref bool success, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			BlockSettingsAbstract masterBlock = Device.GetMasterSettings();
			success = (masterBlock != null);

			Device_t.enumBITS_GlobalAlarmSett bit = (Device_t.enumBITS_GlobalAlarmSett)args[0];

			int val = -1;
			if (success && masterBlock.TryGetSettingsUInt32(out uint settVal,
				Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT,
				-1, -1))
			{
				if ((settVal & (uint)bit) == (uint)0)
				{
					val = 0;
				}
				else
				{
					val = 1;
				}
			}

			return val;
		}
		/// <summary>
		/// Changes the bit in the master block's value and copies the whole register to every block
		/// in the settings dictionary that has the field, not only the actual addresses. An input
		/// other than 0 or 1 leaves the bit as it is but still copies the register.
		/// </summary>
		private void GlobalAlarm_Write(int input, object[] args, ref object[] output)
		{
			DeviceSettingsDict settings = Device.GetActualSettings();
			BlockSettingsAbstract masterBlock = Device.GetMasterSettings();

			Device_t.enumBITS_GlobalAlarmSett bit = (Device_t.enumBITS_GlobalAlarmSett)args[0];

			if (masterBlock.TryGetSettingsUInt32(out uint settVal, Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1))
			{
				if (input == 0)
				{
					settVal &= ~(uint)bit;
				}
				else if (input == 1)
				{
					settVal |= (uint)bit;
				}

				foreach (BlockSettingsAbstract setting in settings.Values)
				{
					if (setting.ExistSettingsField(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1))
					{
						setting.SetSettingsValueFromObject(settVal, Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when every block that has GLOBAL_ALRM_SETT shows the bit from args[0]
		/// in the state inx1, stopping at the first mismatch. It is false when no block has the
		/// field.
		/// </summary>
		private bool GlobalAlarm_Validation(int inx1, object[] args)
		{
			bool val = false;
			foreach (BlockSettingsAbstract setting in Device.GetActualSettings().Values)
			{
				if (setting.TryGetSettingsUInt32(out uint settVal, Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1))
				{
					uint bit = (uint)(Device_t.enumBITS_GlobalAlarmSett)args[0];
					int inx2 = (((settVal & bit) != 0) ? 1 : 0);

					val = (inx1 == inx2);
					if (!val)
					{
						break;
					}
				}
			}
			return val;
		}

		/// <summary>
		/// Emits two entries per block that has GLOBAL_ALRM_SETT: bit 8 first, then bit 9.
		/// </summary>
		private int[] Locking_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settings = Device.GetActualSettings();

			List<int> vallist = new List<int>();
			foreach (var addr in actaddr)
			{
				if (settings.TryGetValue(addr, out BlockSettingsAbstract setting) &&
						setting.ExistSettingsField(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1))
				{
					uint settVal = setting.GetSettingsUInt32(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);

					int val = (((settVal & 0x00000100) != 0) ? 1 : 0);
					vallist.Add(val);

					val = (((settVal & 0x00000200) != 0) ? 1 : 0);
					vallist.Add(val);
				}
			}

			success = vallist.Count > 0;
			return vallist.ToArray();
		}
		/// <summary>
		/// Takes lst two entries at a time, for bit 8 and bit 9, so lst needs an even length. It
		/// stops when no further block with the field remains. For example, the pair {1, 0} turns
		/// 0x200 into 0x100.
		/// </summary>
		private void Locking_Write(int[] lst, object[] args, ref object[] output)
		{
			List<byte> actaddr = Device.GetActualAddrs();
			DeviceSettingsDict settts = Device.GetActualSettings();
			bool success = true;
			int ai = 0;
			for (int cc = 0; cc < lst.Length; cc += 2)
			{
				// Entry pairs go to the blocks that have the field, in address order, matching
				// Locking_Read.
				while (ai < actaddr.Count && !(settts.TryGetValue(actaddr[ai], out BlockSettingsAbstract s) && s.ExistSettingsField(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1)))
				{
					ai++;
				}
				if (ai >= actaddr.Count)
				{
					break;
				}
				byte addr = actaddr[ai++];
				if (settts.TryGetValue(addr, out BlockSettingsAbstract setting) &&
					setting.ExistSettingsField(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1))
				{
					uint oldval = setting.GetSettingsUInt32(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);

					if (lst[cc] == 0)
					{
						oldval &= ~(uint)(1 << 8);
					}
					else if (lst[cc] == 1)
					{
						oldval |= (1 << 8);
					}

					if (lst[cc + 1] == 0)
					{
						oldval &= ~(uint)(1 << 9);
					}
					else if (lst[cc + 1] == 1)
					{
						oldval |= (1 << 9);
					}

					success = success && setting.SetSettingsValueFromObject(oldval, Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);
				}
			}
		}

		private string IP_Read(object[] args, ref bool success, ref object[] output)
		{
			List<byte> addrlist = Device.GetActualAddrs();
			Device_t.enum_eth_comm_identity en = (Device_t.enum_eth_comm_identity)args[0];

			DeviceSettingsDict setss = Device.GetActualSettings();

			IPAddress refVal = IPAddress.None;
			bool fst = true;

			success = false;
			for (int cc = 0; cc < addrlist.Count; cc++)
			{
				object val = null;
				byte addr = addrlist[cc];
				if (setss.TryGetValue(addr, out BlockSettingsAbstract setting) && setting.GetSettingsField(new IdentityStruct(en, -1, -1), out val))
				{
					IPAddress ip = new IPAddress((byte[])val);

					if (fst)
					{
						refVal = ip;
						fst = false;
						success = true;
					}
					else if (CommonUtils.Ip2UInt(refVal) != CommonUtils.Ip2UInt(ip))
					{
						success = false;
						break;
					}
				}
			}

			return refVal.ToString();
		}
		/// <summary>
		/// Writes the parsed address bytes into every block that has the field; text that does not
		/// parse writes nothing. It stops at the first block whose store reports failure, leaving
		/// later blocks unchanged.
		/// </summary>
		private void IP_Write(string s, object[] args, ref object[] output)
		{
			List<byte> addrlist = Device.GetActualAddrs();
			Device_t.enum_eth_comm_identity en = (Device_t.enum_eth_comm_identity)args[0];

			DeviceSettingsDict setts = Device.GetActualSettings();

			bool success = true;
			if (!IPAddress.TryParse(s, out IPAddress val))
			{
				success = false;
				val = IPAddress.None;
			}

			if (success)
			{
				for (int cc = 0; cc < addrlist.Count; cc++)
				{
					byte addr = addrlist[cc];
					if (setts.TryGetValue(addr, out BlockSettingsAbstract setting) && setting.ExistSettingsField(en, -1, -1))
					{
						byte[] temp = val.GetAddressBytes();
						success = setting.SetSettingsValueFromObject(temp, en, -1, -1);
						if (!success)
						{
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Accepts anything IPAddress.TryParse does, which includes shortened forms such as "10.1"
		/// as well as full dotted quads.
		/// </summary>
		private bool IP_Validation(string s, object[] args)
		{
			return IPAddress.TryParse(s, out _);
		}
	}
}
