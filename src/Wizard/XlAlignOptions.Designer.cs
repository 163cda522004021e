namespace XlDiffLib.Wizard {
	partial class XlAlignOptions {
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XlAlignOptions));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.AlignRows = new System.Windows.Forms.RadioButton();
            this.AlignColumns = new System.Windows.Forms.RadioButton();
            this.DontAling = new System.Windows.Forms.RadioButton();
            this.ignoreEqualWDLines = new System.Windows.Forms.CheckBox();
            this.advanced = new System.Windows.Forms.Button();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.AlignRows);
            this.flowLayoutPanel1.Controls.Add(this.AlignColumns);
            this.flowLayoutPanel1.Controls.Add(this.DontAling);
            this.flowLayoutPanel1.Controls.Add(this.ignoreEqualWDLines);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // AlignRows
            // 
            resources.ApplyResources(this.AlignRows, "AlignRows");
            this.AlignRows.Checked = true;
            this.AlignRows.Name = "AlignRows";
            this.AlignRows.TabStop = true;
            this.AlignRows.UseVisualStyleBackColor = true;
            this.AlignRows.CheckedChanged += new System.EventHandler(this.AlignRows_CheckedChanged);
            // 
            // AlignColumns
            // 
            resources.ApplyResources(this.AlignColumns, "AlignColumns");
            this.AlignColumns.Name = "AlignColumns";
            this.AlignColumns.UseVisualStyleBackColor = true;
            this.AlignColumns.CheckedChanged += new System.EventHandler(this.AlignColumns_CheckedChanged);
            // 
            // DontAling
            // 
            resources.ApplyResources(this.DontAling, "DontAling");
            this.DontAling.Name = "DontAling";
            this.DontAling.UseVisualStyleBackColor = true;
            this.DontAling.CheckedChanged += new System.EventHandler(this.DontAling_CheckedChanged);
            // 
            // ignoreEqualWDLines
            // 
            resources.ApplyResources(this.ignoreEqualWDLines, "ignoreEqualWDLines");
            this.ignoreEqualWDLines.Name = "ignoreEqualWDLines";
            this.ignoreEqualWDLines.UseVisualStyleBackColor = true;
            // 
            // advanced
            // 
            resources.ApplyResources(this.advanced, "advanced");
            this.advanced.Name = "advanced";
            this.advanced.UseVisualStyleBackColor = true;
            this.advanced.Click += new System.EventHandler(this.advanced_Click);
            // 
            // XlAlignOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.advanced);
            this.Name = "XlAlignOptions";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.RadioButton AlignRows;
		private System.Windows.Forms.RadioButton AlignColumns;
		private System.Windows.Forms.RadioButton DontAling;
        private System.Windows.Forms.Button advanced;
        private System.Windows.Forms.CheckBox ignoreEqualWDLines;
	}
}
