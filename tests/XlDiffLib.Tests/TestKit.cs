using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.Win32;
using PelriRia.Licensing;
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

    /// <summary>
    /// What a test may change on the machine, kept as found: the trial record, the language, and the
    /// settings folder, pointed at a temporary one meanwhile. Dispose puts it all back.
    /// </summary>
    public class MachineState : IDisposable
    {
        /// <summary>The trial record's value: named after the product GUID, holding the start date.</summary>
        const string TrialValue = "{4E03BEA2-6CAE-486D-81A6-1BA9A898B0C6}";
        readonly SavedValue trial = new SavedValue(MlLicenseManager.KeyPath, TrialValue);
        readonly SavedValue language = new SavedValue(@"Software\PelriRia Ltd\Compare Spreadsheets for Excel\ProductSettings", "Language");
        readonly string cultureInfo = XlDiffLib.InstData.productSettings.cultureInfo;
        readonly CultureInfo uiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly string dir = Path.Combine(Path.GetTempPath(), "xldiff-" + Guid.NewGuid().ToString("N"));

        public MachineState()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        /// <summary>Writes the trial record as the start wizard would have on that day; null removes it.</summary>
        public static void SetTrialStart(DateTime? start)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(MlLicenseManager.KeyPath))
            {
                if (start == null)
                    key.DeleteValue(TrialValue, false);
                else
                    key.SetValue(TrialValue, start.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
        }

        public void Dispose()
        {
            trial.PutBack();
            language.PutBack();
            XlDiffLib.InstData.productSettings.cultureInfo = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = uiCulture;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            Directory.Delete(dir, true);
        }

        /// <summary>A registry value of the current user as found, and the outermost key of its path that was missing.</summary>
        class SavedValue
        {
            readonly string keyPath, name, missingKey;
            readonly object value;

            public SavedValue(string keyPath, string name)
            {
                this.keyPath = keyPath;
                this.name = name;
                string path = null;
                foreach (string part in keyPath.Split('\\'))
                {
                    path = path == null ? part : path + "\\" + part;
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
                    {
                        if (key == null)
                        {
                            missingKey = path;
                            return;
                        }
                        if (path == keyPath)
                            value = key.GetValue(name);
                    }
                }
            }

            public void PutBack()
            {
                if (missingKey != null)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(missingKey, false);
                    return;
                }
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                {
                    if (value == null)
                        key.DeleteValue(name, false);
                    else
                        key.SetValue(name, value);
                }
            }
        }
    }
}
