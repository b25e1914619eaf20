/*
 * Shows one photo in a hosted WinForms wheel picture box, lets the user rotate it and change
 * brightness and gamma with Magick.NET, and saves the result. The file path comes from
 * Application.Current.Properties["strファイルの完全パス"], which the wheel handler also rewrites to step
 * through the shared "MyParts" list before reloading. Each radio button or slider change rebuilds
 * the edited image from the file on disk, so settings never pile up. Saving overwrites the file as
 * JPEG and sets its creation time to the EXIF capture time or last write date. Save As writes the
 * unedited file as JPG to a chosen path.
 */
using ImageMagick;

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using TestOfSOLTETIAPictureBox.Models;

using フォルダを指定して画像を一覧表示;

using Application = System.Windows.Application;
namespace TestOfSOLTETIAPictureBox.Views
{
    /// <summary>
    /// 写真編集ページ.xaml の相互作用ロジック
    /// </summary>
    public partial class 写真編集ページ : Page
    {
        /// <summary>
        /// Caption of every message box on this page.
        /// </summary>
        private readonly string appName = "MyAlbum";
        /// <summary>
        /// Path chosen in the last Save As dialog.
        /// </summary>
        string 保存先 = "";
        private MagickImage g_magickImage = new MagickImage();

        /// <summary>
        /// Path of the photo on show; an empty value stops redraws before any file has been chosen.
        /// </summary>
        private string g_filePath = "";
        private string g_saveArea = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\ブログ用の写真";

