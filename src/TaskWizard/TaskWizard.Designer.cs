namespace XlDiffLib.TaskWizard
{
    partial class TaskWizard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskWizard));
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.infoPage1 = new PelriRia.Controls.Wizard.InfoPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.skipFirstStep = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.leftRangeSelector = new XlDiffLib.Wizard.XlRangeSelector();
            this.rightRangeSelector = new XlDiffLib.Wizard.XlRangeSelector();
            this.header1 = new PelriRia.Controls.Wizard.Header();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.xlAlignOptions1 = new XlDiffLib.Wizard.XlAlignOptions();
            this.header2 = new PelriRia.Controls.Wizard.Header();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.xlPairsCreator1 = new XlDiffLib.Wizard.XlPairsCreator();
            this.header3 = new PelriRia.Controls.Wizard.Header();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.xlMatchOptions1 = new XlDiffLib.Wizard.XlMatchOptions();
            this.header4 = new PelriRia.Controls.Wizard.Header();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.xlReportOptions1 = new XlDiffLib.Wizard.XlReportOptions();
            this.header5 = new PelriRia.Controls.Wizard.Header();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.infoPage2 = new PelriRia.Controls.Wizard.InfoPage();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.registrationMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.help = new System.Windows.Forms.ToolStripMenuItem();
            this.about = new System.Windows.Forms.ToolStripMenuItem();
            this.registration = new System.Windows.Forms.ToolStripMenuItem();
            this.license = new System.Windows.Forms.ToolStripMenuItem();
            this.homepage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.infoPage1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.infoPage2.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.registrationMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Controls.Add(this.tabPage4);
            this.tabControl.Controls.Add(this.tabPage5);
            this.tabControl.Controls.Add(this.tabPage6);
            this.tabControl.Controls.Add(this.tabPage7);
            // 
            // FooterPanel
            // 
            resources.ApplyResources(this.FooterPanel, "FooterPanel");
            this.FooterPanel.RegistrationButtonVisible = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.infoPage1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Validated += new System.EventHandler(this.tabPage1_Validated);
            // 
            // infoPage1
            // 
            this.infoPage1.BackColor = System.Drawing.SystemColors.Window;
            this.infoPage1.Controls.Add(this.flowLayoutPanel1);
            this.infoPage1.Controls.Add(this.skipFirstStep);
            resources.ApplyResources(this.infoPage1, "infoPage1");
            this.infoPage1.Image = XlDiffLib.Properties.Resources.compare;
            this.infoPage1.Name = "infoPage1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // skipFirstStep
            // 
            resources.ApplyResources(this.skipFirstStep, "skipFirstStep");
            this.skipFirstStep.Name = "skipFirstStep";
            this.skipFirstStep.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Controls.Add(this.header1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Validating += new System.ComponentModel.CancelEventHandler(this.tabPage2_Validating);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.leftRangeSelector);
            this.panel1.Controls.Add(this.rightRangeSelector);
            this.panel1.Name = "panel1";
            // 
            // leftRangeSelector
            // 
            resources.ApplyResources(this.leftRangeSelector, "leftRangeSelector");
            this.leftRangeSelector.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.leftRangeSelector.MinimumSize = new System.Drawing.Size(445, 80);
            this.leftRangeSelector.Name = "leftRangeSelector";
            this.leftRangeSelector.RangeSide = XlDiffLib.Wizard.XlRangeSelector.RangeSideEnum.Left;
            // 
            // rightRangeSelector
            // 
            resources.ApplyResources(this.rightRangeSelector, "rightRangeSelector");
            this.rightRangeSelector.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.rightRangeSelector.MinimumSize = new System.Drawing.Size(445, 80);
            this.rightRangeSelector.Name = "rightRangeSelector";
            this.rightRangeSelector.RangeSide = XlDiffLib.Wizard.XlRangeSelector.RangeSideEnum.Right;
            // 
            // header1
            // 
            this.header1.BackColor = System.Drawing.SystemColors.Control;
            this.header1.CausesValidation = false;
            resources.ApplyResources(this.header1, "header1");
            this.header1.Image = XlDiffLib.Properties.Resources.top;
            this.header1.Name = "header1";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.xlAlignOptions1);
            this.tabPage3.Controls.Add(this.header2);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // xlAlignOptions1
            // 
            resources.ApplyResources(this.xlAlignOptions1, "xlAlignOptions1");
            this.xlAlignOptions1.Name = "xlAlignOptions1";
            // 
            // header2
            // 
            this.header2.BackColor = System.Drawing.SystemColors.Control;
            this.header2.CausesValidation = false;
            resources.ApplyResources(this.header2, "header2");
            this.header2.Image = XlDiffLib.Properties.Resources.top;
            this.header2.Name = "header2";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.xlPairsCreator1);
            this.tabPage4.Controls.Add(this.header3);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            this.tabPage4.Enter += new System.EventHandler(this.tabPage4_Enter);
            // 
            // xlPairsCreator1
            // 
            resources.ApplyResources(this.xlPairsCreator1, "xlPairsCreator1");
            this.xlPairsCreator1.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.xlPairsCreator1.Name = "xlPairsCreator1";
            this.xlPairsCreator1.Pairs = null;
            // 
            // header3
            // 
            this.header3.BackColor = System.Drawing.SystemColors.Control;
            this.header3.CausesValidation = false;
            resources.ApplyResources(this.header3, "header3");
            this.header3.Image = XlDiffLib.Properties.Resources.top;
            this.header3.Name = "header3";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.xlMatchOptions1);
            this.tabPage5.Controls.Add(this.header4);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // xlMatchOptions1
            // 
            resources.ApplyResources(this.xlMatchOptions1, "xlMatchOptions1");
            this.xlMatchOptions1.MatchContent = XlDiffLib.TaskSettings.MatchOptions.MatchCellContent.Formula;
            this.xlMatchOptions1.Name = "xlMatchOptions1";
            // 
            // header4
            // 
            this.header4.BackColor = System.Drawing.SystemColors.Control;
            this.header4.CausesValidation = false;
            resources.ApplyResources(this.header4, "header4");
            this.header4.Image = XlDiffLib.Properties.Resources.top;
            this.header4.Name = "header4";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.xlReportOptions1);
            this.tabPage6.Controls.Add(this.header5);
            resources.ApplyResources(this.tabPage6, "tabPage6");
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.UseVisualStyleBackColor = true;
            this.tabPage6.Validated += new System.EventHandler(this.tabPage6_Validated);
            this.tabPage6.Enter += new System.EventHandler(this.tabPage6_Enter);
            // 
            // xlReportOptions1
            // 
            resources.ApplyResources(this.xlReportOptions1, "xlReportOptions1");
            this.xlReportOptions1.Name = "xlReportOptions1";
            // 
            // header5
            // 
            this.header5.BackColor = System.Drawing.SystemColors.Control;
            this.header5.CausesValidation = false;
            resources.ApplyResources(this.header5, "header5");
            this.header5.Image = XlDiffLib.Properties.Resources.top;
            this.header5.Name = "header5";
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.infoPage2);
            resources.ApplyResources(this.tabPage7, "tabPage7");
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // infoPage2
            // 
            this.infoPage2.BackColor = System.Drawing.SystemColors.Window;
            this.infoPage2.Controls.Add(this.flowLayoutPanel2);
            resources.ApplyResources(this.infoPage2, "infoPage2");
            this.infoPage2.Image = XlDiffLib.Properties.Resources.compare;
            this.infoPage2.Name = "infoPage2";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // registrationMenuStrip
            // 
            this.registrationMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.help,
            this.about,
            this.registration,
            this.license,
            this.homepage,
            this.toolStripSeparator1,
            this.languageToolStripMenuItem});
            this.registrationMenuStrip.Name = "registrationMenuStrip";
            resources.ApplyResources(this.registrationMenuStrip, "registrationMenuStrip");
            // 
            // help
            // 
            this.help.Image = XlDiffLib.Properties.Resources.help_16;
            this.help.Name = "help";
            resources.ApplyResources(this.help, "help");
            this.help.Click += new System.EventHandler(this.help_Click);
            // 
            // about
            // 
            this.about.Name = "about";
            resources.ApplyResources(this.about, "about");
            this.about.Click += new System.EventHandler(this.about_Click);
            // 
            // registration
            // 
            this.registration.Image = XlDiffLib.Properties.Resources.key_16;
            this.registration.Name = "registration";
            resources.ApplyResources(this.registration, "registration");
            this.registration.Click += new System.EventHandler(this.registration_Click);
            // 
            // license
            // 
            this.license.Image = XlDiffLib.Properties.Resources.license_agreement_16;
            this.license.Name = "license";
            resources.ApplyResources(this.license, "license");
            this.license.Click += new System.EventHandler(this.license_Click);
            // 
            // homepage
            // 
            this.homepage.Image = XlDiffLib.Properties.Resources.web_page_16;
            this.homepage.Name = "homepage";
            resources.ApplyResources(this.homepage, "homepage");
            this.homepage.Click += new System.EventHandler(this.homepage_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.Image = XlDiffLib.Properties.Resources.lang_16;
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // TaskWizard
            // 
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TaskWizard";
            this.Load += new System.EventHandler(this.TaskWizard_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.TaskWizard_HelpButtonClicked);
            this.HelpClick += new PelriRia.TabWizard.HelpRequestHandler(this.TaskWizard_HelpClick);
            this.Controls.SetChildIndex(this.FooterPanel, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.infoPage1.ResumeLayout(false);
            this.infoPage1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            this.infoPage2.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.registrationMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPage1;
        private PelriRia.Controls.Wizard.InfoPage infoPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private PelriRia.Controls.Wizard.Header header1;
        private System.Windows.Forms.Panel panel1;
        private XlDiffLib.Wizard.XlRangeSelector rightRangeSelector;
        private XlDiffLib.Wizard.XlRangeSelector leftRangeSelector;
        private System.Windows.Forms.TabPage tabPage3;
        private PelriRia.Controls.Wizard.Header header2;
        private XlDiffLib.Wizard.XlAlignOptions xlAlignOptions1;
        private System.Windows.Forms.TabPage tabPage4;
        private PelriRia.Controls.Wizard.Header header3;
        private System.Windows.Forms.TabPage tabPage5;
        private PelriRia.Controls.Wizard.Header header4;
        private XlDiffLib.Wizard.XlMatchOptions xlMatchOptions1;
        private System.Windows.Forms.TabPage tabPage6;
        private PelriRia.Controls.Wizard.Header header5;
        private System.Windows.Forms.TabPage tabPage7;
        private PelriRia.Controls.Wizard.InfoPage infoPage2;
        private XlDiffLib.Wizard.XlReportOptions xlReportOptions1;
        private XlDiffLib.Wizard.XlPairsCreator xlPairsCreator1;
        private System.Windows.Forms.CheckBox skipFirstStep;
        private System.Windows.Forms.ContextMenuStrip registrationMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem help;
        private System.Windows.Forms.ToolStripMenuItem about;
        private System.Windows.Forms.ToolStripMenuItem registration;
        private System.Windows.Forms.ToolStripMenuItem license;
        private System.Windows.Forms.ToolStripMenuItem homepage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label label2;
    }
}
