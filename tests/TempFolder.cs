/*
 * Gives each test class its own folder under the system temp path, named by a new GUID. The folder
 * is created on construction and deleted with everything in it on Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PhotoAlbum.Tests
{
    /// <summary>A fresh folder for one test class, with small pictures made on demand.</summary>
    public class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());

        public TempFolder() => Directory.CreateDirectory(Path);

        public string Picture(string name, int width = 4, int height = 2)
        {
            string file = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            // Names ending in .gif or .png, in any case, get that format; every other name is
            // saved as JPEG.
            ImageFormat format = name.EndsWith(".gif", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Gif
                : name.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Png : ImageFormat.Jpeg;
            using (Bitmap bitmap = new Bitmap(width, height)) bitmap.Save(file, format);
            return file;
        }

        public void Dispose() => Directory.Delete(Path, true);
    }
}
