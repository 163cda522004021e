/*
 * Runs comparisons on small workbooks opened in Excel and reads the report back out of the
 * report's workbooks. Each test makes its own temporary folder and points XDG_CONFIG_HOME at it,
 * so the task options it saves and loads stay in that folder. Open writes L.xlsx and R.xlsx from
 * row arrays and sets both the active workbooks and the task's ranges. Run then shows Progress
 * modally while two TestKit.Answer timers close notices or press Cancel, and afterwards takes the
 * report workbooks and their Excel out of private members by reflection. The last tests check
 * option storage, pair signatures, AlignPair equality, ReportPosition and cell ordering without
 * running a comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using XlDiffLib.Processing;
using XlDiffLib.Reporting.Common;
using XlDiffLib.TaskSettings;
using XlDiffTypes.TaskSettings;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffLib.Tests
{
    /// <summary>
    /// Jobs 7 and 8: the comparison run and its report in Excel, run as the wizard's Finish runs
    /// them, then the settings and report model they rest on.
    /// </summary>
    public class ComparisonTests : IDisposable
    {
        /// <summary>
        /// Used to reach the non-public members of Progress and its report window.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly string dir = Path.Combine(Path.GetTempPath(), "xldiff-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so that Dispose can put the caller's value back; null leaves the variable unset
        /// again.
        /// </summary>
        readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        Excel.Application report;
        Excel.Workbook left, right;
        /// <summary>
        /// Every workbook Open has opened; Dispose closes them all without saving.
        /// </summary>
        List<Excel.Workbook> opened = new List<Excel.Workbook>();

        public ComparisonTests()
        {
            // The task options are kept in a folder of the test's own.
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            // report stays null in tests that never call Run.
            if (report != null)
                report.Quit();
            foreach (Excel.Workbook book in opened)
                book.Close(false);
            // Deletes recursively, taking the saved options and copied workbooks with it.
            Directory.Delete(dir, true);
        }

        static TaskOptions Options(AlignOptions.AlignTarget target, bool skipIdentical)
        {
            TaskOptions options = new TaskOptions();
            options.AlOptions = new AlignOptions(target, AlignOptions.AlignMethod.WinDiff, false, skipIdentical);
            // Every task starts with the single align pair (1,1); tests can add more.
            options.AlPairs.PairsList.Add(new AlignPair(1, 1));
            options.MatchOpt = new MatchOptions(MatchOptions.MatchCellContent.Value, true, false, false, false);
            return options;
        }

        /// <summary>
        /// Opens both sides in Excel as the range selectors do (sheet Data, the whole block of
        /// rows) and sets the ranges of the task.
        /// </summary>
        void Open(TaskOptions options, object[][] leftRows, object[][] rightRows)
        {
            // Stored on InstData as the range selectors store them, because the run reads the
            // workbooks from there.
            InstData.ActiveLeftWorkbook = Open("L.xlsx", leftRows);
            InstData.ActiveRightWorkbook = Open("R.xlsx", rightRows);
            // The path here must match the file Open moved into dir, and Block gives the address
            // of the whole data block.
            options.LeftRange = new DiffRange(dir + "/L.xlsx", "Data", Block(leftRows), Excel.XlReferenceStyle.xlA1);
            options.RightRange = new DiffRange(dir + "/R.xlsx", "Data", Block(rightRows), Excel.XlReferenceStyle.xlA1);
        }

        ActiveExcelWorkbook Open(string name, object[][] rows)
        {
            string path = Path.Combine(dir, name);
            // The workbook TestKit writes is moved to a fixed name in the test folder, so the
            // DiffRange paths and the report's sheet names can rely on that name.
            File.Move(TestKit.NewWorkbook("Data", rows), path);
            ActiveExcelWorkbook book = new ActiveExcelWorkbook();
            // The two flags are Excel's UpdateLinks (false) and ReadOnly (true).
            book.Book = InstData.ExcelApp.Workbooks.Open(path, false, true);
            opened.Add(book.Book);
            return book;
        }

        static string Block(object[][] rows)
        {
            // The last column letter is 'A' plus the width minus one, so 2 cells by 3 rows gives
            // "A1:B3", and 12 cells by 35 rows gives "A1:L35". It holds only up to 26 columns.
            return "A1:" + (char)('A' + rows[0].Length - 1) + rows.Length;
        }

        /// <summary>
        /// Shows Progress as Finish does, clicking its Cancel when asked; gives the captions of
        /// the notices it showed. The report workbooks are then in left and right.
        /// </summary>
        string Run(TaskOptions options, bool cancel = false)
        {
            string notices = "";
            using (Progress progress = new Progress(options))
            {
                Timer answer = TestKit.Answer(delegate(Form form)
                {
                    // Progress itself and forms from the Excel interop assembly are left alone.
                    // Any other form counts as a notice: its caption is appended, it is closed,
                    // and the handler returns true.
                    if (form is Progress || form.GetType().Assembly == typeof(Excel.Application).Assembly)
                        return false;
                    notices += form.Text;
                    form.Close();
                    return true;
                });
                // Clicks Progress's CancelButton only when cancel was asked for; otherwise it
                // never acts.
                Timer canceller = TestKit.Answer(delegate(Form form)
                {
                    if (cancel && form is Progress)
                        ((Button)form.CancelButton).PerformClick();
                    return cancel && form is Progress;
                });
                // The canceller is then due at the first message the run lets through.
                System.Threading.Thread.Sleep(150);
                // The timers tick on this thread's message loop while the modal dialog runs, so
                // they can answer forms that the run shows.
                progress.ShowDialog();
                // Stopped before the dialog is disposed, so neither timer acts on forms shown by
                // later code.
                answer.Stop();
                canceller.Stop();
                // Follows Progress.ReportWindow, then Window, then its fields wbLeft, wbRight and
                // app. These are private names, so renaming any of them breaks every test that
                // calls Run.
                object reportWindow = typeof(Progress).GetProperty("ReportWindow", Private).GetValue(progress, null);
                object window = reportWindow.GetType().GetProperty("Window", Private).GetValue(reportWindow, null);
                left = (Excel.Workbook)window.GetType().GetField("wbLeft", Private).GetValue(window);
                right = (Excel.Workbook)window.GetType().GetField("wbRight", Private).GetValue(window);
                // app holds an ExcelInvoke.Application wrapper; Native gives the interop
                // Application, which Dispose later quits.
                report = ((ExcelInvoke.Application)window.GetType().GetField("app", Private).GetValue(window)).Native;
            }
            return notices;
        }

        static Excel.Worksheet Sheet(Excel.Workbook book)
        {
            return (Excel.Worksheet)book.ActiveSheet;
        }

        static Excel.Range Cell(Excel.Workbook book, int row, int column)
        {
            // Excel cells are 1-based, in row, then column order.
            return Sheet(book).Cells[row, column];
        }

        static string Used(Excel.Workbook book)
        {
            // The two false flags make the address relative, for example "A1:B2" rather than
            // "$A$1:$B$2".
            return Sheet(book).UsedRange.get_Address(false, false, Excel.XlReferenceStyle.xlA1, false, null);
        }

        /// <summary>
        /// Turns a #RRGGBB string into the OLE colour number that Interior.Color and Borders.Color
        /// return; "#123456" gives R 0x12 + G 0x34·256 + B 0x56·65536 = 5649426.
        /// </summary>
        static double Ole(string html)
        {
            return System.Drawing.ColorTranslator.ToOle(System.Drawing.ColorTranslator.FromHtml(html));
        }

        [Fact]
        public void RunAlignsLinesByTheirKeysAndLeavesOutIdenticalOnes()
        {
            TaskOptions options = Options(AlignOptions.AlignTarget.Rows, true);
            Open(options,
                new object[][] { new object[] { "a", 1 }, new object[] { "b", 2 }, new object[] { "c", 3 } },
                new object[][] { new object[] { "a", 1 }, new object[] { "x", 9 }, new object[] { "b", 2 }, new object[] { "c", 4 } });
            // A second pair (2,2), so lines are matched on both cells.
            options.AlPairs.PairsList.Add(new AlignPair(2, 2));

            // An empty string means the run showed no notice.
            Assert.Equal("", Run(options));
            // Line x is inserted on the right, line c replaced in its second cell; a and b are left out.
            Assert.Equal("A1:B2", Used(left));
            // Row 1 of the right side holds the inserted x,9. Row 2 holds c,3 on the left and c,4
            // on the right.
            Assert.Equal("x9c3c4", "" + Cell(right, 1, 1).Text + Cell(right, 1, 2).Text + Cell(left, 2, 1).Text +
                Cell(left, 2, 2).Text + Cell(right, 2, 1).Text + Cell(right, 2, 2).Text);
            // The left side is blank opposite the inserted line, yet its cell B1 is still coloured
            // as inserted.
            Assert.Equal("", Cell(left, 1, 1).Text);
            Assert.Equal(Ole(options.ReportOpt.insertedCellMd.bgColor), Cell(left, 1, 2).Interior.Color);
            Assert.Equal(Ole(options.ReportOpt.replacedCellMd.borderColor), Cell(right, 2, 2).Borders.Color);
            // I9 lies outside every range in the report and serves as the unformatted reference,
            // so the unchanged cell c keeps the default border.
            Assert.Equal(Cell(left, 9, 9).Borders.LineStyle, Cell(left, 2, 1).Borders.LineStyle);
        }

        [Fact]
        public void AnAddedLineIsMarkedOnlyAsWideAsItsOwnRange()
        {
            TaskOptions options = Options(AlignOptions.AlignTarget.Rows, false);
            Open(options,
                new object[][] { new object[] { "a", 1, 2 }, new object[] { "b", 3, 4 } },
                new object[][] { new object[] { "a", 1 }, new object[] { "x", 9 }, new object[] { "b", 3 } });

            Run(options);
            // Line x has two cells; the left range's third column has none there.
            Assert.Equal(Ole(options.ReportOpt.insertedCellMd.bgColor), Cell(right, 2, 2).Interior.Color);
            // Right cell C2 keeps the colour of the unformatted I9.
            Assert.Equal(Cell(right, 9, 9).Interior.Color, Cell(right, 2, 3).Interior.Color);
        }

        [Fact]
        public void ReportIsTwoWorkbooksSideBySideWithTheRangesCopiedAndMarked()
        {
            // AlignTarget.None compares the ranges without aligning their lines.
            TaskOptions options = Options(AlignOptions.AlignTarget.None, false);
            Open(options,
                new object[][] { new object[] { "a", 1.5 }, new object[] { "b", 2 }, new object[] { "c", 3 } },
                new object[][] { new object[] { "a", 1.5 }, new object[] { "b", 2 } });
            // Bold and a two-decimal format on the left's B1 show whether the report copies
            // formatting along with values.
            Excel.Range source = ((Excel.Worksheet)InstData.ActiveLeftWorkbook.Book.Worksheets["Data"]).Cells[1, 2];
            source.Font.Bold = true;
            source.NumberFormat = "0.00";

            Run(options);
            Assert.True(report.Visible);
            // The two report windows are placed side by side, left to the left of right.
            Assert.True(left.Windows[1].Left < right.Windows[1].Left);
            // Report sheets are named with the file name in brackets before the source sheet name.
            Assert.Equal("(L.xlsx)Data", Sheet(left).Name);
            Assert.Equal("(R.xlsx)Data", Sheet(right).Name);
            Assert.Equal("A1:B3", Used(left));
            Assert.Equal("1.50", Cell(left, 1, 2).Text);
            Assert.Equal(true, Cell(left, 1, 2).Font.Bold);
            Assert.Equal("c", Cell(left, 3, 1).Text);
            // Line c is missing on the right: its cells are marked deleted on both sides.
            Assert.Equal("", Cell(right, 3, 1).Text);
            Assert.Equal(Ole(options.ReportOpt.deletedCellMd.bgColor), Cell(left, 3, 1).Interior.Color);
            Assert.Equal(Ole(options.ReportOpt.deletedCellMd.bgColor), Cell(right, 3, 2).Interior.Color);
            // An unchanged cell keeps the reference colour of I9.
            Assert.Equal(Cell(left, 9, 9).Interior.Color, Cell(left, 2, 2).Interior.Color);
        }

        [Theory]
        [InlineData(AlignOptions.AlignTarget.Rows, 30)]
        [InlineData(AlignOptions.AlignTarget.Columns, 10)]
        public void TrialWritesNoLinesPastItsLimitAndSaysSo(AlignOptions.AlignTarget target, int limit)
        {
            // 35 lines of 12 cells each, which is more than the trial allows whether lines are
            // rows (30) or columns (10).
            object[][] rows = new object[35][];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new object[] { "r" + i, i, i, i, i, i, i, i, i, i, i, i };
            TaskOptions options = Options(target, false);
            Open(options, rows, rows);

            // The trial limit must be reported as a notice.
            Assert.NotEqual("", Run(options));
            Excel.Range used = Sheet(left).UsedRange;
            // Counts the used block along the lines' direction: rows for Rows, columns for
            // Columns.
            Assert.Equal(limit, target == AlignOptions.AlignTarget.Rows ? used.Rows.Count : used.Columns.Count);
        }

        [Fact]
        public void CancelStopsTheRun()
        {
            object[][] rows = new object[35][];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new object[] { "r" + i, i };
            TaskOptions options = Options(AlignOptions.AlignTarget.Rows, false);
            Open(options, rows, rows);

            Run(options, true);
            // Fewer than the 30 rows a full trial run would write.
            Assert.True(Sheet(left).UsedRange.Rows.Count < 30);
        }

        [Fact]
        public void TaskOptionsComeBackAsSavedOrAsDefaults()
        {
            // With an empty store, Load gives the defaults, whose target is Rows.
            Assert.Equal(AlignOptions.AlignTarget.Rows, TaskOptions.Load().AlOptions.Target);
            TaskOptions options = Options(AlignOptions.AlignTarget.Columns, true);
            options.LeftRange = new DiffRange("L.xlsx", "Data", "R2C2:R9C3", Excel.XlReferenceStyle.xlR1C1);
            options.ReportOpt.deletedCellMd.bgColor = "#123456";
            // Save writes into TaskOptions.StoreDirectory, which lies under the XDG_CONFIG_HOME
            // set in the constructor.
            options.Save();

            TaskOptions loaded = TaskOptions.Load();
            Assert.Equal(AlignOptions.AlignTarget.Columns, loaded.AlOptions.Target);
            Assert.True(loaded.AlOptions.SkipIdenticalWDLines);
            Assert.Equal("R2C2:R9C3", loaded.LeftRange.Range);
            Assert.Equal(Excel.XlReferenceStyle.xlR1C1, loaded.LeftRange.RangeRefStyle);
            Assert.Equal(1, loaded.AlPairs.PairsList[0].Left.Number);
            Assert.Equal(MatchOptions.MatchCellContent.Value, loaded.MatchOpt.MatchContent);
            Assert.Equal("#123456", loaded.ReportOpt.deletedCellMd.bgColor);

            foreach (string file in Directory.GetFiles(TaskOptions.StoreDirectory))
                File.WriteAllText(file, "<TaskOptions><AlOptions>");
            Assert.Equal(AlignOptions.AlignTarget.Rows, TaskOptions.Load().AlOptions.Target);
        }

        [Fact]
        public void PairSignatureChangesWithARangeOrTheTarget()
        {
            TaskOptions options = Options(AlignOptions.AlignTarget.Rows, false);
            options.LeftRange = new DiffRange("L.xlsx", "Data", "A1:B5", Excel.XlReferenceStyle.xlA1);
            options.RightRange = new DiffRange("R.xlsx", "Data", "A1:B5", Excel.XlReferenceStyle.xlA1);
            // The signature must change with a range or the target and return when they return, so
            // equal settings give equal values.
            int signature = options.GetAlignPairsSignature();

            options.RightRange.Range = "A1:B6";
            Assert.NotEqual(signature, options.GetAlignPairsSignature());
            options.RightRange.Range = "A1:B5";
            Assert.Equal(signature, options.GetAlignPairsSignature());
            options.AlOptions.Target = AlignOptions.AlignTarget.Columns;
            Assert.NotEqual(signature, options.GetAlignPairsSignature());
        }

        [Fact]
        public void PairsAreEqualOnlyWithTheSameNumbers()
        {
            // These two pairs have the same CRC32 hash.
            Assert.Equal(new AlignPair(1, 1).GetHashCode(), new AlignPair(55392, 62703).GetHashCode());
            // Equal hashes are not enough: equality compares both line numbers.
            Assert.False(new AlignPair(1, 1).Equals(new AlignPair(55392, 62703)));
            Assert.True(new AlignPair(55392, 62703).Equals(new AlignPair(55392, 62703)));
        }

        [Fact]
        public void ReportPositionWalksLinesAsRowsOrAsColumns()
        {
            string walked = "";
            foreach (AlignOptions.AlignTarget target in new AlignOptions.AlignTarget[] { AlignOptions.AlignTarget.Rows, AlignOptions.AlignTarget.Columns })
            {
                // Each pass starts at 1,1; two StepIt calls move along the line, and NewWDLine
                // starts the next line. Rows gives 1,3 then 2,1, and Columns gives 3,1 then 1,2.
                ReportPosition pos = new ReportPosition(Options(target, false));
                walked += " " + pos.row + "," + pos.column;
                pos.StepIt();
                pos.StepIt();
                walked += " " + pos.row + "," + pos.column;
                pos.NewWDLine();
                walked += " " + pos.row + "," + pos.column;
            }
            Assert.Equal(" 1,1 1,3 2,1 1,1 3,1 1,2", walked);
        }

        [Fact]
        public void CellsSortRowByRowOrColumnByColumn()
        {
            SortedList inRows = new SortedList(), inColumns = new SortedList();
            Hashtable byPlace = new Hashtable();
            // The cells are added out of order, so the lists' order comes only from the CellInRow
            // and CellInColumn comparisons.
            foreach (CellLocation cell in new CellLocation[] { new CellLocation(2, 1), new CellLocation(1, 2), new CellLocation(1, 1), new CellLocation(2, 2) })
            {
                inRows.Add(new CellInRow(cell), null);
                inColumns.Add(new CellInColumn(cell), null);
                // Keyed by a copy, so the later lookup with a fresh CellLocation finds it only
                // through value equality and hashing.
                byPlace.Add(new CellLocation(cell), cell);
            }
            string rows = "", columns = "";
            for (int i = 0; i < inRows.Count; i++)
            {
                rows += " " + ((CellLocation)inRows.GetKey(i)).row + "," + ((CellLocation)inRows.GetKey(i)).column;
                columns += " " + ((CellLocation)inColumns.GetKey(i)).row + "," + ((CellLocation)inColumns.GetKey(i)).column;
            }
            Assert.Equal(" 1,1 1,2 2,1 2,2", rows);
            Assert.Equal(" 1,1 2,1 1,2 2,2", columns);
            // Column order comes first: (1,2) sorts after (2,1) because column 2 follows column 1.
            Assert.True(new CellInColumn(new CellLocation(1, 2)).CompareToEx(new CellLocation(2, 1)) > 0);
            Assert.True(byPlace.ContainsKey(new CellLocation(1, 2)));
        }
    }
}
