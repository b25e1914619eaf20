using System;
using System.IO;

namespace TestOfSOLTETIAPictureBox.ViewModels
{
    /// <summary>
    /// Gives a copied or converted picture the times of its source file.
    /// </summary>
    public class 撮影日時の変更
    {
        public void 変更(string path, DateTime creation, DateTime lastWrite, DateTime lastAccess)
        {
            File.SetCreationTime(path, creation);
            File.SetLastWriteTime(path, lastWrite);
            File.SetLastAccessTime(path, lastAccess);
        }
    }
}
