namespace Lornevia.FormsAndControls
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that relays its execution, and the question whether it can execute, to
    /// delegates.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region private fields
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;
        #endregion private fields

        #region constructors
        /// <summary>
        /// A command that can always execute.
        /// </summary>
        /// <param name="execute">What the command does</param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// A command that can execute when canExecute says so.
        /// </summary>
        /// <param name="execute">What the command does</param>
        /// <param name="canExecute">Whether the command can execute</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }
        #endregion constructors

        #region ICommand Members
        /// <summary>
        /// Raised when WPF asks its commands again whether they can execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this.execute(parameter);
        }
        #endregion ICommand Members
    }
}
