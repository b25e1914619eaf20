/*
 * Stand-in for the Windows API Code Pack's CommonOpenFileDialog, which no registry here serves.
 * It holds only the members that the album program calls and does their work through Windows
 * Forms' own dialogs: a FolderBrowserDialog when IsFolderPicker is set, otherwise an
 * OpenFileDialog that also accepts a name that does not exist yet (the PDF output asks for the
 * file to write).
 */
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public string Title { get; set; }
        public bool IsFolderPicker { get; set; }
        /// <summary>Where the dialog opens; DefaultDirectory is used when it is empty.</summary>
        public string InitialDirectory { get; set; }
        public string DefaultDirectory { get; set; }
        /// <summary>The chosen folder or file, after ShowDialog returned Ok.</summary>
        public string FileName { get; private set; } = "";

        public CommonFileDialogResult ShowDialog()
        {
            string start = string.IsNullOrEmpty(InitialDirectory) ? DefaultDirectory : InitialDirectory;
            if (IsFolderPicker)
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog { Description = Title, SelectedPath = start })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.SelectedPath;
                }
            }
            else
            {
                using (OpenFileDialog dlg = new OpenFileDialog { Title = Title, InitialDirectory = start, CheckFileExists = false })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.FileName;
                }
            }
            return CommonFileDialogResult.Ok;
        }
    }
}
