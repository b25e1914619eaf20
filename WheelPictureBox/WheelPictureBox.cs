/*
 * Shows one picture scaled to fit inside a docked PictureBox and forwards mouse-wheel turns over
 * that picture to the host through MyAfterWheel. The picture comes either from an Image assigned
 * directly or from a file path loaded on assignment; both routes write to the same inner
 * PictureBox, so the last assignment wins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace フォルダを指定して画像を一覧表示
{
    public class WheelPictureBox : System.Windows.Forms.UserControl
    {
        public delegate void MyAfterWheelEventHandler(object sender, System.Windows.Forms.MouseEventArgs e);
        public delegate void MyClearImageEventHandler(object sender, System.Windows.Forms.MouseEventArgs e);
        [global::System.ComponentModel.Browsable(true)]
        public event MyAfterWheelEventHandler MyAfterWheel;
        [global::System.ComponentModel.Browsable(true)]
        public event MyClearImageEventHandler MyClearImage;

        public WheelPictureBox()
        {
            this.InitializeComponent();
            // The wheel is hooked on the inner PictureBox, so the sender passed on to MyAfterWheel
            // subscribers is that PictureBox, not this control.
            MyPCB.MouseWheel += WheelPictureBox_MyMouseWheel;
            MyClearImage += new MyClearImageEventHandler(WheelPictureBox_MyClearImage);
        }

        private void WheelPictureBox_MyClearImage(object sender, MouseEventArgs e)
        {
            if (MyClearImage != null)
            {
                MyPCB.Image = null;
            }
        }

        private void WheelPictureBox_MyMouseWheel(object sender, MouseEventArgs e)
        {
            if (MyAfterWheel != null)
            {
                MyAfterWheel(sender, e);
            }
        }

        private Image myイメージ = null;

        public Image Myイメージ
        {
            get { return myイメージ; }
            set {
                // Assigning null clears the displayed picture.
                myイメージ = value;
                if (value != null)
                {
                    MyPCB.Image = myイメージ;
                }
                else
                {
                    MyPCB.Image = null;
                }
            }
        }

        private string myフルパス = "";
        public string Myフルパス
        {
            get { return myフルパス; }
            set { 
                myフルパス = value;
                // An empty path keeps whatever picture is already shown; null is not empty, so it
                // reaches Image.FromFile, which throws on null, missing or unreadable files.
                if( value != "")
                {
                    // Myイメージ is not updated here, so after a path load its getter still returns
                    // the earlier value. The picture an earlier path loaded is disposed, which lets
                    // its file go; one assigned through Myイメージ belongs to the caller.
                    Image shown = MyPCB.Image;
                    MyPCB.Image = System.Drawing.Image.FromFile(value);
                    if (shown != myイメージ) shown?.Dispose();
                }
            }
        }

        private void MyPCB_Click(object sender, EventArgs e)
        {
            // Clicking gives the PictureBox focus so that wheel events reach it.
            MyPCB.Focus();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.MyPCB = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.MyPCB)).BeginInit();
            this.SuspendLayout();            
            this.MyPCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MyPCB.Location = new System.Drawing.Point(0, 0);
            this.MyPCB.Name = "MyPCB";
            this.MyPCB.Size = new System.Drawing.Size(800, 450);
            this.MyPCB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.MyPCB.TabIndex = 0;
            this.MyPCB.TabStop = false;
            this.MyPCB.Click += new System.EventHandler(this.MyPCB_Click);
            this.Controls.Add(this.MyPCB);
            this.Name = "WheelPictureBox";
            this.Size = new System.Drawing.Size(800, 450);
            ((System.ComponentModel.ISupportInitialize)(this.MyPCB)).EndInit();
            this.ResumeLayout(false);
        }
        private System.Windows.Forms.PictureBox MyPCB;
    }
    /// <summary>
    /// Holds the full path of one listed picture file.
    /// </summary>
    public class 表示項目
    {
        public string フルパス { get; set; }
    }
}
