// Stand-in for the maker's RSG.SourceControl.Perforce library (no registry serves it): maps
// workspace files to depot files.
using System;
using System.Linq;

namespace RSG.SourceControl.Perforce
{
    /// <summary>
    /// A workspace file and its depot name.
    /// </summary>
    public class FileMapping
    {
        /// <summary>
        /// Initialises a mapping.
        /// </summary>
        private FileMapping(string depotFilename)
        {
            this.DepotFilename = depotFilename;
        }

        /// <summary>
        /// The file's depot name.
        /// </summary>
        public string DepotFilename { get; private set; }

        /// <summary>
        /// Maps each workspace file to its depot name.
        /// </summary>
        public static FileMapping[] Create(P4 p4, string[] filenames)
        {
            return filenames.Select(filename => new FileMapping(p4.GetDepotFilename(filename))).ToArray();
        }
    }
}
