// Stand-in for the NinjaMvvm.Xam package, which NuGet does not serve here: commands.
using System;
using System.Windows.Input;

namespace NinjaMvvm.Xam
{
    /// <summary>A command that can always run and hands its parameter to the action.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter);
    }

    public class RelayCommand<T> : RelayCommand
    {
        public RelayCommand(Action<T> execute) : base(parameter => execute((T)parameter))
        {
        }
    }
}
