// Stand-in for the maker's TelneVia.Common library: written from the program's calls.
using System;
using System.Windows;
using System.Windows.Input;

namespace TelneVia.Common.Commands
{
    /// <summary>
    /// Command over an execute action and an optional can-execute function.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute, Func<bool> canExecute = null)
            : base(p => execute(), canExecute == null ? null : new Func<object, bool>(p => canExecute()))
        {
        }

        public bool CanExecute() => CanExecute(null);

        public void Execute() => Execute(null);
    }

    /// <summary>
    /// Command with a parameter of type T; a null parameter gives default(T).
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public event EventHandler CanExecuteChanged;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => canExecute?.Invoke(parameter) ?? true;

        public void Execute(T parameter) => execute(parameter);

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter == null ? default : (T)parameter);

        void ICommand.Execute(object parameter) => Execute(parameter == null ? default : (T)parameter);

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises CanExecuteChanged on the UI thread, since services raise their events from other
        /// threads.
        /// </summary>
        public void RaiseCanExecuteChangedDispatched()
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(RaiseCanExecuteChanged));
        }
    }
}
