// Stand-in for the maker's PelriRia.TabWizard.WizardBase (the maker's library is not to be had):
// a wizard form whose steps are the pages of a tab control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PelriRia.Licensing;

namespace PelriRia.TabWizard
{
    public delegate void HelpRequestHandler(object sender, EventArgs e);

    /// <summary>
    /// The pages of tabControl are the steps, in order; their tab headers are hidden, so the
    /// footer buttons are the only way between them. Next (and Finish) first validate the page
    /// being left: the Validating handlers of the page and of every control on it, innermost first,
    /// can keep the user there with e.Cancel; the Validated handlers run after.
    /// </summary>
    public class WizardBase : Form
    {
        public enum WizardResultEnum
        {
            NONE,
            OK,
            CANCEL
        }

        protected TabControl tabControl;
        protected FooterPanel FooterPanel;

        private WizardResultEnum wizardResult = WizardResultEnum.NONE;
        private int direction = 1;
        private bool navigating;
        private TabPage entering;
        private bool skipRequested;
        private bool shown;

        public event HelpRequestHandler HelpClick;

        public WizardBase()
        {
            tabControl = new PageTabControl();
            FooterPanel = new FooterPanel();
            SuspendLayout();
            tabControl.Name = "tabControl";
            tabControl.Dock = DockStyle.Fill;
            tabControl.Selecting += new TabControlCancelEventHandler(tabControl_Selecting);
            tabControl.SelectedIndexChanged += delegate { UpdateButtons(); };
            FooterPanel.Name = "FooterPanel";
            FooterPanel.Back.Click += delegate { MoveTo(tabControl.SelectedIndex - 1, -1); };
            FooterPanel.Next.Click += delegate
            {
                if (ValidatePage(tabControl.SelectedTab))
                    MoveTo(tabControl.SelectedIndex + 1, 1);
            };
            FooterPanel.FinishButton.Click += delegate { DoFinish(); };
            FooterPanel.Cancel.Click += delegate
            {
                wizardResult = WizardResultEnum.CANCEL;
                Close();
            };
            FooterPanel.Help.Click += delegate { OnHelpClick(); };
            FooterPanel.Registration.Click += delegate { OnRegistrationClick(FooterPanel.Registration); };
            FooterPanel.Registration.ArrowClick += delegate { OnRegistrationMenuClick(FooterPanel.Registration); };
            Controls.Add(tabControl);
            Controls.Add(FooterPanel);
            CancelButton = FooterPanel.Cancel;
            // Pages are validated by Next and Finish only, not whenever the focus moves.
            AutoValidate = AutoValidate.Disable;
            ClientSize = new Size(540, 380);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            UpdateRegistrationButton();
        }

        public WizardResultEnum WizardResult
        {
            get { return wizardResult; }
        }

        /// <summary>Called by Finish after the last page validates; true closes the wizard with OK.</summary>
        protected virtual bool Finish()
        {
            return true;
        }

        /// <summary>
        /// Passes the given page (normally called from its Enter handler) on in the direction the
        /// user is travelling.
        /// </summary>
        protected void SkipPage(object sender)
        {
            TabPage page = sender as TabPage;
            if (page == null || page != (navigating ? entering : tabControl.SelectedTab))
                return;
            if (navigating)
                skipRequested = true;
            else
                MoveTo(tabControl.SelectedIndex + direction, direction);
        }

        /// <summary>True only for a Licensed or commercial licence.</summary>
        protected bool Registered()
        {
            MlLicense license = MlLicenseManager.LoadLicense();
            return license != null &&
                (license.LicenseType == LicenseType.Licensed || license.LicenseType == LicenseType.commercial);
        }

        /// <summary>The registration button offers registration, or the about box once registered.</summary>
        protected void UpdateRegistrationButton()
        {
            FooterPanel.Registration.Text = Registered()
                ? Lang.Pick("About", "О программе")
                : Lang.Pick("Registration", "Регистрация");
        }

        public virtual void OnRegistrationClick(Button sender)
        {
            UpdateRegistrationButton();
        }

        public virtual void OnRegistrationMenuClick(Button sender)
        {
        }

        protected virtual void OnHelpClick()
        {
            if (HelpClick != null)
                HelpClick(this, EventArgs.Empty);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                OnHelpClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateButtons();
        }

        protected override void OnShown(EventArgs e)
        {
            shown = true;
            base.OnShown(e);
        }

