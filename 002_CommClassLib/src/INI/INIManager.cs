/*
 * Stores and loads settings objects as XML files through XmlSerializer, despite the INI naming.
 * Read builds a serializer for the requested type and returns the deserialized object. Write
 * serializes the instance under its runtime type. The derived classes only declare public fields,
 * and XmlSerializer writes and reads each of those fields.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace CommClassLib.INI
{
	[Serializable]
	public class InitialSettingsBase
	{
		/// <summary>
		/// Чтение INI-файла.
		/// </summary>
		/// <param name="_filename"> Имя файла </param>
		/// <param name="_type"> Тип объекта </param>
		public static object Read(string _filename, System.Type _type)
		{
			object ret = null;
			// Only strict subclasses pass this check, so passing typeof(InitialSettingsBase)
			// itself, or any unrelated type, returns null without opening the file.
			if(_type.IsSubclassOf(typeof(InitialSettingsBase)))
			{
				XmlSerializer ser = new XmlSerializer(_type);
				// The reader is opened outside the try block, so a missing or locked file throws
				// to the caller. Only failures inside Deserialize are swallowed, and those leave
				// ret null.
				using(StreamReader srr = new StreamReader(_filename))
				{
					try
					{
						ret = ser.Deserialize(srr);
						srr.Close();
					}
					catch
					{
						//error
					}

				}
			}

			return ret;
		}
		/// <summary>
		/// Запись INI-файл.
		/// </summary>
		/// <param name="_filename"> Имя файла </param>
		public void Write(string _filename)
		{
			// GetType() gives the derived type, so all fields of a subclass are written and not
			// just the base class's members.
			XmlSerializer ser = new XmlSerializer(GetType());
			using(TextWriter writer = new StreamWriter(_filename))
			{
				ser.Serialize(writer, this);
			}

		}
	}

	public class InitialSettingsRegInfo : InitialSettingsBase
	{
		public string LoLevel;
		public string IPAddr;
		public bool StoreLoginData;
		public string FirstName;
		public string LastName;
		public string Patronym;
		public string Company;
        public string P;
		public int Port;
	}

	public class InitialSettings61850DevInfo : InitialSettingsBase
	{
		public string IPAddr;
		public int Port;
		public bool StoreLoginData;
		public string FirstName;
		public string LastName;
		public string Patronym;
		public string Company;
		public string P;
		public byte DeviceAddr;
	}

	public class BlankSettingsIni : InitialSettingsBase
	{
		public string MstUid;
		public Device.Device_t.t_cbnt_info_struct blank;
		public Containers.DataContainerStringInfo0 dc_info;

		/// <summary>
		/// Filling every member here means a freshly created object serializes complete elements
		/// instead of leaving null members out.
		/// </summary>
		public BlankSettingsIni()
		{
			MstUid = "";
			blank = new Device.Device_t.t_cbnt_info_struct();
			dc_info = new Containers.DataContainerStringInfo0();
		}
	}

}
