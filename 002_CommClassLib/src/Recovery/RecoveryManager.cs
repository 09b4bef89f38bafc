using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;

using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.Recovery
{
	#region Класс - менеджер резервных точек
	/// <summary>
	/// Класс - менеджер резервного копирвоания
	/// и загрузки резервной копии
	/// позволяет создать точку резервного копирования, 
	/// загрузить из точки резервного копирования
	/// и сохранить текущий набор как точку резервного копирования
	/// 
	/// Сделан синглтоном по причине: менеджер резервного копирования
	/// сам по себе является подконтрольным и не допускает создания
	/// множественных экземпляров, сделан protected constructor
	/// </summary>
	public class RecoveryManager
	{
		/// <summary>
		/// Lazy singleton without locking. Calls from several threads at first access may build
		/// more than one instance.
		/// </summary>
		private static RecoveryManager instance;
		protected RecoveryManager() { }

		public static RecoveryManager Instance
		{
			get { return instance ?? (instance = new RecoveryManager()); }
		}

		/// <summary>
		/// Bound once at construction to the device singleton, and all backup points read and write
		/// through it.
		/// </summary>
		private Device.Device_t device = Device.Device_t.Instance;
		//Определяет имя файла, в который будет резервироваться состояние устройства
		private const string DEFPOINTNAME = "recovery_point";
		//Определяет расширение файла резервной копии
		private const string DEFRECPOINTEXTENSION = ".zip";
		//Определяет макс. кол-во резервных копий для каждого типа устройства
		private const ushort MAX_RECOVERY_POINTS_COUNT = 16;
		//Определяет размер строки с параметрами версии при сериализации
		private const int DEFCONTROLSTRINGSIZE = 10;
		
		//Структура для Сортировки списка файлов по последнему изменению 
		#region Структура для Сортировки списка файлов по последнему изменению 
		private struct recpointfilestruct_t
		{
			public string _filename;
			public DateTime _creation;

			public recpointfilestruct_t(string _name, DateTime _time)
			{
				_creation = _time;
				_filename = _name;
			}
		}
		#endregion
		
		//Путь к папке с резервными точками
		public string PathToRecoveryFolder = string.Empty;
		//Список резервных точек
		public List<RecoveryPoint> RecoveryPoints = new List<RecoveryPoint>();

		#region Делегаты для оповещения в ЮИ об изменении в списке файлов
		public delegate void OnRecoveryPointsCollectionChangeDelegate();
		public event OnRecoveryPointsCollectionChangeDelegate RecoveryPointsCollectionChange;

		public delegate void OnRecoveryDoneDelegate();
		public event OnRecoveryDoneDelegate OnRecoveryDone;
		#endregion

		//Вытащить все резервные копии для одного унифицированного устройства:
		//Работает только после того как было выполнено подключение
		//которое сцепит устройство с его резервными копиями по UID-у
		public List<RecoveryPoint> GetRecoveryPoints(t_cbnt_ntwrk_dev_type _type, Device.Device_t.UID _uid)
		{
			// A point is returned only when both its container device type and the UID inside the
			// archive match.
			List<RecoveryPoint> retval = new List<RecoveryPoint>();

			retval = RecoveryPoints.FindAll(x => x.GetContainerDevType() == _type && x.ContainsUID(_uid));
			return retval;
		}
		//Получить все файлы резервных копий по пути заданому
		private string[] GetRecoveryFilenames(string _root_dir)
		{
			string[] FilesPath = null;
			try
			{
				// Searches subfolders too, so per-device folders are included. An unreadable or
				// missing root returns null, not an empty array.
				FilesPath = Directory.GetFiles(_root_dir, "*" + DEFRECPOINTEXTENSION, SearchOption.AllDirectories);
			}
			catch (Exception)
			{
			}
			return FilesPath;
		}
		//Получит сериализованное состояние элемента резервного копирования
		public RecoveryPoint GetRecoveryPoint(string _filename)
		{
			if (RecoveryPoint.isRecoveryFile(_filename))
			{
				RecoveryPoint point = new RecoveryPoint(device, _filename);
				return point;
			}
			return null;
		}
		//Производит заполнение RecovryPoints elements согласно файлам внем
		public void ScanRecoveryFolder()
		{
			// Runs the scan on a worker thread. RecoveryPoints is cleared and refilled there while
			// UI code may read it. The change event fires only when at least one point was found.
			if (!string.IsNullOrEmpty(PathToRecoveryFolder))
			{
				using (BackgroundWorker bw = new BackgroundWorker())
				{
					bw.RunWorkerCompleted += (sndr, arg) =>
					{
						if (RecoveryPointsCollectionChange != null && RecoveryPoints.Count > 0)
						{
							RecoveryPointsCollectionChange();
						}
					};
					bw.DoWork += (sndr, arg) =>
					{
						string[] FilesPath = GetRecoveryFilenames(PathToRecoveryFolder);
						// A failed directory listing leaves the old list untouched.
						if (FilesPath != null)
						{
							RecoveryPoints.Clear();
							//Для всех найденых в файлов
							foreach (string filename in FilesPath)
							{
								//Проверить файл на соответсие формату
								if (RecoveryPoint.isRecoveryFile(filename))
								{
									//Заполняем список резервных копий
									RecoveryPoint point = new RecoveryPoint(device, filename);
									point.OnLoadErr += _point_OnLoadErr;
									RecoveryPoints.Add(point);
								}
							}
						}
					};
					bw.RunWorkerAsync();
				}
			}
		}
		/// <summary>
		/// Removes a point that failed to load, matched by its ID. The handler is attached after
		/// the constructor runs, so errors raised inside the constructor do not reach it.
		/// </summary>
		private void _point_OnLoadErr(int id, string _desc)
		{
			int index = RecoveryPoints.FindIndex(x => x.ID == id);
			if (index != -1)
			{
				RecoveryPoints.RemoveAt(index);
			}
		}
		//Получить имена резервных копий по указанному пути
		private List<recpointfilestruct_t> GetPointsFilenamesFromDir(string _directory)
		{
			List<recpointfilestruct_t> retval = new List<recpointfilestruct_t>();
			//Получить список файлов резервных копий для выбранного устройства
			if (Directory.Exists(_directory))
			{
				var files = Directory.GetFiles(_directory);
				foreach (var file in files)
				{
					// Matches on the file name prefix anywhere in the full path, so a directory
					// name containing the prefix matches every file in it.
					if (file.Contains(DEFPOINTNAME))
					{
						retval.Add(new recpointfilestruct_t(file, File.GetCreationTime(file)));
					}
				}
			}
			return retval;
		}
		private string[] GetPointsFilenamesByUID(Device.Device_t.DevID _ID)
		{
			List<string> retval = new List<string>();

			string[] FilesPath = GetRecoveryFilenames(PathToRecoveryFolder);
			if (FilesPath != null)
			{
				foreach (var filename in FilesPath)
				{
					// Plain substring match on the UID text. A UID that is a substring of another
					// one (for example 1 in 12) also collects the other device's files.
					if (filename.Contains(_ID.DevUID.ToString()))
					{
						retval.Add(filename);
					}
				}
			}
			return retval.ToArray();
		}
		//Получить имя самой ранней резервной копии для выбранного устройства
		private string GetEarliestRecPointFilename(List<recpointfilestruct_t> _recpoint_lst)
		{
			string retval = string.Empty;
			// The start value is "now", so only files created before this moment are found. With
			// no older file the returned name stays empty even when the list is not empty.
			recpointfilestruct_t temp_file_info = new recpointfilestruct_t(string.Empty, DateTime.Now);
			
			if (_recpoint_lst != null && _recpoint_lst.Count > 0)
			{ 
				//Получить имя самого первого файла
				foreach (var file_info in _recpoint_lst)
				{
					if (file_info._creation < temp_file_info._creation)
					{
						temp_file_info = file_info;
					}
				}
				return temp_file_info._filename;
			}
			return string.Empty;
		}
		//Получить имя самой последней резервной копии для выбранного устройства
		private string GetLatestRecPointFilename(List<recpointfilestruct_t> _recpoint_lst)
		{
			if (_recpoint_lst != null && _recpoint_lst.Count > 0)
			{
				return _recpoint_lst.OrderByDescending(x => x._creation).First()._filename;
			}
			return string.Empty;
		}
		//Процедура контроля за количеством резервных копий
		private void TrimRecoveryFolder(string _directory)
		{
			// This local hides the event of the same name. Deleting the earliest files leaves
			// MAX_RECOVERY_POINTS_COUNT of them. For 18 files, 2 are deleted.
			var RecoveryPointsCollectionChange = GetPointsFilenamesFromDir(_directory);
			if (RecoveryPointsCollectionChange.Count > 0 && RecoveryPointsCollectionChange.Count > MAX_RECOVERY_POINTS_COUNT)
			{
				//Удаляем самые первест созданне файлы, оставляя максимально количество файлов
				//Кол-во файлов = (Кол-вором структур в списке) - (Максимальное кол-во точек восстановления)
				int points_to_delete_count = RecoveryPointsCollectionChange.Count - MAX_RECOVERY_POINTS_COUNT;
				while (points_to_delete_count > 0)
				{
					string filename = GetEarliestRecPointFilename(RecoveryPointsCollectionChange);

					// An empty name from GetEarliestRecPointFilename makes File.Delete throw
					// ArgumentException.
					File.Delete(filename);
					RecoveryPointsCollectionChange.Remove(RecoveryPointsCollectionChange.Find(x => x._filename == filename));

					points_to_delete_count--;
				}
				RecoveryPointsCollectionChange.Clear();
			}
			
		}
		//Создаёт резервную копию и сохраняет все устройства в одном файле
		private void _SaveWholeCbntState(string _filename)
		{
			List<t_DevSerializeTypes> _ser_mod_lst = new List<t_DevSerializeTypes>();
			_ser_mod_lst.Add(t_DevSerializeTypes.t_CBNT_NTWRK_SPEC);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_WHOLE_MM_SETTINGS);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_WHOLE_RXTX_DGTL_SETTINGS);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_101_SETTINGS);
			_ser_mod_lst.Add(t_DevSerializeTypes.t_SESSION_INFO);
			RecoveryPoint.SaveAll(device, _filename, _ser_mod_lst);
		}
		
		//Создаёт резервную точку со всеми устройствами в одном файле
		public void SaveAllToOneFile(string _filename)
		{
			_SaveWholeCbntState(_filename);
		}
		public void SaveAllToOneFile()
		{
			DateTime time = DateTime.Now;
			// The date parts are not zero-padded, so 1/11 and 11/1 both give "111". Names can
			// collide, and names do not sort by time.
			string filename = PathToRecoveryFolder + "\\" + DEFPOINTNAME + "_" +
							time.Year.ToString() + time.Month.ToString() + time.Day.ToString() +
							"_" + time.Hour.ToString() + time.Minute.ToString() + time.Second.ToString() +
							DEFRECPOINTEXTENSION;
			_SaveWholeCbntState(filename);
		}
		//Создаёт резервную копию только устройства указанного типа и его UID-а
		public void SaveDiffByUID(Device.Device_t.DevID id)
		{
			string dir_name = PathToRecoveryFolder + "\\" + id.DevType.ToString() + "\\" + id.DevUID.ToString();
			// The newest-created file is the reference for the change check.
			string last_point = GetLatestRecPointFilename(GetPointsFilenamesFromDir(dir_name));

			#region Лист сериализации
			List<t_DevSerializeTypes> ser_swt = new List<t_DevSerializeTypes>();
			// Device types other than ERM and MM get an empty list, and a point is still written
			// for them.
			switch(id.DevType)
			{
				case t_cbnt_ntwrk_dev_type.ERM:
					ser_swt.Add(t_DevSerializeTypes.t_101_SETTINGS);
					ser_swt.Add(t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE);
					ser_swt.Add(t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE);
					break;
				case t_cbnt_ntwrk_dev_type.MM:
					ser_swt.Add(t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE);
					break;
			}
			#endregion

			DateTime time;
			string filename;

			//Если и правда было создано хотябы одна точка восстановления
			if (last_point != string.Empty)
			{
				RecoveryPoint last_rec = new RecoveryPoint(device, last_point);
				//Если нет отличий от ПТ - выходим
				if (last_rec.HasDifferencesFromCurrent(ser_swt, id) == false)
				{
					return;
				}
			}
			time = DateTime.Now;
			filename = dir_name + "\\" + DEFPOINTNAME + "_" +
							time.Year.ToString() + time.Month.ToString() + time.Day.ToString() +
							"_" + time.Hour.ToString() + time.Minute.ToString() + time.Second.ToString() +
							DEFRECPOINTEXTENSION;
			
			//Создание папки для ПВ
			if (!Directory.Exists(dir_name))
			{
				Directory.CreateDirectory(dir_name);
			}
			else
			{
				//Удалить самый старый файл, если количество файлов бОльше чем задано
				TrimRecoveryFolder(dir_name);
			}

			RecoveryPoint.SaveByUID(device, filename, ser_swt, id);
		}
		//Создаёт резервную копию со всеми устройствами в отдельной папке
		public void SaveAllDiffByDevTypes()
		{
			// Saves run on a worker thread, one device after another. OnRecoveryDone is raised on
			// completion whether or not a save threw. Errors end up only in the completion args.
			using (BackgroundWorker bw = new BackgroundWorker())
			{
				bw.WorkerReportsProgress = false;
				bw.WorkerSupportsCancellation = false;
				bw.DoWork += (sndr, arg) =>
				{
					Device.Device_t.DevID[] id_arr = device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
					foreach (var id in id_arr)
					{
						SaveDiffByUID(id);
					}
				};
				bw.RunWorkerCompleted += (sndr, arg) =>
				{
					if (OnRecoveryDone != null)
					{
						OnRecoveryDone();
					}
				};
				bw.RunWorkerAsync();
			}
		}
		public void LoadLastRecoveryPoint(Device.Device_t.DevID[] _id_arr)
		{
			if (_id_arr != null && _id_arr.Length > 0)
			{
				List<t_DevSerializeTypes> tst_lst = new List<t_DevSerializeTypes>();
				tst_lst.Add(t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE);
				tst_lst.Add(t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE);
				tst_lst.Add(t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE);
				tst_lst.Add(t_DevSerializeTypes.t_101_SETTINGS);

				foreach (var _id in _id_arr)
				{
					//Построение пути к устройству в папке ПВ
					string dir_name = PathToRecoveryFolder + "\\" + _id.DevType.ToString() + "\\" + _id.DevUID.ToString();
					// Loads the newest-created file in each device folder.
					string last_point = GetLatestRecPointFilename(GetPointsFilenamesFromDir(dir_name));
					//Загружаем всё состояние только если есть файл в каталоге
					if (RecoveryPoint.isRecoveryFile(last_point))
					{
						using (RecoveryPoint last_rec = new RecoveryPoint(device, last_point))
						{
							last_rec.Load(last_point, tst_lst);
						}
					}
				}
			}
		}
		public void CloseResources()
		{ 
		}
	}
	#endregion
}
