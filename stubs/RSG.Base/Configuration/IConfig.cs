// Stand-in for the maker's RSG.Base library (no registry serves it): the tools configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace RSG.Base.Configuration
{
    /// <summary>
    /// The tools configuration: every project, one of them the core project.
    /// </summary>
    public interface IConfig
    {
        /// <summary>
        /// The core project.
        /// </summary>
        IProject CoreProject { get; }

        /// <summary>
        /// Every configured project by name.
        /// </summary>
        IDictionary<string, IProject> AllProjects();
    }

    /// <summary>
    /// Tools configuration read from a config element.
    /// </summary>
    internal class Config : IConfig
    {
        #region Fields
        /// <summary>
        /// Every project by name, in file order.
        /// </summary>
        private readonly IDictionary<string, IProject> _projects;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Reads the projects of a config element; relative paths are taken from directory.
        /// </summary>
        public Config(XElement element, string directory)
        {
            this._projects = element.Elements("project")
                .Select(item => (IProject)new Project(this, item, directory))
                .ToDictionary(item => item.Name);
            this.CoreProject = this._projects[(string)element.Attribute("core")];
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// The core project.
        /// </summary>
        public IProject CoreProject { get; private set; }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Every configured project by name.
        /// </summary>
        public IDictionary<string, IProject> AllProjects()
        {
            return this._projects;
        }
        #endregion // Methods
    }
}
