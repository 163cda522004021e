using System;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XlDiffLib.Tests
{
    /// <summary>
    /// Shared test helpers: workbooks made on the fly, and modal dialogs answered from the test.
    /// </summary>
    public static class TestKit
    {
        /// <summary>
        /// Writes a one-sheet .xlsx whose rows are the given values (null leaves a cell empty); a
        /// string starting with '=' becomes a formula.
        /// </summary>
        public static string NewWorkbook(string sheetName, params object[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), "xldiff-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (XLWorkbook wb = new XLWorkbook())
            {
                IXLWorksheet ws = wb.Worksheets.Add(sheetName);
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        object v = rows[r][c];
                        if (v == null)
                            continue;
                        string s = v as string;
                        if (s != null && s.StartsWith("="))
                            ws.Cell(r + 1, c + 1).FormulaA1 = s.Substring(1);
                        else
                            ws.Cell(r + 1, c + 1).Value = v;
                    }
                wb.SaveAs(path);
            }
            return path;
        }

        /// <summary>
        /// Calls answer on every form that opens (message boxes included) until it returns true or
        /// the time runs out; answer runs on the UI thread, inside the modal loop that shows the form.
        /// </summary>
        public static Timer Answer(Func<Form, bool> answer, int timeoutMs = 20000)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible && answer(form))
                    {
                        timer.Stop();
                        return;
                    }
                }
                if (DateTime.Now > end)
                {
                    timer.Stop();
                    foreach (Form form in Application.OpenForms)
                        form.Close();
                }
            };
            timer.Start();
            return timer;
        }
    }
}
