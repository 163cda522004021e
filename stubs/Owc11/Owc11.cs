// Stand-in for the Office Web Components 11 spreadsheet interop (Microsoft.Office.Interop.Owc11):
// ranges, fonts, fills, borders, the worksheet and window of the AxSpreadsheet stand-in, and the
// enums with Excel's numeric values. Cells are kept in memory; the control draws them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Owc11
{
    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }

    public enum XlLineStyle
    {
        xlContinuous = 1, xlDash = -4115, xlDashDot = 4, xlDashDotDot = 5, xlDot = -4118, xlDouble = -4119,
        xlLineStyleNone = -4142
    }

    public enum XlUnderlineStyle { xlUnderlineStyleNone = -4142, xlUnderlineStyleSingle = 2, xlUnderlineStyleDouble = -4119 }

    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }

    public interface _Range
    {
        Range this[int row, int column] { get; }
        Range get_Range(string cell1, string cell2);
        string get_Address(ref object rowAbsolute, ref object columnAbsolute, XlReferenceStyle referenceStyle,
            ref object external, ref object relativeTo);
        void Select();
        object Value2 { get; set; }
        object Text { get; }
        string NumberFormat { get; set; }
        double ColumnWidth { get; set; }
        double RowHeight { get; set; }
        Font Font { get; }
        Interior Interior { get; }
        Borders Borders { get; }
        int Row { get; }
        int Column { get; }
        int Count { get; }
    }

    public interface Range : _Range
    {
    }

    /// <summary>Font of a range: read from its top-left cell, written to every cell.</summary>
    public class Font
    {
        private readonly CellRange range;

        internal Font(CellRange range) { this.range = range; }

        public bool Bold
        {
            // Every Font getter reads only the top-left cell of the range. Excel gives null for
            // Bold, Italic, Name, Size, Underline or ColorIndex when the cells of the range
            // differ.
            get { return range.First.Bold; }
            set { range.Apply(c => c.Bold = value); }
        }

        public bool Italic
        {
            get { return range.First.Italic; }
            set { range.Apply(c => c.Italic = value); }
        }

        public string Name
        {
            get { return range.First.FontName; }
            set { range.Apply(c => c.FontName = value); }
        }

        public double Size
        {
            get { return range.First.FontSize; }
            set { range.Apply(c => c.FontSize = value); }
        }

        public XlUnderlineStyle Underline
        {
            get { return range.First.Underline; }
            set { range.Apply(c => c.Underline = value); }
        }

        public int ColorIndex
        {
            get { return range.First.FontColorIndex; }
            set { range.Apply(c => c.FontColorIndex = value); }
        }
    }

    public class Interior
    {
        private readonly CellRange range;

        internal Interior(CellRange range) { this.range = range; }

        /// <summary>An index into the 56-colour palette; xlColorIndexNone (-4142) clears the fill.</summary>
        public int ColorIndex
        {
            get { return Palette.IndexOf(range.First.Fill); }
            set { System.Drawing.Color fill = Palette.Get(value, System.Drawing.Color.Empty); range.Apply(c => c.Fill = fill); }
        }

        /// <summary>A BGR colour number, as ColorTranslator.ToOle gives it.</summary>
        public object Color
        {
            get { return ToOle(range.First.Fill); }
            set { System.Drawing.Color fill = FromOle(value); range.Apply(c => c.Fill = fill); }
        }

        internal static object ToOle(System.Drawing.Color color)
        {
            return System.Drawing.ColorTranslator.ToOle(color);
        }

        internal static System.Drawing.Color FromOle(object value)
        {
            return System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>All four edges of every cell of a range.</summary>
    public class Borders
    {
        private readonly CellRange range;

        internal Borders(CellRange range) { this.range = range; }

        public XlLineStyle LineStyle
        {
            get { return range.First.BorderStyle; }
            set { range.Apply(c => c.BorderStyle = value); }
        }

        public XlBorderWeight Weight
        {
            get { return range.First.BorderWeight; }
            set { range.Apply(c => c.BorderWeight = value); }
        }

        public object Color
        {
            get { return Interior.ToOle(range.First.BorderColor); }
            set { System.Drawing.Color color = Interior.FromOle(value); range.Apply(c => c.BorderColor = color); }
        }
    }

    public class Worksheet
    {
        private readonly SheetData sheet;

        internal Worksheet(SheetData sheet) { this.sheet = sheet; }

        public Range Cells
        {
            get { return new CellRange(sheet, 1, 1, SheetData.MaxRows, SheetData.MaxColumns); }
        }

        /// <summary>From A1 to the last cell that holds a value or a format.</summary>
        public Range UsedRange
        {
            // Here the range always starts at A1 and ends at the largest row and column key among
            // the stored cells. Excel's UsedRange starts at the first used cell, so with only C5
            // filled, Excel gives C5 but this gives A1:C5.
            get
            {
                int lastRow = 1, lastColumn = 1;
                foreach (KeyValuePair<long, Cell> pair in sheet.cells)
                {
                    lastRow = Math.Max(lastRow, (int)(pair.Key >> 16));
                    lastColumn = Math.Max(lastColumn, (int)(pair.Key & 0xFFFF));
                }
                return new CellRange(sheet, 1, 1, lastRow, lastColumn);
            }
        }
    }

    public class Window
    {
        private readonly SheetData sheet;

        internal Window(SheetData sheet)
        {
            this.sheet = sheet;
            RowHeadings = new Headings(sheet, sheet.rowCaptions);
            ColumnHeadings = new Headings(sheet, sheet.columnCaptions);
        }

        public int ScrollRow
        {
            get { return sheet.scrollRow; }
            set { sheet.view.ScrollTo(value, sheet.scrollColumn); }
        }

        public int ScrollColumn
        {
            get { return sheet.scrollColumn; }
            set { sheet.view.ScrollTo(sheet.scrollRow, value); }
        }

        /// <summary>The A1 address of the only cells shown; outside it nothing is drawn or reached.</summary>
        public string ViewableRange
        {
            get { return CellRange.A1(sheet.viewTop, sheet.viewLeft, sheet.viewBottom, sheet.viewRight, true, true); }
            set
            {
                int[] area = CellRange.ParseA1(value);
                sheet.viewTop = area[0];
                sheet.viewLeft = area[1];
                sheet.viewBottom = area[2];
                sheet.viewRight = area[3];
                sheet.view.ScrollTo(sheet.scrollRow, sheet.scrollColumn);
            }
        }

        public Headings RowHeadings { get; private set; }

        public Headings ColumnHeadings { get; private set; }
    }

    public class Headings
    {
        private readonly SheetData sheet;
        private readonly Dictionary<int, string> captions;

        internal Headings(SheetData sheet, Dictionary<int, string> captions)
        {
            this.sheet = sheet;
            this.captions = captions;
        }

        public Heading this[int index]
        {
            get { return new Heading(sheet, captions, index); }
        }
    }

    public class Heading
    {
        private readonly SheetData sheet;
        private readonly Dictionary<int, string> captions;
        private readonly int index;

        internal Heading(SheetData sheet, Dictionary<int, string> captions, int index)
        {
            this.sheet = sheet;
            this.captions = captions;
            this.index = index;
        }

        /// <summary>Shown instead of the row number or column letters.</summary>
        public string Caption
        {
            get { string caption; return captions.TryGetValue(index, out caption) ? caption : null; }
            set { captions[index] = value; sheet.view.Redraw(); }
        }
    }

    /// <summary>A value handed to an event handler that may replace it (a menu, a cancel flag).</summary>
    public class ByRef
    {
        public ByRef(object value) { Value = value; }

        public object Value { get; set; }
    }

    /// <summary>What the control does for the sheet model: select, scroll and redraw.</summary>
    internal interface ISheetView
    {
        void SelectCells(int top, int left, int bottom, int right);
        void ScrollTo(int row, int column);
        void Redraw();
    }

    internal class Cell
    {
        public object Value;
        public string NumberFormat = "General";
        public bool Bold, Italic;
        public string FontName = "Arial";
        public double FontSize = 10;
        public XlUnderlineStyle Underline = XlUnderlineStyle.xlUnderlineStyleNone;
        public int FontColorIndex = -4105;
        public Color Fill = Color.Empty;
        public XlLineStyle BorderStyle = XlLineStyle.xlLineStyleNone;
        public XlBorderWeight BorderWeight = XlBorderWeight.xlThin;
        public Color BorderColor = Color.Black;

        public string Text
        {
            get
            {
                if (Value == null)
                    return "";
                IFormattable number = Value as IFormattable;
                // A number's NumberFormat is read as a .NET format string with the invariant
                // culture. A format that .NET rejects falls back to the plain value, and a
                // DateTime value ignores the format entirely. Excel uses its own format codes and
                // also formats dates.
                if (number != null && !(Value is DateTime) && NumberFormat != "General")
                {
                    try { return number.ToString(NumberFormat, CultureInfo.InvariantCulture); }
                    catch (FormatException) { }
                }
                return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>The cells, sizes, headings and view of one sheet.</summary>
    internal class SheetData
    {
        public const int MaxRows = 65536, MaxColumns = 256;
        public const double DefaultWidth = 8.43, DefaultHeight = 12.75;

        public readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        public readonly Dictionary<int, double> columnWidths = new Dictionary<int, double>();
        public readonly Dictionary<int, double> rowHeights = new Dictionary<int, double>();
        public readonly Dictionary<int, string> rowCaptions = new Dictionary<int, string>();
        public readonly Dictionary<int, string> columnCaptions = new Dictionary<int, string>();
        public int selTop = 1, selLeft = 1, selBottom = 1, selRight = 1;
        public int scrollRow = 1, scrollColumn = 1;
        public int viewTop = 1, viewLeft = 1, viewBottom = MaxRows, viewRight = MaxColumns;
        public ISheetView view;

        private static readonly Cell blank = new Cell();

        public Cell Get(int row, int column)
        {
            Cell cell;
            return cells.TryGetValue(Key(row, column), out cell) ? cell : blank;
        }

        public Cell GetOrAdd(int row, int column)
        {
            Cell cell;
            if (!cells.TryGetValue(Key(row, column), out cell))
            {
                cell = new Cell();
                cells.Add(Key(row, column), cell);
            }
            return cell;
        }

        public double Width(int column)
        {
            double width;
            return columnWidths.TryGetValue(column, out width) ? width : DefaultWidth;
        }

        public double Height(int row)
        {
            double height;
            return rowHeights.TryGetValue(row, out height) ? height : DefaultHeight;
        }

        private static long Key(int row, int column)
        {
            return ((long)row << 16) | (uint)column;
        }
    }

    internal class CellRange : Range
    {
        private readonly SheetData sheet;
        private readonly int top, left, bottom, right;

        public CellRange(SheetData sheet, int top, int left, int bottom, int right)
        {
            this.sheet = sheet;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
        }

        public Cell First
        {
            get { return sheet.Get(top, left); }
        }

        public void Apply(Action<Cell> set)
        {
            for (int r = top; r <= bottom; r++)
                for (int c = left; c <= right; c++)
                    set(sheet.GetOrAdd(r, c));
            sheet.view.Redraw();
        }

        /// <summary>Counts from the range's top-left cell: [1, 1] is that cell.</summary>
        public Range this[int row, int column]
        {
            get { return new CellRange(sheet, top + row - 1, left + column - 1, top + row - 1, left + column - 1); }
        }

        /// <summary>Addresses count from the range's top-left cell, as in Excel.</summary>
        public Range get_Range(string cell1, string cell2)
        {
            int[] a = ParseA1(cell2 == null ? cell1 : cell1 + ":" + cell2);
            return new CellRange(sheet, top + a[0] - 1, left + a[1] - 1, top + a[2] - 1, left + a[3] - 1);
        }

        public string get_Address(ref object rowAbsolute, ref object columnAbsolute, XlReferenceStyle referenceStyle,
            ref object external, ref object relativeTo)
        {
            bool absRow = !(rowAbsolute is bool) || (bool)rowAbsolute;
            bool absColumn = !(columnAbsolute is bool) || (bool)columnAbsolute;
            // The External and RelativeTo arguments are never read. For R1C1 the row and column
            // flags are ignored too, so this always returns an absolute address such as R2C3.
            // Excel adds the sheet name when External is true, and with relative flags it gives
            // R1C1 offsets from RelativeTo.
            if (referenceStyle == XlReferenceStyle.xlR1C1)
            {
                string first = "R" + top + "C" + left;
                return (top == bottom && left == right) ? first : first + ":R" + bottom + "C" + right;
            }
            return A1(top, left, bottom, right, absRow, absColumn);
        }

        public void Select()
        {
            sheet.view.SelectCells(top, left, bottom, right);
        }

        public object Value2
        {
            // Value2 returns only the top-left cell's value, even for a range of many cells. Excel
            // returns a two-dimensional array of all the values in that case.
            get { return First.Value; }
            set { Apply(c => c.Value = value); }
        }

        /// <summary>The text of the top-left cell as shown, its number format applied.</summary>
        public object Text
        {
            get { return First.Text; }
        }

        public string NumberFormat
        {
            get { return First.NumberFormat; }
            set { Apply(c => c.NumberFormat = value); }
        }

        /// <summary>In characters of the default font, as in Excel.</summary>
        public double ColumnWidth
        {
            // Only the first column's width is returned. Excel gives null when the columns of the
            // range have different widths.
            get { return sheet.Width(left); }
            set
            {
                for (int c = left; c <= right; c++)
                    sheet.columnWidths[c] = value;
                sheet.view.Redraw();
            }
        }

        /// <summary>In points.</summary>
        public double RowHeight
        {
            get { return sheet.Height(top); }
            set
            {
                for (int r = top; r <= bottom; r++)
                    sheet.rowHeights[r] = value;
                sheet.view.Redraw();
            }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public Borders Borders
        {
            get { return new Borders(this); }
        }

        public int Row
        {
            get { return top; }
        }

        public int Column
        {
            get { return left; }
        }

        public int Count
        {
            get { return (bottom - top + 1) * (right - left + 1); }
        }

        public static string ColumnName(int column)
        {
            StringBuilder name = new StringBuilder();
            for (; column > 0; column = (column - 1) / 26)
                name.Insert(0, (char)('A' + (column - 1) % 26));
            return name.ToString();
        }

        public static string A1(int top, int left, int bottom, int right, bool absRow, bool absColumn)
        {
            string r = absRow ? "$" : "", c = absColumn ? "$" : "";
            string first = c + ColumnName(left) + r + top;
            return (top == bottom && left == right) ? first : first + ":" + c + ColumnName(right) + r + bottom;
        }

        /// <summary>"B3" or "$A$1:$C$10" to top, left, bottom, right.</summary>
        public static int[] ParseA1(string address)
        {
            // Only a single cell or a cell-to-cell area is accepted, and anything else throws
            // ArgumentException. Excel also accepts whole columns such as "A:C", whole rows such
            // as "1:5", and defined names.
            Match m = Regex.Match(address, @"^\$?([A-Za-z]+)\$?(\d+)(?::\$?([A-Za-z]+)\$?(\d+))?$");
            if (!m.Success)
                throw new ArgumentException("Not an A1 address: " + address);
            int top = int.Parse(m.Groups[2].Value), left = ColumnNumber(m.Groups[1].Value);
            if (!m.Groups[3].Success)
                return new int[] { top, left, top, left };
            int bottom = int.Parse(m.Groups[4].Value), right = ColumnNumber(m.Groups[3].Value);
            return new int[] { Math.Min(top, bottom), Math.Min(left, right), Math.Max(top, bottom), Math.Max(left, right) };
        }

        private static int ColumnNumber(string name)
        {
            int column = 0;
            foreach (char ch in name.ToUpperInvariant())
                column = column * 26 + (ch - 'A' + 1);
            return column;
        }
    }

    /// <summary>Excel's default 56-colour palette, for ColorIndex 1 to 56.</summary>
    internal static class Palette
    {
        private static readonly int[] rgb = {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF,
            0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080, 0xC0C0C0, 0x808080,
            0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF,
            0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000, 0x008080, 0x0000FF,
            0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99,
            0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696,
            0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333
        };

        /// <summary>The colour of an index; any other index (automatic -4105, none -4142) gives otherwise.</summary>
        public static Color Get(int index, Color otherwise)
        {
            return index >= 1 && index <= rgb.Length ? Color.FromArgb(unchecked((int)0xFF000000) | rgb[index - 1]) : otherwise;
        }

        public static int IndexOf(Color color)
        {
            if (color.IsEmpty)
                return -4142;
            int value = color.ToArgb() & 0xFFFFFF;
            int index = Array.IndexOf(rgb, value);
            return index < 0 ? -4142 : index + 1;
        }
    }
}
