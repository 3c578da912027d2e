namespace Evritra.SimpleTapAddOns.FlickrNS.Command
{
    using System;
    using System.Windows.Input;
    
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute = null;
        readonly Predicate<object> _canExecute = null;

        #endregion Fields

        #region Constructors

        /// <summary> Initializes a new instance of the <see cref="RelayCommand"/> 
        /// class.<para/> <paramref name="execute">The execution logic.</paramref>
        /// </summary>
        public RelayCommand(Action<object> execute) : this(execute, null) { }

        /// <summary>
        /// <paramref name="execute">The execution logic.</paramref>
        /// <paramref name="canExecute">The execution status logic.</paramref>
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                return;

            _execute = execute;
            // A null canExecute is allowed and means the command is always enabled.
            _canExecute = canExecute;
        }

        #endregion Constructors

        #region ICommand Members

        ///<summary>Defines the method that determines whether the command can execute in its current state.</summary>
        ///<returns>true if this command can be executed; otherwise, false.</returns>
        ///<param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always executable.
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>Occurs when changes occur that affect whether or not the command should execute.</summary>
        public event EventHandler CanExecuteChanged
        {
            // Forwarded to CommandManager.RequerySuggested. WPF raises it on input and focus
            // changes and keeps its handlers only weakly, so a subscriber must hold its own
            // reference to the handler.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>Defines the method to be called when the command is invoked.</summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion ICommand Members
    }
}
