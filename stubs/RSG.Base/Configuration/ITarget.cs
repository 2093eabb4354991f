// Stand-in for the maker's RSG.Base library (no registry serves it): a branch's build target.
using System;
using System.Collections.Generic;

namespace RSG.Base.Configuration
{
    /// <summary>
    /// A platform's build target of a branch.
    /// </summary>
    public interface ITarget
    {
        /// <summary>
        /// The branch's variables plus target, this platform's build folder.
        /// </summary>
        IEnvironment Environment { get; }
    }

    /// <summary>
    /// Target with its build folder.
    /// </summary>
    internal class Target : ITarget
    {
        #region Constructor
        /// <summary>
        /// Copies the branch's variables and adds target for the build folder.
        /// </summary>
        public Target(IEnvironment branchEnvironment, string folder)
        {
            this.Environment = new Environment();
            foreach (KeyValuePair<string, string> item in branchEnvironment)
            {
                this.Environment.Add(item.Key.Substring(2, item.Key.Length - 3), item.Value);
            }
            this.Environment.Add("target", folder);
        }
        #endregion // Constructor

        #region Properties
        public IEnvironment Environment { get; private set; }
        #endregion // Properties
    }
}
