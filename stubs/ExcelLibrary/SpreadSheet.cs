// Replacement for the ExcelLibrary package, which no registry serves: only the members that
// PelleLin's ctlExchangeDiagnostics.SaveToExcel calls (Workbook, Worksheet, Cell, Cells,
// ColumnWidth, Save). Workbook.Save hands the sheets on to NPOI, which writes the .xls (BIFF8).
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace ExcelLibrary.SpreadSheet
{
    /// <summary>
    /// Keeps each worksheet's cells in a dictionary sorted by row and column, along with its column
    /// widths. Save copies each Worksheet into an NPOI HSSF sheet and writes the result to the
    /// file, overwriting any file already there. Each cell is written by value type: DateTime, bool
    /// and numbers become typed values, a null value leaves the cell blank, and anything else is
    /// written as its text. A cell with a Format gets a cell style of its own.
    /// </summary>
    public class Workbook
    {
        public List<Worksheet> Worksheets = new List<Worksheet>();

        public void Save(string file)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            foreach (Worksheet ws in Worksheets)
            {
                ISheet sheet = book.CreateSheet(ws.Name);
                foreach (KeyValuePair<Tuple<int, int>, Cell> c in ws.Cells.Items)
                {
                    IRow row = sheet.GetRow(c.Key.Item1) ?? sheet.CreateRow(c.Key.Item1);
                    c.Value.WriteTo(book, row.CreateCell(c.Key.Item2));
                }
                foreach (KeyValuePair<int, ushort> w in ws.Cells.ColumnWidth.Widths)
                {
                    sheet.SetColumnWidth(w.Key, w.Value);
                }
            }
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                book.Write(fs);
            }
        }
    }

    public class Worksheet
    {
        public string Name;
        public CellCollection Cells = new CellCollection();

        public Worksheet(string name)
        {
            Name = name;
        }
    }

    public class CellCollection
    {
        internal SortedDictionary<Tuple<int, int>, Cell> Items = new SortedDictionary<Tuple<int, int>, Cell>();

        /// <summary>
        /// Widths in 1/256 of a character, per column.
        /// </summary>
        public ColumnWidth ColumnWidth = new ColumnWidth();

        public Cell this[int row, int col]
        {
            get
            {
                Cell cell;
                return Items.TryGetValue(Tuple.Create(row, col), out cell) ? cell : null;
            }
            set { Items[Tuple.Create(row, col)] = value; }
        }
    }

    public class ColumnWidth
    {
        internal SortedDictionary<int, ushort> Widths = new SortedDictionary<int, ushort>();

        /// <summary>
        /// Sets the width of the columns firstColumn..lastColumn.
        /// </summary>
        public ushort this[ushort firstColumn, ushort lastColumn]
        {
            set
            {
                for (int col = firstColumn; col <= lastColumn; col++)
                    Widths[col] = value;
            }
        }
    }

    public class Cell
    {
        public object Value;
        public string Format;

        public Cell(object value)
        {
            Value = value;
        }

        public Cell(object value, string format)
        {
            Value = value;
            Format = format;
        }

        internal void WriteTo(HSSFWorkbook book, ICell cell)
        {
            if (Value is DateTime)
                cell.SetCellValue((DateTime)Value);
            else if (Value is bool)
                cell.SetCellValue((bool)Value);
            else if (Value is sbyte || Value is byte || Value is short || Value is ushort || Value is int
                || Value is uint || Value is long || Value is ulong || Value is float || Value is double || Value is decimal)
                cell.SetCellValue(Convert.ToDouble(Value));
            else if (Value != null)
                cell.SetCellValue(Value.ToString());

            if (Format != null)
            {
                ICellStyle style = book.CreateCellStyle();
                style.DataFormat = book.CreateDataFormat().GetFormat(Format);
                cell.CellStyle = style;
            }
        }
    }
}
