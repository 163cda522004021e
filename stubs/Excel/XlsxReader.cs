// Stands in for Excel: reads an .xlsx file, through ClosedXML, into the in-memory workbook.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    internal static class XlsxReader
    {
        // The number formats a file names only by number.
        static readonly Dictionary<int, string> BuiltInFormats = new Dictionary<int, string>
        {
            { 0, "General" }, { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" },
            { 10, "0.00%" }, { 11, "0.00E+00" }, { 12, "# ?/?" }, { 13, "# ??/??" }, { 14, "m/d/yyyy" },
            { 15, "d-mmm-yy" }, { 16, "d-mmm" }, { 17, "mmm-yy" }, { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" },
            { 20, "h:mm" }, { 21, "h:mm:ss" }, { 22, "m/d/yyyy h:mm" }, { 37, "#,##0 ;(#,##0)" },
            { 38, "#,##0 ;[Red](#,##0)" }, { 39, "#,##0.00;(#,##0.00)" }, { 40, "#,##0.00;[Red](#,##0.00)" },
            { 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 47, "mmss.0" }, { 48, "##0.0E+0" }, { 49, "@" }
        };

        public static void Read(Workbook book, string path)
        {
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (XLWorkbook xl = new XLWorkbook(file))
            {
                ReadStyle(xl, xl.Style, book.defaultCell);
                // Hidden sheets are added like any other, with no record that they are hidden,
                // whereas Excel keeps them out of view.
                foreach (IXLWorksheet xs in xl.Worksheets)
                {
                    Worksheet sheet = book.AddSheet(xs.Name);
                    sheet.standardWidth = xs.ColumnWidth;
                    sheet.standardHeight = xs.RowHeight;
                    foreach (IXLCell xc in xs.CellsUsed(XLCellsUsedOptions.AllContents | XLCellsUsedOptions.NormalFormats))
                    {
                        Cell cell = sheet.GetCell(xc.Address.RowNumber, xc.Address.ColumnNumber, true);
                        ReadValue(xc, cell);
                        ReadStyle(xl, xc.Style, cell);
                    }
                    foreach (IXLColumn column in xs.ColumnsUsed(XLCellsUsedOptions.All))
                        sheet.columnWidths[column.ColumnNumber()] = column.IsHidden ? 0 : column.Width;
                    foreach (IXLRow row in xs.RowsUsed(XLCellsUsedOptions.All))
                        sheet.rowHeights[row.RowNumber()] = row.IsHidden ? 0 : row.Height;
                }
            }
        }

        /// <summary>
        /// Values as Value2 gives them: double (dates too), string, bool or null; a formula's
        /// value is computed, or the one saved with it.
        /// </summary>
        static void ReadValue(IXLCell xc, Cell cell)
        {
            object value;
            if (xc.HasFormula)
            {
                cell.Formula = "=" + xc.FormulaA1.TrimStart('=');
                try
                {
                    value = xc.Value;
                }
                catch (Exception)
                {
                    value = xc.CachedValue;
                }
            }
            else
                value = xc.Value;
            if (value is DateTime)
                value = ((DateTime)value).ToOADate();
            else if (value is TimeSpan)
                value = ((TimeSpan)value).TotalDays;
            else if (value is string && (string)value == "")
                value = null;
            else if (value != null && !(value is string) && !(value is bool))
                value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            cell.Value = value;
        }

        /// <summary>
        /// Borders are not read, so each cell keeps the Cell default of no border, unlike Excel,
        /// which shows the borders saved in the file.
        /// </summary>
        static void ReadStyle(XLWorkbook xl, IXLStyle style, Cell cell)
        {
            cell.FontName = style.Font.FontName;
            cell.FontSize = style.Font.FontSize;
            cell.Bold = style.Font.Bold;
            cell.Italic = style.Font.Italic;
            cell.Strikethrough = style.Font.Strikethrough;
            switch (style.Font.Underline)
            {
                case XLFontUnderlineValues.Single: cell.Underline = 2; break;
                case XLFontUnderlineValues.Double: cell.Underline = -4119; break;
                case XLFontUnderlineValues.SingleAccounting: cell.Underline = 4; break;
                case XLFontUnderlineValues.DoubleAccounting: cell.Underline = 5; break;
                default: cell.Underline = -4142; break;
            }
            cell.FontColor = OleColor(xl, style.Font.FontColor);
            cell.FillColor = style.Fill.PatternType == XLFillPatternValues.None ? -1 : OleColor(xl, style.Fill.BackgroundColor);
            string format = style.NumberFormat.Format;
            if (string.IsNullOrEmpty(format) && !BuiltInFormats.TryGetValue(style.NumberFormat.NumberFormatId, out format))
                format = "General";
            cell.NumberFormat = format;
            switch (style.Alignment.Horizontal)
            {
                case XLAlignmentHorizontalValues.Left: cell.HorizontalAlignment = -4131; break;
                case XLAlignmentHorizontalValues.Center: cell.HorizontalAlignment = -4108; break;
                case XLAlignmentHorizontalValues.Right: cell.HorizontalAlignment = -4152; break;
                case XLAlignmentHorizontalValues.Fill: cell.HorizontalAlignment = 5; break;
                case XLAlignmentHorizontalValues.Justify: cell.HorizontalAlignment = -4130; break;
                case XLAlignmentHorizontalValues.CenterContinuous: cell.HorizontalAlignment = 7; break;
                case XLAlignmentHorizontalValues.Distributed: cell.HorizontalAlignment = -4117; break;
                default: cell.HorizontalAlignment = 1; break;
            }
            switch (style.Alignment.Vertical)
            {
                case XLAlignmentVerticalValues.Top: cell.VerticalAlignment = -4160; break;
                case XLAlignmentVerticalValues.Center: cell.VerticalAlignment = -4108; break;
                case XLAlignmentVerticalValues.Justify: cell.VerticalAlignment = -4130; break;
                case XLAlignmentVerticalValues.Distributed: cell.VerticalAlignment = -4117; break;
                default: cell.VerticalAlignment = -4107; break;
            }
        }

        /// <summary>
        /// A file colour as an OLE colour number: theme colours through the file's theme and
        /// tint; -1 for the system colours that mean automatic.
        /// </summary>
        static int OleColor(XLWorkbook xl, XLColor color)
        {
            if (color == null || !color.HasValue || color.ColorType == XLColorType.Indexed && color.Indexed >= 64)
                return -1;
            if (color.ColorType != XLColorType.Theme)
                return ColorTranslator.ToOle(color.Color);
            Color c = xl.Theme.ResolveThemeColor(color.ThemeColor).Color;
            double tint = color.ThemeTint;
            Func<int, int> shade = delegate(int v)
            {
                return (int)Math.Round(tint < 0 ? v * (1 + tint) : v + (255 - v) * tint);
            };
            return ColorTranslator.ToOle(Color.FromArgb(shade(c.R), shade(c.G), shade(c.B)));
        }
    }
}
