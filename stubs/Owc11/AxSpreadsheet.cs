// Stand-in for the Office Web Components 11 spreadsheet ActiveX control (AxMicrosoft.Office.Interop.Owc11).
// COM/ActiveX does not run under Mono, so this is a plain WinForms control that draws its sheet as a grid:
// caption bar, headings, cells with their text and formats, selection, scroll bars and a context menu.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Owc11;

namespace AxMicrosoft.Office.Interop.Owc11
{
    public class ISpreadsheetEventSink_ViewChangeEvent
    {
        /// <summary>The top-left cell of the new view.</summary>
        public Range target;

        public ISpreadsheetEventSink_ViewChangeEvent(Range target) { this.target = target; }
    }

    public class ISpreadsheetEventSink_SelectionChangingEvent
    {
    }

    public class ISpreadsheetEventSink_BeforeContextMenuEvent
    {
        /// <summary>The menu about to show: an object[] of items, each an object[] {caption, command id}.</summary>
        public ByRef menu;

        public ISpreadsheetEventSink_BeforeContextMenuEvent(ByRef menu) { this.menu = menu; }
    }

    public class ISpreadsheetEventSink_CommandBeforeExecuteEvent
    {
        public object command;
        /// <summary>Set its Value to true to stop the command.</summary>
        public ByRef cancel;

        public ISpreadsheetEventSink_CommandBeforeExecuteEvent(object command, ByRef cancel)
        {
            this.command = command;
            this.cancel = cancel;
        }
    }

    public delegate void ISpreadsheetEventSink_ViewChangeEventHandler(object sender, ISpreadsheetEventSink_ViewChangeEvent e);
    public delegate void ISpreadsheetEventSink_SelectionChangingEventHandler(object sender, ISpreadsheetEventSink_SelectionChangingEvent e);
    public delegate void ISpreadsheetEventSink_BeforeContextMenuEventHandler(object sender, ISpreadsheetEventSink_BeforeContextMenuEvent e);
    public delegate void ISpreadsheetEventSink_CommandBeforeExecuteEventHandler(object sender, ISpreadsheetEventSink_CommandBeforeExecuteEvent e);

    public class AxSpreadsheet : UserControl, ISupportInitialize, ISheetView
    {
        /// <summary>The Copy command: copies the text of the selected cells to the clipboard.</summary>
        private const int CopyCommand = 0x3EA;
        private const int ColumnHeadHeight = 18;

        private static readonly StringFormat cellFormat = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center };
        private static readonly StringFormat headFormat = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        private readonly SheetData sheet = new SheetData();
        private readonly Label captionBar = new Label();
        private readonly GridCanvas canvas = new GridCanvas();
        private readonly VScrollBar vScroll = new VScrollBar();
        private readonly HScrollBar hScroll = new HScrollBar();
        private readonly ContextMenuStrip menuStrip = new ContextMenuStrip();
        private readonly Dictionary<string, System.Drawing.Font> fonts = new Dictionary<string, System.Drawing.Font>();
        private bool screenUpdating = true;
        private int rowHeadWidth = 30;

        public event EventHandler SelectionChange;
        public event ISpreadsheetEventSink_SelectionChangingEventHandler SelectionChanging;
        public event ISpreadsheetEventSink_ViewChangeEventHandler ViewChange;
        public event ISpreadsheetEventSink_BeforeContextMenuEventHandler BeforeContextMenu;
        public event ISpreadsheetEventSink_CommandBeforeExecuteEventHandler CommandBeforeExecute;

        public AxSpreadsheet()
        {
            sheet.view = this;
            ActiveSheet = new Worksheet(sheet);
            ActiveWindow = new Window(sheet);
            EnableEvents = true;

            captionBar.Dock = DockStyle.Top;
            captionBar.Height = 20;
            captionBar.TextAlign = ContentAlignment.MiddleLeft;
            captionBar.BackColor = SystemColors.ActiveCaption;
            captionBar.ForeColor = SystemColors.ActiveCaptionText;
            captionBar.Visible = false;
            canvas.Dock = DockStyle.Fill;
            vScroll.Dock = DockStyle.Right;
            hScroll.Dock = DockStyle.Bottom;
            // Docking runs from the last control added, so the caption spans the top and the grid fills what is left.
            Controls.Add(canvas);
            Controls.Add(vScroll);
            Controls.Add(hScroll);
            Controls.Add(captionBar);

            canvas.Paint += PaintSheet;
            canvas.Resize += delegate { ScrollTo(sheet.scrollRow, sheet.scrollColumn); };
            canvas.MouseDown += CanvasMouseDown;
            canvas.MouseWheel += delegate(object sender, MouseEventArgs e) { UserScroll(sheet.scrollRow - e.Delta / 40, sheet.scrollColumn); };
            vScroll.Scroll += delegate(object sender, ScrollEventArgs e) { UserScroll(e.NewValue, sheet.scrollColumn); };
            hScroll.Scroll += delegate(object sender, ScrollEventArgs e) { UserScroll(sheet.scrollRow, e.NewValue); };
        }

