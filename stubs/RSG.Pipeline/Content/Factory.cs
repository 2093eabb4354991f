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
            return LoadDocuments(branch).Keys;
        }

        /// <summary>
        /// Reads the content tree of a branch.
        /// </summary>
        public static IContentTree CreateTree(IBranch branch)
        {
            return new ContentTree(branch, LoadDocuments(branch).Values);
        }

        /// <summary>
        /// Loads the branch's content files by full path, the root content file first.
        /// </summary>
        private static IDictionary<string, XDocument> LoadDocuments(IBranch branch)
        {
            IDictionary<string, XDocument> documents = new Dictionary<string, XDocument>(StringComparer.OrdinalIgnoreCase);
            AddDocuments(Path.GetFullPath(branch.Content), documents);
            return documents;
        }

        /// <summary>
        /// Loads filename, when on disk and not yet loaded, then the files it includes.
        /// </summary>
        private static void AddDocuments(string filename, IDictionary<string, XDocument> documents)
        {
            if (!File.Exists(filename) || documents.ContainsKey(filename))
            {
                return;
            }
            XDocument document = XDocument.Load(filename);
            documents.Add(filename, document);

            string directory = Path.GetDirectoryName(filename);
            foreach (XElement include in document.Descendants().Where(item => item.Name.LocalName == "include"))
            {
                AddDocuments(Path.GetFullPath(Path.Combine(directory, (string)include.Attribute("href"))), documents);
            }
        }
    }
}
