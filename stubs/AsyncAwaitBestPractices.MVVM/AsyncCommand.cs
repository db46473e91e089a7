// Stand-in for AsyncAwaitBestPractices.MVVM: ICommands that run an async method. Execute starts the task and
// does not wait for it; a fault goes to onException when given, else it is thrown again.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
        void RaiseCanExecuteChanged();
    }

    public interface IAsyncCommand<in T> : ICommand
    {
        Task ExecuteAsync(T parameter);
        void RaiseCanExecuteChanged();
    }

    public abstract class BaseAsyncCommand
    {
        private readonly Func<object, bool> _canExecute;
        private readonly Action<Exception> _onException;
        private readonly bool _continueOnCapturedContext;

        protected BaseAsyncCommand(Func<object, bool> canExecute, Action<Exception> onException, bool continueOnCapturedContext)
        {
            _canExecute = canExecute ?? (_ => true);
            _onException = onException;
            _continueOnCapturedContext = continueOnCapturedContext;
        }

        /// <summary>
        /// This plain event holds strong references to its handlers, whereas the library raises
        /// CanExecuteChanged through a weak event manager.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute(parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// With no onException, the fault is thrown again from this async void method. By default
        /// the library swallows such a fault unless it is set to always rethrow.
        /// </summary>
        protected async void FireAndForget(Task task)
        {
            try
            {
                await task.ConfigureAwait(_continueOnCapturedContext);
            }
            catch (Exception ex) when (_onException != null)
            {
                _onException(ex);
            }
        }
    }

    public class AsyncCommand : BaseAsyncCommand, IAsyncCommand
    {
        private readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null, bool continueOnCapturedContext = false)
            : base(canExecute, onException, continueOnCapturedContext)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync() => _execute();

        public void Execute(object parameter) => FireAndForget(ExecuteAsync());
    }

    public class AsyncCommand<T> : BaseAsyncCommand, IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;

        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null, bool continueOnCapturedContext = false)
            : base(canExecute, onException, continueOnCapturedContext)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public Task ExecuteAsync(T parameter) => _execute(parameter);

        public void Execute(object parameter)
        {
            if (parameter != null && !(parameter is T))
                throw new InvalidCommandParameterException(typeof(T), parameter.GetType());
            FireAndForget(ExecuteAsync(parameter == null ? default(T) : (T)parameter));
        }
    }

    public class InvalidCommandParameterException : Exception
    {
        public InvalidCommandParameterException(Type expected, Type actual)
            : base("Invalid type for parameter. Expected Type " + expected + ", but received Type " + actual)
        {
        }
    }
}
