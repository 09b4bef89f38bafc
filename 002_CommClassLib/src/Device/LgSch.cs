using System;
using System.Collections.Generic;

namespace CommClassLib.Device
{
	public class LgSch
	{
		public byte Num;
		public byte Settings;
		public bool Or
		{
			// Settings is a byte, so the flag is its highest bit (bit 7).
			get { return (this.Settings >> 7) == 1; }
		}
		public List<LgGate>	Gates;
		public UInt16 CRC;

		public LgSch()
		{
			this.Gates = new List<LgGate>();
		}

		/// <summary>
		/// Parsing fills this object in place via LgDecoder; Gates are filled by the decoder.
		/// </summary>
		public void Parse(byte[] data)
		{
			var dec = new LgDecoder(data);
			dec.Sch(this);
		}

		public byte[] ToBytes()
		{
			var enc = new LgEncoder();
			enc.Sch(this);
			return enc.GetData();
		}
	}
}
