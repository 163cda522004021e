/*
 * Drives the task wizard form through its tab pages the way a user would, finding controls by
 * name, setting range selectors and radio buttons, and pressing buttons. Each test builds a wizard
 * on fresh TaskOptions and moves it to the range page. It then checks which tab is selected, what
 * TaskOptions.Load returns after Finish, or the workbook state held in InstData. Two workbooks,
 * built once for the class, supply the left and right ranges, and dialogs raised during a run are
 * answered through TestKit.Answer.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Xunit;
using XlDiffLib.TaskSettings;
using XlDiffLib.Wizard;
using XlDiffTypes.TaskSettings;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffLib.Tests
{
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets its own
        /// MachineState, released in Dispose.
        /// </summary>
        readonly MachineState machine = new MachineState();
        static readonly string Left = TestKit.NewWorkbook("Data", new object[] { "id", "name" }, new object[] { 1, "one" }, new object[] { 2, "two" });
        /// <summary>
        /// Against Left, the second row's name differs only in case and the third row's id and name
        /// differ, so the two sides are not equal.
        /// </summary>
        static readonly string Right = TestKit.NewWorkbook("Data", new object[] { "id", "name" }, new object[] { 1, "One" }, new object[] { 3, "three" });

        public void Dispose()
        {
            machine.Dispose();
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            // Passing true searches all descendants, and indexing [0] throws when no control has
            // the name, which fails the test.
            return (T)parent.Controls.Find(name, true)[0];
        }

        static string Page(TaskWizard.TaskWizard wizard)
        {
            return Find<TabControl>(wizard, "tabControl").SelectedTab.Name;
        }

        static void Click(TaskWizard.TaskWizard wizard, string button)
        {
            Find<Button>(wizard, button).PerformClick();
            // Lets the messages raised by the click be processed before the test inspects the
            // wizard.
            Application.DoEvents();
        }

        /// <summary>A wizard shown on fresh options, moved on to its range page.</summary>
        static TaskWizard.TaskWizard OpenAtRanges()
        {
            TaskWizard.TaskWizard wizard = new TaskWizard.TaskWizard();
            wizard.taskOptions = new TaskOptions();
            wizard.Show();
            Application.DoEvents();
            // No click is made when the wizard does not open on the first page.
            if (Page(wizard) == "tabPage1")
                Click(wizard, "nextButton");
            return wizard;
        }

        static void SetRanges(TaskWizard.TaskWizard wizard, string leftSheet, string rightSheet)
        {
            // Both sides always use $A$1:$B$3, the header plus two data rows, and only the sheet
            // names vary between callers.
            Find<XlRangeSelector>(wizard, "leftRangeSelector").CurrentRange = new DiffRange(Left, leftSheet, "$A$1:$B$3", Excel.XlReferenceStyle.xlA1);
            Find<XlRangeSelector>(wizard, "rightRangeSelector").CurrentRange = new DiffRange(Right, rightSheet, "$A$1:$B$3", Excel.XlReferenceStyle.xlA1);
        }

        [Fact]
        public void FinishSavesWhatThePagesWereSetTo()
        {
            TaskWizard.TaskWizard wizard = OpenAtRanges();
            // The guard answers any form it is given with false and is stopped in finally.
            System.Windows.Forms.Timer guard = TestKit.Answer(delegate (Form form) { return false; });
            try
            {
                SetRanges(wizard, "Data", "Data");
                // From the range page, Next leads to the alignment choice, then the match choice,
                // then two more pages before Finish.
                Click(wizard, "nextButton");
                Find<RadioButton>(wizard, "DontAling").Checked = true;
                Click(wizard, "nextButton");
                Find<RadioButton>(wizard, "matchValues").Checked = true;
                Click(wizard, "nextButton");
                Click(wizard, "nextButton");
                Click(wizard, "finishButton");

                Assert.Equal(TaskWizard.TaskWizard.WizardResultEnum.OK, wizard.WizardResult);
                TaskOptions saved = TaskOptions.Load();
                Assert.Equal(Right, saved.RightRange.Workbook);
                Assert.Equal("$A$1:$B$3", saved.LeftRange.Range);
                Assert.Equal(AlignOptions.AlignTarget.None, saved.AlOptions.Target);
                Assert.Equal(MatchOptions.MatchCellContent.Value, saved.MatchOpt.MatchContent);
            }
            finally
            {
                // Closing a form removes it from Application.OpenForms, so the loop below walks
                // from the end to keep its indices valid.
                guard.Stop();
                wizard.Dispose();
                // The report windows the comparison opened.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                    Application.OpenForms[i].Close();
            }
        }

        [Fact]
        public void SavedLanguageIsAppliedAtTheNextStart()
        {
            // The restart notice is answered like a user would.
            TestKit.Answer(delegate (Form form) { form.Close(); return true; });
            InstData.ChangeLanguage(new CultureInfo("ru"));
            // The next start reads the settings anew.
            InstData.productSettings = ProductSettings.Load();
            using (TaskWizard.TaskWizard wizard = new TaskWizard.TaskWizard())
            {
                Assert.Equal("Больше не показывать эту страницу", Find<CheckBox>(wizard, "skipFirstStep").Text);
                Assert.Equal("Левый диапазон", Find<XlRangeSelector>(wizard, "leftRangeSelector").RangeName);
            }
        }

        [Theory]
        [InlineData("AlignRows", "tabPage4")]
        [InlineData("DontAling", "tabPage5")]
        public void KeyPairsPageIsSkippedWithoutAlignment(string alignButton, string pageAfterAlign)
        {
            // The key-pairs page follows the alignment page only when rows are aligned, and Back
            // from either next page returns to tabPage3.
            using (TaskWizard.TaskWizard wizard = OpenAtRanges())
            {
                SetRanges(wizard, "Data", "Data");
                Click(wizard, "nextButton");
                Find<RadioButton>(wizard, alignButton).Checked = true;
                Click(wizard, "nextButton");
                Assert.Equal(pageAfterAlign, Page(wizard));
                Click(wizard, "backButton");
                Assert.Equal("tabPage3", Page(wizard));
            }
        }

        [Fact]
        public void ClearingOneSideKeepsTheWorkbookBothSidesShare()
        {
            using (TaskWizard.TaskWizard wizard = OpenAtRanges())
            {
                Find<XlRangeSelector>(wizard, "leftRangeSelector").CurrentRange = new DiffRange(Left, "Data", "$A$1:$B$3", Excel.XlReferenceStyle.xlA1);
                Find<XlRangeSelector>(wizard, "rightRangeSelector").CurrentRange = new DiffRange(Left, "Data", "$A$1:$B$3", Excel.XlReferenceStyle.xlA1);
                // Both selectors name the same workbook path, so InstData holds one object for
                // both sides.
                Assert.Same(InstData.ActiveLeftWorkbook, InstData.ActiveRightWorkbook);

                // Clearing the right side must leave the shared workbook open, which the read of
                // its first sheet's name checks.
                Find<XlRangeSelector>(wizard, "rightRangeSelector").CurrentRange = new DiffRange("", "", "", Excel.XlReferenceStyle.xlA1);
                Assert.Equal("Data", ((Excel.Worksheet)InstData.ActiveLeftWorkbook.Book.Worksheets[1]).Name);
            }
        }

        [Theory]
        [InlineData(false, "", "tabPage2")]
        [InlineData(true, "", "tabPage2")]
        [InlineData(true, "Data", "tabPage3")]
        public void RangePageRefusesAnEmptyPathOrSheet(bool setWorkbooks, string sheet, string pageAfterNext)
        {
            using (TaskWizard.TaskWizard wizard = OpenAtRanges())
            {
                // SetRanges always gives the left side the sheet "Data", so only the right sheet
                // varies between cases.
                if (setWorkbooks)
                    SetRanges(wizard, "Data", sheet);
                Click(wizard, "nextButton");
                // With no workbooks, or with an empty right sheet, Next stays on tabPage2; only
                // with both sheets set does it reach tabPage3.
                Assert.Equal(pageAfterNext, Page(wizard));
            }
        }
    }
}
