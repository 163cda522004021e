/*
 * Renders the diff report into two new workbooks in a separately started Excel instance. The
 * constructor starts Excel and adds a workbook for each side, the right one first. It names their
 * active sheets RIGHT and LEFT and turns screen updating off. PrepareReportWindow renames the
 * sheets from the pane captions. WriteCellsPair writes each side's cell at the report position,
 * copying the source formatting and colouring changed cells, then calls the base class so the
 * differences are still counted. ShowReport arranges both windows side by side with synchronized
 * scrolling and makes Excel visible; it turns screen updating back on, so it belongs after all
 * writes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using XlDiffLib.Reporting.Common;
using XlDiffLib.DifferenceEngine;
using XlDiffLib.Processing;
using XlDiffLib.TaskSettings;
using WinDiff;
using PelriRia.Tools;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffLib.Reporting
{
    public class WebExcel64 : WebExcel
    {
        protected Hashtable leftHeadRowMod = new Hashtable();
        protected Hashtable rightHeadRowMod = new Hashtable();
        protected Hashtable leftHeadColMod = new Hashtable();
        protected Hashtable rightHeadColMod = new Hashtable();

        private ExcelInvoke.Application app = new ExcelInvoke.Application();

        private Excel.Workbook wbLeft;
        private Excel.Workbook wbRight;
        private Excel.Worksheet wsLeft;
        private Excel.Worksheet wsRight;

        private System.ComponentModel.IContainer components;

        public WebExcel64()
        {
            InitializeComponent();

            app.CreateInstance();
            wbRight = app.Native.Workbooks.Add(Type.Missing);
            wsRight = (Excel.Worksheet)wbRight.ActiveSheet;
            wsRight.Name = "RIGHT";

            wbLeft = app.Native.Workbooks.Add(Type.Missing);
            wsLeft = (Excel.Worksheet)wbLeft.ActiveSheet;
            wsLeft.Name = "LEFT";

            app.Native.ScreenUpdating = false;
        }

        public void ShowReport()
        {
            // The left workbook was added last, so it is the active one and is compared with the
            // right workbook by name.
            app.Windows.CompareSideBySideWith(wbRight.Name);
            app.Windows.SyncScrollingSideBySide = true;
            app.Windows.Native.Arrange(Excel.XlArrangeStyle.xlArrangeStyleVertical, Type.Missing, true, true);
            
            try
            {
                // Activation failure is ignored so the report still becomes visible.
                app.Windows[(app.Windows.Native.Count - 1)].Activate();
            }
            catch { }
            app.Native.ScreenUpdating = true;
            app.Native.Visible = true;
        }

        public override void WriteCellsPair(ReportPosition pos, CellsPairInfo pairInfo)
        {
            // Each side is written into its own workbook at the same report position, so rows and
            // columns line up between the two windows.
            WriteCell(true, pos, pairInfo.leftCellInfo, pairInfo.spanStatus, pairInfo.taskOptions.LeftRange.RangeRefStyle, pairInfo.taskOptions);
            WriteCell(false, pos, pairInfo.rightCellInfo, pairInfo.spanStatus, pairInfo.taskOptions.RightRange.RangeRefStyle, pairInfo.taskOptions);

            base.WriteCellsPair(pos, pairInfo);
        }

        private void WriteCell(bool left, ReportPosition pos,
            CellInfo cellInfo, DiffResultSpanStatus spanStatus, Excel.XlReferenceStyle refStyle, TaskOptions taskOptions)
        {
            string str = "";
            bool isFormula = false;
            if (cellInfo.cell != null)
            {
                // In formula mode the locale-specific formula is read; otherwise the cell's
                // displayed text is used. A null cell leaves an empty string.
                if (taskOptions.MatchOpt.MatchContent == MatchOptions.MatchCellContent.Formula)
                    str = cellInfo.cell.FormulaLocal as string;
                else
                    str = cellInfo.cell.Text as string;
                // Text starting with '=' gets a leading space so it is written as text rather than
                // entered as a formula. For example, "=A1+1" becomes " =A1+1".
                isFormula = (str.Length > 0) && (str[0] == '=');
                if (isFormula)
                    str = " " + str;
            }

            Excel.Range EXLrange = (left) ? (Excel.Range)InvokeMemberHelper.GetPropertyInternational(wsLeft, "Cells") : (Excel.Range)InvokeMemberHelper.GetPropertyInternational(wsRight, "Cells");
            // pos.row and pos.column are used directly as Excel row and column indices on the
            // report sheet.
            Excel.Range cellRange = (Excel.Range)EXLrange[pos.row, pos.column];
            // Formatting is copied before the status colours so that the highlight overwrites the
            // copied background.
            CopyCellFormat(cellInfo.cell, cellRange);
            cellRange.Value2 = str;
            switch (spanStatus)
            {
                case DiffResultSpanStatus.Replace:
                    ModifyCell(cellRange, taskOptions.ReportOpt.replacedCellMd);
                    break;
                case DiffResultSpanStatus.DeleteSource:
                    ModifyCell(cellRange, taskOptions.ReportOpt.deletedCellMd);
                    break;
                case DiffResultSpanStatus.AddDestination:
                    ModifyCell(cellRange, taskOptions.ReportOpt.insertedCellMd);
                    break;
            }
        }

        private void ModifyCell(Excel.Range cell, ReportCellModify mdf)
        {
            // Colours come from HTML notation such as "#FF0000" and are converted to OLE values. A
            // colour that fails to parse is skipped silently, leaving that part unmodified.
            if (cell != null && mdf != null)
            {
                if (mdf.modifyBgColor)
                {
                    try
                    {
                        System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(mdf.bgColor);
                        cell.Interior.Color = System.Drawing.ColorTranslator.ToOle(color);
                    }
                    catch (Exception exc)
                    {
                    }
                }

                if (mdf.modifyBorder)
                {
                    try
                    {
                        System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(mdf.borderColor);
                        object oleColor = System.Drawing.ColorTranslator.ToOle(color);

                        // Style, weight and colour from the options are applied to the cell's
                        // whole Borders collection.
                        cell.Borders.LineStyle = mdf.ExBorderStyle;
                        cell.Borders.Weight = mdf.ExBorderWeight;
                        cell.Borders.Color = oleColor;

                    }
                    catch (Exception exc)
                    {
                    }
                }
            }
        }

        private void CopyCellFormat(Excel.Range source, Excel.Range dest)
        {
            if (source != null && dest != null)
            {
                #region FONT

                // Each property is copied in its own try block, so one failing property does not
                // stop the rest.
                try
                {
                    dest.Font.Bold = source.Font.Bold;
                }
                catch { }

                try
                {
                    dest.Font.ColorIndex = source.Font.ColorIndex;
                }
                catch { }

                try
                {
                    dest.Font.Italic = source.Font.Italic;
                }
                catch { }

                try
                {
                    dest.Font.Name = source.Font.Name;
                }
                catch { }

                try
                {
                    dest.Font.Size = source.Font.Size;
                }
                catch { }

                try
                {
                    // Width and height are copied only when positive; otherwise the destination
                    // keeps its own size.
                    double sourceColumnWidth = (double)source.ColumnWidth;
                    if (sourceColumnWidth > 0)
                        dest.ColumnWidth = sourceColumnWidth;
                }
                catch { }

                try
                {
                    double sourceRowHeight = (double)source.RowHeight;
                    
                    if (sourceRowHeight > 0)
                        dest.RowHeight = sourceRowHeight;
                }
                catch { }

                try
                {
                    dest.Font.Underline = source.Font.Underline;
                }
                catch { }

                try
                {
                    dest.Font.Strikethrough = source.Font.Strikethrough;
                }
                catch { }

                #endregion

                #region CELL BACKGROUND COLOR

                try
                {
                    dest.Interior.ColorIndex = source.Interior.ColorIndex;
                }
                catch { }

                #endregion

                #region ALIGNMENT

                try
                {
                    dest.HorizontalAlignment = source.HorizontalAlignment;
                }
                catch {}

                try
                {
                    dest.VerticalAlignment = source.VerticalAlignment;
                }
                catch { }

                #endregion

                #region NumberFormat

                try
                {
                    dest.NumberFormat = source.NumberFormat;
                }
                catch { }

                #endregion

                #region NumberFormatLocal

                // Both the invariant and the local number format are copied, and the local one is
                // written last.
                try
                {
                    dest.NumberFormatLocal = source.NumberFormatLocal;
                }
                catch { }

                #endregion
            }
        }

        public override void PrepareReportWindow(ExtraReportInfo reportInfo)
        {
            try
            {
                // Square brackets become parentheses, since Excel sheet names cannot contain them,
                // and the text is cut at the first '!'. For example, "[a.xlsx]S1!A1" becomes
                // "(a.xlsx)S1". A caption without '!' throws here, and both sheet names stay
                // unchanged.
                string leftSheet = reportInfo.leftPaneInfo.caption;
                leftSheet = leftSheet.Replace('[', '(').Replace(']', ')');
                leftSheet = leftSheet.Substring(0, leftSheet.IndexOf('!'));

                string rightSheet = reportInfo.rightPaneInfo.caption;
                rightSheet = rightSheet.Replace('[', '(').Replace(']', ')');
                rightSheet = rightSheet.Substring(0, rightSheet.IndexOf('!'));

                // The left sheet is renamed only when leftPaneInfo.left is true; the right sheet
                // only when rightPaneInfo.left is false. A rename Excel rejects is swallowed by
                // the catch below.
                wsLeft.Name = (reportInfo.leftPaneInfo.left) ? leftSheet : wsLeft.Name;
                wsRight.Name = (reportInfo.rightPaneInfo.left) ? wsRight.Name : rightSheet;
            }
            catch (Exception exc)
            {

            }

            // Runs even if renaming failed, so the task options are always stored.
            base.PrepareReportWindow(reportInfo);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
