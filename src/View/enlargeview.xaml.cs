namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
    using System;
    using System.Windows;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Evritra.SimpleTapAddOns.FlickrNS.Model;

    /// <summary>Interaction logic for EnlargeView.xaml</summary>
    public partial class EnlargeView : System.Windows.Controls.UserControl
    {
        private sealed class AnchorTarget
        {
            public mshtml.HTMLAnchorElement anchor;
            public bool SetSelfTarget()
            {
                anchor.target = "_self";
                return true;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="EnlargeView"/> class.</summary>
        public EnlargeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marking the request as processed keeps the browser control from opening a separate
        /// window for a link.
        /// </summary>
        private void wbEvents_NewWindow(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Processed)
        {
            try
            {
                Processed = true;
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// Shows the description in the tile's colours.
        /// </summary>
        private void wbDescription_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                object document = this.wbDescription.Document;
                if (document != null)
                {
                    document.GetType().InvokeMember("bgColor", BindingFlags.SetProperty, null, document, new object[] { FlickrVariables.EnlargeBrowserBgColor });
                    document.GetType().InvokeMember("fgColor", BindingFlags.SetProperty, null, document, new object[] { FlickrVariables.EnlargeBrowserFgColor });
                }
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        /// <summary>
        /// Set when Unloaded has disposed the browser, so that Loaded renews it.
        /// </summary>
        private bool m_BrowserDisposed;

        /// <summary>
        /// A view loaded again gets a new browser, with the same bindings, for the one disposed
        /// when it was unloaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_BrowserDisposed)
                {
                    this.wbDescription = WebBrowserUtility.Renew(this.wbDescription);
                    this.wbDescription.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(wbDescription_LoadCompleted);
                    m_BrowserDisposed = false;
                }
            }
            catch (Exception ex)
            {
                Evritra.TVT.Core.Logging.CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex, 0, null, null);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Disposing here releases the native browser when the view leaves the tree. If the
            // same instance is loaded later, Loaded renews it.
            this.wbDescription.Dispose();
            m_BrowserDisposed = true;
        }

        /// <summary>
        /// COM IServiceProvider declared locally. QueryService returns the requested service
        /// interface as an IUnknown object.
        /// </summary>
        [ComImport, Guid(FlickrVariables.GUIDFromCOM), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IServiceProvider
        {
            [return: MarshalAs(UnmanagedType.IUnknown)]
            object QueryService(ref Guid guidService, ref Guid riid);
        }

        private readonly static Guid SID_SWebBrowserApp = new Guid(FlickrVariables.GUIDSWebBrowserApp);
    }
}
