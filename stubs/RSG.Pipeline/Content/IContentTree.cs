// Stand-in for the maker's RSG.Pipeline library (no registry serves it): the content tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RSG.Base.Configuration;

namespace RSG.Pipeline.Content
{
    /// <summary>
    /// A branch's content tree.
    /// </summary>
    public interface IContentTree
    {
        /// <summary>
        /// True when a node of the tree names the file.
        /// </summary>
        bool IsFile(string path);
    }

    /// <summary>
    /// Content tree read from content files; elements are matched by local name.
    /// </summary>
    internal class ContentTree : IContentTree
    {
        #region Fields
        /// <summary>
        /// Full paths of the tree's nodes, after the branch's substitution.
        /// </summary>
        private readonly ISet<string> _paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Collects the node paths of the documents.
        /// </summary>
        public ContentTree(IBranch branch, IEnumerable<XDocument> documents)
        {
            IEnumerable<XElement> pathData = documents
                .SelectMany(doc => doc.Descendants())
                .Where(item => item.Name.LocalName == "node")
                .SelectMany(node => node.Elements())
                .Where(item => item.Name.LocalName == "data" && (string)item.Attribute("key") == "path");
            foreach (XElement data in pathData)
            {
                this._paths.Add(Path.GetFullPath(branch.Environment.Subst(data.Value)));
            }
        }
        #endregion // Constructor

        #region Methods
        public bool IsFile(string path)
        {
            return this._paths.Contains(Path.GetFullPath(path));
        }
        #endregion // Methods
    }
}
