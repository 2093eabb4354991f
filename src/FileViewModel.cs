using RSG.Editor;
using RSG.Pipeline.Core;
using System;

namespace ContentTreeWizard
{
    /// <summary>
    /// View model for a scene file to add to the content tree.
    /// </summary>
    public class FileViewModel : NotifyPropertyChangedBase
    {
        #region Fields
        /// <summary>
        /// Private field for the <see cref="Filepath"/> property.
        /// </summary>
        private readonly string _filepath;

        /// <summary>
        /// Private field for the <see cref="ExistsInContentTree"/> property.
        /// </summary>
        private bool _existsInContentTree;

        /// <summary>
        /// Private field for the <see cref="IsRootedUnderArt"/> property.
        /// </summary>
        private bool _isRootedUnderArt;

        /// <summary>
        /// Private field for the <see cref="SceneType"/> property.
        /// </summary>
        private SceneType _sceneType;

        /// <summary>
        /// Private field for the <see cref="Prefix"/> property.
        /// </summary>
        private string _prefix = String.Empty;
        #endregion // Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="FileViewModel"/> class.
        /// </summary>
        public FileViewModel(string filepath, bool existsInContentTree, bool isRootedUnderArt)
        {
            this._filepath = filepath;
            this._existsInContentTree = existsInContentTree;
            this._isRootedUnderArt = isRootedUnderArt;
        }
        #endregion // Constructor(s)

        #region Properties
        /// <summary>
        /// Full path of the scene file.
        /// </summary>
        public string Filepath
        {
            get { return this._filepath; }
        }

        /// <summary>
        /// Flag indicating whether the file is already in the content tree.
        /// </summary>
        public bool ExistsInContentTree
        {
            get { return this._existsInContentTree; }
            set { this.SetProperty(ref this._existsInContentTree, value, "ExistsInContentTree"); }
        }

        /// <summary>
        /// Flag indicating whether the file is under the branch's art folder.
        /// </summary>
        public bool IsRootedUnderArt
        {
            get { return this._isRootedUnderArt; }
            set { this.SetProperty(ref this._isRootedUnderArt, value, "IsRootedUnderArt", "NotRootedUnderArt"); }
        }

        /// <summary>
        /// Flag indicating whether the file is outside the branch's art folder.
        /// </summary>
        public bool NotRootedUnderArt
        {
            get { return !this._isRootedUnderArt; }
        }

        /// <summary>
        /// The scene type chosen for the file.
        /// </summary>
        public SceneType SceneType
        {
            get { return this._sceneType; }
            set { this.SetProperty(ref this._sceneType, value, "SceneType"); }
        }

        /// <summary>
        /// The prefix chosen for the file.
        /// </summary>
        public string Prefix
        {
            get { return this._prefix; }
            set { this.SetProperty(ref this._prefix, value, "Prefix"); }
        }
        #endregion // Properties
    } // ContentTreeWizard.FileViewModel {Class}
} // ContentTreeWizard {Namespace}
