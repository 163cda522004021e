// Stand-in for the maker's PelriRia.Controls.ArrowButton (the maker's library is not to be had):
// a split button whose right part opens a menu.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls
{
    /// <summary>
    /// A Button that, while ArrowVisible, draws a drop-down arrow in its right part; a mouse click
    /// on that part raises ArrowClick instead of Click.
    /// </summary>
    public class ArrowButton : Button
    {
        private const int ArrowWidth = 16;
        private bool arrowVisible = true;
        private bool arrowPressed;

        public event EventHandler ArrowClick;

        public ArrowButton()
        {
            Padding = new Padding(0, 0, ArrowWidth, 0);
        }

        [DefaultValue(true)]
        public bool ArrowVisible
        {
            get { return arrowVisible; }
            set
            {
                arrowVisible = value;
                Padding = new Padding(0, 0, value ? ArrowWidth : 0, 0);
                Invalidate();
            }
        }

        private Rectangle ArrowRectangle
        {
            get { return new Rectangle(ClientSize.Width - ArrowWidth, 0, ArrowWidth, ClientSize.Height); }
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            arrowPressed = arrowVisible && ArrowRectangle.Contains(mevent.Location);
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            arrowPressed = false;
        }

        protected override void OnClick(EventArgs e)
        {
            if (arrowPressed)
            {
                arrowPressed = false;
                if (ArrowClick != null)
                    ArrowClick(this, e);
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (!arrowVisible)
                return;
            Rectangle r = ArrowRectangle;
            pevent.Graphics.DrawLine(SystemPens.ControlDark, r.X, r.Y + 4, r.X, r.Bottom - 5);
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            Point[] arrow = { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
            pevent.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
        }
    }
}
