// Stand-in for the maker's PelriRia.Tools.CustomAxHost (the maker's library is not to be had):
// turns an Image into the stdole.IPictureDisp that Office buttons and ribbon callbacks take.
using System;
using System.Drawing;

namespace PelriRia.Tools
{
    public class CustomAxHost
    {
        /// <summary>
        /// A managed picture object holding a copy of the image, as an OLE picture holds its own
        /// bitmap (OLE automation pictures are not to be had under Mono).
        /// </summary>
        public static stdole.IPictureDisp GetIPictureDispFromImage(Image image)
        {
            if (image == null)
                return null;
            return new PictureDisp(new Bitmap(image));
        }
    }

    /// <summary>An IPictureDisp over a managed Image; sizes are in HIMETRIC as OLE gives them.</summary>
    public class PictureDisp : stdole.IPictureDisp
    {
        private const short PictypeBitmap = 1;
        private Image image;
        private int handle;

        public PictureDisp(Image image)
        {
            this.image = image;
        }

        public Image Image
        {
            get { return image; }
        }

        public int Handle
        {
            get
            {
                if (handle == 0 && image is Bitmap)
                    handle = ((Bitmap)image).GetHbitmap().ToInt32();
                return handle;
            }
        }

        public int hPal { get; set; }

        public short Type
        {
            get { return PictypeBitmap; }
        }

        public int Width
        {
            get { return ToHimetric(image.Width, image.HorizontalResolution); }
        }

        public int Height
        {
            get { return ToHimetric(image.Height, image.VerticalResolution); }
        }

        public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds)
        {
            using (Graphics g = Graphics.FromHdc(new IntPtr(hdc)))
                g.DrawImage(image, new Rectangle(x, y, cx, cy), xSrc, ySrc, cxSrc, cySrc, GraphicsUnit.Pixel);
        }

        static int ToHimetric(int pixels, float dpi)
        {
            return (int)Math.Round(pixels * 2540.0 / (dpi > 0 ? dpi : 96));
        }
    }
}
