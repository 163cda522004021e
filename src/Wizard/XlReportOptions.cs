/*
 * Lays out three ReportCellFormat editors, one each for replaced, deleted and inserted cells. Each
 * editor gets the matching ReportCellModify of the bound ReportOptions to edit, and the matching
 * one from a fresh ReportOptions as its default.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using XlDiffLib.TaskSettings;
using XlDiffLib.TaskWizard;

namespace XlDiffLib.Wizard
{
	/// <summary>
	/// The report options page: how replaced, deleted and inserted cells are marked. The formats
	/// edit the ReportCellModify objects of the bound ReportOptions in place.
	/// </summary>
	public class XlReportOptions : UserControl
	{
		private Label replacedLabel;
		private Label deletedLabel;
		private Label insertedLabel;
		private ReportCellFormat replacedFormat;
		private ReportCellFormat deletedFormat;
		private ReportCellFormat insertedFormat;
		private ReportOptions options;

		public XlReportOptions()
		{
			// Called ahead of InitializeComponent, whose ApplyResources calls look up texts and
			// layout for the thread's current UI culture.
			InstData.RestoreUICulture();
			InitializeComponent();

			// "Restore default" copies the formats a new ReportOptions starts with.
			ReportOptions defaults = new ReportOptions();
			replacedFormat.DefaultCellModify = defaults.replacedCellMd;
			deletedFormat.DefaultCellModify = defaults.deletedCellMd;
			insertedFormat.DefaultCellModify = defaults.insertedCellMd;
			// The setter turns null into a new ReportOptions, so the three editors have objects to
			// edit from the start.
			Options = null;
		}

		[Category("PelriRia")]
		[DefaultValue(null)]
		[Bindable(true)]
		[SettingsBindable(true)]
		public ReportOptions Options
		{
			get
			{
				// In the designer the getter gives null, which equals DefaultValue(null), so no
				// options object is written into the designer code.
				if (DesignMode)
					return null;
				return options;
			}
			set
			{
				options = (value == null) ? new ReportOptions() : value;
				replacedFormat.CellModify = options.replacedCellMd;
				deletedFormat.CellModify = options.deletedCellMd;
				insertedFormat.CellModify = options.insertedCellMd;
				// Passing true repaints the child controls as well, so each editor shows the
				// formats it was just given.
				Invalidate(true);
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XlReportOptions));
			this.replacedLabel = new System.Windows.Forms.Label();
			this.deletedLabel = new System.Windows.Forms.Label();
			this.insertedLabel = new System.Windows.Forms.Label();
			this.replacedFormat = new XlDiffLib.TaskWizard.ReportCellFormat();
			this.deletedFormat = new XlDiffLib.TaskWizard.ReportCellFormat();
			this.insertedFormat = new XlDiffLib.TaskWizard.ReportCellFormat();
			this.SuspendLayout();
			// 
			// replacedLabel
			// 
			resources.ApplyResources(this.replacedLabel, "replacedLabel");
			this.replacedLabel.Name = "replacedLabel";
			// 
			// replacedFormat
			// 
			resources.ApplyResources(this.replacedFormat, "replacedFormat");
			this.replacedFormat.Name = "replacedFormat";
			// 
			// deletedLabel
			// 
			resources.ApplyResources(this.deletedLabel, "deletedLabel");
			this.deletedLabel.Name = "deletedLabel";
			// 
			// deletedFormat
			// 
			resources.ApplyResources(this.deletedFormat, "deletedFormat");
			this.deletedFormat.Name = "deletedFormat";
			// 
			// insertedLabel
			// 
			resources.ApplyResources(this.insertedLabel, "insertedLabel");
			this.insertedLabel.Name = "insertedLabel";
			// 
			// insertedFormat
			// 
			resources.ApplyResources(this.insertedFormat, "insertedFormat");
			this.insertedFormat.Name = "insertedFormat";
			// 
			// XlReportOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.replacedLabel);
			this.Controls.Add(this.replacedFormat);
			this.Controls.Add(this.deletedLabel);
			this.Controls.Add(this.deletedFormat);
			this.Controls.Add(this.insertedLabel);
			this.Controls.Add(this.insertedFormat);
			this.Name = "XlReportOptions";
			this.ResumeLayout(false);
		}
	}
}
