using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Evritra.TVT.Core.Logging;

namespace Evritra.SimpleTapAddOns.FlickrNS.Model
{
    /// <summary>
    /// WebBrowserUtility to set and get bind source.
    /// </summary>
    public static class WebBrowserUtility
    {
        /// <summary>
        /// An attached property lets a binding supply an HTML string. It is shown through
        /// NavigateToString, which a plain binding cannot call. With a default of null, the
        /// callback first fires when a value is set.
        /// </summary>
        public static readonly DependencyProperty BindableSourceProperty =
      DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebBrowserUtility), new UIPropertyMetadata(null, BindableSourcePropertyChanged));

        public const string BindableString = "BindableSource";
        public const string SpaceChar = " ";
        public const string BrowserNull = "Web Browser is null";
        public const string BindSourceMethod= "BindableSourcePropertyChanged";

        /// <summary>
        /// To get bind source.
        /// </summary>
        /// <param name="obj">Object to get the bind source</param>
        /// <returns>Returns bindable source</returns>
        public static string GetBindableSource(DependencyObject obj)
        {
            // Reading fails on a null object, and then the caller gets an empty string.
            string bind = string.Empty;
            try
            {
                bind = (string)obj.GetValue(BindableSourceProperty);
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
                bind = string.Empty;
            }
            return bind;
        }

        /// <summary>
        /// To set bind source.
        /// </summary>
        /// <param name="obj">Object to get the bind source</param>
        /// <param name="value">set bindable source</param>
        public static void SetBindableSource(DependencyObject obj, string value)
        {
            try
            {
                // Errors are logged and not rethrown, so a failed set leaves the old value in
                // place.
                obj.SetValue(BindableSourceProperty, value);
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Replaces the browser's own error page (its document holds one of the NetFailure
        /// markers) with the NetConnectionMsg text.
        /// </summary>
        /// <param name="browser">The browser whose page has loaded.</param>
        public static void ShowNetFailure(WebBrowser browser)
        {
            try
            {
                // The document is a COM object; its HTML is read through IDispatch.
                object document = browser.Document;
                object root = document == null ? null : document.GetType().InvokeMember("documentElement", BindingFlags.GetProperty, null, document, null);
                string html = root == null ? string.Empty : root.GetType().InvokeMember("outerHTML", BindingFlags.GetProperty, null, root, null) as string;

                if (html != null && (html.Contains(FlickrVariables.NetFailureCancel) || html.Contains(FlickrVariables.NetFailureConnection) ||
                    html.Contains(FlickrVariables.NetFailureError)))
                {
                    browser.NavigateToString(FlickrVariables.HtmlStartString +
                        new FlickrAPI().RetrieveCultureInfo(FlickrVariables.NetConnectionString) + FlickrVariables.HtmlEndString);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }

        /// <summary>
        /// Puts a new browser, with the disposed one's local values and bindings from the XAML, in
        /// the disposed one's place in its panel. A view that disposes its browser when it is
        /// unloaded calls this when it is loaded again, then wires the new browser's events.
        /// </summary>
        /// <param name="disposed">The browser the view disposed.</param>
        /// <returns>The new browser.</returns>
        public static WebBrowser Renew(WebBrowser disposed)
        {
            WebBrowser browser = new WebBrowser();
            try
            {
                LocalValueEnumerator values = disposed.GetLocalValueEnumerator();
                while (values.MoveNext())
                {
                    BindingBase binding = BindingOperations.GetBindingBase(disposed, values.Current.Property);
                    if (binding != null)
                    {
                        browser.SetBinding(values.Current.Property, binding);
                    }
                    else if (!values.Current.Property.ReadOnly)
                    {
                        browser.SetValue(values.Current.Property, values.Current.Value);
                    }
                }
                Panel panel = (Panel)disposed.Parent;
                panel.Children[panel.Children.IndexOf(disposed)] = browser;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
            return browser;
        }

        /// <summary>
        /// This method is called upon changes on the bind source.
        /// </summary>
        /// <param name="o">Object to the set bind source property.</param>
        /// <param name="e">Users set value. </param>
        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                  // This is the Web Browser we're binding sources to
                WebBrowser browser = o as WebBrowser;
                if (browser != null)
                {
                    // Null, empty and non-string values all fall through to the blank page.
                    string html = e.NewValue as string;
                    // Null and empty are not passed on. A single space is navigated to instead,
                    // which clears the page.
                    if (html != null && html != string.Empty)
                    {
                        // if the new value for the source property is something, set it
                        browser.NavigateToString(html);
                    }
                    else
                    {
                        // Value is null, clear the browser
                        browser.NavigateToString(SpaceChar);
                    }
                }
                else
                {
                    // A target that is not a WebBrowser is logged with a null exception, and its
                    // value is left unused.
                    CLog.writeException(BrowserNull, BindSourceMethod, null);
                }
            }
            catch (Exception ex)
            {
                // A navigation failure is only logged, so the browser keeps whatever it showed
                // before.
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
    }
}
