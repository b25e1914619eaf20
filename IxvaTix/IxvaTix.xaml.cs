/*
 * Displays a 240-pixel-wide preview of the image file whose full path is assigned to MyPath. An
 * assignment made through the CLR setter or through the dependency property ends up in the setter,
 * which picks a loader by file extension. JPEG and PNG files get a WPF rotation derived from 画像の編集
 * and are decoded by GetImageSource. Other extensions go through Magick.NET and are scaled to fit
 * within 240 by 480. Failures during loading are swallowed and reported on the console.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ImageMagick;
using System.IO;

namespace IxvaTix
{
    /// <summary>
    /// IxvaTix.xaml の相互作用ロジック
    /// </summary>
    public partial class IxvaTix : UserControl
    {
        //依存プロパティ作成
        public static readonly DependencyProperty MyPathProperty = DependencyProperty.Register(
            nameof(MyPath), typeof(string), typeof(IxvaTix),
            new PropertyMetadata("", new PropertyChangedCallback(MyPathPropertyChanged)));

        //戻り値なしのコールバック
        private static void MyPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string value = Convert.ToString(e.NewValue);

            if (value == "")
            {
                return;
            }

            // Values set by bindings or styles skip the CLR setter, so the callback forwards
            // non-empty paths to MyPath, where the image loading lives. An empty or null path
            // returns early and keeps the current preview.
            IxvaTix IxvaTixControl = (IxvaTix)d;

            IxvaTixControl.MyPath = value;
        }
        //コントロール部分の画面
        public IxvaTix()
        {
            InitializeComponent();
        }
        private BitmapSource GetImageSource(string path, Rotation rotation= Rotation.Rotate0)
        {
            var bi = new BitmapImage();

            //jpegはストリームで開かないと回転させれない
            using (var s = File.OpenRead(path))
            {
                bi.BeginInit();
                bi.StreamSource = s;
                bi.DecodePixelWidth = 240;
                // OnLoad reads the whole stream during EndInit, which is why the stream can be
                // closed right after. Because only the width is set, the height follows the aspect
                // ratio, so a 4000x3000 photo decodes to 240x180.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.Rotation = rotation;
                bi.EndInit();
                // Freezing makes the bitmap read-only, so it can be used across threads.
                bi.Freeze();
                s.Close();
            }

            return bi;
        }


        //プロパティ作成
        public string MyPath
        {
            get { return (string)GetValue(MyPathProperty); }
            set
            {
                // SetCurrentValue keeps a binding on MyPath, so later source changes still arrive.
                SetCurrentValue(MyPathProperty, value);
                //ファイルのフルパスが渡ってくる。

                try
                {
                    // Lowercasing lets an extension such as ".JPG" match the comparisons below.
                    string extension = System.IO.Path.GetExtension(value).ToLower();

                    if (extension == ".jpg" || extension == ".jpeg" || extension == ".png")
                    {
                        var angle = new 画像の編集().回転の角度の取得(value);
                        // Any other result, such as a flipped orientation, keeps Rotate0.
                        Rotation rotation = Rotation.Rotate0;
                        if(angle== System.Drawing.RotateFlipType.RotateNoneFlipNone)
                        {
                            rotation = Rotation.Rotate0;
                        }
                        else if (angle == System.Drawing.RotateFlipType.Rotate90FlipNone)
                        {
                            rotation = Rotation.Rotate90;
                        }
                        else if (angle == System.Drawing.RotateFlipType.Rotate180FlipNone)
                        {
                            rotation = Rotation.Rotate180;
                        }
                        else if (angle == System.Drawing.RotateFlipType.Rotate270FlipNone)
                        {
                            rotation = Rotation.Rotate270;
                        }
                        MyImage.Source = GetImageSource(value,rotation);
                    }
                    else if (extension == ".png" || extension == ".bmp")
                    {
                        MyImage.Source = GetImageSource(value);
                    }
                    else
                    {
                        var img = new MagickImage(value, 240, 480);
                        // Resize keeps the aspect ratio within a 240x480 box, so a 1000x1000 image
                        // becomes 240x240.
                        img.Resize(240, 480);
                        MyImage.Source = img.ToBitmapSource();
                        img.Dispose();
                    }


                }
                catch
                {
                    // Any exception, including one for a missing file, ends here and leaves the
                    // previous preview on screen.
                    System.Console.WriteLine("対応していないファイルです");

                }

            }
        }
    }
}
