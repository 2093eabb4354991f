// Stand-in for the maker's RSG.Editor library (no registry serves it): common dialogs.
using System;

namespace RSG.Editor
{
    /// <summary>
    /// Shows the common file and folder dialogs.
    /// </summary>
    public interface ICommonDialogService
    {
        /// <summary>
        /// Lets the user choose files to open.
        /// </summary>
        /// <returns>True when the user chose.</returns>
        bool ShowOpenFile(string directory, string filename, string filter, int filterIndex, out string[] files);

        /// <summary>
        /// Lets the user choose a folder.
        /// </summary>
        /// <returns>True when the user chose.</returns>
        bool ShowSelectFolder(Guid id, string directory, string title, out string folder);
    }
}
