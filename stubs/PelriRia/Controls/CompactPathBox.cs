// Stand-in for the maker's PelriRia.Controls.CompactPathBox (the maker's library is not to be had):
// a read-only box showing a file path shortened to fit its width.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls
{
    /// <summary>
    /// Text holds the full path; the box shows it with middle folders replaced by "..." when it is
    /// wider than the box, and the full path as its tooltip.
    /// </summary>
    public class CompactPathBox : Control
    {
        private ToolTip toolTip = new ToolTip();

        public CompactPathBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            BackColor = SystemColors.Window;
            Size = new Size(200, 20);
        }

        [Browsable(true), Localizable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                toolTip.SetToolTip(this, value);
                Invalidate();
            }
        }

        /// <summary>
        /// The path as it fits in width pixels: whole when it fits, else the root and file name
        /// kept with as many folders next to the file name as fit between them and "...".
        /// </summary>
        private static string Compact(string path, Font font, int width)
        {
            if (string.IsNullOrEmpty(path) || TextRenderer.MeasureText(path, font).Width <= width)
                return path;
            string[] parts = path.Split('\\', '/');
            if (parts.Length < 3)
                return path;
            string head = parts[0] + "\\...";
            string tail = "";
            string best = head + "\\" + parts[parts.Length - 1];
            for (int i = parts.Length - 1; i > 0; i--)
            {
                tail = "\\" + parts[i] + tail;
                string candidate = head + tail;
                if (i < parts.Length - 1 && TextRenderer.MeasureText(candidate, font).Width > width)
                    break;
                best = candidate;
            }
            return best;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Sunken);
            r.Inflate(-3, -2);
            TextRenderer.DrawText(e.Graphics, Compact(Text, Font, r.Width), Font, r,
                Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
