/*
 * Builds the event and state sections of a device PDF report, taking data either from the shared
 * device object or from rows already shown in a WinForms ListView. Event sections are written in
 * one of two ways: as plain text lines split across new pages by DrawStrings, DrawBorders and
 * DrawPageNum, or as six-column rows passed to a PdfTable, which then adds them to the document.
 * State builders return label/value string pairs. GetStates picks a builder from the device type
 * decoded from a block address, and the COMMON builder then picks a helper from the subtype and
 * from each utility number. Every method reads the shared device and req_manager fields and either
 * appends to the caller's PdfDocument or returns a new list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Drawing;

using NPOI.HSSF.Record;
using NPOI.HSSF.UserModel;
using NPOI.HPSF;
using NPOI.HSSF.Util;
using NPOI.HSSF.Model;                       //This namespace is required for Sheet creation.
using NPOI.POIFS.FileSystem;
using NPOI.Util;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.RequestManager;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {
        #region Public

        /// <summary>
        /// Writes the device's events as text pages. The list of lines starts with a title,
        /// followed by two lines for each event in device.Events order: the first gives number,
        /// time, parameter and device, the second gives the event type. The list is then split into
        /// page-sized chunks. If there are no events, the title still goes out on one page.
        /// </summary>
        private void AddEventBlock(PdfDocument _document, XFont _font)
        {
            List<string> y_strings = new List<string>();
            y_strings.Add("СОБЫТИЯ АППАРАТА");
            for (int i = 0; i < device.Events.Count; i++)
            {
                CommClassLib.Device.Device_t.t_Event _evnt = device.Events[i].Struct;
                // DateTime.ToString does not show milliseconds, so they are added after a colon,
                // padded to three digits (7 ms becomes "007").
                DateTime dt = CommonUtils.GetDateTimeFromCP56(_evnt.time);
                // The device part is built from device.MstrDevID.DevAddr and not from the event's
                // own address, so every event line names the same block.
                string _desc_1 = "# " + _evnt.num_ev.ToString() + ", дата/время: " + dt.ToString() + ":" + dt.Millisecond.ToString().PadLeft(3, '0') + ", параметр: " + _evnt.hb_add_ie.ToString() + 
                                 ", устройство: " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr))
                                 + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);
                string _desc_2 = "Тип события: " + device.GetEventDesсription(_evnt.obj_ie);
                y_strings.Add(_desc_1);
                y_strings.Add(_desc_2);
            }

            // The loop has no increment of its own; i moves forward by the number of lines placed
            // on each page, and the loop ends once every line has been placed.
            for (int i = 0; i < y_strings.Count; )
            {
                PdfPage _page = _document.AddPage();
                if (i == 0)//bookmark должен быть на первой странице
                {
                    _document.Outlines.Add("EVENTS", _page);
                }

                // Lines per page is the page height divided by the line pitch (font height × 1.5,
                // the same interval passed to DrawStrings), minus 4 lines kept free. Example: page
                // height 842 and font height 12 give 842 / 18 = 46.78, minus 4 = 42.78, which
                // truncates to 42.
                int y_amount_on_one_page = (int)((_page.Height ) / (_font.Height * 1.5) - 4 );
                List<string> ar_of_4 = new List<string>();

                // A page takes a full chunk while more lines remain than fit, and otherwise takes
                // the rest. With 100 lines and 42 per page, the pages hold 42, 42 and 16 lines.
                if ((y_strings.Count - i) > y_amount_on_one_page)
                {
                    ar_of_4 = y_strings.GetRange(i, y_amount_on_one_page);
                }
                else
                {
                    ar_of_4 = y_strings.GetRange(i, (y_strings.Count - i));
                }

                i += ar_of_4.Count;
                // Each page gets its text first, then a frame 10 points in from the edges, then
                // its page number; every helper opens and disposes its own XGraphics on the page.
                DrawStrings(_page, _font, ar_of_4, t_OnPageOrientation.t_TopLeft, 1.5, 0, 0);
                DrawBorders(_page, 10);
                // Pages.Count is read after AddPage, so it equals this page's 1-based position in
                // the whole document, counting pages added earlier by other sections.
                DrawPageNum(_page, _font, _document.Pages.Count, 2);
            }

        }

        /// <summary>
        /// Builds the same text-page section as the overload above, but from ListView items. The
        /// filter description lines come right after the title and before the events.
        /// </summary>
        private void AddEventBlock(PdfDocument _document, XFont _font, ListView.ListViewItemCollection _events, List<string> _filters_desc)
        {
            List<string> y_strings = new List<string>();
            y_strings.Add("СОБЫТИЯ АППАРАТА");

            foreach (var s in _filters_desc)
            {
                y_strings.Add(s);
            }

            foreach (ListViewItem lvi in _events)
            {
                // SubItems includes the item itself at index 0, so lvi.Text and SubItems[1..4]
                // fill the two lines. Items with any other count are skipped and add nothing.
                if (lvi.SubItems.Count == 5) //journal events
                {
                    string _desc_1 = "# " + lvi.Text + ", дата/время: " + lvi.SubItems[1].Text + ", параметр: " + lvi.SubItems[2].Text +
                                  ", устройство: " + lvi.SubItems[3].Text;
                    string _desc_2 = "Тип события: " + lvi.SubItems[4].Text;
                    y_strings.Add(_desc_1);
                    y_strings.Add(_desc_2);
                }
            }

            // Splits lines into pages, adds borders and numbers pages exactly as the device-based
            // overload does, with the same 1.5 line pitch and 4 spare lines.
            for (int i = 0; i < y_strings.Count; )
            {
                PdfPage _page = _document.AddPage();
                if (i == 0)//bookmark должен быть на первой странице
                {
                    _document.Outlines.Add("EVENTS", _page);
                }

                int y_amount_on_one_page = (int)((_page.Height) / (_font.Height * 1.5) - 4);
                List<string> ar_of_4 = new List<string>();

                if ((y_strings.Count - i) > y_amount_on_one_page)
                {
                    ar_of_4 = y_strings.GetRange(i, y_amount_on_one_page);
                }
                else
                {
                    ar_of_4 = y_strings.GetRange(i, (y_strings.Count - i));
                }

                i += ar_of_4.Count;
                DrawStrings(_page, _font, ar_of_4, t_OnPageOrientation.t_TopLeft, 1.5, 0, 0);
                DrawBorders(_page, 10);
                DrawPageNum(_page, _font, _document.Pages.Count, 2);
            }

        }

        /// <summary>
        /// Writes one table row per entry of device.Events, in stored order. The first column
        /// numbers rows by position from 1; the event's own num_ev is not used.
        /// </summary>
        private void AddEventBlockFromEventLstTableVer(PdfDocument _document, XFont _font)
        {
            // The six column widths add up to 530 and line up with the six headers; every
            // table-style event method here uses the same widths.
            PdfTable pdf_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 }, 
                new string[]{ "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события"});

            for (int i = 0; i < device.Events.Count; i++)
            {
                Device_t.t_Event _evnt = device.Events[i].Struct;
                DateTime dt = new DateTime();
                // If the CP56 time cannot be parsed, the date cell shows "Ошибка" and the row is
                // still added, so one bad timestamp does not stop the report.
                bool succ_parse = CommonUtils.TryParseTimeFromCP56(_evnt.time, ref dt);

                string[] vals = new string[6];
                vals[0] = (i + 1).ToString();
                if(succ_parse)
                {
                    vals[1] = dt.ToString() + ":" + dt.Millisecond.ToString().PadLeft(3, '0');
                }
                else
                {
                    vals[1] = "Ошибка";
                }
                
                byte obj_ie = _evnt.obj_ie;
                // lb_add_ie is used as the source block address and hb_add_ie as the parameter
                // address; both go to GetEventParamDescription together with obj_ie.
                byte dev_address = _evnt.lb_add_ie;
                int addr_param = _evnt.hb_add_ie;
                vals[2] = device.GetEventParamDescription(obj_ie, addr_param, dev_address);
                // The device cell is built from the event's own address: the type/subtype
                // description, then "№" and the block number taken from the same address.
                vals[3] = Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_address), Device_t.GetDeviceSubTypeFromDevAdd(dev_address))
                          + " №" + Device_t.GetBlockNum(dev_address);
                vals[4] = device.GetTxtNameJournalByNum(_evnt.jrnl_num);
                // The description text then gets up to three additions in a fixed order: fault
                // wording or a channel prefix, then a test-event prefix on the outside.
                string event_description = device.GetEventDesсription(_evnt);

                if(obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_FAULT_WORD)
                {
                    // Bit 7 of hb_add_ie picks the wording: 0x85 gives "Появилась неисправность"
                    // (fault appeared) and 0x05 gives "Пропала неисправность" (fault gone), with
                    // the base description in quotes.
                    if ((_evnt.hb_add_ie & 0x80)==(1<<7))
                        event_description = "Появилась неисправность \"" + event_description + "\"";
                    else
                        event_description = "Пропала неисправность \"" + event_description + "\"";
                }
                else if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_address) == (byte)t_cbnt_ntwrk_dev_type.COMMON &&
                   Device_t.GetDeviceSubTypeFromDevAdd(dev_address) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                {
                    // A channel prefix is added only when the event's address decodes to COMMON
                    // type with the digital RX/TX channel subtype; fault-word events are handled
                    // by the branch above and never get one. For the listed setting objects, bit 7
                    // of hb_add_ie set means channel 2.
                    if (obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_KD1 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_KD2 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_IEOBJ_TYPE_PARAMETERS_FILTER_SETTINGS ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.KD1 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.KD2 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_POST_CONFIGURING ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_SETTINGS_IDENTICAL_ADDITIONAL_CHANNEL ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_CHANGE_SETTING)
                    {
                        if ((_evnt.hb_add_ie & 0x80) > 0)
                            event_description = "Канал 2: " + event_description;
                        else
                            event_description = "Канал 1: " + event_description;
                    }
                    else if(obj_ie == 0x68 || obj_ie== 0x67)//EN_TRANSMITDATAFORM EN_TRANSMITDATASOURCE
                    {
                        // For these two object codes, any nonzero hb_add_ie means channel 2, not
                        // only bit 7: 0x01 gives "Канал 2", and only 0x00 gives "Канал 1".
                        if (_evnt.hb_add_ie > 0)
                            event_description = "Канал 2: " + event_description;
                        else
                            event_description = "Канал 1: " + event_description;
                    }
                }

                // Bit 7 of obj_ie marks a test event. This prefix is applied last, so a test fault
                // reads "!Тестовое событие! Появилась неисправность \"...\"".
                if ((obj_ie & 0x80) > 0)
                    event_description = "!Тестовое событие! " + event_description;

                vals[5] = event_description;
                
                pdf_table.AddRow(vals);
            }
            // Nothing is drawn until this call; AddTable writes all the collected rows into
            // _document starting at x LEFT_SPACE_TABLES and y 20, and is also given
            // BOTTOM_MARGIN_TABLES.
            pdf_table.AddTable(_document, _font, new XPoint((int)LEFT_SPACE_TABLES, 20), (int)BOTTOM_MARGIN_TABLES, 20);
        }

        /// <summary>
        /// Works like AddEventBlockFromEventLstTableVer, but sorts the events first with
        /// EventComparer using the given order and key. The device cell comes from
        /// DevUtils.Addr2String and not from the type description, so it can read differently from
        /// the unsorted table.
        /// </summary>
        private void AddEventBlockWithSortFromEventLstTableVer(PdfDocument _document, XFont _font, SortOrder sortOrder, SortBy sortBy)
        {
            PdfTable pdf_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 },
                new string[] { "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события" });

            List<Device_t.t_Event> lst_evnts = new List<Device_t.t_Event>();
            for (int i = 0; i < device.Events.Count; i++)
            {
                // The events are collected into a separate list, so sorting it leaves the order of
                // device.Events unchanged.
                lst_evnts.Add(device.Events[i].Struct);
            }

            var eventComparer = new EventComparer(sortOrder, sortBy);
            // List<T>.Sort is not stable, so events the comparer treats as equal may come out in
            // any relative order.
            lst_evnts.Sort(eventComparer);

            for (int i = 0; i < lst_evnts.Count; i++)
            {
                Device_t.t_Event _evnt = lst_evnts[i];
                DateTime dt = new DateTime();
                bool succ_parse = CommonUtils.TryParseTimeFromCP56(_evnt.time, ref dt);

                string[] vals = new string[6];
                // Row numbers follow the sorted position, so the same event can get a different
                // number under a different sort.
                vals[0] = (i + 1).ToString();
                if (succ_parse)
                {
                    vals[1] = dt.ToString() + ":" + dt.Millisecond.ToString().PadLeft(3, '0');
                }
                else
                {
                    vals[1] = "Ошибка";
                }

                byte obj_ie = _evnt.obj_ie;
                byte dev_address = _evnt.lb_add_ie;
                int addr_param = _evnt.hb_add_ie;
                vals[2] = device.GetEventParamDescription(obj_ie, addr_param, dev_address);
                vals[3] = DevUtils.Addr2String(dev_address);
                vals[4] = device.GetTxtNameJournalByNum(_evnt.jrnl_num);
                string event_description = device.GetEventDesсription(_evnt);

                // The fault wording, channel prefix and test prefix below follow exactly the same
                // bit rules as the unsorted table method.
                if (obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_FAULT_WORD)
                {
                    if ((_evnt.hb_add_ie & 0x80) == (1 << 7))
                        event_description = "Появилась неисправность \"" + event_description + "\"";
                    else
                        event_description = "Пропала неисправность \"" + event_description + "\"";
                }
                else if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_address) == (byte)t_cbnt_ntwrk_dev_type.COMMON &&
                   Device_t.GetDeviceSubTypeFromDevAdd(dev_address) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                {
                    if (obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_KD1 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_KD2 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_IEOBJ_TYPE_PARAMETERS_FILTER_SETTINGS ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.KD1 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.KD2 ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_POST_CONFIGURING ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_SETTINGS_IDENTICAL_ADDITIONAL_CHANNEL ||
                               obj_ie == (byte)CommClassLib.Device.Device_t.t_enm_obj_ie.EN_CHANGE_SETTING)
                    {
                        if ((_evnt.hb_add_ie & 0x80) > 0)
                            event_description = "Канал 2: " + event_description;
                        else
                            event_description = "Канал 1: " + event_description;
                    }
                    else if (obj_ie == 0x68 || obj_ie == 0x67)//EN_TRANSMITDATAFORM EN_TRANSMITDATASOURCE
                    {
                        if (_evnt.hb_add_ie > 0)
                            event_description = "Канал 2: " + event_description;
                        else
                            event_description = "Канал 1: " + event_description;
                    }
                }

                if ((obj_ie & 0x80) > 0)
                    event_description = "!Тестовое событие! " + event_description;

                vals[5] = event_description;

                pdf_table.AddRow(vals);
            }
            pdf_table.AddTable(_document, _font, new XPoint((int)LEFT_SPACE_TABLES, 20), (int)BOTTOM_MARGIN_TABLES, 20);
        }

        /// <summary>
        /// Copies ListView rows into a six-column table. Items with six or more subitems fill all
        /// six cells in order, and any extra subitems are ignored. Items with exactly five are
        /// treated as technological events. Items with fewer than five are skipped.
        /// </summary>
        private void AddEventBlockTableVer(PdfDocument _document, XFont _font, ListView.ListViewItemCollection _events, List<string> _filters_desc)
        {
            PdfTable pdf_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 }, 
                new string[]{ "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события"});

            foreach (ListViewItem lvi in _events)
            {
                if (lvi.SubItems.Count >= 6)
                {
                    string[] vals = new string[6];
                    vals[0] = lvi.Text;
                    vals[1] = lvi.SubItems[1].Text;
                    vals[2] = lvi.SubItems[2].Text;
                    vals[3] = lvi.SubItems[3].Text;
                    vals[4] = lvi.SubItems[4].Text;
                    vals[5] = lvi.SubItems[5].Text;

                    pdf_table.AddRow(vals);
                }
                else if (lvi.SubItems.Count == 5) //technological events
                {
                    string[] vals = new string[6];
                    vals[0] = lvi.Text;
                    vals[1] = lvi.SubItems[1].Text;
                    vals[2] = lvi.SubItems[2].Text;
                    vals[3] = lvi.SubItems[3].Text;
                    // Five-subitem items have no journal column, so that cell gets the fixed text
                    // "Технологический" and the event type moves from SubItems[4] to the last
                    // cell.
                    vals[4] = "Технологический";
                    vals[5] = lvi.SubItems[4].Text;

                    pdf_table.AddRow(vals);
                }
            }
            pdf_table.AddTable(_document, _font, new XPoint((int)LEFT_SPACE_TABLES, 20), (int)BOTTOM_MARGIN_TABLES, 20);
        }

        /// <summary>
        /// Row handling is the same as the overload above; only the headers change. For
        /// t_dev_type_cedar2_linkModule, the third and fourth columns are headed "Параметр 1" and
        /// "Параметр 2" instead of parameter and device.
        /// </summary>
        private void AddEventBlockTableVer(PdfDocument _document, XFont _font, ListView.ListViewItemCollection _events, List<string> _filters_desc, t_dev_type dev_type)
        {
            PdfTable pdf_table;
            if (dev_type == t_dev_type.t_dev_type_cedar2_linkModule)
            {
                pdf_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 },
                new string[] { "№", "Дата/время", "Параметр 1", "Параметр 2", "Журнал", "Тип события" });
            }
            else
                pdf_table = new PdfTable(6, new double[] { 30, 100, 50, 50, 100, 200 },
                new string[] { "№", "Дата/время", "Параметр", "Устройство", "Журнал", "Тип события" });

            foreach (ListViewItem lvi in _events)
            {
                if (lvi.SubItems.Count >= 6)
                {
                    string[] vals = new string[6];
                    vals[0] = lvi.Text;
                    vals[1] = lvi.SubItems[1].Text;
                    vals[2] = lvi.SubItems[2].Text;
                    vals[3] = lvi.SubItems[3].Text;
                    vals[4] = lvi.SubItems[4].Text;
                    vals[5] = lvi.SubItems[5].Text;

                    pdf_table.AddRow(vals);
                }
                else if (lvi.SubItems.Count == 5) //technological events
                {
                    string[] vals = new string[6];
                    vals[0] = lvi.Text;
                    vals[1] = lvi.SubItems[1].Text;
                    vals[2] = lvi.SubItems[2].Text;
                    vals[3] = lvi.SubItems[3].Text;
                    vals[4] = "Технологический";
                    vals[5] = lvi.SubItems[4].Text;
                    pdf_table.AddRow(vals);
                }
            }
            pdf_table.AddTable(_document, _font, new XPoint((int)LEFT_SPACE_TABLES, 20), (int)BOTTOM_MARGIN_TABLES, 20);
        }

        /// <summary>
        /// Draws a black rectangle _border points in from each page edge as four lines, going
        /// clockwise from the top-left corner. Disposing the graphics at the end lets the next
        /// helper open its own XGraphics on the same page.
        /// </summary>
        private void DrawBorders(PdfPage _page, int _border) 
        {
            XRect rect = new XRect(0, 0, _page.Width, _page.Height);
            XGraphics graphics = XGraphics.FromPdfPage(_page);

            graphics.DrawLine(new XPen(XColors.Black), _border, _border, _page.Width - _border, _border);
            graphics.DrawLine(new XPen(XColors.Black), _page.Width - _border, _border, _page.Width - _border, _page.Height - _border);
            graphics.DrawLine(new XPen(XColors.Black), _page.Width - _border, _page.Height - _border, _border, _page.Height - _border);
            graphics.DrawLine(new XPen(XColors.Black), _border, _page.Height - _border, _border, _border);
            
            graphics.Dispose();
        }

        /// <summary>
        /// Writes the page number as "-n-", centred across the page and bottom-aligned _interval
        /// font heights above the bottom edge. With interval 2 and font height 12, the text bottom
        /// sits at page height minus 24, inside the 10-point border.
        /// </summary>
        private void DrawPageNum(PdfPage _page, XFont _font, int _num, double _interval)
        {
            XRect rect = new XRect(0, 0, _page.Width, _page.Height);
            XGraphics graphics = XGraphics.FromPdfPage(_page);

            graphics.DrawString("-" + _num.ToString() + "-", _font, XBrushes.DarkGray, _page.Width / 2, _page.Height - (_font.Height * _interval), XStringFormats.BottomCenter);
                        
            graphics.Dispose();
        }

        /// <summary>
        /// Draws each string on its own line, starting from a point set by _orientation and moving
        /// down by font height × _interval per line. Returns the y at which a next line would
        /// start, so a caller can keep drawing below the block. If the orientation matches no case,
        /// drawing starts at (0,0) with a default format.
        /// </summary>
        private double DrawStrings(PdfPage _page, XFont _font, List<string> _text, t_OnPageOrientation _orientation, double _interval, double x_offset, double y_offset)
        {
            XRect rect = new XRect(0, 0, _page.Width, _page.Height);
            XGraphics graphics = XGraphics.FromPdfPage(_page);

            double x = 0;
            double y = 0;
            XStringFormat form = new XStringFormat();
            switch (_orientation)
            {
                case t_OnPageOrientation.t_Center:
                    x = _page.Width / 2 + x_offset;
                    // Centres the block vertically: 3 lines at font height 12 and interval 1.5 on
                    // an 842-point page start at (842 - 54) / 2 = 394.
                    y = (_page.Height - _text.Count * _font.Height * _interval) / 2 + y_offset;
                    form = XStringFormats.Center;
                    break;
                case t_OnPageOrientation.t_TopCenter:
                    x = _page.Width  / 2 + x_offset;
                    y = 0 + (_interval * _font.Height) + y_offset;
                    form = XStringFormats.Center;
                    break;
                case t_OnPageOrientation.t_TopLeft:
                    // Both coordinates are indented by one line pitch; with font height 12 and
                    // interval 1.5, the first line starts 18 points in from the top-left corner.
                    x = 0 + (_interval * _font.Height) + x_offset;
                    y = 0 + (_interval * _font.Height) + y_offset;
                    form = XStringFormats.TopLeft;
                    break;
                case t_OnPageOrientation.t_BottomLeft:
                    x = 0 + (_interval * _font.Height) + x_offset;
                    // Starts the block so its total height ends at the bottom edge: 3 lines at 12
                    // × 1.5 on an 842-point page start at 842 - 54 = 788.
                    y = _page.Height - _text.Count * _interval * _font.Height + y_offset;
                    form = XStringFormats.TopLeft;
                    break;
            }

            for (int i = 0; i < _text.Count; i++)
            {
                graphics.DrawString(_text[i], _font, XBrushes.Black, x, y, form);
                y += _font.Height * _interval;
            }

            graphics.Dispose();

            // Example return value: for TopLeft with 2 lines at pitch 18 and no offsets, y starts
            // at 18, so 54 is returned.
            return y;
        }

        /// <summary>
        /// Has an empty body, so calling it has no effect.
        /// </summary>
        public void CloseResources()
        {
        }
        #endregion Public

        #region Private

        #region database related private staff
        
        /// <summary>
        /// Gives one {address, "version/rendition"} pair for each address in req_manager's network
        /// specification, in that list's order. Returns an empty list if there are no addresses.
        /// </summary>
        private List<string[]> GetHardware()
        {
            List<string[]> result = new List<string[]>();
            List<byte> addrs = req_manager.GetAddrListFromNwrkSpec();
            foreach (byte addr in addrs)
            {
                Device_t.HardwareVersion hw = device.GetHardwareVersionItem(addr);
                string addr_str = DevUtils.Addr2String(addr);
                string hw_str = hw.HWVersionString + "/" + hw.HWRenditionString;

                result.Add(new string[]{ addr_str, hw_str });
            }

            return result;
        }

        /// <summary>
        /// Picks a state builder from the device type decoded from addr. Types other than ERM,
        /// COMMON and CCM return an empty list.
        /// </summary>
        private List<string[]> GetStates(byte addr)
        {
            List<string[]> result = new List<string[]>();
            
            t_cbnt_ntwrk_dev_type type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    result = GetStates_Erm(addr);
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    result = GetStates_Common(addr);
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    result = GetStates_CCM(addr);
                    break;

            }
            
            return result;
        }

        /// <summary>
        /// Reads device.StatesDict[addr]; the dictionary indexer throws KeyNotFoundException if the
        /// address has no entry. Walks the utility states in stored order, and only power-control
        /// and relay-driver entries add rows.
        /// </summary>
        private List<string[]> GetStates_Erm(byte addr)
        {
            List<string[]> result = new List<string[]>();
            Device_t.CommonDevStates states = device.StatesDict[addr];
            

            for (int i = 0; i < states.BlockUtilityStatesLst.Count; i++)
            {
                switch (states.BlockUtilityStatesLst[i].UtilityNum)
                {
                    case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                        Device_t.SysPwrCntrlStates_t sy_states = (Device_t.SysPwrCntrlStates_t)states.BlockUtilityStatesLst[i];
                        result.Add(new string[] { "Состояние питания блока", "" });
                        // The voltage is shown with one truncated decimal: 12345 mV gives 12 and
                        // 3, so "12.3В"; 12399 mV also gives "12.3В" because hundredths are
                        // dropped, not rounded.
                        uint sy_state_volt_integer_part = (uint)sy_states.SysCntrlPwrState.voltage_in_mV / 1000;
                        uint sy_state_volt_drob_part = ((uint)sy_states.SysCntrlPwrState.voltage_in_mV % 1000) / 100;
                        result.Add(new string[] { " Напряжение питания", sy_state_volt_integer_part.ToString() + "." + sy_state_volt_drob_part.ToString() + "В" });

                        // If the state value matches none of the cases, the status row keeps an
                        // empty string.
                        string sy_state_power_state = "";
                        switch ((Device_t.SysPwrState_TypeDef)sy_states.SysCntrlPwrState.state)
                        {
                            case Device_t.SysPwrState_TypeDef.PWR_UNDEF:
                                sy_state_power_state = "Статус питания не определен";
                                break;
                            case Device_t.SysPwrState_TypeDef.PWR_OK:
                                sy_state_power_state = "Питание в порядке";
                                break;
                            case Device_t.SysPwrState_TypeDef.PWR_WARN_LOW:
                                sy_state_power_state = "Напряжение питания снижено";
                                break;
                            case Device_t.SysPwrState_TypeDef.PWR_WARN_HIGH:
                                sy_state_power_state = "Напряжение питания повышено";
                                break;
                            case Device_t.SysPwrState_TypeDef.PWR_FAULT_HIGH:
                                sy_state_power_state = "Напряжение питания критически повышено";
                                break;
                            case Device_t.SysPwrState_TypeDef.PWR_FAULT_LOW:
                                sy_state_power_state = "Напряжение питания критически понижено";
                                break;
                        }
                        result.Add(new string[] { " Статус", sy_state_power_state });
                        break;
                    case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                        Device_t.RelayDriverStates_t k_states = (Device_t.RelayDriverStates_t)states.BlockUtilityStatesLst[i];
                        result.Add(new string[] { "Состояние реле", "" });
                        int Relay_number = 0;
                        for(int ii=0;ii<k_states.relay_drivers_amnt;ii++)
                        {
                            // Bits per driver come from the marshalled size of element [0] of that
                            // driver's state array times 8; for a one-byte element that is 8
                            // relays per driver. Only element [0] of each driver is read.
                            for (int j = 0; j < System.Runtime.InteropServices.Marshal.SizeOf(k_states.Relay_driver_state.bRelay_state[ii][0].GetType()) * 8; j++)
                            {
                                Relay_number = ii * (System.Runtime.InteropServices.Marshal.SizeOf(k_states.Relay_driver_state.bRelay_state[ii][0].GetType()) * 8) + j + 1;
                                // Relay numbers run on across drivers: with 8 bits, driver index 1
                                // bit 2 is relay 1×8 + 2 + 1 = 11. In C# << binds tighter than &,
                                // so this tests bit j of the state.
                                result.Add(new string[] { " Реле №" + Relay_number.ToString(), (k_states.Relay_driver_state.bRelay_state[ii][0] & 0x01 << j) > 0 ? "Сработано" : "Не сработано" });
                            }
                        }
                        
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds relay and discrete-input rows for a CCM block. The extended state comes from
        /// ExtStatesDict[addr] and the assignment text from the actual settings for addr; both
        /// indexers throw if addr is missing. The hardware version sets how many relays and inputs
        /// are listed.
        /// </summary>
        private List<string[]> GetStates_CCM(byte addr)
        {
            List<string[]> result = new List<string[]>();
          
            DevStatesExt ccm_states = device.ExtStatesDict[addr];
            t_ccm_ext_info states = (t_ccm_ext_info)ccm_states.Structure;

            // Make title font           
            Label lbl = new Label();
            Font font = new Font(lbl.Font.FontFamily, lbl.Font.Size + 1, System.Drawing.FontStyle.Bold);


            BlockSettingsAbstract settings;
            Dictionary<byte, BlockSettingsAbstract> actualDict = device.GetActualSettings();
            settings = actualDict[addr];

            Device_t.HardwareVersion hwVersion = null;
            // A failed hardware lookup is swallowed, which leaves hwVersion null so the default
            // counts below are used.
            try
            {
                hwVersion = device.BlocksHardwareDict[addr];
            }
            catch { }
            
            // Relay count: 10 for hardware version 3 rendition 3, 5 for any other version 3
            // rendition, and 4 otherwise, including when the version is unknown.
            int relaysCount = 4;
            if (hwVersion != null)
            {
                if (hwVersion.HWVersion == 3)
                    switch (hwVersion.HWRendition)
                    {
                        case 3:
                            relaysCount = 10;
                            break;
                        default:
                            relaysCount = 5;
                            break;
                    }
            }
            
            // Input count: 3 for hardware version 3 and 2 otherwise.
            int externalKeysCount = 2;
            if (hwVersion != null)
            {
                if (hwVersion.HWVersion == 3)
                    switch (hwVersion.HWRendition)
                    {
                        case 3:
                            externalKeysCount = 3;
                            break;
                        default:
                            externalKeysCount = 3;
                            break;
                    }
            }
            

            result.Add(new string[] { "Состояние реле", "" });
            IdentityStruct IS;
            for (int i = 0; i < relaysCount; i++)
            {
                IS = new IdentityStruct(Device_t.enum_ccm_settings_identity.ALARM_RELAY, i, -1);
                string relayAssignment = settings.GetStringForEnum(IS);
                // Bit i of AlarmRelays is relay i+1: AlarmRelays 0x05 shows relays 1 and 3 as
                // "Сработано" (operated) and the others as "Не сработано".
                string strRelayCondition = ((states.AlarmRelays & (1 << i)) != 0) ? "Сработано" : "Не сработано";
                result.Add(new string[] { " Реле №" + (i + 1).ToString() + " - " + relayAssignment, strRelayCondition});
            }

            result.Add(new string[] { "Состояние дискретных входов", "" });
            // Every entry starts as false, and only bits set in BinaryInputs switch the matching
            // input to true.
            bool[] binaryInputs = new bool[externalKeysCount];
            for (int i = 0; i < binaryInputs.Length; i++)
            {
                if ((states.BinaryInputs &(1<<i)) != 0)
                    binaryInputs[i] = true;
            }
            for (int i = 0; i < externalKeysCount; i++)
            {
                IS = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, i, -1);
                string key_assignment = settings.GetStringForEnum(IS);
                // Each input row joins the input number with its assignment text from the settings
                // and shows "Приём воздействия" when its bit was set.
                result.Add(new string[] { " Вход №" + (i + 1).ToString() + " - " + key_assignment, (binaryInputs[i] == true) ? "Приём воздействия" : "Нет воздействия"});
            }
            

            return result;
        }

        /// <summary>
        /// Chooses which utility states become rows from the block subtype decoded from addr,
        /// walking device.StatesDict[addr] (which throws if addr is missing) in stored order.
        /// Utility numbers not listed under a subtype add nothing.
        /// </summary>
        private List<string[]> GetStates_Common(byte addr)
        {
            List<string[]> result = new List<string[]>();
            Device_t.CommonDevStates states = device.StatesDict[addr];
            
            switch (Device_t.GetDeviceSubTypeFromDevAdd(addr))
            {
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                    for (int i = 0; i < states.BlockUtilityStatesLst.Count; i++)
                    {
                        switch (states.BlockUtilityStatesLst[i].UtilityNum)
                        {
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                GetStates_Common_SysPwrMngrManager(result, (Device_t.SysPwrCntrlStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                                GetStates_Common_InputStateScan(result, (Device_t.InputStateScanStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                                GetStates_Common_InputForSelftest(result, (Device_t.InputForSelftestStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
                                GetStates_Common_InputVol(result, (Device_t.InputVolCntrlStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL:
                                GetStates_Common_InputShortCircuit(result, (Device_t.InputShortCircuitStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                    for (int i = 0; i < states.BlockUtilityStatesLst.Count; i++)
                    {
                        switch (states.BlockUtilityStatesLst[i].UtilityNum)
                        {
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                GetStates_Common_SysPwrMngrManager(result, (Device_t.SysPwrCntrlStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                                GetStates_Common_RelaySpiDriver(result, (Device_t.RelayDriverStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                    for (int i = 0; i < states.BlockUtilityStatesLst.Count; i++)
                    {
                        switch (states.BlockUtilityStatesLst[i].UtilityNum)
                        {
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                // For LPA blocks, power-control entries are matched but add no
                                // rows.
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                                // The LPA helper also gets addr, unlike the other helpers, which
                                // get only the result list and the state object.
                                GetStates_Common_LpaWorkManager(result, addr, (Device_t.LpaWorkManagerStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                    for (int i = 0; i < states.BlockUtilityStatesLst.Count; i++)
                    {
                        switch (states.BlockUtilityStatesLst[i].UtilityNum)
                        {
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                GetStates_Common_SysPwrMngrManager(result, (Device_t.SysPwrCntrlStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_FPA_INDI:
                                GetStates_Common_FpaIndi(result, (Device_t.FpaIndiDriverStates)states.BlockUtilityStatesLst[i]);
                                break;
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_FPA_LCD:
                                GetStates_Common_FpaLcd(result, (Device_t.FpaLcdDriverStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                // Power supply, other and any unlisted subtypes show only the power-control rows.
                default:
                    for (int i = 0; i < states.BlockUtilityStatesLst.Count; i++)
                    {
                        switch (states.BlockUtilityStatesLst[i].UtilityNum)
                        {
                            case (byte)Device_t.t_CommonDevUtilityNum.U_ENUM_SYS_PWR_CNTRL:
                                GetStates_Common_SysPwrMngrManager(result, (Device_t.SysPwrCntrlStates_t)states.BlockUtilityStatesLst[i]);
                                break;
                        }
                    } 
                    break;
            }
            return result;
        }

        /// <summary>
        /// Appends the block power rows in a fixed order: a header with an empty value, the voltage
        /// with one truncated decimal (12345 mV gives "12.3В"), then the status text. A state value
        /// that matches no case gives an empty status.
        /// </summary>
        private void GetStates_Common_SysPwrMngrManager(List<string[]> result, Device_t.SysPwrCntrlStates_t states)
        {
            result.Add(new string[] { "Состояние питания блока", "" });
            uint state_volt_integer_part = (uint)states.SysCntrlPwrState.voltage_in_mV / 1000;
            uint state_volt_drob_part    = ((uint)states.SysCntrlPwrState.voltage_in_mV % 1000) / 100;
            result.Add(new string[] { " Напряжение питания", state_volt_integer_part.ToString() + "." + state_volt_drob_part.ToString() + "В" });

            string state_power_state = "";
            switch ((Device_t.SysPwrState_TypeDef)states.SysCntrlPwrState.state)
            {
                case Device_t.SysPwrState_TypeDef.PWR_UNDEF:
                    state_power_state = "Статус питания не определен";
                    break;
                case Device_t.SysPwrState_TypeDef.PWR_OK:
                    state_power_state = "Питание в порядке";
                    break;
                case Device_t.SysPwrState_TypeDef.PWR_WARN_LOW:
                    state_power_state = "Напряжение питания снижено";
                    break;
                case Device_t.SysPwrState_TypeDef.PWR_WARN_HIGH:
                    state_power_state = "Напряжение питания повышено";
                    break;
                case Device_t.SysPwrState_TypeDef.PWR_FAULT_HIGH:
                    state_power_state = "Напряжение питания критически повышено";
                    break;
                case Device_t.SysPwrState_TypeDef.PWR_FAULT_LOW:
                    state_power_state = "Напряжение питания критически понижено";
                    break;
            }
            result.Add(new string[] { " Статус", state_power_state });
        }

        #endregion database related private staff
        #endregion Private
    }
}
