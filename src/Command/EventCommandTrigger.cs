namespace Evritra.SimpleTapAddOns.FlickrNS.Command
{
    using System.Windows;

    /// <summary> Provides a CmdTrigger which invokes its command when the
    /// specified routed event is raised on the source element.</summary>
    public sealed class EventCommandTrigger : CmdTrigger
    {
        /// <summary>Identifies the routed event that invokes the command</summary>
        public static readonly DependencyProperty RoutedEventProperty =
            DependencyProperty.Register("RoutedEvent",
            typeof(RoutedEvent), typeof(EventCommandTrigger),
            new FrameworkPropertyMetadata(null));        

        /// <summary>Gets or sets the routed event.</summary>
        public RoutedEvent RoutedEvent
        {
            get { return (RoutedEvent)GetValue(RoutedEventProperty); }
            set { SetValue(RoutedEventProperty, value); }
        }

        /// <summary>Creates a new instance of the <see cref="EventCommandTrigger"/> class.</summary>
        /// <returns>The new <see cref="Freezable"/> instance.</returns>
        protected override Freezable CreateInstanceCore()
        {
            // Freezable needs this to clone the trigger, for example when a style or template
            // copies it.
            return new EventCommandTrigger();
        }

        /// <summary>Initializes the trigger with the specified source.</summary>
        /// <param name="source">The source.</param>
        protected override void InitializeCore(FrameworkElement source)
        {
            // RoutedEvent must be set before initialization, because the handler is bound to the
            // event held at this moment and a later change is not followed. Events already marked
            // handled do not reach the handler.
            source.AddHandler(this.RoutedEvent, new RoutedEventHandler(ExecuteCommand));
        }
        
        private void ExecuteCommand(object sender, RoutedEventArgs args)
        {
            // Built as <object, RoutedEventArgs> so that EventCommandParameter.Cast accepts it.
            CommandParameter<object> parameter =
                new EventCommandParameter<object /*CustomParameter*/, RoutedEventArgs>(
                    this.CustomParameter, this.RoutedEvent, args);

            this.ExecuteCommand(parameter);
        }
    }
}
