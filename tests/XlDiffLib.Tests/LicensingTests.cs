/*
 * Drives the add-in's licence check end to end. Each test calls LicenseHelper.InitiazeLicense or a
 * ribbon handler and answers the modal dialogs that appear through TestKit.Answer timers, which
 * poll the open forms while the dialog's own message loop runs. xUnit builds a new instance for
 * each test, so the MachineState field takes a snapshot before the constructor clears the trial,
 * and Dispose restores that snapshot after every test.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PelriRia.Dialogs;
using PelriRia.Licensing;
using Xunit;
using XlDiffLib.Extensibility;
using XlDiffLib.Licensing;

namespace XlDiffLib.Tests
{
    /// <summary>
    /// The licence check as the add-in runs it, from a machine with no trial recorded; the trial
    /// and the language each test found are put back.
    /// </summary>
    public class LicensingTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the trial record is saved before
        /// SetTrialStart(null) removes it.
        /// </summary>
        readonly MachineState machine = new MachineState();

        public LicensingTests()
        {
            MachineState.SetTrialStart(null);
        }

        public void Dispose()
        {
            machine.Dispose();
        }

        /// <summary>
        /// Find searches nested controls and clicks the first match; a missing name throws.
        /// </summary>
        static void Click(Form form, string name)
        {
            ((IButtonControl)form.Controls.Find(name, true)[0]).PerformClick();
        }

        /// <summary>Runs action, clicking the named button of the first form that shows; returns that form.</summary>
        static Form Answered(Action action, string button)
        {
            // Stays null when no form appears during action, which the 20-day case of Job3
            // asserts.
            Form shown = null;
            using (TestKit.Answer(delegate (Form form)
            {
                shown = form;
                // BeginInvoke lets the click run from the form's own modal loop after the tick
                // handler has returned.
                form.BeginInvoke(new MethodInvoker(delegate { Click(form, button); }));
                return true;
            }))
            {
                // The timer is started before action, so its ticks fire inside the modal loop that
                // action opens. Leaving the using disposes the timer once action returns.
                action();
            }
            return shown;
        }

        [Fact]
        public void Job2_FirstRunStartsTheTrialInTheWizardAndALanguageChangeReshowsIt()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            ExcelConnect addIn = new ExcelConnect();
            Form first = null;
            string secondTitle = null;
            bool loaded;
            System.Windows.Forms.Timer second = null;
            using (TestKit.Answer(delegate (Form form)
            {
                if (!(form is GetStartWizard))
                    return false;
                first = form;
                // The wizard shown again after the language change is taken through to Finish.
                second = TestKit.Answer(delegate (Form again)
                {
                    if (again == first || !(again is GetStartWizard))
                        return false;
                    secondTitle = again.Text;
                    again.BeginInvoke(new MethodInvoker(delegate
                    {
                        for (int i = 0; i < 4; i++)
                            Click(again, "nextButton");
                        Click(again, "finishButton");
                    }));
                    return true;
                });
                // Clicked here, not through BeginInvoke, whose call would not keep the UI culture it sets.
                ((RadioButton)form.Controls.Find("russian", true)[0]).PerformClick();
                return true;
            }))
            {
                loaded = LicenseHelper.InitiazeLicense(addIn);
            }
            second.Dispose();

            Assert.True(loaded);
            Assert.Equal("Compare Spreadsheets for Excel - Начало работы", secondTitle);
            MlLicense license = MlLicenseManager.LoadLicense();
            Assert.Equal(LicenseType.TRIAL, license.LicenseType);
            Assert.Equal(0, license.ActivityDays);
            Assert.Equal(20, MlLicenseManager.TrialPeriod);
            Assert.Equal("ru", InstData.productSettings.cultureInfo);
        }

        [Fact]
        public void Job3_AfterTheTrialPeriodTheEndTrialWizardShowsAndTheAddInDoesNotLoad()
        {
            ExcelConnect addIn = new ExcelConnect();
            bool loaded = true;
            // Without a trial the start wizard shows; cancelling it leaves no licence.
            Assert.IsType<GetStartWizard>(Answered(delegate { loaded = LicenseHelper.InitiazeLicense(addIn); }, "cancelButton"));
            Assert.False(loaded);
            Assert.Null(MlLicenseManager.LoadLicense());

            // A trial started 20 days ago is still within the 20-day period: no form shows and the
            // add-in loads. At 21 days the end-of-trial wizard shows instead and loading fails.
            MachineState.SetTrialStart(DateTime.Today.AddDays(-20));
            Assert.Null(Answered(delegate { loaded = LicenseHelper.InitiazeLicense(addIn); }, "cancelButton"));
            Assert.True(loaded);

            MachineState.SetTrialStart(DateTime.Today.AddDays(-21));
            Assert.IsType<EndTrialWizard>(Answered(delegate { loaded = LicenseHelper.InitiazeLicense(addIn); }, "finishButton"));
            Assert.False(loaded);
        }

        [Fact]
        public void Job13_RegistrationFromTheRibbonIsRefusedByTheLicenceServer()
        {
            // The ribbon's handler takes the saved language.
            InstData.productSettings.cultureInfo = "en";
            ExcelConnect addIn = new ExcelConnect();
            MachineState.SetTrialStart(DateTime.Today);
            // A trial started today loads without a dialog, so no answer is needed here.
            LicenseHelper.InitiazeLicense(addIn);

            Form dialog = null;
            string refusal = null;
            using (TestKit.Answer(delegate (Form form)
            {
                if (form is Registration)
                {
                    // The Registration form stays open while the message box shows, so later ticks
                    // must not fill it in and submit it again.
                    if (dialog != null)
                        return false;
                    dialog = form;
                    form.Controls.Find("nameBox", true)[0].Text = "A. User";
                    form.Controls.Find("keyBox", true)[0].Text = "ABCD-EFGH-IJKL-MNOP";
                    form.BeginInvoke(new MethodInvoker(delegate { Click(form, "register"); }));
                    // Returning false keeps the timer polling, so the message box opened by the
                    // register click is caught on a later tick.
                    return false;
                }
                // The licence server's answer, shown over the dialog in Mono's message box.
                refusal = (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                form.Close();
                dialog.BeginInvoke(new MethodInvoker(dialog.Close));
                return true;
            }))
            {
                addIn.OnRegistration(null);
            }

            Assert.NotNull(dialog);
            Assert.Equal("The licence server refused the registration key: it is not valid for this product.", refusal);
            // A refused key leaves the trial licence in place, and the ribbon still offers
            // registration.
            Assert.Equal(LicenseType.TRIAL, MlLicenseManager.LoadLicense().LicenseType);
            Assert.True(addIn.GetRegistrationVisible(null));
        }
    }
}
