// Stands in for Excel: a range of cells with its values, formulas and formats.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        internal Worksheet sheet;
        internal List<Area> areas;
        // What Count counts: 0 cells, 1 rows, 2 columns.
        int counting;

        internal Range(Worksheet sheet, List<Area> areas)
        {
            this.sheet = sheet;
            this.areas = areas;
        }

        internal Range(Worksheet sheet, Area area)
            : this(sheet, new List<Area>(new Area[] { area }))
        {
        }

        public Worksheet Worksheet
        {
            get { return sheet; }
        }

        public int Row
        {
            get { return areas[0].Row; }
        }

        public int Column
        {
            get { return areas[0].Column; }
        }

        public Range Rows
        {
            get { return Counting(1); }
        }

        public Range Columns
        {
            get { return Counting(2); }
        }

        /// <summary>
        /// Cells, or the rows or columns of the first area when got through Rows or Columns.
        /// </summary>
        public int Count
        {
            get
            {
                if (counting != 0)
                    return counting == 1 ? areas[0].Rows : areas[0].Columns;
                int count = 0;
                foreach (Area area in areas)
                    count += area.Rows * area.Columns;
                return count;
            }
        }

        public Areas Areas
        {
            get { return new Areas(this); }
        }

        /// <summary>
        /// The cell at row and column counted from 1 at this range's top-left cell.
        /// </summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Row + Convert.ToInt32(RowIndex) - 1;
                // A column given as letters ("B") fails in Convert.ToInt32 here; Excel accepts it.
                int column = Column + Convert.ToInt32(ColumnIndex) - 1;
                if (row < 1 || row > Address.MaxRows || column < 1 || column > Address.MaxColumns)
                    throw Address.Fail();
                return new Range(sheet, new Area(row, column, 1, 1));
            }
        }

        /// <summary>
        /// An A1 address taken from this range's top-left cell; a sheet name in it must be this
        /// range's sheet.
        /// </summary>
        public Range this[object Cell]
        {
            get
            {
                string sheetName;
                // A single number is read as an address and throws; Excel gives the cell at that
                // place in the range, counting across each row.
                List<Area> list = Address.ParseRange(Convert.ToString(Cell, CultureInfo.InvariantCulture),
                    XlReferenceStyle.xlA1, out sheetName);
                if (sheetName != null && sheet.book.sheets.Find(sheetName) != sheet)
                    throw Address.Fail();
                foreach (Area area in list)
                {
                    area.Row += Row - 1;
                    area.Column += Column - 1;
                    if (area.LastRow > Address.MaxRows || area.LastColumn > Address.MaxColumns)
                        throw Address.Fail();
                }
                return new Range(sheet, list);
            }
        }

        /// <summary>
        /// Absolute parts unless asked otherwise; relative R1C1 parts count from RelativeTo (A1
        /// when missing). External puts [Book]Sheet! in front.
        /// </summary>
        public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle,
            object External, object RelativeTo)
        {
            Range origin = RelativeTo as Range;
            string prefix = Flag(External, false) ? Address.QuoteSheet("[" + sheet.book.Name + "]" + sheet.Name) + "!" : "";
            List<string> parts = new List<string>();
            foreach (Area area in areas)
                parts.Add(prefix + Address.FormatArea(area, Flag(RowAbsolute, true), Flag(ColumnAbsolute, true),
                    ReferenceStyle, origin == null ? 1 : origin.Row, origin == null ? 1 : origin.Column));
            return string.Join(",", parts.ToArray());
        }

        public object Value2
        {
            get { return Get(delegate(Cell c) { return c.Value; }); }
            set
            {
                object v = value;
                string text = value as string;
                double number;
                if (text != null && text.StartsWith("="))
                    v = null;
                else if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                    v = number;
                else if (value is DateTime)
                    v = ((DateTime)value).ToOADate();
                else if (value != null && !(value is bool) && text == null)
                    v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (text == "")
                    v = null;
                Set(delegate(Cell c)
                {
                    c.Value = v;
                    c.Formula = v == null && text != null && text.StartsWith("=") ? text : null;
                });
            }
        }

        public object Text
        {
            get { return Get(delegate(Cell c) { return c.Text; }); }
        }

        /// <summary>
        /// The formula in R1C1 form, else the constant as typed ("" when empty).
        /// </summary>
        public object FormulaR1C1
        {
            get
            {
                return Get(delegate(Cell c)
                {
                    if (c.Formula != null)
                        return Address.ConvertFormula(c.Formula, XlReferenceStyle.xlA1, XlReferenceStyle.xlR1C1, Row, Column);
                    return Constant(c.Value, CultureInfo.InvariantCulture);
                });
            }
        }

        public object FormulaLocal
        {
            // The formula comes back as stored, without the function names and separators turned
            // into the user's language as Excel does.
            get { return Get(delegate(Cell c) { return c.Formula ?? Constant(c.Value, CultureInfo.CurrentCulture); }); }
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

        public object NumberFormat
        {
            get { return Get(delegate(Cell c) { return c.NumberFormat; }); }
            set { Set(delegate(Cell c) { c.NumberFormat = Convert.ToString(value, CultureInfo.InvariantCulture); }); }
        }

        public object NumberFormatLocal
        {
            // Same codes as NumberFormat; Excel writes them in the user's language.
            get { return NumberFormat; }
            set { NumberFormat = value; }
        }

        public object HorizontalAlignment
        {
            get { return Get(delegate(Cell c) { return c.HorizontalAlignment; }); }
            set { Set(delegate(Cell c) { c.HorizontalAlignment = Convert.ToInt32(value); }); }
        }

        public object VerticalAlignment
        {
            get { return Get(delegate(Cell c) { return c.VerticalAlignment; }); }
            set { Set(delegate(Cell c) { c.VerticalAlignment = Convert.ToInt32(value); }); }
        }

        public object ColumnWidth
        {
            get { return sheet.ColumnWidth(Column); }
            set
            {
                foreach (Area area in areas)
                    for (int column = area.Column; column <= area.LastColumn; column++)
                        sheet.columnWidths[column] = Convert.ToDouble(value);
            }
        }

        public object RowHeight
        {
            get { return sheet.RowHeight(Row); }
            set
            {
                foreach (Area area in areas)
                    for (int row = area.Row; row <= area.LastRow; row++)
                        sheet.rowHeights[row] = Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// Reads the top-left cell (an empty one has the workbook's default format).
        /// </summary>
        internal object Get(Func<Cell, object> read)
        {
            // Only the top-left cell is read; for Value2 of a range of more than one cell Excel
            // gives a two-dimensional array.
            return read(sheet.GetCell(Row, Column, false) ?? sheet.book.defaultCell);
        }

        internal void Set(Action<Cell> write)
        {
            foreach (Area area in areas)
                for (int row = area.Row; row <= area.LastRow; row++)
                    for (int column = area.Column; column <= area.LastColumn; column++)
                        write(sheet.GetCell(row, column, true));
        }

        Range Counting(int what)
        {
            Range range = new Range(sheet, areas);
            range.counting = what;
            return range;
        }

        static bool Flag(object value, bool missing)
        {
            return value is bool ? (bool)value : missing;
        }

        static string Constant(object value, CultureInfo culture)
        {
            if (value is bool)
                return (bool)value ? "TRUE" : "FALSE";
            return Convert.ToString(value, culture) ?? "";
        }

        /// <summary>
        /// Excel's 56 colour palette, by ColorIndex from 1; the OLE colour for an index and back.
        /// </summary>
        internal static int PaletteColor(int colorIndex)
        {
            if (colorIndex < 1 || colorIndex > 56)
                throw Address.Fail();
            // Uses the default palette; Excel looks the index up in the workbook's own palette,
            // which can be changed.
            return ColorTranslator.ToOle(ClosedXML.Excel.XLColor.FromIndex(colorIndex + 7).Color);
        }

        internal static int PaletteIndex(int oleColor)
        {
            Color color = ColorTranslator.FromOle(oleColor);
            int best = 1;
            int bestDistance = int.MaxValue;
            for (int i = 1; i <= 56; i++)
            {
                Color p = ColorTranslator.FromOle(PaletteColor(i));
                int distance = (p.R - color.R) * (p.R - color.R) + (p.G - color.G) * (p.G - color.G) +
                    (p.B - color.B) * (p.B - color.B);
                if (distance < bestDistance)
                {
                    best = i;
                    bestDistance = distance;
                }
            }
            return best;
        }
    }

    public class Areas
    {
        Range range;

        internal Areas(Range range)
        {
            this.range = range;
        }

        public int Count
        {
            get { return range.areas.Count; }
        }

        public Range this[int Index]
        {
            get
            {
                if (Index < 1 || Index > range.areas.Count)
                    throw Address.Fail();
                return new Range(range.sheet, range.areas[Index - 1]);
            }
        }
    }

    public class Font
    {
        Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Name
        {
            get { return range.Get(delegate(Cell c) { return c.FontName; }); }
            set { range.Set(delegate(Cell c) { c.FontName = Convert.ToString(value, CultureInfo.InvariantCulture); }); }
        }

        public object Size
        {
            get { return range.Get(delegate(Cell c) { return c.FontSize; }); }
            set { range.Set(delegate(Cell c) { c.FontSize = Convert.ToDouble(value); }); }
        }

        public object Bold
        {
            get { return range.Get(delegate(Cell c) { return c.Bold; }); }
            set { range.Set(delegate(Cell c) { c.Bold = Convert.ToBoolean(value); }); }
        }

        public object Italic
        {
            get { return range.Get(delegate(Cell c) { return c.Italic; }); }
            set { range.Set(delegate(Cell c) { c.Italic = Convert.ToBoolean(value); }); }
        }

        public object Strikethrough
        {
            get { return range.Get(delegate(Cell c) { return c.Strikethrough; }); }
            set { range.Set(delegate(Cell c) { c.Strikethrough = Convert.ToBoolean(value); }); }
        }

        /// <summary>
        /// An XlUnderlineStyle number: -4142 none, 2 single, -4119 double, 4 and 5 accounting.
        /// </summary>
        public object Underline
        {
            get { return range.Get(delegate(Cell c) { return c.Underline; }); }
            set { range.Set(delegate(Cell c) { c.Underline = Convert.ToInt32(value); }); }
        }

        /// <summary>
        /// The nearest palette colour; -4105 for automatic.
        /// </summary>
        public object ColorIndex
        {
            get { return range.Get(delegate(Cell c) { return c.FontColor < 0 ? -4105 : Range.PaletteIndex(c.FontColor); }); }
            set
            {
                int index = Convert.ToInt32(value);
                int color = index == -4105 ? -1 : Range.PaletteColor(index);
                range.Set(delegate(Cell c) { c.FontColor = color; });
            }
        }
    }

    public class Interior
    {
        Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        /// <summary>
        /// The nearest palette colour; -4142 when the cell has no fill.
        /// </summary>
        public object ColorIndex
        {
            get { return range.Get(delegate(Cell c) { return c.FillColor < 0 ? -4142 : Range.PaletteIndex(c.FillColor); }); }
            set
            {
                int index = Convert.ToInt32(value);
                int color = index == -4142 || index == -4105 ? -1 : Range.PaletteColor(index);
                range.Set(delegate(Cell c) { c.FillColor = color; });
            }
        }

        /// <summary>
        /// The fill as an OLE colour number; white when there is none.
        /// </summary>
        public object Color
        {
            get { return range.Get(delegate(Cell c) { return (double)(c.FillColor < 0 ? 0xFFFFFF : c.FillColor); }); }
            set { range.Set(delegate(Cell c) { c.FillColor = Convert.ToInt32(value); }); }
        }
    }

    /// <summary>
    /// The four edges of every cell, set together.
    /// </summary>
    public class Borders
    {
        Range range;

        internal Borders(Range range)
        {
            this.range = range;
        }

        public object LineStyle
        {
            get { return range.Get(delegate(Cell c) { return c.BorderStyle; }); }
            set { range.Set(delegate(Cell c) { c.BorderStyle = Convert.ToInt32(value); }); }
        }

        public object Weight
        {
            get { return range.Get(delegate(Cell c) { return c.BorderWeight; }); }
            set { range.Set(delegate(Cell c) { c.BorderWeight = Convert.ToInt32(value); }); }
        }

        public object Color
        {
            get { return range.Get(delegate(Cell c) { return (double)c.BorderColor; }); }
            set { range.Set(delegate(Cell c) { c.BorderColor = Convert.ToInt32(value); }); }
        }
    }
}
