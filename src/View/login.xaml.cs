using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Evritra.SimpleTapAddOns.FlickrNS.ViewModel;
using Evritra.SimpleTapAddOns.FlickrNS.Model;
using System.Xml.Linq;
using Evritra.TVT.Core.Logging;
using System.Runtime.InteropServices;
using mshtml;

namespace Evritra.SimpleTapAddOns.FlickrNS.View
{
	/// <summary>
	/// Interaction logic for login.xaml
	/// </summary>
	public partial class Login : UserControl
	{
        /// <summary>
        /// Each string is a method name and a view model name joined by a comma. Whatever splits it
        /// depends on that comma.
        /// </summary>
        public const string MypictureVMString = "InitialiseRightSideView,MyPicturesViewModel";
        public const string PhotoVMString = "InitialiseRightSideView,PhotoViewModel";
        public const string FlickrFrobMethodName = "flickr.auth.getfrob";
        public const string PermsWirteString = "permswrite";
        public const string PermsString = "perms";
        public const string WriteString = "write";

		/// <summary>
		/// Constructor.
		/// </summary>
        public Login()
        {
            try
            {
                //Initializes component of xaml
                InitializeComponent();
                // setting cursor as wait cursor.
                Mouse.SetCursor(Cursors.Wait);
                // The handlers are wired here, before Loaded, so the first navigation that Loaded
                // starts also raises them.
                myBrowser.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(myBrowser_LoadCompleted);
                // Event raised when browser starts navigating request 
                myBrowser.Navigating += new NavigatingCancelEventHandler(myBrowser_Navigating);
                // myBrowser_Navigated
                myBrowser.Navigated += new NavigatedEventHandler(myBrowser_Navigated); 
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
		}
        /// <summary>
        /// Control loaded event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A view loaded again gets a new browser for the one disposed when it was unloaded.
                if (m_BrowserDisposed)
                {
                    myBrowser = WebBrowserUtility.Renew(myBrowser);
                    myBrowser.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(myBrowser_LoadCompleted);
                    myBrowser.Navigating += new NavigatingCancelEventHandler(myBrowser_Navigating);
                    myBrowser.Navigated += new NavigatedEventHandler(myBrowser_Navigated);
                    myBrowser.Unloaded += new RoutedEventHandler(UserControl_Unloaded);
                    m_BrowserDisposed = false;
                }
                // The shared Logout flag picks the path. When it is set, the page signs the user
                // out instead of starting a new sign-in.
                if (FlickrVariables.Logout == true)
                {
                    Logout();
                }
                else
                {
                    GetFrob();
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// If Logout Button has been clicked
        /// </summary>
        public void Logout()
        {
            try
            {
                myBrowser.Navigate(new Uri(FlickrVariables.FlickrLogoutURL));
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        public void GetFrob()
        {
            try
            {
                // The frob request is signed by hashing the secret followed by each parameter name
                // and value, sorted by name. Here that is api_key and then method.
                // This string must list exactly the parameters sent in the URL below, in the same
                // order, or the signature will not match.
                string inputString = FlickrVariables.ApiSecret +
                                     "api_key" +
                                     FlickrVariables.ApiKey +
                                     "methodflickr.auth.getfrob";

                string getFrobUrlString = FlickrVariables.FrobURL +
                                          FlickrVariables.ApiKey +
                                          "&method=flickr.auth.getfrob&api_sig=" +
                                          objApi.GetMD5Hash(inputString);

                // The request is made before NetStatus is checked. When NetStatus is false, the
                // browser is sent to the same URL instead.
                string getFrobUrlResult = objApi.MakeWebRequest(getFrobUrlString);

                if (!FlickrVariables.NetStatus)
                {
                    myBrowser.Navigate(new Uri(getFrobUrlString));
                }
                else
                {
                    // This expects a response with a frob child element. When the service
                    // refuses the request, the browser shows its answer, as it does offline, and
                    // the sign-in stops there.
                    XElement xmlFrob = XElement.Parse(getFrobUrlResult);
                    if (xmlFrob.Element("frob") == null)
                    {
                        myBrowser.Navigate(new Uri(getFrobUrlString));
                        return;
                    }

                    string frob = xmlFrob.Element("frob").Value;

                    //assign the token value to the object attribute

                    FlickrVariables.FrobToken = frob;



                    // Login to my flickr account & navigate to the service page > Explore

                    // Sorted order is api_key, frob, then perms. PermsWirteString is the name
                    // "perms" joined to the value "write".
                    string authInputString = FlickrVariables.ApiSecret +
                                             "api_key" +
                                             FlickrVariables.ApiKey +
                                             "frob" +
                                             frob +
                                             PermsWirteString;

                    // This is kept in a field so that myBrowser_Navigating can return to it after
                    // the site sends the browser to its home page.
                    urlAuthenticate = FlickrVariables.FlickrAuthURL +
                                      FlickrVariables.ApiKey +
                                      "&frob=" +
                                      frob +
                                      "&perms=write&api_sig=" +
                                      objApi.GetMD5Hash(authInputString);
                    // The response to this request is thrown away. Only the browser navigation
                    // that follows matters.
                    objApi.MakeWebRequest(urlAuthenticate);
                    if (!FlickrVariables.NetStatus)
                    {
                        myBrowser.Navigate(new Uri(urlAuthenticate));
                    }
                    else
                    {
                        myBrowser.Navigate(new Uri(urlAuthenticate));
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// The end of sign-in and sign-out: the page that has loaded decides.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            try
            {
                AggregateTileBaseViewModel viewModel = this.DataContext as AggregateTileBaseViewModel;
                string page = e.Uri == null ? string.Empty : e.Uri.ToString();

                if (page == FlickrVariables.AfterLoginURL)
                {
                    // The user approved the tile: the frob is traded for a token.
                    objApi.GetAuthToken(false);
                    if (FlickrVariables.Token != string.Empty && viewModel != null)
                    {
                        FlickrVariables.FlickrAuthURL = FlickrVariables.FlickrGenralAuthURL;
                        viewModel.SetIsEnabled();
                        viewModel.DelegateCommand.Execute(PhotoVMString);
                    }
                }
                else if (page == FlickrVariables.FlickrConfirmLogoutURL)
                {
                    // Signed out: forget the user and start a new sign-in.
                    FlickrVariables.Token = string.Empty;
                    FlickrVariables.Nsid = string.Empty;
                    FlickrVariables.Username = string.Empty;
                    FlickrVariables.Fullname = string.Empty;
                    FlickrVariables.Permissions = string.Empty;
                    FlickrVariables.Logout = false;
                    FlickrVariables.FlickrAuthURL = FlickrVariables.FlickrForceAuthURL;
                    if (viewModel != null)
                    {
                        viewModel.SetIsDisabled();
                    }
                    GetFrob();
                }
                else
                {
                    WebBrowserUtility.ShowNetFailure(myBrowser);
                }
                // Ends the wait cursor set in the constructor.
                Mouse.SetCursor(Cursors.Arrow);
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// Hides the script errors in webbrowser control. 
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="Hide"></param>
        private void HideScriptErrors(WebBrowser wb, bool Hide)
        {
            try
            {
                // WPF's WebBrowser keeps its ActiveX object in a private field, so reflection is
                // the only route to it. Either null check quietly skips when the field or the
                // object is missing.
                FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (fiComWebBrowser == null)
                {
                    return;
                }
                Object objComWebBrowser = fiComWebBrowser.GetValue(wb);
                if (objComWebBrowser == null)
                {
                    return;
                }
                // Setting Silent on the underlying browser stops script error dialogs from
                // appearing over the touch screen.
                objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// When web page has just navigated. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                // This is reapplied after every navigation, so each new page also runs without
                // script error dialogs.
                HideScriptErrors(myBrowser, true);
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// When web page is navigating.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            try
            {
                // Only this one exact URL is redirected.
                if (e.Uri.ToString() == FlickrVariables.FlickrNewlyAuthURL.ToLower())
                {
                    myBrowser.Navigate(new Uri(urlAuthenticate));
                }
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// Marks a new window request as processed.
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="Flags"></param>
        /// <param name="TargetFrameName"></param>
        /// <param name="PostData"></param>
        /// <param name="Headers"></param>
        /// <param name="Processed"></param>
        private void wbEvents_NewWindow(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Processed)
        {
            try
            {
                // Marking the request as processed stops the browser from opening a separate
                // window for it.
                Processed = true;
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// Function to handle events raised when new window opening occurs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myBrowser_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The new window is cancelled and the main browser goes to the url field, which is
                // only ever set to empty in the code shown.
                e.Cancel = true;
                myBrowser.Navigate(new Uri(url));
            }
            catch (Exception ex)
            {
                CLog.writeException(ex.Message, ex.TargetSite.ToString(), ex);
            }
        }
        /// <summary>
        /// Resets the unloaded flag and disposes the browser. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
            // The flag is set to false on unload, even though the summary calls this a reset.
            LoginViewModel.IsControlUnloaded = false;
            // The browser is disposed here; when this control is loaded again, Loaded renews it.
            myBrowser.Dispose();            
            m_BrowserDisposed = true;
		}
        private string url = string.Empty;
        /// <summary>
        /// Set when Unloaded has disposed the browser, so that Loaded renews it.
        /// </summary>
        private bool m_BrowserDisposed;
        private string urlAuthenticate = string.Empty;
        private FlickrAPI objApi = new FlickrAPI();        

        /// <summary>
        /// This GUID and the COM interface below let code query the browser's native service
        /// provider.
        /// </summary>
        private static readonly Guid SID_SWebBrowserApp = new Guid(FlickrVariables.GUIDSWebBrowserApp);

        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid(FlickrVariables.GUIDFromCOM)]
        internal interface IServiceProvider
        {
            [return: MarshalAs(UnmanagedType.IUnknown)]
            object QueryService(ref Guid guidService, ref Guid riid);
        }
	}
}
