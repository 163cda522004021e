/*
 * Modal notice with a localized message and one OK button. ShowNotify shows it above other windows
 * and disposes the form once the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace XlDiffLib.Wizard
{
	/// <summary>
	/// Tells the user that the chosen range was reduced to the sheet's used range.
	/// </summary>
	public class DecreaseRangeNotify : Form
	{
		private Label message;
		private Button okButton;

		public DecreaseRangeNotify()
		{
			InstData.RestoreUICulture();
			InitializeComponent();
		}

		public static void ShowNotify()
		{
			using (DecreaseRangeNotify notify = new DecreaseRangeNotify())
				notify.ShowDialog();
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DecreaseRangeNotify));
			this.message = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// message
			// 
			resources.ApplyResources(this.message, "message");
			this.message.Name = "message";
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// DecreaseRangeNotify
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.message);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DecreaseRangeNotify";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
	}
}
