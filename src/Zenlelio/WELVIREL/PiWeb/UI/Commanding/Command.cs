using System;
using System.Windows.Input;

namespace Zenlelio.WELVIREL.PiWeb.UI.Commanding
{
    /// <summary>
    /// A command that calls the given delegates.
    /// </summary>
    public class Command : ICommand
    {
        #region construction and destruction

        /// <summary>
        /// Creates a new instance of <see cref="Command"/>.
        /// </summary>
        /// <param name="execute">Called when the command is executed.</param>
        /// <param name="canExecute">Tells whether the command can execute; null means always.</param>
        public Command(Action execute, Func<bool> canExecute)
        {
            _Execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _CanExecute = canExecute;
        }

        #endregion

        #region events

        /// <summary>
        /// Raised when WPF suggests that the command's ability to execute be checked again.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        #endregion

        #region methods

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return _CanExecute?.Invoke() ?? true;
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            _Execute();
        }

        #endregion

        #region private fields

        private readonly Action _Execute;
        private readonly Func<bool> _CanExecute;

        #endregion
    }
}
