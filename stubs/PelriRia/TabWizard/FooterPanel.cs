// Stand-in for the footer of the maker's PelriRia.TabWizard wizards (the maker's library is not to
// be had): the button row under the steps.
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Controls;

namespace PelriRia.TabWizard
{
    /// <summary>
    /// Docked at the bottom: the registration button with its menu arrow at the left; Help,
    /// Back, Next, Finish and Cancel at the right.
    /// </summary>
    public class FooterPanel : Panel
    {
        internal Button Back = new Button();
        internal Button Next = new Button();
        internal Button FinishButton = new Button();
        internal Button Cancel = new Button();
        internal Button Help = new Button();
        internal ArrowButton Registration = new ArrowButton();

        public FooterPanel()
        {
            Dock = DockStyle.Bottom;
            Height = 44;
            Setup(Registration, "registrationButton", Lang.Pick("Registration", "Регистрация"), 100);
            Setup(Help, "helpButton", Lang.Pick("Help", "Справка"), 75);
            Setup(Back, "backButton", Lang.Pick("< Back", "< Назад"), 75);
            Setup(Next, "nextButton", Lang.Pick("Next >", "Далее >"), 75);
            Setup(FinishButton, "finishButton", Lang.Pick("Finish", "Готово"), 75);
            Setup(Cancel, "cancelButton", Lang.Pick("Cancel", "Отмена"), 75);
        }

        void Setup(Button button, string name, string text, int width)
        {
            button.Name = name;
            button.Text = text;
            button.Size = new Size(width, 25);
            // Leaving a page is validated by the wizard itself, not by focus moving to a button.
            button.CausesValidation = false;
            button.UseVisualStyleBackColor = true;
            Controls.Add(button);
        }

        public bool RegistrationButtonVisible
        {
            get { return Registration.Visible; }
            set { Registration.Visible = value; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int y = (ClientSize.Height - 25) / 2 + 1;
            Registration.Location = new Point(10, y);
            int x = ClientSize.Width - 10;
            foreach (Button b in new Button[] { Cancel, FinishButton, Next, Back, Help })
            {
                x -= b.Width;
                b.Location = new Point(x, y);
                x -= b == Next ? 2 : 8;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, ClientSize.Width, 0);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, ClientSize.Width, 1);
        }
    }
}
