// Stand-in for the maker's RSG.Base library (no registry serves it): a project's branch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace RSG.Base.Configuration
{
    /// <summary>
    /// A branch of a project: its folders, variables and build targets.
    /// </summary>
    public interface IBranch
    {
        /// <summary>
        /// Branch name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Art folder, the value of the art variable.
        /// </summary>
        string Art { get; }

        /// <summary>
        /// Root content tree file.
        /// </summary>
        string Content { get; }

        /// <summary>
        /// The branch's variables.
        /// </summary>
        IEnvironment Environment { get; }

        /// <summary>
        /// Build targets by platform.
        /// </summary>
        IDictionary<string, ITarget> Targets { get; }
    }

    /// <summary>
    /// Branch read from a branch element.
    /// </summary>
    internal class Branch : IBranch
    {
        #region Constructor
        /// <summary>
        /// Reads a branch element: its variables and targets are folders, relative ones taken
        /// from directory.
        /// </summary>
        public Branch(XElement element, string directory)
        {
            this.Name = (string)element.Attribute("name");
            this.Content = ConfigFactory.GetFullPath(directory, (string)element.Attribute("content"));
            this.Environment = new Environment();
            foreach (XElement variable in element.Elements("variable"))
            {
                this.Environment.Add((string)variable.Attribute("name"),
                    ConfigFactory.GetFullPath(directory, (string)variable.Attribute("value")));
            }
            this.Art = this.Environment.Subst("$(art)");
            this.Targets = element.Elements("target").ToDictionary(
                item => (string)item.Attribute("platform"),
                item => (ITarget)new Target(this.Environment,
                    ConfigFactory.GetFullPath(directory, (string)item.Attribute("folder"))));
        }
        #endregion // Constructor

        #region Properties
        public string Name { get; private set; }
        public string Art { get; private set; }
        public string Content { get; private set; }
        public IEnvironment Environment { get; private set; }
        public IDictionary<string, ITarget> Targets { get; private set; }
        #endregion // Properties
    }
}
