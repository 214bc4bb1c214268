using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GarneTec.Helpers
{
    /// <summary>
    /// A command that ignores Execute while its task runs and for a delay after it ends, so a
    /// double tap does not run it twice.
    /// </summary>
    public class SingleExecutionCommand : ICommand
    {
        private readonly Func<object, Task> _execute;
        private readonly int _delayMilliseconds;
        private bool _isExecuting;

        private SingleExecutionCommand(Func<object, Task> execute, int delayMilliseconds)
        {
            _execute = execute;
            _delayMilliseconds = delayMilliseconds;
        }

        public static ICommand FromFunc(Func<Task> execute, int delayMilliseconds)
        {
            return new SingleExecutionCommand(parameter => execute(), delayMilliseconds);
        }

        public static ICommand FromFunc<T>(Func<T, Task> execute, int delayMilliseconds)
        {
            return new SingleExecutionCommand(parameter => execute((T)parameter), delayMilliseconds);
        }

        // CanExecute never changes, so there is nothing to raise.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            if (_isExecuting)
            {
                return;
            }

            _isExecuting = true;
            try
            {
                await _execute(parameter);
                await Task.Delay(_delayMilliseconds);
            }
            finally
            {
                _isExecuting = false;
            }
        }
    }
}
