/*
 * Builds report files from device data held by the device, request-manager and view-manager
 * singletons. Most public methods follow the same steps: create a PdfSharp document and Verdana
 * fonts, raise OnStartAction, and append pages through the page-building helpers of this partial
 * class (title page, passport, block list, settings, events or images). They then stamp page
 * numbers, save to the given path and raise OnEndAction. Page numbers are drawn only after all
 * pages exist, looping from index 1 or from a recorded start page so that leading pages stay
 * unnumbered. Device addresses are reordered by sortAdresList before per-address sections are
 * written, and one method writes an NPOI .xls workbook instead of a PDF.
 */
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using CommClassLib.ViewManager;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {
        /// <summary>
        /// Point size of the page-number font that the numbering generators create alongside their
        /// other fonts.
        /// </summary>
        const double PAGEFONT_SIZE = 10;
        const double BOTTOM_MARGIN_TABLES = 70;
        const double LEFT_SPACE_TABLES = 40;
        /// <summary>
        /// The shared instance is created on the first read of Instance and reused after that; the
        /// protected constructor steers outside code to this property.
        /// </summary>
        private static ReportManager instance;
        public static ReportManager Instance
        {
            get { return instance ?? (instance = new ReportManager()); }
        }

        /// <summary>
        /// Instances of the other managers are captured once at construction. For example,
        /// req_manager supplies the address list for the digital-passport report, and device
        /// supplies the actual settings read during the .xls export.
        /// </summary>
        private Device.Device_t device = CommClassLib.Device.Device_t.Instance;
        private RequestManager.RequestManager_t req_manager = RequestManager.RequestManager_t.Instance;
        private ViewManager.ViewManager view_manager = ViewManager.ViewManager.Instance;

        private const int _images_per_page = 3;

        protected ReportManager()
        { }
        #region Events
        /// <summary>
        /// Raised with no arguments: most generators fire OnStartAction before the first page is
        /// added and OnEndAction after the file is saved.
        /// </summary>
        public delegate void ReportManagerActionProcessEv();
        public event ReportManagerActionProcessEv OnStartAction;
        public event ReportManagerActionProcessEv OnEndAction;

        /// <summary>
        /// Progress notification carrying a percentage value.
        /// </summary>
        public delegate void OnActionProgressChangedEv(int percent);
        public event OnActionProgressChangedEv OnActionProgressChanged;

        #endregion
        private List<string[]> result = new List<string[]>();
        #region Sch2Pdf

        /// <summary>
        /// Title page followed by the event block. Numbering starts at index 1, so the title page
        /// (index 0) carries no number and the first page after it is passed i = 1.
        /// </summary>
        public void GenerateFullReport(string _path)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainPage(document, normalFont);
            AddEventBlock(document, smallFont);
            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            // If Save throws, OnEndAction is not raised for this run.
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }
        /// <summary>
        /// Same sequence as GenerateFullReport(string), except that dev_type is passed on to the
        /// title-page builder.
        /// </summary>
        public void GenerateFullReport1(string _path, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainPage(document, normalFont, dev_type);
            AddEventBlock(document, smallFont);
            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }
        /// <summary>
        /// Writes a single page holding the bitmap, with no title page and without raising
        /// OnStartAction or OnEndAction.
        /// </summary>
        public void SaveSch2Pdf(string _path, Bitmap _sch)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            AddImage(document, smallFont, _sch);
            document.Save(_path);
        }

        /// <summary>
        /// The title page is always built for t_dev_type_cedar2, followed by the block list and
        /// then the images packed by AddImages2; numbering again skips only index 0.
        /// </summary>
        public void SaveSch2Pdf(string _path, List<Bitmap> _sch)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainPageSch(document, normalFont, t_dev_type.t_dev_type_cedar2);
            AddBlockListPage(document, normalFont);
            AddImages2(document, smallFont, _sch);
            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }

        /// <summary>
        /// Appends one page with a "GRAPHICS" outline entry, then draws the bitmap at the origin, a
        /// border and a page number equal to the new page count, so in a fresh document that page
        /// shows 1.
        /// </summary>
        void AddImage(PdfDocument _document, XFont _font, Bitmap _image)
        {
            int page_num = 0;
            PdfPage page = _document.AddPage();
            if (page_num == 0) _document.Outlines.Add("GRAPHICS", page);
            this.DrawImages(page, _image);
            this.DrawBorders(page, 10);
            this.DrawPageNum(page, _font, _document.Pages.Count, 2);
            page_num++;
        }

        /// <summary>
        /// Lays images out top to bottom at x = 60 points, adding pages as needed. Each page gets
        /// an outline entry with a running number, and a first image taller than the page is split
        /// over sub-pages labelled "n.1", "n.2" and so on.
        /// </summary>
        void AddImages2(PdfDocument _document, XFont _font, List<Bitmap> _images)
        {
            const int upper_margin = 30;
            const int left_margin = 30;
            PdfPage page;
            const int images_vert_spacing = 30;
            const int bottom_margin = 60;
            int page_num = 1;
            int y;
            int i = 0;
            while (i < _images.Count)
            {
                page = _document.AddPage();
                _document.Outlines.Add(page_num.ToString(), page);
                y = 0;
                int free_space;
                XImage tmp_img;
                // A page keeps receiving images while y is above the page height minus 120 points
                // and images remain; on an 842-point page the loop stops once y reaches 722.
                while ((y < page.Height.Point - (2 * bottom_margin)) && i < _images.Count)
                {
                    // free_space is taken before y is moved to the 60-point top margin. For the
                    // first image on a page it therefore equals page height minus 60 (782 on an
                    // 842-point page); later it is page height minus y minus 60.
                    free_space = (int)page.Height.Point - y - bottom_margin;
                    tmp_img = XImageFromBitmap(_images[i]);
                    if (y == 0)
                    {
                        // An oversized first image is drawn once per page, shifted up by one page
                        // height each time, so each page shows the next slice. For example, a
                        // 2000-point image is drawn at y = 60, −782 and −1624 on the page, "n.1"
                        // and "n.2", and the loop ends when h reaches 2526.
                        if (tmp_img.PointHeight > page.Height.Point)
                        {
                            double h = 0;
                            int sub_page_num = 1;
                            while (h < tmp_img.PointHeight)
                            {
                                DrawImages(page, _images[i], new Point(left_margin + upper_margin, bottom_margin - (int)h));
                                h += (int)page.Height.Point;
                                if (h < tmp_img.PointHeight)
                                {
                                    page = _document.AddPage();
                                    _document.Outlines.Add(page_num.ToString() + "." + sub_page_num.ToString(), page);
                                    sub_page_num += 1;
                                }
                            }
                            // After the slices, the method moves to the next image on a fresh page
                            // with its own number. y is still 0 here, so that image goes through
                            // the fit test below and is drawn at y = 0 if it fits.
                            i++;
                            if (i >= _images.Count) break;
                            tmp_img = XImageFromBitmap(_images[i]);
                            page_num++;
                            page = _document.AddPage();
                            _document.Outlines.Add(page_num.ToString(), page);
                        }
                        else y = bottom_margin;
                    }
                    // The image fits: draw it at natural size and move y past it plus 30 points of
                    // spacing, so a 500-point image at y = 60 leaves y = 590.
                    if (free_space >= tmp_img.PointHeight)
                    {
                        DrawImages(page, _images[i], new Point(left_margin + upper_margin, y));
                        y += (int)tmp_img.PointHeight + images_vert_spacing;
                        i++;
                        if (i >= _images.Count) break;
                        tmp_img = XImageFromBitmap(_images[i]);
                    }
                    else
                    {
                        // The image does not fit and the page already holds one: leave the inner
                        // loop so that this image starts a new page.
                        if (y > bottom_margin) break;

                        // The first image on the page is taller than the space left: scale it to
                        // the height below y while keeping the aspect ratio. For example, a
                        // 1000×800 image at y = 60 on an 842-point page becomes 722 high and
                        // 1000·722/800 = 902 wide.
                        int new_y = (int)page.Height.Point - y - bottom_margin;
                        int new_x = (int)(tmp_img.PointWidth * new_y / tmp_img.PointHeight);
                        Bitmap tmp = ViewUtils.ResizeImage(_images[i], new_x, new_y);
                        tmp_img = XImageFromBitmap(tmp);
                        DrawImages(page, tmp, new Point(left_margin + upper_margin, y));
                        y += (int)tmp_img.PointHeight + images_vert_spacing;
                        i++;
                        if (i >= _images.Count) break;
                    }

                }
                // Counts the finished page so the next outline entry gets the next number.
                page_num++;
            }

        }

        /// <summary>
        /// Draws the bitmap at the page origin, stretched to a box of (pixel width − 200) by pixel
        /// height points, so a 1000×600 bitmap fills 800×600. The XGraphics is disposed so another
        /// one can later be opened on the same page.
        /// </summary>
        void DrawImages(PdfPage _page, Bitmap _image)
        {
            XGraphics graph = XGraphics.FromPdfPage(_page);
            graph.DrawImage(XImageFromBitmap(_image), 0, 0, _image.Width - 200, _image.Height);
            graph.Dispose();
        }

        /// <summary>
        /// Draws the bitmap at its natural point size with its top-left corner at _location. Y may
        /// be negative, which shows a lower slice of a tall image.
        /// </summary>
        void DrawImages(PdfPage _page, Bitmap _image, Point _location)
        {
            XGraphics graph = XGraphics.FromPdfPage(_page);
            graph.DrawImage(XImageFromBitmap(_image), _location.X, _location.Y);
            graph.Dispose();
        }

        #endregion

        /// <summary>
        /// Report of the events currently in a ListView collection; the items and filter strings go
        /// to the table-style event block after the title page.
        /// </summary>
        public void GenerateFullReport(string _path, ListView.ListViewItemCollection _events, List<string> _filters)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainPage(document, normalFont);
            AddEventBlockTableVer(document, smallFont, _events, _filters);

            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }
        /// <summary>
        /// Events title page for dev_type, then the block list, then the event table built from the
        /// event list rather than from a ListView.
        /// </summary>
        public void GenerateFullReport2(string _path, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainPageEvents(document, normalFont, dev_type);
            AddBlockListPage(document, normalFont); 
            AddEventBlockFromEventLstTableVer(document, smallFont);

            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();

        }
        /// <summary>
        /// Adds the passport after the title page and records the page count at that point, so the
        /// loop numbers only the block-list and event pages. Each page is passed its zero-based
        /// index: with two leading pages, the first numbered page is passed 2.
        /// </summary>
        public void GenerateFullReport2(string _path, t_dev_type dev_type, SortBy sortBy, SortOrder sort_order)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainPageEvents(document, normalFont, dev_type);

            AddPassport(document, normalFont, dev_type);
            int startpage = document.Pages.Count;
            AddBlockListPage(document, normalFont);
            AddEventBlockWithSortFromEventLstTableVer(document, smallFont, sort_order, sortBy);

            for (int i = startpage; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }
        /// <summary>
        /// Full report: title page, data-container info, block list, settings for each address in
        /// the network specification, settings for address 96, then the sorted event table.
        /// </summary>
        public void GenerateFullReportWithDigitalPassport(string _path, t_dev_type dev_type, SortBy sortBy, SortOrder sort_order, DataContainerStringInfo0 dc_info)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            List<byte> addr_lst = req_manager.GetAddrListFromNwrkSpec();
            // Reorders the addresses by device subtype before the settings pages are written; any
            // address that sortAdresList does not bucket is left out from here on.
            addr_lst = sortAdresList(addr_lst);
            if (OnStartAction != null) OnStartAction();
            AddMainPageAllInformation(document, normalFont, dev_type);
            AddDcInfoPage(document, normalFont, dc_info);
            AddBlockListPage(document, normalFont);
            foreach (byte addr in addr_lst)
            {
                AddSettingsPages(document, normalFont, addr);
            }
            // Address 96 gets its own settings section after the list, whether or not it appears
            // in it.
            AddSettingsPages(document, normalFont, 96);
            AddEventBlockWithSortFromEventLstTableVer(document, smallFont, sort_order, sortBy);

            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }
        /// <summary>
        /// Сортировка списка адресов по подтипам устройств
        /// </summary>
        private List<byte> sortAdresList(List<byte> addrs)
        {
            // Buckets each address by subtype, keeping input order and duplicates within a bucket.
            // Addresses without a subtype fall back to their base type and are bucketed only if
            // that type is CCM, ERM or MM; any other address is left out.
            List<byte> input = new List<byte>();
            List<byte> output = new List<byte>();
            List<byte> ccm = new List<byte>();
            List<byte> erm = new List<byte>();
            List<byte> rx_tx_hf_channel = new List<byte>();
            List<byte> rx_tx_digital_channel = new List<byte>();
            List<byte> mm = new List<byte>();
            List<byte> fpa = new List<byte>();
            List<byte> lpa = new List<byte>();
            t_cbnt_ntwrk_dev_subtype sub_type;
            t_cbnt_ntwrk_dev_type type;
            for (int i = 0; i < addrs.Count; i++)
            {
                sub_type = Device_t.GetDeviceSubTypeFromDevAdd(addrs[i]);
                type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addrs[i]);
                switch (sub_type)
                {
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                        if (type == t_cbnt_ntwrk_dev_type.CCM) ccm.Add(addrs[i]);
                        if (type == t_cbnt_ntwrk_dev_type.ERM) erm.Add(addrs[i]);
                        if (type == t_cbnt_ntwrk_dev_type.MM) mm.Add(addrs[i]);
                        break;                       
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_CCM: ccm.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_ERM: erm.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA: fpa.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT: input.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT: output.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA: lpa.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_MM: mm.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL: rx_tx_digital_channel.Add(addrs[i]); break;
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL: rx_tx_hf_channel.Add(addrs[i]); break;

                }

            }
            // Output order is input, output, ERM, HF channel, digital channel, CCM, LPA, FPA, MM;
            // for example, [OUTPUT a, INPUT b, MM c] becomes [b, a, c].
            List<byte> res1 = new List<byte>();
            res1.AddRange(input);
            res1.AddRange(output);
            res1.AddRange(erm);
            res1.AddRange(rx_tx_hf_channel);
            res1.AddRange(rx_tx_digital_channel);
            res1.AddRange(ccm);
            res1.AddRange(lpa);
            res1.AddRange(fpa);
            res1.AddRange(mm);
            return res1;
        
        }
        #region images

         

        /// <summary>
        /// Title page, event block and then the images via AddImages; this variant draws no page
        /// numbers.
        /// </summary>
        public void GenerateFullReport(string   _path, List<Bitmap> _images)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);

            if (OnStartAction != null) OnStartAction();
            AddMainPage(document, normalFont);
            AddEventBlock(document, smallFont);
            AddImages(document, smallFont, _images);
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }

        #endregion
        /// <summary>
        /// Event report for dev_type, built from ListView items and filters, with no block list and
        /// no page numbers.
        /// </summary>
        public void GenerateEventsReport(string _path, ListView.ListViewItemCollection _events, List<string> _filters, t_dev_type dev_type)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont smallFont = new XFont("Verdana", 7, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainPageEvents(document, normalFont, dev_type);
            AddEventBlockTableVer(document, smallFont, _events, _filters, dev_type);
            document.Save(_path);
            if (OnEndAction != null) OnEndAction();
        }

        /// <summary>
        /// Exports the configurator's settings dictionary after a title page and a data-container
        /// info page. The confirmation box is modal and is shown before OnEndAction fires.
        /// </summary>
        public void GenerateSettingsFromConfigurator(string fileName,   t_dev_type t_dev_type_cedar2, Dictionary<IdentityStruct, object> Settings, DataContainerStringInfo0 dc_info)
        {
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
            if (OnStartAction != null) OnStartAction();
            AddMainConfiguratorPage(document, normalFont, t_dev_type_cedar2, "Настройки");
            AddDcInfoPage(document, normalFont, dc_info);
            AddSettingsFromConfiguratorPages(document, normalFont, Settings);
            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(fileName);
            MessageBox.Show("Настройки успешно сохранены.");
            if (OnEndAction != null) OnEndAction();
        }

       

        /// <summary>
        /// Sections are chosen by flag bits: settings (plus address 96), HWRP pages and
        /// extended-state pages, each section walking the sorted addresses in order. A flag counts
        /// as set only when all of its bits are present in flags.
        /// </summary>
        public void GenerateSettings(string fileName,   t_dev_type t_dev_type_cedar2, DeviceSerializerFlags flags, List<byte> _addr_lst, DataContainerStringInfo0 dc_info)
        {
            _addr_lst = sortAdresList(_addr_lst);
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
           
            if (OnStartAction != null) OnStartAction();
            AddMainPageSettings(document, normalFont, t_dev_type_cedar2);
            AddPassport(document, normalFont, t_dev_type_cedar2);
            // Recorded after the passport, so the title and passport pages stay unnumbered while
            // the data-container page and everything after it are passed their index.
            int startpage = document.Pages.Count;
            AddDcInfoPage(document, normalFont, dc_info);
            AddBlockListPage(document, normalFont);
            if ((flags & DeviceSerializerFlags.Settings) == DeviceSerializerFlags.Settings)
            {
                foreach (byte addr in _addr_lst)
                {
                    AddSettingsPages(document, normalFont, addr);
                }
                AddSettingsPages(document, normalFont, 96);


            }
            if ((flags & DeviceSerializerFlags.HWRP) == DeviceSerializerFlags.HWRP)
            {
                foreach (byte addr in _addr_lst)
                {
                    AddHwrpPages(document, normalFont, addr);
                }

            }
            if ((flags & DeviceSerializerFlags.ExtStates) == DeviceSerializerFlags.ExtStates)
            {
                foreach (byte addr in _addr_lst)
                {
                    AddStatesPages(document, normalFont, addr);
                }

            }

            for (int i = startpage; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(fileName);
            if (OnEndAction != null) OnEndAction();
        }

        /// <summary>
        /// Like GenerateSettings, but the settings and HWRP sections are always included, there is
        /// no passport, and numbering starts at index 1; showmessage = false suppresses the
        /// confirmation box.
        /// </summary>
        public void GenerateSettingsPdf(string fileName, t_dev_type t_dev_type_cedar2,  List<byte> _addr_lst, DataContainerStringInfo0 dc_info, bool showmessage = true)
        {
            _addr_lst = sortAdresList(_addr_lst);
            PdfDocument document = new PdfDocument();
            XPdfFontOptions options1 = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont normalFont = new XFont("Verdana", 12, XFontStyleEx.Regular, options1);
            XFont pageFont = new XFont("Verdana", PAGEFONT_SIZE, XFontStyleEx.Regular, options1);
           
            if (OnStartAction != null) OnStartAction();
            AddMainPageSettings(document, normalFont, t_dev_type_cedar2);
            AddDcInfoPage(document, normalFont, dc_info);
            AddBlockListPage(document, normalFont);

            foreach (byte addr in _addr_lst)
            {
                AddSettingsPages(document, normalFont, addr);
            }
            AddSettingsPages(document, normalFont, 96);


            foreach (byte addr in _addr_lst)
            {
                AddHwrpPages(document, normalFont, addr);
            }


            for (int i = 1; i < document.Pages.Count; i++)
            {
                this.DrawPageNum(document.Pages[i], pageFont, i, 2);
            }
            document.Save(fileName);
            if (showmessage)
            {
                MessageBox.Show("Настройки успешно сохранены.");
            }
            if (OnEndAction != null) OnEndAction();
        }

        /// <summary>
        /// Writes an .xls workbook through NPOI HSSF: a main sheet from GenerateSettingsXls_Main,
        /// then one sheet per address in the given, unsorted order. Each sheet is named by
        /// DevUtils.AddrToString and has a Название/Значение header row followed by one row per
        /// string array from GenerateSettingsXls_GetSettings.
        /// </summary>
        public void GenerateSettingsXls(string path, List<byte> addrs)
        {
            FileStream fs = null;
            try
            {
                // FileMode.Create overwrites an existing file. If opening fails, the error is
                // shown and nothing is written, because fs stays null.
                fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }


            if (fs != null)
            {
                NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();

                NPOI.HSSF.UserModel.HSSFFont font = (NPOI.HSSF.UserModel.HSSFFont)workbook.CreateFont();
                font.FontHeightInPoints = 11;
                font.FontName = "Tahoma";

                GenerateSettingsXls_Main(workbook);

                CommClassLib.Device.DeviceSettingsDict dict = device.GetActualSettings();
                for (int i = 0; i < addrs.Count; i++)
                {
                    byte addr = addrs[i];
                    NPOI.SS.UserModel.ISheet sheet1 = workbook.CreateSheet(DevUtils.AddrToString(addr));

                    NPOI.SS.UserModel.IRow row0 = sheet1.CreateRow(0);
                    row0.CreateCell(0).SetCellValue("Название");
                    row0.CreateCell(1).SetCellValue("Значение");

                    List<string[]> result = GenerateSettingsXls_GetSettings(addr);

                    // Each string array becomes a row starting at row 1 below the header, one cell
                    // per element, so rows may hold different numbers of cells.
                    for (int j = 0; j < result.Count; j++)
                    {
                        string[] strs = result[j];

                        NPOI.SS.UserModel.IRow row = sheet1.CreateRow(1 + j);
                        for (int k = 0; k < strs.Length; k++)
                        {
                            row.CreateCell(k).SetCellValue(strs[k]);
                        }
                    }
                    for (int k = 0; k < result.Count + 1; k++) sheet1.AutoSizeColumn(k);
                }

                // Serializes the whole workbook into the stream, then closes the file.
                workbook.Write(fs);
                fs.Dispose();
               
            }
        }
    }
}
