using System;
using System.Windows;
using RSG.Base.Logging;
using RSG.Editor;
using RSG.Editor.Controls;

namespace ContentTreeWizard
{
    /// <summary>
    /// The application: shows the wizard window and hands out the services its commands use.
    /// </summary>
    public partial class App : Application, ICommandServiceProvider
    {
        #region Fields
        /// <summary>
        /// The common dialog service handed out to commands.
        /// </summary>
        private readonly ICommonDialogService _commonDialogService = new CommonDialogService();
        #endregion // Fields

        #region Methods
        /// <summary>
        /// Creates the log and shows the wizard window. The exit code is 0 when the wizard was
        /// completed, else 1.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            ILog log = new TraceLog();
            MainWindow window = new MainWindow(log);
            window.Closed += (sender, args) => this.Shutdown(window.WizardCompleted ? 0 : 1);
            window.Show();
        }

        /// <summary>
        /// Returns the service of type T, or null.
        /// </summary>
        public T GetService<T>() where T : class
        {
            return this._commonDialogService as T;
        }
        #endregion // Methods
    } // ContentTreeWizard.App {Class}
} // ContentTreeWizard {Namespace}
