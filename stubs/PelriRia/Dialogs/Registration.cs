// Stand-in for the maker's PelriRia.Dialogs.Registration (the maker's library is not to be had):
// the dialog that sends a name and registration key to the licence server.
using System;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Licensing;

namespace PelriRia.Dialogs
{
    /// <summary>
    /// Asks for the user's name and key; Register passes them to the licence server stand-in,
    /// which refuses, and the dialog shows its message and stays open.
    /// </summary>
    public class Registration : Form
    {
        private TextBox nameBox = new TextBox();
        private TextBox keyBox = new TextBox();
        private Button register = new Button();
        private Button cancel = new Button();
        private Button help = new Button();

        public event EventHandler HelpClick;

        public Registration()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Label nameLabel = new Label();
            Label keyLabel = new Label();
            SuspendLayout();
            nameLabel.Text = Lang.Pick("&Name:", "&Имя:");
            nameLabel.SetBounds(12, 18, 110, 20);
            nameBox.Name = "nameBox";
            nameBox.SetBounds(125, 15, 255, 20);
            keyLabel.Text = Lang.Pick("Registration &key:", "Регистрационный &ключ:");
            keyLabel.SetBounds(12, 48, 110, 20);
            keyBox.Name = "keyBox";
            keyBox.SetBounds(125, 45, 255, 20);
            register.Name = "register";
            register.Text = Lang.Pick("Register", "Регистрация");
            register.SetBounds(143, 85, 75, 25);
            register.Click += new EventHandler(register_Click);
            cancel.Name = "cancel";
            cancel.Text = Lang.Pick("Cancel", "Отмена");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(224, 85, 75, 25);
            help.Name = "help";
            help.Text = Lang.Pick("Help", "Справка");
            help.SetBounds(305, 85, 75, 25);
            help.Click += delegate
            {
                if (HelpClick != null)
                    HelpClick(this, EventArgs.Empty);
            };
            Controls.AddRange(new Control[] { nameLabel, nameBox, keyLabel, keyBox, register, cancel, help });
            AcceptButton = register;
            CancelButton = cancel;
            ClientSize = new Size(392, 122);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Lang.Pick("Registration", "Регистрация");
            ResumeLayout(false);
        }

        void register_Click(object sender, EventArgs e)
        {
            if (nameBox.Text.Trim().Length == 0 || keyBox.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, Lang.Pick("Enter your name and the registration key.",
                    "Введите имя и регистрационный ключ."), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string message;
            if (LicenseServer.Register(nameBox.Text.Trim(), keyBox.Text.Trim(), out message))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
