using System.Windows;
using System.Windows.Controls;
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Navigation;
using Evritra.TVT.Core.Logging;
using Evritra.SimpleTapAddOns.FlickrNS.Model;




namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
    /// <summary>
    /// Browse page.
    /// </summary>
    public partial class Browse : UserControl
    {   
        /// <summary>
        /// The service ID passed to QueryService to reach the browser application object behind the
        /// hosted control.
        /// </summary>
        private static readonly System.Guid SID_SWebBrowserApp =
    new System.Guid(FlickrVariables.GUIDSWebBrowserApp);

        /// <summary>
        /// Set when Unloaded has disposed the browser, so that Loaded renews it.
        /// </summary>
        private bool m_BrowserDisposed;

        /// <summary>
        /// COM IServiceProvider declared here with IUnknown layout so it can be called on the
        /// native browser object.
        /// </summary>
        [
ComImport, Guid(FlickrVariables.GUIDFromCOM),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
]
        internal interface IServiceProvider
        {
            [return: MarshalAs(UnmanagedType.IUnknown)]
            object QueryService(ref Guid guidService, ref Guid riid);
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public Browse()
        {
            try
            {
                InitializeComponent();

                myBrowser.LoadCompleted += new LoadCompletedEventHandler(myBrowser_LoadCompleted);

                myBrowser.Navigated += new NavigatedEventHandler(myBrowser_Navigated);
      
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }

        }
              
        /// <summary>
        /// Loads the flickr home page on initiating the add-on
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs args)
        {
            try
            {
            // A view loaded again gets a new browser for the one disposed when it was unloaded.
            if (m_BrowserDisposed)
            {
                myBrowser = WebBrowserUtility.Renew(myBrowser);
                myBrowser.LoadCompleted += new LoadCompletedEventHandler(myBrowser_LoadCompleted);
                myBrowser.Navigated += new NavigatedEventHandler(myBrowser_Navigated);
                m_BrowserDisposed = false;
            }
            myBrowser.Navigate(new Uri(FlickrVariables.FlickrURL));

            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }

        }
      

        /// <summary>
        /// Used to suppress the script errors in the flickr web page
        /// </summary>
        private void HideScriptErrors(WebBrowser wb, bool Hide)
        {
            try
            {
                // WebBrowser keeps its native control in a non-public field; reflection gets it,
                // and the method returns quietly if the field or its value is missing.
                FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);

                if (fiComWebBrowser == null)
                    return;

                object objComWebBrowser = fiComWebBrowser.GetValue(wb);

                if (objComWebBrowser == null)
                    return;

                // Setting the native Silent property stops the hosted browser from showing script
                // error dialogs.
                objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });

            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
        }

        /// <summary>
        /// Is called when navigation is done
        /// </summary>
        /// <param name="sender">Sender of the method</param>
        /// <param name="e">Navigation Event arguments</param>
        private void myBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                // Applied after each navigation, when the native control is sure to exist and a
                // new page may raise script errors.
                HideScriptErrors(myBrowser, true);
   
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
        
        }

        /// <summary>
        /// Shows the connection message in place of the browser's error page.
        /// </summary>
        private void myBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            try
            {
                WebBrowserUtility.ShowNetFailure(myBrowser);
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
        }

        /// <summary>
        /// Marks a request for a new browser window as handled
        /// </summary>
        private void wbEvents_NewWindow(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Processed)
        {
            try
            {
                // Setting Processed to true tells the browser the new-window request has been
                // handled, so no separate window opens.
                Processed = true;
            }
            catch (Exception exp)
            {

                CLog.writeException(exp.Message, exp.TargetSite.ToString(), exp, 0, null, null);
            }
        
        }

        /// <summary>
        /// Disposes the browser when the user navigates to other page
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
                // After Dispose the control cannot be used again, so loading this view a second
                // time renews it before it navigates.
                myBrowser.Dispose();
                m_BrowserDisposed = true;
        }
    }

 
   }