        /// <summary>
        /// No photo is shown until a caller sets the shared path property and calls 最初の手続き.
        /// </summary>
        public 写真編集ページ()
        {
            Title = "写真編集ページ";
            InitializeComponent();
            WheelPictureBox oWheelPictureBox = new WheelPictureBox();

            // Each wheel turn over the picture box moves to the neighbouring photo in the list.
            oWheelPictureBox.MyAfterWheel += new WheelPictureBox.MyAfterWheelEventHandler(変化した);

            WFH.Child = oWheelPictureBox;

        }
        private void 変化した(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The "MyParts" property must hold this collection before the wheel is used, since a
            // null cast result fails at Count.
            var MPs = (System.Collections.ObjectModel.ObservableCollection<TestOfSOLTETIAPictureBox.Models.MyParts>)System.Windows.Application.Current.Properties["MyParts"];
            if (MPs.Count <= 0) return;
            // Stays -1 when the current file is not in the list, so a turn down then shows the
            // first photo and a turn up the last.
            int ino = -1;
            for (int i = 0; i < MPs.Count; i++)
            {
                if (g_filePath == MPs[i].MPAPath)
                {
                    ino = i;
                    break;
                }
            }
            // A negative delta moves forward and a positive one back, both wrapping: with 3 items,
            // forward from index 2 gives 0 and back from 0 gives 2.
            if (e.Delta < 0)
            {
                if (ino < MPs.Count - 1) ino = ino + 1;
                else ino = 0;
            }
            else if (e.Delta > 0)
            {
                if (ino > 0) ino = ino - 1;
                else ino = MPs.Count - 1;
            }

            // The shared property is the only input 最初の手続き reads, so the new path must be stored
            // before the call.
            Application.Current.Properties["strファイルの完全パス"] = MPs[ino].MPAPath;
            最初の手続き();
        }
        public void 最初の手続き()
        {
            // Resetting the controls can raise their change handlers, which redraw the previous
            // file; the original of the new file is drawn right after and replaces it.
            初期化();
            string filePath = (string)Application.Current.Properties["strファイルの完全パス"];
            g_filePath = filePath;

            写真表示(filePath);
            if (g_filePath != "")
            {
                // The taskbar title is only updated for a non-empty path.
                App.Current.Properties["タスクバータイトル"] = g_filePath;
            }
        }
        private void 初期化()
        {
            Sld明るさ.Value = 0;
            Sldコントラスト.Value = 0;
            Sldガンマ.Value = 0;
            Rbn回転なし.IsChecked = true;
        }
        private void 変化後の描画()
        {
            if (g_filePath == "") return;

            編集後写真表示(g_filePath);
        }
        private void 写真表示(string filePath)
        {
            // A missing file leaves the picture box and the controls as they were.
            if (!File.Exists(filePath)) return;
            try
            {
                初期化();
                本来の写真表示(filePath);
            }
            catch
            {
                Console.WriteLine("no support");
            }
        }
        private void 本来の写真表示(string filePath)
        {
            g_filePath = filePath;
            try
            {
                // Magick.NET decodes the file and re-encodes it as BMP in memory, so formats
                // System.Drawing cannot read still reach the WinForms picture box.
                using (MagickImage image = new MagickImage(filePath))
                {
                    try
                    {
                        using (var stream = new MemoryStream())
                        {
                            image.Write(stream, MagickFormat.Bmp);
                            System.Drawing.Image dImage;
                            // The image reads from a stream of its own, from the start, and keeps it
                            // open for as long as it lives.
                            dImage = System.Drawing.Image.FromStream(new MemoryStream(stream.ToArray()));
                            // The constructor put a WheelPictureBox into WFH, so this cast holds.
                            WheelPictureBox oFrmPic = (WheelPictureBox)WFH.Child;
                            if (oFrmPic != null)
                            {
                                oFrmPic.Myイメージ = dImage;
                            }
                        }

                    }
                    catch
                    {
                        Console.WriteLine("failed to read");
                    }
                }
            }
            catch
            {
                Console.WriteLine(filePath + " failed to read");
            }
        }
        private void 編集後写真表示(string filePath)
        {
            g_filePath = filePath;
            try
            {
                // 加工 reads the file from disk each time, so every change reapplies all current
                // settings to the original pixels.
                using (MagickImage image = 加工(filePath))
                {
                    try
                    {
                        using (var stream = new MemoryStream())
                        {
                            image.Write(stream, MagickFormat.Bmp);
                            System.Drawing.Image dImage;
                            // The image reads from a stream of its own, from the start, and keeps it
                            // open for as long as it lives.
                            dImage = System.Drawing.Image.FromStream(new MemoryStream(stream.ToArray()));
                            WheelPictureBox oFrmPic = (WheelPictureBox)WFH.Child;
                            if (oFrmPic != null)
                            {
                                oFrmPic.Myイメージ = dImage;
                            }
                        }

                    }
                    catch
                    {
                        Console.WriteLine("failed to read");
                    }
                }
            }
            catch
            {
                Console.WriteLine(filePath + " failed to read");
            }
        }
        /// <summary>
        /// Applies the checked rotation, then brightness and contrast, then gamma; the caller owns
        /// and disposes the returned image.
        /// </summary>
        private MagickImage 加工(String path)
        {
            var image = new MagickImage(path);
            // The rotation buttons are exclusive; with Rbn回転なし checked, none of these branches
            // runs.
            if (Rbn上下反転.IsChecked.Value == true)
            {
                image.Rotate(180);
            }
            else if (Rbn右90.IsChecked.Value == true)
            {
                image.Rotate(90);
            }
            else if (Rbn左90.IsChecked.Value == true)
            {
                // 270 degrees clockwise turns the photo 90 degrees to the left.
                image.Rotate(270);
            }
            var bri = new Percentage(Sld明るさ.Value);
            var contrast = new Percentage(Sldコントラスト.Value);

            image.BrightnessContrast(bri, contrast);

            var gamma = new Percentage(Sldガンマ.Value);
            // With the gamma slider at 0 this gives 1.0, a gamma correction that leaves the image
            // unchanged.
            var gammaValue = 1.0 + 2 * gamma;
            image.GammaCorrect(gammaValue);


            return image;
        }
        private void Btn保存_Click(object sender, RoutedEventArgs e)
        {
            // The capture time is read before the file is overwritten, as the JPEG written below
            // is encoded from pixels alone.
            DateTime? time = 撮影年月日の取得(g_filePath);
            BitmapSource bi;
            // The image of the previous save, or the empty one the field starts with, is let go.
            g_magickImage.Dispose();
            using (var magickImage = g_magickImage = 加工(g_filePath))
            {
                // The bitmap is built and frozen while the Magick image is alive, so it stays
                // usable after the using block disposes the image.
                bi = magickImage.ToBitmapSource();
                bi.Freeze();
            }

            // The original file is replaced in place with JPEG data whatever its extension; a
            // failure only shows a message box and the code below still runs.
            SaveBitmapSourceToFileJPEG(bi, g_filePath);

            // time is null when WPF cannot decode the file, and then the creation time is left
            // alone.
            if (time != null) File.SetCreationTime(g_filePath, (DateTime)time);
        }

        private void Rbn回転なし_Checked(object sender, RoutedEventArgs e)
        {
            変化後の描画();
        }

        private void Rbn上下反転_Checked(object sender, RoutedEventArgs e)
        {
            変化後の描画();
        }

        private void Rbn右90_Checked(object sender, RoutedEventArgs e)
        {
            変化後の描画();
        }


        private void Rbn左90_Checked(object sender, RoutedEventArgs e)
        {
            変化後の描画();
        }


