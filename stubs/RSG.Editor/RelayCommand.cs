// Stand-in for the maker's RSG.Editor library (no registry serves it): delegate commands.
using System;
using System.Windows.Input;

namespace RSG.Editor
{
    /// <summary>
    /// Command that runs a delegate with its parameter.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        /// <summary>
        /// Initialises a command that can always run.
        /// </summary>
        public RelayCommand(Action<object> execute)
            : base(execute, param => true)
        {
        }
    }

    /// <summary>
    /// Command that runs a delegate with its parameter of type T, when a second delegate allows it.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        #region Fields
        /// <summary>
        /// Runs the command.
        /// </summary>
        private readonly Action<T> _execute;

        /// <summary>
        /// Tells whether the command can run.
        /// </summary>
        private readonly Func<T, bool> _canExecute;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Initialises a command from its delegates.
        /// </summary>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this._execute = execute;
            this._canExecute = canExecute;
        }
        #endregion // Constructor

        #region ICommand Implementation
        /// <summary>
        /// Raised whenever WPF asks commands to check again, e.g. after a change of selection.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this._canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            this._execute((T)parameter);
        }
        #endregion // ICommand Implementation
    }
}
