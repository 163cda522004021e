/*
 * Checks the difference report window by feeding it cell pairs as Progress does, then using the
 * window without showing it. WriteReport places each pair through ReportToWebExcel at a
 * ReportPosition that advances per cell and per line, prepares the report, and takes the window
 * from a non-public property. The tests read the two spreadsheet panes for values, marks and
 * headings, and click toolbar buttons to see which cell each pane then selects.
 */
using System.Reflection;
using System.Windows.Forms;
using AxMicrosoft.Office.Interop.Owc11;
using Microsoft.Office.Interop.Owc11;
using XlDiffLib.DifferenceEngine;
using XlDiffLib.Reporting;
using XlDiffLib.Reporting.Common;
using XlDiffLib.TaskSettings;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffLib.Tests
{
    /// <summary>
    /// Job 9: the report window for Excel 14 and below, written as Progress writes it.
    /// </summary>
    public class ReportWindowTests
    {
        /// <summary>
        /// Writes the lines pair by pair through ReportToWebExcel, as Progress does, and prepares
        /// the report; returns its window, not shown.
        /// </summary>
        static DiffWindow WriteReport(TaskOptions options, params CellsPairInfo[][] lines)
        {
            ReportToWebExcel report = new ReportToWebExcel();
            ReportPosition pos = new ReportPosition(options);
            foreach (CellsPairInfo[] line in lines)
            {
                foreach (CellsPairInfo pair in line)
                {
                    // Write comes before StepIt, so each pair lands at the current cell. NewWDLine
                    // after each inner array starts the next report line, so the jagged array
                    // gives the rows.
                    report.Write(pos, pair);
                    pos.StepIt();
                }
                pos.NewWDLine();
            }
            ExtraReportInfo info = new ExtraReportInfo();
            info.leftPaneInfo.left = true;
            info.leftPaneInfo.caption = "[left.xlsx]Sheet1!$A$1:$B$2";
            info.rightPaneInfo.caption = "[right.xlsx]Sheet1!$C$5:$D$7";
            info.taskOptions = options;
            report.Prepare(info);
            // Window is not public, so it is read by reflection; the null is the index list of a
            // non-indexed property.
            return (DiffWindow)typeof(ReportToWebExcel).GetProperty("Window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(report, null);
        }

        static ToolStripItem Item(DiffWindow window, string strip, string name)
        {
            // The strip is looked up by name among the window's direct controls, and the item by
            // name within the strip. An absent name gives null, and the caller's click then
            // throws.
            return ((ToolStrip)window.Controls[strip]).Items[name];
        }

        static AxSpreadsheet Pane(DiffWindow window, string name)
        {
            return (AxSpreadsheet)window.Controls.Find(name, true)[0];
        }

        /// <summary>Clicks a toolbar button and gives the cells then selected, left and right.</summary>
        static string Click(DiffWindow window, string button)
        {
            // Selections are read after the click returns, as row,column of each pane in its own
            // coordinates, for example "1,2 1,2".
            Item(window, "toolStrip", button).PerformClick();
            Range left = Pane(window, "axSpreadsheet1").Selection, right = Pane(window, "axSpreadsheet2").Selection;
            return left.Row + "," + left.Column + " " + right.Row + "," + right.Column;
        }

        static Excel.Range Cell(Excel.Workbook book, int row, int column)
        {
            return ((Excel.Worksheet)book.Worksheets[1]).Cells[row, column];
        }

        [Fact]
        public void ReportShowsBothRangesMarkedAndWalksItsDifferences()
        {
            Excel.Application excel = new Excel.ApplicationClass();
            // Left holds A1:B2 = a b / c d. Right has four empty rows, then C5:D7 = a B / c d / e
            // f, so only b against B differs and row 7 is extra.
            Excel.Workbook left = excel.Workbooks.Open(TestKit.NewWorkbook("Sheet1",
                new object[] { "a", "b" }, new object[] { "c", "d" }));
            Excel.Workbook right = excel.Workbooks.Open(TestKit.NewWorkbook("Sheet1",
                new object[] { }, new object[] { }, new object[] { }, new object[] { }, new object[] { null, null, "a", "B" },
                new object[] { null, null, "c", "d" }, new object[] { null, null, "e", "f" }));
            TaskOptions options = new TaskOptions();
            // The left range is A1:B2, the right C5:D7 with a line added at its end.
            CellsPairInfo[][] lines = new CellsPairInfo[3][];
            for (int r = 1; r <= 2; r++)
            {
                lines[r - 1] = new CellsPairInfo[2];
                for (int c = 1; c <= 2; c++)
                {
                    DiffResultSpanStatus status = r == 1 && c == 2 ? DiffResultSpanStatus.Replace : DiffResultSpanStatus.NoChange;
                    // The right cell is offset by 4 rows and 2 columns, so left (1,2) pairs with
                    // right (5,4), the one Replace.
                    lines[r - 1][c - 1] = new CellsPairInfo(options, status, Cell(left, r, c), new CellLocation(r, c),
                        Cell(right, r + 4, c + 2), new CellLocation(r + 4, c + 2));
                }
            }
            lines[2] = new CellsPairInfo[] {
                new CellsPairInfo(options, DiffResultSpanStatus.AddDestination, null, null, Cell(right, 7, 3), new CellLocation(7, 3)),
                new CellsPairInfo(options, DiffResultSpanStatus.AddDestination, null, null, Cell(right, 7, 4), new CellLocation(7, 4)) };

            using (DiffWindow window = WriteReport(options, lines))
            {
                // One replaced pair plus two added cells give the count 3.
                Assert.Equal("3", ((StatusStrip)window.Controls["statusStrip"]).Items["diffCount"].Text);
                AxSpreadsheet leftPane = Pane(window, "axSpreadsheet1"), rightPane = Pane(window, "axSpreadsheet2");
                Assert.Equal("[right.xlsx]Sheet1!$C$5:$D$7", rightPane.Caption);
                // Each pane starts its range at [1,1]: right [1,2] is D5 and right [3,1] is C7.
                Assert.Equal("b", ((_Range)leftPane.ActiveSheet.Cells)[1, 2].Text);
                Assert.Equal("B", ((_Range)rightPane.ActiveSheet.Cells)[1, 2].Text);
                Assert.Equal("e", ((_Range)rightPane.ActiveSheet.Cells)[3, 1].Text);
                // The replaced pair is framed, the added cell filled, in the default report colours.
                Assert.Equal(XlLineStyle.xlContinuous, ((_Range)leftPane.ActiveSheet.Cells)[1, 2].Borders.LineStyle);
                // FromOle reads the OLE colour, whose byte order differs from ARGB, and the mask
                // drops the alpha byte so that only RGB is compared.
                Assert.Equal(0x90EE90, System.Drawing.ColorTranslator.FromOle((int)((_Range)rightPane.ActiveSheet.Cells)[3, 1].Interior.Color).ToArgb() & 0xFFFFFF);
                // The headings name the source rows and columns of each side.
                Assert.Equal("2", leftPane.ActiveWindow.RowHeadings[2].Caption);
                Assert.Equal("B", leftPane.ActiveWindow.ColumnHeadings[2].Caption);
                Assert.Equal("6", rightPane.ActiveWindow.RowHeadings[2].Caption);
                Assert.Equal("D", rightPane.ActiveWindow.ColumnHeadings[2].Caption);

                // First goes to the replacement at 1,2, next to the first added cell at 3,1, and
                // last to 3,2.
                Assert.Equal("1,2 1,2", Click(window, "gotoFirstDiff"));
                Assert.Equal("3,1 3,1", Click(window, "gotoNextDiff"));
                Assert.Equal("3,2 3,2", Click(window, "gotoLastDiff"));
            }
            excel.Quit();
        }

        static CellsPairInfo Pair(TaskOptions options, DiffResultSpanStatus status)
        {
            return new CellsPairInfo(options, status, null, null, null, null);
        }

        [Fact]
        public void NextAndPreviousStopAtTheEndsOfTheWalkOrder()
        {
            TaskOptions options = new TaskOptions();
            // Differences at 1,2 and 2,1: by rows 1,2 comes first, by columns 2,1 does.
            using (DiffWindow window = WriteReport(options,
                new CellsPairInfo[] { Pair(options, DiffResultSpanStatus.NoChange), Pair(options, DiffResultSpanStatus.Replace) },
                new CellsPairInfo[] { Pair(options, DiffResultSpanStatus.DeleteSource), Pair(options, DiffResultSpanStatus.NoChange) }))
            {
                // By rows, previous from the first difference and next from the last both stay
                // where they are instead of wrapping.
                Assert.Equal("1,2 1,2", Click(window, "gotoFirstDiff"));
                Assert.Equal("1,2 1,2", Click(window, "gotoPrevDiff"));
                Assert.Equal("2,1 2,1", Click(window, "gotoNextDiff"));
                Assert.Equal("2,1 2,1", Click(window, "gotoNextDiff"));

                Click(window, "walkByColumns");
                Assert.False(window.WalkByRows);
                // By columns the two swap order: 2,1 has no previous, and next goes to 1,2, where
                // it then stays.
                Assert.Equal("2,1 2,1", Click(window, "gotoPrevDiff"));
                Assert.Equal("1,2 1,2", Click(window, "gotoNextDiff"));
                Assert.Equal("1,2 1,2", Click(window, "gotoNextDiff"));
                Assert.Equal("2,1 2,1", Click(window, "gotoLastDiff"));
            }
        }

        [Fact]
        public void PreviousWithoutSyncedSelectionsStepsOneDifferenceBack()
        {
            TaskOptions options = new TaskOptions();
            CellsPairInfo[] line = new CellsPairInfo[] { Pair(options, DiffResultSpanStatus.Replace) };
            // The same one-pair line written three times gives a Replace at 1,1, 2,1 and 3,1.
            using (DiffWindow window = WriteReport(options, line, line, line))
            {
                // After this toggle, previous from the last difference, 3,1, still moves one step
                // to 2,1 in both panes.
                Click(window, "synchonizeSelections");
                Click(window, "gotoLastDiff");
                Assert.Equal("2,1 2,1", Click(window, "gotoPrevDiff"));
            }
        }

        [Theory]
        [InlineData(MatchOptions.MatchCellContent.Value, "4")]
        [InlineData(MatchOptions.MatchCellContent.Formula, " =B1*2")]
        public void PanesShowTheValuesOrTheFormulasThatWereMatched(MatchOptions.MatchCellContent content, string shown)
        {
            Excel.Application excel = new Excel.ApplicationClass();
            // A1 holds =B1*2 and B1 holds 2, so value mode shows 4; formula mode shows the formula
            // text with a leading space.
            Excel.Workbook book = excel.Workbooks.Open(TestKit.NewWorkbook("Sheet1", new object[] { "=B1*2", 2 }));
            TaskOptions options = new TaskOptions();
            options.MatchOpt.MatchContent = content;
            using (DiffWindow window = WriteReport(options, new CellsPairInfo[] { new CellsPairInfo(options,
                DiffResultSpanStatus.NoChange, Cell(book, 1, 1), new CellLocation(1, 1), Cell(book, 1, 1), new CellLocation(1, 1)) }))
            {
                Assert.Equal(shown, ((_Range)Pane(window, "axSpreadsheet2").ActiveSheet.Cells)[1, 1].Text);
            }
            excel.Quit();
        }
    }
}
