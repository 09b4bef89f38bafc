/*
 * Holds a serializable settings record made of a one-byte block_addr, a 16-bit length and a data
 * byte array.
 */
using System;
using CommClassLib.Utils;
using CommClassLib.Device.DevDataTypes;

namespace CommClassLib.Device.DevDataTypes.CommonDev.SettingsNewType.General
{
	public class SerializeCommonSettings
	{
		/// <summary>
		/// структура сохранения настроек
		/// </summary>
		[Serializable]
		public struct SerializableCommonStruct
		{
			public byte block_addr;
			public UInt16 length;
			public byte[] data;
		}

	}
}
