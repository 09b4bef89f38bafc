using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.ReportManager;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using UglyToad.PdfPig;
using Xunit;

namespace PelleLin.Tests
{
    // The PDF reports, read back with PdfPig. Device_t.Instance (its event list) is shared with the
    // other tests that fill it.
    [Collection("Device_t.Instance")]
    public class ReportsPdfTests
    {
        /// <summary>
        /// All spaces are stripped, so every expected string is written without spaces too (e.g.
        /// "IP-адресустройства:Безподключения").
        /// </summary>
        static string PdfText(string file)
        {
            using (var pdf = PdfDocument.Open(file))
                return string.Concat(pdf.GetPages().Select(p => p.Text)).Replace(" ", "");
        }

        static Device_t.t_Event Event(ushort num, byte obj, byte day, byte hour)
        {
            // Only the number, object, day and hour vary; the fixed mSec of 7008 gives the ":008"
            // ending the assertions look for after each timestamp.
            return new Device_t.t_Event
            {
                num_ev = num, obj_ie = obj, lb_add_ie = 0x51, hb_add_ie = 0, jrnl_num = 1,
                time = new sCP56 { Year = 24, Month = 3, Day = day, Hour = hour, Min = 5, mSec = 7008 }
            };
        }

        // The events tab saves the journal through GenerateFullReport2, sorted by the chosen column
        // (newest first as the tab opens); linked to the stand-in, the session list read again after
        // it holds each session once.
        [Fact]
        public void Events_journal_pdf_holds_the_device_events_sorted_by_date()
        {
            Device_t device = Device_t.Instance;
            device.Events.Clear();
            // late is day 12 at 10:05 and early is day 11 at 09:05; late is added first, so the
            // order in the PDF comes from the report's sort.
            var late = Event(1, (byte)Device_t.EVENT_PA_ON, 12, 10);
            var early = Event(2, (byte)Device_t.EVENT_PA_OFF, 11, 9);
            device.Events.Add(new DevEvent(1, "", late));
            device.Events.Add(new DevEvent(2, "", early));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            MainWindowDeviceTests.WithCabinet("2222", port => ThisThread.Run(() =>
            {
                // Taken before the save so the check after it shows the session list was read
                // again without duplicate entries.
                int sessions = device.login_list.Count;
                var ctl = new ctlEvents();
                using (var answer = new Timer { Interval = 200 })
                {
                    // the save dialog gets the file name, the message box is closed
                    answer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        {
                            // The save dialog is found as the form holding a plain drop-down
                            // ComboBox (its file-name box); setting the path and pressing its
                            // AcceptButton answers it.
                            var name = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                            if (name != null)
                            {
                                name.Text = file;
                                ((Button)f.AcceptButton).PerformClick();
                            }
                            else if (f.GetType().Name == "MessageBoxForm")
                                f.Close();
                        }
                    };
                    answer.Start();
                    ((Button)StartTests.Field(ctl, "btnSave")).PerformClick();
                    // Waits until the launcher is off and the request manager is idle, which means
                    // both the save and the session read have ended.
                    StartTests.Pump(() => !RequestManager_t.Instance.Launcher.isEnabled && RequestManager_t.Instance.isReady());
                }
                Singletons.Detach(ctl);
                ctl.Dispose();
                Assert.NotEqual(0, sessions);
                Assert.Equal(sessions, device.login_list.Count);
            }, 50000));
            // Cleared so that other tests in the "Device_t.Instance" collection start with no
            // events.
            device.Events.Clear();

            string text = PdfText(file);
            File.Delete(file);
            Assert.Contains("Журнал", text);
            int iEarly = text.IndexOf(early.time.ToDateTime().ToString().Replace(" ", "") + ":008");
            int iLate = text.IndexOf(late.time.ToDateTime().ToString().Replace(" ", "") + ":008");
            // Newest first: the later event must be found, and the earlier one must come after it
            // in the text.
            Assert.True(iLate >= 0 && iEarly > iLate, text);
            Assert.Contains(device.GetEventDesсription(early).Replace(" ", ""), text);
            Assert.Contains(device.GetEventDesсription(late).Replace(" ", ""), text);
            Assert.Contains("Оперативный", text);
        }

        // MainForm.SaveBlank with no device linked and no stored connection text: the title page
        // says so instead of the address.
        [Fact]
        public void Device_info_pdf_made_without_a_connection_says_so_on_its_title_page()
        {
            Device_t device = Device_t.Instance;
            string info = device.ConnectionInfo;
            // Null stands for no stored connection text; the finally block restores the old value
            // even if the report throws.
            device.ConnectionInfo = null;
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                ReportManager.Instance.GenerateDevInfoReport(file, t_dev_type.t_dev_type_cedar2);
            }
            finally
            {
                device.ConnectionInfo = info;
            }

            string text = PdfText(file);
            File.Delete(file);
            Assert.Contains("IP-адресустройства:Безподключения", text);
        }

        // ctlBlankGoWork.SaveBlankInPdf; the method ends with a MessageBox, closed here by a timer.
        [Fact]
        public void Commissioning_blank_pdf_has_its_title_and_parts_table()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Closes every open form, including the message box that GenerateBlankGoWork ends
            // with, so the call returns.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList()) f.Close();
            };
            timer.Start();
            ReportManager.Instance.GenerateBlankGoWork(file, t_dev_type.t_dev_type_cedar2);
            timer.Stop();

            string text = PdfText(file);
            File.Delete(file);
            Assert.Contains("БланквводавработуУПАСККЕДР-2.0", text);
            Assert.Contains("UID", text);
        }
    }
}
