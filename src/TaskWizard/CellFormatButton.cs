/*
 * Paints a normal button, then draws the character "u" in the Marlett symbol font near its right
 * edge.
 */
using System.Windows.Forms;
using System.Drawing;

namespace XlDiffLib.TaskWizard
{
    public class CellFormatButton : Button
    {
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            Rectangle bounds = this.ClientRectangle;

            Graphics g = pevent.Graphics;
            // For a 100 by 24 button the glyph starts at (85, 8), which is 15 px from the right
            // edge and 4 px above the vertical middle.
            PointF loc = new PointF(bounds.Width - 15, bounds.Height / 2 - 4);

            Font f       = new Font("Marlett", 7);
            SolidBrush b = new SolidBrush(Color.Black);

            g.DrawString("u", f, b, loc);
            f.Dispose();
            b.Dispose();
        }        
    }
}
