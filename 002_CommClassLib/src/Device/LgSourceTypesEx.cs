/*
 * Converts a source byte to a label and back. 0xFE and 0xFF have fixed labels, and every other
 * value prints as a prefix plus its number.
 */
using System;

namespace CommClassLib.Device
{
	/// <summary>
	/// Типы источников
	/// </summary>
	public static class LgSourceTypesEx
	{
		public static string ToString(byte src)
		{
			string res; 
			if (src == 0xFE)
				res = "ВХ";
			else if (src == 0xFF)
				res = "ВЫХ";
			else
				res = "РЕГ" + src;
			return res;
		}

		public static byte Parse(string str)
		{
			byte res;
			// Digits parse directly. Text matching none of the labels returns 0, because the
			// failed TryParse sets res to 0.
			if (!Byte.TryParse(str, out res))
			{
				str = str.ToUpper();
				if (str == "ВХ")
					res = 0xFE;
				else if (str == "ВЫХ")
					res = 0xFF;
				else if (str.StartsWith("РЕГ"))
					Byte.TryParse(str.Substring(3), out res);
			}
			return res;
		}
	}
}
