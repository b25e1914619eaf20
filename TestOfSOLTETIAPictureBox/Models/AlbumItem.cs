using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TestOfSOLTETIAPictureBox.Models
{
    /// <summary>
    /// One album of the album page: a name and the folder whose pictures it shows. ReadData and
    /// WriteData keep the whole list in one XML file in the folder that MainWindow creates.
    /// </summary>
    public class AlbumItem
    {
        private static readonly string データファイル = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UsakoDX_MyAlbum_SC", "AlbumItems.xml");
        private static readonly XmlSerializer シリアライザー = new XmlSerializer(typeof(List<AlbumItem>));

        public string アルバム名 { get; set; }
        public string 親フォルダ名 { get; set; }
        public DateTime? 表示開始日 { get; set; }
        public int? 表示日数 { get; set; }
        public bool 全表示 { get; set; }

        /// <summary>
        /// Returns the saved albums in saved order; the list is empty before anything is saved.
        /// </summary>
        public List<AlbumItem> ReadData()
        {
            if (!File.Exists(データファイル)) return new List<AlbumItem>();
            using (FileStream stream = File.OpenRead(データファイル))
            {
                return (List<AlbumItem>)シリアライザー.Deserialize(stream);
            }
        }

        /// <summary>
        /// Replaces what was saved with the given albums.
        /// </summary>
        public void WriteData(IEnumerable<AlbumItem> items)
        {
            using (FileStream stream = File.Create(データファイル))
            {
                シリアライザー.Serialize(stream, new List<AlbumItem>(items));
            }
        }
    }
}
