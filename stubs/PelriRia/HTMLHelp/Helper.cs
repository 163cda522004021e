// Stand-in for the maker's PelriRia.HTMLHelp.Helper (the maker's library and its compiled help
// files are not to be had): a plain viewer window naming the help file and topic asked for.
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.HTMLHelp
{
    public static class Helper
    {
        /// <summary>Opens a modeless help window for the topic of the file (a name without .chm).</summary>
        public static void ShowTopic(object owner, string file, int topic)
        {
            HelpViewer viewer = new HelpViewer(file + ".chm", topic);
            Form ownerForm = owner as Form;
            if (ownerForm != null && !ownerForm.IsDisposed)
                viewer.Show(ownerForm);
            else
                viewer.Show();
        }

        private class HelpViewer : Form
        {
            public HelpViewer(string file, int topic)
            {
                Label text = new Label();
                Button close = new Button();
                SuspendLayout();
                text.Name = "topicText";
                text.Text = string.Format(Lang.Pick("Help file: {0}\r\nTopic: {1}",
                    "Файл справки: {0}\r\nРаздел: {1}"), file, topic);
                text.SetBounds(12, 12, 296, 60);
                close.Name = "close";
                close.Text = Lang.Pick("Close", "Закрыть");
                close.SetBounds(233, 80, 75, 25);
                close.Click += delegate { Close(); };
                Controls.Add(text);
                Controls.Add(close);
                CancelButton = close;
                ClientSize = new Size(320, 117);
                FormBorderStyle = FormBorderStyle.SizableToolWindow;
                StartPosition = FormStartPosition.CenterScreen;
                Text = string.Format(Lang.Pick("Help - {0} - topic {1}", "Справка - {0} - раздел {1}"), file, topic);
                ResumeLayout(false);
            }
        }
    }
}
