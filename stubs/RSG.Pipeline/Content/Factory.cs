// Stand-in for the maker's RSG.Pipeline library (no registry serves it): reads a branch's content
// tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RSG.Base.Configuration;

namespace RSG.Pipeline.Content
{
    /// <summary>
    /// Reads the content tree files of a branch.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// The branch's root content file and every file reached from it through xi:include
        /// hrefs, relative to the including file, for those on disk.
        /// </summary>
        public static IEnumerable<string> GetFilenames(IBranch branch)
        {
            List<string> filenames = new List<string>();
            AddFilenames(Path.GetFullPath(branch.Content), filenames);
            return filenames;
        }

        /// <summary>
        /// Reads the content tree of a branch.
        /// </summary>
        public static IContentTree CreateTree(IBranch branch)
        {
            return new ContentTree(branch, GetFilenames(branch).Select(filename => XDocument.Load(filename)));
        }

        /// <summary>
        /// Adds filename, when on disk and not yet added, then the files it includes.
        /// </summary>
        private static void AddFilenames(string filename, List<string> filenames)
        {
            if (!File.Exists(filename) || filenames.Contains(filename, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }
            filenames.Add(filename);

            string directory = Path.GetDirectoryName(filename);
            foreach (XElement include in XDocument.Load(filename).Descendants().Where(item => item.Name.LocalName == "include"))
            {
                AddFilenames(Path.GetFullPath(Path.Combine(directory, (string)include.Attribute("href"))), filenames);
            }
        }
    }
}
