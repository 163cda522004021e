// Stand-in for the maker's PelriRia.TrialWizards.StartWizard (the maker's library is not to be
// had): the get-started wizard of a product without a licence, the one place a trial starts.
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PelriRia.Controls.Wizard;
using PelriRia.Licensing;
using PelriRia.TabWizard;

namespace PelriRia.TrialWizards
{
    /// <summary>
    /// Pages: selectLangPage (infoPage1: label6 and the English / Russian choice), programInfoPage
    /// (infoPage2 holding panel2), trialInfoPage (header1 over panel3 with label2 and label5) and
    /// completingPage (infoPage3 holding panel4). Choosing the other language sets the thread's
    /// UI culture and languageChanged and closes, so the caller shows the wizard again in that
    /// language; Finish starts the trial.
    /// </summary>
    public class StartWizard : WizardBase
    {
        public bool languageChanged;

        protected TabPage selectLangPage;
        protected TabPage programInfoPage;
        protected TabPage trialInfoPage;
        protected TabPage completingPage;
        protected InfoPage infoPage1;
        protected InfoPage infoPage2;
        protected InfoPage infoPage3;
        protected Label label6;
        protected Label label2;
        protected Label label5;
        protected Panel panel2;
        protected Panel panel3;
        protected Panel panel4;
        protected Header header1;
        private RadioButton english;
        private RadioButton russian;

        public StartWizard()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            DefaultLicenseProvider provider = MlLicenseManager.Provider;
            string product = provider == null ? "" : provider.ProductName;
            int days = MlLicenseManager.TrialPeriod;
            int left = InfoPage.ImageStripWidth + 16;

            selectLangPage = NewPage("selectLangPage", Lang.Pick("Welcome", "Добро пожаловать"));
            programInfoPage = NewPage("programInfoPage", Lang.Pick("The program", "О программе"));
            trialInfoPage = NewPage("trialInfoPage", Lang.Pick("Trial period", "Пробный период"));
            completingPage = NewPage("completingPage", Lang.Pick("Completing", "Завершение"));
            infoPage1 = new InfoPage();
            infoPage2 = new InfoPage();
            infoPage3 = new InfoPage();
            label6 = new Label();
            label2 = new Label();
            label5 = new Label();
            panel2 = new Panel();
            panel3 = new Panel();
            panel4 = new Panel();
            header1 = new Header();
            english = new RadioButton();
            russian = new RadioButton();
            SuspendLayout();

            label6.Name = "label6";
            label6.Text = string.Format(Lang.Pick(
                "Welcome to {0}!\r\n\r\nThis wizard starts your free {1}-day trial.\r\n\r\nChoose the language of the program:",
                "Добро пожаловать в {0}!\r\n\r\nЭтот мастер начнёт бесплатный пробный период на {1} дней.\r\n\r\nВыберите язык программы:"),
                product, days);
            label6.SetBounds(left, 16, 300, 120);
            english.Name = "english";
            english.Text = "English";
            english.SetBounds(left + 16, 140, 200, 22);
            russian.Name = "russian";
            russian.Text = "Русский";
            russian.SetBounds(left + 16, 166, 200, 22);
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru")
                russian.Checked = true;
            else
                english.Checked = true;
            english.CheckedChanged += new EventHandler(language_CheckedChanged);
            russian.CheckedChanged += new EventHandler(language_CheckedChanged);
            infoPage1.Name = "infoPage1";
            infoPage1.Controls.Add(label6);
            infoPage1.Controls.Add(english);
            infoPage1.Controls.Add(russian);
            selectLangPage.Controls.Add(infoPage1);

            panel2.Name = "panel2";
            panel2.Dock = DockStyle.Fill;
            panel2.Padding = new Padding(16);
            infoPage2.Name = "infoPage2";
            infoPage2.Controls.Add(panel2);
            programInfoPage.Controls.Add(infoPage2);

            header1.Name = "header1";
            header1.CausesValidation = false;
            header1.Text = Lang.Pick("Trial period", "Пробный период");
            header1.Description = Lang.Pick("What the trial version allows", "Возможности пробной версии");
            label2.Name = "label2";
            label2.Text = string.Format(Lang.Pick(
                "You may use the program free of charge for {0} days.",
                "Вы можете бесплатно пользоваться программой {0} дней."), days);
            label2.SetBounds(16, 16, 440, 34);
            label5.Name = "label5";
            label5.Text = Lang.Pick("The trial version has these limitations:", "Ограничения пробной версии:");
            label5.SetBounds(16, 56, 440, 20);
            panel3.Name = "panel3";
            panel3.Dock = DockStyle.Fill;
            panel3.Controls.Add(label2);
            panel3.Controls.Add(label5);
            trialInfoPage.Controls.Add(panel3);
            trialInfoPage.Controls.Add(header1);

            Label title = new Label();
            title.Text = string.Format(Lang.Pick("Ready to start the {0}-day trial", "Всё готово к началу пробного периода ({0} дней)"), days);
            title.Font = new Font(Font.FontFamily, 11f, FontStyle.Bold);
            title.SetBounds(16, 16, 300, 44);
            Label finish = new Label();
            finish.Text = Lang.Pick("Click Finish to start the trial period.", "Нажмите «Готово», чтобы начать пробный период.");
            finish.SetBounds(16, 70, 300, 40);
            panel4.Name = "panel4";
            panel4.Dock = DockStyle.Fill;
            panel4.Controls.Add(title);
            panel4.Controls.Add(finish);
            infoPage3.Name = "infoPage3";
            infoPage3.Controls.Add(panel4);
            completingPage.Controls.Add(infoPage3);

            tabControl.Controls.Add(selectLangPage);
            tabControl.Controls.Add(programInfoPage);
            tabControl.Controls.Add(trialInfoPage);
            tabControl.Controls.Add(completingPage);
            FooterPanel.RegistrationButtonVisible = false;
            Text = product;
            ResumeLayout(false);
        }

        static TabPage NewPage(string name, string text)
        {
            TabPage page = new TabPage(text);
            page.Name = name;
            return page;
        }

        void language_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            if (!button.Checked)
                return;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(button == russian ? "ru" : "en");
            languageChanged = true;
            Close();
        }

        /// <summary>Starts the trial today.</summary>
        protected override bool Finish()
        {
            MlLicenseManager.StartTrial();
            return base.Finish();
        }
    }
}
