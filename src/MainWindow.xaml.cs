/*
 * Runs a multi-page wizard that adds files to a content tree for a chosen project and branch. The
 * constructor makes a MainWindowViewModel the DataContext, shows the first page and hooks
 * PageChanging. That handler compares page headers to spot particular transitions, runs checks for
 * them, and cancels the move when a check fails. Going from branch selection to file selection can
 * sync the branch's content tree files from Perforce first, repeating a preview sync until nothing
 * is pending or the user declines. Finish asks the view model to add the files, reports the
 * result, sets the completion flag and closes the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RSG.Base.Configuration;
using RSG.Base.Extensions;
using RSG.Base.Logging;
using RSG.Editor.Controls;
using RSG.Pipeline.Content;
using RSG.SourceControl.Perforce;
using P4API;

namespace ContentTreeWizard
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RsMainWindow
    {
        #region Fields
        /// <summary>
        /// True when the wizard has been completed.
        /// </summary>
        private bool _wizardCompleted;

        /// <summary>
        /// Log object.
        /// </summary>
        private readonly ILog _log;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Class constructor.  Sets various signals for internal events.
        /// </summary>
        public MainWindow(ILog log)
        {
            // Stored for TrySyncFiles, which writes Perforce sync errors here rather than
            // reporting them to the user.
            this._log = log;

            InitializeComponent();

            // Set up the main window's DataContext.
            this.DataContext = new MainWindowViewModel();
            // First throws InvalidOperationException if the wizard declares no pages, so the XAML
            // must supply at least one.
            this.Wizard.ActivePage = this.Wizard.Pages.First();

            // Because these handlers are attached after ActivePage is set, the initial page
            // selection is not checked by WizardPageChanging.
            this.Wizard.PageChanging += this.WizardPageChanging;
            this.Wizard.PageChanged += this.WizardPageChanged;
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// True when the wizard has been completed.
        /// </summary>
        public bool WizardCompleted
        {
            // Only WizardFinish sets the backing field, so a window closed through Cancel or the
            // title bar reports false.
            get { return this._wizardCompleted; }
        }
        #endregion // Properties

        #region Control Event Handlers
        /// <summary>
        /// Transitions are identified by comparing header strings, so only three from/to pairs are
        /// checked and any other move, including going back, passes through. Setting e.Cancel keeps
        /// the wizard on the current page.
        /// </summary>
        private void WizardPageChanging(object sender, RSG.Editor.Controls.Wizard.WizardPageChangingEventArgs e)
        {
            MainWindowViewModel dataContext = (MainWindowViewModel)this.DataContext;

            if ((e.FromPage.Header == ContentTreeWizard.Resources.StringTable.BranchSelectionPage_Header)
                && (e.ToPage.Header == ContentTreeWizard.Resources.StringTable.FileSelectionPage_Header))
            {
                // Syncing runs before the flags are refreshed, so the flags reflect any content
                // tree files the user just chose to sync.
                this.OptionallySyncContentTree(dataContext.SelectedProject.Project, dataContext.SelectedBranch.Branch);
                dataContext.UpdateFileViewModelFlags();
            }
            else if ((e.FromPage.Header == ContentTreeWizard.Resources.StringTable.FileSelectionPage_Header)
                && (e.ToPage.Header == ContentTreeWizard.Resources.StringTable.TargetFolderPage_Header))
            {
                // This query is lazy, so Any and the Select below each enumerate Files again.
                IEnumerable<FileViewModel> nonRootedFileViewModels = dataContext.Files.Where(item => item.NotRootedUnderArt);
                if (nonRootedFileViewModels.Any())
                {
                    // The message receives the branch's Art root and the offending paths, one per
                    // line.
                    string text = String.Format(
                        ContentTreeWizard.Resources.StringTable.FileSelectionPage_NonRootedFilesMessage,
                        dataContext.SelectedBranch.Branch.Art,
                        String.Join("\n", nonRootedFileViewModels.Select(item => item.Filepath))
                        );

                    RsMessageBox.Show(
                        this,
                        text,
                        ContentTreeWizard.Resources.StringTable.FileSelectionPage_NonRootedFilesCaption,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                        );
                    e.Cancel = true;
                    return;
                }

                // Also lazy; Count and the later Any and Select each re-evaluate
                // ExistsInContentTree over Files.
                IEnumerable<FileViewModel> existingFileViewModels = dataContext.Files.Where(item => item.ExistsInContentTree);
                int numExistingFileViewModels = existingFileViewModels.Count();

                // For example, 5 of 5 files already present is an error, while 3 of 5 falls to the
                // question below. An empty Files list gives 0 == 0 and is also blocked here.
                if (numExistingFileViewModels == dataContext.Files.Count)
                {
                    RsMessageBox.Show(
                        this,
                        ContentTreeWizard.Resources.StringTable.FileSelectionPage_AllFilesInContentTreeMessage,
                        ContentTreeWizard.Resources.StringTable.FileSelectionPage_AllFilesInContentTreeCaption,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                        );
                    e.Cancel = true;
                    return;
                }

                if (existingFileViewModels.Any())
                {
                    // Arguments are the existing count, the total count and the existing paths
                    // joined by newlines.
                    string text = String.Format(
                        ContentTreeWizard.Resources.StringTable.FileSelectionPage_SomeFilesInContentTreeMessage,
                        numExistingFileViewModels,
                        dataContext.Files.Count,
                        String.Join("\n", existingFileViewModels.Select(item => item.Filepath))
                        );

                    // No is the default button, so pressing Enter without choosing cancels the
                    // page change.
                    MessageBoxResult result = RsMessageBox.Show(
                        this,
                        text,
                        ContentTreeWizard.Resources.StringTable.FileSelectionPage_SomeFilesInContentTreeCaption,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question,
                        MessageBoxResult.No
                        );

                    if (result == MessageBoxResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            else if ((e.FromPage.Header == ContentTreeWizard.Resources.StringTable.TargetFolderPage_Header)
                     && (e.ToPage.Header == ContentTreeWizard.Resources.StringTable.SummaryPage_Header)
                     && !dataContext.ValidateTargetFolder())
            {
                // ValidateTargetFolder runs only when both headers match, because && stops at the
                // first false operand.
                e.Cancel = true;
            }
        }

        private void WizardPageChanged(object sender, RSG.Editor.Controls.Wizard.WizardPageChangedEventArgs e)
        {

        }

        /// <summary>
        /// Command handlers; these two only ask the wizard to move and leave any checks to the
        /// PageChanging handler.
        /// </summary>
        private void WizardNext(object sender, ExecutedRoutedEventArgs e)
        {
            this.Wizard.NavigateNext();
        }

        private void WizardPrevious(object sender, ExecutedRoutedEventArgs e)
        {
            this.Wizard.NavigatePrevious();
        }

        private void WizardCancel(object sender, ExecutedRoutedEventArgs e)
        {
            // Closes without setting _wizardCompleted, so WizardCompleted stays false.
            this.Close();
        }

        private void WizardFinish(object sender, ExecutedRoutedEventArgs e)
        {
            MainWindowViewModel dataContext = (MainWindowViewModel)this.DataContext;
            // The completion flag below is set whether or not adding succeeded, so WizardCompleted
            // means the user finished, not that the update worked.
            if (dataContext.AddFilesToContentTree())
            {
                RsMessageBox.Show(
                    ContentTreeWizard.Resources.StringTable.SummaryPage_UpdateSuccess,
                    Title,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information
                    );
            }
            else
            {
                RsMessageBox.Show(
                    ContentTreeWizard.Resources.StringTable.SummaryPage_UpdateFailed,
                    Title,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                    );
            }

            this._wizardCompleted = true;
            this.Close();
        }
        #endregion // Control Event Handlers

        #region Private Methods
        /// <summary>
        /// Sync the project-specific content tree if it doesn't already exist in the project's workspace.
        /// </summary>
        /// <param name="project">Reference to the current project.</param>
        /// <param name="branch">Reference to the current branch.</param>
        private void OptionallySyncContentTree(IProject project, IBranch branch)
        {
            // Don't sync if it already exists.
            string[] contentTreeFilenames = GetAllContentTreeFilenames(project, branch);

            // The connection is disposed when the using block ends, including after every loop
            // pass below.
            using (P4 p4 = project.SCMConnect())
            {
                // Local content tree paths are mapped to depot paths, because the sync commands
                // take depot filenames.
                IEnumerable<FileMapping> fms = FileMapping.Create(p4, contentTreeFilenames);
                IEnumerable<string> depotFilenames = fms.Select(fm => fm.DepotFilename);

                List<string> p4args = new List<string>();
                // The -n flag makes sync report what it would update without transferring
                // anything, so this is only a preview.
                p4args.Add("-n");
                p4args.AddRange(depotFilenames);
                P4RecordSet results = p4.Run("sync", false, p4args.ToArray());

                // Only records carrying a depotFile field count as pending files; any other
                // records are dropped.
                List<string> depotFilenamesToSync = results.Records.Where(record => record.Fields.ContainsKey("depotFile")).Select(record => record.Fields["depotFile"]).ToList();

                // Starting at Yes lets the loop run whenever the preview found files; it ends once
                // nothing is pending or the user answers No.
                MessageBoxResult msgBoxResult = MessageBoxResult.Yes;
                while (depotFilenamesToSync.Count() > 0 && MessageBoxResult.Yes == msgBoxResult)
                {
                    // With 8 pending files, the first 5 are listed and ", ..." is appended; with
                    // 3, all three are listed and the suffix is empty.
                    int numFirstFiles = Math.Min(depotFilenamesToSync.Count(), 5);
                    string text = String.Format(ContentTreeWizard.Resources.StringTable.FileSelectionPage_ContentTreeSyncMessage,
                        project.FriendlyName, branch.Name, depotFilenamesToSync.Count(),
                        String.Join("\n", depotFilenamesToSync.Take(numFirstFiles)),
                        (depotFilenamesToSync.Count() > numFirstFiles ? ", ..." : String.Empty));

                    // No is the default, so dismissing with Enter skips the sync and ends the
                    // loop.
                    msgBoxResult =
                        RsMessageBox.Show(
                            this,
                            text,
                            ContentTreeWizard.Resources.StringTable.FileSelectionPage_ContentTreeSyncCaption,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question,
                            MessageBoxResult.No
                            );

                    if (MessageBoxResult.Yes == msgBoxResult)
                    {
                        // This will trigger a warning message box in the underlying code if the workspace isn't updated correctly.
                        TrySyncFiles(p4, depotFilenamesToSync.ToArray());

                        // We do this again just in case the sync resulted in new files.
                        contentTreeFilenames = GetAllContentTreeFilenames(project, branch);

                        // The returned flag of TrySyncFiles is not checked; whatever the outcome,
                        // the pending list is rebuilt from a fresh preview, so files still out of
                        // date are offered again on the next pass.
                        fms = FileMapping.Create(p4, contentTreeFilenames);
                        depotFilenames = fms.Select(fm => fm.DepotFilename);

                        p4args = new List<string>();
                        p4args.Add("-n");
                        p4args.AddRange(depotFilenames);
                        // The same preview sync as before, now over the recomputed filename list,
                        // so files the sync brought in are included.
                        results = p4.Run("sync", false, p4args.ToArray());

                        depotFilenamesToSync = results.Records.Where(record => record.Fields.ContainsKey("depotFile")).Select(record => record.Fields["depotFile"]).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// Tries to sync the specified files to their latest revisions; returning true on success.
        /// </summary>
        /// <param name="p4">Perforce connection object.</param>
        /// <param name="depotFilenames">Depot filenames to sync.</param>
        private bool TrySyncFiles(P4 p4, string[] depotFilenames)
        {
            // Stays true unless the sync returns errors.
            bool success = true;

            // Unlike the preview, this call has no -n flag and really updates the workspace to the
            // latest revisions.
            P4RecordSet results = p4.Run("sync", depotFilenames);
            if (results.Errors.Any())
            {
                // Logs the error count first, then each error on its own indented line numbered
                // from i + 1.
                _log.Error("{0} errors syncing dependencies from Perforce:", results.Errors.Count());
                results.Errors.ForEachWithIndex((s, i) => _log.Error("\t{0}: {1}", (i + 1), s));
                success = false;
            }

            return (success);
        }

        /// <summary>
        /// Get an array of all content tree filenames based on the applicable project and branch.
        /// </summary>
        /// <param name="project">Project to use.</param>
        /// <param name="branch">Branch to use.</param>
        /// <returns>All applicable content tree filenames.</returns>
        private string[] GetAllContentTreeFilenames(IProject project, IBranch branch)
        {
            List<string> contentTreeFilenames = new List<string>();

            // Reference comparison: for any project other than the core project, the core
            // project's branch with the same name is looked up and its content tree files are
            // included too.
            if (!Object.ReferenceEquals(project, project.Config.CoreProject))
            {
                IBranch coreBranch = project.Config.CoreProject.Branches[branch.Name];
                contentTreeFilenames.AddRange(Factory.GetFilenames(coreBranch));
            }
            // The given branch's files come after any core files, so the array is core files
            // first, then project files.
            contentTreeFilenames.AddRange(Factory.GetFilenames(branch));

            return (contentTreeFilenames.ToArray());
        }
        #endregion Private Methods
    }
} // ContentTreeWizard namespace
