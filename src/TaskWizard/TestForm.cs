/*
 * A bare form titled TestForm with no controls. Its constructor restores the UI culture before
 * building the form, as the report controls do.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XlDiffLib.TaskWizard
{
	public class TestForm : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.components = new Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "TestForm";
		}

        public TestForm()
        {
            InstData.RestoreUICulture();

            InitializeComponent();
        }
	}
}
