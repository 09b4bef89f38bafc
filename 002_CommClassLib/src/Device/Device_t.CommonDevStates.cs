/*
 * Decodes a device's raw state block into typed per-utility state objects and writes some of them
 * back to bytes. CommonDevStates reads a 16-bit prefix and then records made of a number byte, a
 * length byte and a payload. It chooses a UtilityStates subclass by device subtype and type, and
 * that subclass's TryParse fills typed fields from the payload. FpaIndiDriverStates and
 * InputVolCntrlStates_t first look up the entry in CommonDevProperties that has the same utility
 * number, because it supplies counts they rely on, and they parse only when a parsed match exists.
 * ETH_Comm_Settings_nt converts IP, gateway and mask between four-byte arrays and a 14-byte
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
	public partial class Device_t
	{
		public partial class ETH_Comm_Settings_nt : UtilitySettings_nt
		{
			/// <summary>
			/// Sequential layout with Pack = 1 and three four-byte arrays makes Marshal.SizeOf of
			/// this struct 12, which GetLength uses.
			/// </summary>
			[Serializable()]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public struct t_eth_comm_settings_nt
			{
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
				[attrFieldObj(enum_eth_comm_identity.IP)]
				public byte[] ip;
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
				[attrFieldObj(enum_eth_comm_identity.GW)]
				public byte[] gw;
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
				[attrFieldObj(enum_eth_comm_identity.MASK)]
				public byte[] mask;
			}

			/// <summary>
			/// The getter wraps the stored four bytes in an IPAddress. The setter stores
			/// GetAddressBytes, which gives four bytes for an IPv4 address, the size ToArray
			/// expects for each field.
			/// </summary>
			public IPAddress GW
			{
				get
				{
					return new IPAddress(Settings.gw);
				}
				set
				{
					Settings.gw = value.GetAddressBytes();
				}
			}
			public IPAddress Mask
			{
				get
				{
					return new IPAddress(Settings.mask);
				}
				set
				{
					Settings.mask = value.GetAddressBytes();
				}
			}
			/// <summary>
			/// Writes UtilityNum, Length, then ip, gw and mask in that order into the 14 bytes
			/// GetLength reports. All three Settings arrays must already be filled, normally by
			/// TryParse.
			/// </summary>
			public override byte[] ToArray()
			{
				byte[] result = new byte[GetLength()];
				int position = 0;
				result[position] = UtilityNum;
				position++;
				result[position] = Length;
				position++;
				Settings.ip.CopyTo(result, position);
				position += Settings.ip.Length;
				Settings.gw.CopyTo(result, position);
				position += Settings.gw.Length;
				Settings.mask.CopyTo(result, position);
				position+=Settings.mask.Length;
				return result;
			}
			public override bool TryParse()
			{
				bool result = false;
				// The payload must be exactly Length minus the two one-byte header fields. For
				// example, Length 14 requires 12 data bytes, four each for ip, gw and mask; any
				// other size returns false and leaves Settings untouched.
				if (this.data != null && this.data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
				{
					try
					{
						// Settings is replaced before reading, so if a read throws, it keeps the
						// partly filled arrays while false is returned.
						Settings = new t_eth_comm_settings_nt();
						Settings.ip = new byte[4];
						Settings.gw = new byte[4];
						Settings.mask = new byte[4];
						using (System.IO.MemoryStream stream = new System.IO.MemoryStream(this.data))
						{
							for (int i = 0; i < 4; i++)
							{
								Settings.ip[i] = MemStreamUtils.MemStreamReadByte(stream);
							}
							for (int i = 0; i < 4; i++)
							{
								Settings.gw[i] = MemStreamUtils.MemStreamReadByte(stream);
							}
							for (int i = 0; i < 4; i++)
							{
								Settings.mask[i] = MemStreamUtils.MemStreamReadByte(stream);
							}
						}
						result = true;
					}
					catch (Exception)
					{
						result = false;
					}
				}
				return result;
			}
			/// <summary>
			/// Stores the header and payload, then parses. The TryParse result is discarded, so a
			/// payload of the wrong size leaves Settings as it was.
			/// </summary>
			public ETH_Comm_Settings_nt(byte _util_num, byte _length, byte[] _data)
			{
				this.UtilityNum = _util_num;
				this.Length = _length;
				this.data = _data;
				TryParse();
			}
			public override int GetLength()
			{
				// 1 byte for Length + 1 for UtilityNum + 12 for the struct = 14.
				int result = Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType()) + Marshal.SizeOf(typeof(t_eth_comm_settings_nt));
				return result;
			}
		}
		/// <summary>
		/// Holds one device's raw state block and the list of typed utility states built from it,
		/// either parsed or as defaults.
		/// </summary>
		public class CommonDevStates
		{
			public t_cbnt_ntwrk_dev_subtype block_subtype;
			public t_cbnt_ntwrk_dev_type block_type;
			public List<UtilityStates> BlockUtilityStatesLst;
			public byte[] data;
			public CommonDevProperties DevProps;
			public ushort data_length;
			public CommonDevStates(byte addr, byte[] _data, CommonDevProperties _dev_properties)
			{
				// Type and subtype are derived from addr here, before TryParse, because TryParse's
				// dispatch reads both.
				this.block_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr);
				this.block_subtype = GetDeviceSubTypeFromDevAdd(addr);
				this.data = _data;
				this.DevProps = _dev_properties;
				this.BlockUtilityStatesLst = new List<UtilityStates>();
				TryParse();

				if (_dev_properties != null && _dev_properties.data != null && this.data != null) 
				{ 
					string str = ""; 
					foreach (byte b in _dev_properties.data) 
						str += b.ToString() + ", "; 
					 
					string s = ""; 
					foreach (byte b in this.data) 
						s += b.ToString() + ", "; 
				}
			}
			/// <summary>
			/// Builds default states for a given type and subtype without parsing anything. A
			/// SysPwrCntrlStates_t is always the first entry.
			/// </summary>
			public CommonDevStates(t_cbnt_ntwrk_dev_type _block_type, t_cbnt_ntwrk_dev_subtype _block_subtype, CommonDevProperties _dev_properties)
			{
				this.block_subtype = _block_subtype;
				this.block_type = _block_type;
				this.DevProps = _dev_properties;
				this.BlockUtilityStatesLst = new List<UtilityStates>();
				//SysPwrCntrlStates_t
				SysPwrCntrlStates_t sys_pwr = new SysPwrCntrlStates_t();
				this.BlockUtilityStatesLst.Add(sys_pwr);

				// For CCM, by type or by subtype, only data is set, to a fixed byte table.
				// TryParse is not called, so the list keeps just the power entry.
				if (block_type == t_cbnt_ntwrk_dev_type.CCM || block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_CCM)
				{
					data = new byte[] { 0, 0, 1, 7, 0xC0, 0x04, 0, 0, 1, 0x06, 3, 10, 255, 255, 255 };
				}
				else if (block_type == t_cbnt_ntwrk_dev_type.COMMON)
				{
					// For COMMON blocks the subtype picks the default set. Any other subtype keeps
					// only the power entry.
					if (block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT)
					{
						InputStateScanStates_t singe_scan = new InputStateScanStates_t(DevProps);
						this.BlockUtilityStatesLst.Add(singe_scan);
						InputForSelftestStates_t selftest = new InputForSelftestStates_t(DevProps);
						this.BlockUtilityStatesLst.Add(selftest);
						InputVolCntrlStates_t vol_cntrl = new InputVolCntrlStates_t(DevProps);
						this.BlockUtilityStatesLst.Add(vol_cntrl);
						InputShortCircuitStates_t short_circuit = new InputShortCircuitStates_t();
						this.BlockUtilityStatesLst.Add(short_circuit);
					}
					else if (block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT)
					{
						RelayDriverStates_t relay = new RelayDriverStates_t(DevProps);
						this.BlockUtilityStatesLst.Add(relay);
					}
					else if (block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA)
					{
						FpaIndiDriverStates fpa_indi = new FpaIndiDriverStates(DevProps);
						BlockUtilityStatesLst.Add(fpa_indi);
						FpaLcdDriverStates_t fpa_lcd = new FpaLcdDriverStates_t();
						BlockUtilityStatesLst.Add(fpa_lcd);
					}
				}
			}
			/// <summary>
			/// Appends one state object per recognised record to BlockUtilityStatesLst. The list is
			/// not cleared, so a second call adds duplicates. Records with unknown numbers, or
			/// under subtypes with no handling, still consume their bytes but add nothing. Any
			/// exception, including MemoryStream's on null data, is caught.
			/// </summary>
			public bool TryParse()
			{
				bool result = false;
				try
				{
					using (System.IO.MemoryStream stream = new System.IO.MemoryStream(this.data))
					{
						// The loop bound is the prefix minus 1. For example, a prefix of 20 gives
						// data_length 19, and records are read while the position is below 18. A
						// prefix of 0 wraps data_length to 65535.
						data_length = (ushort)(MemStreamUtils.MemStreamReadUInt16(stream) - 1);
						while (stream.Position < data_length - 1)
						{
							byte num = MemStreamUtils.MemStreamReadByte(stream);
							byte length = MemStreamUtils.MemStreamReadByte(stream);
							// The length byte counts the two header bytes, so a payload is
							// normally length - 2, e.g. length 6 gives 4 payload bytes.
							byte d_length = length;
							// Only the += is under the if, so the -= runs for every record. An LPA
							// work-manager payload therefore takes the full length, e.g. length 6
							// gives 6 bytes. Byte arithmetic wraps, so length 1 gives d_length
							// 255, which the bounds check rejects.
							if (((block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA) && (num == (byte)t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER)))
								d_length += 2;//Чтобы пропустить байты work_led_glow_direction
								d_length -= 2;
							// Checks against the stream's real end, not data_length. A payload
							// that would run past it ends the whole loop through the else branch.
							if (!(stream.Position + d_length > stream.Length))
							{
								byte[] d = new byte[d_length];
								for (int i = 0; i < d.Length; i++)
								{
									d[i] = MemStreamUtils.MemStreamReadByte(stream);
								}
								// State constructors receive the raw length byte, not d_length,
								// and each decides how to account for the two header bytes.
								switch (block_subtype)
								{
									case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
									case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_ERM:
										// NONE and ERM share this branch and are split again by
										// block_type, so a CCM-type block with either subtype
										// parses its input and relay records here. Other block
										// types add nothing.
										if (block_type == t_cbnt_ntwrk_dev_type.ERM)
										{
											switch ((t_CommonDevUtilityNum)num)
											{
												case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
													{
														RelayDriverStates_t relay = new RelayDriverStates_t(num, length, d, DevProps);
														this.BlockUtilityStatesLst.Add(relay);
												}
												break;
											case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
												{
													SysPwrCntrlStates_t sys_pwr = new SysPwrCntrlStates_t(num, length, d);
													this.BlockUtilityStatesLst.Add(sys_pwr);
												}
												break; }
										}
										else if (block_type == t_cbnt_ntwrk_dev_type.CCM)
										{
											switch ((t_CommonDevUtilityNum)num)
											{
												case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
													{
														RelayDriverStates_t relay = new RelayDriverStates_t(num, length, d, DevProps);
														this.BlockUtilityStatesLst.Add(relay);
													}
													break;
												case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
													{
														InputStateScanStates_t singe_scan = new InputStateScanStates_t(num, length, d, DevProps);
														this.BlockUtilityStatesLst.Add(singe_scan);
													}
													break;
												case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
													{
														InputForSelftestStates_t selftest = new InputForSelftestStates_t(num, length, d, DevProps);
														this.BlockUtilityStatesLst.Add(selftest);
													}
													break;
												case t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
													{
														InputVolCntrlStates_t vol_cntrl = new InputVolCntrlStates_t(num, length, d, DevProps);
														this.BlockUtilityStatesLst.Add(vol_cntrl);
													}
													break;
												case t_CommonDevUtilityNum.U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL:
													{
														InputShortCircuitStates_t short_circuit = new InputShortCircuitStates_t(num, length, d);
														this.BlockUtilityStatesLst.Add(short_circuit);
													}
													break;
												default:
													break;
											}
										}
										break;
									case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
										switch ((t_CommonDevUtilityNum)num)
										{
											case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
												{
													InputStateScanStates_t singe_scan = new InputStateScanStates_t(num, length, d, DevProps);
													this.BlockUtilityStatesLst.Add(singe_scan);
												}
												break;
											case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
												{
													InputForSelftestStates_t selftest = new InputForSelftestStates_t(num, length, d, DevProps);
													this.BlockUtilityStatesLst.Add(selftest);
												}
												break;
											case t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
												{
													InputVolCntrlStates_t vol_cntrl = new InputVolCntrlStates_t(num, length, d, DevProps);
													this.BlockUtilityStatesLst.Add(vol_cntrl);
												}
												break;
											case t_CommonDevUtilityNum.U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL:
												{
													InputShortCircuitStates_t short_circuit = new InputShortCircuitStates_t(num, length, d);
													this.BlockUtilityStatesLst.Add(short_circuit);
												}
												break;
											case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
												{
													SysPwrCntrlStates_t sys_pwr = new SysPwrCntrlStates_t(num, length, d);
													this.BlockUtilityStatesLst.Add(sys_pwr);
												}
												break;
									}
									break;
								case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
									switch ((t_CommonDevUtilityNum)num)
									{
										case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
											{
												RelayDriverStates_t relay = new RelayDriverStates_t(num, length, d, DevProps);
												this.BlockUtilityStatesLst.Add(relay);
											}
											break;
										case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
											{
												SysPwrCntrlStates_t sys_pwr = new SysPwrCntrlStates_t(num, length, d);
												this.BlockUtilityStatesLst.Add(sys_pwr);
											}
											break;
									}
									break;
								case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
									switch ((t_CommonDevUtilityNum)num)
									{
										case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
											{
												LpaWorkManagerStates_t lpa = new LpaWorkManagerStates_t(num, length, d);
												this.BlockUtilityStatesLst.Add(lpa);
												// Two more bytes follow this record's payload. They
												// are read and dropped so the next record starts in
												// the right place.
												MemStreamUtils.MemStreamReadByte(stream);
												MemStreamUtils.MemStreamReadByte(stream);
											}
											break;
										case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
											{
												SysPwrCntrlStates_t sys_pwr = new SysPwrCntrlStates_t(num, length, d);
												this.BlockUtilityStatesLst.Add(sys_pwr);
											}
											break;
									}
									break;
								case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
									switch ((t_CommonDevUtilityNum)num)
									{
										case t_CommonDevUtilityNum.U_ENUM_FPA_INDI:
											{
												FpaIndiDriverStates fpa_indi = new FpaIndiDriverStates(num, length, d, DevProps);
												this.BlockUtilityStatesLst.Add(fpa_indi);
											}
											break;
										case t_CommonDevUtilityNum.U_ENUM_FPA_LCD:
											{
												FpaLcdDriverStates_t fpa_lcd = new FpaLcdDriverStates_t(num, length, d);
												this.BlockUtilityStatesLst.Add(fpa_lcd);
											}
											break;
										case t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
											{
												SysPwrCntrlStates_t sys_pwr = new SysPwrCntrlStates_t(num, length, d);
												this.BlockUtilityStatesLst.Add(sys_pwr);
											}
											break;
									}
									break;
								// These subtypes skip over their records without creating any
								// state.
								case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
									break;
								case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
									break;
								case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
									break;
								case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
									break;
								default:
									break;
							}
						}
						else
						{
							break;
						}
						}
					}
				}
				catch { result = false; }
				return result;
			}
		}
		/// <summary>
		/// Shared record header plus payload. Length differs by subclass: the FPA classes store the
		/// length without the two header bytes, while InputShortCircuitStates_t and
		/// InputVolCntrlStates_t keep the raw record length.
		/// </summary>
		public abstract class UtilityStates
		{
			public byte UtilityNum;
			public byte Length;
			public byte[] data;
			public abstract bool TryParse();
			public abstract byte[] ToArray();
		}
		/// <summary>
		/// One indicator section: two 32-bit commands plus CS and Head bytes. A new section is all
		/// zeros.
		/// </summary>
		public class FpaIndiSection
		{
			public uint[] Commands;
			public byte CS;
			public byte Head;
			public FpaIndiSection()
			{
				this.Commands = new uint[2];
				this.CS = 0;
			}
		}
		/// <summary>
		/// Holds a 2x3 grid of sections, a 2x3x2 array of display words and a State value, all read
		/// from one payload.
		/// </summary>
		public class FpaIndiDriverStates : UtilityStates
		{
			public FpaIndiState State;
			public FpaIndiSection[,] Section;
			public uint[, ,] Display;
			#region Properties
			public byte rx_cmd_leds_amnt;
			public byte tx_cmd_leds_amnt;
			FpaIndiDriverProps_t Properties;
			#endregion
			public bool Parsed = false;
			protected void Sections_Create()
			{
				this.Section = new FpaIndiSection[2, 3];
				for (int i = 0; i < Section.GetLength(0); i++)
				{
					for (int j = 0; j < Section.GetLength(1); j++)
					{
						Section[i, j] = new FpaIndiSection();
					}
				}
			}
			protected void Display_Create()
			{
				this.Display = new uint[2, 3, 2];
			}
			/// <summary>
			/// Finds the first properties entry with the same UtilityNum, so UtilityNum must be set
			/// before this call. The explicit cast throws if that entry has another type. Returns
			/// true only for a parsed match, after copying its LED counts.
			/// </summary>
			private bool SetProperties(CommonDevProperties _dev_properties)
			{
				Predicate<UtilityProperties> pred =
				delegate(UtilityProperties p)
				{
					return (p.UtilityNum == this.UtilityNum);
				};
				FpaIndiDriverProps_t props = (FpaIndiDriverProps_t)(_dev_properties != null ? _dev_properties.BlockUtilityPropertiesLst.Find(pred) : null);
				if (props != null && props.is_parsed)
				{
					this.Properties = props;
					rx_cmd_leds_amnt = props.FPA_Indi_driver_props.rx_cmd_leds_amnt;
					tx_cmd_leds_amnt = props.FPA_Indi_driver_props.tx_cmd_leds_amnt;
					return true;
				}
				else
					return false;
			}
			/// <summary>
			/// Length is stored without the header. Parsing happens only when matching properties
			/// exist; otherwise Parsed stays false and the arrays stay zero.
			/// </summary>
			public FpaIndiDriverStates(byte num, byte length, byte[] _data, CommonDevProperties prop)
			{
				this.UtilityNum = num;
				this.Length = (byte)(length - 2);
				this.data = _data;
				Sections_Create();
				Display_Create();
				if (SetProperties(prop))
				{
					TryParse();
				}
			}
			/// <summary>
			/// data stays null, so a later TryParse returns false at once.
			/// </summary>
			public FpaIndiDriverStates(CommonDevProperties _dev_properties)
			{
				this.UtilityNum = (byte)t_CommonDevUtilityNum.U_ENUM_FPA_INDI;
				this.Length = (byte)(Marshal.SizeOf(typeof(t_input_for_selftest_state)) + 2);
				if (SetProperties(_dev_properties))
				{
				}
				Sections_Create();
				Display_Create();
				this.data = null;
			}
			/// <summary>
			/// Reads the six sections row by row. Each takes 10 bytes: two 32-bit commands, then CS
			/// and Head. Next come 12 display words (48 bytes) and a 4-byte State, 112 bytes in
			/// all. Exceptions are swallowed, and fields read before a failure keep their new
			/// values.
			/// </summary>
			public override bool TryParse()
			{
				bool result = false;
				if (data == null) return result;
				
				MemoryStream stream = new MemoryStream(data);
				try
				{
					for (int i = 0; i < Section.GetLength(0); i++)
					{
						for (int j = 0; j < Section.GetLength(1); j++)
						{
							FpaIndiSection section = Section[i, j];
							for (int cmd_cntr = 0; cmd_cntr < section.Commands.Length; cmd_cntr++)
							{
								section.Commands[cmd_cntr] = MemStreamUtils.MemStreamReadUInt32(stream);
							}
							section.CS = MemStreamUtils.MemStreamReadByte(stream);
							section.Head = MemStreamUtils.MemStreamReadByte(stream);
							// When the payload is exactly 0x37 bytes long, each section carries
							// two extra bytes that are read and discarded.
							if(data.Length == 0x37)
							{
								byte from = MemStreamUtils.MemStreamReadByte(stream);
								byte to = MemStreamUtils.MemStreamReadByte(stream);
							}
						}
					}
					for (int i = 0; i < Display.GetLength(0); i++)
					{
						for (int j = 0; j < Display.GetLength(1); j++)
						{
							for (int cmd_cntr = 0; cmd_cntr < Display.GetLength(2); cmd_cntr++)
							{
								this.Display[i, j, cmd_cntr] = MemStreamUtils.MemStreamReadUInt32(stream);
							}
						}
					}
					this.State = (FpaIndiState)(int)MemStreamUtils.MemStreamReadUInt32(stream);
					result = true;
				}
				catch { }
				// The catch swallows every exception, so the stream is disposed on both paths.
				// Parsed mirrors the result.
				stream.Dispose();
				this.Parsed = result;
				return result;
			}
			public override byte[] ToArray()
			{
				byte[] total = new byte[5];
				return total;
			}
		}
		public class FpaLcdDriverStates_t : UtilityStates
		{
			public t_fpa_lcd_state FPA_Lcd_driver_state;
			public readonly bool isParsed = false;
			public FpaLcdDriverStates_t(byte _util_num, byte _length, byte[] _data)
			{
				this.UtilityNum = _util_num;
				// Length here is the payload size, which is why TryParse compares data.Length to
				// Length directly. The parse outcome goes into the read-only isParsed.
				this.Length = (byte)(_length - 2);
				this.data = _data;
				this.isParsed = TryParse();
			}
			/// <summary>
			/// Gives a zero state with dbg_cntr allocated so ToArray can index it. It is marked
			/// parsed without any data.
			/// </summary>
			public FpaLcdDriverStates_t()
			{
				this.UtilityNum = (byte)t_CommonDevUtilityNum.U_ENUM_FPA_LCD;
				this.Length = (byte)(Marshal.SizeOf(typeof(t_fpa_lcd_state)) + 2);
				this.FPA_Lcd_driver_state = new t_fpa_lcd_state();
				this.FPA_Lcd_driver_state.dbg_cntr = new ushort[2];
				this.data = null;
				this.isParsed = true;
			}
			/// <summary>
			/// Expects 12 payload bytes: eight single bytes, four of them signed, followed by two
			/// 16-bit counters.
			/// </summary>
			public override bool TryParse()
			{
				bool result = false;
				if (this.data != null && this.data.Length == this.Length)
				{
					try
					{
						using (System.IO.MemoryStream stream = new System.IO.MemoryStream(this.data))
						{
							FPA_Lcd_driver_state = new t_fpa_lcd_state();
							FPA_Lcd_driver_state.rx_guard_pow = MemStreamUtils.MemStreamReadSByte(stream);
							FPA_Lcd_driver_state.rx_guard_snr = MemStreamUtils.MemStreamReadSByte(stream);
							FPA_Lcd_driver_state.tx_out_lvl = MemStreamUtils.MemStreamReadByte(stream);
							FPA_Lcd_driver_state.opp_rx_guard_snr = MemStreamUtils.MemStreamReadSByte(stream);
							FPA_Lcd_driver_state.opp_rx_guard_pow = MemStreamUtils.MemStreamReadSByte(stream);
							FPA_Lcd_driver_state.opp_tx_out_scale = MemStreamUtils.MemStreamReadByte(stream);
							FPA_Lcd_driver_state.opp_last_rxd_com = MemStreamUtils.MemStreamReadByte(stream);
							FPA_Lcd_driver_state.opp_last_txd_com = MemStreamUtils.MemStreamReadByte(stream);
							FPA_Lcd_driver_state.dbg_cntr = new ushort[2];
							FPA_Lcd_driver_state.dbg_cntr[0] = MemStreamUtils.MemStreamReadUInt16(stream);
							FPA_Lcd_driver_state.dbg_cntr[1] = MemStreamUtils.MemStreamReadUInt16(stream);
						}
						result = true;
					}
					catch (Exception)
					{
						result = false;
					}
				}
				return result;
			}
			public override byte[] ToArray()
			{
				byte[] result = null;
				int position = 0;
				try
				{
					// Allocates Length + 2 bytes. For a parsed Length of 12 this is 14: number,
					// length, eight values and two 2-byte counters.
					result = new byte[this.Length + Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())];
					byte[] tmp_arr;
					result[position++] = this.UtilityNum;
					result[position++] = this.Length;
					// Casting a signed byte to byte keeps its bit pattern, e.g. -3 becomes 253.
					result[position++] = (byte)this.FPA_Lcd_driver_state.rx_guard_pow;
					result[position++] = (byte)this.FPA_Lcd_driver_state.rx_guard_snr;
					result[position++] = this.FPA_Lcd_driver_state.tx_out_lvl;
					result[position++] = (byte)this.FPA_Lcd_driver_state.opp_rx_guard_snr;
					result[position++] = (byte)this.FPA_Lcd_driver_state.opp_rx_guard_pow;
					result[position++] = this.FPA_Lcd_driver_state.opp_tx_out_scale;
					result[position++] = this.FPA_Lcd_driver_state.opp_last_rxd_com;
					result[position++] = this.FPA_Lcd_driver_state.opp_last_txd_com;
					// BitConverter writes each counter in the machine's byte order.
					tmp_arr = BitConverter.GetBytes(this.FPA_Lcd_driver_state.dbg_cntr[0]);
					tmp_arr.CopyTo(result, position);
					position += tmp_arr.Length;
					tmp_arr = BitConverter.GetBytes(this.FPA_Lcd_driver_state.dbg_cntr[1]);
					tmp_arr.CopyTo(result, position);
					position += tmp_arr.Length;
				}
				catch
				{
					// On failure a message box is shown and the array is returned as filled so
					// far.
					MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
				}
				return result;
			}
			public static int GetLength()
			{
				int result = Marshal.SizeOf(new t_fpa_indi_state());
				return result;
			}
		}
		public class InputShortCircuitStates_t : UtilityStates
		{
			public t_inputs_short_circuit_cntrl_state InputShortCircuitScan_state;
			public readonly bool isParsed = false;
			public InputShortCircuitStates_t(byte _util_num, byte _length, byte[] _data)
			{
				this.UtilityNum = _util_num;
				// Keeps the raw record length, which includes the two header bytes.
				this.Length = (byte)(_length);
				this.data = _data;

				this.isParsed = TryParse();
			}
            /// <summary>
            /// Default state with flags cleared, marked parsed without any data.
            /// </summary>
            public InputShortCircuitStates_t()
            {
                this.UtilityNum = (byte)t_CommonDevUtilityNum.U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL;
                this.Length = (byte)(Marshal.SizeOf(typeof(t_inputs_short_circuit_cntrl_state)) + 2);
                this.InputShortCircuitScan_state = new t_inputs_short_circuit_cntrl_state();
                this.InputShortCircuitScan_state.flags = 0;
                this.data = null;
                this.isParsed = true;
            }
			public override bool TryParse()
			{
				bool result = false;
				// The payload must be Length - 2 bytes, e.g. Length 3 gives exactly one flags
				// byte.
				if (this.data != null && this.data.Length == this.Length - (Marshal.SizeOf(this.Length.GetType()) + Marshal.SizeOf(this.UtilityNum.GetType())))
				{
					try
					{
						using (System.IO.MemoryStream stream = new System.IO.MemoryStream(this.data))
						{
							this.InputShortCircuitScan_state = new t_inputs_short_circuit_cntrl_state();
							this.InputShortCircuitScan_state.flags = MemStreamUtils.MemStreamReadByte(stream);
						}
						result = true;
					}
					catch (Exception)
					{
						result = false;
					}
				}
				return result;
			}
			public override byte[] ToArray()
			{
				// Allocates Length bytes and writes three. Length 3 fills it exactly; a smaller
				// Length throws on a write, which the catch reports with a message box.
				byte[] result = new byte[this.Length];
				int position = 0;
				try
				{
					result[position++] = this.UtilityNum;
					result[position++] = this.Length;
					result[position++] = (byte)this.InputShortCircuitScan_state.flags;
				}
				catch
				{
					MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
				}
				return result;
			}
			/// <summary>
			/// Returns Length, which here includes the two header bytes.
			/// </summary>
			public int GetLength()
			{
				int result = Length;
				return result;
			}
		}
		public partial class InputVolCntrlStates_t : UtilityStates
		{
			public t_inputs_vol_cntrl_state InputVolCntrlScan_state;
			#region Properties
			InputForVolCntrlProps_t Properties;
			public byte inputs_for_vol_cntrl_amnt;
			/// <summary>
			/// Same lookup as in FpaIndiDriverStates: the first entry with a matching UtilityNum.
			/// It copies inputs_for_vol_cntrl_amnt, which sizes the default arrays.
			/// </summary>
			private bool SetProperties(CommonDevProperties _dev_properties)
			{
				Predicate<UtilityProperties> pred =
				delegate(UtilityProperties p)
				{
					return (p.UtilityNum == this.UtilityNum);
				};
				InputForVolCntrlProps_t props = (InputForVolCntrlProps_t)(_dev_properties != null ? _dev_properties.BlockUtilityPropertiesLst.Find(pred) : null);
				if (props != null && props.is_parsed)
				{
					this.Properties = props;
					inputs_for_vol_cntrl_amnt = props.InputForVolCntrl_prop.inputs_for_vol_cntrl_amnt;
					return true;
				}
				else
					return false;
			}
			#endregion
			public readonly bool isParsed = false;
			/// <summary>
			/// Parses only when matching properties were found; otherwise isParsed stays false.
			/// </summary>
			public InputVolCntrlStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
			{
				this.UtilityNum = _util_num;
				this.Length = (byte)(_length);
				this.data = _data;
				if (SetProperties(_dev_properties))
				{
					this.isParsed = TryParse();
				}
			}
            /// <summary>
            /// The per-input arrays are created and filled only when properties match. Without them
            /// the state keeps its default value with null arrays, yet isParsed is still set to
            /// true.
            /// </summary>
            public InputVolCntrlStates_t(CommonDevProperties _dev_properties)
            {
                this.UtilityNum = (byte)t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL;
                this.Length = (byte)(Marshal.SizeOf(typeof(t_inputs_vol_cntrl_state)) + 2);
				if (SetProperties(_dev_properties))
				{
					this.InputVolCntrlScan_state = new t_inputs_vol_cntrl_state();
					this.InputVolCntrlScan_state.inputs_flags = new byte[inputs_for_vol_cntrl_amnt];
					this.InputVolCntrlScan_state.inputs_voltage = new ushort[inputs_for_vol_cntrl_amnt];
					for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
					{
						this.InputVolCntrlScan_state.inputs_flags[i] = 1;
					}
                    for (int i = 0; i < inputs_for_vol_cntrl_amnt; i++)
                    {
                        this.InputVolCntrlScan_state.inputs_voltage[i] = 243;
                    }
                    this.InputVolCntrlScan_state.source_voltage = 254;
                    this.InputVolCntrlScan_state.inputs_vol_err_bin_indi = 0;
					this.InputVolCntrlScan_state.vol_source_flags = 0;
				}
                this.data = null;
                this.isParsed = true;
            }
        }
	}
}
