/*
 * Converts LgInTypes values to and from their short Russian labels, and to and from a combined
 * UInt32 bit mask. ToString and Parse(string) are mirror switches over the same 22 members, so
 * each listed member survives a round trip through its label. ToUInt32 merges several members into
 * one mask, and Parse(UInt32) splits a mask back into members. ToStringsAll labels every enum
 * member in the order Enum.GetValues returns them.
 */
using System;
using System.Collections.Generic;

namespace CommClassLib.Device {
	public static class LgInTypesEx {
		/// <summary>
		/// получить все символьные представления
		/// </summary>
		public static string[] ToStringsAll() {
			// Gives one label per enum member. Members with no case in ToString, such as None,
			// appear as "-".
			LgInTypes[] allvalues = (LgInTypes[])Enum.GetValues(typeof(LgInTypes));
			string[] retStrs = new string[allvalues.Length];
			for (int i = 0; i < retStrs.Length; i++) {
				LgInTypes item = allvalues[i];
				retStrs[i] = LgInTypesEx.ToString(item);
			}
			return retStrs;
		}
		public static string ToString(LgInTypes type) {
			// This is the result for any value with no case, including None and combined masks.
			// The switch matches only single members exactly, so a mask of two members also yields
			// "-".
			string ret = "-";
			switch (type) {
				case LgInTypes.DSR_BLOCK_IN_INPUT_01_16:
					ret = "ВХ1";
					break;
				case LgInTypes.DSR_BLOCK_IN_INPUT_17_32:
					ret = "ВХ2";
					break;
				case LgInTypes.DSR_BLOCK_IN_INPUT_33_48:
					ret = "ВХ3";
					break;
				case LgInTypes.DSR_BLOCK_IN_INPUT_49_64:
					ret = "ВХ4";
					break;
				case LgInTypes.DSR_BLOCK_IN_MDV_1:
					ret = "МДВ1";
					break;
				case LgInTypes.DSR_BLOCK_IN_MDV_2:
					ret = "МДВ2";
					break;
				case LgInTypes.DSR_BLOCK_IN_MDV_3:
					ret = "МДВ3";
					break;
				case LgInTypes.DSR_BLOCK_IN_MDV_4:
					ret = "МДВ4";
					break;
				case LgInTypes.DSR_BLOCK_IN_CCM_01_32:
					ret = "ЦКК(1-32)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CCM_33_64:
					ret = "ЦКК(33-64)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_1_01_32:
					ret = "ЦКС1.1(1-32)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_1_33_64:
					ret = "ЦКС1.1(33-64)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_2_01_32:
					ret = "ЦКС1.2(1-32)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_2_33_64:
					ret = "ЦКС1.2(33-64)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_1_01_32:
					ret = "ЦКС2.1(1-32)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_1_33_64:
					ret = "ЦКС2.1(33-64)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_2_01_32:
					ret = "ЦКС2.2(1-32)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_2_33_64:
					ret = "ЦКС2.2(33-64)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_HF_1_01_32:
					ret = "СФС1(1-32)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_HF_1_33_64:
					ret = "СФС1(33-64)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_HF_2_01_32:
					ret = "СФС2(1-32)";
					break;
				case LgInTypes.DSR_BLOCK_IN_CMD_HF_2_33_64:
					ret = "СФС2(33-64)";
					break;
			}
			return ret;
		}
		public static UInt32 ToUInt32(LgInTypes[] values) {
			// Because the members are OR-ed together, their order and any duplicates do not change
			// the result, and an empty array gives 0. For example, ВХ1 and МДВ2 give the bitwise
			// OR of their two values.
			UInt32 retval = 0;
			foreach (var item in values) {
				retval |= (UInt32)item;
			}
			return retval;
		}
		public static LgInTypes Parse(string str) {
			// Unmatched input returns 0, including a label that differs in case or spacing and
			// null. A C# string switch compares exactly and sends null to no case.
			LgInTypes ret = 0;
			switch (str) {
				case "ВХ1":
					ret = LgInTypes.DSR_BLOCK_IN_INPUT_01_16;
					break;
				case "ВХ2":
					ret = LgInTypes.DSR_BLOCK_IN_INPUT_17_32;
					break;
				case "ВХ3":
					ret = LgInTypes.DSR_BLOCK_IN_INPUT_33_48;
					break;
				case "ВХ4":
					ret = LgInTypes.DSR_BLOCK_IN_INPUT_49_64;
					break;
				case "МДВ1":
					ret = LgInTypes.DSR_BLOCK_IN_MDV_1;
					break;
				case "МДВ2":
					ret = LgInTypes.DSR_BLOCK_IN_MDV_2;
					break;
				case "МДВ3":
					ret = LgInTypes.DSR_BLOCK_IN_MDV_3;
					break;
				case "МДВ4":
					ret = LgInTypes.DSR_BLOCK_IN_MDV_4;
					break;
				case "ЦКК(1-32)":
					ret = LgInTypes.DSR_BLOCK_IN_CCM_01_32;
					break;
				case "ЦКК(33-64)":
					ret = LgInTypes.DSR_BLOCK_IN_CCM_33_64;
					break;
				case "ЦКС1.1(1-32)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_1_01_32;
					break;
				case "ЦКС1.1(33-64)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_1_33_64;
					break;
				case "ЦКС1.2(1-32)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_2_01_32;
					break;
				case "ЦКС1.2(33-64)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_1_2_33_64;
					break;
				case "ЦКС2.1(1-32)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_1_01_32;
					break;
				case "ЦКС2.1(33-64)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_1_33_64;
					break;
				case "ЦКС2.2(1-32)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_2_01_32;
					break;
				case "ЦКС2.2(33-64)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_DGTL_2_2_33_64;
					break;
				case "СФС1(1-32)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_HF_1_01_32;
					break;
				case "СФС1(33-64)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_HF_1_33_64;
					break;
				case "СФС2(1-32)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_HF_2_01_32;
					break;
				case "СФС2(33-64)":
					ret = LgInTypes.DSR_BLOCK_IN_CMD_HF_2_33_64;
					break;
			}
			return ret;
		}
		/// <summary>
		/// Splits a mask back into members by testing each one's bits. Example: mask with the bits
		/// of ВХ1 and МДВ2 returns both. None (0) is skipped, since x &amp; 0 == 0 always.
		/// </summary>
		public static LgInTypes[] Parse(UInt32 i) {
			// Bits that belong to no member are dropped silently. The result follows
			// Enum.GetValues order, not the order in which the bits were set.
			LgInTypes x = (LgInTypes)i;
			List<LgInTypes> retList = new List<LgInTypes>();
			var allvalues = Enum.GetValues(typeof(LgInTypes));
			foreach (var ivalue in allvalues) {
				LgInTypes realvalue = (LgInTypes)ivalue;
				if (realvalue != LgInTypes.None && (x & realvalue) == realvalue) {
					retList.Add(realvalue);
				}
			}
			return retList.ToArray();
		}
	}
}
