// Stand-in for the maker's RSG.Base library (no registry serves it): a configured project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace RSG.Base.Configuration
{
    /// <summary>
    /// A configured project and its branches.
    /// </summary>
    public interface IProject
    {
        /// <summary>
        /// Project name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Name shown to the user.
        /// </summary>
        string FriendlyName { get; }

        /// <summary>
        /// The configuration holding this project.
        /// </summary>
        IConfig Config { get; }

        /// <summary>
        /// The branch chosen when the project is chosen.
        /// </summary>
        IBranch DefaultBranch { get; }

        /// <summary>
        /// Branches by name.
        /// </summary>
        IDictionary<string, IBranch> Branches { get; }

        /// <summary>
        /// Root folder of the project's Perforce workspace.
        /// </summary>
        string SCMWorkspaceRoot { get; }

        /// <summary>
        /// Folder holding the Perforce server's depot and state.
        /// </summary>
        string SCMServer { get; }
    }

    /// <summary>
    /// Project read from a project element.
    /// </summary>
    internal class Project : IProject
    {
        #region Constructor
        /// <summary>
        /// Reads a project element; relative paths are taken from directory.
        /// </summary>
        public Project(IConfig config, XElement element, string directory)
        {
            this.Config = config;
            this.Name = (string)element.Attribute("name");
            this.FriendlyName = (string)element.Attribute("friendlyName");
            this.SCMWorkspaceRoot = ConfigFactory.GetFullPath(directory, (string)element.Attribute("workspace"));
            this.SCMServer = ConfigFactory.GetFullPath(directory, (string)element.Attribute("server"));
            this.Branches = element.Elements("branch")
                .Select(item => (IBranch)new Branch(item, directory))
                .ToDictionary(item => item.Name);
            this.DefaultBranch = this.Branches[(string)element.Attribute("defaultBranch")];
        }
        #endregion // Constructor

        #region Properties
        public string Name { get; private set; }
        public string FriendlyName { get; private set; }
        public IConfig Config { get; private set; }
        public IBranch DefaultBranch { get; private set; }
        public IDictionary<string, IBranch> Branches { get; private set; }
        public string SCMWorkspaceRoot { get; private set; }
        public string SCMServer { get; private set; }
        #endregion // Properties
    }
}
