using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using SyneRix.Config;
using SyneRix.Data;

namespace SyneRix.ResourcesFile
{
    /// <summary>
    /// An E5 file whose entries are palette-indexed images of ImageWidth by ImageHeight pixels,
    /// stored row by row after a header of the caller's length.
    /// </summary>
    internal class ImageResourcesFile : E5FileData
    {
        public ImageResourcesFile(string fileName) : base(fileName)
        {
            if (IsCompression)
            {
                Decompress();
            }
        }

        public int ImageWidth { get; protected set; }
        public int ImageHeight { get; protected set; }

        /// <summary>
        /// Entry index as a 32-bit ARGB bitmap, or null when the file has no such entry.
        /// </summary>
        public Image GetImage(int index, int headerLength)
        {
            var indexInfos = IndexInfoCollection;
            if (indexInfos == null || index < 0 || index >= indexInfos.Count)
            {
                return null;
            }

            var pixels = new byte[ImageWidth * ImageHeight];
            Open();
            CurrentStream.Seek(indexInfos[index].Offset + headerLength, SeekOrigin.Begin);
            _ = CurrentStream.Read(pixels, 0, pixels.Length);
            Close();

            var palette = MenuConfigure.GetColorPalette();
            var argb = new byte[pixels.Length * 4];
            for (var i = 0; i < pixels.Length; i++)
            {
                var color = palette[pixels[i]];
                argb[i * 4] = (byte)color.B;
                argb[i * 4 + 1] = (byte)color.G;
                argb[i * 4 + 2] = (byte)color.R;
                argb[i * 4 + 3] = 255;
            }

            var bitmap = new Bitmap(ImageWidth, ImageHeight, PixelFormat.Format32bppArgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, ImageWidth, ImageHeight), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            Marshal.Copy(argb, 0, data.Scan0, argb.Length);
            bitmap.UnlockBits(data);
            return bitmap;
        }
    }
}
