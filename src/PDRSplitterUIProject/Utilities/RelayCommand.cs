/*
 * Adapts a pair of delegates to ICommand. Execute calls the action, and CanExecute calls the
 * predicate or returns true when none was given. CanExecuteChanged stores no handlers of its own;
 * it forwards them to CommandManager.RequerySuggested, so WPF decides when commands are
 * re-queried.
 */
using System;
using System.Windows.Input;

namespace PDRSplitterUIProject.Utilities
{
    public class RelayCommand : ICommand
    {
        readonly Action<object> execute;
        readonly Predicate<object> canExecute;
        public RelayCommand(Action<object> execute) : this(execute, null)
        { }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Rejecting a null action here lets Execute call it without a check.
            if (execute == null) throw new ArgumentNullException("execute");
            this.execute = execute;
            this.canExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return canExecute == null ? true : canExecute(parameter);
        }


        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
