/*
 * Shows a comparison report in two Office Web Components spreadsheet controls side by side, with
 * left cells in the first pane and right cells in the second. The base report drives the writing.
 * WriteCellsPair puts each pair at the same position in both sheets, copies the source cell's
 * format, marks replaced, deleted or added cells, and renames row and column headings to the
 * source coordinates. Events and screen updating stay off from construction until FinalizeReport,
 * which trims each view to its used range and then turns them back on. After that, scrolling and
 * selection in one pane are mirrored to the other when SyncViews or SyncSelections is set,
 * difference navigation walks the sorted difference lists, and context menus and commands are
 * narrowed to a single command id.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using XlDiffLib.DifferenceEngine;
using XlDiffLib.TaskSettings;
using XlDiffLib.Reporting.Common;

using Microsoft.Office.Interop.Owc11;
using AxMicrosoft.Office.Interop.Owc11;
using Excel=Microsoft.Office.Interop.Excel;

namespace XlDiffLib.Reporting
{
    public class WebExcel11 : XlDiffLib.Reporting.WebExcel
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Right-hand pane. It sits in splitContainer.Panel2, and WriteCell writes right cells
        /// here.
        /// </summary>
        private AxMicrosoft.Office.Interop.Owc11.AxSpreadsheet axSpreadsheet2;
        /// <summary>
        /// Left-hand pane. It sits in splitContainer.Panel1, and WriteCell writes left cells here.
        /// </summary>
        private AxMicrosoft.Office.Interop.Owc11.AxSpreadsheet axSpreadsheet1;

        /// <summary>
        /// Disposes the designer container only when called through Dispose(), not from a
        /// finalizer, and then always hands on to the base.
        /// </summary>
        protected override void Dispose( bool disposing ) 
        {
            if (disposing)
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebExcel11));
            this.axSpreadsheet1 = new AxMicrosoft.Office.Interop.Owc11.AxSpreadsheet();
            this.axSpreadsheet2 = new AxMicrosoft.Office.Interop.Owc11.AxSpreadsheet();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axSpreadsheet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axSpreadsheet2)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.axSpreadsheet1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.axSpreadsheet2);
            this.splitContainer.SplitterDistance = 339;
            // 
            // axSpreadsheet1
            // 
            this.axSpreadsheet1.DataSource = null;
            this.axSpreadsheet1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axSpreadsheet1.Enabled = true;
            this.axSpreadsheet1.Location = new System.Drawing.Point(0, 0);
            this.axSpreadsheet1.Margin = new System.Windows.Forms.Padding(9, 3, 9, 3);
            this.axSpreadsheet1.Name = "axSpreadsheet1";
            this.axSpreadsheet1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSpreadsheet1.OcxState")));
            this.axSpreadsheet1.Size = new System.Drawing.Size(339, 293);
            this.axSpreadsheet1.TabIndex = 0;
            this.axSpreadsheet1.SelectionChange += new System.EventHandler(this.axSpreadsheet1_SelectionChange);
            this.axSpreadsheet1.ViewChange += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_ViewChangeEventHandler(this.axSpreadsheet1_ViewChange);
            this.axSpreadsheet1.SelectionChanging += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_SelectionChangingEventHandler(this.axSpreadsheet1_SelectionChanging);
            this.axSpreadsheet1.CommandBeforeExecute += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_CommandBeforeExecuteEventHandler(this.axSpreadsheet1_CommandBeforeExecute);
            this.axSpreadsheet1.BeforeContextMenu += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_BeforeContextMenuEventHandler(this.axSpreadsheet1_BeforeContextMenu);
            // 
            // axSpreadsheet2
            // 
            this.axSpreadsheet2.DataSource = null;
            this.axSpreadsheet2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axSpreadsheet2.Enabled = true;
            this.axSpreadsheet2.Location = new System.Drawing.Point(0, 0);
            this.axSpreadsheet2.Margin = new System.Windows.Forms.Padding(9, 3, 9, 3);
            this.axSpreadsheet2.Name = "axSpreadsheet2";
            this.axSpreadsheet2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSpreadsheet2.OcxState")));
            this.axSpreadsheet2.Size = new System.Drawing.Size(458, 293);
            this.axSpreadsheet2.TabIndex = 0;
            this.axSpreadsheet2.SelectionChange += new System.EventHandler(this.axSpreadsheet2_SelectionChange);
            this.axSpreadsheet2.ViewChange += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_ViewChangeEventHandler(this.axSpreadsheet2_ViewChange);
            this.axSpreadsheet2.SelectionChanging += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_SelectionChangingEventHandler(this.axSpreadsheet2_SelectionChanging);
            this.axSpreadsheet2.CommandBeforeExecute += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_CommandBeforeExecuteEventHandler(this.axSpreadsheet2_CommandBeforeExecute);
            this.axSpreadsheet2.BeforeContextMenu += new AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_BeforeContextMenuEventHandler(this.axSpreadsheet2_BeforeContextMenu);
            // 
            // WebExcel11
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.Margin = new System.Windows.Forms.Padding(9, 3, 9, 3);
            this.Name = "WebExcel11";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axSpreadsheet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axSpreadsheet2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Report rows whose left-pane heading caption has already been replaced, keyed by report
        /// row with the caption as value. ModifyHeadings checks this table and its three siblings
        /// so that each heading is renamed once per pane.
        /// </summary>
        protected Hashtable leftHeadRowMod = new Hashtable();
        protected Hashtable rightHeadRowMod = new Hashtable();
        /// <summary>
        /// Same as the row tables, but keyed by report column.
        /// </summary>
        protected Hashtable leftHeadColMod = new Hashtable();
        protected Hashtable rightHeadColMod = new Hashtable();

		public WebExcel11()
		{
            // Runs before InitializeComponent, which reads the control state through a
            // ComponentResourceManager that looks resources up by the current UI culture.
            InstData.RestoreUICulture();

			InitializeComponent();
            // Events and redraw stay off while the report is filled, so writing cells does not
            // fire the scroll and selection handlers or repaint after each cell. FinalizeReport
            // turns both back on.
            this.axSpreadsheet1.EnableEvents    = false;
            this.axSpreadsheet2.EnableEvents    = false;
            this.axSpreadsheet1.ScreenUpdating  = false;
            this.axSpreadsheet2.ScreenUpdating  = false;
		}

        /// <summary>
        /// Scrolls the given pane so its top-left visible cell matches the target of the other
        /// pane's view change. It does so only when SyncViews is on and both the window and the
        /// target exist; the stacked ifs act as one condition.
        /// </summary>
        private void ScrollSheet(AxSpreadsheet axSpreadsheet, ISpreadsheetEventSink_ViewChangeEvent e)
        {
            if (this.SyncViews)
            if (axSpreadsheet != null && axSpreadsheet.ActiveWindow != null)
            if (e != null && e.target != null)
            {
                axSpreadsheet.ActiveWindow.ScrollRow = e.target.Row;
                axSpreadsheet.ActiveWindow.ScrollColumn = e.target.Column;
            }

        }

        private void UpdateSheetSelection(AxSpreadsheet axSpreadsheet, Microsoft.Office.Interop.Owc11.Range range)
        {
            if (this.SyncSelections)
            {
                // Absolute row and column, A1 style, no external reference. A selection of B2:C3
                // yields "$B$2:$C$3", and that same address is selected in the other pane.
                object rowAbsolute = true;
                object columnAbsolute = true;
                object external = false;
                object relativeTo = range.get_Range("A1","A1");
                string address = range.get_Address(ref rowAbsolute, ref columnAbsolute, XlReferenceStyle.xlA1, ref external, ref relativeTo);
                axSpreadsheet.get_Range(address).Select();
            }
        }

        /// <summary>
        /// Scrolling the left pane moves the right one; the right pane's handler does the reverse.
        /// </summary>
        private void axSpreadsheet1_ViewChange(object sender, AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_ViewChangeEvent e)
        {
            ScrollSheet(this.axSpreadsheet2, e);
        }

        private void axSpreadsheet1_SelectionChanging(object sender, AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_SelectionChangingEvent e)
        {

        }

        private void axSpreadsheet2_ViewChange(object sender, AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_ViewChangeEvent e)
        {
            ScrollSheet(this.axSpreadsheet1, e);
        }

        private void axSpreadsheet2_SelectionChanging(object sender, AxMicrosoft.Office.Interop.Owc11.ISpreadsheetEventSink_SelectionChangingEvent e)
        {
        }

        /// <summary>
        /// Sets each pane's caption from the report info before the base prepares the window.
        /// </summary>
        public override void PrepareReportWindow(XlDiffLib.Reporting.Common.ExtraReportInfo reportInfo)
        {
            this.axSpreadsheet1.Caption = reportInfo.leftPaneInfo.caption;
            this.axSpreadsheet2.Caption = reportInfo.rightPaneInfo.caption;

            base.PrepareReportWindow(reportInfo);
        }

        /// <summary>
        /// Writes one side of a pair into its pane at pos. The text is the local formula when
        /// matching by formula, otherwise the displayed text. The source format is then copied, the
        /// span status adds its marking, and the headings are renamed. With no source cell, an
        /// empty string is written and no format is copied.
        /// </summary>
        private void WriteCell(bool left, ReportPosition pos, CellInfo cellInfo, DiffResultSpanStatus spanStatus, 
            Excel.XlReferenceStyle refStyle, TaskOptions taskOptions)
        {
            string text = "";
            bool addSpace = false;
            if (cellInfo.cell != null)
            {
                if (taskOptions.MatchOpt.MatchContent == MatchOptions.MatchCellContent.Formula)
                {
                    text = cellInfo.cell.FormulaLocal as string;
                }
                else
                {
                    text = cellInfo.cell.Text as string;
                }
                // Text that starts with '=' gets a leading space so the pane stores it as text and
                // does not evaluate it: "=A1+1" is written as " =A1+1".
                addSpace = (0 < text.Length && text[0] == '=');
                if (addSpace)
                {
                    text = " " + text;
                }
            }
            Microsoft.Office.Interop.Owc11.Range range = left ? axSpreadsheet1.ActiveSheet.Cells : axSpreadsheet2.ActiveSheet.Cells;
            // Cells are placed by report position, not source location. Both sides of a pair use
            // the same pos, so the two panes line up row for row.
            Microsoft.Office.Interop.Owc11.Range reportCell = (Microsoft.Office.Interop.Owc11.Range)range[pos.row, pos.column]; 
            // The format is copied before the span marking so that the marking's fill and borders
            // win over the source's.
            this.CopyCellFormat(cellInfo.cell, reportCell);
            reportCell.Value2 = text;

            // Any other span status leaves the copied format as it is.
            switch (spanStatus)
            {
                case DiffResultSpanStatus.Replace:
                    ModifyCell(reportCell, taskOptions.ReportOpt.replacedCellMd);
                    break;
                case DiffResultSpanStatus.DeleteSource:
                    ModifyCell(reportCell, taskOptions.ReportOpt.deletedCellMd);
                    break;
                case DiffResultSpanStatus.AddDestination:
                    ModifyCell(reportCell, taskOptions.ReportOpt.insertedCellMd);
                    break;
            }

            ModifyHeadings(left, pos, cellInfo, refStyle);
        }

        /// <summary>
        /// Copies font, fill, column width, row height and number format from an Excel cell to a
        /// report cell. Each property has its own try, so a value that fails to read or cast skips
        /// only that property and the rest still copy. A null source or destination copies nothing.
        /// </summary>
        private void CopyCellFormat(Excel.Range source, Microsoft.Office.Interop.Owc11.Range dest)
        {
            if (source == null || dest == null)
            {
                return;
            }

            try
            {
                dest.Font.Bold = (bool)source.Font.Bold;
            }
            catch
            {
            }

            try
            {
                dest.Font.ColorIndex = (int)source.Font.ColorIndex;
            }
            catch
            {
            }

            try
            {
                dest.Font.Italic = (bool)source.Font.Italic;
            }
            catch
            {
            }

            try
            {
                dest.Font.Name = (string)source.Font.Name;
            }
            catch
            {
            }

            try
            {
                dest.Font.Size = (double)source.Font.Size;
            }
            catch
            {
            }

            try
            {
                // Only positive sizes are copied: a source column of width 0 leaves the pane's
                // width unchanged.
                double width = (double)source.ColumnWidth;
                if(width > 0)
                    dest.ColumnWidth = width;
            }
            catch
            {
            }

            try
            {
                double height = (double)source.RowHeight;
                if(height > 0)
                    dest.RowHeight= height;
            }
            catch
            {
            }

            try
            {
                dest.Font.Underline = (Microsoft.Office.Interop.Owc11.XlUnderlineStyle)(int)source.Font.Underline;
            }
            catch
            {
            }

            try
            {
                // The palette index is copied as is. For marked cells, ModifyCell later sets
                // Interior.Color, which takes precedence visually.
                dest.Interior.ColorIndex = (int)source.Interior.ColorIndex;
            }
            catch
            {
            }

            try
            {
                dest.NumberFormat = (string)source.NumberFormat;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies one marking setting to a report cell: the fill colour when modifyBgColor is set,
        /// and border style, weight and colour when modifyBorder is set. A null cell or null
        /// setting does nothing.
        /// </summary>
        private void ModifyCell(Microsoft.Office.Interop.Owc11.Range cell, ReportCellModify mdf)
        {
            if (cell != null && mdf != null)
            {
                if (mdf.modifyBgColor)
                {
                    try
                    {
                        // The "#RRGGBB" setting is handed on as the BGR number, as for Excel. A bad
                        // colour string throws and the copied fill stays.
                        System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(mdf.bgColor);
                        cell.Interior.Color = System.Drawing.ColorTranslator.ToOle(color);
                    }
                    catch
                    {
                    }
                }

                if (mdf.modifyBorder)
                {
                    try
                    {
                        // The same conversion as for the fill: "#FF0000" gives 255. The value is
                        // boxed once and assigned below.
                        System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(mdf.borderColor);
                        object oleColor = System.Drawing.ColorTranslator.ToOle(color);

                        // Style, weight and colour share one try, so a failure partway through
                        // keeps whatever was set before it.
                        cell.Borders.LineStyle = mdf.xlBorderStyle;
                        cell.Borders.Weight = mdf.xlBorderWeight;
                        cell.Borders.Color = oleColor;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Renames the pane's row and column headings at pos to the source cell's coordinates, so
        /// the report shows the original numbers even though cells sit at report positions.
        /// </summary>
        private void ModifyHeadings(bool left, ReportPosition pos, CellInfo cellInfo, Excel.XlReferenceStyle refStyle)
        {
            // A cell present on the other side only has no source, and leaves the headings as
            // they are.
            if (cellInfo.sourceLocation == null)
            {
                return;
            }

            AxSpreadsheet axSpreadsheet = left ? axSpreadsheet1 : axSpreadsheet2;
            Hashtable headRowMod = left ? leftHeadRowMod : rightHeadRowMod;
            Hashtable headColMod = left ? leftHeadColMod : rightHeadColMod;

            // Each heading is named once, by the first cell with a source written in its row or
            // column.
            if (!headRowMod.ContainsKey(pos.row))
            {
                // The row caption is the source row number. A cell from source row 12 written at
                // report row 3 labels row 3 as "12".
                string caption = cellInfo.sourceLocation.row.ToString();
                axSpreadsheet.ActiveWindow.RowHeadings[pos.row].Caption = caption;
                headRowMod.Add(pos.row, caption);
            }

            if (!headColMod.ContainsKey(pos.column))
            {
                // The column caption follows the range's reference style. R1C1 shows the number,
                // so source column 28 shows as "28"; otherwise the caption is whatever
                // A1ColumnName.GetName returns for that number.
                string caption = (refStyle == Excel.XlReferenceStyle.xlR1C1) ?
                    cellInfo.sourceLocation.column.ToString() :
                    XlDiffLib.Tools.A1ColumnName.GetName(cellInfo.sourceLocation.column);
                axSpreadsheet.ActiveWindow.ColumnHeadings[pos.column].Caption = caption;
                headColMod.Add(pos.column, caption);
            }
        }

        /// <summary>
        /// Writes the left and right cell of one pair at the same report position, each using its
        /// own range's reference style for the headings, and then calls the base.
        /// </summary>
        public override void WriteCellsPair(ReportPosition pos, CellsPairInfo pairInfo)
        {
            this.WriteCell(true, pos, pairInfo.leftCellInfo, pairInfo.spanStatus, pairInfo.taskOptions.LeftRange.RangeRefStyle, pairInfo.taskOptions);
            this.WriteCell(false, pos, pairInfo.rightCellInfo, pairInfo.spanStatus, pairInfo.taskOptions.RightRange.RangeRefStyle, pairInfo.taskOptions);

            base.WriteCellsPair(pos, pairInfo);
        }

        /// <summary>
        /// Runs once writing is done. The views are trimmed while events are still off, so setting
        /// the viewable range fires no handler. Events and redraw are then restored, and
        /// SelectionChanged reports the starting selection to listeners.
        /// </summary>
        public override void FinalizeReport()
        {
            this.StripSheet(axSpreadsheet1);
            this.StripSheet(axSpreadsheet2);

            this.axSpreadsheet1.EnableEvents = true;
            this.axSpreadsheet2.EnableEvents = true;

            this.axSpreadsheet1.ScreenUpdating = true; 
            this.axSpreadsheet2.ScreenUpdating = true; 

            SelectionChanged();

            base.FinalizeReport();
        }

        /// <summary>
        /// Limits a pane's visible area to its sheet's used range, given as an absolute A1 address
        /// such as "$A$1:$F$40", so rows and columns beyond the report are not shown.
        /// </summary>
        private void StripSheet(AxSpreadsheet axSpreadsheet)
        {
            object rowAbsolute = true;
            object columnAbsolute = true;
            object external = false;
            object relativeTo = axSpreadsheet.ActiveSheet.UsedRange.get_Range("A1", "A1");
            string address = axSpreadsheet.ActiveSheet.UsedRange.get_Address(ref rowAbsolute, ref columnAbsolute, XlReferenceStyle.xlA1, ref external, ref relativeTo);
            axSpreadsheet.ActiveWindow.ViewableRange = address;
        }

        /// <summary>
        /// Returns the top-left cell of the chosen pane's selection; for B2:C3 that is row 2,
        /// column 2.
        /// </summary>
        private CellLocation GetCurPosition(bool left)
        {
            Microsoft.Office.Interop.Owc11.Range range = left ? axSpreadsheet1.Selection : axSpreadsheet2.Selection;
            {
                return new CellLocation(range.Row, range.Column);
            }
        }

        /// <summary>
        /// Selects the first key of diffsInRows, the lowest location in that list's order. If the
        /// list is empty, GetKey(0) throws, the catch leaves the selection as it was, and the base
        /// is still called.
        /// </summary>
        public override void GotoFirstDiff()
        {
            try
            {
                CellLocation firstLocation = (CellLocation) this.diffsInRows.GetKey(0);
                if (this.syncSelections)
                {
                    SelectCell(true, firstLocation);
                }
                else
                {
                    SelectCell(true, firstLocation);
                    SelectCell(false, firstLocation);
                }
            }
            catch
            {
            }
        
            base.GotoFirstDiff();
        }

        /// <summary>
        /// Selects the last key of diffsInRows. On an empty list, Count - 1 is -1, GetKey throws,
        /// and the catch ignores it.
        /// </summary>
        public override void GotoLastDiff()
        {
            try
            {
                CellLocation lastLocation = (CellLocation) this.diffsInRows.GetKey(this.diffsInRows.Count - 1);
                SelectPair(lastLocation);
            }
            catch
            {
            }
        
            base.GotoLastDiff();
        }

        /// <summary>
        /// Starts from the left pane's selection and steps back in row or column order. Any error
        /// is swallowed and the base still runs.
        /// </summary>
        public override void GotoPrevDiff(bool byRows)
        {
            try
            {
                CellLocation curPosition = GetCurPosition(true);

                if (this.SyncSelections)
                {
                    GotoPrevDiff(true, byRows, curPosition);
                }
                else
                {
                    // Without synced selections SelectPair selects the found cell in both panes,
                    // so both panes end on the same difference.
                    curPosition = GotoPrevDiff(true, byRows, curPosition);
                }

            }
            catch
            {
            }

            base.GotoPrevDiff(byRows);
        }

        public override void GotoNextDiff(bool byRows)
        {
            try
            {
                // The search always starts from the left pane, so the right pane's own selection
                // does not affect where it begins.
                CellLocation curPosition = GetCurPosition(true);
                GotoNextDiff(true, byRows, curPosition);
            }
            catch
            {
            }

            base.GotoNextDiff(byRows);
       }

        /// <summary>
        /// Finds the nearest difference after startLocation and selects it. Wrapping the start in
        /// CellInRow or CellInColumn chooses the ordering that CompareToEx applies, matching
        /// diffsInRows or diffsInColumns. The list is scanned from the start, and the first key
        /// that compares greater is taken.
        /// </summary>
        private CellLocation GotoNextDiff(bool left, bool byRows, CellLocation startLocation)
        {
            CellLocation reqLocation;
            if (!byRows)
            {
                reqLocation = new CellInColumn(startLocation);
            }
            else
            {
                reqLocation = new CellInRow(startLocation);
            }

            SortedList dif = byRows ? diffsInRows : diffsInColumns;
            for(int i = 0; i < dif.Count; i++)
            {
                CellLocation curLocation = (CellLocation) dif.GetKey(i);
                if (curLocation.CompareToEx(reqLocation) > 0)
                {
                    reqLocation.row = curLocation.row;
                    reqLocation.column = curLocation.column;
                    break;
                }
            }

            // If no key compared greater, reqLocation still holds the start, so the current cell
            // is selected again.
            SelectPair(reqLocation);

            return reqLocation;
        }

        /// <summary>
        /// Mirrors GotoNextDiff, scanning from the end and taking the first key that compares lower
        /// than the start. If there is none, the start cell is reselected.
        /// </summary>
        private CellLocation GotoPrevDiff(bool left, bool byRows, CellLocation startLocation)
        {
            CellLocation reqLocation;
            if (!byRows)
            {
                reqLocation = new CellInColumn(startLocation);
            }
            else
            {
                reqLocation = new CellInRow(startLocation);
            }

            SortedList dif = byRows ? diffsInRows : diffsInColumns;
            for(int i = dif.Count - 1; i >= 0; i--)
            {
                CellLocation curLocation = (CellLocation) dif.GetKey(i);
                if (curLocation.CompareToEx(reqLocation) < 0)
                {
                    reqLocation.row = curLocation.row;
                    reqLocation.column = curLocation.column;
                    break;
                }
            }

            SelectPair(reqLocation);

            return reqLocation;
        }

        /// <summary>
        /// With synced selections only the left cell is selected, because its SelectionChange
        /// handler copies the selection to the right pane. Otherwise each pane is selected
        /// directly.
        /// </summary>
        private void SelectPair(CellLocation loc)
        {
            if (syncSelections)
            {
                SelectCell(true, loc);
            }
            else
            {
                SelectCell(true, loc);
                SelectCell(false, loc);
            }
        }
        /// <summary>
        /// Both panes share report positions, so the same loc addresses the paired cell in either
        /// pane.
        /// </summary>
        private void SelectCell(bool left, CellLocation loc)
        {
            if (left)
            {
                (axSpreadsheet1.ActiveSheet.Cells[loc.row, loc.column] as Microsoft.Office.Interop.Owc11.Range).Select();
            }
            else
            {
                (axSpreadsheet2.ActiveSheet.Cells[loc.row, loc.column] as Microsoft.Office.Interop.Owc11.Range).Select();
            }
        }

        /// <summary>
        /// A new left selection is copied to the right pane when SyncSelections is on, and then
        /// reported.
        /// </summary>
        private void axSpreadsheet1_SelectionChange(object sender, EventArgs e)
        {
            UpdateSheetSelection(axSpreadsheet2, axSpreadsheet1.Selection);
            SelectionChanged();
        }

        private void axSpreadsheet2_SelectionChange(object sender, EventArgs e)
        {
            UpdateSheetSelection(axSpreadsheet1, axSpreadsheet2.Selection);
            SelectionChanged();
        }

        /// <summary>
        /// Reports Single with both panes' cell data when each pane has exactly one cell selected;
        /// otherwise it reports Multiple with no data. Focus is noted first and restored
        /// afterwards. If neither pane had focus, the right pane receives it.
        /// </summary>
        private void SelectionChanged()
        {
            bool leftFocused = ((Control)axSpreadsheet1).ContainsFocus;
            
            if (axSpreadsheet1.Selection != null && axSpreadsheet2.Selection != null &&
                axSpreadsheet1.Selection.Count == 1 && axSpreadsheet2.Selection.Count == 1)
            {
                CompareCells.CellData leftData = GetReportCellData(axSpreadsheet1);
                CompareCells.CellData rightData = GetReportCellData(axSpreadsheet2);

                OnSelectionChanged(ReportSelectionState.Single, leftData, rightData);
            }
            else
            {
                OnSelectionChanged(ReportSelectionState.Multiple, null, null);
            }

            if (leftFocused)
            {
                ((Control)this.axSpreadsheet1).Focus();
            }
            else
            {
                ((Control)this.axSpreadsheet2).Focus();
            }
        }

        /// <summary>
        /// Reads the text and font of a pane's selection. All fields are read in order inside one
        /// try, so a read or cast that fails stops there, and later fields keep their defaults.
        /// </summary>
        private CompareCells.CellData GetReportCellData(AxSpreadsheet axSpreadsheet)
        {
            CompareCells.CellData data = new CompareCells.CellData();

            try
            {
                Microsoft.Office.Interop.Owc11.Range range = axSpreadsheet.Selection;
                data.text = (string)range.Text;
                data.fontFamily = (string)range.Font.Name;
                data.fontSize = (int)range.Font.Size;
                data.bold = (bool)range.Font.Bold;
                data.italic = (bool)range.Font.Italic;
                XlUnderlineStyle undStyle = (XlUnderlineStyle)range.Font.Underline;
                data.underline = undStyle != XlUnderlineStyle.xlUnderlineStyleNone;
            }
            catch
            {
            }
        
            return data;
        }

        /// <summary>
        /// Builds the menu array the control takes: one entry pairing a resource caption with
        /// command id 0x3EA.
        /// </summary>
        private object[] GetSheetContextMenu()
        {
            object[] copyMenuItem = new object[]{
                Properties.Resources.ReportMenuCopy,
                0x3EA
            };

            return new object[]{
                copyMenuItem
            };
        }

        /// <summary>
        /// Replaces the pane's context menu with the single-item menu; the right pane's handler
        /// does the same.
        /// </summary>
        private void axSpreadsheet1_BeforeContextMenu(object sender, ISpreadsheetEventSink_BeforeContextMenuEvent e)
        {
            e.menu.Value = GetSheetContextMenu();
        }

        private void axSpreadsheet2_BeforeContextMenu(object sender, ISpreadsheetEventSink_BeforeContextMenuEvent e)
        {
            e.menu.Value = GetSheetContextMenu();
        }

        private void axSpreadsheet1_CommandBeforeExecute(object sender, ISpreadsheetEventSink_CommandBeforeExecuteEvent e)
        {
            CancelCommands(e);
        }

        private void axSpreadsheet2_CommandBeforeExecute(object sender, ISpreadsheetEventSink_CommandBeforeExecuteEvent e)
        {
            CancelCommands(e);
        }

        /// <summary>
        /// Cancels each command raised through CommandBeforeExecute unless its id is an int equal
        /// to 0x3EA, the id that the context-menu item carries. If an event field is null or
        /// reading it throws, the command is left uncancelled.
        /// </summary>
        private static void CancelCommands(ISpreadsheetEventSink_CommandBeforeExecuteEvent e)
        {
            try
            {
                if (e != null && e.command != null && e.cancel != null)
                {
                    //мы разрешаем только copy
                    object command = e.command;
                    if(!(command is int && (int)command == 0x3EA))
                    {
                        e.cancel.Value = true;
                    }
                }
            
            }
            catch
            {
            }
        }
    }
 }
