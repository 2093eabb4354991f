using RSG.Base.Configuration;
using RSG.Editor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContentTreeWizard
{
    /// <summary>
    /// View model for a project and its branches.
    /// </summary>
    public class ProjectViewModel : NotifyPropertyChangedBase
    {
        #region Fields
        /// <summary>
        /// Private field for the <see cref="Project"/> property.
        /// </summary>
        private readonly IProject _project;

        /// <summary>
        /// Private field for the <see cref="Branches"/> property.
        /// </summary>
        private readonly IReadOnlyList<BranchViewModel> _branches;
        #endregion // Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="ProjectViewModel"/> class.
        /// </summary>
        public ProjectViewModel(IProject project)
        {
            this._project = project;
            this._branches = project.Branches.Values.Select(item => new BranchViewModel(item)).ToList();
        }
        #endregion // Constructor(s)

        #region Properties
        /// <summary>
        /// The project.
        /// </summary>
        public IProject Project
        {
            get { return this._project; }
        }

        /// <summary>
        /// One view model per branch of the project, holding the project's own branch objects.
        /// </summary>
        public IReadOnlyList<BranchViewModel> Branches
        {
            get { return this._branches; }
        }

        /// <summary>
        /// The name to show.
        /// </summary>
        public string Name
        {
            get { return this._project.FriendlyName; }
        }
        #endregion // Properties
    } // ContentTreeWizard.ProjectViewModel {Class}
} // ContentTreeWizard {Namespace}
