// Stand-in for the maker's PelriRia.Controls.Wizard.InfoPage (the maker's library is not to be had):
// the welcome / completing page body of a wizard.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls.Wizard
{
    /// <summary>
    /// A container filling its page by default. Image is drawn in a strip ImageStripWidth pixels
    /// wide at the left; docked children lay out in the area right of that strip, children placed
    /// by Location should start at x >= ImageStripWidth.
    /// </summary>
    public class InfoPage : Panel
    {
        public const int ImageStripWidth = 164;

        private Image image;

        public InfoPage()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Dock = DockStyle.Fill;
            BackColor = SystemColors.Window;
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                int strip = System.Math.Min(ImageStripWidth, r.Width);
                return new Rectangle(r.X + strip, r.Y, r.Width - strip, r.Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle strip = new Rectangle(0, 0, ImageStripWidth, ClientSize.Height);
            using (Brush b = new SolidBrush(SystemColors.InactiveCaption))
                e.Graphics.FillRectangle(b, strip);
            if (image != null)
            {
                // Stretched to the strip's width, keeping its proportions.
                int h = image.Width > 0 ? image.Height * ImageStripWidth / image.Width : 0;
                e.Graphics.DrawImage(image, 0, 0, ImageStripWidth, System.Math.Min(h, ClientSize.Height));
            }
        }
    }
}
