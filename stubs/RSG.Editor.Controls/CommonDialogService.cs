// Stand-in for the maker's RSG.Editor.Controls library (no registry serves it): the common
// dialog service.
using System;
using Microsoft.Win32;
using Forms = System.Windows.Forms;

namespace RSG.Editor.Controls
{
    /// <summary>
    /// Shows the system's open-file and folder dialogs.
    /// </summary>
    public class CommonDialogService : ICommonDialogService
    {
        /// <summary>
        /// Lets the user choose one or more files to open.
        /// </summary>
        public bool ShowOpenFile(string directory, string filename, string filter, int filterIndex, out string[] files)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = directory;
            dialog.FileName = filename;
            dialog.Filter = filter;
            dialog.FilterIndex = filterIndex;
            dialog.Multiselect = true;

            bool chosen = dialog.ShowDialog() == true;
            files = chosen ? dialog.FileNames : new string[0];
            return chosen;
        }

        /// <summary>
        /// Lets the user choose a folder. The system dialog keeps no state per id.
        /// </summary>
        public bool ShowSelectFolder(Guid id, string directory, string title, out string folder)
        {
            using (Forms.FolderBrowserDialog dialog = new Forms.FolderBrowserDialog())
            {
                dialog.SelectedPath = directory;
                dialog.Description = title;

                bool chosen = dialog.ShowDialog() == Forms.DialogResult.OK;
                folder = chosen ? dialog.SelectedPath : null;
                return chosen;
            }
        }
    }
}
