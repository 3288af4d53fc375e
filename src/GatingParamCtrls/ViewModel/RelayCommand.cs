/*
 * Wraps two delegates as a WPF ICommand: Execute and CanExecute forward straight to them.
 * CanExecuteChanged is tied to CommandManager.RequerySuggested, so WPF re-asks CanExecute whenever
 * it re-evaluates commands, not when this class signals.
 */
using System;
using System.Windows.Input;

namespace LanbeFen.GatingParamCtrls.ViewModel
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> ExecuteAction;
        private readonly Predicate<object> CanExecuteAction;
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteAction(parameter);
        }

        public void Execute(object parameter)
        {
            ExecuteAction(parameter);
        }

        /// <summary>
        /// The predicate supplied here returns true for any parameter, so the command is always
        /// enabled.
        /// </summary>
        public RelayCommand(Action<object> execute) : this(execute, _ => true)
        {
        }

        public RelayCommand(Action<object> action, Predicate<object> canExecute)
        {
            ExecuteAction = action;
            CanExecuteAction = canExecute;
        }
    }
}
