// Stand-in for the maker's PelriRia.Licensing.EndTrialWizard (the maker's library is not to be
// had): shown once the trial period is over.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Controls.Wizard;
using PelriRia.Dialogs;
using PelriRia.TabWizard;

namespace PelriRia.Licensing
{
    /// <summary>
    /// One page telling that the trial is over, with a link to the purchase page; the footer's
    /// registration button opens the Registration dialog.
    /// </summary>
    public class EndTrialWizard : WizardBase
    {
        private TabPage trialOverPage = new TabPage();
        private InfoPage infoPage = new InfoPage();
        private Label message = new Label();
        private LinkLabel purchaseLink = new LinkLabel();

        public EndTrialWizard()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            DefaultLicenseProvider provider = MlLicenseManager.Provider;
            string product = provider == null ? "" : provider.ProductName;
            SuspendLayout();
            message.Name = "message";
            message.Text = string.Format(Lang.Pick(
                "The {0}-day trial period of {1} is over.\r\n\r\nTo go on using the program, buy a licence and register it with the Registration button.",
                "Пробный период {1} ({0} дней) закончился.\r\n\r\nЧтобы продолжить работу с программой, купите лицензию и зарегистрируйте её кнопкой «Регистрация»."),
                MlLicenseManager.TrialPeriod, product);
            message.Dock = DockStyle.Top;
            message.Height = 120;
            message.Padding = new Padding(12, 20, 12, 0);
            purchaseLink.Name = "purchaseLink";
            purchaseLink.Text = Lang.Pick("Buy a licence", "Купить лицензию");
            purchaseLink.AutoSize = true;
            purchaseLink.Location = new Point(InfoPage.ImageStripWidth + 12, 150);
            purchaseLink.Enabled = provider != null && !string.IsNullOrEmpty(provider.PurchasePage);
            purchaseLink.LinkClicked += new LinkLabelLinkClickedEventHandler(purchaseLink_LinkClicked);
            infoPage.Controls.Add(purchaseLink);
            infoPage.Controls.Add(message);
            trialOverPage.Name = "trialOverPage";
            trialOverPage.Text = Lang.Pick("Trial period is over", "Пробный период закончился");
            trialOverPage.Controls.Add(infoPage);
            tabControl.Controls.Add(trialOverPage);
            FooterPanel.Help.Visible = false;
            FooterPanel.Registration.ArrowVisible = false;
            Text = string.Format("{0} - {1}", product, trialOverPage.Text);
            ResumeLayout(false);
        }

        public override void OnRegistrationClick(Button sender)
        {
            using (Registration dialog = new Registration())
                dialog.ShowDialog(this);
            base.OnRegistrationClick(sender);
        }

        void purchaseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(MlLicenseManager.Provider.PurchasePage);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, Text);
            }
        }
    }
}
