/*
 * Shows the about box. The product name and file version come from this assembly's version info,
 * and the licence line is one of three resource strings, picked by the loaded licence: none, trial
 * or registered. Clicking the help link raises RegistrationHelpClick, which the owner handles.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using PelriRia.Licensing;

namespace XlDiffLib.TaskWizard
{
	/// <summary>
	/// The about box: product, version and the state of the licence, with a link to the
	/// registration help.
	/// </summary>
	public class AboutDiff : Form
	{
		private Label productLabel;
		private Label versionLabel;
		private Label copyrightLabel;
		private Label licenseLabel;
		private LinkLabel registrationHelp;
		private Button okButton;

		public event EventHandler RegistrationHelpClick;

		public AboutDiff()
		{
			InstData.RestoreUICulture();
			InitializeComponent();

			FileVersionInfo fi = FileVersionInfo.GetVersionInfo(typeof(AboutDiff).Assembly.Location);
			productLabel.Text = fi.ProductName;
			// The designer text of versionLabel is used as a format string, and its {0} receives
			// the file version.
			versionLabel.Text = String.Format(versionLabel.Text, fi.FileVersion);

			ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDiff));
			MlLicense license = MlLicenseManager.LoadLicense();
			if (license == null)
				licenseLabel.Text = resources.GetString("LicenseNone");
			else if (license.LicenseType == LicenseType.TRIAL)
				licenseLabel.Text = String.Format(resources.GetString("LicenseTrial"),
					license.ActivityDays, MlLicenseManager.TrialPeriod);
			else
				licenseLabel.Text = resources.GetString("LicenseRegistered");
		}

		private void registrationHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// With no handler attached, clicking the link does nothing.
			if (RegistrationHelpClick != null)
				RegistrationHelpClick(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDiff));
			this.productLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.copyrightLabel = new System.Windows.Forms.Label();
			this.licenseLabel = new System.Windows.Forms.Label();
			this.registrationHelp = new System.Windows.Forms.LinkLabel();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// productLabel
			// 
			resources.ApplyResources(this.productLabel, "productLabel");
			this.productLabel.Name = "productLabel";
			// 
			// versionLabel
			// 
			resources.ApplyResources(this.versionLabel, "versionLabel");
			this.versionLabel.Name = "versionLabel";
			// 
			// copyrightLabel
			// 
			resources.ApplyResources(this.copyrightLabel, "copyrightLabel");
			this.copyrightLabel.Name = "copyrightLabel";
			// 
			// licenseLabel
			// 
			resources.ApplyResources(this.licenseLabel, "licenseLabel");
			this.licenseLabel.Name = "licenseLabel";
			// 
			// registrationHelp
			// 
			resources.ApplyResources(this.registrationHelp, "registrationHelp");
			this.registrationHelp.Name = "registrationHelp";
			this.registrationHelp.TabStop = true;
			this.registrationHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.registrationHelp_LinkClicked);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// AboutDiff
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.productLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.copyrightLabel);
			this.Controls.Add(this.licenseLabel);
			this.Controls.Add(this.registrationHelp);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDiff";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
	}
}