        void DoFinish()
        {
            if (!ValidatePage(tabControl.SelectedTab))
                return;
            if (Finish())
            {
                wizardResult = WizardResultEnum.OK;
                Close();
            }
        }

        /// <summary>
        /// Raises the Enter of the page at index before showing it, and shows it only if it did not
        /// ask to be skipped; else goes on in the same direction. Each visit raises Enter once.
        /// </summary>
        void MoveTo(int index, int step)
        {
            direction = step;
            navigating = true;
            try
            {
                while (index >= 0 && index < tabControl.TabCount)
                {
                    skipRequested = false;
                    entering = tabControl.TabPages[index];
                    Raise(entering, "OnEnter", EventArgs.Empty);
                    if (!skipRequested)
                    {
                        ShowPage(entering);
                        break;
                    }
                    index += step;
                }
            }
            finally
            {
                navigating = false;
                entering = null;
            }
            UpdateButtons();
        }

        /// <summary>Selects the page and moves the focus into it, with its Enter handlers held back meanwhile.</summary>
        void ShowPage(TabPage page)
        {
            object key;
            EventHandlerList list = Handlers(page, "Enter", out key);
            Delegate enter = list == null ? null : list[key];
            if (enter != null)
                list.RemoveHandler(key, enter);
            try
            {
                tabControl.SelectedTab = page;
                if (!page.ContainsFocus)
                    page.SelectNextControl(null, true, true, true, false);
            }
            finally
            {
                if (enter != null)
                    list.AddHandler(key, enter);
            }
        }

        bool ValidatePage(Control page)
        {
            return page == null || ValidateTree(page);
        }

        static bool ValidateTree(Control control)
        {
            if (!control.CausesValidation)
                return true;
            foreach (Control child in control.Controls)
            {
                if (!ValidateTree(child))
                    return false;
            }
            if (!RaiseValidating(control))
                return false;
            Raise(control, "OnValidated", EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Calls the control's Validating handlers in turn and stops at the first that cancels, so
        /// a later one (Mono's data bindings reset e.Cancel when their value is pulled) cannot
        /// clear the refusal.
        /// </summary>
        static bool RaiseValidating(Control control)
        {
            CancelEventArgs e = new CancelEventArgs();
            object key;
            EventHandlerList list = Handlers(control, "Validating", out key);
            if (list == null)
            {
                Raise(control, "OnValidating", e);
                return !e.Cancel;
            }
            Delegate handlers = list[key];
            if (handlers == null)
                return true;
            foreach (CancelEventHandler handler in handlers.GetInvocationList())
            {
                handler(control, e);
                if (e.Cancel)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The list that holds the control's handlers of the named event, and their key there (Mono
        /// names the key NameEvent, .NET EventName); null when neither is found.
        /// </summary>
        static EventHandlerList Handlers(Control control, string name, out object key)
        {
            BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
            FieldInfo field = typeof(Control).GetField(name + "Event", statics) ?? typeof(Control).GetField("Event" + name, statics);
            PropertyInfo events = typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
            key = field == null ? null : field.GetValue(null);
            return key == null || events == null ? null : (EventHandlerList)events.GetValue(control, null);
        }

        static void Raise(Control control, string method, EventArgs e)
        {
            MethodInfo m = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic,
                null, new Type[] { e.GetType() }, null);
            m.Invoke(control, new object[] { e });
        }

        void UpdateButtons()
        {
            int index = tabControl.SelectedIndex;
            int last = tabControl.TabCount - 1;
            FooterPanel.Back.Enabled = index > 0;
            FooterPanel.Next.Enabled = index < last;
            FooterPanel.FinishButton.Enabled = index == last;
        }

        void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Only the buttons move between steps once the wizard shows; before that the
            // derived wizards may arrange and select pages freely.
            if (shown && !navigating)
                e.Cancel = true;
        }

        /// <summary>A tab control whose pages cover its tab headers, and whose keys do not switch pages.</summary>
        class PageTabControl : TabControl
        {
            public override Rectangle DisplayRectangle
            {
                get { return ClientRectangle; }
            }

            protected override void OnKeyDown(KeyEventArgs ke)
            {
                if (ke.Control && (ke.KeyCode == Keys.Tab || ke.KeyCode == Keys.PageUp || ke.KeyCode == Keys.PageDown))
                {
                    ke.Handled = true;
                    return;
                }
                base.OnKeyDown(ke);
            }
        }
    }
}
