/*
 * Runs a tabbed wizard that edits one TaskOptions object, loaded when the form is created, and
 * then runs the comparison with it. On Load, each page's control is bound to one property of that
 * object, so page edits flow back into it; Finish saves the object and shows a modal Progress
 * dialog built from it. A separate bool in TaskWizardSettings.xml under the store directory
 * decides whether the wizard opens past the intro page; it is written when the first page
 * validates and read on Load. Registration state decides what the registration button and menu
 * offer, and help requests pick a topic from the selected tab's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using XlDiffLib;
using PelriRia.Controls.Wizard;
using System.Xml.Serialization;
using XlDiffLib.Licensing;

namespace XlDiffLib.TaskWizard
{
    public partial class TaskWizard : PelriRia.TabWizard.WizardBase
    {
        public TaskWizard()
        {
            // Runs before InitializeComponent so that any UI culture it sets is already in effect
            // when ApplyResources reads the localized text.
            InstData.RestoreUICulture();
            InitializeComponent();

            // A registered copy gets no registration menu item; the same check is repeated after
            // each registration dialog closes.
            if (Registered())
                registrationMenuStrip.Items.Remove(registration);

            // Each call adds one menu item tagged with its CultureInfo, which the
            // DropDownItemClicked handler reads back.
            AppendLangMenu("en");
            AppendLangMenu("ru");
            languageToolStripMenuItem.DropDownItemClicked +=
                new ToolStripItemClickedEventHandler(languageToolStripMenuItem_DropDownItemClicked);
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so this instance exists before
        /// Load binds to it; every page and Finish share it.
        /// </summary>
        public XlDiffLib.TaskSettings.TaskOptions taskOptions 
            = XlDiffLib.TaskSettings.TaskOptions.Load();

        private void tabPage2_Validating(object sender, CancelEventArgs e)
        {
        }

        private void TaskWizard_Load(object sender, EventArgs e)
        {
            // These bindings use the default update mode of OnValidation, so a control's value is
            // written into taskOptions when that control validates.
            leftRangeSelector.DataBindings.Add(new Binding("CurrentRange", taskOptions, "LeftRange"));
            rightRangeSelector.DataBindings.Add(new Binding("CurrentRange", taskOptions, "RightRange"));

            xlAlignOptions1.DataBindings.Add(new Binding("Options", taskOptions, "AlOptions"));
            xlPairsCreator1.DataBindings.Add(new Binding("Pairs", taskOptions, "AlPairs"));

            xlMatchOptions1.DataBindings.Add(new Binding("Options", taskOptions, "MatchOpt"));

            xlReportOptions1.DataBindings.Add(new Binding("Options", taskOptions, "ReportOpt"));

            // restore settings
            bool restoreSkipDefault = false;
            // Any failure, including a missing file on first run, leaves restoreSkipDefault false,
            // so the wizard starts on the intro page.
            try
            {
                XmlSerializer xmlSkip = new XmlSerializer(typeof(bool));
                using (FileStream stream = new FileStream(
                    XlDiffLib.TaskSettings.TaskOptions.StoreDirectory + "\\TaskWizardSettings.xml",
                    FileMode.Open))
                {
                    restoreSkipDefault = (bool)xmlSkip.Deserialize(stream);

                }
            }
            catch
            {
            }

            skipFirstStep.Checked = restoreSkipDefault;
            // Index 1 is the second tab, the range selection page, so the intro page is skipped.
            if (restoreSkipDefault)
                tabControl.SelectedIndex = 1;
        }

        protected override bool Finish()
        {
            // Options are saved before the progress dialog runs. ShowDialog does not dispose the
            // form on close, so the dialog is disposed here before base.Finish decides the result.
            taskOptions.Save();
            XlDiffLib.Processing.Progress progress = new XlDiffLib.Processing.Progress(taskOptions);
            progress.ShowDialog();
            progress.Dispose();

            return base.Finish();
        }

        private void tabPage4_Enter(object sender, EventArgs e)
        {
            // Pairs are only needed when rows or columns are aligned; otherwise this page
            // is skipped as soon as it is entered.
            if (taskOptions.AlOptions.Target == 
                XlDiffTypes.TaskSettings.AlignOptions.AlignTarget.None)
                SkipPage(sender);
        }

        /// <summary>
        /// Fires when focus leaves the first page. CreateDirectory does nothing if the folder
        /// exists, and FileMode.Create overwrites an older file; any error is swallowed, so the
        /// choice may not persist.
        /// </summary>
        private void tabPage1_Validated(object sender, EventArgs e)
        {
            // save settings
            try
            {
                bool skipDefault = skipFirstStep.Checked;
                XmlSerializer xmlSkip = new XmlSerializer(typeof(bool));
                Directory.CreateDirectory(XlDiffLib.TaskSettings.TaskOptions.StoreDirectory);
                using (FileStream stream = new FileStream(
                    XlDiffLib.TaskSettings.TaskOptions.StoreDirectory + "\\TaskWizardSettings.xml",
                    FileMode.Create))
                {
                    xmlSkip.Serialize(stream, skipDefault);

                }
            }
            catch
            {
            }
        }

        #region Registration

        public override void OnRegistrationClick(Button sender)
        {
            // An unregistered user gets the registration dialog and then a re-check that removes
            // the menu item on success; a registered user gets the about dialog instead. The base
            // handler runs in both cases.
            if (!Registered())
            {
                PelriRia.Dialogs.Registration dlg = new PelriRia.Dialogs.Registration();
                dlg.HelpClick += new EventHandler(dlg_RegistrationHelpClick);
                
                dlg.ShowDialog();

                if ( Registered() )
                    registrationMenuStrip.Items.Remove(registration);
            }
            else
            {
                AboutDiff about = new AboutDiff();
                about.ShowDialog();
            }

            base.OnRegistrationClick(sender);
        }

        public override void OnRegistrationMenuClick(Button sender)
        {
            // Converts the button's parent-relative location to screen coordinates and moves down
            // by its height, so the menu opens just below the button; a button at (10,300) in a
            // parent at screen (200,100), 23 pixels tall, opens the menu at (210,423).
            Point location = sender.Parent.PointToScreen(sender.Location);
            location.Y += sender.Height;
            registrationMenuStrip.Show(location);

            base.OnRegistrationMenuClick(sender);
        }
        #endregion

        #region Language

        void AppendLangMenu(string cultureId)
        {
            System.Globalization.CultureInfo info = new System.Globalization.CultureInfo(cultureId);
            // The item text is the culture's own name for itself, and the CultureInfo is stored in
            // Tag.
            languageToolStripMenuItem.DropDownItems.Add(info.NativeName).Tag = info;
        }

        void languageToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items without a CultureInfo tag are ignored.
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag is System.Globalization.CultureInfo)
                InstData.ChangeLanguage(e.ClickedItem.Tag as System.Globalization.CultureInfo);
        }
        #endregion

        private void help_Click(object sender, EventArgs e)
        {
            // The Help menu item reuses the lookup that picks a topic from the selected tab.
            TaskWizard_HelpClick(this, e);
        }

        private void about_Click(object sender, EventArgs e)
        {
            AboutDiff dlg = new AboutDiff();
            dlg.RegistrationHelpClick += new EventHandler(dlg_RegistrationHelpClick);
            dlg.ShowDialog();
        }
        /// <summary>
        /// Shared by the about and registration dialogs, so both open the same topic.
        /// </summary>
        private void dlg_RegistrationHelpClick(object sender, EventArgs e)
        {
            PelriRia.HTMLHelp.Helper.ShowTopic(this,
                "cse",
                106);
        }
  
        private void registration_Click(object sender, EventArgs e)
        {
            PelriRia.Dialogs.Registration dlg = new PelriRia.Dialogs.Registration();
            dlg.HelpClick += new EventHandler(dlg_RegistrationHelpClick);
            dlg.ShowDialog();

            if (Registered())
                registrationMenuStrip.Items.Remove(registration);

            // Unlike OnRegistrationClick, this path also refreshes the footer registration button.
            UpdateRegistrationButton();
        }

        private void license_Click(object sender, EventArgs e)
        {
            PelriRia.HTMLHelp.Helper.ShowTopic(this,
                "cse",
                102);
        }

        private void homepage_Click(object sender, EventArgs e)
        {
            Process.Start(ProductInfoHelper.Homepage);
        }

        private void TaskWizard_HelpClick(object sender, EventArgs e)
        {
            // Topics are chosen by the tab page's Name string, so renaming a page in the designer
            // moves it into the default case; unknown names get the same topic as the first and
            // last pages.
            string tabName = tabControl.SelectedTab.Name;

            switch (tabName)
            {
                case "tabPage1":
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        101);
                    break;
                case "tabPage2":
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        204);
                    break;
                case "tabPage3":
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        201);
                    break;
                case "tabPage4":
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        205);
                    break;
                case "tabPage5":
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        202);
                    break;
                case "tabPage6":
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        206);
                    break;
                case "tabPage7":
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        101);
                    break;
                default:
                    PelriRia.HTMLHelp.Helper.ShowTopic(this,
                        "cse",
                        101);
                    break;
            }
        }

        private void TaskWizard_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // The title-bar help button goes through the same tab-based lookup.
            TaskWizard_HelpClick(sender, e);
        }

        private void tabPage6_Validated(object sender, EventArgs e)
        {

        }

        private void tabPage6_Enter(object sender, EventArgs e)
        {

        }
    }
}
