/*
 * Drives WheelPictureBox and FormSOLTETIAPictureBox without showing a window. Inner reads each
 * control's private inner PictureBox by field name, and input is simulated by invoking Control's
 * protected OnMouseWheel and OnDoubleClick through reflection. Picture files come from the class's
 * shared TempFolder.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using フォルダを指定して画像を一覧表示;

namespace PhotoAlbum.Tests
{
    public class PictureBoxTests : IClassFixture<TempFolder>
    {
        private readonly TempFolder folder;

        public PictureBoxTests(TempFolder folder) => this.folder = folder;

        /// <summary>
        /// GetField returns null for a renamed field, so GetValue then throws and the test fails
        /// before any assertion.
        /// </summary>
        private static PictureBox Inner(Control control, string name) =>
            (PictureBox)control.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);

        [Fact]
        public void WheelPictureBox_shows_an_assigned_image_and_null_clears_it()
        {
            using (WheelPictureBox box = new WheelPictureBox())
            using (Bitmap bitmap = new Bitmap(3, 3))
            {
                box.Myイメージ = bitmap;
                // Same, not Equal: the control must show the very Bitmap it was given.
                Assert.Same(bitmap, Inner(box, "MyPCB").Image);
                box.Myイメージ = null;
                Assert.Null(Inner(box, "MyPCB").Image);
            }
        }

        [Fact]
        public void WheelPictureBox_loads_a_path_and_an_empty_path_keeps_the_picture()
        {
            using (WheelPictureBox box = new WheelPictureBox())
            {
                box.Myフルパス = folder.Picture("wheel.png", 5, 3);
                Image shown = Inner(box, "MyPCB").Image;
                // A 5 by 3 picture is used so that the size proves it was read from the file and
                // is not the fixture's default 4 by 2.
                Assert.Equal(new Size(5, 3), shown.Size);
                box.Myフルパス = "";
                Assert.Same(shown, Inner(box, "MyPCB").Image);
            }
        }

        [Fact]
        public void WheelPictureBox_hands_a_wheel_turn_over_the_picture_to_MyAfterWheel()
        {
            using (WheelPictureBox box = new WheelPictureBox())
            {
                object sender = null;
                int delta = 0;
                box.MyAfterWheel += (s, e) => { sender = s; delta = e.Delta; };
                PictureBox inner = Inner(box, "MyPCB");
                // Calling OnMouseWheel on the inner box raises its MouseWheel event, which
                // WheelPictureBox hooked in its constructor; a delta of -120 is one notch toward
                // the user.
                typeof(Control).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(inner, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, -120) });
                Assert.Same(inner, sender);
                Assert.Equal(-120, delta);
            }
        }

        /// <summary>
        /// Runs once with a GIF and once with an upper-case PNG extension.
        /// </summary>
        [Theory]
        [InlineData("shown.gif")]
        [InlineData("shown.PNG")]
        public void FormSOLTETIAPictureBox_shows_a_file_and_clearing_lets_it_go(string name)
        {
            string path = folder.Picture(name, 6, 4);
            using (FormSOLTETIAPictureBox.FormSOLTETIAPictureBox box = new FormSOLTETIAPictureBox.FormSOLTETIAPictureBox())
            {
                box.Myフルパス = path;
                Assert.Equal(new Size(6, 4), Inner(box, "PcbFormSOLTETIA").Image.Size);
                box.My画像クリア = true;
                Assert.Null(Inner(box, "PcbFormSOLTETIA").Image);
                // Opening with FileShare.None throws IOException while any handle to the file is
                // still open, so this fails unless clearing released the file.
                new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
        }

        [Fact]
        public void FormSOLTETIAPictureBox_double_click_without_a_picture_does_not_throw()
        {
            using (FormSOLTETIAPictureBox.FormSOLTETIAPictureBox box = new FormSOLTETIAPictureBox.FormSOLTETIAPictureBox())
            {
                // The test passes by not throwing; an exception from the handler would arrive
                // wrapped in a TargetInvocationException.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Inner(box, "PcbFormSOLTETIA"), new object[] { System.EventArgs.Empty });
            }
        }
    }
}
