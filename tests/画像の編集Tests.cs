/*
 * Checks 画像の編集's orientation lookup on a JPEG with an Orientation tag spliced in, and on a plain
 * TempFolder picture that the second test expects to carry no Orientation.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using IxvaTix;
using Xunit;

namespace PhotoAlbum.Tests
{
    public class 画像の編集Tests : IClassFixture<TempFolder>
    {
        private readonly TempFolder folder;

        public 画像の編集Tests(TempFolder folder) => this.folder = folder;

        /// <summary>
        /// Puts an EXIF segment holding only Orientation (little-endian TIFF) after the JPEG's
        /// JFIF segment.
        /// </summary>
        private string JpegWithOrientation(string name, byte orientation)
        {
            string path = folder.Picture(name);
            byte[] jpeg = File.ReadAllBytes(path);
            byte[] exif =
            {
                0xFF, 0xE1, 0, 34, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0,
                (byte)'I', (byte)'I', 0x2A, 0, 8, 0, 0, 0,
                1, 0, 0x12, 0x01, 3, 0, 1, 0, 0, 0, orientation, 0, 0, 0,
                0, 0, 0, 0
            };
            // After the 2-byte start marker come the JFIF segment's 2-byte marker and its
            // big-endian length, which counts itself but not the marker, so 4 plus that length is
            // the first byte after the segment.
            int afterJfif = 4 + (jpeg[4] << 8 | jpeg[5]);
            File.WriteAllBytes(path, jpeg.Take(afterJfif).Concat(exif).Concat(jpeg.Skip(afterJfif)).ToArray());
            return path;
        }

        [Fact]
        public void 回転の角度の取得_reads_the_orientation_and_lets_the_file_go()
        {
            string path = JpegWithOrientation("turned.jpg", 6);

            Assert.Equal(RotateFlipType.Rotate90FlipNone, new 画像の編集().回転の角度の取得(path));
            // FileShare.None succeeds only once no handle is open, showing that the lookup
            // disposed its Image.
            new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void 回転の角度の取得_without_the_tag_turns_nothing()
        {
            Assert.Equal(RotateFlipType.RotateNoneFlipNone, new 画像の編集().回転の角度の取得(folder.Picture("plain.jpg")));
        }
    }
}
