using RSG.Base.Configuration;
using RSG.Editor;
using System;

namespace ContentTreeWizard
{
    /// <summary>
    /// View model for a branch.
    /// </summary>
    public class BranchViewModel : NotifyPropertyChangedBase
    {
        #region Fields
        /// <summary>
        /// Private field for the <see cref="Branch"/> property.
        /// </summary>
        private readonly IBranch _branch;
        #endregion // Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="BranchViewModel"/> class.
        /// </summary>
        public BranchViewModel(IBranch branch)
        {
            this._branch = branch;
        }
        #endregion // Constructor(s)

        #region Properties
        /// <summary>
        /// The branch.
        /// </summary>
        public IBranch Branch
        {
            get { return this._branch; }
        }

        /// <summary>
        /// The name to show.
        /// </summary>
        public string Name
        {
            get { return this._branch.Name; }
        }
        #endregion // Properties
    } // ContentTreeWizard.BranchViewModel {Class}
} // ContentTreeWizard {Namespace}
