namespace TestOfSOLTETIAPictureBox.Models
{
    /// <summary>
    /// Whether the picture loaded at a place of the listing has been sent to the Recycle Bin.
    /// </summary>
    public class 削除情報
    {
        public int 元の順番 { get; set; }
        public bool 削除した { get; set; }
    }
}
