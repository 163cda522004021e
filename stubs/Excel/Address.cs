// Stands in for Excel: reads and writes cell references in A1 and R1C1 style, as Excel does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// One end of a reference. Row is 0 for a whole column, Column is 0 for a whole row.
    /// </summary>
    internal class CellRef
    {
        public int Row;
        public int Column;
        public bool RowAbsolute;
        public bool ColumnAbsolute;

        public CellRef(int row, int column, bool rowAbsolute, bool columnAbsolute)
        {
            Row = row;
            Column = column;
            RowAbsolute = rowAbsolute;
            ColumnAbsolute = columnAbsolute;
        }
    }

    /// <summary>
    /// A block of cells; rows and columns count from 1.
    /// </summary>
    internal class Area
    {
        public int Row;
        public int Column;
        public int Rows;
        public int Columns;

        public Area(int row, int column, int rows, int columns)
        {
            Row = row;
            Column = column;
            Rows = rows;
            Columns = columns;
        }

        public int LastRow
        {
            get { return Row + Rows - 1; }
        }

        public int LastColumn
        {
            get { return Column + Columns - 1; }
        }
    }

    internal static class Address
    {
        public const int MaxRows = 1048576;
        public const int MaxColumns = 16384;

        const string A1Cell = @"\$?[A-Za-z]{1,3}\$?[0-9]+";
        const string A1Column = @"\$?[A-Za-z]{1,3}";
        const string A1Row = @"\$?[0-9]+";
        const string RPart = @"[Rr](?:\[-?[0-9]+\]|[0-9]+)?";
        const string CPart = @"[Cc](?:\[-?[0-9]+\]|[0-9]+)?";

        // A reference or a range of two inside a formula; names, functions and sheet names are
        // kept apart by the characters around them.
        static readonly Regex A1Area = Areas("(?<a>" + A1Cell + ")(?::(?<b>" + A1Cell + "))?|(?<a>" + A1Column +
            "):(?<b>" + A1Column + ")|(?<a>" + A1Row + "):(?<b>" + A1Row + ")");
        static readonly Regex R1C1Area = Areas("(?<a>" + RPart + CPart + ")(?::(?<b>" + RPart + CPart + "))?|(?<a>" +
            RPart + ")(?::(?<b>" + RPart + "))?|(?<a>" + CPart + ")(?::(?<b>" + CPart + "))?");

        static Regex Areas(string area)
        {
            return new Regex(@"(?<![\w.$])(?:" + area + @")(?![\w.(!$\[])");
        }

        public static Exception Fail()
        {
            return new COMException("Exception from HRESULT: 0x800A03EC", unchecked((int)0x800A03EC));
        }

        public static string ColumnName(int column)
        {
            string name = "";
            while (column > 0)
            {
                int rest = (column - 1) % 26;
                name = (char)('A' + rest) + name;
                column = (column - 1) / 26;
            }
            return name;
        }

        /// <summary>
        /// One reference such as $A$1, B, 7 (A1) or R1C[-1], R, C3 (R1C1); relative R1C1 parts
        /// count from row0, col0. Null when the text is not a reference.
        /// </summary>
        public static CellRef ParseRef(string text, XlReferenceStyle style, int row0, int col0)
        {
            CellRef res = new CellRef(0, 0, false, false);
            int p = 0;
            if (style == XlReferenceStyle.xlA1)
            {
                bool dollar = p < text.Length && text[p] == '$';
                if (dollar)
                    p++;
                int start = p;
                while (p < text.Length && p - start < 4 && text[p] < 128 && char.IsLetter(text[p]))
                    res.Column = res.Column * 26 + char.ToUpperInvariant(text[p++]) - 'A' + 1;
                if (p > start)
                {
                    res.ColumnAbsolute = dollar;
                    dollar = p < text.Length && text[p] == '$';
                    if (dollar)
                        p++;
                }
                res.RowAbsolute = dollar;
                if (ReadNumber(text, ref p, out res.Row) && res.Row == 0)
                    return null;
                if (p < text.Length || res.Column == 0 && res.Row == 0 || dollar && res.Row == 0)
                    return null;
            }
            else
            {
                if (p < text.Length && char.ToUpperInvariant(text[p]) == 'R')
                {
                    p++;
                    res.RowAbsolute = ReadR1C1Part(text, ref p, row0, out res.Row);
                }
                if (p < text.Length && char.ToUpperInvariant(text[p]) == 'C')
                {
                    p++;
                    res.ColumnAbsolute = ReadR1C1Part(text, ref p, col0, out res.Column);
                }
                if (p < text.Length || p == 0)
                    return null;
            }
            if (res.Row < 0 || res.Row > MaxRows || res.Column < 0 || res.Column > MaxColumns)
                return null;
            return res;
        }

        static bool ReadNumber(string text, ref int p, out int value)
        {
            int start = p;
            value = 0;
            while (p < text.Length && text[p] >= '0' && text[p] <= '9' && value <= MaxRows)
                value = value * 10 + text[p++] - '0';
            return p > start;
        }

        // True when absolute; a relative part (R, R[-2]) is counted from origin.
        static bool ReadR1C1Part(string text, ref int p, int origin, out int value)
        {
            if (p < text.Length && text[p] == '[')
            {
                int end = text.IndexOf(']', p);
                int offset;
                if (end < 0 || !int.TryParse(text.Substring(p + 1, end - p - 1), NumberStyles.AllowLeadingSign,
                    CultureInfo.InvariantCulture, out offset))
                {
                    value = -1;
                    return false;
                }
                p = end + 1;
                value = origin + offset > 0 ? origin + offset : -1;
                return false;
            }
            if (ReadNumber(text, ref p, out value))
            {
                if (value == 0)
                    value = -1;
                return true;
            }
            value = origin;
            return false;
        }

        public static string FormatRef(CellRef r, XlReferenceStyle style, int row0, int col0)
        {
            StringBuilder sb = new StringBuilder();
            if (style == XlReferenceStyle.xlA1)
            {
                if (r.Column > 0)
                    sb.Append(r.ColumnAbsolute ? "$" : "").Append(ColumnName(r.Column));
                if (r.Row > 0)
                    sb.Append(r.RowAbsolute ? "$" : "").Append(r.Row);
            }
            else
            {
                if (r.Row > 0)
                    sb.Append('R').Append(FormatR1C1Part(r.Row, r.RowAbsolute, row0));
                if (r.Column > 0)
                    sb.Append('C').Append(FormatR1C1Part(r.Column, r.ColumnAbsolute, col0));
            }
            return sb.ToString();
        }

        static string FormatR1C1Part(int value, bool absolute, int origin)
        {
            if (absolute)
                return value.ToString(CultureInfo.InvariantCulture);
            return value == origin ? "" : "[" + (value - origin).ToString(CultureInfo.InvariantCulture) + "]";
        }

        /// <summary>
        /// A1 writes whole rows and columns as $1:$1 and $A:$A, R1C1 as R1 and C1.
        /// </summary>
        public static string FormatArea(CellRef a, CellRef b, XlReferenceStyle style, int row0, int col0)
        {
            string first = FormatRef(a, style, row0, col0);
            string last = b == null ? first : FormatRef(b, style, row0, col0);
            if (first == last && (style == XlReferenceStyle.xlR1C1 || a.Row > 0 && a.Column > 0))
                return first;
            return first + ":" + last;
        }

        public static string FormatArea(Area area, bool rowAbsolute, bool columnAbsolute, XlReferenceStyle style,
            int row0, int col0)
        {
            bool wholeRows = area.Column == 1 && area.Columns == MaxColumns;
            bool wholeColumns = area.Row == 1 && area.Rows == MaxRows && !wholeRows;
            CellRef a = new CellRef(wholeColumns ? 0 : area.Row, wholeRows ? 0 : area.Column,
                rowAbsolute, columnAbsolute);
            CellRef b = new CellRef(wholeColumns ? 0 : area.LastRow, wholeRows ? 0 : area.LastColumn,
                rowAbsolute, columnAbsolute);
            return FormatArea(a, b, style, row0, col0);
        }

        /// <summary>
        /// Turns every reference of a formula (or of a bare address) from one style into the
        /// other; text in double quotes is left alone.
        /// </summary>
        public static string ConvertFormula(string formula, XlReferenceStyle from, XlReferenceStyle to,
            int row0, int col0)
        {
            Regex areas = from == XlReferenceStyle.xlA1 ? A1Area : R1C1Area;
            string[] parts = formula.Split('"');
            for (int i = 0; i < parts.Length; i += 2)
            {
                parts[i] = areas.Replace(parts[i], delegate(Match m)
                {
                    CellRef a = ParseRef(m.Groups["a"].Value, from, row0, col0);
                    CellRef b = m.Groups["b"].Success ? ParseRef(m.Groups["b"].Value, from, row0, col0) : null;
                    if (a == null || m.Groups["b"].Success && b == null)
                        return m.Value;
                    return FormatArea(a, b, to, row0, col0);
                });
            }
            return string.Join("\"", parts);
        }

        /// <summary>
        /// Reads an address such as A1:F6, $A:$C, Sheet2!A1:B3 or A1:B2,D4. sheetName is the sheet
        /// the address names, or null. Throws as Excel does for a text that is no address.
        /// </summary>
        public static List<Area> ParseRange(string text, XlReferenceStyle style, out string sheetName)
        {
            List<Area> areas = new List<Area>();
            sheetName = null;
            // Every comma splits the text, even one inside a quoted sheet name, which Excel reads
            // as part of the name.
            foreach (string item in text.Split(','))
            {
                string part = item.Trim();
                int bang = part.LastIndexOf('!');
                if (bang >= 0)
                {
                    string sheet = part.Substring(0, bang);
                    if (sheet.Length > 1 && sheet[0] == '\'' && sheet[sheet.Length - 1] == '\'')
                        sheet = sheet.Substring(1, sheet.Length - 2).Replace("''", "'");
                    int book = sheet.IndexOf(']');
                    // The workbook part is dropped, so the caller looks the sheet up in its own
                    // workbook; Excel looks in the workbook named.
                    if (sheet.StartsWith("[") && book > 0)
                        sheet = sheet.Substring(book + 1);
                    sheetName = sheet;
                    part = part.Substring(bang + 1);
                }
                string[] ends = part.Split(':');
                if (ends.Length > 2)
                    throw Fail();
                CellRef a = ParseRef(ends[0], style, 1, 1);
                CellRef b = ends.Length > 1 ? ParseRef(ends[1], style, 1, 1) : a;
                if (a == null || b == null || (a.Row == 0) != (b.Row == 0) || (a.Column == 0) != (b.Column == 0))
                    throw Fail();
                if (ends.Length == 1 && style == XlReferenceStyle.xlA1 && (a.Row == 0 || a.Column == 0))
                    throw Fail();
                int row = a.Row == 0 ? 1 : Math.Min(a.Row, b.Row);
                int lastRow = a.Row == 0 ? MaxRows : Math.Max(a.Row, b.Row);
                int column = a.Column == 0 ? 1 : Math.Min(a.Column, b.Column);
                int lastColumn = a.Column == 0 ? MaxColumns : Math.Max(a.Column, b.Column);
                areas.Add(new Area(row, column, lastRow - row + 1, lastColumn - column + 1));
            }
            return areas;
        }

        /// <summary>
        /// A sheet name, [Book]Sheet too, as a formula writes it: quoted when it holds more than
        /// letters and digits.
        /// </summary>
        public static string QuoteSheet(string name)
        {
            if (Regex.IsMatch(name, @"^(\[[\w.]+\])?[A-Za-z_][\w.]*$"))
                return name;
            return "'" + name.Replace("'", "''") + "'";
        }
    }
}
