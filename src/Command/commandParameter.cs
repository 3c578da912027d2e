namespace Evritra.SimpleTapAddOns.FlickrNS.Command
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>Encapsulates a custom parameter object passed to the command</summary>
    /// <typeparam name="TCustomParameter"></typeparam>
    /// <remarks>Protecting the Constructor allow the Xaml to be simplier as 
    /// it locks users to a specific TCustomParameter object.</remarks>    
    public class CommandParameter<TCustomParameter>
    {
        /// <summary>Gets the user-defined Parameter</summary>
        public TCustomParameter CustomParameter { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="CommandParameter{TCustomParameter}"/> class.</summary>
        /// <param name="customParameter">The custom parameter.</param>
        protected CommandParameter(TCustomParameter customParameter)
        {
            // The constructor is protected, so only derived parameter types create this. The
            // custom value is stored as given, null included.
            this.CustomParameter = customParameter;
        }
    }

    /// <summary>Encapsulates an EventArg object and RoutedEvent codentifier as 
    /// a Command's Parameter</summary>
    /// <typeparam name="TCustomParameter">The type of the custom parameter.</typeparam>
    /// <typeparam name="TEventArgs">The type of the event args.</typeparam>
    /// <remarks>When implementing a Parameter object, you want the argument 
    /// to be as protected as possible (as you don't know how it is going to
    /// be passed along).  If you encapsulate it in a larger-class-of-objects 
    /// (such as ICommandSource) you will have better operating room within that class to 
    /// protect the properties and ensure you know the contents of the 
    /// arguemnts being passed around, even when you lose type-control over 
    /// the object.</remarks>
    public class EventCommandParameter<TCustomParameter, TEventArgs> 
        : CommandParameter<TCustomParameter> where TEventArgs : RoutedEventArgs 
    {
        /// <summary>Gets the routed event.</summary>
        public RoutedEvent RoutedEvent { get; private set; }

        /// <summary>Gets the event args.</summary>
        public TEventArgs EventArgs { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="EventCommandParameter{TCustomParameter, TEventArgs}"/> class.</summary>
        /// <param name="customParameter">The custom parameter.</param>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="eventArgs">The event args.</param>
        public EventCommandParameter(TCustomParameter customParameter, RoutedEvent routedEvent, TEventArgs eventArgs)
            : base(customParameter)
        {
            this.RoutedEvent = routedEvent;
            this.EventArgs = eventArgs;
        }

        /// <summary>Casts the specified parameter.</summary>
        /// <param name="parameter">The parameter.</param>
        public static EventCommandParameter<TCustomParameter, TEventArgs> Cast(object parameter)
        {
            // The as-cast matches only objects built with exactly <object, RoutedEventArgs>, which
            // is the shape EventCommandTrigger creates. Generic classes are not variant, so an
            // EventCommandParameter<string, MouseEventArgs> gives null here and the method throws.
            var cp = parameter as EventCommandParameter<object, RoutedEventArgs>;

            // The result is a new wrapper. The casts to TCustomParameter and TEventArgs throw
            // InvalidCastException when the stored values are of other types, for example when
            // MouseButtonEventArgs is requested from a plain RoutedEventArgs.
            if (cp == null)
                throw new InvalidCastException( string.Format("Failed to cast {0} to {1}",
                    parameter.GetType(), typeof(EventCommandParameter<object, RoutedEventArgs>)));
                
            //dobule cast the CustomParameter
            return new EventCommandParameter<TCustomParameter, TEventArgs>(
                (TCustomParameter)cp.CustomParameter, 
                cp.RoutedEvent, 
                (TEventArgs)(object)cp.EventArgs);
        }
    }

    /// <summary>Encapsulates a Property, and value as a Command's Parameter</summary>
    /// <typeparam name="TCustomParameter">The type of the custom parameter.</typeparam>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    /// <remarks>When you are creating an object to encapsulate an object that
    /// you pass as a Parameter, you don't just want it a wrapper or a glorified
    /// property, you want it to add value.  In this case, encapsulating the
    /// RoutedArgs and RoutedEvent identifier into an object so the parameter
    /// is less vague.</remarks>
    public class PropertyCommandParameter<TCustomParameter, TValue> 
        : CommandParameter<TCustomParameter>
    {
        /// <summary>Gets the property.</summary>
        public DependencyProperty Property { get; private set; }

        /// <summary>Gets the value.</summary>
        public TValue Value { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="PropertyCommandParameter{TCustomParameter, TValue}"/> class.</summary>
        /// <param name="customParameter">The custom parameter.</param>
        /// <param name="property">The dp.</param>
        /// <param name="value">The value.</param>
        public PropertyCommandParameter(TCustomParameter customParameter, DependencyProperty property, TValue value)
            : base(customParameter)
        {
            this.Property = property;
            this.Value = value;
        }

        /// <summary>Casts the specified parameter.</summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public static PropertyCommandParameter<TCustomParameter, TValue> Cast(object parameter)
        {
            // Same rule: only a PropertyCommandParameter<object, object> passes. Any other
            // combination of type arguments fails the as-cast and throws.
            var cp = parameter as PropertyCommandParameter<object, object>;

            // (TValue)cp.Value unboxes value types, which needs the exact boxed type. A boxed int
            // requested as double throws InvalidCastException rather than converting, and so does
            // a custom parameter of another type.
            if (cp == null)
                throw new InvalidCastException( string.Format("Failed to cast {0} to {1}",
                    parameter.GetType(), typeof(PropertyCommandParameter<object, object>)));

            //dobule cast the CustomParameter
            return new PropertyCommandParameter<TCustomParameter, TValue>(
                (TCustomParameter)cp.CustomParameter, 
                cp.Property, 
                (TValue)cp.Value);
        }
    }
}
