/*
 * Hosts a spreadsheet diff control in a window and connects the toolbar to it. Toggle buttons and
 * the public properties forward their state to the control. Navigation buttons call the control's
 * go-to methods, and FinalizeReport copies its difference count into the status bar. Window
 * placement is restored on Load and saved on FormClosing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using PelriRia.HTMLHelp;

namespace XlDiffLib.Reporting
{
	/// <summary>
	/// Summary description for DiffWindow.
	/// </summary>
	public class DiffWindow : System.Windows.Forms.Form
	{

		public WebExcel webExcel;
		private System.ComponentModel.IContainer components;
		private ToolStripButton walkByRows;

		private StatusStrip statusStrip;
		private ToolStrip toolStrip;
		private ToolStripButton synchronizeViews;
		private ToolStripButton synchonizeSelections;
		private ToolStripButton toggleOrientation;
		private ToolStripButton gotoPrevDiff;
		private ToolStripButton gotoNextDiff;
		private ToolStripButton gotoFirstDiff;
		private ToolStripButton gotoLastDiff;
		private ToolStripButton compareCells;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ToolStripStatusLabel diffCount;
        private ToolStripButton walkByColumns;
        private ToolStripButton toolStripButtonHelp;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;

		/// <summary>
		/// Keeps the row and column walk buttons exclusive, since only walkByRows.Checked is read
		/// when stepping through differences.
		/// </summary>
		public bool WalkByRows
		{
			get{ return walkByRows.Checked; }
			set{ walkByRows.Checked = value; walkByColumns.Checked = !value; }
		}

		/// <summary>
		/// The setter changes Checked, which raises CheckedChanged and forwards the value to
		/// webExcel only when it actually changes.
		/// </summary>
		public bool SynchronizeViews
		{
			get{ return synchronizeViews.Checked; }
			set{ synchronizeViews.Checked = value; }
		}

		public bool SynchonizeSelections
		{
			get { return synchonizeSelections.Checked; }
			set	{ synchonizeSelections.Checked = value; }
		}

        public bool CellComparePanelVisible
        {
            get { return compareCells.Checked; }
            set { compareCells.Checked = value; }
        }

		/// <summary>
		/// Reads the orientation from the control's split container but writes it through
		/// ChangeOrientation.
		/// </summary>
		public System.Windows.Forms.Orientation splitOrientation
		{
			get{ return webExcel.splitContainer.Orientation; }
			set{ webExcel.ChangeOrientation(value); }
		}

		public DiffWindow()
		{
			// Must run before InitializeComponent, because ApplyResources picks localized text and
			// layout from the current UI culture.
			InstData.RestoreUICulture();
			
			// Required for Windows Form Designer support
			InitializeComponent();

			webExcel = new WebExcel11();

			// The control is created after InitializeComponent, so it is added here rather than by
			// the designer.
			PutDiffControl(webExcel);
		}
		private void PutDiffControl(WebExcel control)
		{
			// 
			// reportControl
			// 
			control.Dock = System.Windows.Forms.DockStyle.Fill;
			control.Location = new System.Drawing.Point(0, 49);
			control.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			control.Name = "ReportControl";
			control.Size = new System.Drawing.Size(1065, 495);
			control.TabIndex = 0;
			this.Controls.Add(control);
			// Index 0 puts the control first in z-order, so it docks last and Fill takes only the
			// space left by the toolbar and status bar.
			this.Controls.SetChildIndex(control, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void synchronizeViews_CheckedChanged(object sender, System.EventArgs e)
		{
			webExcel.SyncViews = synchronizeViews.Checked;
		}

		private void synchonizeSelections_CheckedChanged(object sender, System.EventArgs e)
		{
			webExcel.SyncSelections = synchonizeSelections.Checked;
		}

		private void toggleOrientation_Click(object sender, System.EventArgs e)
		{
			webExcel.ToggleOrientation();
		}

		private void gotoFirstDiff_Click(object sender, System.EventArgs e)
		{
			webExcel.GotoFirstDiff();
		}

		private void gotoPrevDiff_Click(object sender, System.EventArgs e)
		{
			// Only previous and next depend on walk direction; first and last do not.
			webExcel.GotoPrevDiff(walkByRows.Checked);
		}

		private void gotoNextDiff_Click(object sender, System.EventArgs e)
		{
			webExcel.GotoNextDiff(walkByRows.Checked);
		}

		private void gotoLastDiff_Click(object sender, System.EventArgs e)
		{
			webExcel.GotoLastDiff();
		}

		private void toolStrip_VisibleChanged(object sender, System.EventArgs e)
		{
			// The buttons are refreshed only when the strip becomes visible, so a later change to
			// Identical is not shown until then.
			if (!toolStrip.Visible) return;

			gotoFirstDiff.Enabled = !webExcel.Identical;
			gotoPrevDiff.Enabled = !webExcel.Identical;
			gotoNextDiff.Enabled = !webExcel.Identical;
			gotoLastDiff.Enabled = !webExcel.Identical;
		}

		private void DiffWindow_Load(object sender, System.EventArgs e)
		{
			DiffWindowPlacement.Load(this);
		}

		private void DiffWindow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			DiffWindowPlacement.Save(this);
		}

		private void compareCells_Click(object sender, System.EventArgs e)
		{

		}

		private void compareCells_CheckedChanged(object sender, System.EventArgs e)
		{
			webExcel.CellComparePanelVisible = compareCells.Checked;
		}

		public void FinalizeReport()
		{
			// The label is updated only when DiffCount is above zero; with no differences it keeps
			// its resource text.
			webExcel.FinalizeReport();
			if(webExcel.DiffCount > 0)
			{
				diffCount.Text = webExcel.DiffCount.ToString();
			}

		}

		/// <summary>
		/// CheckOnClick has already flipped walkByRows before Click fires, so clicking a checked
		/// rows button unchecks it and checks columns.
		/// </summary>
		private void walkByRows_Click(object sender, System.EventArgs e)
		{
			walkByColumns.Checked = !walkByRows.Checked;
		}

		private void walkByColumns_Click(object sender, System.EventArgs e)
		{
			walkByRows.Checked = !walkByColumns.Checked;
		}

        private void toolStripButton1_Click(object sender, System.EventArgs e)
        {
            PelriRia.HTMLHelp.Helper.ShowTopic(this, "cse", 211);
        }

        private void DiffWindow_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PelriRia.HTMLHelp.Helper.ShowTopic(this, "cse", 211);
            // Cancelling stops the form from entering its default context-help mode after the
            // topic is shown.
            e.Cancel = true;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiffWindow));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.diffCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.gotoFirstDiff = new System.Windows.Forms.ToolStripButton();
            this.gotoPrevDiff = new System.Windows.Forms.ToolStripButton();
            this.gotoNextDiff = new System.Windows.Forms.ToolStripButton();
            this.gotoLastDiff = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.walkByRows = new System.Windows.Forms.ToolStripButton();
            this.walkByColumns = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.synchronizeViews = new System.Windows.Forms.ToolStripButton();
            this.synchonizeSelections = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.compareCells = new System.Windows.Forms.ToolStripButton();
            this.toggleOrientation = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.statusStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.AccessibleDescription = null;
            this.statusStrip.AccessibleName = null;
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.BackgroundImage = null;
            this.statusStrip.Font = null;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.diffCount});
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AccessibleDescription = null;
            this.toolStripStatusLabel1.AccessibleName = null;
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.BackgroundImage = null;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // diffCount
            // 
            this.diffCount.AccessibleDescription = null;
            this.diffCount.AccessibleName = null;
            resources.ApplyResources(this.diffCount, "diffCount");
            this.diffCount.BackgroundImage = null;
            this.diffCount.Name = "diffCount";
            // 
            // toolStrip
            // 
            this.toolStrip.AccessibleDescription = null;
            this.toolStrip.AccessibleName = null;
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackgroundImage = null;
            this.toolStrip.Font = null;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gotoFirstDiff,
            this.gotoPrevDiff,
            this.gotoNextDiff,
            this.gotoLastDiff,
            this.toolStripSeparator3,
            this.walkByRows,
            this.walkByColumns,
            this.toolStripSeparator1,
            this.synchronizeViews,
            this.synchonizeSelections,
            this.toolStripSeparator2,
            this.compareCells,
            this.toggleOrientation,
            this.toolStripSeparator4,
            this.toolStripButtonHelp});
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.VisibleChanged += new System.EventHandler(this.toolStrip_VisibleChanged);
            // 
            // gotoFirstDiff
            // 
            this.gotoFirstDiff.AccessibleDescription = null;
            this.gotoFirstDiff.AccessibleName = null;
            resources.ApplyResources(this.gotoFirstDiff, "gotoFirstDiff");
            this.gotoFirstDiff.BackgroundImage = null;
            this.gotoFirstDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gotoFirstDiff.Name = "gotoFirstDiff";
            this.gotoFirstDiff.Click += new System.EventHandler(this.gotoFirstDiff_Click);
            // 
            // gotoPrevDiff
            // 
            this.gotoPrevDiff.AccessibleDescription = null;
            this.gotoPrevDiff.AccessibleName = null;
            resources.ApplyResources(this.gotoPrevDiff, "gotoPrevDiff");
            this.gotoPrevDiff.BackgroundImage = null;
            this.gotoPrevDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gotoPrevDiff.Name = "gotoPrevDiff";
            this.gotoPrevDiff.Click += new System.EventHandler(this.gotoPrevDiff_Click);
            // 
            // gotoNextDiff
            // 
            this.gotoNextDiff.AccessibleDescription = null;
            this.gotoNextDiff.AccessibleName = null;
            resources.ApplyResources(this.gotoNextDiff, "gotoNextDiff");
            this.gotoNextDiff.BackgroundImage = null;
            this.gotoNextDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gotoNextDiff.Name = "gotoNextDiff";
            this.gotoNextDiff.Click += new System.EventHandler(this.gotoNextDiff_Click);
            // 
            // gotoLastDiff
            // 
            this.gotoLastDiff.AccessibleDescription = null;
            this.gotoLastDiff.AccessibleName = null;
            resources.ApplyResources(this.gotoLastDiff, "gotoLastDiff");
            this.gotoLastDiff.BackgroundImage = null;
            this.gotoLastDiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gotoLastDiff.Name = "gotoLastDiff";
            this.gotoLastDiff.Click += new System.EventHandler(this.gotoLastDiff_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // walkByRows
            // 
            this.walkByRows.AccessibleDescription = null;
            this.walkByRows.AccessibleName = null;
            resources.ApplyResources(this.walkByRows, "walkByRows");
            this.walkByRows.BackgroundImage = null;
            this.walkByRows.Checked = true;
            this.walkByRows.CheckOnClick = true;
            this.walkByRows.CheckState = System.Windows.Forms.CheckState.Checked;
            this.walkByRows.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.walkByRows.Name = "walkByRows";
            this.walkByRows.Click += new System.EventHandler(this.walkByRows_Click);
            // 
            // walkByColumns
            // 
            this.walkByColumns.AccessibleDescription = null;
            this.walkByColumns.AccessibleName = null;
            resources.ApplyResources(this.walkByColumns, "walkByColumns");
            this.walkByColumns.BackgroundImage = null;
            this.walkByColumns.CheckOnClick = true;
            this.walkByColumns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.walkByColumns.Name = "walkByColumns";
            this.walkByColumns.Click += new System.EventHandler(this.walkByColumns_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // synchronizeViews
            // 
            this.synchronizeViews.AccessibleDescription = null;
            this.synchronizeViews.AccessibleName = null;
            resources.ApplyResources(this.synchronizeViews, "synchronizeViews");
            this.synchronizeViews.BackgroundImage = null;
            this.synchronizeViews.Checked = true;
            this.synchronizeViews.CheckOnClick = true;
            this.synchronizeViews.CheckState = System.Windows.Forms.CheckState.Checked;
            this.synchronizeViews.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.synchronizeViews.Name = "synchronizeViews";
            this.synchronizeViews.CheckedChanged += new System.EventHandler(this.synchronizeViews_CheckedChanged);
            // 
            // synchonizeSelections
            // 
            this.synchonizeSelections.AccessibleDescription = null;
            this.synchonizeSelections.AccessibleName = null;
            resources.ApplyResources(this.synchonizeSelections, "synchonizeSelections");
            this.synchonizeSelections.BackgroundImage = null;
            this.synchonizeSelections.Checked = true;
            this.synchonizeSelections.CheckOnClick = true;
            this.synchonizeSelections.CheckState = System.Windows.Forms.CheckState.Checked;
            this.synchonizeSelections.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.synchonizeSelections.Name = "synchonizeSelections";
            this.synchonizeSelections.CheckedChanged += new System.EventHandler(this.synchonizeSelections_CheckedChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // compareCells
            // 
            this.compareCells.AccessibleDescription = null;
            this.compareCells.AccessibleName = null;
            resources.ApplyResources(this.compareCells, "compareCells");
            this.compareCells.BackgroundImage = null;
            this.compareCells.Checked = true;
            this.compareCells.CheckOnClick = true;
            this.compareCells.CheckState = System.Windows.Forms.CheckState.Checked;
            this.compareCells.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.compareCells.Name = "compareCells";
            this.compareCells.CheckedChanged += new System.EventHandler(this.compareCells_CheckedChanged);
            this.compareCells.Click += new System.EventHandler(this.compareCells_Click);
            // 
            // toggleOrientation
            // 
            this.toggleOrientation.AccessibleDescription = null;
            this.toggleOrientation.AccessibleName = null;
            resources.ApplyResources(this.toggleOrientation, "toggleOrientation");
            this.toggleOrientation.BackgroundImage = null;
            this.toggleOrientation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toggleOrientation.Name = "toggleOrientation";
            this.toggleOrientation.Click += new System.EventHandler(this.toggleOrientation_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.AccessibleDescription = null;
            this.toolStripSeparator4.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.AccessibleDescription = null;
            this.toolStripButtonHelp.AccessibleName = null;
            this.toolStripButtonHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.BackgroundImage = null;
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = global::XlDiffLib.Properties.Resources.help_16;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // DiffWindow
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Font = null;
            this.Name = "DiffWindow";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DiffWindow_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DiffWindow_FormClosing);
            this.Load += new System.EventHandler(this.DiffWindow_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
