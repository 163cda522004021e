// Stands in for Excel: the open workbooks and their worksheets, held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks : IEnumerable
    {
        Application app;
        internal List<Workbook> list = new List<Workbook>();
        int added;

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// By position from 1 or by workbook name.
        /// </summary>
        public Workbook this[object Index]
        {
            get
            {
                if (Index is int)
                {
                    int i = (int)Index;
                    if (i >= 1 && i <= list.Count)
                        return list[i - 1];
                }
                else
                {
                    foreach (Workbook book in list)
                        if (string.Equals(book.Name, Index as string, StringComparison.OrdinalIgnoreCase))
                            return book;
                }
                throw Workbooks.SubscriptOutOfRange();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }

        /// <summary>
        /// A new empty workbook, Book1, Book2, ..., with one sheet and a window of its own.
        /// </summary>
        public Workbook Add(object Template = null)
        {
            // Template is ignored and the book always starts with one sheet, Sheet1. Excel instead
            // copies a workbook file when Template names one, and without Template it gives as
            // many sheets as its SheetsInNewWorkbook setting.
            added++;
            Workbook book = new Workbook(app, "Book" + added, "Book" + added);
            book.AddSheet("Sheet1");
            Take(book);
            return book;
        }

        /// <summary>
        /// Reads an .xlsx file; a workbook already open under that path is given back as it is.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null,
            object Format = null, object Password = null, object WriteResPassword = null,
            object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null)
        {
            // Every argument after Filename is ignored here, so ReadOnly, Password and UpdateLinks
            // have none of the effect they have in Excel. The file is read only through ClosedXML,
            // which takes Open XML workbooks, while Excel also opens formats such as .xls and
            // .csv.
            string fullName = Path.GetFullPath(Filename);
            foreach (Workbook open in list)
                if (open.FullName == fullName)
                    return open;
            string name = fullName.Substring(fullName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
            Workbook book = new Workbook(app, name, fullName);
            XlsxReader.Read(book, fullName);
            Take(book);
            return book;
        }

        void Take(Workbook book)
        {
            list.Add(book);
            app.AddWindow(new Window(app, book));
        }

        internal static COMException SubscriptOutOfRange()
        {
            return new COMException("Subscript out of range", unchecked((int)0x8002000B));
        }
    }

    public class Workbook
    {
        internal Application app;
        internal Sheets sheets = new Sheets();
        internal Worksheet activeSheet;
        internal Cell defaultCell = new Cell();
        string name;
        string fullName;

        internal Workbook(Application app, string name, string fullName)
        {
            this.app = app;
            this.name = name;
            this.fullName = fullName;
        }

        public string Name
        {
            get { return name; }
        }

        public string FullName
        {
            get { return fullName; }
        }

        public Sheets Worksheets
        {
            get { return sheets; }
        }

        public Sheets Sheets
        {
            get { return sheets; }
        }

        public Windows Windows
        {
            get { return new Windows(app, this); }
        }

        public object ActiveSheet
        {
            get { return activeSheet; }
        }

        /// <summary>
        /// Closes the workbook and its windows; nothing is saved.
        /// </summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            // SaveChanges, Filename and RouteWorkbook are ignored. Excel, by contrast, saves first
            // when SaveChanges is true (under Filename if one is given) and asks the user when
            // SaveChanges is omitted and the book has changes.
            app.CloseWorkbook(this);
        }

        internal Worksheet AddSheet(string sheetName)
        {
            Worksheet sheet = new Worksheet(this, sheetName);
            sheets.list.Add(sheet);
            if (activeSheet == null)
                activeSheet = sheet;
            return sheet;
        }
    }

    public class Sheets : IEnumerable
    {
        internal List<Worksheet> list = new List<Worksheet>();

        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// By position from 1 or by sheet name; throws when there is no such sheet.
        /// </summary>
        public object this[object Index]
        {
            get
            {
                if (Index is int)
                {
                    int i = (int)Index;
                    if (i >= 1 && i <= list.Count)
                        return list[i - 1];
                }
                else
                {
                    Worksheet sheet = Find(Index as string);
                    if (sheet != null)
                        return sheet;
                }
                throw Workbooks.SubscriptOutOfRange();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }

        internal Worksheet Find(string name)
        {
            foreach (Worksheet sheet in list)
                if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))
                    return sheet;
            return null;
        }
    }

    public interface _Worksheet
    {
        Range Range { get; }
    }

    public class Worksheet : _Worksheet
    {
        internal Workbook book;
        internal Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        internal Dictionary<int, double> columnWidths = new Dictionary<int, double>();
        internal Dictionary<int, double> rowHeights = new Dictionary<int, double>();
        internal double standardWidth = 8.43;
        internal double standardHeight = 15;
        string name;

        internal Worksheet(Workbook book, string name)
        {
            this.book = book;
            this.name = name;
        }

        /// <summary>
        /// Excel's rules for a new name: 1 to 31 characters, none of []:*?/\, unique in the book.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                Worksheet other = book.sheets.Find(value);
                if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny("[]:*?/\\".ToCharArray()) >= 0 ||
                    other != null && other != this)
                    throw Address.Fail();
                name = value;
            }
        }

        public Range Cells
        {
            get { return new Range(this, new Area(1, 1, Address.MaxRows, Address.MaxColumns)); }
        }

        /// <summary>
        /// The whole sheet; its indexer takes an A1 address, as Range["A1:F6"].
        /// </summary>
        public Range Range
        {
            get { return Cells; }
        }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range first = Cell1 as Range ?? Cells[Cell1];
            if (Cell2 == null || Cell2 is Missing)
                return first;
            Range last = Cell2 as Range ?? Cells[Cell2];
            int row = Math.Min(first.Row, last.Row);
            int column = Math.Min(first.Column, last.Column);
            Area a = first.areas[0];
            Area b = last.areas[0];
            return new Range(this, new Area(row, column, Math.Max(a.LastRow, b.LastRow) - row + 1,
                Math.Max(a.LastColumn, b.LastColumn) - column + 1));
        }

        /// <summary>
        /// The block from the first to the last cell that holds a value or a format; $A$1 when
        /// there is none.
        /// </summary>
        public Range UsedRange
        {
            get
            {
                if (cells.Count == 0)
                    return new Range(this, new Area(1, 1, 1, 1));
                int row = int.MaxValue, column = int.MaxValue, lastRow = 0, lastColumn = 0;
                foreach (long key in cells.Keys)
                {
                    int r = (int)(key / (Address.MaxColumns + 1));
                    int c = (int)(key % (Address.MaxColumns + 1));
                    row = Math.Min(row, r);
                    column = Math.Min(column, c);
                    lastRow = Math.Max(lastRow, r);
                    lastColumn = Math.Max(lastColumn, c);
                }
                return new Range(this, new Area(row, column, lastRow - row + 1, lastColumn - column + 1));
            }
        }

        /// <summary>
        /// Makes this the active sheet of its workbook and brings the workbook's window to front.
        /// </summary>
        public void Activate()
        {
            book.activeSheet = this;
            foreach (Window window in book.Windows)
            {
                window.Activate();
                break;
            }
        }

        internal Cell GetCell(int row, int column, bool create)
        {
            long key = (long)row * (Address.MaxColumns + 1) + column;
            Cell cell;
            if (!cells.TryGetValue(key, out cell) && create)
            {
                cell = book.defaultCell.Copy();
                cells[key] = cell;
            }
            return cell;
        }

        internal double ColumnWidth(int column)
        {
            double width;
            return columnWidths.TryGetValue(column, out width) ? width : standardWidth;
        }

        internal double RowHeight(int row)
        {
            double height;
            return rowHeights.TryGetValue(row, out height) ? height : standardHeight;
        }
    }

    /// <summary>
    /// What a cell holds: its value, its formula (A1 form with "=") and its format.
    /// </summary>
    internal class Cell
    {
        public object Value;
        public string Formula;
        public string FontName = "Calibri";
        public double FontSize = 11;
        public bool Bold;
        public bool Italic;
        public bool Strikethrough;
        public int Underline = -4142;
        // OLE colours (0xBBGGRR); -1 is automatic text or no fill.
        public int FontColor = -1;
        public int FillColor = -1;
        public string NumberFormat = "General";
        public int HorizontalAlignment = 1;
        public int VerticalAlignment = -4107;
        public int BorderStyle = (int)XlLineStyle.xlLineStyleNone;
        public int BorderWeight = (int)XlBorderWeight.xlThin;
        public int BorderColor = 0;

        static Dictionary<string, ExcelNumberFormat.NumberFormat> formats =
            new Dictionary<string, ExcelNumberFormat.NumberFormat>();

        public Cell Copy()
        {
            Cell copy = (Cell)MemberwiseClone();
            copy.Value = null;
            copy.Formula = null;
            return copy;
        }

        /// <summary>
        /// The value as the cell shows it, through its number format.
        /// </summary>
        public string Text
        {
            get
            {
                // The column width plays no part in this result. Excel's Text, unlike this one,
                // gives #### when a formatted number does not fit its column.
                if (Value is bool)
                    return (bool)Value ? "TRUE" : "FALSE";
                if (!(Value is double))
                    return Value == null ? "" : Value.ToString();
                ExcelNumberFormat.NumberFormat format;
                lock (formats)
                {
                    if (!formats.TryGetValue(NumberFormat, out format))
                        formats[NumberFormat] = format = new ExcelNumberFormat.NumberFormat(NumberFormat);
                }
                if (format.IsValid)
                    return format.Format(Value, CultureInfo.CurrentCulture);
                return ((double)Value).ToString(CultureInfo.CurrentCulture);
            }
        }
    }
}
