/*
 * Builds report output for the connected device. It produces a one-column XLS sheet of passport
 * text, lists of two-element name/value rows for block settings, and PDF pages for the
 * commissioning form and the settings reports. AddMainCbntInfoToList is the shared source of
 * installation, worker and commissioning-date lines, and both the XLS sheet and the PDF title
 * pages call it. Settings rows are chosen by the network device type encoded in a block address,
 * then read field by field through GetSettingsField. Each PDF page builder appends pages to the
 * caller's PdfDocument, draws a two-column PdfTable, then writes a heading on the first page that
 * table added.
 */
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {
        #region blank_go_to_work_report
        /// <summary>
        /// Добавляет в лист основную информацию из дескриптора ПКС
        /// </summary>
        /// <param name="main_text">Список строк, который дополняется информацией.</param>
        private void AddMainCbntInfoToList(ref List<string> main_text)
        {
            // The list is passed by ref but only appended to, so lines land after whatever the
            // caller already added, such as a header block or a blank separator.
            main_text.Add("Место установки: " + device.cbnt_info.cbnt_place_lbl.GetStringFromCharArray());
            main_text.Add("Зав.№: " + device.cbnt_info.cbnt_num_lbl.GetStringFromCharArray());
            main_text.Add(string.Empty);

            // The char-array fields are turned into strings once here, because the name parts are
            // used twice: in the completeness check and in the printed lines.
            string cbnt_worker_name = device.cbnt_info.cbnt_worker_name.GetStringFromCharArray();
            string cbnt_worker_surname = device.cbnt_info.cbnt_worker_surname.GetStringFromCharArray();
            string cbnt_worker_patronym = device.cbnt_info.cbnt_worker_patronym.GetStringFromCharArray();
            // Only first name and surname decide whether the form counts as filled; an empty
            // patronym still gives the "В работу ввёл:" heading. The three name lines below are
            // added in both cases, possibly with empty values.
            if (string.IsNullOrEmpty(cbnt_worker_name) || string.IsNullOrEmpty(cbnt_worker_surname))
                main_text.Add("Бланк ввода в работу не заполнен");
            else
                main_text.Add("В работу ввёл:");

            main_text.Add("Фамилия: " + cbnt_worker_surname);
            main_text.Add("Имя: " + cbnt_worker_name);
            main_text.Add("Отчество: " + cbnt_worker_patronym);
            main_text.Add("Организация: " + device.cbnt_info.cbnt_company_lbl.GetStringFromCharArray());

            // Start from default(DateTime) so a failed parse leaves a known value; the string
            // below is what gets printed, not this DateTime.
            DateTime time_cb;
            time_cb = default(DateTime);
            string time_cbnt_str = string.Empty;
            // Three outcomes. A successful CP56 parse prints the decoded DateTime. Otherwise a Day
            // of 1..31 still prints the raw time object's own ToString. Any other Day, for example
            // 0 from an unset record, prints "Не заполнена".
            if (device.cbnt_info.time.TryParseTimeFromCP56(ref time_cb))
            {
                time_cbnt_str = time_cb.ToString();
            }
            else
            {
                if (device.cbnt_info.time.Day >= 1 && device.cbnt_info.time.Day <= 31)
                    time_cbnt_str = device.cbnt_info.time.ToString();
                else
                    time_cbnt_str = "Не заполнена";
            }

            // The label and the value go on separate lines, so the date always takes two entries
            // at the end of the list.
            main_text.Add("Дата ввода в работу: ");
            main_text.Add(time_cbnt_str);
        }

        /// <summary>
        /// Добавляет в книгу xls лист с электронным паспортом
        /// </summary>
        /// <param name="book">Книга, в которую добавляется лист.</param>
        public void GenerateSettingsXls_Main(HSSFWorkbook book)
        {
            // The header lines are built first and the installation info is appended after the
            // blank separator. Each list entry becomes one row, so row i holds list[i].
            List<string> list = new List<string>();
            list.Add("Электронный паспорт УПАСК КЕДР-2.0");
            list.Add(DateTime.Now.ToString());
            list.Add(char.ConvertFromUtf32(169) + " ООО \"Образец\"");
            list.Add(string.Empty);
            AddMainCbntInfoToList(ref list);

            // NPOI rejects a second sheet with the same name in one workbook, so this should be
            // called once per book.
            ISheet xls_main_sheet = book.CreateSheet("Электронный паспорт");
            for (int i = 0; i < list.Count; i++)
            {
                string list_item = list[i];
                // Every entry goes into column 0 of its own row; empty strings still create a row,
                // which keeps the blank spacing of the source list.
                xls_main_sheet.CreateRow(i).CreateCell(0).SetCellValue(list_item);
                // Autosizing runs after each row is written, so after the last pass column 0 fits
                // the widest entry of all rows.
                xls_main_sheet.AutoSizeColumn(0);
            }
        }

        /// <summary>
        /// Returns rows of [name, value] for the block at addr. The block type comes from the
        /// address itself, not from the stored settings. An address with no stored settings gives
        /// rows only when it encodes the ALL type.
        /// </summary>
        public List<string[]> GenerateSettingsXls_GetSettings(byte addr)
        {
            List<string[]> result = new List<string[]>();

            DeviceSettingsDict settings = device.GetActualSettings();
            // Deriving the type before the ContainsKey check lets the else branch below still use
            // it when no settings exist for addr.
            t_cbnt_ntwrk_dev_type cdnt_net_dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            if (settings.ContainsKey(addr))
            {
                BlockSettingsAbstract set = settings[addr];
                // A stored null entry is treated like a missing one in practice: no rows are added
                // and an empty list is returned.
                if (set != null)
                {
                    switch (cdnt_net_dev_type)
                    {
                        case t_cbnt_ntwrk_dev_type.ERM:
                            // ERM blocks combine three sources in a fixed order: identity rows,
                            // relay driver rows, then the common part. The table shows them in
                            // that order.
                            result.AddRange(GenerateSettingsXls_GetSettings_ERM(set));
                            result.AddRange(GetRelaySpiDriver(set));
                            result.AddRange(GetCommonPart(set));
                            break;

                        case t_cbnt_ntwrk_dev_type.MM:
                            // MM blocks get their own rows followed by the same common part that
                            // ERM uses.
                            result.AddRange(GetMmSettings(set));
                            result.AddRange(GetCommonPart(set));
                            break;

                        case t_cbnt_ntwrk_dev_type.RXTX:
                            result.AddRange(GetRxSettings(set));
                            break;

                        case t_cbnt_ntwrk_dev_type.COMMON:
                            result.AddRange(GetCommonDevSettings(addr, set));
                            break;

                        case t_cbnt_ntwrk_dev_type.CCM:
                            result.AddRange(GetCcmSettings(addr, set));
                            break;

                        // Types without a case here produce an empty result rather than an error.
                        default:
                            break;
                    }
                }
            }
            else
            {
                if (cdnt_net_dev_type == t_cbnt_ntwrk_dev_type.ALL)
                {
                    // The ALL address has no per-block settings entry, so its rows come from
                    // GetOneForAllSettings instead of the dictionary.
                    result.AddRange(GetOneForAllSettings());
                }
            }

            return result;
        }

        /// <summary>
        /// Each field is looked up by an IdentityStruct with -1 indices. A field that
        /// GetSettingsField does not return is left out, so the result may hold 0, 1 or 2 rows.
        /// </summary>
        public List<string[]> GenerateSettingsXls_GetSettings_ERM(BlockSettingsAbstract settings)
        {
            object obj = null;
            IdentityStruct idField;
            List<string[]> result = new List<string[]>();
            {
                idField = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
                if (settings.GetSettingsField(idField, out obj))
                {
                    string[] data = new string[2];
                    data[0] = "Тип устройства";
                    // The device type is printed through the boxed object's ToString, so whatever
                    // type the settings store decides the text.
                    data[1] = obj.ToString();
                    result.Add(data);
                }

                idField = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_VERSION, -1, -1);
                // The version is cast to ushort, which throws if the boxed value is any other type.
                if (settings.GetSettingsField(idField, out obj))
                {
                    string[] data = new string[2];
                    data[0] = "Версия";
                    data[1] = ((ushort)obj).ToString();
                    result.Add(data);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the relay delay row plus the same type and version rows as the ERM method. The
        /// delay field may be a flat ushort array or an array of arrays, and both shapes are
        /// flattened into one numbered line.
        /// </summary>
        public List<string[]> GenerateSettingsXls_GetSettings_SPI(BlockSettingsAbstract settings)
        {
            object obj = null;
            IdentityStruct idField;
            List<string[]> result = new List<string[]>();
            {
                idField = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0, -1, -1);
                if (settings.GetSettingsField(idField, out obj))
                {
                    string[] data = new string[2];
                    data[0] = "Задержка на включение реле, мс";
                    // The delay value is always cast to Array first; the branch below decides
                    // whether it is jagged or flat by checking element 0.
                    Array obj_array = (Array)obj;
                    int size = obj_array.Length;
                    // The jagged path is taken only when there is at least one element, element 0
                    // is itself an array and that inner array is non-empty. Anything else,
                    // including a zero-length array, falls through to the flat path.
                    if (size > 0 && obj_array.GetValue(0) is Array && ((Array)obj_array.GetValue(0)).Length > 0)
                    {
                        // The output size is outer length times the length of inner array 0; for
                        // example 2 outer entries of 3 delays each give 6 slots.
                        int[] arr = new int[size * ((Array)obj_array.GetValue(0)).Length];
                        for (int j = 0; j < size; j++)
                        {
                            for (int i = 0; i < ((Array)obj_array.GetValue(0)).Length; i++)
                            {
                                // Row-major flattening: with inner length 3, element [1][2] maps
                                // to index 1*3+2 = 5 and is printed as "№6", since numbering
                                // starts at 1.
                                int index = j * ((Array)obj_array.GetValue(0)).Length + i;
                                arr[index] = (ushort)((Array)obj_array.GetValue(j)).GetValue(i);
                                // data[1] starts as null, and string concatenation treats null as
                                // empty, so the first += just begins the text. Each entry ends
                                // with two spaces as a separator.
                                data[1] += "№" + (index + 1) + "=" + arr[index] + "  ";
                            }
                        }
                    }
                    else
                    {
                        // The flat path casts to ushort[] and widens into int[] with Array.Copy.
                        // An empty array leaves data[1] null, and the row is still added.
                        int[] arr = new int[((Array)obj).Length];
                        Array.Copy((Array)((ushort[])obj), arr, arr.Length);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            data[1] += "№" + (i + 1) + "=" + arr[i] + "  ";
                        }
                    }
                    result.Add(data);
                }

                idField = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
                if (settings.GetSettingsField(idField, out obj))
                {
                    string[] data = new string[2];
                    data[0] = "Тип устройства";
                    data[1] = obj.ToString();
                    result.Add(data);
                }

                idField = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_VERSION, -1, -1);
                if (settings.GetSettingsField(idField, out obj))
                {
                    string[] data = new string[2];
                    data[0] = "Версия";
                    data[1] = ((ushort)obj).ToString();
                    result.Add(data);
                }
            }
            return result;
        }
        #endregion blank_go_to_work_report

        /// <summary>
        /// Produces the commissioning form PDF at fileName. The OnStartAction and OnEndAction
        /// callbacks bracket the work, and the success message blocks until the user closes it,
        /// before OnEndAction runs.
        /// </summary>
        public void GenerateBlankGoWork(string fileName, t_dev_type t_dev_type_cedar2)
        {
            #region Создание документа
            // Create a new PDF document
            PdfDocument document = new PdfDocument();
            // Unicode encoding is what lets the Cyrillic labels render in the PDF fonts created
            // below.
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);

            // Despite the "bold" names, all three fonts are regular Verdana. The 12pt font serves
            // the title and block pages, and PAGEFONT_SIZE is used for page numbers.
            XFont _font_bold_12 = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont _font_bold_7 = new XFont("Verdana", 7, XFontStyleEx.Regular, options);
            XFont _font_PAGENUM = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options);
            #endregion

            // Both callbacks are optional. If Save throws, OnEndAction is not reached, so a
            // listener that disables the UI in OnStartAction stays in that state.
            if (OnStartAction != null)
            {
                OnStartAction();
            }
            #region Титульная страница
            // The title page must be added first: page numbering below starts at index 1, so page
            // 0 is assumed to be this unnumbered cover.
            AddMainPageBlankGoWork(document, _font_bold_12, t_dev_type_cedar2);
            #region Страницы с блоками
            AddBlockListPage(document, _font_bold_12);
            #endregion Страницы с блоками
            #endregion Титульная страница


            #region Нумерация страниц
            // Numbering runs over every page after the cover, so a document with only the title
            // page gets no numbers. The loop index is passed to DrawPageNum as the page's number.
            for (int i = 1; i < document.Pages.Count; i++)
            {
                DrawPageNum(document.Pages[i], _font_PAGENUM, i, 2);
            }
            #endregion Нумерация страниц

            // Save the document...
            document.Save(fileName);
            // MessageBox.Show is modal, so this blocks the calling thread until the user closes
            // the box.
            MessageBox.Show("Бланк ввода в работу успешно сохранен в pdf.");
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }


        #region pdf report
        /// <summary>
        /// Thin wrapper that fixes the title text; the device type suffix and installation block
        /// come from AddMainPage.
        /// </summary>
        private void AddMainPageBlankGoWork(PdfDocument _document,
                                            XFont _font,
                                            t_dev_type devType)
        {
            AddMainPage(_document, _font, devType, "Бланк ввода в работу");
        }

        private void AddMainPageSettings(PdfDocument _document,
                                   XFont _font,
                                   t_dev_type devType)
        {
            // The title already ends with a space, and AddMainPage inserts another before the
            // device suffix.
            AddMainPage(_document, _font, devType, "Электронный паспорт ");
        }

        private void AddMainPageAllInformation(PdfDocument _document,
                                   XFont _font,
                                   t_dev_type devType)
        {
            AddMainPage(_document, _font, devType, "Отчет ");
        }

        /// <summary>
        /// Draws the centred header block on a new bordered page and registers the page under the
        /// "MAIN" outline entry. Unlike AddMainPage it adds no connection line.
        /// </summary>
        private void AddMainConfiguratorPage(PdfDocument _document,
                                             XFont _font,
                                             t_dev_type devType,
                                             string _titul)
        {
            PdfPage _page = _document.AddPage();
            DrawBorders(_page, 10);
            // Add Text
            List<string> _text = new List<string>();
            string devType_str;
            // Maps the device type to the suffix appended to the title. Types other than the three
            // listed get a generic fallback phrase instead of an exception.
            switch (devType)
            {
                case t_dev_type.t_dev_type_valbelor:
                    devType_str = "для аппаратуры ИСУВ ЭЛИС";
                    break;
                case t_dev_type.t_dev_type_cedar2:
                    devType_str = "УПАСК КЕДР-2.0 ";
                    break;
                case t_dev_type.t_dev_type_pvzu2:
                    devType_str = "ПВЗУ-2.0 ";
                    break;
                default:
                    devType_str = "для какой-то аппаратуры";
                    break;
            }
            _text.Add(_titul + " " + devType_str);
            _text.Add(DateTime.Now.ToString());
            _text.Add(char.ConvertFromUtf32(169) + " ООО \"Образец\"");
            _text.Add(string.Empty);

            // Draw text
            this.DrawStrings(_page, _font, _text, t_OnPageOrientation.t_Center, 1.5, 0, 0);

            // The list is cleared and refilled, so the header lines already drawn are not repeated
            // in the second block.
            _text.Clear();
            AddMainCbntInfoToList(ref _text);

            // Add to outlines
            _document.Outlines.Add(new PdfOutline("MAIN", _page));
        }

        /// <summary>
        /// Builds the report cover page: a bordered page with a centred title block, then
        /// installation info and a connection line drawn from the bottom-left area. The page is
        /// also added to the outlines as "MAIN". Every report title wrapper above ends up here.
        /// </summary>
        private void AddMainPage(PdfDocument _document,
                                   XFont _font,
                                   t_dev_type devType,
                                   string _titul)
        {
            PdfPage _page = _document.AddPage();
            DrawBorders(_page, 10);
            // Add Text
            List<string> _text = new List<string>();
            string devType_str;
            switch (devType)
            {
                case t_dev_type.t_dev_type_valbelor:
                    devType_str = "для аппаратуры ИСУВ ЭЛИС";
                    break;
                case t_dev_type.t_dev_type_cedar2:
                    devType_str = "УПАСК КЕДР-2.0 ";
                    break;
                case t_dev_type.t_dev_type_pvzu2:
                    devType_str = "ПВЗУ-2.0 ";
                    break;
                default:
                    devType_str = "для какой-то аппаратуры";
                    break;
            }
            _text.Add(_titul + " " + devType_str);
            _text.Add(DateTime.Now.ToString());
            _text.Add(char.ConvertFromUtf32(169) + " ООО \"Образец\"");
            _text.Add(string.Empty);

            // Draw text
            this.DrawStrings(_page, _font, _text, t_OnPageOrientation.t_Center, 1.5, 0, 0);

            #region Место установки и организация
            _text.Clear();
            // Reusing AddMainCbntInfoToList keeps the PDF cover consistent with the XLS passport
            // sheet.
            AddMainCbntInfoToList(ref _text);
            _text.Add(string.Empty);
            string ip_string;
            // The address line is only filled while the connection is Good. Otherwise just the
            // label is used, and the colon trimming below then turns it into "IP-адрес устройства"
            // with no colon.
            if (req_manager.Connection == t_ConnectionStat.Good)
            {
                // Stored ConnectionInfo wins when it is non-empty. Otherwise the label is joined
                // with the transport's own details string.
                ip_string = (device.ConnectionInfo != string.Empty && device.ConnectionInfo != null) ? device.ConnectionInfo : "IP-адрес устройства: " + req_manager.Client.Transport.GetDetails();
            }
            else
            {
                ip_string = "IP-адрес устройства: ";
            }
            // Everything from the last colon on is removed, so text shaped like "label: host:port"
            // becomes "label: host". A string whose only colon is at index 0 is left unchanged.
            int last_index = ip_string.LastIndexOf(":");
            if (last_index > 0) { ip_string = ip_string.Remove(last_index); }
            _text.Add(ip_string);
            #endregion

            // Draw text
            this.DrawStrings(_page, _font, _text, t_OnPageOrientation.t_BottomLeft, 1.5, (double)_page.Width / 2, -60);

            // Add to outlines
            _document.Outlines.Add(new PdfOutline("MAIN", _page));
        }

        /// <summary>
        /// Renders settings taken from a configurator dictionary as a two-column name/value table
        /// spanning as many pages as needed. The heading is drawn on the first page the table adds.
        /// </summary>
        private void AddSettingsFromConfiguratorPages(PdfDocument _document,
                                          XFont _font,
                                          Dictionary<IdentityStruct, object> Settings)
        {
            List<string> _text = new List<string>();
            // The page count is captured before the table is drawn, so Pages[old_count] below is
            // the first page the table creates.
            int old_count = _document.Pages.Count;

            #region таблица
            // Create the table columns
            PdfTable table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });
            // Create the table's data
            List<string[]> settings = GetSettingsFromConfigurator(Settings);

            foreach (string[] item in settings)
            {
                table.AddRow(item);
            }

            // Table text uses the caller's font family, style and PDF options but at
            // PAGEFONT_SIZE, so every table matches the page-number size.
            XFont _font_table = new XFont(_font.FontFamily.Name, PAGEFONT_SIZE, _font.Style, _font.PdfOptions);
            // Draw the table, adding as many pages as needed for all the table content.
            table.AddTable(_document, _font_table, new XPoint(LEFT_SPACE_TABLES, 60), BOTTOM_MARGIN_TABLES, 20);
            #endregion таблица

            #region Верхняя надпись
            // Draw lables
            this.DrawStrings(_document.Pages[old_count], _font, _text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
            #endregion Верхняя надпись

        }

        /// <summary>
        /// Adds the settings table for one block address, then titles its first page. The table is
        /// drawn even when GetSettings returns no rows.
        /// </summary>
        private void AddSettingsPages(PdfDocument _document,
                                          XFont _font,
                                          byte addr)
        {
            List<string> _text = new List<string>();
            int old_count = _document.Pages.Count;

            #region таблица
            // Create the table columns
            PdfTable table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });
            // Create the table's data
            List<string[]> settings = GetSettings(addr);

            foreach (string[] item in settings)
            {
                table.AddRow(item);
            }

            XFont _font_table = new XFont(_font.FontFamily.Name, PAGEFONT_SIZE, _font.Style, _font.PdfOptions);
            // Draw the table, adding as many pages as needed for all the table content.
            table.AddTable(_document, _font_table, new XPoint(LEFT_SPACE_TABLES, 60), BOTTOM_MARGIN_TABLES, 20);
            #endregion таблица

            #region Верхняя надпись
            // Address 96 gets the generic "Общие настройки" heading. Every other address is named
            // through DevUtils.Addr2String.
            if (addr == 96)
            {
                _text.Add("Общие настройки");
            }
            else
            {
                _text.Add("Настройки блока " + DevUtils.Addr2String(addr));
            }
            // Draw lables
            this.DrawStrings(_document.Pages[old_count], _font, _text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
            #endregion Верхняя надпись
        }

        /// <summary>
        /// Adds calibration pages for one block only when GetHWRP returns rows. With an empty list
        /// no page is added and no heading is drawn.
        /// </summary>
        private void AddHwrpPages(PdfDocument document,
                                  XFont font,
                                  byte addr)
        {

            List<string[]> HWRP = GetHWRP(addr);
            if (HWRP.Count > 0)
            {
                int old_count = document.Pages.Count;

                #region таблица
                // Create the table columns
                PdfTable table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });
                foreach (string[] item in HWRP)
                {
                    table.AddRow(item);
                }

                XFont _font_table = new XFont(font.FontFamily.Name, PAGEFONT_SIZE, font.Style, font.PdfOptions);
                // Draw the table, adding as many pages as needed for all the table content.
                table.AddTable(document, _font_table, new XPoint(LEFT_SPACE_TABLES, 60), BOTTOM_MARGIN_TABLES, 20);
                #endregion таблица

                #region Верхняя надпись
                List<string> _text = new List<string>();
                // The heading names the block by the description of its type and subtype, both
                // derived from the address, followed by its block number.
                _text.Add("Калибровка блока " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr)) + " №" + Device_t.GetBlockNum(addr));
                // Draw lables
                this.DrawStrings(document.Pages[old_count], font, _text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
                #endregion Верхняя надпись
            }
        }

        /// <summary>
        /// Same layout as the calibration pages but with the block's state rows. An empty state
        /// list adds nothing to the document.
        /// </summary>
        private void AddStatesPages(PdfDocument document,
                                    XFont font,
                                    byte addr)
        {
            List<string[]> source = GetStates(addr);
            if (source.Count > 0)
            {
                // Captured before AddTable, so the heading goes on the first page of this table
                // and not on an earlier page.
                int old_count = document.Pages.Count;
                PdfTable table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });
                foreach (string[] item in source)
                {
                    table.AddRow(item);
                }

                XFont _font_table = new XFont(font.FontFamily.Name, PAGEFONT_SIZE, font.Style, font.PdfOptions);
                table.AddTable(document, _font_table, new XPoint(LEFT_SPACE_TABLES, 60), BOTTOM_MARGIN_TABLES, 20);

                List<string> _text = new List<string>();
                _text.Add("Состояния блока " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr)) + " №" + Device_t.GetBlockNum(addr));
                this.DrawStrings(document.Pages[old_count], font, _text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
            }
        }

        /// <summary>
        /// Adds one table of board and build versions for the whole device. The rows come from
        /// GetHardware alone, so the addrs list plays no part in the output.
        /// </summary>
        private void AddHardwarePages(PdfDocument document,
                                      XFont font,
                                      List<byte> addrs)
        {
            int old_count = document.Pages.Count;

            #region таблица
            // Create the table columns
            PdfTable table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });
            // Create the table's data
            List<string[]> source = GetHardware();

            foreach (string[] item in source)
            {
                table.AddRow(item);
            }

            XFont _font_table = new XFont(font.FontFamily.Name, PAGEFONT_SIZE, font.Style, font.PdfOptions);
            // Draw the table, adding as many pages as needed for all the table content.
            table.AddTable(document, _font_table, new XPoint(LEFT_SPACE_TABLES, 60), BOTTOM_MARGIN_TABLES, 20);
            #endregion таблица

            #region Верхняя надпись
            List<string> _text = new List<string>();
            _text.Add("Версии плат и исполнения");
            // Draw lables
            this.DrawStrings(document.Pages[old_count], font, _text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
            #endregion Верхняя надпись
        }

        /// <summary>
        /// Lays out the stored descriptive record as a fixed table. It has three sections whose
        /// header rows carry an empty value, and the field rows under them are indented by two
        /// spaces.
        /// </summary>
        private void AddDcInfoPage(PdfDocument _document,
                                      XFont _font,
                                      Containers.DataContainerStringInfo0 dc_info)
        {
            #region таблица
            // Create the table columns
            PdfTable table = new PdfTable(2, new double[] { 210, 300 }, new string[] { "Название", "Значение" });
            // Create the table's data
            string[] item;
            item = new string[2]; item[0] = "Идентификационные данные объекта -места эксплуатации оборудования"; item[1] = string.Empty;
            table.AddRow(item);
            // The record fields are char arrays, so each value is built with new string(char[]).
            // The text is copied as stored, including any padding characters.
            item = new string[2]; item[0] = "  Место установки"; item[1] = new string(dc_info.SUBSTATION_Name);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Наименование ВЛ"; item[1] = new string(dc_info.OHL_Name);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Номер рабочего проекта"; item[1] = new string(dc_info.WrkngDraftNumber);
            table.AddRow(item);

            item = new string[2]; item[0] = "Идентификационные данные оборудования"; item[1] = string.Empty;
            table.AddRow(item);
            item = new string[2]; item[0] = "  Наименование типа"; item[1] = new string(dc_info.EquipmentType_Name);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Заводской номер"; item[1] = new string(dc_info.FactoryNumber);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Дата выпуска"; item[1] = new string(dc_info.DateOfIssue);
            table.AddRow(item);
            // This row is the only one not taken from dc_info: the firmware version string is read
            // from the device for the master address.
            item = new string[2]; item[0] = "  Версия ПО КЕДР-2.0"; item[1] = device.GetOffFirmwareVerString(device.MstrDevID.DevAddr);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Среда передачи"; item[1] = new string(dc_info.TransmissionMedium);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Полоса ПРД, кГц"; item[1] = new string(dc_info.TransmissionBandwith);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Полоса ПРМ, кГц"; item[1] = new string(dc_info.ReceptionBandwith);
            table.AddRow(item);
            // The stored version text may carry the software name as a prefix; that exact prefix
            // is removed so only the version remains in the value column.
            item = new string[2]; item[0] = "  Версия ИПО \"Кедр2Линк\""; item[1] = new string(dc_info.FirmwareVersion).Replace("ИПО \"Кедр2Линк\" ", string.Empty);
            table.AddRow(item);

            item = new string[2]; item[0] = "Дополнительная информация"; item[1] = string.Empty;
            table.AddRow(item);
            item = new string[2]; item[0] = "  Бланк заполнил: ФИО, организация."; item[1] = new string(dc_info.PerformerFullNаme_Position);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Дата заполнения"; item[1] = new string(dc_info.PerformerDate);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Куратор, ФИО, должность."; item[1] = new string(dc_info.CuratorFullNаme_Position);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Дата"; item[1] = new string(dc_info.CuratorDate);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Начальник ЦСРЗА, ФИО"; item[1] = new string(dc_info.ChiefFullNаme);
            table.AddRow(item);
            item = new string[2]; item[0] = "  Дата"; item[1] = new string(dc_info.ChiefDate);
            table.AddRow(item);

            XFont _font_table = new XFont(_font.FontFamily.Name, PAGEFONT_SIZE, _font.Style, _font.PdfOptions);
            // Draw the table, adding as many pages as needed for all the table content.
            table.AddTable(_document, _font_table, new XPoint(LEFT_SPACE_TABLES, 60), BOTTOM_MARGIN_TABLES, 20);
            #endregion таблица

            #region Верхняя надпись
            List<string> _text = new List<string>();
            _text.Add("");
            // Draw lables
            this.DrawStrings(_document.Pages[_document.Pages.Count - 1], _font, _text, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
            #endregion Верхняя надпись
        }

        #endregion pdf report
    }
}
