/*
 * Stand-in for Magick.NET's WPF bridge, whose package no registry here serves: ToBitmapSource
 * copies the image's pixels into a WPF BitmapSource as 32-bit BGRA.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ImageMagick
{
    public static class BitmapSourceExtensions
    {
        public static BitmapSource ToBitmapSource(this IMagickImage<byte> image)
        {
            int width = (int)image.Width;
            int height = (int)image.Height;
            using (IPixelCollection<byte> pixels = image.GetPixels())
            {
                byte[] bgra = pixels.ToByteArray(PixelMapping.BGRA);
                return BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgra32, null, bgra, width * 4);
            }
        }
    }
}
