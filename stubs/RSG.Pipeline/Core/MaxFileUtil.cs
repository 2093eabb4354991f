// Stand-in for the maker's RSG.Pipeline library (no registry serves it): 3ds Max file helpers.
using System;
using System.IO;

namespace RSG.Pipeline.Core
{
    /// <summary>
    /// Helpers for 3ds Max scene files.
    /// </summary>
    public static class MaxFileUtil
    {
        /// <summary>
        /// Open-file dialog filter for 3ds Max scene files.
        /// </summary>
        public const string OpenFileDialogFilter = "3ds Max scene files (*.max)|*.max";

        /// <summary>
        /// True when path has the extension of a 3ds Max scene file.
        /// </summary>
        public static bool HasSupportedFileExtension(string path)
        {
            return String.Equals(Path.GetExtension(path), ".max", StringComparison.OrdinalIgnoreCase);
        }
    }
}
