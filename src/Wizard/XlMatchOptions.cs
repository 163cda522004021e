/*
 * Wizard page that turns its radio buttons and check boxes into a MatchOptions value and back, for
 * binding through Options. CollectDiffInfo has no control on the page, so it is kept in a field
 * and a value read back carries whatever was set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using XlDiffLib.TaskSettings;

namespace XlDiffLib.Wizard
{
	/// <summary>
	/// The match options page: formulas or values, and whether case, comments and format count.
	/// </summary>
	public class XlMatchOptions : UserControl
	{
		private FlowLayoutPanel flowLayoutPanel1;
		private RadioButton matchFormulas;
		private RadioButton matchValues;
		private CheckBox matchCase;
		private CheckBox matchComment;
		private CheckBox matchFormat;
		private bool collectDiffInfo;

		public XlMatchOptions()
		{
			InstData.RestoreUICulture();
			InitializeComponent();
		}

		[Category("PelriRia")]
		[DefaultValue(null)]
		[Bindable(true)]
		[SettingsBindable(true)]
		public MatchOptions Options
		{
			get
			{
				// In the designer this returns null instead of building options from the controls.
				if (DesignMode)
					return null;
				return new MatchOptions(MatchContent, matchCase.Checked, matchComment.Checked,
					matchFormat.Checked, collectDiffInfo);
			}
			set
			{
				// value must not be null, because its members are read without a check.
				MatchContent = value.MatchContent;
				matchCase.Checked = value.MatchCase;
				matchComment.Checked = value.MatchComment;
				matchFormat.Checked = value.MatchFormat;
				collectDiffInfo = value.CollectDiffInfo;
			}
		}

		[Category("PelriRia")]
		public MatchOptions.MatchCellContent MatchContent
		{
			get
			{
				// The result is Formula unless the Values button is checked.
				return matchValues.Checked ? MatchOptions.MatchCellContent.Value : MatchOptions.MatchCellContent.Formula;
			}
			set
			{
				if (value == MatchOptions.MatchCellContent.Value)
					matchValues.Checked = true;
				else
					matchFormulas.Checked = true;
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XlMatchOptions));
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.matchFormulas = new System.Windows.Forms.RadioButton();
			this.matchValues = new System.Windows.Forms.RadioButton();
			this.matchCase = new System.Windows.Forms.CheckBox();
			this.matchComment = new System.Windows.Forms.CheckBox();
			this.matchFormat = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.matchFormulas);
			this.flowLayoutPanel1.Controls.Add(this.matchValues);
			this.flowLayoutPanel1.Controls.Add(this.matchCase);
			this.flowLayoutPanel1.Controls.Add(this.matchComment);
			this.flowLayoutPanel1.Controls.Add(this.matchFormat);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// matchFormulas
			// 
			resources.ApplyResources(this.matchFormulas, "matchFormulas");
			this.matchFormulas.Checked = true;
			this.matchFormulas.Name = "matchFormulas";
			this.matchFormulas.TabStop = true;
			this.matchFormulas.UseVisualStyleBackColor = true;
			// 
			// matchValues
			// 
			resources.ApplyResources(this.matchValues, "matchValues");
			this.matchValues.Name = "matchValues";
			this.matchValues.UseVisualStyleBackColor = true;
			// 
			// matchCase
			// 
			resources.ApplyResources(this.matchCase, "matchCase");
			this.matchCase.Checked = true;
			this.matchCase.Name = "matchCase";
			this.matchCase.UseVisualStyleBackColor = true;
			// 
			// matchComment
			// 
			resources.ApplyResources(this.matchComment, "matchComment");
			this.matchComment.Name = "matchComment";
			this.matchComment.UseVisualStyleBackColor = true;
			// 
			// matchFormat
			// 
			resources.ApplyResources(this.matchFormat, "matchFormat");
			this.matchFormat.Name = "matchFormat";
			this.matchFormat.UseVisualStyleBackColor = true;
			// 
			// XlMatchOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "XlMatchOptions";
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
