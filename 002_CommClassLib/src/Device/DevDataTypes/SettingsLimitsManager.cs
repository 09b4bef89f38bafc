/*
 * Keeps one set of minimum, default and maximum settings values, loads it from limits.xml when
 * constructed and can save it back. Callers read or write a single value by passing a key object
 * that must match the object carried by an attrFieldObj attribute on some field. The private
 * reflection helpers walk nested structs recursively to find that field. Because the settings are
 * structs, each step boxes a copy, edits the box through reflection and then writes it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CommClassLib.Containers;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.Device.DevDataTypes
{
	public class SettingsLimitsManager
	{
		public struct FieldLimits
		{
			public double MaxLimit;
			public double MinLimit;
			public double DevValue;
		}


		private static SettingsLimitsManager instance = null;

		private SettingsLimit settingsLimit;

		/// <summary>
		/// Creates the shared instance on first access and returns that same one afterward; the
		/// constructor is public, so separate instances can still be made.
		/// </summary>
		public static SettingsLimitsManager Instance
		{
			get
			{
				return instance ?? (instance = new SettingsLimitsManager());
			}
		}

		public SettingsLimitsManager()
		{
			settingsLimit = new SettingsLimit();
			// InitArray needs a boxed object so reflection can write into the struct's fields; the
			// box is cast back afterwards, because otherwise the created arrays would stay only in
			// the box.
			object settingsLimit_local = settingsLimit;
			this.InitArray(ref settingsLimit_local);
			this.settingsLimit = (SettingsLimit)settingsLimit_local;
			// LoadLimits runs after InitArray and may replace the whole struct, so the arrays
			// survive only when the file loads without yielding a SettingsLimit.
			this.LoadLimits();
		}

		/// <summary>
		/// получить структуру пар структур зашитых в этой библиотеке (дефолтных настроек)
		/// </summary>
		/// <returns></returns>
		public SettingsLimit GetDefaultLimits()
		{
			// Returns the SetDefaultLimits values, with arrays created as the constructor does
			// through InitArray.
			object limits = SetDefaultLimits();
			// Builds a fresh struct and leaves the stored limits untouched.
			this.InitArray(ref limits);
			return (SettingsLimit)limits;
		}

		/// <summary>
		/// сохранить настройки лимитов в файл
		/// </summary>
		public void SaveLimits()
		{
			using (DeviceDataFlow ddf = new DeviceDataFlow())
			{
				DeviceContainer cont = new DeviceContainer();

				// SettingsLimit travels inside Info as a plain object, so its type is passed to
				// the serializer through extraTypes.
				ddf.extraTypes = new Type[] { typeof(SettingsLimit) };
				cont.SerializeTime = DateTime.Now;
				cont.DevType = Utils.t_cbnt_ntwrk_dev_type.NO_TYPE;
				cont.ContainerType = Utils.t_ContainerType.t_DEVICE_LIMITS;
				List<object> list = new List<object>();
				list.Add(settingsLimit);

				cont.Info = list.ToArray();
				// Uses the same relative path that LoadLimits reads from.
				ddf.Save2Xml(ref cont, "limits.xml");
			}
		}

		/// <summary>
		/// загрузить лимиты из файла
		/// </summary>
		public void LoadLimits()
		{
			using (DeviceDataFlow ddf = new DeviceDataFlow())
			{
				DeviceContainer cont = new DeviceContainer();

				ddf.extraTypes = new Type[] { typeof(SettingsLimit) };
				// If loading fails the built-in defaults are used; if loading succeeds but Info
				// holds no SettingsLimit, the current values are kept.
				if (true == ddf.LoadFromXml(ref cont, "limits.xml"))
				{
					if (0 != cont.Info.Length)
					{
						foreach (object obj in cont.Info)
						{
							// The type must match exactly, and when several SettingsLimit entries
							// are present the last one wins.
							if (typeof(SettingsLimit) == obj.GetType())
							{
								this.settingsLimit = (SettingsLimit)obj;
							}
						}
					}
				}
				else
				{
					// The struct that SetDefaultLimits returns has not had its arrays created by
					// InitArray.
					settingsLimit = SetDefaultLimits();
				}
			}
		}

		/// <summary>
		/// заполнить лимиты значениями по умолчанию
		/// </summary>
		private SettingsLimit SetDefaultLimits()
		{
			// Every field not set below stays zero in all three sets; only four
			// receiver/transmitter fields get limits, for example transmission_level with min 0,
			// default 100 and max 120.
			SettingsLimit limits = new SettingsLimit();

			limits.max_sett.Rx_hf_Settings.rx_tx_hf.transmission_level = 120;
			limits.min_sett.Rx_hf_Settings.rx_tx_hf.transmission_level = 0;
			limits.def_sett.Rx_hf_Settings.rx_tx_hf.transmission_level = 100;

			limits.max_sett.Rx_hf_Settings.rx_tx_hf.frequency_rx = 998000u;
			limits.min_sett.Rx_hf_Settings.rx_tx_hf.frequency_rx = 10000u;
			limits.def_sett.Rx_hf_Settings.rx_tx_hf.frequency_rx = 10000u;

			limits.max_sett.Rx_hf_Settings.rx_tx_hf.frequency_tx = 998000u;
			limits.min_sett.Rx_hf_Settings.rx_tx_hf.frequency_tx = 10000u;
			// Here the default differs from the minimum, whereas frequency_rx uses 10000 for both.
			limits.def_sett.Rx_hf_Settings.rx_tx_hf.frequency_tx = 14000u;

			limits.max_sett.Rx_hf_Settings.rx_tx_hf.rx_prg_att = 20;
			limits.min_sett.Rx_hf_Settings.rx_tx_hf.rx_prg_att = 0;
			limits.def_sett.Rx_hf_Settings.rx_tx_hf.rx_prg_att = 0;

			return limits;
		}

		/// <summary>
		/// создать массивы во всех полях структуры (рекурсивно)
		/// </summary>
		private void InitArray(ref object tgt_struct)
		{
			// Every public array field is replaced by a new one-element array, even one that
			// already held data, so a byte[] field becomes a byte[1] holding 0.
			FieldInfo[] fields = tgt_struct.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);

			foreach (FieldInfo fi in fields)
			{
				Type fieldType = fi.FieldType;
				object fieldValue = fi.GetValue(tgt_struct);
				if (fieldType.IsArray)
				{
					Type elementType = fieldType.GetElementType();
					fi.SetValue(tgt_struct, Array.CreateInstance(elementType, 1));
				}
				else if (fieldValue != null)
				{
					// A nested value arrives boxed, so the edited box has to be set back into the
					// parent or its changes are lost.
					InitArray(ref fieldValue);
					fi.SetValue(tgt_struct, fieldValue);
				}
			}
		}

		/// <summary>
		/// найти значение поля, помеченного атрибутом с заданным объектом
		/// </summary>
		private object GetFieldInfo(Type t_pole, object tgt_struct, object attr)
		{
			// Searches depth-first in declaration order and returns the value of the first field
			// whose attrFieldObj object matches the key; it returns null if no field matches.
			object result = null;
			FieldInfo[] fields = t_pole.GetFields(BindingFlags.Instance | BindingFlags.Public);

			foreach (FieldInfo fi in fields)
			{
				Type fieldType = fi.FieldType;
				// Fields of nested struct types are only searched inside; attributes placed on
				// those struct fields themselves are never checked.
				if (fieldType.IsValueType && !fieldType.IsEnum && !fieldType.IsPrimitive && !fieldType.IsArray)
				{
					object fieldValue = fi.GetValue(tgt_struct);
					result = GetFieldInfo(fieldType, fieldValue, attr);
					if (result != null)
					{
						break;
					}
				}
				else
				{
					object[] attributes = fi.GetCustomAttributes(true);
					if (attributes.Length != 0)
					{
						for (int i = 0; i < attributes.Length; i++)
						{
							if (attributes[i].GetType() == typeof(attrFieldObj))
							{
								attrFieldObj fieldAttr = attributes[i] as attrFieldObj;
								object attrObj = fieldAttr.GetObj();
								Type attrObjType = attrObj.GetType();
								// Both the type and the value must match, so a boxed int 5 does
								// not match a byte 5.
								if (attrObjType == attr.GetType() && attr.Equals(attrObj))
								{
									result = fi.GetValue(tgt_struct);
									return result;
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// задать значение поля, помеченного атрибутом с заданным объектом
		/// </summary>
		private bool SetField(Type t_pole, ref object tgt_struct, object attr, object value)
		{
			bool result = false;
			FieldInfo[] fields = t_pole.GetFields(BindingFlags.Instance | BindingFlags.Public);

			foreach (FieldInfo fi in fields)
			{
				Type fieldType = fi.FieldType;
				// The recursion edits a boxed copy of the nested struct, which is written back
				// only when a match was found inside it.
				if (fieldType.IsValueType && !fieldType.IsEnum && !fieldType.IsPrimitive && !fieldType.IsArray)
				{
					object fieldValue = fi.GetValue(tgt_struct);
					result = SetField(fieldType, ref fieldValue, attr, value);
					if (result)
					{
						fi.SetValue(tgt_struct, fieldValue);
						break;
					}
				}
				else
				{
					object[] attributes = fi.GetCustomAttributes(true);
					if (attributes.Length != 0)
					{
						for (int i = 0; i < attributes.Length; i++)
						{
							if (attributes[i].GetType() == typeof(attrFieldObj))
							{
								attrFieldObj fieldAttr = attributes[i] as attrFieldObj;
								object attrObj = fieldAttr.GetObj();
								Type attrObjType = attrObj.GetType();
								if (attrObjType == attr.GetType() && attr.Equals(attrObj))
								{
									result = true;
									// value must be assignable to the field's type, otherwise
									// FieldInfo.SetValue throws ArgumentException.
									fi.SetValue(tgt_struct, value);
									return result;
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Boxes min_sett, lets SetField edit the box and copies it back; if no field carries the
		/// key, the result is false and the values are unchanged.
		/// </summary>
		public bool SetMin(object pole_atribute, object value)
		{
			object sett = settingsLimit.min_sett;
			bool result = SetField(settingsLimit.min_sett.GetType(), ref sett, pole_atribute, value);
			settingsLimit.min_sett = (settings_saving_set)sett;
			return result;
		}

		public bool SetMax(object pole_atribute, object value)
		{
			object sett = settingsLimit.max_sett;
			bool result = SetField(settingsLimit.max_sett.GetType(), ref sett, pole_atribute, value);
			settingsLimit.max_sett = (settings_saving_set)sett;
			return result;
		}

		/// <summary>
		/// Gives back the bool from SetField boxed as an object, where SetMin and SetMax return
		/// bool.
		/// </summary>
		public object SetDef(object pole_atribute, object value)
		{
			object sett = settingsLimit.def_sett;
			bool result = SetField(settingsLimit.def_sett.GetType(), ref sett, pole_atribute, value);
			settingsLimit.def_sett = (settings_saving_set)sett;
			return result;
		}

		/// <summary>
		/// Reads the in-memory limits and not the file; the result is the field value boxed, or
		/// null when no field carries the key.
		/// </summary>
		public object GetMin(object pole_atribute)
		{
			object result = null;
			result = GetFieldInfo(settingsLimit.min_sett.GetType(), settingsLimit.min_sett, pole_atribute);
			return result;
		}

		public object GetMax(object pole_atribute)
		{
			object result = null;
			result = GetFieldInfo(settingsLimit.max_sett.GetType(), settingsLimit.max_sett, pole_atribute);
			return result;
		}

		public object GetDef(object pole_atribute)
		{
			object result = null;
			result = GetFieldInfo(settingsLimit.def_sett.GetType(), settingsLimit.def_sett, pole_atribute);
			return result;
		}

		/// <summary>
		/// All three sets share one layout, so a single attribute key finds the corresponding field
		/// in min_sett, def_sett and max_sett alike.
		/// </summary>
		[Serializable]
		public struct SettingsLimit
		{
			public settings_saving_set min_sett;
			public settings_saving_set def_sett;
			public settings_saving_set max_sett;
		}
		/// <summary>
		/// The attribute search walks down through these nested structs, and Common_Settings adds
		/// one more level of nesting.
		/// </summary>
		[Serializable]
		public struct settings_saving_set
		{

			public Device_t.t_rxtx_hf_settings_struct Rx_hf_Settings;

			public Device_t.t_erm_settings_struct Erm_settings;

			public Device_t.t_mm_settings_struct Mm_settings;

			public Device_t.t_ccm_settings Ccm_Settings;

			public common_settings_saving_set Common_Settings;
		}


		/// <summary>
		/// общие настройки входов (часть settings_saving_set)
		/// </summary>
		[Serializable]
		public struct common_settings_saving_set
		{
			/// <summary>
			/// общие настройки для входов
			/// формат Device_t.t_input_for_selftest_settings_nt
			/// </summary>
			public Device_t.t_input_for_selftest_settings_nt Input_For_Selftest_Settings_Nt;
			/// <summary>
			/// настройки опроса входов
			/// формат Device_t.t_input_state_scan_settings_nt
			/// </summary>
			public Device_t.t_input_state_scan_settings_nt Input_state_scan_settings;
			/// <summary>
			///  настройки управления движком БВЧ и дополнительной задержкой запуска УО
			/// формат Device_t.t_lpa_work_manager_settings_nt
			/// </summary>
			public Device_t.t_lpa_work_manager_settings_nt Lpa_work_manager_settings;
			/// <summary>
			/// настройки работы драйвера коммутации входа на нагрузку
			/// формат Device_t.t_relay_driver_settings_nt
			/// </summary>
			public Device_t.t_relay_driver_settings_nt Relay_driver_settings;
		}
	}
}