        public object DataSource { get; set; }

        /// <summary>Kept as given; the stand-in has no saved control state to restore.</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>While false, no event is raised.</summary>
        public bool EnableEvents { get; set; }

        /// <summary>While false, changes to the sheet are not drawn.</summary>
        public bool ScreenUpdating
        {
            get { return screenUpdating; }
            set
            {
                screenUpdating = value;
                if (value)
                    ScrollTo(sheet.scrollRow, sheet.scrollColumn);
            }
        }

        /// <summary>Shown in a title bar above the grid; none when empty.</summary>
        public string Caption
        {
            get { return captionBar.Text; }
            set
            {
                captionBar.Text = value;
                captionBar.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public Worksheet ActiveSheet { get; private set; }

        public Window ActiveWindow { get; private set; }

        public Range Selection
        {
            get { return new CellRange(sheet, sheet.selTop, sheet.selLeft, sheet.selBottom, sheet.selRight); }
        }

        public Range get_Range(string address)
        {
            return ActiveSheet.Cells.get_Range(address, null);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        void ISheetView.SelectCells(int top, int left, int bottom, int right)
        {
            if (top == sheet.selTop && left == sheet.selLeft && bottom == sheet.selBottom && right == sheet.selRight)
                return;
            if (EnableEvents && SelectionChanging != null)
                SelectionChanging(this, new ISpreadsheetEventSink_SelectionChangingEvent());
            sheet.selTop = top;
            sheet.selLeft = left;
            sheet.selBottom = bottom;
            sheet.selRight = right;
            // The view moves only when the selected cell is out of sight; it then comes to the top left.
            int row = sheet.scrollRow, column = sheet.scrollColumn;
            if (top < row || top > LastVisible(true))
                row = top;
            if (left < column || left > LastVisible(false))
                column = left;
            ScrollTo(row, column);
            if (EnableEvents && SelectionChange != null)
                SelectionChange(this, EventArgs.Empty);
        }

        void ISheetView.ScrollTo(int row, int column)
        {
            ScrollTo(row, column);
        }

        /// <summary>Scrolls without raising ViewChange, as a program does; the view stays inside ViewableRange.</summary>
        private void ScrollTo(int row, int column)
        {
            int lastRow = FirstOfLastPage(true), lastColumn = FirstOfLastPage(false);
            sheet.scrollRow = Math.Max(sheet.viewTop, Math.Min(row, lastRow));
            sheet.scrollColumn = Math.Max(sheet.viewLeft, Math.Min(column, lastColumn));
            SetBar(vScroll, sheet.viewTop, sheet.viewBottom, lastRow, sheet.scrollRow);
            SetBar(hScroll, sheet.viewLeft, sheet.viewRight, lastColumn, sheet.scrollColumn);
            ((ISheetView)this).Redraw();
        }

        void ISheetView.Redraw()
        {
            if (screenUpdating)
                canvas.Invalidate();
        }

        private static void SetBar(ScrollBar bar, int first, int last, int firstOfLastPage, int value)
        {
            bar.Minimum = first;
            bar.Maximum = last;
            bar.LargeChange = last - firstOfLastPage + 1;
            bar.Value = value;
            bar.Enabled = firstOfLastPage > first;
        }

        private void UserScroll(int row, int column)
        {
            int oldRow = sheet.scrollRow, oldColumn = sheet.scrollColumn;
            ScrollTo(row, column);
            if ((oldRow != sheet.scrollRow || oldColumn != sheet.scrollColumn) && EnableEvents && ViewChange != null)
                ViewChange(this, new ISpreadsheetEventSink_ViewChangeEvent(ActiveSheet.Cells[sheet.scrollRow, sheet.scrollColumn]));
        }

        private int Pixels(bool rows, int index)
        {
            // Heights in points become pixels at a fixed 96 dpi, so 15 gives 20. Widths in
            // characters use a fixed 7-pixel digit plus 5 of padding, so 8.43 gives round(64.01) =
            // 64. Excel instead measures the digit in the sheet's standard font and the screen's
            // actual dpi, so the two agree only for a font like Calibri 11 at 96 dpi.
            return rows ? (int)Math.Round(sheet.Height(index) * 4 / 3) : (int)Math.Round(sheet.Width(index) * 7 + 5);
        }

        /// <summary>The first row (column) of the view scrolled to the end of ViewableRange.</summary>
        private int FirstOfLastPage(bool rows)
        {
            int first = rows ? sheet.viewTop : sheet.viewLeft, index = rows ? sheet.viewBottom : sheet.viewRight;
            int room = rows ? canvas.ClientSize.Height - ColumnHeadHeight : canvas.ClientSize.Width - rowHeadWidth;
            for (room -= Pixels(rows, index); index > first && room - Pixels(rows, index - 1) >= 0; index--)
                room -= Pixels(rows, index - 1);
            return index;
        }

        /// <summary>The last row (column) wholly in sight.</summary>
        private int LastVisible(bool rows)
        {
            int index = rows ? sheet.scrollRow : sheet.scrollColumn, last = rows ? sheet.viewBottom : sheet.viewRight;
            int room = rows ? canvas.ClientSize.Height - ColumnHeadHeight : canvas.ClientSize.Width - rowHeadWidth;
            for (room -= Pixels(rows, index); index < last && room - Pixels(rows, index + 1) >= 0; index++)
                room -= Pixels(rows, index + 1);
            return index;
        }

        /// <summary>The row and column under a point of the grid, or null over the headings or past the sheet.</summary>
        private int[] HitTest(Point point)
        {
            int row = sheet.scrollRow, column = sheet.scrollColumn;
            int y = ColumnHeadHeight, x = rowHeadWidth;
            if (point.X < x || point.Y < y)
                return null;
            for (; row <= sheet.viewBottom && y + Pixels(true, row) <= point.Y; row++)
                y += Pixels(true, row);
            for (; column <= sheet.viewRight && x + Pixels(false, column) <= point.X; column++)
                x += Pixels(false, column);
            return row <= sheet.viewBottom && column <= sheet.viewRight ? new int[] { row, column } : null;
        }

        /// <summary>
        /// A click selects a single cell only. Dragging and shift-click do not extend the selection
        /// here, as they do in the OWC spreadsheet.
        /// </summary>
        private void CanvasMouseDown(object sender, MouseEventArgs e)
        {
            canvas.Focus();
            int[] cell = HitTest(e.Location);
            if (cell == null)
                return;
            bool inSelection = cell[0] >= sheet.selTop && cell[0] <= sheet.selBottom && cell[1] >= sheet.selLeft && cell[1] <= sheet.selRight;
            if (e.Button == MouseButtons.Left || !inSelection)
                ((ISheetView)this).SelectCells(cell[0], cell[1], cell[0], cell[1]);
            if (e.Button == MouseButtons.Right)
                ShowContextMenu(e.Location);
        }

        private void ShowContextMenu(Point at)
        {
            // Copy is the only item offered by default, whereas the OWC spreadsheet's own menu
            // carries further commands such as Cut and Paste.
            ByRef menu = new ByRef(new object[] { new object[] { "Copy", CopyCommand } });
            if (EnableEvents && BeforeContextMenu != null)
                BeforeContextMenu(this, new ISpreadsheetEventSink_BeforeContextMenuEvent(menu));
            object[] items = menu.Value as object[];
            if (items == null || items.Length == 0)
                return;
            menuStrip.Items.Clear();
            foreach (object item in items)
            {
                object[] entry = item as object[];
                if (entry == null || entry.Length < 2)
                {
                    menuStrip.Items.Add(new ToolStripSeparator());
                    continue;
                }
                object command = entry[1];
                menuStrip.Items.Add(Convert.ToString(entry[0])).Click += delegate { ExecuteCommand(command); };
            }
            menuStrip.Show(canvas, at);
        }

        private void ExecuteCommand(object command)
        {
            ByRef cancel = new ByRef(false);
            if (EnableEvents && CommandBeforeExecute != null)
                CommandBeforeExecute(this, new ISpreadsheetEventSink_CommandBeforeExecuteEvent(command, cancel));
            if (cancel.Value is bool && (bool)cancel.Value)
                return;
            // Any command other than Copy does nothing here once CommandBeforeExecute has run,
            // whereas the OWC spreadsheet carries out its built-in commands.
            if (command is int && (int)command == CopyCommand)
            {
                // Cells are parted by tabs and rows by line breaks, as spreadsheets paste them.
                StringBuilder text = new StringBuilder();
                for (int r = sheet.selTop; r <= sheet.selBottom; r++)
                {
                    for (int c = sheet.selLeft; c <= sheet.selRight; c++)
                        text.Append(sheet.Get(r, c).Text).Append(c < sheet.selRight ? "\t" : "\r\n");
                }
                Clipboard.SetDataObject(text.ToString(), true);
            }
        }

        private System.Drawing.Font CellFont(Cell cell)
        {
            FontStyle style = (cell.Bold ? FontStyle.Bold : 0) | (cell.Italic ? FontStyle.Italic : 0);
            string key = cell.FontName + "|" + cell.FontSize + "|" + style;
            System.Drawing.Font font;
            if (!fonts.TryGetValue(key, out font))
            {
                font = new System.Drawing.Font(cell.FontName ?? "Arial", (float)Math.Max(1, cell.FontSize), style, GraphicsUnit.Point);
                fonts.Add(key, font);
            }
            return font;
        }

        private void PaintSheet(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Size size = canvas.ClientSize;
            g.Clear(SystemColors.AppWorkspace);

            List<int[]> rows = new List<int[]>(), columns = new List<int[]>();
            for (int r = sheet.scrollRow, y = ColumnHeadHeight; r <= sheet.viewBottom && y < size.Height; y += Pixels(true, r), r++)
                rows.Add(new int[] { r, y, Pixels(true, r) });
            int headWidth = 30;
            foreach (int[] row in rows)
                headWidth = Math.Max(headWidth, (int)g.MeasureString(RowCaption(row[0]), Control.DefaultFont).Width + 8);
            if (headWidth != rowHeadWidth)
            {
                rowHeadWidth = headWidth;
                BeginInvoke((MethodInvoker)delegate { ScrollTo(sheet.scrollRow, sheet.scrollColumn); });
            }
            for (int c = sheet.scrollColumn, x = rowHeadWidth; c <= sheet.viewRight && x < size.Width; x += Pixels(false, c), c++)
                columns.Add(new int[] { c, x, Pixels(false, c) });
            if (rows.Count == 0 || columns.Count == 0)
                return;

            int[] lastRow = rows[rows.Count - 1], lastColumn = columns[columns.Count - 1];
            Rectangle selection = Rectangle.Empty;

            g.FillRectangle(SystemBrushes.Window, rowHeadWidth, ColumnHeadHeight,
                lastColumn[1] + lastColumn[2] - rowHeadWidth, lastRow[1] + lastRow[2] - ColumnHeadHeight);
            foreach (int[] row in rows)
            {
                foreach (int[] column in columns)
                {
                    Cell cell = sheet.Get(row[0], column[0]);
                    Rectangle rect = new Rectangle(column[1], row[1], column[2], row[2]);
                    if (!cell.Fill.IsEmpty)
                        using (Brush fill = new SolidBrush(cell.Fill))
                            g.FillRectangle(fill, rect);
                    g.DrawLine(Pens.LightGray, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                    g.DrawLine(Pens.LightGray, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                    string text = cell.Text;
                    if (text.Length > 0)
                        DrawText(g, cell, text, rect);
                    if (row[0] >= sheet.selTop && row[0] <= sheet.selBottom && column[0] >= sheet.selLeft && column[0] <= sheet.selRight)
                        selection = selection.IsEmpty ? rect : Rectangle.Union(selection, rect);
                }
            }
            foreach (int[] row in rows)
                foreach (int[] column in columns)
                    DrawBorder(g, sheet.Get(row[0], column[0]), new Rectangle(column[1], row[1], column[2] - 1, row[2] - 1));
            if (!selection.IsEmpty)
                using (Pen pen = new Pen(Color.Black, 2))
                    g.DrawRectangle(pen, selection.X, selection.Y, selection.Width - 1, selection.Height - 1);

            g.FillRectangle(SystemBrushes.Control, 0, 0, rowHeadWidth, ColumnHeadHeight);
            foreach (int[] column in columns)
            {
                bool selected = column[0] >= sheet.selLeft && column[0] <= sheet.selRight;
                DrawHeading(g, ColumnCaption(column[0]), new Rectangle(column[1], 0, column[2], ColumnHeadHeight), selected);
            }
            foreach (int[] row in rows)
            {
                bool selected = row[0] >= sheet.selTop && row[0] <= sheet.selBottom;
                DrawHeading(g, RowCaption(row[0]), new Rectangle(0, row[1], rowHeadWidth, row[2]), selected);
            }
        }

        /// <summary>Underlines are drawn as lines under the text, one or two.</summary>
        private void DrawText(Graphics g, Cell cell, string text, Rectangle rect)
        {
            System.Drawing.Font font = CellFont(cell);
            Color color = Palette.Get(cell.FontColorIndex, Color.Black);
            using (Brush ink = new SolidBrush(color))
                g.DrawString(text, font, ink, new RectangleF(rect.X + 2, rect.Y, rect.Width - 3, rect.Height), cellFormat);
            if (cell.Underline == XlUnderlineStyle.xlUnderlineStyleNone)
                return;
            float width = Math.Min(g.MeasureString(text, font).Width, rect.Width - 3);
            float y = rect.Y + (rect.Height + font.GetHeight(g)) / 2 - 1;
            using (Pen pen = new Pen(color))
            {
                g.DrawLine(pen, rect.X + 2, y, rect.X + 2 + width, y);
                if (cell.Underline == XlUnderlineStyle.xlUnderlineStyleDouble)
                    g.DrawLine(pen, rect.X + 2, y - 2, rect.X + 2 + width, y - 2);
            }
        }

        private string RowCaption(int row)
        {
            string caption;
            return sheet.rowCaptions.TryGetValue(row, out caption) ? caption : row.ToString();
        }

        private string ColumnCaption(int column)
        {
            string caption;
            return sheet.columnCaptions.TryGetValue(column, out caption) ? caption : CellRange.ColumnName(column);
        }

        private static void DrawHeading(Graphics g, string text, Rectangle rect, bool selected)
        {
            g.FillRectangle(selected ? SystemBrushes.ControlDark : SystemBrushes.Control, rect);
            g.DrawRectangle(SystemPens.ControlDarkDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            g.DrawString(text, Control.DefaultFont, SystemBrushes.ControlText, rect, headFormat);
        }

        private static void DrawBorder(Graphics g, Cell cell, Rectangle rect)
        {
            if (cell.BorderStyle == XlLineStyle.xlLineStyleNone)
                return;
            float width = cell.BorderWeight == XlBorderWeight.xlThick ? 3 : cell.BorderWeight == XlBorderWeight.xlMedium ? 2 : 1;
            using (Pen pen = new Pen(cell.BorderColor, width))
            {
                switch (cell.BorderStyle)
                {
                    case XlLineStyle.xlDash: pen.DashStyle = DashStyle.Dash; break;
                    case XlLineStyle.xlDot: pen.DashStyle = DashStyle.Dot; break;
                    case XlLineStyle.xlDashDot: pen.DashStyle = DashStyle.DashDot; break;
                    case XlLineStyle.xlDashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
                }
                g.DrawRectangle(pen, rect);
                if (cell.BorderStyle == XlLineStyle.xlDouble)
                    g.DrawRectangle(pen, rect.X + 2, rect.Y + 2, rect.Width - 4, rect.Height - 4);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (System.Drawing.Font font in fonts.Values)
                    font.Dispose();
                fonts.Clear();
                menuStrip.Dispose();
            }
            base.Dispose(disposing);
        }

        private class GridCanvas : Control
        {
            public GridCanvas()
            {
                // The grid can take focus, but no key is handled. Arrow keys and typing therefore
                // neither move the selection nor edit a cell, as they do in the OWC spreadsheet.
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                    ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
            }
        }
    }
}
