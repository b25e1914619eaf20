/*
 * Shows one picture file, zoomed over black and filling the control; setting Myフルパス loads it, and
 * double-clicking hands the same path to the shell. GIF files keep their read stream in G_stream,
 * which setting My画像クリア to true closes after disposing the image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace FormSOLTETIAPictureBox
{
	public class FormSOLTETIAPictureBox : System.Windows.Forms.UserControl
	{
		private string myフルパス = "";
		private System.Windows.Forms.PictureBox PcbFormSOLTETIA;
		private bool my画像クリア;
		/// <summary>
		/// Opened only by a GIF load; other formats are read into memory inside GetMyイメージ.
		/// </summary>
		private FileStream G_stream;

		private System.ComponentModel.IContainer components = null;

		public FormSOLTETIAPictureBox()
		{
			// この呼び出しは、Windows フォーム デザイナで必要です。
			InitializeComponent();
			// Filling the control overrides the designer's fixed location and size.
			PcbFormSOLTETIA.Dock = DockStyle.Fill;//フォームにフィット
			PcbFormSOLTETIA.SizeMode = PictureBoxSizeMode.Zoom;//Zoomサイズ
			PcbFormSOLTETIA.BackColor = Color.Black;//背景黒
			PcbFormSOLTETIA.DoubleClick += new System.EventHandler(this.PcbFormSOLTETIA_DoubleClick);
		}

		private void PcbFormSOLTETIA_DoubleClick(object sender, EventArgs e) {
			//ダブルクリックで標準画像ソフトで表示
			try {
				System.Diagnostics.Process.Start( Myフルパス );
			} catch {
				Console.WriteLine("画像を開けませんでした");
			}
		}

		public bool My画像クリア {
			set {
				my画像クリア = value;
				//ファイルハンドルを開放するため、イメージを消してファイルをclose
				if ( my画像クリア ) {
					try {
						// The image is disposed before the stream closes; if no image or stream
						// exists, the call throws and the catch only logs.
						PcbFormSOLTETIA.Image.Dispose();
						PcbFormSOLTETIA.Image = null;
						G_stream.Close();
					} catch {
						Console.WriteLine("画像をクリアできませんでした");
					}
				}
			}
			get {
				return my画像クリア;
			}
		}

		public string Myフルパス {	// 存在するファイル名の絶対パスを指定
			get {
				return myフルパス;
			}
			set {
				// The path is stored before loading, so double-click uses the new path; a failed
				// load logs and drops the earlier picture, which no longer matches the path.
				myフルパス = value;	
				try {
					PcbFormSOLTETIA.Image = GetMyイメージ(value);
				} catch {
					PcbFormSOLTETIA.Image = null;
					Console.WriteLine("イメージを登録できませんでした");
				}
			}
		}

		private Image GetMyイメージ(string apath){//絶対パスファイル名の拡張子を分ける
			Image result;
			// The extension is lower-cased, so "photo.GIF" also takes the GIF branch.
			string myextension = Path.GetExtension( apath ).ToLower();
			if( myextension != ".gif" ){
				// The file is read whole and closed at once, even when it is no picture; the image
				// keeps the memory stream it needs for as long as it lives.
				result = Image.FromStream( new MemoryStream( File.ReadAllBytes( apath ) ) );
			} else {
				// The previous GIF's stream is closed before the next one takes its place.
				G_stream?.Close();
				G_stream = new FileStream(apath, FileMode.Open, FileAccess.Read);
				result = Image.FromStream( G_stream );
			}
			return result;
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.PcbFormSOLTETIA = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.PcbFormSOLTETIA)).BeginInit();
			this.SuspendLayout();
			// 
			// PcbFormSOLTETIA
			// 
			this.PcbFormSOLTETIA.Location = new System.Drawing.Point(19, 18);
			this.PcbFormSOLTETIA.Name = "PcbFormSOLTETIA";
			this.PcbFormSOLTETIA.Size = new System.Drawing.Size(83, 75);
			this.PcbFormSOLTETIA.TabIndex = 0;
			this.PcbFormSOLTETIA.TabStop = false;
			// 
			// FormSOLTETIAPictureBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PcbFormSOLTETIA);
			this.Name = "FormSOLTETIAPictureBox";
			this.Size = new System.Drawing.Size(240, 240);
			((System.ComponentModel.ISupportInitialize)(this.PcbFormSOLTETIA)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
