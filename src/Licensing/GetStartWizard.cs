/*
 * Extends an inherited start wizard with one extra tab page holding a picture and a label, and
 * adds two labels to an inherited panel. On load, the page is moved to just before the final tab.
 * If an Excel 12 registration is found, the page's text and picture are replaced with alternate
 * resources. The help button opens a fixed help topic.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using XlDiffLib.Properties;

namespace XlDiffLib.Licensing
{
    public class GetStartWizard : PelriRia.TrialWizards.StartWizard
    {
        private IContainer components;
        private Label label7;
        private TabPage programLocation;
        private PelriRia.Controls.Wizard.Header header2;
        private Panel panel5;
        private Label label8;
        private PictureBox pictureBox1;
        private Label limitation2;
        private Label limitation1;

        /// <summary>
        /// Only the designer's component container is released here, and only on an explicit
        /// dispose, before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetStartWizard));
            this.label7 = new System.Windows.Forms.Label();
            this.programLocation = new System.Windows.Forms.TabPage();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.header2 = new PelriRia.Controls.Wizard.Header();
            this.limitation1 = new System.Windows.Forms.Label();
            this.limitation2 = new System.Windows.Forms.Label();
            this.infoPage1.SuspendLayout();
            this.infoPage2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.infoPage3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.selectLangPage.SuspendLayout();
            this.programInfoPage.SuspendLayout();
            this.trialInfoPage.SuspendLayout();
            this.completingPage.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.programLocation.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // infoPage1
            // 
            this.infoPage1.Controls.SetChildIndex(this.label6, 0);
            this.infoPage1.Image = XlDiffLib.Properties.Resources.compare;
            // 
            // infoPage2
            // 
            this.infoPage2.Controls.SetChildIndex(this.panel2, 0);
            this.infoPage2.Image = XlDiffLib.Properties.Resources.compare;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label7);
            // 
            // header1
            // 
            this.header1.Image = XlDiffLib.Properties.Resources.top;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.limitation1);
            this.panel3.Controls.Add(this.limitation2);
            this.panel3.Controls.SetChildIndex(this.limitation2, 0);
            this.panel3.Controls.SetChildIndex(this.limitation1, 0);
            this.panel3.Controls.SetChildIndex(this.label2, 0);
            this.panel3.Controls.SetChildIndex(this.label5, 0);
            // 
            // infoPage3
            // 
            this.infoPage3.Controls.SetChildIndex(this.panel4, 0);
            this.infoPage3.Image = XlDiffLib.Properties.Resources.compare;
            // 
            // trialInfoPage
            // 
            this.trialInfoPage.UseVisualStyleBackColor = true;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.programLocation);
            this.tabControl.Controls.SetChildIndex(this.programLocation, 0);
            this.tabControl.Controls.SetChildIndex(this.completingPage, 0);
            this.tabControl.Controls.SetChildIndex(this.trialInfoPage, 0);
            this.tabControl.Controls.SetChildIndex(this.programInfoPage, 0);
            this.tabControl.Controls.SetChildIndex(this.selectLangPage, 0);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // programLocation
            // 
            this.programLocation.Controls.Add(this.panel5);
            this.programLocation.Controls.Add(this.header2);
            resources.ApplyResources(this.programLocation, "programLocation");
            this.programLocation.Name = "programLocation";
            this.programLocation.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.pictureBox1);
            this.panel5.Controls.Add(this.label8);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = XlDiffLib.Properties.Resources.wtp_2003;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // header2
            // 
            this.header2.BackColor = System.Drawing.SystemColors.Control;
            this.header2.CausesValidation = false;
            resources.ApplyResources(this.header2, "header2");
            this.header2.Image = XlDiffLib.Properties.Resources.top;
            this.header2.Name = "header2";
            // 
            // limitation1
            // 
            resources.ApplyResources(this.limitation1, "limitation1");
            this.limitation1.Name = "limitation1";
            // 
            // limitation2
            // 
            resources.ApplyResources(this.limitation2, "limitation2");
            this.limitation2.Name = "limitation2";
            // 
            // GetStartWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "GetStartWizard";
            this.HelpClick += new PelriRia.TabWizard.HelpRequestHandler(this.GetStartWizard_HelpClick);
            this.Load += new System.EventHandler(this.GetStartWizard_Load);
            this.infoPage1.ResumeLayout(false);
            this.infoPage1.PerformLayout();
            this.infoPage2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.infoPage3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.selectLangPage.ResumeLayout(false);
            this.programInfoPage.ResumeLayout(false);
            this.trialInfoPage.ResumeLayout(false);
            this.completingPage.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.programLocation.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        public GetStartWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This returns true only when the default value of that registry key is a non-empty
        /// string. A missing key yields null and gives false, and any exception, such as access
        /// being denied, also gives false.
        /// </summary>
        private bool Office12()
        {
            try
            {
                string basePath = "HKEY_CLASSES_ROOT\\Excel.Application.12";
                string internalPath = (string)Microsoft.Win32.Registry.GetValue(basePath, null, "");
                if (internalPath != null && internalPath.Length > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private void GetStartWizard_Load(object sender, EventArgs e)
        {
            this.tabControl.TabPages.Remove(this.programLocation);
            // The count is read after the removal, so with 7 pages the insert index is 5, which
            // places the page second to last of the 7.
            this.tabControl.TabPages.Insert(this.tabControl.TabPages.Count - 1, this.programLocation);

            if (Office12())
            {
                this.label8.Text = Resources.WtpExcel2007PelriRia;
                this.pictureBox1.Image = Resources.wtp_2007PelriRia;
            }
        }

        private void GetStartWizard_HelpClick(object sender, EventArgs e)
        {
            PelriRia.HTMLHelp.Helper.ShowTopic(this, "cse", 101);
        }
    }
}
