// Stands in for Excel: the window of a workbook, showing its active sheet as a read-only grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
    internal class SheetForm : Form
    {
        Window window;
        SheetGrid grid = new SheetGrid();

        public SheetForm(Window window)
        {
            this.window = window;
            StartPosition = FormStartPosition.Manual;
            AutoScroll = true;
            BackColor = SystemColors.AppWorkspace;
            Controls.Add(grid);
        }

        public void ShowSheet(Worksheet sheet)
        {
            Text = window.book.Name + " - " + sheet.Name;
            grid.ShowSheet(sheet);
        }

        public void ScrollTo(Point position)
        {
            AutoScrollPosition = position;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            window.Scrolled(new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y));
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            window.Left = Left;
            window.Top = Top;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            window.Width = Width;
            window.Height = Height;
        }
    }

    /// <summary>
    /// Headings, cell text with its font, fill colour and borders, column widths and row heights.
    /// </summary>
    internal class SheetGrid : Control
    {
        const int HeadingWidth = 44;
        const int HeadingHeight = 20;
        Worksheet sheet;
        int lastRow;
        int lastColumn;
        Dictionary<string, System.Drawing.Font> fonts = new Dictionary<string, System.Drawing.Font>();

        public SheetGrid()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public void ShowSheet(Worksheet sheet)
        {
            this.sheet = sheet;
            Range used = sheet.UsedRange;
            lastRow = Math.Max(used.Row + used.Rows.Count + 4, 30);
            lastColumn = Math.Max(used.Column + used.Columns.Count + 1, 12);
            int width = HeadingWidth;
            for (int c = 1; c <= lastColumn; c++)
                width += ColumnPixels(c);
            int height = HeadingHeight;
            for (int r = 1; r <= lastRow; r++)
                height += RowPixels(r);
            Size = new Size(width, height);
            Invalidate();
        }

        int ColumnPixels(int column)
        {
            double width = sheet.ColumnWidth(column);
            return width <= 0 ? 0 : (int)(width * 7 + 5);
        }

        int RowPixels(int row)
        {
            return (int)(sheet.RowHeight(row) * 4 / 3);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (sheet == null)
                return;
            Graphics g = e.Graphics;
            using (Pen grid = new Pen(Color.FromArgb(218, 220, 221)))
            {
                int y = HeadingHeight;
                for (int r = 1; r <= lastRow && y <= e.ClipRectangle.Bottom; r++)
                {
                    int h = RowPixels(r);
                    int x = HeadingWidth;
                    for (int c = 1; c <= lastColumn && y + h >= e.ClipRectangle.Top; c++)
                    {
                        int w = ColumnPixels(c);
                        Rectangle rect = new Rectangle(x, y, w, h);
                        g.DrawRectangle(grid, rect);
                        Cell cell = sheet.GetCell(r, c, false);
                        if (cell != null && w > 0 && h > 0)
                            PaintCell(g, cell, rect);
                        x += w;
                    }
                    PaintHeading(g, new Rectangle(0, y, HeadingWidth, h), r.ToString());
                    y += h;
                }
                int hx = HeadingWidth;
                for (int c = 1; c <= lastColumn; c++)
                {
                    PaintHeading(g, new Rectangle(hx, 0, ColumnPixels(c), HeadingHeight), Address.ColumnName(c));
                    hx += ColumnPixels(c);
                }
                PaintHeading(g, new Rectangle(0, 0, HeadingWidth, HeadingHeight), "");
            }
        }

        static void PaintHeading(Graphics g, Rectangle rect, string text)
        {
            g.FillRectangle(SystemBrushes.Control, rect);
            g.DrawRectangle(SystemPens.ControlDark, rect);
            TextRenderer.DrawText(g, text, SystemFonts.DefaultFont, rect, SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        void PaintCell(Graphics g, Cell cell, Rectangle rect)
        {
            if (cell.FillColor >= 0)
                using (Brush fill = new SolidBrush(ColorTranslator.FromOle(cell.FillColor)))
                    g.FillRectangle(fill, rect);
            string text = cell.Text;
            if (text.Length > 0)
            {
                // Text that does not fit is cut off with an ellipsis in this stub, unlike Excel,
                // which lets text run on into empty neighbouring cells.
                TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;
                int h = cell.HorizontalAlignment;
                if (h == -4108 || h == 1 && cell.Value is bool)
                    flags |= TextFormatFlags.HorizontalCenter;
                else if (h == -4152 || h == 1 && cell.Value is double)
                    flags |= TextFormatFlags.Right;
                int v = cell.VerticalAlignment;
                flags |= v == -4160 ? TextFormatFlags.Top : v == -4108 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
                Color color = cell.FontColor < 0 ? Color.Black : ColorTranslator.FromOle(cell.FontColor);
                Rectangle inner = new Rectangle(rect.X + 2, rect.Y + 1, rect.Width - 4, rect.Height - 2);
                TextRenderer.DrawText(g, text, FontOf(cell), inner, color, flags);
            }
            // One style, weight and colour serve all four edges in this stub, unlike Excel, which
            // keeps a border for each edge apart.
            if (cell.BorderStyle != (int)XlLineStyle.xlLineStyleNone)
            {
                int weight = cell.BorderWeight;
                float width = weight == (int)XlBorderWeight.xlThick ? 3 : weight == (int)XlBorderWeight.xlMedium ? 2 : 1;
                using (Pen pen = new Pen(ColorTranslator.FromOle(cell.BorderColor), width))
                {
                    int style = cell.BorderStyle;
                    pen.DashStyle = style == (int)XlLineStyle.xlDash ? DashStyle.Dash : style == (int)XlLineStyle.xlDot ?
                        DashStyle.Dot : style == (int)XlLineStyle.xlDashDot ? DashStyle.DashDot :
                        style == (int)XlLineStyle.xlDashDotDot ? DashStyle.DashDotDot : DashStyle.Solid;
                    pen.Alignment = PenAlignment.Inset;
                    g.DrawRectangle(pen, rect);
                }
            }
        }

        System.Drawing.Font FontOf(Cell cell)
        {
            FontStyle style = (cell.Bold ? FontStyle.Bold : 0) | (cell.Italic ? FontStyle.Italic : 0) |
                (cell.Underline != -4142 ? FontStyle.Underline : 0) | (cell.Strikethrough ? FontStyle.Strikeout : 0);
            string key = cell.FontName + "|" + cell.FontSize + "|" + style;
            System.Drawing.Font font;
            if (!fonts.TryGetValue(key, out font))
                fonts[key] = font = new System.Drawing.Font(cell.FontName, (float)cell.FontSize, style, GraphicsUnit.Point);
            return font;
        }
    }
}
