/*
 * Turns a block's settings into report content and lays that content out as PDF tables. The static
 * helpers pick a 1 kHz or 2 kHz receive or transmit frequency shift from settings fields. The
 * private GetXxx methods read fields by IdentityStruct and return rows of two strings, a label and
 * a value. A label with an empty value acts as a section heading, and labels indented by two
 * spaces are items under it. EventComparer orders events by a chosen column and direction.
 * PdfTable wraps cell text to fit the column widths and adds pages as rows run out of room,
 * drawing the headers again on each new page. Firmware and hardware details come from the shared
 * Device_t.Instance dictionaries, keyed by block address.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using Svg;
using CommClassLib.Device;
using CommClassLib.Containers;
using CommClassLib.Utils;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {

		/// <summary>
		/// Returns 2000 unless the settings select the plan that needs 1000. FREQ_PLAN_NUM is
		/// checked first. When that field exists, its answer is final and FREQUENCY_PLAN_RX is
		/// never read.
		/// </summary>
		static public uint GetRxFrequencyShift(BlockSettingsAbstract _settings)
		{
			// По умолчанию 2кГц
			uint freq_shift = 2000;

			IdentityStruct inident = new IdentityStruct(
				Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM,
				-1, -1);

			bool is_ok = _settings.GetSettingsValueToValueType(inident, out System.ValueType fitting_value);

			if (is_ok)
			{
				// The unboxing cast needs the stored value to be a boxed byte. Any other boxed
				// type throws InvalidCastException.
				byte num = (byte)fitting_value;

				// Only the low six bits take part in the check. For example, a stored 0x46 masks
				// to 0x06, which gives 1000, and 0xC1 masks to 0x01.
				num &= 0x3F;

				// A masked number that names no F_PLAN_NbrTypeDef member keeps the 2 kHz default.
				if (!Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), num))
				{
					return freq_shift;
				}
				if (num == 6)
				{
					// Должен быть 1кГц
					freq_shift = 1000;
				}
				return freq_shift;
			}

			// This point is reached only when FREQ_PLAN_NUM could not be read. The receive plan
			// then decides, and only _2kBAND33COM_1 switches the shift to 1000.
			inident = new IdentityStruct(
				Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX,
				-1, -1);
			is_ok = _settings.GetSettingsValueToValueType(inident, out fitting_value);

			if (is_ok && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), fitting_value))
			{
				if ((Device_t.F_PLAN_NbrTypeDef)fitting_value == Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1)
				{
					// Должен быть 1кГц
					freq_shift = 1000;
				}
			}

			return freq_shift;
		}

		/// <summary>
		/// Same steps as GetRxFrequencyShift. The only difference is that the fallback reads
		/// FREQUENCY_PLAN_TX.
		/// </summary>
		static public uint GetTxFrequencyShift(BlockSettingsAbstract _settings)
		{
			// По умолчанию 2кГц
			uint freq_shift = 2000;

			IdentityStruct inident = new IdentityStruct(
				Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM,
				-1, -1);

			bool is_ok = _settings.GetSettingsValueToValueType(inident, out System.ValueType fitting_value);

			if (is_ok)
			{
				byte num = (byte)fitting_value;

				num &= 0x3F;

				if (!Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), num))
				{
					return freq_shift;
				}
				if (num == 6)
				{
					// Должен быть 1кГц
					freq_shift = 1000;
				}
				return freq_shift;
			}

			inident = new IdentityStruct(
				Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX,
				-1, -1);
			is_ok = _settings.GetSettingsValueToValueType(inident, out fitting_value);

			if (is_ok && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), fitting_value))
			{
				if ((Device_t.F_PLAN_NbrTypeDef)fitting_value == Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1)
				{
					// Должен быть 1кГц
					freq_shift = 1000;
				}
			}

			return freq_shift;
		}
        /// <summary>
        /// Returns an empty list unless LOCATION is present as a byte. When it is, the result holds
        /// a heading row followed by the position row.
        /// </summary>
        private List<string[]> GetCommonPart(BlockSettingsAbstract _settings)
        {
            List<string[]> result = new List<string[]>();

            object value;
            IdentityStruct identity = new IdentityStruct(Device_t.CommonPartSettingsEnum.LOCATION, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is byte)
            {
                string[] strArr;
                
                strArr = new string[2];

                strArr[0] = "Прочие настройки";
                strArr[1] = "";
                result.Add(strArr);

                strArr = new string[2];
                strArr[0] = "  Положение в шкафу";
                strArr[1] = ((byte)value).ToString();
                result.Add(strArr);
            }


            return result;
        }
        /// <summary>
        /// Builds the rows for an MM block. The device type row is always added, even if
        /// GetStringForEnum finds nothing. The version row and the key and input timing rows are
        /// added only when their fields exist with the expected type.
        /// </summary>
        private List<string[]> GetMmSettings(BlockSettingsAbstract _settings)
        {
            List<string[]> result = new List<string[]>();
            IdentityStruct identity;
            object value;

            string[] strArr;
            identity = new IdentityStruct(Device_t.enum_mm_settings_identity.DEV_TYPE, -1, -1);
            string type = _settings.GetStringForEnum(identity);
            strArr = new string[2];
            strArr[0] = "Тип устройства";
            strArr[1] = type;
            result.Add(strArr);

            identity = new IdentityStruct(Device_t.enum_mm_settings_identity.DEV_VERSION, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is ushort)
            {
                strArr = new string[2];
                strArr[0] = "Версия";
                strArr[1] = ((ushort)value).ToString();
                result.Add(strArr);
            }

            identity = new IdentityStruct(Device_t.enum_mm_settings_identity.KEY_ANTIBOUNCE, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is Array)
            {
                strArr = new string[2];
                strArr[0] = "  Задержка фиксации ключей, мс";
                // Array.Copy widens the element type, for example ushort to int, into the int
                // buffer. The value cell is built up as "№1=10 №2=20 ", numbered from 1.
                int[] values = new int[((Array)value).Length];
                Array.Copy((Array)value, values, ((Array)value).Length);
                for (int i = 0; i < values.Length - 1; i++)
                {
                    strArr[1] += "№" + (i + 1) + "=" + values[i] + " ";
                }
                result.Add(strArr);
            }

            identity = new IdentityStruct(Device_t.enum_mm_settings_identity.KEY_LOCK_PERIOD, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is Array)
            {
                strArr = new string[2];
                strArr[0] = "  Период блокировки ключей, мс";
                int[] values = new int[((Array)value).Length];
                Array.Copy((Array)value, values, ((Array)value).Length);
                for (int i = 0; i < values.Length - 1; i++)
                {
                    strArr[1] += "№" + (i + 1) + "=" + values[i] + "  ";
                }
                result.Add(strArr);
            }

            identity = new IdentityStruct(Device_t.enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is Array)
            {
                strArr = new string[2];
                strArr[0] = "  Задержка фиксации входов, мс";
                int[] values = new int[((Array)value).Length];
                Array.Copy((Array)value, values, ((Array)value).Length);
                for (int i = 0; i < values.Length; i++)
                {
                    strArr[1] += "№" + (i + 1) + "=" + values[i] + "  ";
                }
                result.Add(strArr);
            }

            identity = new IdentityStruct(Device_t.enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is Array)
            {
                strArr = new string[2];
                strArr[0] = "  Период блокировки входов, мс";
                int[] values = new int[((Array)value).Length];
                Array.Copy((Array)value, values, ((Array)value).Length);
                for (int i = 0; i < values.Length; i++)
                {
                    strArr[1] += "№" + (i + 1) + "=" + values[i] + "  ";
                }
                result.Add(strArr);
            }

            return result;
        }
        /// <summary>
        /// Builds delay and self-test rows for the relay driver. Delay fields may come back as a
        /// flat ushort array or as an array of arrays, and both layouts are printed as one numbered
        /// list.
        /// </summary>
        private List<string[]> GetRelaySpiDriver(BlockSettingsAbstract _settings)
        {
            List<string[]> result = new List<string[]>();
            object value;
            IdentityStruct identity;

            string[] strArr = new string[2];
			Device_t.HardwareVersion hard_ver = new Device_t.HardwareVersion();

			// An address missing from BlocksHardwareDict throws, and the exception is swallowed,
			// so hard_ver stays a default HardwareVersion.
			try { hard_ver = Device_t.Instance.BlocksHardwareDict[_settings.GetAddr()]; }
			catch { }

			strArr = new string[2];
            strArr[0] = "Задержки";
            strArr[1] = "";
            result.Add(strArr);

			identity = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is Array)
            {
                int length1 = ((Array)value).Length;

				strArr = new string[2];
                strArr[0] = "  Задержка на включение реле, мс";

				// This takes the nested path only when the first element is itself a non-empty
				// array. The inner length of that first element is then used for every row.
				if (length1 > 0 &&
					((Array)value).GetValue(0) is Array &&
					((Array)((Array)value).GetValue(0)).Length > 0)
				{
					// The rows are flattened row-major as index = i * innerLength + j. With 2 rows
					// of 3 values, element [1][2] lands at index 5 and prints as №6. Each inner
					// element must be a boxed ushort.
					int[] values = new int[length1 * ((Array)((Array)value).GetValue(0)).Length];
					for (int i = 0; i < length1; i++)
					{
						for (int j = 0; j < ((Array)((Array)value).GetValue(0)).Length; j++)
						{
							int index = (i * (((Array)((Array)value).GetValue(0)).Length)) + j;
							values[index] = (ushort)((Array)((Array)value).GetValue(i)).GetValue(j);
							strArr[1] += "№" + (index + 1) + "=" + values[index] + "  ";
						}
					}
				}
				else
				{
					// The flat path casts straight to ushort[]. Any other array element type
					// throws here.
					int[] values = new int[((Array)value).Length];
					Array.Copy((ushort[])value, values, values.Length);
					for (int i = 0; i < values.Length; i++)
					{
						strArr[1] += "№" + (i + 1) + "=" + values[i] + "  ";
					}
				}
				result.Add(strArr);
            }
            identity = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is Array)
            {
                int length1 = ((Array)value).Length;

				strArr = new string[2];
                strArr[0] = "  Задержка на выключение реле, мс";

				if (length1 > 0 &&
					((Array)value).GetValue(0) is Array
					&& ((Array)((Array)value).GetValue(0)).Length > 0)
				{
					int[] values = new int[length1 * ((Array)((Array)value).GetValue(0)).Length];
					for (int i = 0; i < length1; i++)
					{
						for (int j = 0; j < ((Array)((Array)value).GetValue(0)).Length; j++)
						{
							int index = (i * (((Array)((Array)value).GetValue(0)).Length)) + j;
							values[index] = (ushort)((Array)((Array)value).GetValue(i)).GetValue(j);
							strArr[1] += "№" + (index + 1) + "=" + values[index] + "  ";
						}
					}
				}
				else
				{
					int[] values = new int[((Array)value).Length];
					Array.Copy((ushort[])value, values, values.Length);
					for (int i = 0; i < values.Length; i++)
					{
						strArr[1] += "№" + (i + 1) + "=" + values[i] + "  ";
					}
				}
				result.Add(strArr);
            }

            strArr = new string[2];
            strArr[0] = "Настройки самотестирования";
            strArr[1] = "";
            result.Add(strArr);
            // This empty pair is what gets added when the self-test field is missing or is not a
            // byte, so the report then shows a row with null label and value.
            strArr = new string[2];
            identity = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            if (_settings.GetSettingsField(identity, out value) && value is byte)
            {
                strArr = new string[2];
                strArr[0] = "  Период самотестирования, мс";
				// Blocks whose firmware passes CheckVer have the stored byte multiplied by 100, so
				// a stored 5 prints as 500. Other blocks print the raw byte.
				if (CheckVer(_settings.GetAddr(), 562992906698753))
				{
					strArr[1] = ((byte)value * 100).ToString();
				}
				else
				{
					strArr[1] = ((byte)value).ToString();
				}
			}
            result.Add(strArr);

            return result;
        }
		/// <summary>
		/// Returns true only when the address has a firmware entry whose FwVer is at least the
		/// given version. An unknown address gives false.
		/// </summary>
		private static bool CheckVer(byte addrs, ulong version)
		{
			Device_t dev = Device_t.Instance;

			Device_t.FirmwareVersion firm_ver = null;
			bool check = false;
			dev.BlocksFirmwareDict.TryGetValue(addrs, out firm_ver);
			if (firm_ver != null)
			{
				ulong buff = firm_ver.FwVer;
				if (buff >= version)
				{
					check = true;
				}
			}
			return check;
		}
		/// <summary>
		/// Builds the rows for an ERM block: type, version, and a yes/no row for the output relay
		/// mode.
		/// </summary>
		private List<string[]> GetErmSettings(BlockSettingsAbstract _settings)
        {
            List<string[]> result = new List<string[]>();


            IdentityStruct identity = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
            string type = _settings.GetStringForEnum(identity);
            string[] strArr;

            strArr = new string[2];
            strArr[0] = "Тип устройства";
            strArr[1] = type;
            result.Add(strArr);
            identity = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_VERSION, -1, -1);

            strArr = new string[2];
            if (_settings.GetSettingsField(identity, out object value))
            {
                strArr[0] = "Версия";
                // The cast assumes DEV_VERSION comes back as a boxed ushort whenever
                // GetSettingsField succeeds.
                strArr[1] = ((ushort)value).ToString();
                result.Add(strArr);
            }
            identity = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
            // The DEV_TYPE field is read again as a raw byte, and bit 2 decides the answer. For
            // example, flags 0x05 gives 5 & 4 = 4, which prints "Да", while 0x03 prints "Нет".
            if (_settings.TryGetSettingsByte(identity, out byte flags))
            {
                strArr = new string[2];
                strArr[0] = "Режим без блокировки выходных реле";
                strArr[1] = ((flags & 4) > 0) ? "Да" : "Нет";
                result.Add(strArr);
            }

            return result;
        }
        /// <summary>
        /// Orders Device_t.t_Event values by the column chosen in sortBy. Any SortOrder other than
        /// Ascending, including None, sorts descending.
        /// </summary>
        public class EventComparer : IComparer<Device_t.t_Event>
        {
            private SortOrder sortOrder;
            private SortBy sortBy;
            public EventComparer(SortOrder _sortOrder, SortBy _sortBy)
            {
                sortBy = _sortBy;
                sortOrder = _sortOrder;
            }
            public int Compare(Device_t.t_Event x, Device_t.t_Event y)
            {
                switch (sortBy)
                {
                    // Times are parsed from the CP56 field. In ascending order an event with an
                    // unparsable time sorts before every event with a valid time, and in
                    // descending order it sorts after them. Two unparsable times compare equal.
                    case SortBy.DATE:
                    {
                        DateTime date_time_x = new DateTime();
                        bool is_date_time_correct_x = CommonUtils.TryParseTimeFromCP56(x.time, ref date_time_x);
                        DateTime date_time_y = new DateTime();
                        bool is_date_time_correct_y = CommonUtils.TryParseTimeFromCP56(y.time, ref date_time_y);
                        if (!is_date_time_correct_x)
                        {
                            if (is_date_time_correct_y == true)
                            {
                                return sortOrder == SortOrder.Ascending ? -1 : 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        if (is_date_time_correct_y)
                        {
                            if (date_time_x > date_time_y)
                            {
                                return sortOrder == SortOrder.Ascending ? 1 : -1;
                            }
                            else
                            {
                                if (date_time_x < date_time_y)
                                {
                                    return sortOrder == SortOrder.Ascending ? -1 : 1;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                        }
                        /// date_time_y is not correct.
                        else
                        {
                            return sortOrder == SortOrder.Ascending ? 1 : -1;
                        }
                    }
                    // When the compared fields are equal, the break falls through to return 0, so
                    // ties keep no defined order.
                    case SortBy.PARAMETR:
                        if (x.hb_add_ie > y.hb_add_ie) return sortOrder == SortOrder.Ascending ? 1 : -1;
                        else if (x.hb_add_ie < y.hb_add_ie) return sortOrder == SortOrder.Ascending ? -1 : 1;
                        break;
                    case SortBy.DEV:
                        if (x.lb_add_ie > y.lb_add_ie) return sortOrder == SortOrder.Ascending ? 1 : -1;
                        else if (x.lb_add_ie < y.lb_add_ie) return sortOrder == SortOrder.Ascending ? -1 : 1;
                        break;
                    case SortBy.JOURNAL:
                        if (x.jrnl_num > y.jrnl_num) return sortOrder == SortOrder.Ascending ? 1 : -1;
                        else if (x.jrnl_num < y.jrnl_num) return sortOrder == SortOrder.Ascending ? -1 : 1;
                        break;
                    case SortBy.EV_TYPE:
                        if (x.obj_ie > y.obj_ie) return sortOrder == SortOrder.Ascending ? 1 : -1;
                        else if (x.obj_ie < y.obj_ie) return sortOrder == SortOrder.Ascending ? -1 : 1;
                        break;

                }
                return 0;
            }
        }
        /// <summary>
        /// Each value picks the field compared in EventComparer: DATE uses time, PARAMETR
        /// hb_add_ie, DEV lb_add_ie, JOURNAL jrnl_num and EV_TYPE obj_ie.
        /// </summary>
        public enum SortBy { DATE = 0, PARAMETR = 1, DEV = 2, JOURNAL = 3, EV_TYPE = 4 };

		//A single table on the page
		private class PdfTable
        {
            public int ColumnCount
            {
                get
                {
                    return column_count;
                }
                set
                {
                    column_count = value;
                }
            }
            public double[] ColumnWidth
            {
                set
                {
                    column_width = value;
                }
            }
            /// <summary>
            /// This adds onto table_width instead of resetting it. It runs only from the
            /// constructor, so later assignments to ColumnWidth or ColumnCount do not change the
            /// width used for horizontal lines.
            /// </summary>
            private void CalcTablewidth()
            {
                for (int i = 0; i < column_count && i < column_width.Length; i++)
                    table_width += column_width[i];
            }
            public string[] ColumnHeaders
            {
                set
                {
                    column_headers = value;
                }
            }

            private const double CAPTION_HEIGHT = 30;
            private const double ROW_HEIGHT = 30;
            /// <summary>
            /// The margins shrink each cell's wrapping width, so a 100-point column wraps text at
            /// 96 points, and the left margin also offsets the text start.
            /// </summary>
            private const double LEFT_MARGIN = 2;
            private const double RIGHT_MARGIN = 2;
            private int column_count = 0;
            private double[] column_width = new double[0];
            private double table_width = 0;
            private string[] column_headers = new string[0];
            /// <summary>
            /// Each entry is one row of cell strings. Cells past column_count, past the width array
            /// or past the header array are not drawn.
            /// </summary>
            public List<string[]> TableItems = new List<string[]>();

            /// <summary>
            /// The column count, widths and headers are fixed here, and the total table width is
            /// computed from them before any drawing.
            /// </summary>
            public PdfTable(int _column_count, double[] _column_width, string[] _column_headers)
            {
                column_count = _column_count;
                column_width = _column_width;
                column_headers = _column_headers;
                CalcTablewidth();
            }
            //Add row to the inner list
            public void AddRow(string[] _row)
            {
                TableItems.Add(_row);

            }

            //Add pages with table
            public List<PdfPage> AddTable(PdfDocument _document, XFont _font, XPoint _offset, double _bottom_margin, double _right_margin)
            {
                // Drawing starts on a newly added page. The returned list holds a single page, the
                // one on which the last row was drawn.
                List<PdfPage> page = new List<PdfPage>();

                PdfPage p = _document.AddPage();
                // The header height becomes the vertical offset of the first row.
                double half_heigth = DrawHeaders(p, _font, _offset);

                //Draw table rows while they can fit the page (or one whole row can't)
                //If we reached the bottom of the page go to the new one and draw the header
                XPoint offset = new XPoint(_offset.X, _offset.Y + half_heigth);
                int i = 0;
                while (i < TableItems.Count)
                {
                    // The drawable area runs from the table origin to the page width minus the
                    // right margin and the page height minus the bottom margin. Row i is tested
                    // against that area at the current offset.
                    half_heigth = DrawRows(p, _font, new XPoint(_offset.X, offset.Y), new XRect(_offset.X, _offset.Y, p.Width - _offset.X - _right_margin, p.Height - _offset.Y - _bottom_margin), i);
                    //Can't fit on page
                    if (half_heigth < 0)
                    {
                        // A negative height means row i did not fit. A new page with headers is
                        // started and i is not advanced, so the same row is retried there.
                        half_heigth = 0;
                        p = _document.AddPage();
                        half_heigth = DrawHeaders(p, _font, _offset);
                        offset = new XPoint(_offset.X, _offset.Y + half_heigth);
                    }
                    else
                    {
                        // Only after a row is drawn does the loop move on and push the next row
                        // down by that row's height.
                        i++;
                        offset.Y += half_heigth;
                    }
                }

                page.Add(p);
                return page;
            }


            //Draw table headers
            private double DrawHeaders(PdfPage _page, XFont _font, XPoint location)
            {
                XRect rc = new XRect(0, 0, _page.Width, _page.Height);
                // Each drawing method opens its own XGraphics on the page and disposes it before
                // returning. The disposal lets the next call open another XGraphics on the same
                // page.
                XGraphics gfx = XGraphics.FromPdfPage(_page);

                // The top border spans the total table width, not the page width.
                gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y, location.X + table_width, location.Y);

                XBrush brush = XBrushes.Black;
                double x = location.X;
                double y = location.Y;
                double max_height = 0;
                double cellHeight = 0;
                //Draw cells display
                for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length; i++)
                {
                    // Header cells are drawn straight away. The tallest wrapped header sets the
                    // height of the whole header band.
                    cellHeight = DrawMultiline(gfx, _font, new XPoint(x + LEFT_MARGIN, y), MakeMultiline(gfx, _font, column_headers[i], column_width[i] - LEFT_MARGIN - RIGHT_MARGIN));
                    if (cellHeight > max_height)
                    {
                        max_height = cellHeight;
                    }
                    x += column_width[i];
                }

                x = location.X;
                y = location.Y;
                // Vertical lines are drawn at the left edge and after each column, all down to the
                // tallest header's height.
                gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y, location.X, location.Y + max_height);
                //Draw cells grid
                for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length; i++)
                {
                    x += column_width[i];
                    gfx.DrawLine(new XPen(XColors.Black), x, location.Y, x, location.Y + max_height);

                }
                gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y + max_height, location.X + table_width, location.Y + max_height);
                gfx.Dispose();

                //Row heigth
                return max_height;

            }


            //Draw table row
            private double DrawRows(PdfPage _page, XFont _font, XPoint location, XRect _draw_rect, int _num_row)
            {
                XRect rc = new XRect(0, 0, _page.Width, _page.Height);
                XGraphics gfx = XGraphics.FromPdfPage(_page);
                XBrush brush = XBrushes.Black;
                double max_height = 0;
                double tmp_height = 0;
                // The wrapped lines of each cell are kept, so drawing reuses exactly the lines
                // that were measured.
                List<List<string>> strings = new List<List<string>>();
                //Cycle for calculate row height
                for (int i = 0; i < column_count && i < column_width.Length && i < TableItems[_num_row].Length; i++)
                {
                    List<string> buff = MakeMultiline(gfx, _font, TableItems[_num_row][i], column_width[i] - LEFT_MARGIN - RIGHT_MARGIN);
                    strings.Add(buff);
                    tmp_height = CalcHeightMultiline(gfx, _font, buff);
                    if (tmp_height > max_height)
                    {
                        max_height = tmp_height;
                    }

                }



                //Case when page can contain this row or row heigth is greater then page heigth
                if (max_height + location.Y <= _draw_rect.Y + _draw_rect.Height || max_height > _draw_rect.Height)
                {
                    // A row is drawn when it fits above the bottom limit, or when it is taller
                    // than the whole drawable area. The second case stops AddTable from adding
                    // pages forever for a row that can never fit.
                    double x = location.X;
                    double y = location.Y;

                    //Draw Cell content
                    for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length && i < strings.Count; i++)
                    {
                        DrawMultiline(gfx, _font, new XPoint(x + LEFT_MARGIN, y), strings[i]);

                        x += column_width[i];
                    }

                    //Draw cell grid
                    x = location.X;
                    y = location.Y;
                    gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y, location.X, location.Y + max_height);
                    for (int i = 0; i < column_count && i < column_width.Length && i < column_headers.Length; i++)
                    {
                        x += column_width[i];
                        gfx.DrawLine(new XPen(XColors.Black), x, location.Y, x, location.Y + max_height);
                    }
                    gfx.DrawLine(new XPen(XColors.Black), location.X, location.Y + max_height, location.X + table_width, location.Y + max_height);
                }
                //Signal that row can't fit on this page
                else
                {
                    // Nothing is drawn, and -1 tells AddTable to start a new page.
                    max_height = -1;
                }

                gfx.Dispose();

                return max_height;

            }

            //Reformat _text to multiple lines. Special formating, works just like excel's cells does.
            private List<string> MakeMultiline(XGraphics _gfx, XFont _font, string _text, double _max_width)
            {
                List<string> lst = new List<string>();
                // Null or empty text gives an empty list, so that cell measures and draws with
                // zero height.
                if (_text != null && _text.Length > 0)
                {
                    //Make multiline from paragraphs first.
                    string[] text_crlf = _text.Split(new char[] { '\n' });
                    // Each '\n'-separated paragraph wraps on its own. A paragraph that already
                    // fits the width is kept as one line.
                    foreach (string str_crlf in text_crlf)
                    {

                        if (_gfx.MeasureString(str_crlf, _font).Width <= _max_width)
                        {
                            lst.Add(str_crlf);
                        }
                        else
                        {
                            //Splitting description by words
                            string[] words = str_crlf.Split(new char[] { ' ' });
                            //Building temp line for actual word. When it overlaps _max_with, we push it into description, then push word into new description line
                            string temp_word = "";
                            //Buffer for the last added word
                            string buff_word = "";
                            int i = 0;
                            // Words are added until the accumulated text reaches the width. Then
                            // the last fitting text is emitted, and the word that overflowed is
                            // retried on a new line. For example, if "ab cd" fits but "ab cd ef"
                            // does not, the line "ab cd" is emitted and "ef" starts the next one.
                            while (i < words.Length)
                            {
                                temp_word += words[i];
                                if (_gfx.MeasureString(temp_word, _font).Width >= _max_width)
                                {
                                    // An empty buff_word means the first word on the line is
                                    // already too wide by itself, so that word is split by
                                    // characters instead.
                                    if (buff_word.Length > 0)
                                    {
                                        lst.Add(buff_word);
                                        temp_word = "";
                                        buff_word = "";
                                    }
                                    else
                                    {
                                        //Split overwidth words by characters
                                        int j = 0;
                                        string temp_char = "";
                                        string buff_char = "";
                                        //Pushing words character by character in an attempt to fit max width
                                        while (j < words[i].Length)
                                        {
                                            // Characters accumulate until the width is reached.
                                            // The fitting prefix is then emitted, and the
                                            // overflowing character is retried on a new line.
                                            temp_char += words[i].Substring(j, 1);
                                            if (_gfx.MeasureString(temp_char, _font).Width >= _max_width)
                                            {
                                                if (buff_char.Length > 0)
                                                {
                                                    lst.Add(buff_char);
                                                    temp_char = "";
                                                    buff_char = "";
                                                }
                                                else
                                                    j++;
                                            }
                                            else
                                            {
                                                j++;
                                                buff_char = temp_char;
                                            }
                                        }
                                        // The unfinished tail of a split word becomes the start of
                                        // the next line, so following words can join it.
                                        buff_word = temp_char;
                                        temp_word = temp_char + " ";
                                        i++;
                                    }
                                }
                                else
                                {
                                    i++;
                                    buff_word = temp_word;
                                    temp_word += " ";
                                }


                            }
                            // The leftover text, including any trailing space, becomes the last
                            // line of the paragraph.
                            if (temp_word.Length > 0)
                            {
                                lst.Add(temp_word);
                            }
                        }
                    }
                }
                return lst;
            }
            /// <summary>
            /// Each line is drawn one font height below the previous one. The returned offset is
            /// the total height, font height times the line count.
            /// </summary>
            private double DrawMultiline(XGraphics _gfx, XFont _font, XPoint location, List<string> lst_str)
            {
                double offset = 0;
                for (int i = 0; i < lst_str.Count; i++)
                {
                    _gfx.DrawString(lst_str[i], _font, XBrushes.Black, location.X, location.Y + offset, XStringFormats.TopLeft);
                    offset += _font.Height;
                }
                return offset;
            }
            /// <summary>
            /// This matches DrawMultiline's height without drawing, which lets DrawRows test
            /// whether a row fits before putting anything on the page.
            /// </summary>
            private double CalcHeightMultiline(XGraphics _gfx, XFont _font, List<string> lst_str)
            {
                return _font.Height * lst_str.Count;
            }
        }
        private enum t_OnPageOrientation
        {
            t_Center = 0,
            t_TopLeft = 1,
            t_BottomLeft = 2,
            t_TopCenter = 3,
            t_BottomCenter = 4
        };
    }
}
