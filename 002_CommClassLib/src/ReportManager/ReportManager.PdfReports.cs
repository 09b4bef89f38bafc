/*
 * Builds PDF reports about the connected device with PdfSharp. Each public Generate method creates
 * a fresh PdfDocument and Verdana fonts, raises OnStartAction, appends pages through the private
 * Add helpers, saves to the given path, then raises OnEndAction. The helpers read the shared
 * device and req_manager fields. They also share the drawing helpers DrawBorders, DrawStrings,
 * DrawPageNum and PdfTable, so the order of the Add calls is the order of the pages. Title pages
 * list the master block and network units. The block list page puts the same units into a
 * five-column table. Images are scaled with GDI+ and placed three to a page.
 */
using CommClassLib.Device;
using CommClassLib.Events;
using CommClassLib.Utils;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using PdfSharp;
using static CommClassLib.Device.Device_t;
using static System.Net.Mime.MediaTypeNames;
using CommClassLib.RequestManager;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {
        /// <summary>
        /// Builds the block composition table: one row for the master block, then one row per
        /// network unit. Rows come from CbntNtwrkSpec when GetDeviceTypesList is non-empty,
        /// otherwise from BlockLoadedSettingsDict. The table is drawn with a "Состав:" caption
        /// above it.
        /// </summary>
        void AddBlockListPage(PdfDocument _document, XFont _font)
        {
            // Five columns: block, UID, firmware version, board version and variant. The first
            // column's width is the BOTTOM_MARGIN_TABLES constant, and the others are fixed point
            // widths.
            PdfTable pdfTable = new PdfTable(5, new double[] { BOTTOM_MARGIN_TABLES, 180, 100, 80, 80 }, new string[] { "Блок", "UID", "Версия прошивки","Версия платы","Исполнение" });
            string[] cols = new string[5];
            // A null master UID string selects the branch for fixed address 81, which writes "N/A"
            // in the UID column instead of a UID.
            if (device.MstrDevID.DevUID.Str != null)
            {
                byte key = (byte)device.MstrDevID.DevAddr;
                FirmwareVersion blockInfoFirm;
                // The catch turns a missing key, or any other lookup exception, into a default
                // FirmwareVersion, so building the row never stops here.
                try
                {
                    blockInfoFirm = Device_t.Instance.BlocksFirmwareDict[key];
                }
                catch
                {
                    blockInfoFirm = new FirmwareVersion();
                }

                cols[0] = DevUtils.Addr2String(device.MstrDevID.DevAddr);
                cols[1] = device.MstrDevID.DevUID.ToString();
                // The firmware cell reads "<official version>-<version>/<build folder>", for
                // example "A-B/C" when the three getters return A, B and C.
                cols[2] = device.GetOffFirmwareVerString(device.MstrDevID.DevAddr) +"-"+ device.GetFirmwareVerString(device.MstrDevID.DevAddr) +"/"+ device.GetFirmwareBuildFolderString(device.MstrDevID.DevAddr);
                // Bridge firmware is stored under the block address plus 128, truncated to a byte,
                // so 81 looks up key 209.
                if (device.BlocksBridgeDict.ContainsKey((byte)(device.MstrDevID.DevAddr + 128)))
                {
                    FirmwareVersion bridge = device.BlocksBridgeDict[(byte)(device.MstrDevID.DevAddr + 128)];
                    // Removes everything from the last dot, so "1.2.3" becomes "1.2". A string
                    // with no dot gives LastIndexOf -1, and Remove throws
                    // ArgumentOutOfRangeException.
                    cols[2] += "; " + bridge.FWstring.Remove(bridge.FWstring.LastIndexOf('.'));
                }
                cols[3] = device.GetHardwareVerString(device .MstrDevID.DevAddr);
                cols[4] = device.GetHardwareRendString(device.MstrDevID.DevAddr);
                
            }
            else
            {
                // Fallback row for fixed address 81. It builds the same cells as the master
                // branch, except the UID column.
                byte key = (byte)81;
                FirmwareVersion blockInfoFirm;
                try
                {
                    blockInfoFirm = Device_t.Instance.BlocksFirmwareDict[key];
                }
                catch
                {
                    blockInfoFirm = new FirmwareVersion();
                }
                cols[0] = DevUtils.Addr2String((byte)81);
                cols[1] = "N/A";
                cols[2] = device.GetOffFirmwareVerString((byte)81) + "-" + device.GetFirmwareVerString((byte)81) + "/" + device.GetFirmwareBuildFolderString((byte)81);
                if (device.BlocksBridgeDict.ContainsKey((byte)(128 + 81)))
                {
                    FirmwareVersion bridge = device.BlocksBridgeDict[(byte)(81 + 128)];
                    cols[2] += "; " + bridge.FWstring.Remove(bridge.FWstring.LastIndexOf('.'));
                }
                cols[3] = device.GetHardwareVerString((byte)81);
                cols[4] = device.GetHardwareRendString((byte)81);

            }
            pdfTable.AddRow(cols);

            // The count of returned types decides the source of the remaining rows: the network
            // specification when there are any, the loaded-settings dictionary when there are
            // none.
            var types = device.GetDeviceTypesList();

            if (types.Count != 0)
            {
                foreach (var key in types)
                {
                    if (device.CbntNtwrkSpec.ContainsDevType(key))
                    {
                        var specs = device.CbntNtwrkSpec.GetSpecUnits(key);
                        if (specs != null)
                        {
                            foreach (var spec in specs)
                            {
                                // Keeps only units whose address part, as returned by
                                // CBNT_NTWRK_DEV_ADD_GET, is from 2 to 14 inclusive. Other units
                                // get no row.
                                if ((CBNT_NTWRK_DEV_ADD_GET(spec.dev_add) >= 2) && (CBNT_NTWRK_DEV_ADD_GET(spec.dev_add) < 15))
                                {
                                    // A new array per row is needed because AddRow is given the
                                    // array itself, and reusing one array could overwrite rows
                                    // already added.
                                    cols = new string[5];
                                    string ID = string.Empty;
                                    if (spec.id != null)
                                    {
                                        // Joins each id element's ToString with no separator, so
                                        // {1, 23, 4} gives "1234". A null id leaves the UID cell
                                        // empty.
                                        for (int i = 0; i < spec.id.Length; ++i)
                                        {
                                            ID += spec.id[i].ToString();
                                        }
                                    }
                                    cols[0] = DevUtils.Addr2String(spec.dev_add);
                                    cols[1] = ID;
                                    cols[2] = device.GetOffFirmwareVerString(spec.dev_add) + "-" + device.GetFirmwareVerString(spec.dev_add) + "/" + device.GetFirmwareBuildFolderString(spec.dev_add);
                                    FirmwareVersion blockInfoFirm;
                                    try
                                    {
                                        blockInfoFirm = Device_t.Instance.BlocksFirmwareDict[spec.dev_add];
                                    }
                                    catch
                                    {
                                        blockInfoFirm = new FirmwareVersion();
                                    }
                                    // The PLIS suffix is added only when the unit has a PLIS entry
                                    // and its firmware compares at or above the literal version
                                    // string.
                                    if (device.BlocksPLISDict.ContainsKey(spec.dev_add))
                                    {
                                        if (blockInfoFirm.CompareFirmwareVer("1.0.2-2.10.84.0/0") >= 0)
                                        {
                                            FirmwareVersion bfs = device.BlocksPLISDict[spec.dev_add];

                                            // Bytes 0, 1 and 2 are printed in day, month, year
                                            // order, each padded to two digits. For example y=5,
                                            // m=11, d=2 appends "; 021105".
                                            var y = bfs.FwVerBytes[0];
                                            var m = bfs.FwVerBytes[1];
                                            var d = bfs.FwVerBytes[2];
                                            
                                            cols[2] += "; "+ d.ToString("00")+m.ToString("00")+y.ToString("00");
                                            // Only the RX_TX digital channel subtype also gets
                                            // byte 3 after a slash, for example "; 021105/7".
                                            if (GetDeviceSubTypeFromDevAdd(spec.dev_add) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                                            {
                                                cols[2] += "/" + bfs.FwVerBytes[3].ToString();
                                            }
                                        }
                                    }
                                    if (device.BlocksBridgeDict.ContainsKey((byte)(spec.dev_add + 128)))
                                    {
                                        FirmwareVersion bridge = device.BlocksBridgeDict[(byte)(spec.dev_add + 128)];
                                        cols[2] += "; " + bridge.FWstring.Remove(bridge.FWstring.LastIndexOf('.'));
                                    }
                                    cols[3] = device.GetHardwareVerString(spec.dev_add);
                                    cols[4] = device.GetHardwareRendString(spec.dev_add);
                                    pdfTable.AddRow(cols);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without device types, every key of BlockLoadedSettingsDict except 81 is gathered
                // into devices_to_remove. Each gathered key then gets one row.
                var devices_to_remove = new System.Collections.Generic.List<byte>();
                foreach (var key in device.BlockLoadedSettingsDict.Keys)
                {
                    if ((key != (byte)81)) devices_to_remove.Add(key);
                }
                for (var i = 0; i < devices_to_remove.Count; i++)
                {
                    var key = devices_to_remove[i];
                    FirmwareVersion blockInfoFirm;
                    try
                    {
                        blockInfoFirm = Device_t.Instance.BlocksFirmwareDict[key];
                    }
                    catch
                    {
                        blockInfoFirm = new FirmwareVersion();
                    }
                    cols = new string[5];
                    // The block column uses the type description, derived from the key's type and
                    // subtype, followed by " №" and GetBlockNum instead of Addr2String.
                    cols[0] = CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(key), GetDeviceSubTypeFromDevAdd(key)) + " №" + GetBlockNum(key);
                    cols[1] = "N/A";
                    cols[2] = device.GetOffFirmwareVerString(key) + "-" + device.GetFirmwareVerString(key) + "/" + device.GetFirmwareBuildFolderString(key);
                    if (device.BlocksPLISDict.ContainsKey(key))
                    {
                        if (blockInfoFirm.CompareFirmwareVer("1.0.2-2.10.84.0/0") >= 0)
                        {
                            FirmwareVersion bfs = device.BlocksPLISDict[key];
                            string[] arrayStr = bfs.FWstring.Split(new char[] { '.' });
                            // The PLIS FWstring is read as "yy.mm.dd", so "24.03.07" becomes
                            // 2024-03-07 and prints as "070324". Fewer than three parts throws
                            // IndexOutOfRangeException, a non-numeric part throws FormatException,
                            // and an impossible month or day throws ArgumentOutOfRangeException
                            // from DateTime.
                            int year = int.Parse("20" + arrayStr[0]);
                            int month = int.Parse(arrayStr[1]);
                            int day = int.Parse(arrayStr[2]);
                            DateTime moudleFirmwareUploadDateTime = new DateTime(year, month, day);
                            cols[2] += "; " + moudleFirmwareUploadDateTime.ToString("ddMMyy");
                        }
                    }

                    cols[3] = device.GetHardwareVerString(key);
                    cols[4] = device.GetHardwareRendString(key);
                    pdfTable.AddRow(cols);
                }
            }

            // Rebuilds the caller's font at PAGEFONT_SIZE, keeping its family, style and PDF
            // options, so the table text size is independent of the title font.
            var f = new PdfSharp.Drawing.XFont(_font.FontFamily.Name, PAGEFONT_SIZE, _font.Style, _font.PdfOptions);
            // The table starts at x = LEFT_SPACE_TABLES and y = 60.
            pdfTable.AddTable(_document, f, new XPoint(LEFT_SPACE_TABLES, 60), BOTTOM_MARGIN_TABLES, 20);

            var lines = new List<string>();
            lines.Add("Состав:");
            // The caption is drawn after the table onto whichever page is last in the document at
            // that moment, at the top centre with a y offset of 20.
            DrawStrings(_document.Pages[_document.Pages.Count - 1], _font, lines, t_OnPageOrientation.t_TopCenter, 1.5, 0, 20);
        }

        void AddMainPageSch(PdfDocument _document, XFont _font, t_dev_type devType)
        {
            var page = _document.AddPage();
            DrawBorders(page, 10);
            var lines = new List<string>();
            string str3;
            // Maps the device type to the tail of the title. Any unlisted type gets a generic
            // wording instead of failing.
            switch (devType)
            {
                case t_dev_type.t_dev_type_valbelor:
                    str3 = "для аппаратуры ИСУВ ЭЛИС";
                    break;
                case t_dev_type.t_dev_type_cedar2:
                    str3 = "для УПАСК КЕДР-2.0 ";
                    break;
                case t_dev_type.t_dev_type_pvzu2:
                    str3 = "для ПВЗУ-2.0 ";
                    break;
                case t_dev_type.t_dev_type_cedar2_linkModule:
                    str3 = "для сетевого модуля";
                    break;
                default:
                    str3 = "для какой-то аппаратуры";
                    break;
            }
            lines.Add("Схемы исполнительные " + str3);
            lines.Add("от " + DateTime.Now.ToString());
            lines.Add(char.ConvertFromUtf32(169) + " ООО \"Пример Техно\"");
            lines.Add(string.Empty);
            DrawStrings(page, _font, lines, t_OnPageOrientation.t_Center, 1.5, 0, 0);
            lines.Clear();
            if (devType != t_dev_type.t_dev_type_cedar2_linkModule)
            {
                AddMainCbntInfoToList(ref lines);
                lines.Add(string.Empty);
                string ip_addr = "";
                // "Без подключения" is shown only when ConnectionInfo is null or empty and there
                // is also no client or transport. A non-empty ConnectionInfo always wins over the
                // transport details.
                if (((device.ConnectionInfo == string.Empty) || (device.ConnectionInfo == null)) &&
                    ((req_manager.Client == null) || (req_manager.Client.Transport == null)))
                {
                    ip_addr = "Без подключения";
                }
                else
                {
                    ip_addr = (device.ConnectionInfo != string.Empty && device.ConnectionInfo != null) ? device.ConnectionInfo :
                        "IP-адрес устройства: " + req_manager.Client.Transport.GetDetails().ToString();
                    // Cuts from the last colon onward, so "...: host:port" keeps "...: host". A
                    // string whose only colon is at index 0 or that has no colon stays unchanged.
                    int idx = ip_addr.LastIndexOf(":");
                    if (idx > 0)
                    {
                        ip_addr = ip_addr.Remove(idx);
                    }
                }
                lines.Add(ip_addr);
                DrawStrings(page, _font, lines, t_OnPageOrientation.t_BottomLeft, 1.5, page.Width / 2, -60);
            }
            // Registers the page in the PDF outline under "MAIN".
            _document.Outlines.Add(new PdfOutline("MAIN", page));
        }

        /// <summary>
        /// Same layout and connection logic as AddMainPageSch; only the title reads as an events
        /// report.
        /// </summary>
        void AddMainPageEvents(PdfDocument _document, XFont _font, t_dev_type devType)
        {
            var page = _document.AddPage();
            DrawBorders(page, 10);
            var lines = new List<string>();
            string str3;
            switch (devType)
            {
                case t_dev_type.t_dev_type_valbelor:
                    str3 = "для аппаратуры ИСУВ ЭЛИС";
                    break;
                case t_dev_type.t_dev_type_cedar2:
                    str3 = "для УПАСК КЕДР-2.0 ";
                    break;
                case t_dev_type.t_dev_type_pvzu2:
                    str3 = "для ПВЗУ-2.0 ";
                    break;
                case t_dev_type.t_dev_type_cedar2_linkModule:
                    str3 = "для сетевого модуля";
                    break;
                default:
                    str3 = "для какой-то аппаратуры";
                    break;
            }
            lines.Add("Отчет по событиям " + str3);
            lines.Add("от " + DateTime.Now.ToString());
            lines.Add(char.ConvertFromUtf32(169) + " ООО \"Пример Техно\"");
            lines.Add(string.Empty);
            DrawStrings(page, _font, lines, t_OnPageOrientation.t_Center, 1.5, 0, 0);
            lines.Clear();
            if (devType != t_dev_type.t_dev_type_cedar2_linkModule)
            {
                AddMainCbntInfoToList(ref lines);
                lines.Add(string.Empty);
                string ip_addr = "";
                if (((device.ConnectionInfo == string.Empty)||(device.ConnectionInfo == null)) && 
                    ((req_manager.Client == null)|| (req_manager.Client.Transport == null))) 
                {
                    ip_addr = "Без подключения";
                }
                else
                {
                    ip_addr = (device.ConnectionInfo != string.Empty && device.ConnectionInfo != null) ? device.ConnectionInfo :
                        "IP-адрес устройства: " + req_manager.Client.Transport.GetDetails().ToString();
                    int idx = ip_addr.LastIndexOf(":");
                    if (idx > 0)
                    {
                        ip_addr = ip_addr.Remove(idx);
                    }
                }
                lines.Add(ip_addr);
                DrawStrings(page, _font, lines, t_OnPageOrientation.t_BottomLeft, 1.5, page.Width / 2, -60);
            }
            _document.Outlines.Add(new PdfOutline("MAIN", page));
        }

        /// <summary>
        /// Full report: title page chosen by device type, then the event block, then the images, in
        /// that page order. OnEndAction runs only if Save returns without throwing.
        /// </summary>
        public void GenerateFullReport(string _path, List<Bitmap> _images, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            // Unicode encoding lets PdfSharp write the Cyrillic strings used on every page.
            XPdfFontOptions options = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            // The 7-point font goes to the event and image pages, and the 12-point font to the
            // title page.
            XFont prep_font = new XFont("Verdana", 7, XFontStyleEx.Regular, options);

            if (OnStartAction != null)
                OnStartAction();

            AddMainPage(document, font, dev_type);
            AddEventBlock(document, prep_font);
            AddImages(document, prep_font, _images);

            document.Save(_path);

            if (OnEndAction != null)
                OnEndAction();
        }

        /// <summary>
        /// Title page with the fixed title, followed by the image pages. This overload takes no
        /// device type.
        /// </summary>
        public void GenerateImgListReport(string _path, List<Bitmap> _images)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont prep_font = new XFont("Verdana", 7, XFontStyleEx.Regular, options);

            if (OnStartAction != null)
                OnStartAction();

            AddMainPage(document, font);
            AddImages(document, prep_font, _images);

            document.Save(_path);

            if (OnEndAction != null)
                OnEndAction();
        }

        /// <summary>
        /// Same as the overload above, except that the title page wording follows dev_type.
        /// </summary>
        public void GenerateImgListReport(string _path, List<Bitmap> _images, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);
            XFont prep_font = new XFont("Verdana", 7, XFontStyleEx.Regular, options);

            if (OnStartAction != null)
                OnStartAction();

            AddMainPage(document, font, dev_type);
            AddImages(document, prep_font, _images);

            document.Save(_path);

            if (OnEndAction != null)
                OnEndAction();
        }

        /// <summary>
        /// One-page report holding only the fixed-title main page.
        /// </summary>
        public void GenerateDevInfoReport(string _path)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);

            if (OnStartAction != null)
                OnStartAction();

            AddMainPage(document, font);

            document.Save(_path);

            if (OnEndAction != null)
                OnEndAction();
        }

        /// <summary>
        /// One-page report whose title follows dev_type.
        /// </summary>
        public void GenerateDevInfoReport(string _path, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont font = new XFont("Verdana", 12, XFontStyleEx.Regular, options);

            if (OnStartAction != null)
                OnStartAction();

            AddMainPage(document, font, dev_type);

            document.Save(_path);

            if (OnEndAction != null)
                OnEndAction();
        }

        /// <summary>
        /// Title page with a fixed title. The header block is drawn at the top centre, offset 100.
        /// The cabinet info and a composition list are drawn centred with the same offset: the
        /// master block when its UID string is present, then every unit with address part 2 to 14.
        /// </summary>
        void AddMainPage(PdfDocument _document, XFont _font)
        {
            var page = _document.AddPage();
            DrawBorders(page, 10);
            var lines = new List<string>();

            lines.Add("Отчёт по аппаратуре ИСУВ ЭЛИС");
            lines.Add("от");
            lines.Add(DateTime.Now.ToString());
            lines.Add(char.ConvertFromUtf32(169) + " ООО \"Пример Техно\"");

            lines.Add(string.Empty);

            double yOffset = 100; // отступ для текста на главной странице

            DrawStrings(page, _font, lines, t_OnPageOrientation.t_TopCenter, 1.5, 0, yOffset);
            lines.Clear();

            AddMainCbntInfoToList(ref lines);
            lines.Add(string.Empty);
            lines.Add("Состав:");
            if (device.MstrDevID.DevUID.Str != null)
            {
                var uid = device.MstrDevID.DevUID.ToString();
                string point = string.Empty;
                
                if (device.MstrDevID.DevType == t_cbnt_ntwrk_dev_type.MM) point = "МУ"; else point = "ЦКК";
                // The master line uses GetBlockNum for the number, while unit lines below print
                // the raw dev_add.
                lines.Add(CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr))+" №"+GetBlockNum(device.MstrDevID.DevAddr) +", UID:"+ uid);
            }

            var types = device.GetDeviceTypesList();

            foreach (var key in types)
            {
                if (device.CbntNtwrkSpec.ContainsDevType(key))
                {
                    var specs = device.CbntNtwrkSpec.GetSpecUnits(key);
                    if (specs != null)
                    {
                        foreach (var spec in specs)
                        {
                            if ((CBNT_NTWRK_DEV_ADD_GET(spec.dev_add) >= 2) && (CBNT_NTWRK_DEV_ADD_GET(spec.dev_add) < 15))
                            {
                                var sub_type = GetDeviceSubTypeFromDevAdd(spec.dev_add);
                                // A DevID is built from the unit id only to format its UID. The
                                // byte sub_type is cast into the device-type enum, and only DevUID
                                // is read afterwards.
                                var dev_id = new Device_t.DevID(spec.id, spec.dev_add, (t_cbnt_ntwrk_dev_type)((byte)spec.sub_type));
                                lines.Add(CbntNtwrkSpecification.GetCbntNtwrkDevDescription(key, sub_type)+" №" + spec.dev_add + ", UID:" + dev_id.DevUID.ToString());
                            }
                        }
                    }
                }
            }

            DrawStrings(page, _font, lines, t_OnPageOrientation.t_Center, 1.5, 0, yOffset);

            _document.Outlines.Add(new PdfOutline("MAIN", page));
        }

        /// <summary>
        /// Like the overload without dev_type, but the title depends on dev_type and the page adds
        /// a connection line and a page number. Every type other than valbelor gets the КЕДР-2.0
        /// title.
        /// </summary>
        void AddMainPage(PdfDocument _document, XFont _font, t_dev_type dev_type)
        {
            var page = _document.AddPage();
            DrawBorders(page, 10);
            var lines = new List<string>();
            if (dev_type == t_dev_type.t_dev_type_valbelor)
            {
                lines.Add("Отчёт по аппаратуре ИСУВ ЭЛИС");
            }
            else
            {
                lines.Add("Отчёт по УПАСК КЕДР-2.0 "); 
            }
            lines.Add("от");
            lines.Add(DateTime.Now.ToString());
            lines.Add(char.ConvertFromUtf32(169) + " ООО \"Пример Техно\"");

            lines.Add(string.Empty);

            double yOffset = 100; // отступ для текста на главной странице

            DrawStrings(page, _font, lines, t_OnPageOrientation.t_TopCenter, 1.5, 0, yOffset);
            lines.Clear();

            AddMainCbntInfoToList(ref lines);
            
                // This line uses ConnectionInfo, else Client.Transport, and shows "Без подключения"
                // when neither is available.
                var ip_addr = (device.ConnectionInfo != string.Empty && device.ConnectionInfo != null) ? device.ConnectionInfo :
                    ((req_manager.Client == null) || (req_manager.Client.Transport == null)) ? "Без подключения" :
                    "IP :" + req_manager.Client.Transport.GetDetails().ToString();
                // The search starts at index 5 so the colon in the "IP :" prefix, at index 3, is
                // skipped. "IP :host:port" becomes "IP :host". A ConnectionInfo whose first colon
                // from index 5 onward exists is also cut there.
                int idx = ip_addr.IndexOf(":", 5);
                if (idx > 0)
                {
                    ip_addr = ip_addr.Remove(idx);
                }
                lines.Add("IP-адрес устройства: " + ip_addr);
           

            lines.Add(string.Empty);
            lines.Add("Состав:");
            if (device.MstrDevID.DevUID.Str != null)
            {
                var uid = device.MstrDevID.DevUID.ToString();
                string point = string.Empty;

                if (device.MstrDevID.DevType == t_cbnt_ntwrk_dev_type.MM) point = "МУ"; else point = "ЦКК";
                lines.Add(CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + GetBlockNum(device.MstrDevID.DevAddr) + ", UID:" + uid);
            }

            var types = device.GetDeviceTypesList();

            foreach (var key in types)
            {
                if (device.CbntNtwrkSpec.ContainsDevType(key))
                {
                    var specs = device.CbntNtwrkSpec.GetSpecUnits(key);
                    if (specs != null)
                    {
                        foreach (var spec in specs)
                        {
                            if ((CBNT_NTWRK_DEV_ADD_GET(spec.dev_add) >= 2) && (CBNT_NTWRK_DEV_ADD_GET(spec.dev_add) < 15))
                            {
                                var sub_type = GetDeviceSubTypeFromDevAdd(spec.dev_add);
                                var dev_id = new Device_t.DevID(spec.id, spec.dev_add, (t_cbnt_ntwrk_dev_type)((byte)spec.sub_type));
                                lines.Add(CbntNtwrkSpecification.GetCbntNtwrkDevDescription(key, sub_type) + " №" + spec.dev_add + ", UID:" + dev_id.DevUID.ToString());
                            }
                        }
                    }
                }
            }

            DrawStrings(page, _font, lines, t_OnPageOrientation.t_Center, 1.5, 0, yOffset);
            // Only this overload draws a page number on the title page.
            DrawPageNum(page, _font, 0, 2);
            _document.Outlines.Add(new PdfOutline("MAIN", page));
        }

        /// <summary>
        /// Adds a passport page only when Passport.ToStrings returns at least one line. It holds a
        /// "Паспорт" heading and the passport lines at the top left, with an inserted firmware
        /// version line.
        /// </summary>
        void AddPassport(PdfDocument _document, XFont _font, t_dev_type devType)
        {
            string[] passport_strings = device.Passport.ToStrings();
            if (passport_strings.Length != 0)
            {
                var page = _document.AddPage();
                DrawBorders(page, 10);
                var lines = new List<string>();

                lines.Add("Паспорт");
                double yOffset = 100; // отступ для текста на главной странице

                DrawStrings(page, _font, lines, t_OnPageOrientation.t_TopCenter, 1.5, 0, yOffset);
                lines.Clear();

                lines.AddRange(passport_strings);
                // Places the "Версия ВПО" line just before the firmware update date line. If no
                // line starts with that text, FindIndex returns -1 and Insert throws
                // ArgumentOutOfRangeException.
                var indx = lines.FindIndex((itm) => itm.StartsWith("Дата обновления ВПО"));
                lines.Insert(indx, "Версия ВПО: " + device.GetOffFirmwareVerString(device.MstrDevID.DevAddr));

                DrawStrings(page, _font, lines, t_OnPageOrientation.t_TopLeft, 1.5, 0, yOffset + 15);
                _document.Outlines.Add(new PdfOutline("PASSPORT", page));
            }
        }

        /// <summary>
        /// Puts up to three images on each new page, and marks the first page with the "GRAPHICS"
        /// outline. The inner loop advances i itself; the i-- undoes its final step so the outer
        /// i++ lands on the next unplaced image. With 5 images, page one gets 0 to 2 and page two
        /// gets 3 and 4. An empty list adds no pages.
        /// </summary>
        void AddImages(PdfDocument _document, XFont _font, List<Bitmap> _images)
        {
            for (int i = 0; i < _images.Count; i++)
            {
                var page = _document.AddPage();
                if (i == 0)
                {
                    _document.Outlines.Add("GRAPHICS", page);
                }
                for (int j = 0; ((j < 3) && (i < _images.Count)); j++)
                {
                    DrawImages(page, _images[i], j); i++; 
                }
                i--;
                DrawBorders(page, 10);
                // Borders and the page number are drawn after the images. The number passed is the
                // page count, which already includes this page.
                DrawPageNum(page, _font, _document.Pages.Count,2);
            }
        }

        /// <summary>
        /// Draws one image into slot _indx, 0 to 2, of the page. Each slot is the page width minus
        /// LEFT_SPACE_TABLES wide and a third of the page height minus LEFT_SPACE_TABLES tall. Slot
        /// n starts at x 20, y n·height+20.
        /// </summary>
        void DrawImages(PdfPage _page, Bitmap _image, int _indx)
        {
            XGraphics gfx = XGraphics.FromPdfPage(_page);
            int addh = (int)(((double)_page.Width - LEFT_SPACE_TABLES));
            int imgh = (int)(((double)_page.Height - LEFT_SPACE_TABLES)/3);
            // The bitmap is first rescaled to the slot size in pixels, so the PDF draw below does
            // not distort its aspect ratio.
            Bitmap scaled_image =  ScaleImage(_image, addh, imgh);
            gfx.DrawImage(XImageFromBitmap(scaled_image), 20, (_indx * imgh)+20, addh, imgh);
            // Each call opens its own XGraphics on the page and disposes it before the next image
            // is drawn.
            gfx.Dispose();
        }

        /// <summary>
        /// Returns a width×height bitmap on a white background with the source fitted inside and
        /// centred, keeping its aspect ratio. A source that already fits is centred at its own
        /// size; otherwise it is shrunk to touch either the left and right edges or the top and
        /// bottom edges.
        /// </summary>
        Bitmap ScaleImage(Bitmap source, int width, int height)
        {
            Bitmap scaledImage = new Bitmap(width, height);

            using (Graphics graph = Graphics.FromImage(scaledImage))
            {
                graph.FillRectangle(Brushes.White, 0, 0, width, height);
                float sourceWidth = source.Width;
                float sourceHeight = source.Height;
                float destinationWidth = width;
                float destinationHeight = height;

                // если изображение меньше наших границ, то ничего не трогаем
                if (sourceWidth <= destinationWidth && sourceHeight <= destinationHeight)
                {
                    // Here y holds the horizontal offset and x the vertical one, by integer
                    // division. A 100×50 source in 400×200 lands at 150, 75.
                    var y = (width - source.Width) / 2;
                    var x = (height - source.Height) / 2;
                    graph.DrawImage(source,y, x,source.Width, source.Height);
                    return scaledImage;
                }
                // если отношения сторон у изображения больше целевого, подгоняем по верху\низу
                if (sourceWidth / sourceHeight > destinationWidth / destinationHeight)
                {
                    // For a source wider in proportion than the target, the full width is used and
                    // the image is centred vertically. 800×200 into 400×200 gives ratio 4 > 2,
                    // height 100 and offset 50.
                    float scaleFactor = sourceHeight / sourceWidth;
                    float scaledHeight = scaleFactor * destinationWidth;
                    float difference = (destinationHeight - scaledHeight) / 2;

                    // Offsets below one pixel are dropped to 0 so the image starts on the edge.
                    if (difference < 1) difference = 0;

                    graph.DrawImage(source, 0, difference, destinationWidth, scaledHeight);
                }
                // если отношения сторон у изображения меньше целевого, подгоняем по бокам
                else
                {
                    // For a source taller in proportion than the target, the full height is used
                    // and the image is centred horizontally. 200×400 into 400×200 gives width 100
                    // and offset 150.
                    float scaleFactor = (sourceWidth / sourceHeight);
                    float scaledWidth = scaleFactor * destinationHeight;
                    float difference = (destinationWidth - scaledWidth) / 2;

                    if (difference < 1) difference = 0;

                    graph.DrawImage(source, difference, 0, scaledWidth, destinationHeight);
                }
            }

            return scaledImage;
        }
    }
}
