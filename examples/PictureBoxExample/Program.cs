/*
 * Example for the two Windows Forms picture controls: the pictures named on the command line are
 * shown in a WheelPictureBox (left) and a FormSOLTETIAPictureBox (right). Click the left picture,
 * then turn the wheel over it to move to the next or previous picture; double-click the right one
 * to open its file in the system's default program.
 */
using System;
using System.Windows.Forms;
using フォルダを指定して画像を一覧表示;

namespace PictureBoxExample
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] paths)
        {
            if (paths.Length == 0)
            {
                Console.WriteLine("usage: PictureBoxExample.exe PICTURE [PICTURE ...]");
                return;
            }
            Application.EnableVisualStyles();
            WheelPictureBox wheel = new WheelPictureBox { Dock = DockStyle.Fill, Myフルパス = paths[0] };
            FormSOLTETIAPictureBox.FormSOLTETIAPictureBox soltetia = new FormSOLTETIAPictureBox.FormSOLTETIAPictureBox { Dock = DockStyle.Fill, Myフルパス = paths[0] };
            int current = 0;
            wheel.MyAfterWheel += (sender, e) =>
            {
                // As on the album's edit page: down moves on, up moves back, wrapping at both ends.
                if (e.Delta < 0) current = current < paths.Length - 1 ? current + 1 : 0;
                else if (e.Delta > 0) current = current > 0 ? current - 1 : paths.Length - 1;
                wheel.Myフルパス = paths[current];
                // Lets the previous file go before the next one is opened.
                soltetia.My画像クリア = true;
                soltetia.Myフルパス = paths[current];
                Console.WriteLine(paths[current]);
            };

            TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panel.Controls.Add(wheel, 0, 0);
            panel.Controls.Add(soltetia, 1, 0);
            Form form = new Form { Text = "PictureBoxExample", Width = 900, Height = 480 };
            form.Controls.Add(panel);
            Application.Run(form);
        }
    }
}
