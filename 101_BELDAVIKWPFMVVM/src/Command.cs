using System;
using System.Windows.Input;

namespace BELDAVIK.WPF.MVVM
{
    /// <summary>
    /// A command over an action and an optional can-execute test. WPF asks the test again whenever
    /// CommandManager suggests a requery (the callers raise it with InvalidateRequerySuggested).
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public Command(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
