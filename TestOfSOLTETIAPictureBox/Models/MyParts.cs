using System.Windows.Media;

namespace TestOfSOLTETIAPictureBox.Models
{
    /// <summary>
    /// One row of the picture list. The rows are rebound by removing and reinserting them, so no
    /// change notification is raised here.
    /// </summary>
    public class MyParts
    {
        /// <summary>Full path of the picture file.</summary>
        public string MPAPath { get; set; }
        /// <summary>File name, shown as the row's CheckBox text.</summary>
        public string MPSPath { get; set; }
        /// <summary>Whether the picture is chosen for output.</summary>
        public bool MPCkb { get; set; }
        public SolidColorBrush MPColorBrush { get; set; }
        /// <summary>Place in the listing when it was loaded; it travels with the picture.</summary>
        public int MPOrder { get; set; }
        /// <summary>Output progress, 0 to 100.</summary>
        public int MPProgress { get; set; }
    }
}
