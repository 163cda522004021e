// Stand-in for the maker's PelriRia.Controls.Wizard.Header (the maker's library is not to be had):
// the title strip at the top of an inner wizard page.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls.Wizard
{
    /// <summary>
    /// Docked at the top of a page by default: Text is the bold title, Description a second line
    /// under it, Image is drawn at the right; an etched line closes the strip at the bottom.
    /// </summary>
    public class Header : UserControl
    {
        private Image image;
        private string description = "";

        public Header()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Dock = DockStyle.Top;
            Size = new Size(400, 58);
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        [Localizable(true), DefaultValue("")]
        public string Description
        {
            get { return description; }
            set { description = value ?? ""; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int right = ClientSize.Width - 8;
            if (image != null)
            {
                int side = System.Math.Min(image.Height, ClientSize.Height - 8);
                int w = image.Height > 0 ? image.Width * side / image.Height : 0;
                e.Graphics.DrawImage(image, right - w, (ClientSize.Height - side) / 2, w, side);
                right -= w + 8;
            }
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                Rectangle title = new Rectangle(16, 8, right - 16, bold.Height + 2);
                TextRenderer.DrawText(e.Graphics, Text, bold, title, ForeColor,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                Rectangle desc = new Rectangle(32, title.Bottom + 2, right - 32, ClientSize.Height - title.Bottom - 6);
                TextRenderer.DrawText(e.Graphics, description, Font, desc, ForeColor,
                    TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
            }
            int y = ClientSize.Height - 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, ClientSize.Width, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, ClientSize.Width, y + 1);
        }
    }
}
