// Stands in for Excel: the dialog of Application.InputBox.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
    internal class InputBoxForm : Form
    {
        TextBox input = new TextBox();
        Label error = new Label();

        /// <summary>
        /// Turns the text typed into the result; what it throws keeps the dialog open.
        /// </summary>
        public Func<string, object> Check;
        public object Result;

        public InputBoxForm(string prompt, string title, string value)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 130);

            Label label = new Label();
            label.Text = prompt;
            label.SetBounds(10, 10, 300, 34);
            input.Text = value;
            input.SetBounds(10, 48, 300, 20);
            error.ForeColor = Color.DarkRed;
            error.SetBounds(10, 72, 300, 18);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(154, 96, 75, 24);
            ok.Click += new EventHandler(ok_Click);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(235, 96, 75, 24);
            Controls.AddRange(new Control[] { label, input, error, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void Place(int left, int top)
        {
            StartPosition = FormStartPosition.Manual;
            Location = new Point(left, top);
        }

        void ok_Click(object sender, EventArgs e)
        {
            try
            {
                Result = Check(input.Text);
                DialogResult = DialogResult.OK;
            }
            catch (Exception)
            {
                error.Text = "The reference is not valid.";
                input.Focus();
            }
        }
    }
}