        private void Sld明るさ_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            変化後の描画();
        }


        private void Sldガンマ_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            変化後の描画();
        }


        private void BtnMelretro_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.google.com/search?q=travel+blog+example&ie=UTF-8");
        }
        /// <summary>
        /// Writes a single-frame PNG, creating or truncating the target file.
        /// </summary>
        private void SaveBitmapSourceToFilePNG(BitmapSource bitmapSource, string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
                pngBitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                pngBitmapEncoder.Save(fileStream);
            }
        }
        private void SaveBitmapSourceToFileJPEG(BitmapSource bitmapSource, string filePath)
        {
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    JpegBitmapEncoder jpgBitmapEncoder = new JpegBitmapEncoder();
                    jpgBitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                    jpgBitmapEncoder.Save(fileStream);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("I can't save directly on Crowd System.\n" + ex.Message, appName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        private void Btn名前を付けて保存_Click(object sender, RoutedEventArgs e)
        {
            // A cancelled dialog returns an empty name and ends here with a message.
            保存先 = Get保存するファイル名();
            if (保存先 == "")
            {
                _ = MessageBox.Show("Please name filename.", appName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // A name typed without extension gets ".jpg"; the data is JPEG even when another
            // extension was typed.
            if (Path.GetExtension(保存先) == "")
            {
                保存先 += ".jpg";
            }
            // Save As writes the unedited file named by the shared property, not the edits on
            // screen, and also resets g_filePath to it.
            g_filePath = (string)App.Current.Properties["strファイルの完全パス"];
            using (var magickImage = new MagickImage(g_filePath))
            {
                magickImage.Write(保存先, ImageMagick.MagickFormat.Jpg);
            }
        }
        private string Get保存するファイル名()
        {
            System.Windows.Forms.SaveFileDialog f = new System.Windows.Forms.SaveFileDialog();
            // The filter shows all files, so the dialog adds no extension by itself.
            f.Filter = "すべてのファイル|*.*";

            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return f.FileName;
            }

            return "";
        }
        /// <summary>
        /// Returns the EXIF capture time, otherwise the date part of the last write time; null for
        /// a file WPF cannot decode.
        /// </summary>
        public DateTime? 撮影年月日の取得(string apath)
        {
            // GetEXIF returns either a date string in the fixed layout or one of two marker
            // strings.
            string str撮影時間 = GetEXIF(apath);
            if (str撮影時間 != "EXIF情報なし")
            {
                return 日時に変換(str撮影時間);
            }
            else
            {
                // Only the date part is kept, so the time of day becomes midnight.
                DateTime dateTime1 = System.IO.File.GetLastWriteTime(apath).Date;
                DateTime dateTime2 = System.IO.File.GetLastWriteTime(apath).Date;

                if (dateTime2.CompareTo(dateTime1) < 0)
                {
                    return dateTime2;
                }
                else
                {
                    return dateTime1;
                }
            }

        }
        /// <summary>
        /// Reads the layout "yyyy:MM:dd HH:mm:ss" by position: year from characters 0 to 3, then
        /// month, day, hour, minute and second at 5, 8, 11, 14 and 17; either marker string or a
        /// year of 0 gives null.
        /// </summary>
        public DateTime? 日時に変換(string str撮影時間)
        {
            DateTime? dtm撮影日時;
            int int年;
            int int月;
            int int日;
            int int時;
            int int分;
            int int秒;
            if (str撮影時間 != "EXIF情報なし" && str撮影時間 != "アンサポートファイル")
            {

                int年 = (int.Parse(str撮影時間.Substring(0, 4)));
                int月 = (int.Parse(str撮影時間.Substring(5, 2)));
                int日 = (int.Parse(str撮影時間.Substring(8, 2)));
                int時 = (int.Parse(str撮影時間.Substring(11, 2)));
                int分 = (int.Parse(str撮影時間.Substring(14, 2)));
                int秒 = (int.Parse(str撮影時間.Substring(17, 2)));
                int ミリ秒 = 0;
                if (int年 != 0)
                {
                    DateTime date = new DateTime(int年, int月, int日, int時, int分, int秒, ミリ秒);
                    dtm撮影日時 = date;
                }
                else
                {
                    dtm撮影日時 = null;
                }
            }
            else
            {
                dtm撮影日時 = null;
            }
            return dtm撮影日時;
        }
        /// <summary>
        /// Wraps the source in a TransformedBitmap that applies the transform; nested calls apply
        /// the inner transform first.
        /// </summary>
        private BitmapSource TransformBitmap(BitmapSource source, Transform transform)
        {
            var bitmap = new TransformedBitmap();
            bitmap.BeginInit();
            bitmap.Source = source;
            bitmap.Transform = transform;
            bitmap.EndInit();
            return bitmap;
        }

        private string GetEXIF(string path)
        {

            var img = new BitmapImage();
            BitmapMetadata metadata;
            try
            {
                // BitmapFrame.Create reads the stream for metadata, so the position is reset to 0
                // before EndInit decodes the image from the start.
                using (FileStream stream = File.OpenRead(path))
                {
                    img.BeginInit();
                    // OnLoad makes EndInit decode all pixels, so the stream can be closed without
                    // keeping the file locked.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.StreamSource = stream;
                    var bitmapDecoder = BitmapFrame.Create(stream);
                    metadata = bitmapDecoder.Metadata as BitmapMetadata;
                    stream.Position = 0;
                    img.EndInit();
                    stream.Close();
                }
            }
            catch
            {
                // WPF cannot decode the file; the file is closed all the same.
                return "アンサポートファイル";
            }

            // The EXIF DateTimeOriginal tag, read from the APP1 block.
            const string Query = "/app1/ifd/exif:{uint=0x9003}";

            bool 撮影日時なし = false;
            try
            {
                // Missing metadata or a format that cannot answer the query throws, and that
                // counts as no EXIF date.
                撮影日時なし = !metadata.ContainsQuery(Query);
            }
            catch
            {
                return "EXIF情報なし";
            }
            if (撮影日時なし == true) return "EXIF情報なし";

            // The tag is parsed and reformatted into the fixed layout 日時に変換 reads again in
            // 撮影年月日の取得.
            // A camera whose clock was never set writes year 0, which counts as no EXIF date.
            return 日時に変換(Convert.ToString(metadata.GetQuery(Query)))?.ToString("yyyy:MM:dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) ?? "EXIF情報なし";

        }
        /// <summary>
        /// Loads the image and applies the EXIF orientation tag 274, whose values 1 to 8 each map
        /// to a rotation, a mirror or both; a missing tag or any other value returns the image as
        /// stored.
        /// </summary>
        private BitmapSource GetImageSourceAutoExifOrientate(string path)
        {
            var img = new BitmapImage();
            // With OnLoad the pixels are fully decoded at EndInit, so closing the stream
            // afterwards does not affect the returned image.
            FileStream stream = File.OpenRead(path);
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.StreamSource = stream;
            var bitmapDecoder = BitmapFrame.Create(stream);
            var metadata = bitmapDecoder.Metadata as BitmapMetadata;
            stream.Position = 0;
            img.EndInit();
            stream.Close();

            const string Query = "/app1/ifd/exif:{uint=274}";

            if (metadata.ContainsQuery(Query))
            {

                var orientation = Convert.ToUInt32(metadata.GetQuery(Query));

                switch (orientation)
                {
                    case 1:
                        // No rotation required.
                        return img;
                    case 2:// ０度回転垂直方向に反転
                        return TransformBitmap(img, new ScaleTransform(-1, 1, 0, 0));
                    case 3:
                        return TransformBitmap(img, new RotateTransform(180));
                    case 4:// ０度回転水平方向に反転
                        return TransformBitmap(img, new ScaleTransform(1, -1, 0, 0));
                    case 5:// 90度方向に回転し垂直方向に反転
                        return TransformBitmap(TransformBitmap(img, new RotateTransform(90)), new ScaleTransform(-1, 1, 0, 0));
                    case 6:
                        return TransformBitmap(img, new RotateTransform(90));
                    case 7:
                        return TransformBitmap(TransformBitmap(img, new RotateTransform(270)), new ScaleTransform(-1, 1, 0, 0));
                    case 8:
                        return TransformBitmap(img, new RotateTransform(270));
                }
            }
            return img;
        }


        private BitmapSource GetImageSourceLock(string path, Rotation rotation = Rotation.Rotate0)
        {
            // This way of loading a BitmapImage leads to the source file being locked, so put in this 
            // method for confirmation only
            return new BitmapImage(new Uri(path)) { Rotation = rotation };
        }
        /// <summary>
        /// Same no-lock loading as GetImageSourceAutoExifOrientate, but the rotation is given by
        /// the caller instead of read from EXIF.
        /// </summary>
        private BitmapSource GetImageSource(string path, Rotation rotation = Rotation.Rotate0)
        {
            // Load the Bitmap and set the rotation (no locking the source file)
            var img = new BitmapImage();
            FileStream stream = File.OpenRead(path);
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.StreamSource = stream;
            img.Rotation = rotation;
            img.EndInit();
            stream.Close();
            return img;
        }
    }
}
