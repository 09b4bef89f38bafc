/*
 * One parsed Intel HEX record; ToString shows only its record type.
 */
using System;

namespace CommClassLib.Hex
{
	public class HexRecord
	{
		public UInt16 Offset;
		public HexType Type;
		public byte[] Data;
		public byte Chksum;
		public override string ToString()
		{
			string temp = this.Type.ToString();

			
			return temp;
		}
	}
}
