/*
 * Defines an attached Trigger property that links an ICmdTrigger to a FrameworkElement. Assigning
 * a trigger in XAML or through SetTrigger runs the change callback, which passes the element to
 * the trigger's Initialize so the trigger can attach its own handlers.
 */
namespace Evritra.SimpleTapAddOns.FlickrNS.Command
{
    using System.Windows;
    using System.Windows.Controls;

    public static class CmdSource
    {
        public static readonly DependencyProperty TriggerProperty =
            DependencyProperty.RegisterAttached("Trigger", typeof(ICmdTrigger), typeof(CmdSource),
            new UIPropertyMetadata(null, TriggerPropertyChanged));

        public static ICmdTrigger GetTrigger(FrameworkElement source)
        {
            return (ICmdTrigger) source.GetValue(TriggerProperty);
        }

        public static void SetTrigger(FrameworkElement source, ICmdTrigger value)
        {
            source.SetValue(TriggerProperty, value);
        }

        /// <summary>
        /// Only a non-null new value on a FrameworkElement is initialized, and the previous trigger
        /// is left as it was.
        /// </summary>
        private static void TriggerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d != null)
            {
                var source = d as FrameworkElement;
                var trigger = e.NewValue as ICmdTrigger;

                if (trigger != null && source != null)
                    trigger.Initialize(source);
            }
        }
    }
}
