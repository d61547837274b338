// Stand-in for Prism.Core's DelegateCommand (Prism.Core is not served here).
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _action;

        public DelegateCommand(Action<T> action)
        {
            _action = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action((T)parameter);
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action action) : base(parameter => action())
        {
        }
    }
}
