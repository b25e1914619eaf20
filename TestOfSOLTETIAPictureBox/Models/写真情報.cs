namespace TestOfSOLTETIAPictureBox.Models
{
    /// <summary>
    /// One image file found for the picture list.
    /// </summary>
    public class 写真情報
    {
        /// <summary>Full path of the file.</summary>
        public string apath { get; set; }
    }
}
