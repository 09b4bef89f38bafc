/*
 * Creates and restores device recovery points, each a zip file holding one XML-serialized
 * DeviceContainer. Saving asks Device_t for one object per requested serialize type, keeps the
 * non-null ones in the parallel arrays SerializeTypes and Info, and compresses the result. Reading
 * goes through the same DeviceDataFlow with the same extra types, and rejects any container whose
 * type is not t_DEVICE_RECOVERY. An instance reads its file once in the constructor and caches the
 * container. The cached container then serves the UID and device-type queries, the XML comparison
 * against the live device, and loading the selected objects back through
 * SetSupportedSerializeableFields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Utils;

namespace CommClassLib.Recovery
{
	#region Точка восстановления
	/// <summary>
	/// Точка восстановления: zip-файл с контейнером DeviceContainer (тип t_DEVICE_RECOVERY),
	/// в котором SerializeTypes[i] описывает объект Info[i], взятый из Device_t.GetSerializableObject.
	/// </summary>
	public class RecoveryPoint : IDisposable
	{
		//Расширение файла резервной копии
		private const string DEFRECPOINTEXTENSION = ".zip";
		//Имя xml внутри архива
		private const string DEFXMLNAME = "recovery_point.xml";

		/// <summary>
		/// Shared by all instances; Interlocked gives each point a distinct ID starting at 1, even
		/// when points are created on several threads.
		/// </summary>
		private static int id_counter = 0;

		private Device_t device;
		/// <summary>
		/// Null when the file could not be read or after Dispose, so every public member checks it
		/// before use.
		/// </summary>
		private DeviceContainer container = null;

		public int ID { get; private set; }
		public string FileName { get; private set; }

		public delegate void OnLoadErrDelegate(int id, string desc);
		public event OnLoadErrDelegate OnLoadErr;

		public RecoveryPoint(Device_t _device, string _filename)
		{
			device = _device;
			FileName = _filename;
			ID = Interlocked.Increment(ref id_counter);
			container = ReadContainer(_filename);
			if (container == null)
			{
				RaiseLoadErr("Ошибка чтения точки восстановления " + _filename);
			}
		}

		//Проверка файла на соответствие формату точки восстановления
		public static bool isRecoveryFile(string _filename)
		{
			// Only the name, the existence of the file and the extension are checked; ".ZIP" also
			// passes because the comparison ignores case.
			return !string.IsNullOrEmpty(_filename) && File.Exists(_filename) &&
				string.Equals(Path.GetExtension(_filename), DEFRECPOINTEXTENSION, StringComparison.OrdinalIgnoreCase);
		}

		//Тип устройства, для которого сделана точка
		public t_cbnt_ntwrk_dev_type GetContainerDevType()
		{
			return container != null ? container.DevType : t_cbnt_ntwrk_dev_type.NO_TYPE;
		}

		public bool ContainsUID(Device_t.UID _uid)
		{
			if (container == null || container.UIDs == null)
				return false;
			// UIDs are matched by their byte contents, not by reference.
			return Array.Exists(container.UIDs, x => SameUID(x.DevUID, _uid));
		}

		//Сохранить всё устройство в одном файле
		public static void SaveAll(Device_t _device, string _filename, List<t_DevSerializeTypes> _types)
		{
			// With a null id, Build takes whole-device objects, so the point lists every device
			// UID and is typed ALL.
			DeviceContainer cnt = Build(_device, _types, null);
			cnt.UIDs = _device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
			cnt.DevType = t_cbnt_ntwrk_dev_type.ALL;
			WriteContainer(cnt, _filename);
		}

		//Сохранить данные одного устройства
		public static void SaveByUID(Device_t _device, string _filename, List<t_DevSerializeTypes> _types, Device_t.DevID _id)
		{
			DeviceContainer cnt = Build(_device, _types, _id);
			cnt.UIDs = new Device_t.DevID[] { _id };
			cnt.DevType = _id.DevType;
			WriteContainer(cnt, _filename);
		}

		//Есть ли отличия сохранённого от текущего состояния устройства
		public bool HasDifferencesFromCurrent(List<t_DevSerializeTypes> _types, Device_t.DevID _id)
		{
			// An unreadable or incomplete point counts as different, so callers never treat it as
			// matching.
			if (container == null || container.SerializeTypes == null || container.Info == null)
				return true;
			foreach (t_DevSerializeTypes type in _types)
			{
				object current = device.GetSerializableObject(type, _id);
				int index = Array.IndexOf(container.SerializeTypes, type);
				// A type absent from the point yields null, which ToXml turns into an empty
				// string; it therefore differs unless the current object is also null.
				object saved = (index >= 0 && index < container.Info.Length) ? container.Info[index] : null;
				// Comparing serialized text avoids the need for Equals overrides on the device
				// objects; any field the serializer writes differently counts as a change.
				if (ToXml(current) != ToXml(saved))
					return true;
			}
			return false;
		}

		//Загрузить в устройство данные указанных типов
		public bool Load(string _filename, List<t_DevSerializeTypes> _types)
		{
			// The file is re-read only when the name changes; the same name reuses the cached
			// container even if the file changed on disk.
			if (_filename != FileName)
			{
				FileName = _filename;
				container = ReadContainer(_filename);
			}
			if (container == null || container.SerializeTypes == null || container.Info == null)
			{
				RaiseLoadErr("Ошибка чтения точки восстановления " + _filename);
				return false;
			}
			List<object> objs = new List<object>();
			// Types and objects are paired by index, up to the shorter array.
			for (int i = 0; i < container.SerializeTypes.Length && i < container.Info.Length; i++)
			{
				if (_types.Contains(container.SerializeTypes[i]) && container.Info[i] != null)
					objs.Add(container.Info[i]);
			}
			object[] arr = objs.ToArray();
			// Runtime types are taken from the objects themselves, so obj_types stays parallel to
			// arr.
			Type[] obj_types = objs.Select(x => x.GetType()).ToArray();
			return device.SetSupportedSerializeableFields(ref arr, obj_types, container.UIDs);
		}

		public void Dispose()
		{
			// After this, Load with the same file name fails, and HasDifferencesFromCurrent
			// returns true.
			container = null;
		}

		private void RaiseLoadErr(string _desc)
		{
			if (OnLoadErr != null)
				OnLoadErr(ID, _desc);
		}

		private static DeviceContainer Build(Device_t _device, List<t_DevSerializeTypes> _types, Device_t.DevID? _id)
		{
			DeviceContainer cnt = new DeviceContainer();
			cnt.ContainerType = t_ContainerType.t_DEVICE_RECOVERY;
			cnt.SerializeTime = DateTime.Now;
			cnt.User = Environment.UserName;
			List<t_DevSerializeTypes> types = new List<t_DevSerializeTypes>();
			List<object> info = new List<object>();
			foreach (t_DevSerializeTypes type in _types)
			{
				// Null objects are skipped together with their type, so SerializeTypes[i] always
				// describes Info[i].
				object obj = _id.HasValue ? _device.GetSerializableObject(type, _id.Value) : _device.GetSerializableObject(type);
				if (obj != null)
				{
					types.Add(type);
					info.Add(obj);
				}
			}
			cnt.SerializeTypes = types.ToArray();
			cnt.Info = info.ToArray();
			return cnt;
		}

		private static Type[] ExtraTypes()
		{
			// XmlSerializer needs the concrete types of the object-typed Info entries; the same
			// list must be used for both writing and reading.
			return Device_t.GetSupportedSerializeableTypes().Distinct().ToArray();
		}

		private static void WriteContainer(DeviceContainer _cnt, string _filename)
		{
			using (DeviceDataFlow flow = new DeviceDataFlow())
			{
				flow.extraTypes = ExtraTypes();
				flow.Save2CompressedXml(ref _cnt, _filename, DEFXMLNAME);
			}
		}

		private static DeviceContainer ReadContainer(string _filename)
		{
			// A missing file or a wrong extension gives null without opening the file.
			if (!isRecoveryFile(_filename))
				return null;
			DeviceContainer cnt = new DeviceContainer();
			try
			{
				using (DeviceDataFlow flow = new DeviceDataFlow())
				{
					flow.extraTypes = ExtraTypes();
					// A false result and any exception both end in null, which the callers report
					// as a read error.
					if (!flow.LoadCompressedXml(ref cnt, _filename))
						return null;
				}
			}
			catch (Exception)
			{
				return null;
			}
			return cnt.ContainerType == t_ContainerType.t_DEVICE_RECOVERY ? cnt : null;
		}

		private static bool SameUID(Device_t.UID _a, Device_t.UID _b)
		{
			// Two null byte strings are equal; a null string and a non-null string are not.
			if (_a.Str == null || _b.Str == null)
				return _a.Str == _b.Str;
			return _a.Str.SequenceEqual(_b.Str);
		}

		private static string ToXml(object _obj)
		{
			// An empty string for null lets a missing current object match a missing saved one.
			if (_obj == null)
				return string.Empty;
			using (StringWriter sw = new StringWriter())
			{
				new XmlSerializer(_obj.GetType()).Serialize(sw, _obj);
				return sw.ToString();
			}
		}
	}
	#endregion
}
