namespace Evritra.SimpleTapAddOns.FlickrNS.Command
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>Something that, hung on an element with CmdSource.Trigger, runs a command.</summary>
    public interface ICmdTrigger
    {
        /// <summary>Wires the trigger to the element it is set on.</summary>
        void Initialize(FrameworkElement source);
    }

    /// <summary>
    /// Base of the command triggers. A Freezable, so that bindings on Command and CustomParameter
    /// find the DataContext of the element it is set on.
    /// </summary>
    public abstract class CmdTrigger : Freezable, ICmdTrigger
    {
        /// <summary>Identifies the command to run.</summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CmdTrigger), new FrameworkPropertyMetadata(null));

        /// <summary>Identifies the value handed to the command with the event.</summary>
        public static readonly DependencyProperty CustomParameterProperty =
            DependencyProperty.Register("CustomParameter", typeof(object), typeof(CmdTrigger), new FrameworkPropertyMetadata(null));

        /// <summary>Gets or sets the command.</summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>Gets or sets the custom parameter.</summary>
        public object CustomParameter
        {
            get { return GetValue(CustomParameterProperty); }
            set { SetValue(CustomParameterProperty, value); }
        }

        void ICmdTrigger.Initialize(FrameworkElement source)
        {
            this.InitializeCore(source);
        }

        /// <summary>Wires the trigger to its source.</summary>
        protected abstract void InitializeCore(FrameworkElement source);

        /// <summary>Runs the command with the parameter when it can execute.</summary>
        protected void ExecuteCommand(object parameter)
        {
            ICommand command = this.Command;
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
