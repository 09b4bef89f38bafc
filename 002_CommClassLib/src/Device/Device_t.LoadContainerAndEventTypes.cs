/*
 * Rebuilds a device's in-memory state from a loaded DeviceContainer and supplies lookup tables of
 * event texts. LoadContainer first calls Clear with the same flags, then walks container.Info in
 * order. SavingSettingsClass records become per-address block settings, and object[] entries
 * tagged with a DeviceSerializerFlags value in element 0 fill the matching dictionaries or fields,
 * but only when the caller's flags include that tag. An optional address list limits which blocks
 * are taken, and DataLoaded is raised once the walk ends. Entry order matters: States records read
 * properties loaded earlier, and the settings renumbering pass runs only after the last settings
 * record.
 */
using CommClassLib;
using CommClassLib.Containers;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device
{	public partial class Device_t
	{  public void LoadContainer(DeviceContainer container, DeviceSerializerFlags flags, List<byte> allowedAddrs)
		{
			// Clearing with the same flags resets only the kinds being loaded. Events, properties,
			// states, hardware and firmware dictionaries are not cleared here, so their entries
			// are overwritten per address or, for events, appended.
			Clear(flags);

			// The caller's list is changed in place. Adding address 0 makes entries for address 0
			// always pass the address checks below, while a null list turns address filtering off
			// entirely.
			if ( allowedAddrs != null)
				allowedAddrs.Add(0);			

			for (int i = 0; i < container.Info.Length; i++)
			{
				var typeAsObj = container.Info[i];

				if ( ((flags & DeviceSerializerFlags.Settings) == DeviceSerializerFlags.Settings)
					&& (typeAsObj is SavingSettingsClass)  )
				{
					var sscObj = (SavingSettingsClass)typeAsObj;
					// The address packs type, subtype and block number, and it is the key used for
					// this record in every settings dictionary below.
					byte address = GetAddrFromTypeSybtypeAndNum(sscObj.DevType, sscObj.DevSubtype, sscObj.BlockNum);

					// The record is wrapped in a one-element list so the filter and the block
					// constructors share a list form; the filter below can leave this list empty.
					var lstSsc = new List<SavingSettingsClass>() { sscObj };

					// An empty AllowedSettingsIdents set means no field filtering; otherwise each
					// field must match at least one allowed identity to stay.
					if (container.AllowedSettingsIdents.Count > 0)
					{
						IdentityStruct[] allowedIdentArr = container.AllowedSettingsIdents.ToArray();
						for (int j = 0; j < lstSsc.Count; j++)
						{
							var ssc = lstSsc[j];
							var savingFldLst = ssc.GetFieldsLst();
							for (int k = 0; k < savingFldLst.Count; k++)
							{
								var field = savingFldLst[k];
								if (!field.IsThisWhatYouNeed(allowedIdentArr))
								{
									// Removing at k and stepping k back keeps the next field from
									// being skipped. For example, with fields [a, b, c] and b
									// rejected: at k=1 b is removed, k drops to 0, and the next
									// step reads c at index 1.
									savingFldLst.RemoveAt(k);
									k--;
								}
							}

							if (savingFldLst.Count > 0)
							{
								// The filtered fields are written back onto the record itself.
								// Because sscObj is the same object, it carries only the allowed
								// fields into the dictionaries below.
								ssc.SavingFields = savingFldLst.ToArray();
							}
							else
							{
								// A record with no allowed field left is dropped, which empties
								// the list, so the storing step below is skipped for it.
								lstSsc.RemoveAt(j);
								j--;
							}
						}
					}

					// A record is stored only if its address passes the filter, its device type is
					// nonzero, and at least one of its fields survived filtering.
					if (((allowedAddrs == null) || (allowedAddrs.Contains(address)))
						&& ((int)sscObj.DevType != 0)
						&& (lstSsc.Count > 0))
					{
						// The first record for an address builds the block settings object, and
						// later records for the same address are appended to it.
						if (!BlockLoadedSettingsDict.ContainsKey(address))
						{

							// Сформировать снимок лишь раз для блочка
							BlockSettingsAbstract blockSettings = null;
							// A device type not listed here leaves blockSettings null, so nothing
							// is stored and later records for that address enter this branch
							// again.
							switch (sscObj.DevType)
							{
								case t_cbnt_ntwrk_dev_type.ERM:
									blockSettings = new BlockSettingsERM(address, lstSsc); break;
								case t_cbnt_ntwrk_dev_type.MM:
									blockSettings = new BlockSettingsMM(address, lstSsc); break;
								case t_cbnt_ntwrk_dev_type.RXTX:
									{
										// The RXTX type splits by subtype: the HF channel subtype
										// gets HF settings, and every other subtype gets digital
										// settings.
										if (sscObj.DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
											blockSettings = new BlockSettingsRxHf(address, lstSsc);
										else
											blockSettings = new BlockSettingsRxDGTL(address, lstSsc);
										break;
									}
								case t_cbnt_ntwrk_dev_type.COMMON:
									blockSettings = new BlockSettingsCommon(address, lstSsc); break;
								case t_cbnt_ntwrk_dev_type.CCM:
									blockSettings = new BlockSettingsCCM(address, lstSsc); break;
							}
							if (blockSettings != null)
							{
								BlockLoadedSettingsDict.Add(address, blockSettings);
								
								// A working copy already in BlockSettingsDict for this address
								// gets the same records and rebuilds its primary struct, so it
								// stays in step with the loaded settings.
								if (BlockSettingsDict.ContainsKey(address))
								{
									BlockSettingsDict[address].ReplaceSscLst(lstSsc);
									BlockSettingsDict[address].ConvertLstSscToprimaryStruct();
								}
							}
						}
						else
						{
							// The record is appended to the existing loaded block rather than
							// replacing it, so several records for one address add up.
							BlockLoadedSettingsDict[address].AddSscToLst(sscObj);
							
							if (BlockSettingsDict.ContainsKey(address))
							{
								BlockSettingsDict[address].AddSscToLst(sscObj);
								// The conversion runs again after each append, so the primary
								// struct reflects every record added so far.
								BlockSettingsDict[address].ConvertLstSscToprimaryStruct();
							}
						}
					}

					// This pass runs once, after the last settings record, and covers all loaded
					// blocks, not only the current one. When a block has digital rx/tx field 28,
					// every digital rx/tx field numbered above 3 is lowered by 1. For example, a
					// field numbered 5 becomes 4. Changing when
					// this runs changes the resulting numbers.
					if (!container.Info.Skip(i + 1).Any(o => o is SavingSettingsClass))
					foreach (BlockSettingsAbstract blSetAbs in BlockLoadedSettingsDict.Values)
					{
						// This flag is set per block, so the renumbering below affects only blocks
						// that contain field 28 themselves.
						bool haveSettInputForDev = false;
						// The cast requires the block's saving array to be a
						// SavingSettingsClass[]; any other array type throws an
						// InvalidCastException here.
						var sscArr = (SavingSettingsClass[])blSetAbs.GetObjectArrayToSaving();
						foreach (var ssc in sscArr)
						{
							foreach (var field in ssc.SavingFields)
							{
								// The search stops at the first field that matches both the
								// descriptor name and field number 28, and it breaks out of both
								// loops.
								if ((field.TypeFieldDescriptorFullName == typeof(enum_rxtx_dgtl_settings_identity).Name)
									&& (field.FieldNumber == 28))
								{
									haveSettInputForDev = true;
									break;
								}
							}
							if (haveSettInputForDev)
								break;
						}

						if (haveSettInputForDev)
						{
							// The second pass covers every record of the block, including the one
							// holding field 28. Since 28 is above 3, that field also becomes 27.
							foreach (var ssc in sscArr)
							{
								foreach (var field in ssc.SavingFields)
								{
									if ((field.TypeFieldDescriptorFullName == "enum_rxtx_dgtl_settings_identity")
										&& (field.FieldNumber > 3))
										field.FieldNumber -= 1;
								}
							}
						}
					}

				}
				else if (typeAsObj is object[])
				{
					// Element 0 holds the flag. An entry whose flag is not included in flags is
					// skipped whole.
					var saveFlag = (DeviceSerializerFlags)((object[])typeAsObj)[0];
					if ((flags & saveFlag) == saveFlag)
					{
						if (saveFlag == DeviceSerializerFlags.HWRP)
						{
							var objArr = (object[])((object[])typeAsObj)[1];
							// Element 1 is read as flat triples of address, structure-version
							// bytes and parameter bytes. For example, 6 elements give two blocks,
							// at j=0 and j=3.
							for (int j = 0; j < objArr.Length; j += 3)
							{
								byte address = (byte)objArr[j];

								if ((allowedAddrs != null) && (!allowedAddrs.Contains(address)))
									continue;

								var retVerByteArr = (byte[])objArr[j + 1];
								var sver = new StructuresVersion(address, retVerByteArr);
								var retGSVer = sver.GetGeneralizedSettingsVer();

								// The structure version is stored even when the parameter bytes
								// are empty.
								DictBlockStructureVersion[address] = sver;

								var retByteArr = (byte[])objArr[j + 2];

								// Empty parameter bytes create no parameters object for the
								// address.
								if (retByteArr.Length > 0)
								{
									var retHWRPars = new BlockHWRParameters(address, retByteArr, sver);
									retHWRPars.MarkAsChanged();

									// The generalized settings version chooses where the
									// parameters go. Version 0 goes to BlockLoadedSettingsDict and
									// replaces any settings at that address, version 1 goes to
									// BlockHWRParametersDict, and any other version is not stored.
									if (retGSVer == 0)
										BlockLoadedSettingsDict[address] = retHWRPars;
									else if (retGSVer == 1)
										BlockHWRParametersDict[address] = retHWRPars;
								}
							}
						}
						else if (saveFlag == DeviceSerializerFlags.FWVersions)
						{
							var objArr = (object[])((object[])typeAsObj)[1];
							// Element 1 is read as pairs of address and value.
							for (int j = 0; j < objArr.Length; j += 2)
							{
								byte dictKey = (byte)objArr[j];

								if ((allowedAddrs != null) && (!allowedAddrs.Contains(dictKey)))
									continue;

								// The value is either a single firmware byte array or an object[]
								// with three slots.
								if (objArr[j + 1] is byte[])
								{
									var byteArr = (byte[])objArr[j + 1];

									var retStruct = new FirmwareVersion(byteArr);

									BlocksFirmwareDict[dictKey] = retStruct;
								}
								else if (objArr[j + 1] is object[])
								{
									var objArr2 = (object[])objArr[j + 1];

									// The object[] needs at least three elements. A slot that is
									// not a byte[] is skipped, leaving that dictionary's entry
									// unchanged.
									if (objArr2[0] is byte[])
									{
										var byteArr2 = (byte[])objArr2[0];
										var retStruct = new FirmwareVersion(byteArr2);										
										BlocksFirmwareDict[dictKey] = retStruct;
									}

									if (objArr2[1] is byte[])
									{
										var byteArr3 = (byte[])objArr2[1];
										var retStruct = new FirmwareVersion(byteArr3);
										BlocksPLISDict[dictKey] = retStruct;
									}

									if (objArr2[2] is byte[])
									{
										var byteArr4 = (byte[])objArr2[2];
										var retStruct = new FirmwareVersion(byteArr4);
										// The bridge key is the address plus 128, wrapped to a
										// byte. For example, 5 becomes 133 and 200 becomes 72.
										BlocksBridgeDict[(byte)(dictKey + 128)] = retStruct;
									}
								}
							}
						}
						else if (saveFlag == DeviceSerializerFlags.Spec)
						{
							// Unlike the other tags, Spec reads the outer array directly: element
							// 1 holds the specification bytes and an optional element 2 holds the
							// device-id bytes.
							var objArr = (object[])typeAsObj;

							byte[] structBytes = (byte[])objArr[1];
							CbntNtwrkSpec = new CbntNtwrkSpecification(structBytes);

							if (objArr.Length > 2)
							{
								// Address and type are saved before MstrDevID is overwritten by
								// the marshalled struct, so they can be put back below.
								var beforeLoadAddrInternalDevice = MstrDevID.DevAddr;
								var beforeLoadTypeInternalDevice = MstrDevID.DevType;

								var mstrDevIDByteArr = (byte[])objArr[2];
								MstrDevID = (DevID)CommonUtils.MarshallArrayToStruct(mstrDevIDByteArr, typeof(DevID));
								
								if ((int)beforeLoadTypeInternalDevice != 0) // если был указан ранее тип, адрес устройства
								{
									MstrDevID.DevAddr = beforeLoadAddrInternalDevice; // то перезаписать их и далее не использовать данные из com-порта
									MstrDevID.DevType = beforeLoadTypeInternalDevice;
								}
							}
						}
						else if (saveFlag == DeviceSerializerFlags.Properties)
						{
							// Element 1 is an array of [address, bytes] pairs, each giving one
							// block's properties.
							var objArr = (object[])((object[])typeAsObj)[1];
							for (int j = 0; j < objArr.Length; j++)
							{
								var objArr2 = (object[])objArr[j];

								byte address = (byte)objArr2[0];

								if ((allowedAddrs != null) && (!allowedAddrs.Contains(address)))
									continue;

								var retByteArr = (byte[])objArr2[1];
								// Type and subtype are both derived from the address itself.
								var retProps = new CommonDevProperties(DevUtils.Byte2Type(address), DevUtils.Byte2Sub(address), retByteArr);
								PropertiesDict[address] = retProps;
							}
						}
						else if (saveFlag == DeviceSerializerFlags.States)
						{
							var objArr = (object[])((object[])typeAsObj)[1];
							for (int j = 0; j < objArr.Length; j++)
							{
								var objArr2 = (object[])objArr[j];

								byte address = (byte)objArr2[0];

								if ((allowedAddrs != null) && (!allowedAddrs.Contains(address)))
									continue;

								CommonDevProperties sourceProps = null;
								// When no properties exist for the address, sourceProps stays
								// null. A Properties entry placed later in the container does not
								// reach states built here.
								PropertiesDict.TryGetValue(address, out sourceProps);

								var retByteArr = (byte[])objArr2[1];
								var retStates = new CommonDevStates(address, retByteArr, sourceProps);
								StatesDict[address] = retStates;
							}
						}
						else if (saveFlag == DeviceSerializerFlags.ExtStates)
						{
							// Element 1 is an array of [address, bytes] pairs, one per block, each
							// becoming extended states.
							var objArr = (object[])((object[])typeAsObj)[1];
							for (int j = 0; j < objArr.Length; j++)
							{
								var objArr2 = (object[])objArr[j];

								byte address = (byte)objArr2[0];

								if ((allowedAddrs != null) && (!allowedAddrs.Contains(address)))
									continue;

								var retByteArr = (byte[])objArr2[1];
								var retStates = new DevStatesExt(address, retByteArr);
								ExtStatesDict[address] = retStates;
							}							
						}
						else if (saveFlag == DeviceSerializerFlags.FpaScreen)
						{
							// A new list replaces the pages instead of appending, and each element
							// is decoded as one UTF-8 page.
							FPAScreenPages = new List<string>();
							var objArr = (object[])((object[])typeAsObj)[1];
							for (int j = 0; j < objArr.Length; j++)
							{
								var byteArr = (byte[])objArr[j];
								FPAScreenPages.Add(Encoding.UTF8.GetString(byteArr));
							}
						}
						else if (saveFlag == DeviceSerializerFlags.Hardware)
						{
							// Element 1 is an array of [address, bytes] pairs, each giving one
							// block's hardware version.
							var objArr = (object[])((object[])typeAsObj)[1];
							for (int j = 0; j < objArr.Length; j++)
							{
								var objArr2 = (object[])objArr[j];

								byte address = (byte)objArr2[0];

								if ((allowedAddrs != null) && (!allowedAddrs.Contains(address)))
									continue;

								var retByteArr = (byte[])objArr2[1];
								var hardware = new HardwareVersion(retByteArr);
								BlocksHardwareDict[address] = hardware;
							}
						}
						else if (saveFlag == DeviceSerializerFlags.Blank)
						{
							var byteArr = (byte[])((object[])typeAsObj)[1];
							// The whole byte array is marshalled into one t_cbnt_info_struct, with
							// no address filtering.
							cbnt_info = (t_cbnt_info_struct)CommonUtils.MarshallArrayToStruct(byteArr, typeof(t_cbnt_info_struct));
						}

						// Only the Events entry has its element 1 read as a list of events. Any
						// element that is not a byte[] throws an InvalidCastException.
						if (saveFlag == DeviceSerializerFlags.Events)
						{
							// Only the file name, without its directory, is recorded with each
							// loaded event.
							var fileName = Path.GetFileName(container.FilePath);
							var objArr = (object[])((object[])typeAsObj)[1];

							// New events are numbered after the largest existing Num. For example,
							// with existing numbers 4 and 9, two new events get 10 and 11; with no
							// events they get 1 and 2. Events are not address-filtered or cleared,
							// so loading again appends them again.
							int maxEvNum = 0;
							for (int j = 0; j < Events.Count; j++)
							{
								var devEvv = Events[j];
								maxEvNum = Math.Max(maxEvNum, devEvv.Num);
							}

							for (int j = 0; j < objArr.Length; j++)
							{
								byte[] evtByteArr = (byte[])objArr[j];
								t_Event evt = (t_Event)CommonUtils.MarshallArrayToStruct(evtByteArr, typeof(t_Event));
								maxEvNum++;

								Events.Add(new DevEvent(maxEvNum, fileName, evt));
							}
						}
					}
				}
			}

			// DataLoaded is raised once after all entries, even if no entry matched the flags.
			if (DataLoaded != null)
				DataLoaded(this, new EventArgs());
		}
		/// <summary>
		/// DataLoaded is raised at the end of LoadContainer, with empty EventArgs.
		/// </summary>
		public event EventHandler DataLoaded;
		
		/// <summary>
		/// Only loaded settings, hardware parameters, structure versions, the specification and FPA
		/// pages are reset, each under its own flag; all other dictionaries keep their contents.
		/// </summary>
		public void Clear(DeviceSerializerFlags flags)
		{
			if ((flags & DeviceSerializerFlags.Settings) == DeviceSerializerFlags.Settings)
			{
				BlockLoadedSettingsDict.Clear();
			}

			if ((flags & DeviceSerializerFlags.HWRP) == DeviceSerializerFlags.HWRP)
				BlockHWRParametersDict.Clear();

			if ((flags & DeviceSerializerFlags.FWVersions) == DeviceSerializerFlags.FWVersions)
			{
				// Structure versions are filled by HWRP entries in LoadContainer but reset here
				// under the FWVersions flag.
				DictBlockStructureVersion.Clear();
			}
		
			// The specification is replaced by a default-constructed instance rather than set to
			// null.
			if ((flags & DeviceSerializerFlags.Spec) == DeviceSerializerFlags.Spec)
				CbntNtwrkSpec = new CbntNtwrkSpecification();

			// FPAScreenPages must already be non-null for this Clear call to work.
			if ((flags & DeviceSerializerFlags.FpaScreen) == DeviceSerializerFlags.FpaScreen)
				FPAScreenPages.Clear();

		}

		/// <summary>
		/// Builds the event codes shared by devices, in a new dictionary on each call so callers
		/// may modify it. Add throws ArgumentException on a repeated key, so the named constants
		/// must differ from each other and from the literal keys.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesDictionary()
		{
			var dict = new Dictionary<int, string>();
			// Texts containing #PARAM are returned as is, token included.
			dict.Add(1									, "Рестарт");
			dict.Add(2									, "Несовпадение сигнализации на блоках");
			dict.Add(9									, "Устройство выведено из работы");
			dict.Add(10									, "Устройство введено в работу");
			dict.Add(11									, "Недопустимая  пауза в  работе устройства (отсутствие питания 24В более 10 секунд)");
			dict.Add(12									, "Поступил запрос по  ШС на вывод устройства #PARAM");
			dict.Add(13									, "Устройство было заменено #PARAM");
			dict.Add(16									, "Начало приёма команды №#PARAM");
			dict.Add(17									, "Конец приёма команды №#PARAM");
			dict.Add(18									, "Внешняя блокировка введена");
			dict.Add(19									, "Внешняя блокировка выведена");
			dict.Add(20									, "Ключ 'RST-включение тестового режима' введен");
			dict.Add(21									, "Ключ 'RST-включение тестового режима' выведен");
			dict.Add(22									, "Количество зафиксированных одновременно команд превышает разрешенное профилем");
			dict.Add(23									, "Сигнализация сброшена (Причина: #PARAM)");
			dict.Add(EVENT_POWER_REDUCTION_ON, "Снижение напряжения питания");
			dict.Add(EVENT_POWER_REDUCTION_OFF, "Напряжение питания восстановлено");
			dict.Add(EVENT_COMM_MX_CHANGE_SUCC, "Исполнительная схема успешно изменена");
			dict.Add(EVENT_COMM_MX_CHANGE_FAIL, "Не удалось изменить исполнительную схему");
			dict.Add(EVENT_ERM_DEV_WRONG_PA_COMM_MX, "Устройство содержит неверную исп. схему #PARAM");
			dict.Add(EVENT_DEV_WRONG_SETTINGS, "Неверные настройки устройства #PARAM");
			dict.Add(EVENT_DEV_INFO_NOT_FILLED, "Обнаружен пустой бланк ввода в работу");
			dict.Add(EVENT_DEV_SETTINGS_CHANGE_SUCC, "Настройки устройства успешно изменены");
			dict.Add(88, "Не удалось изменить настройки устройства");
			dict.Add(EVENT_CBNT_NTWRK_RECEPTION_RESUMED, "Восстановлен прием по ШС");
			dict.Add(EVENT_DEV_INFO_FILLED, "Заполнен бланк ввода в работу");
			dict.Add(EVENT_DEV_INFO_ERASED, "Очищен бланк ввода в работу");
			dict.Add(EVENT_LOST_RECEPTION_ON_CBNT_NTWRK, "Нет приёма по ШС");
			dict.Add(EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON, "Ухудшение качества связи по ШС.");
			dict.Add(EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF, "Качество связи по ШС восстановлено.");
			dict.Add(EVENT_CBNT_NTWRK_LOST_DEVICE, "Потеряно устройство #PARAM из ШС");
			dict.Add(EVENT_CBNT_NTWRK_UNLOST_DEVICE, "В ШС появилось потерянное ранее устройство #PARAM");
			dict.Add(EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE, "В ШС обнаружено устройство #PARAM с неисправностью");
			dict.Add(EVENT_BLOCK_RX_ON, "Блокировка ПРМ введена");
			dict.Add(EVENT_BLOCK_RX_OFF, "Блокировка ПРМ выведена");
			dict.Add(EVENT_BLOCK_TX_ON, "Блокировка ПРД введена");
			dict.Add(EVENT_BLOCK_TX_OFF, "Блокировка ПРД выведена");
			dict.Add(EVENT_EXTERNAL_TEST_START, "Запуск внешнего теста");
			dict.Add(EVENT_EXTERNAL_TEST_END_OK, "Внешний тест завершен успешно");
			dict.Add(114, "Внешний тест завершен неуспешно");
			dict.Add(EVENT_LINK_SESSION_OPEN, "Открыт сеанс связи с ПК");
			dict.Add(EVENT_LINK_SESSION_CLOSE, "Закрыт сеанс связи с ПК");
			dict.Add(EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE, "Изменён уровень прав пользователя на");
			dict.Add(EVENT_LINK_PSSWRD_CHANGED, "Пароль изменён");
			dict.Add(EVENT_LINK_PSSWRD_IS_INCORRECT, "Введен неверный пароль");
			dict.Add(EVENT_LINK_PSSWRD_IS_CORRECT, "Введен верный пароль");


			dict.Add(EVENT_LOG_READED, "Прочитан журнал событий");
			dict.Add(EVENT_LOG_SAVED_TO_FILE, "Журнал событий сохранен в файл");
			dict.Add(EVENT_FW_UPDATED, "ВПО успешно обновлено");
			dict.Add(EVENT_CLOCK_CORRECTED, "Часы устройства скорректированы");
			dict.Add(28, "Диагностика");

			dict.Add(EVENT_RELAY_DRIVER_DETECTION_FAIL, "Ошибка инициализации утилиты управления реле");

			dict.Add(3, "Получен новый адрес ШС (старый адрес #PARAM)");

			return dict;
		}

		/// <summary>
		/// MM event codes. Keys such as 48 to 55 overlap with other devices' dictionaries, so the
		/// dictionary must be chosen by device kind.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesMMDictionary()
		{
			var dict = new Dictionary<int, string>();
			dict.Add(48	, "ВКЛ КУ №#PARAM");
			dict.Add(49	, "ВЫКЛ КУ №#PARAM");
			dict.Add(50	, "Выход КУ №#PARAM из строя");
			dict.Add(51	, "КУ выбран запросом по 101 протоколу");
			dict.Add(52	, "Выбор КУ снят по таймауту");
			dict.Add(53	, "Переключено на местное управление");
			dict.Add(54	, "КУ №#PARAM изменён запросом дистанционно");
			dict.Add(55	, "Переключено на дистанционное управление");
			dict.Add(64	, "Начало приёма команды с выхода УПАСК #PARAM");
			dict.Add(65	, "Конец приёма команды с выхода УПАСК #PARAM");
			dict.Add(67	, "Ошибка автоконтроля цепи КУ №#PARAM");

			return dict;
		}
		/// <summary>
		/// ERM relay event codes, built fresh on each call; Add throws if
		/// EVENT_RELAY_CONTROL_CIRCUIT_ERR equals one of the literal keys.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesERMDictionary()
		{
			var dict = new Dictionary<int, string>();
			dict.Add(32                                         , "Короткое замыкание в обмотке реле №#PARAM"          );
			dict.Add(33                                         , "Обрыв обмотки реле №#PARAM"                         );
			dict.Add(34                                         , "Команда №#PARAM разрешена к исполнению"             );
			dict.Add(35                                         , "Срабатывание исполнительного реле №#PARAM"          );
			dict.Add(36                                         , "Возврат исполнительного реле №#PARAM"               );
			dict.Add(EVENT_RELAY_CONTROL_CIRCUIT_ERR            , "Неисправность цепи управления реле №#PARAM"         );

			return dict;
		}
		/// <summary>
		/// HF channel event codes. Insertion order does not matter, but Add throws on any repeated
		/// key.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesRXTX_HF_Dictionary()
		{
			var dict = new Dictionary<int, string>();
			dict.Add(32		,  "АПК"											);
			dict.Add(34		,  "Пуск по цепи \"Пуск РЗ\" (#PARAM)"				);
			dict.Add(33		,  "Реле ''ВЫВОД ЗАЩИТЫ''"							);
			dict.Add(64		,  "Начало передачи команды №#PARAM в ВЧ канал"		);
			dict.Add(65		,  "Конец передачи команды №#PARAM в ВЧ канал"		);
			dict.Add(66		,  "Уровень передачи команды снижен спустя 15с"		);
			dict.Add(24		,  "Петлевой тест. Начало передачи тестовой команды");
			dict.Add(25		,  "Петлевой тест. Конец передачи тестовой команды"	);
			dict.Add(26		,  "Петлевой тест. Начало приема тестовой команды"	);
			dict.Add(27		,  "Петлевой тест. Конец приема тестовой команды"	);
			dict.Add(48		,  "Петлевой тест"									);
			dict.Add(49		,  ""												);
			dict.Add(103	,  "Зафиксировано пропадание ВЧ-сигнала"			);
			dict.Add(104	,  "Восстановлен уверенный приём ВЧ-сигнала"		);
			dict.Add(3		,  "Длительная приём/передача"						);
			dict.Add(EVENT_HF_CH_RX_SMLTNS_RCV_COM_AND_CS_STRT, "Срабатывание сигнализации \"Прием КС и сигнала/сигналов с частотами команд\"");
			dict.Add(EVENT_HF_CH_RX_SMLTNS_RCV_COM_AND_CS_END, "Сброшен сигнал \"Прием КС и сигнала/сигналов с частотами команд\"");

			return dict;
		}

		/// <summary>
		/// Uses the indexer instead of Add, so a repeated key silently replaces the earlier text
		/// instead of throwing.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesRXTX_HF_APK_Dictionary()
		{
			var dict = new Dictionary<int, string>();

			dict[0  ] = "АПК: Обнаружена длительная помеха"                               ;
			dict[1  ] = "АПК: Обнаружена импульсная помеха"							   ;
			dict[2  ] = "АПК: Обнаружено отсутствие квитанции"						       ;
			dict[3  ] = "АПК: Обнаружено отсутствие квитанции от 1го"					   ;
			dict[4  ] = "АПК: Обнаружено отсутствие квитанции от 2го"					   ;
			dict[5  ] = "АПК: Обнаружено отсутствие квитанции от 3го"					   ;
			dict[6  ] = "АПК: Обнаружен обрыв цепи выхода"							   ;
			dict[7  ] = "АПК: Обнаружены недопустимые провалы"						       ;
			dict[8  ] = "АПК: Обнаружена неисправность цепи пуска"					   ;
			dict[9  ] = "АПК: Обнаружена неисправность цепи останова"				       ;
			dict[10 ] = "АПК: Обнаружена неисправность у дальнего аппарата(протокол ПВЗ)" ;
			dict[11 ] = "АПК: Обнаружена неисправность цепи К ПРД"				       ;
			dict[12 ] = "АПК: Обнаружена импульсная помеха у 1го"					       ;
			dict[13 ] = "АПК: Обнаружено отсутствие квитанции у 1го"					   ;
			dict[CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END  ] = "АПК: Обнаружены недопустимые провалы у 1го"						   ;
			dict[CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START] = "АПК: Обнаружен обрыв цепи выхода у 1го"						   ;
			dict[16 ] = "АПК: Обнаружена импульсная помеха у 2го"				   		   ;
			dict[17 ] = "АПК: Обнаружено отсутствие квитанции у 2го"				   		   ;
			dict[18 ] = "АПК: Обнаружены недопустимые провалы у 2го"					   	   ;
			dict[19 ] = "АПК: Обнаружен обрыв цепи выхода у 2го"					   	   ;
			dict[20 ] = "АПК: Обнаружена импульсная помеха у 3го"				   		   ;
			dict[21 ] = "АПК: Обнаружено отсутствие квитанции у 3го"				   		   ;
			dict[22 ] = "АПК: Обнаружены недопустимые провалы у 3го"					   	   ;
			dict[23 ] = "АПК: Обнаружен обрыв цепи выхода у 3го"					   	   ;
			dict[24 ] = "АПК: Обнаружены повышенные шумы в канале"				   		   ;
			dict[25 ] = "АПК: Обнаружено увеличенное затухание в канале"			           ;
			dict[26 ] = "АПК: Обнаружено длительное отсутствует манипуляции"		           ;

			// The texts from 128 upward mirror those below them: for example, 129 reports the end
			// of what 1 reports.
			dict[128] = "АПК: Исчезла длительная помеха"                                  ;
			dict[129] = "АПК: Исчезла импульсная помеха"                                  ; 
			dict[130] = "АПК: Исчезло отсутствие квитанции"                               ;
			dict[131] = "АПК: Исчезло отсутствие квитанции от 1го"                         ;
			dict[132] = "АПК: Исчезло отсутствие квитанции от 2го"                         ;
			dict[133] = "АПК: Исчезло отсутствие квитанции от 3го"                         ;
			dict[134] = "АПК: Исчез обрыв цепи выхода"                                    ;
			dict[135] = "АПК: Исчезли недопустимые провалы"                               ;
			dict[136] = "АПК: Исчезла неисправность цепи пуска"                          ;
			dict[137] = "АПК: Исчезла неисправность цепи останова"                           ;
			dict[138] = "АПК: Исчезла неисправность у дальнего аппарата(протокол ПВЗ)"  ;
			dict[139] = "АПК: Исчезла неисправность цепи К ПРД"                              ;
			dict[140] = "АПК: Исчезла импульсная помеха у 1го"                                 ;
			dict[141] = "АПК: Исчезло отсутствие квитанции у 1го"                            ;
			dict[142] = "АПК: Исчезли недопустимые провалы у 1го"                              ;
			dict[143] = "АПК: Исчез обрыв цепи выхода у 1го"                                ;
			dict[144] = "АПК: Исчезла импульсная помеха у 2го"                                 ;
			dict[145] = "АПК: Исчезло отсутствие квитанции у 2го"                            ;
			dict[146] = "АПК: Исчезли недопустимые провалы у 2го"                              ;
			dict[147] = "АПК: Исчез обрыв цепи выхода у 2го"                                ;
			dict[148] = "АПК: Исчезла импульсная помеха у 3го"                                 ;
			dict[149] = "АПК: Исчезло отсутствие квитанции у 3го"                            ;
			dict[150] = "АПК: Исчезли недопустимые провалы у 3го"                              ;
			dict[151] = "АПК: Исчез обрыв цепи выхода у 3го"                                ;
			dict[152] = "АПК: Исчезли повышенные шумы в канале"                               ;
			dict[153] = "АПК: Исчезло увеличенное затухание в канале"                         ;
			dict[154] = "АПК: Исчезло длительное отсутствует манипуляции"                      ;

			return dict;
		}

		/// <summary>
		/// Digital channel event codes. Key 64 here carries different text from the same key in the
		/// HF dictionary.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesRXTX_DGTL_Dictionary()
		{
			var dict = new Dictionary<int, string>();
			dict.Add(64						, "Начало передачи команды №#PARAM в цифровой канал");
			dict.Add(65						, "Конец передачи команды №#PARAM в цифровой канал"	);
			dict.Add(EVENT_DGTL_NO_RX_SGNL	, "Зафиксировано пропадание сигнала"				);
			dict.Add(103					, "Восстановлен прием сигнала"						);
			dict.Add(104					, "Отсутствует прием сигнала"						); 
			dict.Add(66						, "Начало приема команды для местной отработки"		);
			dict.Add(67						, "Конец приема команды для местной отработки"		);
			dict.Add(68						, "Начало приема команды для ретрансляции"			);
			dict.Add(69						, "Конец приема команды для ретрансляции"			);
			dict.Add(48						, "Петлевой тест"									);
			dict.Add(49						, "Индикация удаленного отказа (RDI)"				);
			dict.Add(50						, "Ошибка данных"									);
			dict.Add(51						, "Ошибка номера канала"							);
			dict.Add(52						, "Вероятность ошибок в канале"						);

			return dict;
		}
		/// <summary>
		/// Event codes for RXTX with no subtype: the transmit-command and signal entries without
		/// channel wording.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesRXTX_NoSybtype_Dictionary()
		{
			var dict = new Dictionary<int, string>();
			dict.Add(64						, "Начало передачи команды №#PARAM"		);
			dict.Add(65						, "Конец передачи команды №#PARAM"			);
			dict.Add(EVENT_DGTL_NO_RX_SGNL	, "Зафиксировано пропадание сигнала"		);
			dict.Add(103					, "Восстановлен прием сигнала"				);
			dict.Add(104					, "Отсутствует прием cигнала"				); 

			return dict;
		}
		/// <summary>
		/// Input-circuit event codes, with each fault start and end on consecutive keys, such as 68
		/// and 69.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesINDictionary()
		{
			var dict = new Dictionary<int, string>();
			dict.Add(64		, "Начало воздействия на ВХ№#PARAM"								);           
			dict.Add(65		, "Конец воздействия на ВХ№#PARAM"								);          
			dict.Add(68		, "Возникла ошибка автоконтроля цепи ВХ№#PARAM"					);  
			dict.Add(69		, "Исчезла ошибка автоконтроля цепи ВХ№#PARAM"					);  
			dict.Add(70		, "Возникла неисправность в цепи ВХ№#PARAM"						);  
			dict.Add(71		, "Исчезла неисправность в цепи ВХ№#PARAM"						);  
			dict.Add(72		, "Возникла неисправность в источнике питания цепей ВХ "		); 
			dict.Add(73		, "Исчезла неисправность в источнике питания цепей ВХ "			); 
			dict.Add(74		, "Нарушена изоляция цепей Входов управления"					);  
			dict.Add(75		, "Восстановлена изоляция цепей Входов управления"				);  
			dict.Add(76		, "Начало воздействия на ВХ№#PARAM, не превышающее период антидребезга"		);
			dict.Add(77		, "Конец воздействия на ВХ№#PARAM, не превышающее период антидребезга"		);

			return dict;
		}
		/// <summary>
		/// Has the same codes and texts as the ERM dictionary.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesOUTDictionary()
		{
			var dict = new Dictionary<int, string>();
			dict.Add(32    , "Короткое замыкание в обмотке реле №#PARAM" );
			dict.Add(33    , "Обрыв обмотки реле №#PARAM"                );
			dict.Add(34    , "Команда №#PARAM разрешена к исполнению");
			dict.Add(35    , "Срабатывание исполнительного реле №#PARAM" );
			dict.Add(36    , "Возврат исполнительного реле №#PARAM"      );
			dict.Add(EVENT_RELAY_CONTROL_CIRCUIT_ERR, "Неисправность цепи управления реле №#PARAM");

			return dict;
		}
		/// <summary>
		/// Returns an empty dictionary, so every lookup in it misses.
		/// </summary>
		public static Dictionary<int, string> GetDevEventTypesFPADictionary()
		{
			var dict = new Dictionary<int, string>();

			return dict;
		}

	}
}
