/*
 * A user control that edits an AlignOptions value. Three radio buttons pick the target: rows,
 * columns or none. A check box holds the skip-identical flag, and the method and cell-alignment
 * flag live in fields edited through an AdvAlignOptions dialog. Options builds a new AlignOptions
 * from this state on read and spreads a given one back on write, with null meaning rows, WinDiff,
 * cell alignment on and skipping off. Each radio change calls UpdateControlsState, which enables
 * the advanced button only while a target is chosen.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using XlDiffLib.TaskSettings;
using XlDiffTypes.TaskSettings;

namespace XlDiffLib.Wizard {
	public partial class XlAlignOptions : UserControl {
        /// <summary>
        /// Not shown by any control; changed only through the Options setter and the advanced
        /// dialog.
        /// </summary>
        private AlignOptions.AlignMethod alignMethod;
        private bool alignCellsInWDLines = true;

		public XlAlignOptions() {
            // Runs before InitializeComponent, whose ApplyResources calls load the localized
            // texts.
            InstData.RestoreUICulture();
            InitializeComponent();
			UpdateControlsState();
		}

		/// <summary>
		/// Specified align options with some different defaults. 
		/// This options need for the first ever task running
		/// </summary>
		[Category("PelriRia")]
		[DefaultValue(null)]
		[Bindable(true)]
		[SettingsBindable(true)]
		public AlignOptions Options {
			get {
				// The designer gets null instead of a built object, matching DefaultValue(null).
				if (DesignMode == true)
					return null;
                return new AlignOptions(Target, Method, alignCellsInWDLines, ignoreEqualWDLines.Checked);
			}

			set {
				if (value == null) {
					Target = AlignOptions.AlignTarget.Rows;
                    Method = AlignOptions.AlignMethod.WinDiff;
                    alignCellsInWDLines = true;
                    ignoreEqualWDLines.Checked = false;
				} else {
					Target = value.Target;
					Method = value.Method;
                    alignCellsInWDLines = value.AlignCellsInWDLines;
					ignoreEqualWDLines.Checked = value.SkipIdenticalWDLines;
				}
			}
		}

		private AlignOptions.AlignTarget Target {
			get {
				if (AlignRows.Checked == true)
					return AlignOptions.AlignTarget.Rows;
				else if (AlignColumns.Checked == true)
					return AlignOptions.AlignTarget.Columns;
				else
					return AlignOptions.AlignTarget.None;
			}

			set {
				// Radio buttons in one panel uncheck each other, so checking one is enough for the
				// getter to read back the same target.
				switch (value) {
					case AlignOptions.AlignTarget.Rows: AlignRows.Checked = true; break;
					case AlignOptions.AlignTarget.Columns: AlignColumns.Checked = true; break;
					// Any value other than Rows or Columns, None included, lands here.
					default: DontAling.Checked = true; break;
				}
			}
		}

		private AlignOptions.AlignMethod Method {
			get {
                return alignMethod;
            }

			set {
                alignMethod = value;
            }
		}

		private void AlignRows_CheckedChanged(object sender, EventArgs e) {
			UpdateControlsState();
		}

		private void AlignColumns_CheckedChanged(object sender, EventArgs e) {
			UpdateControlsState();
		}

		private void DontAling_CheckedChanged(object sender, EventArgs e) {
			UpdateControlsState();
		}

		private void AlignMethodComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			UpdateControlsState();
		}

		private void UpdateControlsState() {			
			advanced.Enabled = Target != AlignOptions.AlignTarget.None;
		}

        private void advanced_Click(object sender, EventArgs e) {
            AdvAlignOptions aao = new AdvAlignOptions();
            aao.AdvAlignMethod = alignMethod;
            aao.AdvAlignCells = alignCellsInWDLines;
            // Values are copied back only on OK, so Cancel leaves both fields unchanged.
            if (aao.ShowDialog() == DialogResult.OK) {
                alignMethod = aao.AdvAlignMethod;
                alignCellsInWDLines = aao.AdvAlignCells;
            }
            aao.Dispose();
        }
	}
}
