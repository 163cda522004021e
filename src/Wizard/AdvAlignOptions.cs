/*
 * Dialog for the advanced align choices. AdvAlignMethod maps the four radio buttons to an
 * AlignMethod value and back, and AdvAlignCells mirrors the check box.
 */
using System;
using System.Windows.Forms;
using XlDiffTypes.TaskSettings;

namespace XlDiffLib.Wizard
{
	/// <summary>
	/// Advanced align options: the line align method and whether cells are aligned inside lines.
	/// </summary>
	public class AdvAlignOptions : Form
	{
		private GroupBox methodGroup;
		private RadioButton methodWinDiff;
		private RadioButton methodFast;
		private RadioButton methodMedium;
		private RadioButton methodSlow;
		private CheckBox alignCells;
		private Button okButton;
		private Button cancelButton;

		public AdvAlignOptions()
		{
			InstData.RestoreUICulture();
			InitializeComponent();
		}

		public AlignOptions.AlignMethod AdvAlignMethod
		{
			get
			{
				if (methodFast.Checked)
					return AlignOptions.AlignMethod.Fast;
				if (methodMedium.Checked)
					return AlignOptions.AlignMethod.Medium;
				if (methodSlow.Checked)
					return AlignOptions.AlignMethod.Slow;
				// When none of the other three buttons is checked, the result is WinDiff, which is
				// also the button checked by the designer.
				return AlignOptions.AlignMethod.WinDiff;
			}
			set
			{
				switch (value)
				{
					case AlignOptions.AlignMethod.Fast: methodFast.Checked = true; break;
					case AlignOptions.AlignMethod.Medium: methodMedium.Checked = true; break;
					case AlignOptions.AlignMethod.Slow: methodSlow.Checked = true; break;
					// Any value other than Fast, Medium or Slow selects WinDiff. Checking one
					// radio button in the group clears the others.
					default: methodWinDiff.Checked = true; break;
				}
			}
		}

		public bool AdvAlignCells
		{
			get { return alignCells.Checked; }
			set { alignCells.Checked = value; }
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvAlignOptions));
			this.methodGroup = new System.Windows.Forms.GroupBox();
			this.methodWinDiff = new System.Windows.Forms.RadioButton();
			this.methodFast = new System.Windows.Forms.RadioButton();
			this.methodMedium = new System.Windows.Forms.RadioButton();
			this.methodSlow = new System.Windows.Forms.RadioButton();
			this.alignCells = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.methodGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// methodGroup
			// 
			resources.ApplyResources(this.methodGroup, "methodGroup");
			this.methodGroup.Controls.Add(this.methodWinDiff);
			this.methodGroup.Controls.Add(this.methodFast);
			this.methodGroup.Controls.Add(this.methodMedium);
			this.methodGroup.Controls.Add(this.methodSlow);
			this.methodGroup.Name = "methodGroup";
			this.methodGroup.TabStop = false;
			// 
			// methodWinDiff
			// 
			resources.ApplyResources(this.methodWinDiff, "methodWinDiff");
			this.methodWinDiff.Checked = true;
			this.methodWinDiff.Name = "methodWinDiff";
			this.methodWinDiff.TabStop = true;
			this.methodWinDiff.UseVisualStyleBackColor = true;
			// 
			// methodFast
			// 
			resources.ApplyResources(this.methodFast, "methodFast");
			this.methodFast.Name = "methodFast";
			this.methodFast.UseVisualStyleBackColor = true;
			// 
			// methodMedium
			// 
			resources.ApplyResources(this.methodMedium, "methodMedium");
			this.methodMedium.Name = "methodMedium";
			this.methodMedium.UseVisualStyleBackColor = true;
			// 
			// methodSlow
			// 
			resources.ApplyResources(this.methodSlow, "methodSlow");
			this.methodSlow.Name = "methodSlow";
			this.methodSlow.UseVisualStyleBackColor = true;
			// 
			// alignCells
			// 
			resources.ApplyResources(this.alignCells, "alignCells");
			this.alignCells.Name = "alignCells";
			this.alignCells.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// AdvAlignOptions
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.methodGroup);
			this.Controls.Add(this.alignCells);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvAlignOptions";
			this.ShowInTaskbar = false;
			this.methodGroup.ResumeLayout(false);
			this.methodGroup.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
