using System;
using System.Windows.Input;

namespace VALTEMEX.WPF.Core
{
    /// <summary>
    ///     The basic command suitable for using in MVVM with its own CanExecuteChanged event.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        #region fields

        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        #endregion

        #region events

        private event EventHandler _canExecuteChanged;

        /// <summary>
        /// With a predicate, each handler goes both to CommandManager.RequerySuggested, which WPF
        /// raises on input changes and which holds handlers only weakly, and to the private event
        /// used by RaiseCanExecuteChanged. Without a predicate, only the private event is used.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canExecute != null)
                    System.Windows.Input.CommandManager.RequerySuggested += value;

                _canExecuteChanged += value;
            }

            remove
            {
                // Mirrors add, so a handler is detached from both places it was attached to.
                if (this._canExecute != null)
                    System.Windows.Input.CommandManager.RequerySuggested -= value;

                _canExecuteChanged -= value;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor for DelegateCommand
        /// </summary>
        /// <param name="execute">The Action to take upon executions.</param>
        public DelegateCommand(Action<object> execute) : this(execute, null) { }

        /// <summary>
        /// Constructor for Delegate Command
        /// </summary>
        /// <param name="execute">The Action to take upon executions.</param>
        /// <param name="canExecute">The condition required for execution.</param>
        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Neither delegate is checked. A null execute fails only when Execute is called, and a
            // null canExecute means always executable.
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Constructor for DelegateCommand
        /// </summary>
        /// <param name="execute">The action to take upon execution.</param>
        /// <param name="canExecute">The condition required for execution.</param>
        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            // The wrapper drops the command parameter. A null canExecute stays null, so CanExecute
            // returns true and no requery hookup happens.
            _execute = (empty) => execute();

            _canExecute = (canExecute == null) ? null : new Predicate<object>((empty) => canExecute());
        }

        /// <summary>
        /// Constructor for DelegateCommand
        /// </summary>
        /// <param name="execute">The action to take upon execution.</param>
        public DelegateCommand(Action execute) : this(execute, null) { }

        #endregion

        #region ICommand Methods

        /// <summary>
        /// Gets whether the action can be executed given a passed object.
        /// </summary>
        /// <param name="parameter">The object to check.</param>
        /// <returns>Whether the command can be executed.</returns>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        /// <summary>
        /// Executes the action provided when the command was defined.
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Gets whether the action can be executed.
        /// </summary>
        /// <returns>Whether the command can be executed.</returns>
        public bool CanExecute()
        {
            // Passes null as the parameter to the predicate.
            return _canExecute == null ? true : _canExecute(null);
        }

        /// <summary>
        /// Executes the action provided when the command was defined.
        /// </summary>
        public void Execute()
        {
            _execute(null);
        }

        #endregion

        #region unique

        /// <summary>
        /// Raises an event to notify that the execution state has changed.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Reaches only handlers added through CanExecuteChanged and does not raise
            // RequerySuggested.
            if (_canExecuteChanged != null)
            {
                _canExecuteChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }

    /// <summary>
    /// A generic version of DelegateCommand.
    /// A command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.  RaiseCanExecuteChanged needs to be called whenever
    /// CanExecute is expected to return a different value.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        #region Declarations

        readonly Action<T> _execute = null;
        readonly Predicate<T> _canExecute = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public DelegateCommand(Action<T> execute)
            : this(execute, null)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="execute">The new delegate command to execute.</param>
        /// <param name="canExecute">The state that is required for execution.</param>
        public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // Unlike the non-generic command, a null execute is rejected here at construction.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // The cast throws InvalidCastException for a parameter of another type. A null
            // parameter with a value-type T throws NullReferenceException on unboxing.
            return _canExecute == null ? true : _canExecute((T)parameter);
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// This event is not tied to CommandManager, so bound controls re-query CanExecute only
        /// when this is called.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public void Execute(object parameter)
        {
            // Same cast rules as CanExecute.
            _execute((T)parameter);
        }

        #endregion
    }
}
