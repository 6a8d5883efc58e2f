using System;
using System.Windows;
using System.Windows.Input;

namespace GARRALIA.Wpf.View
{
    /// <summary>
    /// Simple command that takes a closure to the execute method and an optional closure to the CanExecute method.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        /// <summary>
        /// Constructs a new DelegateCommand
        /// </summary>
        /// <param name="execute">a closure that performs an action</param>
        public DelegateCommand(Action execute) : this(p => execute(), p => (true))
        {
        }

        /// <summary>
        /// Constructs a new DelegateCommand
        /// </summary>
        /// <param name="execute">a closure that performs an action</param>
        public DelegateCommand(Action<object> execute) : this(execute, null)
        {
        }

        /// <summary>
        /// Constructs a new DelegateCommand
        /// </summary>
        /// <param name="execute">a closure that performs an action</param>
        /// <param name="canExecute">a predicate closure that decides whether execute can be performed</param>
        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Determine if the command can be executed indicated by internal predicate closure
        /// </summary>
        /// <param name="parameter">irrelevant parameter that is relevant in other commands</param>
        /// <returns>boolean indicating if the command can be executed</returns>
        public virtual bool CanExecute(object parameter)
        {
            // A null predicate means the command is always available.
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Execute the command using the execute action
        /// </summary>
        /// <param name="parameter">irrelevant patameter that is relevant in other commands</param>
        public virtual void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Notify that CanExecute has changed and should be reevaluated
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Copied to a local so a handler removed on another thread between the check and the
            // call cannot cause a null invocation.
            var evnt = CanExecuteChanged;
            if (evnt == null) return;

            // Update the application on the application's dispatcher. 
            Application.Current.Dispatcher.Invoke(
                        (Action)(() =>
                        {
                            evnt(this, EventArgs.Empty);
                        }
                        )
                    );

        }

        /// <summary>
        /// Event that fires when the CanExecute method should be reevaluated
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
