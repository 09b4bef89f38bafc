/*
 * Exercises the report and export paths end to end through temporary files. A command scheme is
 * turned into DXF entities, saved, and checked by parsing the saved group-code pairs. The zip
 * container is checked both for a round trip and for refusing input that is not a zip. The
 * settings workbook of one block is generated inside a cabinet session from
 * MainWindowDeviceTests.WithCabinet, and an ExcelLibrary workbook is reopened with NPOI. Each test
 * writes to its own temp path and deletes the file after reading it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using CommClassLib.Compression;
using CommClassLib.Device;
using CommClassLib.dxf_export;
using CommClassLib.ReportManager;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace PelleLin.Tests
{
    public class ReportsTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so every call yields a new name in
        /// the temp folder with the given extension.
        /// </summary>
        static string TempFile(string ext)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);
        }

        // The scheme export as ctlSchEditor.btnSave_ToDXF does it: one subbox per command, entities
        // numbered, written into the embedded template after "ENTITIES".
        [Fact]
        public void Scheme_exported_to_dxf_inserts_blocks_the_template_defines()
        {
            // Command 2 gets a plain key and an inverted key, and its relay 4 gets a key of its
            // own, so the scheme has several kinds of element whose inserted block names are
            // checked below.
            var cmd = new ExCommand { Num = 2 };
            cmd.Keys.Add(new ExKey(0));
            cmd.Keys.Add(new ExKey(1) { Inverted = true });
            var relay = new ExRelay(cmd) { Num = 4 };
            relay.Keys.Add(new ExKey(2));
            cmd.Relays.Add(relay);

            var subbox = new DXF_export_Subbox();
            subbox.SetSch(cmd, 10, new List<string>());
            List<DXF_entity> entities = subbox.GetSchEntitiesLst(new PointF(0, 0));
            int descr = 1000;
            // Numbering starts at 1000 and goes up by one, so every entity gets a distinct
            // descriptor before the exporter writes the list.
            foreach (var e in entities) e.SetDescriptor(descr++);
            var exporter = new lazy_dxf_export();
            exporter.SetEntitiesLst(entities);
            string file = TempFile(".dxf");
            exporter.lazy_dxf_save(file);

            // Trimming strips the padding around DXF group codes (for example "  0" becomes "0"),
            // so codes and values compare as plain strings.
            var lines = File.ReadAllLines(file).Select(l => l.Trim()).ToList();
            File.Delete(file);
            // code/value pairs; the name (2) of each BLOCK and INSERT, the texts (1) of the entities
            var pairs = Enumerable.Range(0, lines.Count / 2).Select(k => Tuple.Create(lines[2 * k], lines[2 * k + 1])).ToList();
            // A DXF file alternates code and value lines. ENTITIES is the section name that
            // follows code 2, so pairs before it belong to the template's block definitions and
            // pairs after it belong to the written entities.
            int ent = pairs.FindIndex(p => p.Item1 == "2" && p.Item2 == "ENTITIES");
            var defined = new HashSet<string>();
            var inserted = new HashSet<string>();
            var texts = new List<string>();
            string obj = null;
            for (int k = 0; k < pairs.Count; k++)
            {
                // Code 0 starts a new object, and its type is remembered for the pairs that
                // follow: ("0","INSERT") followed by ("2","KEY") adds KEY to inserted.
                if (pairs[k].Item1 == "0") { obj = pairs[k].Item2; continue; }
                if (pairs[k].Item1 == "2" && obj == "BLOCK" && k < ent) defined.Add(pairs[k].Item2);
                if (pairs[k].Item1 == "2" && obj == "INSERT" && k > ent) inserted.Add(pairs[k].Item2);
                if (pairs[k].Item1 == "1" && obj == "TEXT" && k > ent) texts.Add(pairs[k].Item2);
            }
            // Every block name inserted among the entities must be defined by a BLOCK earlier in
            // the template.
            Assert.Subset(defined, inserted);
            // Inserted names may come only from these six, but the test does not require all six
            // to appear.
            Assert.Superset(new HashSet<string> { "CMDPORT", "KEY", "KEYINV", "RELAY_COIL", "RELAYCONTACT", "CLEMMA" }, inserted);
            Assert.Contains("KL5", texts);          // relay 4 shown 1-based
            Assert.Contains("C0-8", texts);         // its terminals, as ExRelay.Name numbers them
            Assert.Contains("C0-11", texts);
            Assert.Contains(pairs.Skip(ent), p => p.Item1 == "0" && p.Item2 == "LWPOLYLINE");
        }

        [Fact]
        public void Compressed_container_reads_back_and_its_entry_is_password_protected()
        {
            // The cast wraps i * 7 modulo 256 (i = 37 gives 259, which becomes 3), so the payload
            // is varied and is not a single repeated byte.
            byte[] data = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
            string file = TempFile(".kedr2conf");
            ICSharpZipWrapper.Compress(new MemoryStream(data), file, "settings.xml");

            // The container is opened with SharpZipLib directly, which shows that Compress
            // encrypted the entry even though the test never supplies a password.
            using (var zip = new ZipFile(file))
                Assert.True(zip[0].IsCrypted);
            // The stream returned by Decompress must match the input byte for byte.
            MemoryStream back = ICSharpZipWrapper.Decompress(file);
            File.Delete(file);
            Assert.Equal(data, back.ToArray());
        }

        [Fact]
        public void Container_that_is_not_a_zip_gives_null()
        {
            string file = TempFile(".kedr2conf");
            File.WriteAllText(file, "not a container");
            // A file that is not a zip yields null rather than an exception.
            MemoryStream back = ICSharpZipWrapper.Decompress(file);
            File.Delete(file);
            Assert.Null(back);
        }

        // The settings workbook (GenerateSettingsXls) for the ERM block read from the stand-in, its
        // type set as the ERM settings panel sets it: the sheet starts with the type, once, then the
        // version.
        [Fact]
        public void Settings_xls_sheet_of_the_erm_block_starts_with_its_type_then_its_version()
        {
            const byte erm = 18;
            string file = TempFile(".xls");
            MainWindowDeviceTests.WithCabinet("1111", port =>
            {
                // DEV_TYPE is set to 1 before the workbook is generated, so the type row has a
                // known value.
                Device_t.Instance.GetActualSettings()[erm].SetSettingsValueFromObject((byte)1, Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
                ReportManager.Instance.GenerateSettingsXls(file, new List<byte> { erm });
            });
            using (var fs = File.OpenRead(file))
            {
                // The block's data is on sheet index 1. Rows 1 and 2 are joined as "label=value"
                // so that their order and their values are checked in one comparison.
                ISheet s = new HSSFWorkbook(fs).GetSheetAt(1);
                Func<int, string> row = r => s.GetRow(r).GetCell(0).StringCellValue + "=" + s.GetRow(r).GetCell(1).StringCellValue;
                Assert.Equal(new[] { "Тип устройства=1", "Версия=0" }, new[] { row(1), row(2) });
            }
            File.Delete(file);
        }

        // ctlExchangeDiagnostics.SaveToExcel through the ExcelLibrary replacement, opened again with NPOI.
        [Fact]
        public void Diagnostics_xls_written_through_excellibrary_opens_with_npoi()
        {
            var time = new DateTime(2024, 5, 6, 7, 8, 9);
            var book = new ExcelLibrary.SpreadSheet.Workbook();
            var sheet = new ExcelLibrary.SpreadSheet.Worksheet("Диагностика по ШС");
            sheet.Cells[0, 1] = new ExcelLibrary.SpreadSheet.Cell("Последнее считывание:");
            // The date cell is checked after reopening in two ways: its value must match exactly,
            // and NPOI must recognise the applied format as a date format.
            sheet.Cells[1, 1] = new ExcelLibrary.SpreadSheet.Cell(time, "DD.MM.YYYY HH:MM:SS");
            sheet.Cells[4, 0] = new ExcelLibrary.SpreadSheet.Cell("Блок 1");
            // The widths are read back by NPOI in the same raw units that are set here: 17000 for
            // column 0 and 6000 for column 4.
            sheet.Cells.ColumnWidth[0, 4] = 6000;
            sheet.Cells.ColumnWidth[0, 0] = 17000;
            book.Worksheets.Add(sheet);
            string file = TempFile(".xls");
            book.Save(file);

            using (var fs = File.OpenRead(file))
            {
                var wb = new HSSFWorkbook(fs);
                ISheet s = wb.GetSheetAt(0);
                Assert.Equal("Диагностика по ШС", s.SheetName);
                Assert.Equal("Последнее считывание:", s.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal(time, s.GetRow(1).GetCell(1).DateCellValue);
                Assert.True(DateUtil.IsCellDateFormatted(s.GetRow(1).GetCell(1)));
                Assert.Equal("Блок 1", s.GetRow(4).GetCell(0).StringCellValue);
                Assert.Equal(17000, s.GetColumnWidth(0));
                Assert.Equal(6000, s.GetColumnWidth(4));
            }
            File.Delete(file);
        }
    }
}
