/*
 * Returns a new bitmap of the image's size with every pixel's alpha scaled by opacity, so 0.5
 * halves it; the source image itself is not changed.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace SyneRix.Extensions
{
	public static class BitmapExtensions
	{
		public static Image SetOpacity(this Image image, float opacity)
		{
			Bitmap bitmap = new Bitmap(image.Width, image.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			using (ImageAttributes imageAttr = new ImageAttributes())
			{
				ColorMatrix colorMatrix = new ColorMatrix();
				// In an otherwise identity matrix, Matrix33 scales only the alpha channel, so
				// colours stay as they are.
				colorMatrix.Matrix33 = opacity;
				imageAttr.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				graphics.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
			}
			return bitmap;
		}
	}
}
