/*
 * LgDecoder and LgEncoder carry the header in both directions: Parse fills this instance from
 * bytes, and ToBytes writes it back out.
 */
using System;

namespace CommClassLib.Device
{
	public class LgHeader
	{
		public byte Version;
		public byte SchemeCount;
		public byte[] Reserve;
		public UInt16 CRC16;

		public void Parse(byte[] data)
		{
			var dec = new LgDecoder(data);
			dec.Header(this);
		}

		public byte[] ToBytes()
		{
			var enc = new LgEncoder();
			enc.Header(this);
			return enc.GetData();
		}

		public LgHeader()
		{
		}
	}
}
