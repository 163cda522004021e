// Stand-in for the maker's PelriRia.Tools.MultiIcon (the maker's library is not to be had):
// access to the single images of a multi-image .ico.
using System;
using System.Drawing;
using System.IO;

namespace PelriRia.Tools
{
    /// <summary>
    /// Reads the directory of an .ico file (6-byte header, 16-byte entries) and builds an Icon of
    /// any one of its images.
    /// </summary>
    public class MultiIcon
    {
        private const int HeaderSize = 6;
        private const int EntrySize = 16;
        private byte[] data;
        private int count;

        public MultiIcon(Icon icon)
        {
            MemoryStream mem = new MemoryStream();
            icon.Save(mem);
            Load(mem.ToArray());
        }

        public MultiIcon(Stream stream)
        {
            MemoryStream mem = new MemoryStream();
            stream.CopyTo(mem);
            Load(mem.ToArray());
        }

        void Load(byte[] bytes)
        {
            if (bytes.Length < HeaderSize || BitConverter.ToUInt16(bytes, 2) != 1)
                throw new ArgumentException("Not an icon file.");
            data = bytes;
            count = BitConverter.ToUInt16(bytes, 4);
            if (bytes.Length < HeaderSize + count * EntrySize)
                throw new ArgumentException("Truncated icon file.");
        }

        /// <summary>The index-th image of the icon, as an Icon of its own.</summary>
        public Icon BuildIcon(int index)
        {
            if (index < 0 || index >= count)
                throw new ArgumentOutOfRangeException("index");
            int entry = HeaderSize + index * EntrySize;
            int size = BitConverter.ToInt32(data, entry + 8);
            int offset = BitConverter.ToInt32(data, entry + 12);

            MemoryStream mem = new MemoryStream();
            BinaryWriter w = new BinaryWriter(mem);
            w.Write((ushort)0);
            w.Write((ushort)1);
            w.Write((ushort)1);
            w.Write(data, entry, 8);
            w.Write(size);
            w.Write(HeaderSize + EntrySize);
            w.Write(data, offset, size);
            w.Flush();
            mem.Seek(0, SeekOrigin.Begin);
            return new Icon(mem);
        }

        /// <summary>
        /// A mask of the icon: black where a pixel's opacity is at least level percent, white
        /// (transparent) elsewhere.
        /// </summary>
        public static Bitmap GetIconMaskEx(Icon icon, int level)
        {
            int threshold = level * 255 / 100;
            using (Bitmap image = icon.ToBitmap())
            {
                Bitmap mask = new Bitmap(image.Width, image.Height);
                for (int y = 0; y < image.Height; y++)
                    for (int x = 0; x < image.Width; x++)
                        mask.SetPixel(x, y, image.GetPixel(x, y).A >= threshold ? Color.Black : Color.White);
                return mask;
            }
        }
    }
}
